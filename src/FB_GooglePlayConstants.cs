/*
 * Groups the string IDs for five achievements and one leaderboard as constants, so callers use
 * names instead of repeating the literals.
 */
using Prime31;


public static class FB_GooglePlayConstants
{
	public const string achievement_test5 = "YOUR_ACHIEVEMENT_TEST5_ID";
	/// <summary>
	/// Being const, this value is copied into the code that uses it when that code is compiled.
	/// </summary>
	public const string leaderboard_frenzy_ball_leaderboard = "YOUR_LEADERBOARD_ID";
	public const string achievement_test1 = "YOUR_ACHIEVEMENT_TEST1_ID";
	public const string achievement_test2 = "YOUR_ACHIEVEMENT_TEST2_ID";
	public const string achievement_test3 = "YOUR_ACHIEVEMENT_TEST3_ID";
	public const string achievement_test4 = "YOUR_ACHIEVEMENT_TEST4_ID";
}
