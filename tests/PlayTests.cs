/*
 * Checks moment-to-moment play through the GameTest runner: the menu to tutorial to intro-cube
 * start, wall turning from touches and keys, scoring and level start, cube breaking, the tutorial
 * counter, and the order and timing of levels and rounds. ForceEncounter copies one pool prefab
 * over the first sixty pool entries, so whichever index a level draws, it spawns that encounter.
 * This lets the later tests examine one encounter kind each: staged, teleport, tetris or a falling
 * group. Cubes and LeftWallY read the current obstacle and the left wall so tests can compare
 * before and after a scripted action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    static GameManager Gm { get { return GameManager.Instance; } }

    /// <summary>
    /// After Start and Play, the tests treat a ball as released and the walls as controllable.
    /// </summary>
    void PlayToBall()
    {
        Start();
        Play();
    }

    // After the level timer: a hit shows the round banner, a hit 0.5 s later starts the level, the next activates it.
    void NextLevel()
    {
        // The 12 s wait outlasts any level timer shown here (at most 11 s).
        Run("wait 12");
        Hit(1);
        Run("wait 0.6");
        Hit(2);
    }

    // Every level range spawns the encounter at this pool index.
    static void ForceEncounter(int index)
    {
        ObjectPool.StartupPool[] pools = ObjectPool.instance.startupPools;
        // The loop assumes at least sixty pools and an index inside them. Copying only the prefab
        // leaves each pool's other settings unchanged.
        for (int i = 0; i < 60; i++) pools[i].prefab = pools[index].prefab;
    }

    static Cube[] Cubes()
    {
        // GetComponentsInChildren skips inactive children by default, so a test that counts broken
        // cubes must take the array before they break.
        return Gm.currentObstacle.GetComponentsInChildren<Cube>();
    }

    static float LeftWallY { get { return WallManager.Instance.leftWall.transform.localPosition.y; } }

    [Fact]
    public void PlayFromTheMenuRunsTheTransitionThenTheTutorialAndAsksForAds()
    {
        Start();
        // Half a second in, the transition is still running. By 2.5 s the tutorial is up and the
        // ads have been requested.
        Run("click MenuCanvas Menu.StartGame", "wait 0.5");
        Assert.True(TransitionManager.Instance.inTransition);
        Run("wait 2", "state");
        Assert.Contains("[audio] play once tapToPlay", Output);
        Assert.Contains("[AdsManager] ShowInterstitial: G", Output);
        Assert.Contains("[AdsManager] ShowBanner", Output);
        Assert.Contains("state: Tutorial", Output);
        Assert.Contains("screens=Tutorial,GameUI", Output);
    }

    [Fact]
    public void TutorialClosesOnATouchAndTheGameStarts()
    {
        Start();
        Run("click MenuCanvas Menu.StartGame", "wait 2.5", "touch 900 900", "wait 1", "state");
        Assert.Contains("state: Game", Output);
        Assert.Contains("screens=GameUI", Output);
        Assert.Contains("[audio] play once cubeAppearance", Output);
    }

    [Fact]
    public void IntroCubeFallsBurstsOnAWallAndReleasesTheFirstBall()
    {
        Start();
        // Lifting the touch lets the intro cube start falling. In the next two seconds its height
        // must drop by more than one unit.
        Run("click MenuCanvas Menu.StartGame", "wait 2.5", "touch 900 900", "wait 0.1", "lift", "wait 0.7");
        float y = GameObject.Find("InitCube(Clone)").transform.position.y;
        Run("wait 2");
        Assert.True(GameObject.Find("InitCube(Clone)").transform.position.y < y - 1f);
        Run("hit InitCube(Clone) BottomWall", "wait 0.1", "state");
        Assert.Contains("[audio] play once cubeHitWall", Output);
        Assert.NotNull(GameObject.Find("ExplodeInitCube(Clone)"));
        Assert.Null(GameObject.Find("InitCube(Clone)"));
        Assert.Contains("balls=1", Output);
    }

    [Fact]
    public void TouchOnTheRightHalfTurnsTheWallsUntilLifted()
    {
        PlayToBall();
        float y = LeftWallY, x = WallManager.Instance.topWall.transform.localPosition.x;
        // A touch at x = 900 is on the right half. It raises the left wall and moves the top wall
        // right, so the walls turn together.
        Run("touch 900 900", "wait 0.1");
        Assert.True(LeftWallY > y + 1f);
        Assert.True(WallManager.Instance.topWall.transform.localPosition.x > x + 1f);
        // After the lift and a short settle, the wall must not move over the next 0.2 s.
        Run("lift", "wait 0.05");
        y = LeftWallY;
        Run("wait 0.2");
        Assert.Equal(y, LeftWallY);
        Assert.False(WallManager.Instance.leftWall.isMoving);
    }

    [Fact]
    public void WallHitsScoreThenReadySetGoStartsTheFirstLevel()
    {
        PlayToBall();
        // The first three hits score but stay at level 0 while ready-set-go plays. The fourth hit
        // starts level 1.
        Hit(3);
        Assert.Equal(3, Gm.score);
        Assert.Equal(0, Gm.level);
        Assert.Contains(Gm.readySetGo.transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        Hit(1);
        Run("state");
        Assert.Contains("score=4 best=0 level=1 round=0 shown=\"LEVEL: 1\"", Output);
        // The log's Error line carries the level time, 11 s for the first level.
        Assert.Contains("Error: 11", Output);
        Assert.True(TransitionManager.Instance.inTransition);
        Assert.Equal(8.5f, BallManager.Instance.ballSpeed);
        // Only RGB is compared, so the cube's alpha may differ from the obstacle colour.
        Color32 cube = Cubes()[0].GetComponent<SpriteRenderer>().color, level = ColorManager.GetNextObstacleColor();
        Assert.Equal(new[] { level.r, level.g, level.b }, new[] { cube.r, cube.g, cube.b });
        Hit(1);
        // Five and a half seconds into the 11 s level, the filler bar should be about half full:
        // 5.5 / 11 = 0.5.
        Run("wait 5.5");
        Assert.InRange(Gm.gameUI.fillerBar.rectTransform.localScale.x, 0.45f, 0.55f);
    }

    [Fact]
    public void BallBreaksCubesWithARisingPitchAndExplosions()
    {
        PlayToBall();
        Hit(5);
        Cube[] cubes = Cubes();
        // Power-ups are cleared so both cube hits are plain breaks and only add score: 5 + 2 = 7.
        foreach (Cube c in cubes) c.powerupType = Obstacle.PowerupType.None;
        Run("wait 0.5", "hit Ball(Clone) Cube", "wait 0.1", "hit Ball(Clone) Cube", "wait 0.1");
        Assert.Equal(7, Gm.score);
        Assert.Contains("[audio] play cubeHit pitch 1.0", Output);
        Assert.Contains("[audio] play cubeHit pitch 1.1", Output);
        Assert.NotNull(GameObject.Find("ExplodeCube(Clone)"));
        Assert.Equal(2, cubes.Count(c => !c.gameObject.activeSelf));
        // Once recycled, an explosion is reused with its pieces back in place and at rest.
        Run("wait 4", "hit Ball(Clone) Cube", "wait 0.1");
        foreach (Rigidbody2D piece in GameObject.Find("ExplodeCube(Clone)").GetComponentsInChildren<Rigidbody2D>())
            Assert.True(piece.transform.localPosition.magnitude < 1f);
    }

    [Fact]
    public void TutorialIgnoresTouchesWhileFadingInAndClosesOnceOnAnArrowKey()
    {
        Start();
        Run("click MenuCanvas Menu.StartGame");
        // This polls in 0.05 s steps, at most 100 times (5 s), until the tutorial state begins.
        for (int i = 0; i < 100 && Gm.gameState != GameManager.GameState.Tutorial; i++) Run("wait 0.05");
        // The touch arrives while the tutorial is still fading in, so it must not close it.
        Run("touch 900 900", "wait 0.3", "lift", "wait 0.6");
        Assert.Equal(GameManager.GameState.Tutorial, Gm.gameState);
        // Both arrow presses arrive after the fade. Only the first closes the tutorial, so the
        // intro cube appears once.
        Run("press RightArrow", "wait 0.1", "release RightArrow", "press LeftArrow", "wait 0.1", "release LeftArrow", "wait 1");
        Assert.Equal(GameManager.GameState.Game, Gm.gameState);
        Assert.Single(Regex.Matches(Output, "cubeAppearance"));
    }

    [Fact]
    public void FifthStartSetsTheTutorialAsSeenAndLaterPlaysGoStraightToTheGame()
    {
        // Each pass relaunches and reads the saved flag. The fifth play still shows the tutorial
        // but sets the flag, so the sixth goes straight to the game.
        for (int play = 1; play <= 6; play++)
        {
            Start();
            Run("click MenuCanvas Menu.StartGame", "wait 2.5");
            Assert.Equal(play <= 5 ? GameManager.GameState.Tutorial : GameManager.GameState.Game, Gm.gameState);
            Assert.Equal(play >= 5, SavedParameters.GetBool("Tutorial"));
        }
    }

    [Fact]
    public void IntroCubeLeavingThroughABoundaryRestartsTheIntro()
    {
        Start();
        Run("click MenuCanvas Menu.StartGame", "wait 2.5", "touch 900 900", "wait 0.1", "lift", "wait 3");
        // The boundary restarts the intro: the cube appears a second time, kinematic and at zero
        // scale, ready to grow back.
        Run("enter BottomBoundary InitCube(Clone)", "wait 0.1");
        Assert.Equal(2, Regex.Matches(Output, "cubeAppearance").Count);
        GameObject cube = GameObject.Find("InitCube(Clone)");
        Assert.True(cube.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(Vector3.zero, cube.transform.localScale);
        // After it regrows, the burst releases exactly one ball, not a second one from the first
        // attempt.
        Run("wait 1.5", "hit InitCube(Clone) BottomWall");
        Assert.Single(BallManager.Instance.ballsList);
    }

    [Fact]
    public void TouchHalfKeysAndControlDirectionChooseTheWay()
    {
        PlayToBall();
        // This returns how far the left wall's y moved while the given lines ran: positive for up,
        // negative for down.
        Func<string[], float> moved = lines => { float y = LeftWallY; Run(lines); return LeftWallY - y; };
        // A touch at x = 100, on the left half, turns the walls the other way from a right-half
        // touch.
        Assert.True(moved(new[] { "touch 100 900", "wait 0.1", "lift", "wait 0.05" }) < -1f);
        Assert.True(moved(new[] { "press RightArrow", "wait 0.1", "release RightArrow" }) > 1f);
        Assert.True(moved(new[] { "press LeftArrow", "wait 0.1", "release LeftArrow" }) < -1f);
        // With controlDirection set to -1, a right-half touch and the right arrow both move the
        // wall down, the reverse of before.
        Gm.touchManager.controlDirection = -1;
        Assert.True(moved(new[] { "touch 900 900", "wait 0.1", "lift", "wait 0.05" }) < -1f);
        Assert.True(moved(new[] { "press RightArrow", "wait 0.1", "release RightArrow" }) < -1f);
    }

    // Level kind of a round-0 pool index (GameManager.GetLevelObjectPools).
    static int Kind(string encounter)
    {
        // The first number in the encounter name is the pool index. Each block of five indices
        // maps to one kind, so for example index 12 gives kind 1 and index 7 gives kind 6.
        int i = int.Parse(Regex.Match(encounter, @"\d+").Value);
        return i < 5 ? 0 : i < 10 ? 6 : i < 15 ? 1 : i < 20 ? 2 : i < 25 ? 4 : 5;
    }

    [Fact]
    public void LevelsTakeEachKindOnceAroundDarknessThenTheRoundFlipsAndTimesShorten()
    {
        PlayToBall();
        Hit(5);
        var kinds = new List<int> { Kind(Gm.currentObstacle.name) };
        for (int level = 2; level <= 7; level++)
        {
            // Levels 2 to 7 each draw an encounter. Level 4 is darkness and is left out of the
            // kind list.
            NextLevel();
            Assert.Equal(level == 4, Gm.isDarkness);
            if (level != 4) kinds.Add(Kind(Gm.currentObstacle.name));
        }
        // Levels before darkness use kinds 0, 1 and 2 once each, in any order. The three after it
        // use 4, 5 and 6.
        Assert.Equal(new[] { 0, 1, 2 }, kinds.Take(3).OrderBy(k => k));
        Assert.Equal(new[] { 4, 5, 6 }, kinds.Skip(3).OrderBy(k => k));
        Assert.Equal(1, Gm.round);
        NextLevel();
        // After level 7 the round becomes 1, and level 8's encounter comes from pool index 30 or
        // above.
        Assert.True(int.Parse(Regex.Match(Gm.currentObstacle.name, @"\d+").Value) >= 30);
        Assert.Equal(11.5f, BallManager.Instance.ballSpeed);
        string[] times = Regex.Matches(Output, @"Error: ([\d.]+)").Select(m => m.Groups[1].Value).ToArray();
        // Level times start at 11 s and drop by half a second every two levels.
        Assert.Equal(new[] { "11", "10.5", "10.5", "10", "10", "9.5", "9.5", "9" }, times);
    }

    [Fact]
    public void LaterLevelsWaitHalfASecondOfRoundBanner()
    {
        PlayToBall();
        Hit(5);
        Run("wait 12");
        // The first hit shows the round banner. The second lands within the half second and is
        // absorbed, so the level stays at 1.
        Hit(2);
        Assert.Equal("2", GameObject.Find("RoundText").GetComponent<Text>().text);
        Assert.Equal(1, Gm.level);
        Run("wait 0.6");
        Hit(1);
        Assert.Equal(2, Gm.level);
        Assert.Equal("LEVEL: 2", Gm.gameUI.level.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PowerupSkipsTheEffectAlreadyRunning(bool wrecking)
    {
        PlayToBall();
        // Pool 0's encounter is forced so the cubes marked as power-ups come from a known layout.
        ForceEncounter(0);
        Hit(5);
        Run("wait 0.5");
        for (int i = 0; i < 3; i++)
        {
            Cube cube = Cubes().First(c => c.gameObject.activeSelf);
            cube.isPowerup = true;
            cube.powerupType = Obstacle.PowerupType.Normal;
            // Before each hit, one effect is forced on. All three power-ups must still log an
            // activation, and none may be for the effect already running.
            Gm.isWreckingBall = wrecking;
            Gm.isLargerWalls = !wrecking;
            Run("hit Ball(Clone) Cube", "wait 0.1");
        }
        Assert.Equal(3, Regex.Matches(Output, "ACTIVATED").Count);
        Assert.DoesNotContain(wrecking ? "ACTIVATED WREKCING" : "ACTIVATED WALLS", Output);
    }

    [Fact]
    public void StagedInitiatorBringsInItsFollowUpsInTheStageColour()
    {
        PlayToBall();
        ForceEncounter(8);
        Hit(5);
        StagedHolder staged = Gm.currentObstacle.GetComponent<StagedHolder>();
        // The follower cube belongs to the first staged holder and stays hidden until the
        // initiator is broken.
        Cube follower = staged.stagedActivationObstacleHolders[0].obstacleCubes[0];
        Assert.False(follower.gameObject.activeSelf);
        Run("wait 0.5", "hit Ball(Clone) Cube", "wait 0.1");
        Assert.True(follower.gameObject.activeSelf);
        Assert.All(staged.stagedActivationObstacleHolders, h => Assert.True(h.isActivated));
        // The follower's RGB must match the colour of cube 1 in the first init holder.
        Color32 a = follower.GetComponent<SpriteRenderer>().color, b = staged.stagedInitObtacleHolders[0].obstacleCubes[1].GetComponent<SpriteRenderer>().color;
        Assert.Equal(new[] { b.r, b.g, b.b }, new[] { a.r, a.g, a.b });
    }

    [Fact]
    public void TeleportMovesTheBallToAnotherPad()
    {
        PlayToBall();
        ForceEncounter(9);
        Hit(5);
        // Entering a teleport logs its sound and moves the ball.
        Run("wait 0.5", "enter Teleport Ball(Clone)");
        Teleport[] pads = Gm.currentObstacle.GetComponent<TeleportHolder>().teleportsArr;
        Vector3 ball = BallManager.Instance.ballsList[0].transform.position;
        Assert.Contains("[audio] play once teleHit", Output);
        // The ball's new position must match exactly one pad other than the first.
        Teleport to = pads.Skip(1).Single(p => p.transform.position == ball);
        // The destination pad's collider is off at first and back on 0.3 s later.
        Assert.False(to.GetComponent<Collider2D>().enabled);
        Run("wait 0.3");
        Assert.True(to.GetComponent<Collider2D>().enabled);
    }
    [Fact]
    public void TetrisKeepsDroppingShapesThatAWallHitMakesBreakable()
    {
        PlayToBall();
        ForceEncounter(7);
        Hit(5);
        // After 4.1 s three shapes exist. The first has dropped more than ten units below the top
        // of the play area, and two are still inactive.
        Run("wait 4.1");
        List<ObstacleHolder> shapes = Gm.currentObstacle.GetComponent<Tetris>().obstacleHoldersList;
        Assert.Equal(3, shapes.Count);
        Assert.True(shapes[0].transform.position.y < BoundariesManager.Instance.gameTop - 10f);
        Assert.Equal(2, shapes.Count(h => !h.isActivated));
        // A single wall hit activates every shape in the list.
        Hit(1);
        Assert.All(shapes, h => Assert.True(h.isActivated));
    }

    [Fact]
    public void MovingGroupFalls()
    {
        PlayToBall();
        ForceEncounter(2);
        Hit(5);
        Transform group = Gm.currentObstacle.transform.GetChild(0);
        float y = group.position.y;
        // One second later the first child group is between 0.9 and 1.1 units lower.
        Run("wait 1");
        Assert.InRange(group.position.y, y - 1.1f, y - 0.9f);
    }
}
