/*
 * Runs one play session of a wall-and-ball game. At startup it wires up the scene's UI objects and
 * manager singletons. After that it counts score on each AddScore call and drives a loop of timed
 * levels. A level starts only after the start-up or round animation reports ready, and its
 * obstacle activates two scoring calls later. From then on a per-frame timer ends the level and
 * picks the next one. Level numbers 0–6 loop, with 3 being darkness, and each pass through the
 * loop flips a round flag that switches which half of the obstacle pool is used. Frenzy, darkness,
 * secret spawns, highscore saving, ad removal and app pause all read and write the same shared
 * fields, and ResetGame returns the level state to its start values.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QUADETRA.QUADETRAUtils;
using QUADETRA.QUADETRACockpit;

public class GameManager : SingletonGO<GameManager>
{
    /// <summary>
    /// Startup holds only during Awake and Menu follows it. PauseGame ignores both of those states,
    /// and TouchManager reads input only in Game and Tutorial.
    /// </summary>
    public enum GameState { Game, Tutorial, Menu, Startup }
    public GameState gameState;
    public bool isDarkness;
    public bool isWreckingBall;
    public bool isFrenzy;
    public bool isLargerWalls;
    public bool canStartLevel;
    public bool isObstacles;
    public bool isFirstRound;
    public bool isFullScreen;
    public bool isPaused;
    public bool isBannerClicked;
    public ParticleSystem wallParticle;
    public TouchManager touchManager;
    public Background background;
    public ReadySetGo readySetGo;
    public RoundHolder roundHolder;
    public FrenzyHolder frenzyHolder;
    public Menu menu;
    public Gameover gameover;
    public Tutorial tutorial;
    public GameUI gameUI;
    public PleaseWait pleaseWait;
    public Pause pauseHolder;
    public GameObject currentObstacle;
    public GameObject previousObstacle;
    public BannerPlaceholder bannerPlaceholder;
    public int score;
    /// <summary>
    /// Position in the 0–6 level loop. It advances on each obstacle spawn and, for darkness (3),
    /// when the darkness level finishes.
    /// </summary>
    public int level;
    /// <summary>
    /// Either 0 or 1. It picks the first (0–29) or second (30–59) block of obstacle pool indices.
    /// </summary>
    public int round;
    /// <summary>
    /// Level number shown to the player. It starts at 1, grows by one per activated level, and ball
    /// speed-ups stop once it reaches 20.
    /// </summary>
    public int roundsCounter;
    /// <summary>
    /// Frenzy levels played since frenzy began; frenzy ends when a level finishes with this at 2.
    /// </summary>
    public int frenzyLevelCounter;
    public float frenzyChance;
    private int currHighScore;
    /// <summary>
    /// Latched the first time a game's score passes the stored best, so the highscore effect plays
    /// once; ResetGame saves the score and clears it.
    /// </summary>
    private bool newHighscoreSet;
    /// <summary>
    /// Screen height-to-width ratio relative to 16:9. For example, 1920×1080 portrait gives 1 and
    /// 2340×1080 gives about 1.22.
    /// </summary>
    public float scaleFactor;

    /// <summary>
    /// Full length of the current level in seconds and the denominator of the fill bar; levelTimer
    /// counts down from it.
    /// </summary>
    float currLevelTime;
    /// <summary>
    /// Saved level length while frenzy's 2-second levels overwrite currLevelTime.
    /// </summary>
    float preFrenzyLevelTime;
    float levelTimer;
    /// <summary>
    /// Level kind chosen by SetNextLevel. It selects the obstacle pool range and the filler bar
    /// color.
    /// </summary>
    int currLevelIndex;
    /// <summary>
    /// Score just before the hit that started the level; the encounter activates at this value plus
    /// 2.
    /// </summary>
    int scoreToActivate;
    int levelTimeToDeductCounter;
    /// <summary>
    /// Gates the level timer in Update. It is set when the obstacle or darkness begins and cleared
    /// when the level finishes.
    /// </summary>
    bool encounterActivated;
    /// <summary>
    /// Level kinds already used in the current 0–6 loop, so none repeats until CheckLevelLoop
    /// clears it.
    /// </summary>
    List<int> usedLevelsList;

    #region General
    void Awake() //Runs before the first frame update
    {
        gameState = GameState.Startup;

        scaleFactor = Mathf.Abs((float)Screen.height / Screen.width / (16f / 9f));

        SavedParameters.PrefsInit();

        DOTween.Init();
        Application.runInBackground = false;
        Application.targetFrameRate = 60;

        // Boundaries are set up first because ResetTextPositions below reads their
        // gameCenterPoint.
        BoundariesManager.Instance.InitBoundariesManager();

        usedLevelsList = new List<int>();
        level = 0;
        score = 0;
        round = 0;

        levelTimeToDeductCounter = 0;
        roundsCounter = 1;
        isFirstRound = true;
        // Both timers start at 11 seconds, the first level's length; ResetGame restores the same
        // values.
        levelTimer = 11f;
        currLevelTime = 11f;

        frenzyChance = 0.2f;

        currHighScore = SavedParameters.GetInt("Highscore");
        // Objects are looked up by name, so renaming any of them in the scene makes GetComponent
        // run on null and startup fails.
        menu = GameObject.Find("MenuCanvas").GetComponent<Menu>();
        gameover = GameObject.Find("GameoverCanvas").GetComponent<Gameover>();
        tutorial = GameObject.Find("TutorialCanvas").GetComponent<Tutorial>();
        gameUI = GameObject.Find("GameUICanvas").GetComponent<GameUI>();
        bannerPlaceholder = GameObject.Find("BannerPlaceholderCanvas").GetComponent<BannerPlaceholder>();
        readySetGo = GameObject.Find("StartTextHolder").GetComponent<ReadySetGo>();
        roundHolder = GameObject.Find("RoundHolder").GetComponent<RoundHolder>();
        frenzyHolder = GameObject.Find("FrenzyHolder").GetComponent<FrenzyHolder>();
        pleaseWait = GameObject.Find("PleaseWaitCanvas").GetComponent<PleaseWait>();
        pauseHolder = GameObject.Find("PauseCanvas").GetComponent<Pause>();
        touchManager = GameObject.Find("Touch").GetComponent<TouchManager>();
        background = GameObject.Find("Background").GetComponent<Background>();

        // Needs readySetGo, frenzyHolder and roundHolder from the lookups above. InitRemoveAds may
        // then rebuild the boundaries and reposition them for full screen.
        ResetTextPositions();

        InitRemoveAds();

        gameUI.InitGameUI();
        bannerPlaceholder.InitBanner();
        background.InitBackground();
        roundHolder.InitRoundHolder();

        BallManager.Instance.InitBallManager();
        WallManager.Instance.InitWallManager();

        SoundManager.Instance.InitSoundManager();
        SoundManager.Instance.PlayMusic(SoundManager.Instance.music);
        SoundManager.Instance.SetMusicVolume(0.5f);

        // Until here the state is Startup, which PauseGame and TouchManager ignore.
        gameState = GameState.Menu;

        menu.ActivateMenu();
    }

    /// <summary>
    /// Returns the [Key, Value) range of ObjectPool startup pool indices for a level kind. Value is
    /// exclusive because SpawnObstacle passes both to the integer Random.Range. Round 0 ranges
    /// cover 0–29 and round 1 ranges cover 30–59, so kind 2 in round 1 gives 46–49. Kind 3 and any
    /// other value fall to the default 0–59.
    /// </summary>
    private KeyValuePair<int, int> GetLevelObjectPools(int currLevel)
    {
        switch (currLevel)
        {
            case 0:
                if (round == 0)
                {
                    return new KeyValuePair<int, int>(0, 5);
                }
                else
                {
                    return new KeyValuePair<int, int>(30, 36);
                }
            case 1:
                if (round == 0)
                {
                    return new KeyValuePair<int, int>(10, 15);
                }
                else
                {
                    return new KeyValuePair<int, int>(41, 46);
                }
            case 2:
                if (round == 0)
                {
                    return new KeyValuePair<int, int>(15, 20);
                }
                else
                {
                    return new KeyValuePair<int, int>(46, 50);
                }
            case 4:
                if (round == 0)
                {
                    return new KeyValuePair<int, int>(20, 25);
                }
                else
                {
                    return new KeyValuePair<int, int>(50, 55);
                }
            case 5:
                if (round == 0)
                {
                    return new KeyValuePair<int, int>(25, 30);
                }
                else
                {
                    return new KeyValuePair<int, int>(55, 60);
                }
            case 6:
                if (round == 0)
                {
                    return new KeyValuePair<int, int>(5, 10);
                }
                else
                {
                    return new KeyValuePair<int, int>(36, 41);
                }
            default:
                return new KeyValuePair<int, int>(0, 60);
        }
    }
    #endregion
    #region Score
    public void ResetScore()
    {
        score = 0;
        gameUI.AddScore(score.ToString());
    }

    /// <summary>
    /// Called once per scoring hit. While no level is running, the hit first asks the start
    /// animation (first round) or the round banner (later rounds) whether it is ready, and a level
    /// starts only when it answers true. For example, a level starting on the hit at score 5 sets
    /// scoreToActivate to 5, the score becomes 6, and the next hit, reaching 7, activates the
    /// encounter.
    /// </summary>
    public void AddScore()
    {
        if (!canStartLevel) //level started after first hit
        {
            if (isFirstRound)
            {
                if (readySetGo.ActivateState())
                {
                    SetNextLevel();
                    gameUI.SetFillerBarColor(currLevelIndex, round);

                    canStartLevel = true;
                    gameUI.SetLevel("1");
                    ActivateLevel();
                    scoreToActivate = score;
                }
            }
            else
            {
                if (roundHolder.ActivateNewRound())
                {
                    // The level kind is chosen here only while no level has been activated yet;
                    // otherwise FinishLevel has already chosen it.
                    if (roundsCounter == 1)
                    {
                        SetNextLevel();
                        gameUI.SetFillerBarColor(currLevelIndex, round);
                    }

                    canStartLevel = true;
                    ActivateLevel();
                    scoreToActivate = score;
                }
            }
        }

        score++;
        gameUI.AddScore(score.ToString());

        // currentObstacle is null during darkness levels, so darkness never takes this path; it
        // starts its timer in ActivateDarkness instead.
        if(canStartLevel && currentObstacle != null && score == scoreToActivate + 2)
        {
            ActivateEncounter();
        }

        CheckHighscore();
    }

    /// <summary>
    /// The latch is set only when no transition is playing, so a hit during a transition leaves it
    /// unset and the next hit tries again. In the first session the latch is still set, so the
    /// score gets saved, but no highscore effect is shown.
    /// </summary>
    private void CheckHighscore()
    {
        if(score > currHighScore && !newHighscoreSet)
        {
            if (TransitionManager.Instance.inTransition){ return; }
            newHighscoreSet = true;
            if (!SavedParameters.GetBool("FirstSession"))
            {
                TransitionManager.Instance.DoHighscore();
            }
        }
    }

    public void ShowNewHighscore()
    {
        gameUI.ShowNewHighScore();
    }

    public void DisableNewHighscore() //on transition
    {
        gameUI.DisableNewHighScore();
    }
    #endregion
    #region Level
    private void Update()
    {
        DoLevelTimer();
    }

    /// <summary>
    /// Runs each frame but does nothing until the encounter is active. The fill ratio goes from 1
    /// down to 0; for example, 5.25 s left of 10.5 gives 0.5. At zero or below the level finishes
    /// once, because FinishLevel clears encounterActivated.
    /// </summary>
    void DoLevelTimer()
    {
        if (!encounterActivated){ return; }

        levelTimer -= Time.deltaTime;

        float currFillPtg = levelTimer / currLevelTime;
        gameUI.SetFillerBar(currFillPtg);

        if (levelTimer <= 0f)
        {
            FinishLevel();
        }
    }

    void ActivateLevel()
    {
        gameUI.SetLevel(roundsCounter.ToString());
        roundsCounter++;
        // Every second normal level takes half a second off its length, down to a floor once it is
        // 5 seconds or less: 11, 10.5, 10.5, 10, 10 and so on.
        levelTimeToDeductCounter++;

        // Frenzy levels last a fixed 2 seconds, and frenzyLevelCounter counts them so FinishLevel
        // can end frenzy after the second.
        if (isFrenzy)
        {
            levelTimer = 2f; //frenzy timer
            frenzyLevelCounter++;
        }
        else
        {
            if(levelTimeToDeductCounter >= 2)
            {
                // With the 0.5 s step, 5.5 becomes 5 and the length then stays at 5.
                if (currLevelTime > 5f)
                {
                    levelTimer = currLevelTime - 0.5f;
                }
                else
                {
                    levelTimer = currLevelTime;
                }
                levelTimeToDeductCounter = 0;
            }
            else
            {
                levelTimer = currLevelTime;
            }
        }

        // Storing the timer as the new full length makes each deduction build on the last one and
        // gives the fill bar its denominator. A frenzy level's 2 seconds lands here too, which is
        // why ActivateFrenzy keeps the earlier length.
        currLevelTime = levelTimer;

        Debug.LogError(currLevelTime.ToString());

        // Darkness spawns no obstacle and does not advance level here; FinishLevel moves past 3
        // when darkness ends.
        if (level == 3) //darkness level
        {
            ActivateDarkness();
        }
        else
        {
            SpawnObstacle();
        }
    }

    public void CheckActivateTetris()
    {
        if (currentObstacle != null && currentObstacle.GetComponent<Tetris>() != null)
        {
            currentObstacle.GetComponent<Tetris>().ActivateSpawnedTetris();
        }
    }

    /// <summary>
    /// Starts the level timer. In darkness there is no spawned obstacle to activate.
    /// </summary>
    void ActivateEncounter()
    {
        encounterActivated = true;

        if (!isDarkness)
        {
            ActivateObstacle();
        }
    }

    /// <summary>
    /// Ends the running level and prepares the next one. canStartLevel goes false so the next
    /// AddScore waits for the round banner again. The next level kind is chosen now so the filler
    /// bar can show its color before the level starts.
    /// </summary>
    void FinishLevel()
    {
        // Darkness skips SpawnObstacle and with it CheckLevelLoop, so level is advanced from 3 to
        // 4 here.
        if (isDarkness)
        {
            level += 1;
            DisableDarkness();
        }

        if (isFrenzy && frenzyLevelCounter == 2)
        {
            DisableFrenzy();
        }

        if(currentObstacle != null)
        {
            // The obstacle is torn down and returned to its pool before the reference is cleared.
            currentObstacle.GetComponent<EncounterHolder>().DestroyEncounter(true);
            currentObstacle.Recycle();
            currentObstacle = null;
        }
        canStartLevel = false;
        encounterActivated = false;
        SetNextLevel();
        gameUI.SetFillerBarColor(currLevelIndex, round);
        
    }

    /// <summary>
    /// Picks an unused level kind for the current half of the loop: 0–2 while level is 0–2, and 4–6
    /// while it is 4–6. It redraws until the value is not in usedLevelsList; Random.Range's upper
    /// bound is exclusive, so Range(4, 7) yields 4, 5 or 6. At level 3 the index is set to 3 first,
    /// and the last block then records nextLevel and makes it the index whenever it is not yet
    /// used.
    /// </summary>
    void SetNextLevel()
    {
        var nextLevel = 0;

        if(level == 0 || level == 1 || level == 2)
        {
            nextLevel = Random.Range(0, 3);
            while (usedLevelsList.Contains(nextLevel))
            {
                nextLevel = Random.Range(0, 3);
            }
        }
        if (level == 4 || level == 5 || level == 6)
        {
            nextLevel = Random.Range(4, 7);
            while (usedLevelsList.Contains(nextLevel))
            {
                nextLevel = Random.Range(4, 7);
            }
        }
        if(level == 3) // darkness
        {
            currLevelIndex = level;
        }


        if (!usedLevelsList.Contains(nextLevel))
        {
            usedLevelsList.Add(nextLevel);
            currLevelIndex = nextLevel;
        }
    }

    /// <summary>
    /// Plays the background change and spawns a random prefab from the level kind's pool range at
    /// the game center, as a child of this object. It marks the prefab as waiting for
    /// ActivateObstacle, and level advances only after the spawn.
    /// </summary>
    public void SpawnObstacle()
    {
        DoLevelTransition();

        // For example, kind 0 in round 0 gives 0 and 5, so a prefab index from 0 to 4 is used.
        var spawnMin = GetLevelObjectPools(currLevelIndex).Key;
        var spawnMax = GetLevelObjectPools(currLevelIndex).Value;

        var spawnPrefab = Random.Range(spawnMin, spawnMax);
        currentObstacle = ObjectPool.instance.startupPools[spawnPrefab].prefab.Spawn(this.transform, new Vector3(0, BoundariesManager.Instance.gameCenterPoint, 0), ObjectPool.instance.startupPools[spawnPrefab].prefab.transform.localRotation);
        currentObstacle.GetComponent<EncounterHolder>().InitEncounter(ColorManager.GetNextObstacleColor());

        isObstacles = true;

        CheckLevelLoop();
        CheckAndUpdateBallSpeed();
    }

    /// <summary>
    /// Starts a color transition from the current background color to the level color. If one is
    /// already running, the background is set directly instead of starting a second.
    /// </summary>
    private void DoLevelTransition()
    {
        if (!TransitionManager.Instance.inTransition)
        {
            TransitionManager.Instance.DoTransition(background.GetComponent<SpriteRenderer>().color, ColorManager.GetLevelBackgroundColor());
        }
        else
        {
            background.SetBackground();
        }
    }

    /// <summary>
    /// After the spawn at level 6, level would become 7, so it wraps to 0. The used-kinds list is
    /// emptied and round flips between 0 and 1, switching the obstacle pool half.
    /// </summary>
    void CheckLevelLoop()
    {
        level++;
        if (level > 6)
        {
            usedLevelsList.Clear();
            level = 0;
            if (round == 0) { round = 1; } else { round = 0; }
        }
    }

    /// <summary>
    /// roundsCounter has already been incremented by ActivateLevel, so speed-ups happen for
    /// displayed levels 1 to 18.
    /// </summary>
    void CheckAndUpdateBallSpeed()
    {
        if (roundsCounter < 20)
        {
            BallManager.Instance.SetBallSpeed(true);
        }
    }

    /// <summary>
    /// isObstacles is set by SpawnObstacle and cleared here, so a spawned obstacle is activated at
    /// most once.
    /// </summary>
    public void ActivateObstacle()
    {
        if (isObstacles)
        {
            currentObstacle.GetComponent<EncounterHolder>().ActivateEncounter();
            isObstacles = false;
        }
    }
    #endregion
    #region Reset
    /// <summary>
    /// Ends a game: posts the score, shows the gameover screen, stops pending effects and puts
    /// level state back to the values Awake sets. Score is left for RestartGame to reset.
    /// </summary>
    public void ResetGame()
    {
        if (SavedParameters.GetBool("FirstSession"))
        {
            SavedParameters.SetBool(false, "FirstSession");
            SavedParameters.FlushParameters();
        }
        Singleton<GameServices>.Instance.PostScore(score, AndroidLeaderboards.FrenzyBallLeaderboard, null);

        gameState = GameState.Menu;

        // The gameover screen is told about the new highscore before the flag is cleared below,
        // and the saved best becomes this score.
        gameover.ActivateGameover(2f, score.ToString(), newHighscoreSet);
        if (newHighscoreSet)
        {
            newHighscoreSet = false;
            SavedParameters.SetInt(score, "Highscore");
            SavedParameters.FlushParameters();
        }


        if (!SavedParameters.GetBool("RemoveAds")) { bannerPlaceholder.DisableBanner(); }
        gameUI.DisableGameUI();

        SoundManager.Instance.PlaySound(SoundManager.Instance.gameover);

        if (currentObstacle != null)
        {
            currentObstacle.GetComponent<EncounterHolder>().DestroyEncounter(false);
            currentObstacle.Recycle();
        }
        roundHolder.InitRoundHolder();
        readySetGo.InitReadySetGo();
        WallManager.Instance.ExplodeWalls();
        BallManager.Instance.ResetBallManager();
        if(isDarkness) { DisableDarkness(); }

        // Pending invokes are cancelled so that a secret, darkness or frenzy flash effect cannot
        // fire after the game has ended.
        CancelInvoke("DoSecret");
        CancelInvoke("DoTheDarkness");
        frenzyHolder.CancelInvoke("ActivateRandomFrenzySequence");
        frenzyHolder.CancelInvoke("DisableRandomFrenzySequence");
        // The frenzy flash is also disabled directly in case it was already showing.
        frenzyHolder.DisableRandomFrenzySequence();
        BallManager.Instance.CancelInvoke("UnpauseBalls");

        isObstacles = false;
        canStartLevel = false;
        level = 0;
        round = 0;
        frenzyLevelCounter = 0;
        roundsCounter = 1;
        currLevelIndex = 0;
        previousObstacle = null;
        currentObstacle = null;
        isWreckingBall = false;
        isFrenzy = false;
        isLargerWalls = false;
        encounterActivated = false;

        levelTimer = 11f;
        currLevelTime = 11f;
        levelTimeToDeductCounter = 0;

        usedLevelsList.Clear();
    }

    /// <summary>
    /// Ignored while a game is running. The saved Tutorial flag decides between the tutorial and a
    /// normal game. Without the RemoveAds flag, an interstitial and the banner are shown.
    /// </summary>
    public void RestartGame()
    {
        if(gameState == GameState.Game)
        { return; }

        ResetScore();

        if (!SavedParameters.GetBool("Tutorial")) //first session
        {
            DoTutorial();
        }
        else
        {
            DoGame();
        }

        if (!SavedParameters.GetBool("RemoveAds"))
        {
            SyncObject<AdsManager>.Instance.ShowInterstitial(POPs.G);
            bannerPlaceholder.BringBanner();
        }
    }

    public void DoGame()
    {
        gameState = GameState.Game;

        gameUI.ActivateGameUI();

        background.ResetBackground();
        BallManager.Instance.ActivateInitCube();
        WallManager.Instance.ActivateWalls();

        // Reloaded because ResetGame may have just saved a new best, and CheckHighscore compares
        // against this value.
        currHighScore = SavedParameters.GetInt("Highscore");
    }

    public void DoTutorial()
    {
        gameState = GameState.Tutorial;

        tutorial.CheckFinishTutorial();
        
        gameUI.ActivateGameUI();

        background.ResetBackground();
        tutorial.ActivateTutorial();

        currHighScore = SavedParameters.GetInt("Highscore");
    }
#endregion
    #region Secrets
    /// <summary>
    /// Each call restarts a 1-second delay, so several calls in a row spawn only one secret.
    /// </summary>
    public void ActivateTeleportSecretArea()
    {
        CancelInvoke("DoSecret");
        Invoke("DoSecret", 1f);
    }

    /// <summary>
    /// Spawns one of two secret prefabs (pool indices 60 and 61, past the obstacle ranges), hands
    /// its balls to BallManager and destroys the container. The balls are reparented to this object
    /// first so they are not destroyed along with their parent.
    /// </summary>
    void DoSecret()
    {
        int rndActivation = Random.Range(0, 2);
        GameObject currentSecret = null;

        if(rndActivation == 0)
        {
            currentSecret = ObjectPool.instance.startupPools[60].prefab.Spawn(transform, new Vector3(0, BoundariesManager.Instance.gameCenterPoint, 0), Quaternion.identity);
        }
        else if(rndActivation == 1)
        {
            currentSecret = ObjectPool.instance.startupPools[61].prefab.Spawn(transform, new Vector3(0, BoundariesManager.Instance.gameCenterPoint, 0), Quaternion.identity);
        }

        var balls = currentSecret.GetComponentsInChildren<Ball>();

        foreach(var ball in balls)
        {
            BallManager.Instance.ballsList.Add(ball);
            ball.ResetBall();
            ball.transform.SetParent(this.transform);
        }

        Destroy(currentSecret);
    }
    #endregion
    #region Darkness
    /// <summary>
    /// Starts a darkness level. The timer runs at once with no two-hit wait, and the ball and wall
    /// darkness effects follow 0.65 s later. Outside frenzy the cricket loop plays and music drops
    /// to 0.1. About one time in five, a frenzy image also flashes for 0.5 s at a random moment 1
    /// to 4 s in.
    /// </summary>
    public void ActivateDarkness()
    {
        encounterActivated = true;
        isDarkness = true;
        background.SetDarkness();
        if (!isFrenzy)
        {
            SoundManager.Instance.PlayDarkness();
            SoundManager.Instance.SetMusicVolume(0.1f);
            float frenzyChance = Random.Range(0f, 1f);
            if (frenzyChance > 0.8f)
            {
                float randomSequenceTime = Random.Range(1f, 4f);

                frenzyHolder.InitImageFrenzySequence();

                frenzyHolder.Invoke("ActivateRandomFrenzySequence", randomSequenceTime);
                frenzyHolder.Invoke("DisableRandomFrenzySequence", randomSequenceTime + 0.5f);
            }
        }

        // Cancelling first keeps only one pending call if darkness starts again within the delay.
        CancelInvoke("DoTheDarkness");
        Invoke("DoTheDarkness", 0.65f);
    }

    void DoTheDarkness()
    {
        // Skips the effect if darkness ended during the 0.65 s delay.
        if (!isDarkness){ return; }

        BallManager.Instance.ActivateDarknessBalls();
        WallManager.Instance.ActivateDarknessWalls();
    }

    public void DisableDarkness()
    {
        isDarkness = false;
        // Mirrors ActivateDarkness, which starts the crickets and lowers the music only outside
        // frenzy.
        if (!isFrenzy)
        {
            SoundManager.Instance.StopDarkness();
            SoundManager.Instance.SetMusicVolume(0.5f);
        }
        BallManager.Instance.DisableDarknessBalls();
        WallManager.Instance.DisableDarknessWalls();
        background.DisableDarkness();
    }
    #endregion
    #region Frenzy
    /// <summary>
    /// Ignored if frenzy is already on. Switches the current level to a 2-second timer and keeps
    /// the old length for DisableFrenzy. It also swaps the music for the frenzy track and pauses
    /// the balls for half a second while the frenzy ball is added.
    /// </summary>
    public void ActivateFrenzy()
    {
        if (isFrenzy){ return; }

        isFrenzy = true;

        preFrenzyLevelTime = currLevelTime;
        levelTimer = 2f; //frenzy timer
        currLevelTime = levelTimer;

        SoundManager.Instance.PlayFrenzy();
        BallManager.Instance.PauseBalls();
        BallManager.Instance.ActivateFrenzyBall();
        WallManager.Instance.ActivateWallFrenzy();
        frenzyHolder.InitRandomFrenzySequence();

        // Restarting the invoke gives a single unpause 0.5 s from now, even if one was already
        // pending.
        BallManager.Instance.CancelInvoke("UnpauseBalls");
        BallManager.Instance.Invoke("UnpauseBalls", 0.5f);
    }

    /// <summary>
    /// Restores the pre-frenzy level length so the next normal level continues the earlier
    /// deduction. ContinueMusic stops the frenzy loop and resumes the paused music.
    /// </summary>
    public void DisableFrenzy()
    {
        isFrenzy = false;
        frenzyLevelCounter = 0;

        currLevelTime = preFrenzyLevelTime;

        SoundManager.Instance.ContinueMusic();

        BallManager.Instance.DisableFrenzyBall();
        BallManager.Instance.DestroyBalls();
        BallManager.Instance.ActivateAdditionalBall();
        WallManager.Instance.DisableLargerWalls();
        frenzyHolder.DisableRandomFrenzySequence();
    }

    public void CountFrenzy()
    {
        if (!isFrenzy) return;

        frenzyHolder.ActivateRandomFrenzySequence();
    }
    #endregion
    #region Ads
    /// <summary>
    /// Switches to the full-screen layout. isFullScreen is set before the boundaries are rebuilt,
    /// then walls and text are moved to match.
    /// </summary>
    void DoRemoveAds()
    {
        isFullScreen = true;
        BoundariesManager.Instance.InitBoundariesManager();
        WallManager.Instance.ExpandWallsToFullScreen();
        ResetTextPositions();
    }

    public void InitRemoveAds()
    {
        if(SavedParameters.GetBool("RemoveAds"))
        {
            DoRemoveAds();
        }
    }

    /// <summary>
    /// Does nothing when ad removal is already bought. The flag is saved and flushed before the
    /// layout changes, and InitRemoveAds applies the same layout on later starts.
    /// </summary>
    public void BuyRemoveAds()
    {
        if (SavedParameters.GetBool("RemoveAds"))
        {
            return;
        }
        Cockpit.AdsFreeAcquired();
        SavedParameters.SetBool(true, "RemoveAds");
        SavedParameters.FlushParameters();
        DoRemoveAds();
    }

    /// <summary>
    /// Centres the three text holders vertically on the game center. readySetGo and frenzyHolder
    /// get the value times 100, while roundHolder gets the raw value.
    /// </summary>
    void ResetTextPositions()
    {
        float gameCenter = BoundariesManager.Instance.gameCenterPoint * 100f;

        readySetGo.transform.localPosition = new Vector3(readySetGo.transform.localPosition.x, gameCenter, readySetGo.transform.localPosition.z);
        frenzyHolder.transform.localPosition = new Vector3(frenzyHolder.transform.localPosition.x, gameCenter, frenzyHolder.transform.localPosition.z);
        roundHolder.transform.localPosition = new Vector3(roundHolder.transform.localPosition.x, BoundariesManager.Instance.gameCenterPoint, roundHolder.transform.localPosition.z);
    }
    #endregion
    #region Pause
    /// <summary>
    /// Unity calls this with true when the app is suspended and with false when it resumes.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        PauseGame(pause);
    }

    /// <summary>
    /// Does nothing in Menu or Startup. Pausing sets the time scale to 0.0001, which nearly stops
    /// the game. Resuming does not restore the time scale here; it clears isPaused and, unless a
    /// banner click already paused the game, shows the pause screen.
    /// </summary>
    void PauseGame(bool pause)
    {
        if(gameState == GameState.Menu || gameState == GameState.Startup)
        {
            return;
        }

        if(pause && !isPaused)
        {
            isPaused = true;
            Time.timeScale = 0.0001f;
        }
        else if(!pause && isPaused)
        {
            isPaused = false;
            if (!isBannerClicked)
            {
                pauseHolder.ActivatePause();
            }
        }
    }

    /// <summary>
    /// Pauses behind a tap-to-continue prompt instead of the pause screen. It sets isBannerClicked
    /// so the later resume skips the normal pause screen.
    /// </summary>
    void BannerClickedPause()
    {
        if (gameState == GameState.Menu || gameState == GameState.Startup)
        {
            return;
        }

        if (isPaused) { return; }

        isBannerClicked = true;
        pauseHolder.ActivateTapToContinue();
        Time.timeScale = 0.0001f;
    }
    #endregion
}
