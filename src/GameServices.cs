using System;
using UnityEngine;

/// <summary>
/// Called when a game ends: hands the score to the scene's leaderboard and Facebook managers.
/// </summary>
public class GameServices
{
    public void PostScore(int score, AndroidLeaderboards board, Action<bool> callback)
    {
        GameServiceManager gameServiceManager = UnityEngine.Object.FindObjectOfType<GameServiceManager>();
        if (gameServiceManager != null)
        {
            gameServiceManager.PostHighScore(score);
        }

        FacebookManager facebookManager = UnityEngine.Object.FindObjectOfType<FacebookManager>();
        if (facebookManager != null)
        {
            facebookManager.PostHighScoreEvent(score);
            facebookManager.PostGameCounterEvents();
        }
    }
}
