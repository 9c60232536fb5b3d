/*
 * Drives whole-game scenarios through the GameTest script runner (Start, Play, Hit, and Run lines
 * such as hit, enter, wait, click, pause and resume), then checks the log in Output, the one-line
 * state dump and component fields. Most tests reach the first level's active encounter with
 * Hit(5), and the helpers rely on that timing: PowerupCube turns a cube into a power-up, Lose
 * drops the ball through the bottom boundary and waits past game over, and NextLevel moves on from
 * a later level. A mark taken from Output.Length before an action lets a test assert only on log
 * text written after it. The colour and FrenzyHolder tests call those classes directly, without
 * playing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Power-ups, darkness, losing, high scores, store, sound, pause and sharing.</summary>
public class GameRulesTests : GameTest
{
    // In later levels: the round banner, then the level, then two hits activate the encounter.
    void NextLevel()
    {
        // The 0.6 s wait outlasts the half-second round banner, so the three hits that follow
        // start and activate the level rather than landing during the banner.
        Run("hit Ball(Clone) LeftWall", "wait 0.6");
        Hit(3);
    }

    string State()
    {
        // Output keeps every earlier state dump, so only the text after this mark is returned.
        // Without it, DoesNotContain("Gameover", State()) would also match older dumps.
        int mark = Output.Length;
        Run("state");
        return Output.Substring(mark);
    }

    // The first level's encounter is active after five hits; its first cube is made a power-up.
    void PowerupCube(Obstacle.PowerupType type)
    {
        // The one-second wait lets the encounter's cubes appear before GameObject.Find looks for
        // an active object named Cube.
        Hit(5);
        Run("wait 1");
        Cube cube = GameObject.Find("Cube").GetComponent<Cube>();
        // Both fields are set, so the next hit between a ball and this cube triggers the chosen
        // effect instead of a plain break.
        cube.isPowerup = true;
        cube.powerupType = type;
    }

    void Lose()
    {
        // 2.1 s is enough for the game-over screen to appear; the last-ball test shows it is still
        // absent at 1.9 s and present at 2.1 s.
        Run("enter BottomBoundary Ball(Clone)", "wait 2.1");
    }

    [Fact]
    public void FrenzyCubeMakesBallsTenTimesFasterAndClosesTheWalls()
    {
        Start();
        Play();
        PowerupCube(Obstacle.PowerupType.Frenzy);
        // The speed is read before the power-up so the tenfold check is relative. At level one's
        // 8.5 this would become 85.
        float speed = BallManager.Instance.ballSpeed;
        int mark = Output.Length;
        Run("hit Cube Ball(Clone)", "wait 1");
        // Since(ref mark) limits the search to log lines written after the cube hit, so an older
        // frenzy line cannot satisfy it.
        Assert.Contains("[audio] play frenzy (loop)", Since(ref mark));
        Assert.Contains("frenzy=yes", State());
        Assert.Equal(speed * 10f, BallManager.Instance.ballSpeed);
        WallManager walls = WallManager.Instance;
        // The left wall's height equal to wallSize plus wallSizeToAdd, to three decimals, means
        // the walls have grown to their closed size.
        Assert.Equal(walls.wallSize + walls.wallSizeToAdd, walls.leftWall.transform.localScale.y, 3);
    }

    [Fact]
    public void DarknessLevelDimsWallsAndBallsWithCricketsUntilItEnds()
    {
        Start();
        Play();
        Hit(5);
        // Each pass waits out the current level timer (11 s, then 10.5 s twice) and advances.
        // After three passes level 4 is running, and PlayTests shows it is the only darkness
        // level.
        for (int level = 2; level <= 4; level++)
        {
            Run("wait 11.2");
            NextLevel();
        }
        Run("wait 1.2");
        Assert.Contains("darkness=yes", State());
        Assert.Contains("[audio] play cricket (loop)", Output);
        // The mark is taken after darkness starts, so the later stop line must come from its end
        // and not from any earlier audio.
        int mark = Output.Length;
        // A top wall alpha of zero to three places counts as fully dimmed; the blurry renderer
        // stands in for the ball during darkness.
        Assert.Equal(0f, WallManager.Instance.topWall.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.True(BallManager.Instance.ballsList[0].blurryBallRenderer.enabled);
        // Ten more seconds, on top of the 1.2 already waited, passes level 4's 10 s timer, so
        // darkness has ended by the next state dump.
        Run("wait 10");
        Assert.Contains("darkness=no", State());
        Assert.Contains("[audio] stop cricket", Since(ref mark));
        Assert.False(BallManager.Instance.ballsList[0].blurryBallRenderer.enabled);
    }

    [Fact]
    public void LosingTheLastBallAfterTheFirstRoundEndsTheGame()
    {
        Start();
        Play();
        Hit(5);
        // At 1.9 s the score has already gone to the leaderboard and the walls are hidden, but the
        // Gameover screen is not up yet.
        Run("enter BottomBoundary Ball(Clone)", "wait 1.9");
        Assert.Contains("[leaderboard] score 5 reported", Output);
        Assert.False(WallManager.Instance.leftWall.gameObject.activeSelf);
        Assert.DoesNotContain("Gameover", State());
        // The extra 0.2 s brings the total to 2.1 s, the point at which Lose expects the menu
        // state and the Gameover screen.
        Run("wait 0.2");
        Assert.Contains("state: Menu score=5 best=5", State());
        Assert.Contains("screens=Gameover", State());
        Assert.Equal("5", GameManager.Instance.gameover.gameoverScore.text);
    }

    [Fact]
    public void BeatingTheBestInALaterSessionShowsTheHighscoreOnce()
    {
        Start();
        Play();
        Hit(5);
        Lose();
        // The first game left a saved best of 5; this game starts from the game-over screen
        // instead of the menu.
        Play("click GameoverCanvas Gameover.StartGame");
        Text shown = GameManager.Instance.gameUI.newHighScore;
        Hit(6);
        Run("wait 1");
        Hit(1);
        Run("wait 1");
        // The new-best banner is on once the running score has passed 5. The checks that follow
        // show it hides after three seconds and stays off for the rest of the game.
        Assert.True(shown.enabled);
        Run("wait 3");
        Assert.False(shown.enabled);
        Hit(3);
        Run("wait 1");
        Assert.False(shown.enabled);
    }

    [Fact]
    public void PlayAgainFromGameOverOpensWithTheRoundBannerAndALostBallEndsIt()
    {
        Start();
        Play();
        Hit(5);
        Lose();
        int mark = Output.Length;
        // Three seconds covers the transition from game over into the tutorial, and an
        // interstitial is requested on the way.
        Run("click GameoverCanvas Gameover.StartGame", "wait 3");
        Assert.Contains("[AdsManager] ShowInterstitial", Since(ref mark));
        Assert.Contains("state: Tutorial score=0", State());
        Assert.Contains("screens=Tutorial,GameUI", State());
        // This closes the tutorial with a touch, then bursts the falling intro cube on the bottom
        // wall to release the ball.
        Run("touch 900 900", "wait 1", "lift", "wait 2", "hit InitCube(Clone) BottomWall", "wait 1");
        // The return value is ignored here; the tutorial and intro output is not asserted on.
        Since(ref mark);
        Hit(1);
        // The first hit of a replayed game brings up the white round banner showing 1, before any
        // level starts.
        Text round = GameObject.Find("RoundText").GetComponent<Text>();
        Assert.True(round.enabled);
        Assert.Equal("1", round.text);
        Assert.Equal(Color.white, round.color);
        Run("wait 0.6");
        Hit(1);
        // The new game's first level has the full length again.
        Assert.Contains("Error: 11", Since(ref mark));
        Assert.Contains("level=1", State());
        // With level 1 running, losing the only ball ends the game, unlike a loss before the first
        // level.
        Lose();
        Assert.Contains("screens=Gameover", State());
    }

    [Fact]
    public void UnpaidRemoveAdsClosesPleaseWaitAndTheMenuTakesTapsAgain()
    {
        Start();
        // The IAP fake leaves this purchase unpaid by default, so the please-wait screen opens and
        // must close itself.
        Run("click RemoveAdsButton RemoveAdsButtonScript.ButtonClicked");
        Assert.Contains("purchase of fb_removeads not paid", Output);
        Assert.Contains("screens=Menu,PleaseWait", State());
        Run("wait 1");
        Assert.Contains("adsRemoved=no screens=Menu", State());
        int mark = Output.Length;
        Run("click MenuCanvas Menu.StartGame");
        // Once please-wait is gone, a menu click must get through instead of being logged as
        // ignored.
        Assert.DoesNotContain("click ignored", Since(ref mark));
    }

    [Fact]
    public void RestoreButtonUnlocksTheRestoredRemoveAds()
    {
        Start();
        // The fake store now reports this product as owned, so a restore finds it.
        Prime31.IAP.AddPurchasedItem("fb_removeads");
        Run("click RestoreButton RestoreIAPButtonScript.ButtonClicked", "wait 1");
        Assert.Contains("adsRemoved=yes", State());
        Assert.True(GameManager.Instance.isFullScreen);
        Assert.False(GameManager.Instance.menu.removeAds.gameObject.activeSelf);
    }

    [Fact]
    public void SoundOffSilencesNewSoundsAndOnBringsThemBack()
    {
        Start();
        int mark = Output.Length;
        // The sound is switched off before the button animation runs, so the animation's click
        // sound is silenced and never logged.
        Run("click SoundButton SoundButton.SetSound", "click MenuCanvas Menu.ButtonAnimation SoundButton", "wait 0.3");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundOff", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        Assert.DoesNotContain("buttonHit", Since(ref mark));
        // Switching back on restores volume 1, so the same animation now logs its buttonHit sound.
        Run("click SoundButton SoundButton.SetSound", "click MenuCanvas Menu.ButtonAnimation SoundButton");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Contains("play once buttonHit", Since(ref mark));
    }

    [Fact]
    public void ReturningToTheAppResumesThroughTheCountdown()
    {
        Start();
        Play();
        Run("pause");
        // Pausing sets timeScale to 0.0001 rather than 0.
        Assert.Equal(0.0001f, Time.timeScale);
        // After resuming, the Pause screen stays up with time still held for the first second.
        // Time runs at scale 1 again only after about two seconds.
        Run("resume", "wait 1");
        Assert.Contains("screens=GameUI,Pause", State());
        Assert.Equal(0.0001f, Time.timeScale);
        Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("screens=GameUI", State());
    }

    [Fact]
    public void ShareFromGameOverPostsTheTextWithTheHighscore()
    {
        Start();
        Play();
        Hit(5);
        Lose();
        // The first game's 5 is a new best, so the button logs in with read permissions and posts
        // the highscore text.
        Run("click ShareButton InviteButtonScript.ButtonClicked");
        Assert.Contains("[FB] LogInWithReadPermissions", Output);
        string text = GameObject.Find("ShareButton").GetComponent<InviteButtonScript>().InviteText;
        Assert.Contains("description=" + text, Output);
        Assert.EndsWith("my highscore is 5 can you beat it?", text);
    }

    [Fact]
    public void NewBestIsSavedOnlyAtGameOverAndTheFirstSessionShowsNoTransition()
    {
        Start();
        Play();
        // Seven hits, then one more after the encounter starts, give a score of 8. In the first
        // session this shows no new-best banner.
        Hit(7);
        Run("wait 1");
        Hit(1);
        Run("wait 1");
        Assert.False(GameManager.Instance.gameUI.newHighScore.enabled);
        // The saved highscore stays 0 during play and is written only when the game ends.
        Assert.Equal(0, SavedParameters.GetInt("Highscore"));
        Assert.True(SavedParameters.GetBool("FirstSession"));
        Lose();
        Assert.False(SavedParameters.GetBool("FirstSession"));
        // Start again relaunches, and the best of 8 is read back from the save.
        Start();
        Assert.Contains("best=8", State());
        Play();
        Hit(5);
        Lose();
        // A later game scoring 5 leaves the saved best at 8.
        Assert.Contains("score=5 best=8", State());
    }

    [Fact]
    public void LosingTheLastBallEndsNothingInTheFirstRoundNorInFrenzy()
    {
        Start();
        Play();
        // Two hits leave the game before the ready-set-go, so losing the ball resets the score to
        // 0 and brings back the intro cube instead of ending the game.
        Hit(2);
        Run("enter BottomBoundary Ball(Clone)", "wait 2.1");
        Assert.Contains("state: Game score=0", State());
        Assert.NotNull(GameObject.Find("InitCube(Clone)"));
        Run("hit InitCube(Clone) BottomWall", "wait 1");
        // After the intro cube bursts, five more hits plus the cube hit give a score of 6 with
        // frenzy running.
        PowerupCube(Obstacle.PowerupType.Frenzy);
        Run("hit Cube Ball(Clone)", "wait 1");
        // With frenzy on, losing the last ball leaves zero balls in the Game state, and no
        // leaderboard score is reported.
        Lose();
        Assert.Contains("state: Game score=6", State());
        Assert.Contains("balls=0 wrecking=no largerWalls=no frenzy=yes", State());
        Assert.DoesNotContain("[leaderboard]", Output);
    }

    [Fact]
    public void FrenzyEndsAfterTwoShortLevelsWithTheSpeedRaisesKeptAndAFreshBall()
    {
        Start();
        Play();
        PowerupCube(Obstacle.PowerupType.Frenzy);
        float speed = BallManager.Instance.ballSpeed;
        Ball first = BallManager.Instance.ballsList[0];
        // The 2.2 s wait lets the frenzy's first short level begin before the loop checks it.
        Run("hit Cube Ball(Clone)", "wait 2.2");
        for (int level = 1; level <= 2; level++)
        {
            Assert.Contains("frenzy=yes", State());
            // Each frenzy level ends after two hits and a 2.1 s wait. After two of them, frenzy is
            // over.
            Hit(2);
            Run("wait 2.1");
        }
        Assert.Contains("balls=1 wrecking=no largerWalls=no frenzy=no", State());
        // The tenfold frenzy speed is dropped, but the level raises during the frenzy are kept:
        // one unit above the speed before it.
        Assert.Equal(speed + 1f, BallManager.Instance.ballSpeed);
        // The ball in play afterwards is a new object, not the ball that hit the power-up.
        Assert.NotSame(first, BallManager.Instance.ballsList[0]);
        // Half a second later the walls are back at their normal size.
        Run("wait 0.5");
        Assert.Equal(WallManager.Instance.wallSize, WallManager.Instance.leftWall.transform.localScale.y, 3);
    }

    [Fact]
    public void BlinkyFrenzyMessageStopsTheFadeOfEveryStepWhenItEnds()
    {
        // This builds the hierarchy that FrenzyHolder scans directly, without a scene: holder,
        // then x_blinky_0, then two FRENZY images.
        GameObject holder = new GameObject("FrenzyHolder");
        GameObject blinky = new GameObject("x_blinky_0");
        blinky.transform.SetParent(holder.transform);
        Image[] steps = { new GameObject("FRENZY").AddComponent<Image>(), new GameObject("FRENZY").AddComponent<Image>() };
        foreach (Image step in steps) step.transform.SetParent(blinky.transform);
        FrenzyHolder frenzy = holder.AddComponent<FrenzyHolder>();
        frenzy.InitRandomFrenzySequence();
        // Two activations must leave both steps tweening. Disabling must then stop the tween on
        // every step, not just the last one started.
        frenzy.ActivateRandomFrenzySequence();
        frenzy.ActivateRandomFrenzySequence();
        Assert.True(steps.All(step => DG.Tweening.DOTween.IsTweening(step)));
        frenzy.DisableRandomFrenzySequence();
        Assert.DoesNotContain(steps, step => DG.Tweening.DOTween.IsTweening(step));
    }

    [Fact]
    public void WreckingAndLargerWallsLastTenSecondsARepeatDoesNotExtendThemAndFrenzyRefusesWalls()
    {
        Start();
        Play();
        Hit(5);
        BallManager.Instance.ActivateWreckingBalls();
        WallManager.Instance.ActivateLargerWalls();
        // The second activation comes five seconds after the first. At 10.1 s both effects are
        // off, so the repeat did not restart the ten-second timer.
        Run("wait 5");
        Assert.Contains("wrecking=yes largerWalls=yes", State());
        // While wrecking is on, the ball's scale is 2.
        Assert.Equal(2f, BallManager.Instance.ballsList[0].transform.localScale.x, 3);
        BallManager.Instance.ActivateWreckingBalls();
        WallManager.Instance.ActivateLargerWalls();
        Run("wait 5.1");
        Assert.Contains("wrecking=no largerWalls=no", State());
        GameManager.Instance.ActivateFrenzy();
        Run("wait 1");
        // With frenzy running, a new larger-walls activation is refused and the state stays
        // largerWalls=no.
        WallManager.Instance.ActivateLargerWalls();
        Assert.Contains("largerWalls=no frenzy=yes", State());
    }

    [Fact]
    public void LargerWallsPickedUpBeforeAFrenzyStayClosedThroughIt()
    {
        Start();
        Play();
        Hit(5);
        WallManager.Instance.ActivateLargerWalls();
        Run("wait 5");
        GameManager.Instance.ActivateFrenzy();
        // Eleven seconds after pickup, past the usual ten, larger walls are still on, because the
        // frenzy started while they were active.
        Run("wait 6");
        Assert.Contains("largerWalls=yes frenzy=yes", State());
        WallManager walls = WallManager.Instance;
        Assert.Equal(walls.wallSize + walls.wallSizeToAdd, walls.leftWall.transform.localScale.y, 3);
    }

    [Fact]
    public void PowerupWithWreckingAndLargerWallsOnBringsFourBallsAndLosingOneKeepsPlaying()
    {
        Start();
        Play();
        // Power-up type Normal, hit with wrecking and larger walls both on, brings the ball count
        // to 5: four extra balls.
        PowerupCube(Obstacle.PowerupType.Normal);
        BallManager.Instance.ActivateWreckingBalls();
        WallManager.Instance.ActivateLargerWalls();
        Run("hit Cube Ball(Clone)", "wait 0.5");
        Assert.Contains("balls=5", State());
        // Losing one of five balls leaves four. The game keeps going with score 6 and level 1.
        Run("enter BottomBoundary Ball(Clone)");
        Assert.Contains("state: Game score=6 best=0 level=1 round=0 shown=\"LEVEL: 1\" balls=4", State());
    }

    [Fact]
    public void PaidRemoveAdsWidensThePlayAreaDropsTheAdsAndSurvivesARelaunch()
    {
        Start();
        // The bottom edge is saved before the purchase so the test can compare it afterwards; a
        // lower gameBottom means a taller play area.
        float bottom = BoundariesManager.Instance.gameBottom;
        // The fake store is told to pay the next purchase, unlike the unpaid test above.
        Prime31.IAP.SucceedNextPurchase();
        Run("click RemoveAdsButton RemoveAdsButtonScript.ButtonClicked", "wait 1");
        Assert.Contains("adsRemoved=yes screens=Menu", State());
        Assert.True(BoundariesManager.Instance.gameBottom < bottom);
        // The menu leaderboard button moves to x = -475, to one decimal.
        Assert.Equal(-475f, GameManager.Instance.menu.leaderboard.transform.localPosition.x, 1);
        int mark = Output.Length;
        Play();
        Assert.DoesNotContain("[AdsManager]", Since(ref mark));
        // Each game over keeps the buttons where the first one shifted them.
        Transform gameoverLeaderboard = GameManager.Instance.gameover.leaderboard.transform;
        Hit(5);
        Lose();
        // Two game overs in a row both leave the game-over leaderboard at -475, so the shift is
        // not applied twice.
        Assert.Equal(-475f, gameoverLeaderboard.localPosition.x, 1);
        Play("click GameoverCanvas Gameover.StartGame");
        Hit(5);
        Lose();
        Assert.Equal(-475f, gameoverLeaderboard.localPosition.x, 1);
        // After the store is reset, the relaunch can only learn of the removal from the saved
        // value.
        Prime31.IAP.ResetForTests(); // the store forgets: the saved value alone must carry it
        Start();
        Assert.Contains("adsRemoved=yes", State());
        Assert.True(GameManager.Instance.isFullScreen);
        Assert.True(BoundariesManager.Instance.gameBottom < bottom);
        Assert.False(GameManager.Instance.menu.removeAds.gameObject.activeSelf);
        Assert.Equal(-475f, GameManager.Instance.menu.leaderboard.transform.localPosition.x, 1);
    }

    [Fact]
    public void ClicksRunOnlyWhatTheSceneWiresSoNoLineRemovesTheAdsWithoutTheStore()
    {
        Start();
        // Each line names a method the scene does not wire to that object, so all three are
        // ignored and logged.
        Run("click GameManager GameManager.BuyRemoveAds", "click MenuCanvas Menu.RestoreRemoveAds fb_removeads",
            "click MenuCanvas Menu.RemoveAdsSucceeded true");
        Assert.Equal(3, Regex.Matches(Output, "click ignored: .+ is not wired").Count);
        Start();
        // After a relaunch, none of the ignored clicks has removed the ads.
        Assert.Contains("adsRemoved=no", State());
    }

    [Theory]
    [InlineData("fb_removeads", "adsRemoved=yes")]
    [InlineData("fb_other", "adsRemoved=no")]
    public void MenuRestoresOnlyTheRemoveAdsProductAtStart(string owned, string expected)
    {
        // The product is owned before Start, so the menu's restore at launch decides the result:
        // only the remove-ads product sets adsRemoved.
        Prime31.IAP.AddPurchasedItem(owned);
        Start();
        Assert.Contains(expected, State());
    }

    [Fact]
    public void BannerTapPausesUntilTapToContinueThenTheCountdownResumes()
    {
        Start();
        // On the menu, pause and resume leave timeScale at 1.
        Run("pause", "resume");
        Assert.Equal(1f, Time.timeScale);
        Play();
        // After a banner tap, returning to the app does not start the countdown. Time stays held
        // and tap-to-continue waits, even after three seconds.
        Run("click GameManager GameManager.BannerClickedPause", "pause", "resume", "wait 3");
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.True(GameManager.Instance.pauseHolder.tapToContinue.enabled);
        // Tapping to continue starts the same two-second countdown as an ordinary resume.
        Run("click TapToContinue BannerTapToContinue.ActivatePauseFromBanner", "wait 1");
        Assert.Equal(0.0001f, Time.timeScale);
        Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("screens=GameUI", State());
    }

    [Fact]
    public void WithoutANewBestTheButtonInvitesAndALoggedInPlayerSharesAtOnce()
    {
        Start();
        Play();
        Hit(5);
        Lose();
        // The first share, after a new best, logs the player in.
        Run("click ShareButton InviteButtonScript.ButtonClicked");
        Play("click GameoverCanvas Gameover.StartGame");
        Hit(4);
        Lose();
        int mark = Output.Length;
        // The second game's 4 is below the best of 5. The button now posts the invite text, and
        // because the player is already logged in, no login is logged.
        Run("click ShareButton InviteButtonScript.ButtonClicked");
        string shared = Since(ref mark);
        Assert.DoesNotContain("LogIn", shared);
        Assert.Contains("description=The Lemon King wants to meet you!", shared);
    }

    [Fact]
    public void FillerBarColourShiftsRoundOneBySevenAndTheRoundColourIsThePrevious()
    {
        Color32 colour3 = new Color32(240, 49, 62, 255), obstacle3 = new Color32(146, 224, 242, 255);
        // These are fixed colour values; the test assumes the table behind them.
        Assert.Equal(colour3, ColorManager.GetNextFillerBarColor(2, 1));
        // This call, and GetShowRoundColor below, are checked against the colours from the
        // filler-bar call just before them, so the order of these lines matters.
        Assert.Equal(obstacle3, ColorManager.GetLevelBackgroundColor());
        Assert.Equal(obstacle3, ColorManager.GetNextFillerBarColor(2, 0));
        Assert.Equal(colour3, ColorManager.GetShowRoundColor());
        // Index 8 in round 1 gives another fixed colour in the sequence.
        Assert.Equal(new Color32(1, 206, 194, 255), ColorManager.GetNextFillerBarColor(8, 1));
    }

    [Fact]
    public void FrenzyColoursCycleThroughAllFourteenThenWrap()
    {
        // Every call advances a shared position in the sequence. With a period of 14, the first 14
        // results equal the next 14 whatever the starting point.
        var colours = Enumerable.Range(0, 28).Select(i => ColorManager.GetNextFrenzyCubeColor()).ToList();
        Assert.Equal(colours.Take(14), colours.Skip(14));
    }
}
