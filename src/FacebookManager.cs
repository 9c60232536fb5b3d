/*
 * Initializes the Facebook SDK whenever the component is enabled, shares a feed post carrying a
 * caller-supplied message, and logs app events when score and games-played milestones are reached.
 * Share stores the message in a field and then either posts right away or asks for login first, in
 * which case LoginCallback posts once login succeeds. PostFeed therefore always uses the message
 * from the most recent Share call. The two event methods keep their progress in SecurePlayerPrefs
 * under the shared key, so each milestone is logged as the stored value first reaches it.
 */
using System;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    private const string secureKey = "YOUR_SECURE_PREFS_KEY";

    /// <summary>
    /// Ascending score thresholds: PostHighScoreEvent logs one event for each threshold above the
    /// last posted score and at or below the new one, e.g. last 40 and score 110 log the 50, 75 and
    /// 100 events.
    /// </summary>
    private const int LEVEL_1 = 20;
    private const int LEVEL_2 = 50;
    private const int LEVEL_3 = 75;
    private const int LEVEL_4 = 100;
    private const int LEVEL_5 = 125;
    private const int LEVEL_6 = 150;
    private const int LEVEL_7 = 200;
    private const int LEVEL_8 = 250;
    private const int LEVEL_9 = 300;
    private const int LEVEL_10 = 400;
    private const int LEVEL_11 = 600;
    private const int LEVEL_12 = 800;
    private const int LEVEL_13 = 1000;

    /// <summary>
    /// Games-played milestones are matched by exact equality after the counter is incremented, and
    /// 500 is checked inline alongside them.
    /// </summary>
    private const int GAMES_PLAYED_1 = 10;
    private const int GAMES_PLAYED_2 = 20;
    private const int GAMES_PLAYED_3 = 30;
    private const int GAMES_PLAYED_4 = 50;
    private const int GAMES_PLAYED_5 = 100;
    private const int GAMES_PLAYED_6 = 150;
    private const int GAMES_PLAYED_7 = 200;
    private const int GAMES_PLAYED_8 = 250;
    private const int GAMES_PLAYED_9 = 300;
    private const int GAMES_PLAYED_10 = 400;

    /// <summary>
    /// Keeps the latest Share text so PostFeed can still read it after an asynchronous login
    /// round-trip.
    /// </summary>
    private string message;

    /// <summary>
    /// pictureUrl and shareUrl are parsed with UriKind.Absolute in PostFeed, so they must hold
    /// absolute URIs by then, or the Uri constructor throws.
    /// </summary>
    public string pictureUrl = string.Empty;
    public string shareUrl = string.Empty;
    public string appName = string.Empty;
    public string caption = "Install NOW!";

    public void OnEnable()
    {
        // Initialization runs on every enable; the second argument is null, so no hide-Unity
        // delegate is registered.
        FB.Init(OnInitComplete, null);
    }

    private void OnInitComplete()
    {
        // Runs from the Init callback, so app activation is only logged after the SDK has finished
        // initializing.
        FB.ActivateApp();
    }

    public void Share(string message)
    {
        this.message = message;

        // When not logged in, posting is deferred to LoginCallback; if login is canceled or fails,
        // the message stays stored but nothing is posted.
        if (FB.IsLoggedIn == false)
        {
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, LoginCallback);
        }
        else
        {
            PostFeed();
        }
    }

    public void PostHighScoreEvent(int score)
    {
        // A default of 0 means the first call logs every threshold up to the score.
        int lastHighScorePosted = SecurePlayerPrefs.GetInt("LastFacebookHighScore", 0, secureKey);
        // A score at or below the stored value logs nothing and writes nothing, so the stored
        // value only rises.
        if (score > lastHighScorePosted)
        {
            if (lastHighScorePosted < LEVEL_1 && score >= LEVEL_1)
            {
                FB.LogAppEvent("High Score 20");
            }
            if (lastHighScorePosted < LEVEL_2 && score >= LEVEL_2)
            {
                FB.LogAppEvent("High Score 50");
            }
            if (lastHighScorePosted < LEVEL_3 && score >= LEVEL_3)
            {
                FB.LogAppEvent("High Score 75");
            }
            if (lastHighScorePosted < LEVEL_4 && score >= LEVEL_4)
            {
                FB.LogAppEvent("High Score 100");
            }
            if (lastHighScorePosted < LEVEL_5 && score >= LEVEL_5)
            {
                FB.LogAppEvent("High Score 125");
            }
            if (lastHighScorePosted < LEVEL_6 && score >= LEVEL_6)
            {
                FB.LogAppEvent("High Score 150");
            }
            if (lastHighScorePosted < LEVEL_7 && score >= LEVEL_7)
            {
                FB.LogAppEvent("High Score 200");
            }
            if (lastHighScorePosted < LEVEL_8 && score >= LEVEL_8)
            {
                FB.LogAppEvent("High Score 250");
            }
            if (lastHighScorePosted < LEVEL_9 && score >= LEVEL_9)
            {
                FB.LogAppEvent("High Score 300");
            }
            if (lastHighScorePosted < LEVEL_10 && score >= LEVEL_10)
            {
                FB.LogAppEvent("High Score 400");
            }
            if (lastHighScorePosted < LEVEL_11 && score >= LEVEL_11)
            {
                FB.LogAppEvent("High Score 600");
            }
            if (lastHighScorePosted < LEVEL_12 && score >= LEVEL_12)
            {
                FB.LogAppEvent("High Score 800");
            }
            if (lastHighScorePosted < LEVEL_13 && score >= LEVEL_13)
            {
                FB.LogAppEvent("High Score 1000");
            }
            // The raw score is stored rather than the threshold, so a later 60 after 55 logs
            // nothing because 50 was already passed.
            SecurePlayerPrefs.SetInt("LastFacebookHighScore", score, secureKey);
        }
    }

    public void PostGameCounterEvents()
    {
        // The count rises on every call and is saved whether or not an event fires, e.g. a stored
        // 9 becomes 10 and logs "Games Played: 10".
        int gameCounter = SecurePlayerPrefs.GetInt("FacebookGameCounter", 0, secureKey);
        gameCounter++;
        if (gameCounter == GAMES_PLAYED_1 || gameCounter == GAMES_PLAYED_2 || gameCounter == GAMES_PLAYED_3 || gameCounter == GAMES_PLAYED_4 || gameCounter == GAMES_PLAYED_5 ||
            gameCounter == GAMES_PLAYED_6 || gameCounter == GAMES_PLAYED_7 || gameCounter == GAMES_PLAYED_8 || gameCounter == GAMES_PLAYED_9 || gameCounter == GAMES_PLAYED_10 ||
            gameCounter == 500)
        {
            FB.LogAppEvent("Games Played: " + gameCounter);
        }
        SecurePlayerPrefs.SetInt("FacebookGameCounter", gameCounter, secureKey);
    }

    #region private methods

    private void LoginCallback(ILoginResult result)
    {
        // Checks the SDK's login state rather than the result's contents, so any callback that
        // ends logged in leads to a post.
        if (FB.IsLoggedIn)
        {
            PostFeed();
        }
    }

    private void PostFeed()
    {
        Uri picture = new Uri(pictureUrl, UriKind.Absolute);
        // The empty toId and mediaSource leave those options unset, while the stored message
        // becomes the link description.
        FB.FeedShare(
                            toId: string.Empty,
                            link: new Uri(shareUrl, UriKind.Absolute),
                            linkName: appName,
                            linkCaption: caption,
                            linkDescription: message,
                    picture: picture,
                            mediaSource: string.Empty
                     );
    }

    #endregion
}
