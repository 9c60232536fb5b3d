/// <summary>
/// Lists the leaderboards the game uses; it has a single entry.
/// </summary>
public enum AndroidLeaderboards
{
	FrenzyBallLeaderboard
}
