/*
 * Drives the whole game through the shared test host: each test calls Start or Saved, issues
 * scripted commands with Run, and checks the text collected in Output together with saved
 * preferences and files. Saved resets the host and writes preferences before Start, so the code
 * that runs at launch reads them. PlayAndLose and Post are two routes to a game over: PlayAndLose
 * plays it out through scene commands, while Post calls GameServices directly. The event-bus tests
 * build subscribers with the Subscriber helper and count deliveries with Received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using QUADETRA.POAIAP;
using QUADETRA.QUADETRAEventerBus;
using QUADETRA.QUADETRAIdentifiers;
using QUADETRA.QUADETRAImageShare;
using QUADETRA.QUADETRALogger;
using QUADETRA.QUADETRALoom.Internal;
using QUADETRA.QUADETRAUtils;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ServicesTests : GameTest
{
    /// <summary>
    /// Passed to every SecurePlayerPrefs read and write here, so that values the tests save or read
    /// back use the same key as the game.
    /// </summary>
    const string Key = "YOUR_SECURE_PREFS_KEY";

    /// <summary>
    /// Where the tests expect preferences to land on disk; its presence or absence shows whether a
    /// save has happened yet.
    /// </summary>
    string PrefsFile { get { return Path.Combine(dataPath, "playerprefs.json"); } }

    /// <summary>Values saved before the app starts.</summary>
    void Saved(params (string key, int value)[] values)
    {
        // Resets the host first, so only the values given here are stored when the next Start
        // runs.
        EngineHost.Reset(dataPath);
        foreach (var v in values) SecurePlayerPrefs.SetInt(v.key, v.value, Key);
        // Flushed right away so the values are already on disk when the app launches.
        PlayerPrefs.Save();
    }

    /// <summary>One game from the menu, lost with the given score once the levels have begun.</summary>
    void PlayAndLose(int score)
    {
        Play();
        // Four wall hits, each followed by a one-second wait, come before the loss so that the
        // levels are already running when the ball is lost.
        for (int i = 0; i < 4; i++) Run("hit Ball(Clone) LeftWall", "wait 1");
        // The score is set directly so that the report at game over carries exactly the number the
        // test passes in.
        GameManager.Instance.score = score;
        Run("enter BottomBoundary Ball(Clone)", "wait 3");
    }

    /// <summary>
    /// Posts to the leaderboard with no callback, running the same bookkeeping as a real game over
    /// without playing one.
    /// </summary>
    static void Post(int score) { Singleton<GameServices>.Instance.PostScore(score, AndroidLeaderboards.FrenzyBallLeaderboard, null); }

    [Fact]
    public void FacebookInitsLogsTheMilestoneAndSharesAfterLogin()
    {
        Start();
        Assert.Contains("[FB] Init\n[FB] ActivateApp", Output);
        PlayAndLose(20);
        Assert.Contains("[FB] LogAppEvent: High Score 20", Output);
        Run("click ShareButton InviteButtonScript.ButtonClicked");
        Assert.Contains("[FB] LogInWithReadPermissions: public_profile, email, user_friends", Output);
        Assert.Contains("[FB] FeedShare: link=https://example.com/share", Output);
    }

    [Fact]
    public void LeaderboardResendsAReturningPlayersUnsentHighScoreAndPostsTheGame()
    {
        // A player who signed in before and holds a best of 42; no FailedToPostHighScore is saved,
        // so the game's own default decides whether a resend is due.
        Saved(("DidLoginToPlay", 1), ("Highscore", 42));
        Start();
        Run("wait 0.1");
        Assert.Contains("[PlayGamesPlatform] Activate", Output);
        Assert.Contains("[leaderboard] local user signed in", Output);
        Assert.Contains("[leaderboard] score 42 reported", Output);
        // A fallback of 1 is used, so reading 0 proves the game wrote 0 after the report went
        // through.
        Assert.Equal(0, SecurePlayerPrefs.GetInt("FailedToPostHighScore", 1, Key));
        PlayAndLose(50);
        Assert.Contains("[leaderboard] score 50 reported", Output);
    }

    [Fact]
    public void RewardedVideoIsOfferedAtEachGameOverPlaysMutedAndKeepsTheSoundSetting()
    {
        Start();
        PlayAndLose(5);
        float volumeWhilePlaying = -1f;
        bool? finished = null;
        Action<bool> started = s => volumeWhilePlaying = AudioListener.volume, ended = f => finished = f;
        AdsManager.RewardedVideoStartedEvent += started;
        RewardedVideoScript.RewardedVideoFinishedEvent += ended;
        // The handlers are static events, so they are removed in finally to keep them from firing
        // in later tests.
        try
        {
            Assert.NotNull(GameObject.Find("VideoButton"));
            Run("click RewardedVideo RewardedVideoScript.ButtonClicked gameover");
            Assert.Null(GameObject.Find("VideoButton"));
            // Set to 0 means the game muted the listener before the video started.
            Assert.Equal(0f, volumeWhilePlaying);
            Assert.Equal(1f, AudioListener.volume);
            Play("click GameoverCanvas Gameover.StartGame");
            // The SoundButton click turns sound off after the second loss, so the final video must
            // leave the volume at 0.
            Run("enter BottomBoundary Ball(Clone)", "wait 3", "click SoundButton SoundButton.SetSound");
            Assert.NotNull(GameObject.Find("VideoButton"));
            Run("click RewardedVideo RewardedVideoScript.ButtonClicked gameover");
        }
        finally { AdsManager.RewardedVideoStartedEvent -= started; RewardedVideoScript.RewardedVideoFinishedEvent -= ended; }
        // Both clicks must log the click and then the show call, once for each of the two game
        // overs.
        Assert.Equal(2, Regex.Matches(Output, "Rewarded Video for gameover clicked\n\\[AdsManager\\] ShowRewardedVideo").Count);
        Assert.Equal(2, Regex.Matches(Output, "Rewarded Video for gameover completed").Count);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(finished);
    }

    [Fact]
    public void InAppPurchasesListAnswerUnpaidAndRestoreWhatIsOwned()
    {
        List<IAPProduct> products = null;
        // The callback runs before RequestProductData returns, so products is set by the next
        // line.
        IAP.RequestProductData(p => products = p);
        Assert.Equal("fb_removeads", Assert.Single(products).ProductId);
        bool? paid = null;
        IAP.Purchase(IAPProductEnum.RemoveAds, ok => paid = ok);
        Assert.False(paid);
        var restored = new List<string>();
        IAP.RestoreIAP(restored.Add);
        Assert.Empty(restored);
        // Marks the product as owned, so only this second restore reports it.
        Prime31.IAP.AddPurchasedItem("fb_removeads");
        IAP.RestoreIAP(restored.Add);
        Assert.Equal(new[] { "fb_removeads" }, restored);
    }

    [Fact]
    public void LoggerSendsTheGamesErrorsToTheAndroidLog()
    {
        Start();
        Run("click RemoveAdsButton RemoveAdsButtonScript.ButtonClicked");
        // The game's purchase failure comes out through the Logger at error level under the
        // configured Android tag.
        Assert.Contains("E/" + LoggerSettings.Instance.AndroidLogTag + ": Error purchasing fb_removeads", Output);
        Logger.e(42);
        Assert.Contains("E/" + LoggerSettings.Instance.AndroidLogTag + ": 42", Output);
    }

    [Fact]
    public void EventBusSubscriberReceivesItsEventsWhileEnabled()
    {
        Counter handler = Subscriber(SubscribeMethod.OnEnable, UnsubscribeMethod.OnDisable);
        Assert.Equal(1, Received(handler));
        handler.gameObject.SetActive(false);
        Assert.Equal(0, Received(handler));
        handler.gameObject.SetActive(true);
        Assert.Equal(1, Received(handler));
    }

    [Fact]
    public void IdentifiersAskThePhoneWithTheCurrentActivity()
    {
        // The discards only force the property getters to run; each getter must ask the native
        // side and pass the current activity.
        _ = Identifiers.InstallationId;
        _ = Identifiers.DeviceId;
        Assert.Contains("Identifiers.installationId(com.unity3d.player.UnityPlayer.currentActivity)", Output);
        Assert.Contains("Identifiers.deviceId(com.unity3d.player.UnityPlayer.currentActivity)", Output);
    }

    [Fact]
    public void SavedValuesAreWrittenWhenTheAppPauses()
    {
        Start();
        PlayerPrefs.SetInt("Probe", 1);
        // Setting a value alone must not write the file.
        Assert.False(File.Exists(PrefsFile));
        Run("pause");
        Assert.Contains("Probe", File.ReadAllText(PrefsFile));
    }

    [Fact]
    public void WorkQueuedFromAnotherThreadRunsOnTheMainThread()
    {
        Start();
        Thread ranOn = null;
        // Wait makes sure the work is queued before the check below, and the queue must hold it
        // until a frame runs.
        Task.Run(() => MainThreadDispatcher.Enqueue(() => ranOn = Thread.CurrentThread)).Wait();
        Assert.Null(ranOn);
        Run("wait 0.1");
        // The work runs on the thread that drives the frames, which is the test's own thread.
        Assert.Same(Thread.CurrentThread, ranOn);
    }

    [Fact]
    public void ImageShareSavesThePngAndSendsTheIntentWithTextAndLink()
    {
        Start();
        Object.FindObjectOfType<ImageSharing>().OnShareTextWithImage(new Texture2D(4, 4), "Best 42", 7);
        Run("wait 0.1");
        Assert.True(File.Exists(Path.Combine(dataPath, "MyImage.png")));
        Assert.Contains("Intent#setAction(android.intent.action.SEND)", Output);
        // The extra text is the message, a newline, then a link whose query carries the 7 passed
        // in.
        Assert.Contains("Intent#putExtra(android.intent.extra.TEXT, Best 42\nhttps://share.example/srd?fg=7&ff=1&fp=2)", Output);
        Assert.Contains("Intent#putExtra(android.intent.extra.STREAM, ", Output);
        Assert.Contains("startActivity(android.content.Intent)", Output);
    }

    [Fact]
    public void EachHighScoreMilestoneCrossedLogsOnceAndTheBestIsStored()
    {
        Start();
        // Trace: 130 crosses 50, 75, 100 and 125 above 45; 100 is below the stored best and
        // crosses nothing; 140 crosses no new step below 150. The best kept is 140.
        SecurePlayerPrefs.SetInt("LastFacebookHighScore", 45, Key);
        Post(130);
        Post(100);
        Post(140);
        var logged = Regex.Matches(Output, @"High Score (\d+)").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "50", "75", "100", "125" }, logged);
        Assert.Equal(140, SecurePlayerPrefs.GetInt("LastFacebookHighScore", 0, Key));
    }

    [Fact]
    public void GamesPlayedLogsOnlyAtItsCounts()
    {
        Start();
        // Trace: 9 becomes 10 and logs, 11 does not; 499 becomes 500 and logs, 501 does not,
        // leaving 501 stored.
        SecurePlayerPrefs.SetInt("FacebookGameCounter", 9, Key);
        Post(5);
        Post(5);
        SecurePlayerPrefs.SetInt("FacebookGameCounter", 499, Key);
        Post(5);
        Post(5);
        var logged = Regex.Matches(Output, @"Games Played: (\d+)").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "10", "500" }, logged);
        Assert.Equal(501, SecurePlayerPrefs.GetInt("FacebookGameCounter", 0, Key));
    }

    [Theory]
    [InlineData(0, 1, 42, false)] // never signed in: not asked at start
    [InlineData(1, 0, 42, true)]  // the last report went through
    [InlineData(1, 1, 0, true)]   // no high score yet; a game scoring 0 is not reported either
    public void LeaderboardAtStartResendsNothingWhenNotDue(int didLogin, int failed, int highscore, bool signsIn)
    {
        // Each row changes one of the three saved values that a resend at start needs.
        Saved(("DidLoginToPlay", didLogin), ("FailedToPostHighScore", failed), ("Highscore", highscore));
        Start();
        Run("wait 0.1");
        // A game scoring 0 is posted as well, so the assertion also covers a report after start.
        Post(0);
        Assert.Equal(signsIn, Output.Contains("[leaderboard] local user signed in"));
        Assert.DoesNotContain("reported", Output);
    }

    [Fact]
    public void UnknownProductAnswersFalseAtOnceWithoutAskingTheStore()
    {
        bool? finished = null, result = null;
        Action<bool> onFinished = ok => finished = ok;
        IAP.OnIAPFinished += onFinished;
        // The unknown value must fail at once, through both the callback and the event, before any
        // store request.
        try { IAP.Purchase((IAPProductEnum)99, ok => result = ok); }
        finally { IAP.OnIAPFinished -= onFinished; }
        Assert.False(result);
        Assert.False(finished);
        Assert.DoesNotContain("purchaseNonconsumableProduct", Output);
    }

    [Fact]
    public void OfflineProductDataIsEmptyWithoutAskingTheStore()
    {
        // With no network, the product list comes back empty without a request to the store.
        EngineHost.SetReachability(NetworkReachability.NotReachable);
        List<IAPProduct> products = null;
        IAP.RequestProductData(p => products = p);
        Assert.Empty(products);
        Assert.DoesNotContain("requestProductData", Output);
    }

    [Fact]
    public void LoggerWritesToTheConsoleOffAndroid()
    {
        // Off Android the same call writes a plain line prefixed with the level.
        EngineHost.SetPlatform(RuntimePlatform.LinuxEditor);
        Logger.e("off the phone");
        Assert.Contains("Error: off the phone", Output);
    }

    [Theory]
    [InlineData(SubscribeMethod.Awake, UnsubscribeMethod.OnDisable, 1, 1, 0, 0)]
    [InlineData(SubscribeMethod.Start, UnsubscribeMethod.OnDisable, 0, 1, 0, 0)]
    [InlineData(SubscribeMethod.Awake, UnsubscribeMethod.OnDestroy, 1, 1, 1, 1)]
    [InlineData(SubscribeMethod.OnEnable, UnsubscribeMethod.OnDestroy, 1, 1, 1, 1)]
    public void EventBusSubscribesAndUnsubscribesAtTheChosenMoments(SubscribeMethod subscribe, UnsubscribeMethod unsubscribe,
        int whenActivated, int afterFirstFrame, int whenDisabled, int whenEnabledAgain)
    {
        Counter handler = Subscriber(subscribe, unsubscribe);
        Assert.Equal(whenActivated, Received(handler));
        // One frame lets a subscriber set to Start begin receiving.
        EngineHost.Frame();
        Assert.Equal(afterFirstFrame, Received(handler));
        handler.gameObject.SetActive(false);
        Assert.Equal(whenDisabled, Received(handler));
        handler.gameObject.SetActive(true);
        Assert.Equal(whenEnabledAgain, Received(handler));
        // After the object is destroyed, no row may still receive.
        Object.Destroy(handler.gameObject);
        Assert.Equal(0, Received(handler));
    }

    [Fact]
    public void EventReachesOnlyTheHandlersOfItsType()
    {
        // Subscribed to Plain events only, through the helper.
        Counter plain = Subscriber(SubscribeMethod.OnEnable, UnsubscribeMethod.OnDisable);
        EventerBus.Instance.Dispatch(new OtherEventer());
        Assert.Equal(0, plain.Count);
    }

    [Fact]
    public void SavedValuesAreWrittenOnQuitAndEveryTenSecondsButNotOnResume()
    {
        Start();
        PlayerPrefs.SetInt("Probe", 1);
        // Resuming does not save; the timer has not yet reached ten seconds at 9.5.
        Run("resume", "wait 9.5");
        Assert.False(File.Exists(PrefsFile));
        Run("wait 1");
        Assert.True(File.Exists(PrefsFile));
        File.Delete(PrefsFile);
        // Quit is sent by hand to the preference object and must save at once.
        GameObject.Find("ExtendedPlayerPrefs").SendMessage("OnApplicationQuit");
        Assert.True(File.Exists(PrefsFile));
    }

    [Fact]
    public void MainThreadWorkRunsWhileTheGameClockIsStopped()
    {
        Start();
        bool ran = false;
        MainThreadDispatcher.Enqueue(() => ran = true);
        // Stopping game time must not hold back queued work.
        Time.timeScale = 0f;
        Run("wait 0.1");
        Assert.True(ran);
    }

    // The event bus's caller.

    class Counter : EventerHandler
    {
        /// <summary>
        /// Counts every delivery; Received reads the change around one dispatch.
        /// </summary>
        public int Count;
        public override void HandleEventer(IEventer eventer) { Count++; }
    }

    class OtherEventer : IEventer
    {
        /// <summary>
        /// The test relies on this value differing from Plain, the only type Counter is subscribed
        /// to.
        /// </summary>
        public EventerType Type { get { return (EventerType)1; } }
    }

    static Counter Subscriber(SubscribeMethod subscribe, UnsubscribeMethod unsubscribe)
    {
        GameObject go = new GameObject("Subscriber");
        // Deactivated before components are added, so Awake and OnEnable wait until the fields
        // below are set.
        go.SetActive(false);
        EventerSubscriberController controller = go.AddComponent<EventerSubscriberController>();
        controller.SubscribeMethod = subscribe;
        controller.UnsubscribeMethod = unsubscribe;
        controller.EventerTypes = new[] { EventerType.Plain };
        controller.Handler = go.AddComponent<Counter>();
        // Activation runs the controller's chosen subscribe moment with its fields already in
        // place.
        go.SetActive(true);
        return (Counter)controller.Handler;
    }

    /// <summary>How many times one event reaches the handler.</summary>
    static int Received(Counter handler)
    {
        // Compares counts from before and after one dispatch, so earlier deliveries do not matter.
        int before = handler.Count;
        EventerBus.Instance.Dispatch(new PlainEventer());
        return handler.Count - before;
    }
}
