/*
 * Activates Google Play Games as the Social platform at start, silently re-authenticates players
 * marked as logged in before, and reports high scores to the Google Play leaderboard. A persisted
 * FailedToPostHighScore flag records whether the last report succeeded. After a successful
 * authentication, Start resends the saved high score when that flag is 1 or was never written,
 * since it defaults to 1.
 */
using UnityEngine;

public class GameServiceManager : MonoBehaviour
{
    private const string secureKey = "YOUR_SECURE_PREFS_KEY";

    public string googlePlayGamesLeaderBoardID = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";
    public string gameCenterLeaderBoardID = "YOUR_GAME_CENTER_LEADERBOARD_ID";

    void Start()
    {
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();

        // Authentication is attempted only when DidLoginToPlay was already stored above zero.
        if (SecurePlayerPrefs.GetInt("DidLoginToPlay", 0, secureKey) > 0)
        {
            SecurePlayerPrefs.SetInt("OutFromAppForActions", 1, secureKey);
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    SecurePlayerPrefs.SetInt("DidLoginToPlay", 1, secureKey);
                    // Only a positive saved high score is resent; the callback then clears the
                    // flag on success or keeps it set for the next start.
                    if (SavedParameters.GetInt("Highscore") > 0 && SecurePlayerPrefs.GetInt("FailedToPostHighScore", 1, secureKey) == 1)
                    {
                        Social.ReportScore(SavedParameters.GetInt("Highscore"), googlePlayGamesLeaderBoardID, (bool reported) =>
                        {
                            if (!reported)
                            {
                                SecurePlayerPrefs.SetInt("FailedToPostHighScore", 1, secureKey);
                            }
                            else
                            {
                                SecurePlayerPrefs.SetInt("FailedToPostHighScore", 0, secureKey);
                            }
                        });
                    }
                }
            });
        }
    }

    public void PostHighScore(int score)
    {
        // Zero and negative scores are never sent; the report's outcome updates the same flag that
        // Start checks.
        if (score > 0)
        {
            Social.ReportScore(score,googlePlayGamesLeaderBoardID, (bool reported) =>
            {
                if (!reported)
                {
                    SecurePlayerPrefs.SetInt("FailedToPostHighScore", 1, secureKey);
                }
                else
                {
                    SecurePlayerPrefs.SetInt("FailedToPostHighScore", 0, secureKey);
                }
            });
        }
    }
}
