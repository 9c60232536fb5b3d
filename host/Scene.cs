/*
 * Builds the whole game scene in code before any of it runs. Root makes every root inactive, and
 * each is then filled with children and components whose public fields are wired to one another.
 * Load then activates the roots through EngineHost in a fixed order: camera, screens, managers,
 * game manager, transition manager and services. The small helpers make children with reset local
 * transforms, giving UI children a RectTransform and world children a plain Transform. Pool makes
 * the pooled templates under a root that is never activated and lists them for ObjectPool, and
 * Wired is the list Commands.Click checks before running a method.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using QUADETRA.QUADETRAExtendedPlayerPrefs;
using QUADETRA.QUADETRAImageShare;
using QUADETRA.QUADETRALoom.Internal;

// The game's scene built in code with blank placeholder art: UI in canvas units (1080 x 1920,
// origin at the centre), world objects in world units (the camera shows 10 units up and down).
public static class Scene
{
	/// <summary>
	/// One blank sprite is shared by every Image, Button and SpriteRenderer built here, and by the
	/// transition manager.
	/// </summary>
	static readonly Sprite square = Art("Square");

	// What the scene's buttons and taps are wired to, and the messages the ads SDK sends by name:
	// the only things a click can run.
	public static readonly string[] Wired = {
		"MenuCanvas Menu.StartGame", "MenuCanvas Menu.ButtonAnimation",
		"GameoverCanvas Gameover.StartGame", "GameoverCanvas Gameover.ButtonAnimation",
		"RemoveAdsButton RemoveAdsButtonScript.ButtonClicked", "RestoreButton RestoreIAPButtonScript.ButtonClicked",
		"ShareButton InviteButtonScript.ButtonClicked", "RewardedVideo RewardedVideoScript.ButtonClicked",
		"SoundButton SoundButton.SetSound", "TapToContinue BannerTapToContinue.ActivatePauseFromBanner",
		"Touch TouchManager.SetControlDirection", "GameManager GameManager.BannerClickedPause" };

	public static void Load()
	{
		GameObject camera = Root("Main Camera", false);
		camera.tag = "MainCamera";
		// At z -10 the camera sits in front of the world objects at z 0 and the background at z
		// 20.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographicSize = 10f;

		// This array order is the order the screen roots are handed to EngineHost.Activate; the
		// touch root is a plain object carrying only TouchManager.
		GameObject[] screens = { Menu(), Gameover(), Tutorial(), GameUICanvas(), Banner(), StartTexts(), Rounds(), Frenzy(),
			PleaseWaitCanvas(), PauseCanvas(), Root("Touch", false, typeof(TouchManager)), BackgroundObject() };
		GameObject ads = Root("AdsManager", false, typeof(AdsManager));
		ads.tag = "AdsManager";
		GameObject[] managers = { Boundaries(), Walls(), Root("BallManager", false, typeof(BallManager)), Sounds(),
			Root("ExplosionManager", false, typeof(ExplosionManager)), Pool(), ads };

		GameObject gameManager = Root("GameManager", false, typeof(GameManager));
		// The particle child is added under the still-inactive GameManager root, so the field is
		// already set when the root first goes active.
		gameManager.GetComponent<GameManager>().wallParticle = Add(gameManager, "WallParticle", 0f, 0f, false).AddComponent<ParticleSystem>();

		GameObject transitions = Root("TransitionManager", false, typeof(TransitionManager));
		transitions.GetComponent<TransitionManager>().squareSprite = square;

		GameObject facebook = Root("FacebookManager", false, typeof(FacebookManager));
		FacebookManager fb = facebook.GetComponent<FacebookManager>();
		fb.pictureUrl = "https://example.com/picture.png";
		fb.shareUrl = "https://example.com/share";
		fb.appName = "App name";
		GameObject[] services = { facebook, Root("GameServiceManager", false, typeof(GameServiceManager)),
			Root("MainThreadDispatch", false, typeof(MainThreadDispatchHelper)),
			Root("ExtendedPlayerPrefs", false, typeof(ExtendedPlayerPrefsBehaviour)), Root("ImageSharing", false, typeof(ImageSharing)) };

		// Nothing is activated until every root above is built; the game manager follows all
		// screens and managers, and the services come last.
		EngineHost.Activate(camera);
		EngineHost.Activate(screens);
		EngineHost.Activate(managers);
		EngineHost.Activate(gameManager);
		EngineHost.Activate(transitions);
		EngineHost.Activate(services);
	}

	// -------------------- building blocks -------------------- //

	static Sprite Art(string name) { Sprite s = new Sprite(); s.name = name; return s; }

	static AudioClip Clip(string name) { AudioClip c = new AudioClip(); c.name = name; return c; }

	/// <summary>A root built inactive, activated later in order.</summary>
	static GameObject Root(string name, bool ui, params Type[] components)
	{
		// A UI root is created with a RectTransform in place of the plain Transform, which
		// positions in canvas units need.
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Parents the child first and then resets its local position, rotation and scale, so (x, y) is
	/// an offset in the parent's own units whatever the parent's transform; ui defaults to true,
	/// and W passes false for world objects.
	/// </summary>
	static GameObject Add(GameObject parent, string name, float x = 0f, float y = 0f, bool ui = true)
	{
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	static T Ui<T>(GameObject parent, string name, float x, float y) where T : Component
	{
		return Add(parent, name, x, y).AddComponent<T>();
	}

	static Text Label(GameObject parent, string name, float x, float y, string text)
	{
		Text t = Ui<Text>(parent, name, x, y);
		t.text = text;
		return t;
	}

	static Button Btn(GameObject parent, string name, float x, float y)
	{
		// The Image uses the shared square, and the Button sits on the same object, where Click
		// looks for it with GetComponent.
		GameObject go = Add(parent, name, x, y);
		go.AddComponent<Image>().sprite = square;
		return go.AddComponent<Button>();
	}

	static SpriteRenderer Sr(GameObject go)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.sprite = square;
		return r;
	}

	static GameObject W(GameObject parent, string name, float x = 0f, float y = 0f)
	{
		return Add(parent, name, x, y, false);
	}

	// -------------------- screens -------------------- //

	static GameObject Menu()
	{
		// The menu's GraphicRaycaster starts enabled, so menu clicks pass the raycaster check in
		// Click from the start.
		GameObject canvas = Root("MenuCanvas", true, typeof(GraphicRaycaster), typeof(Menu));
		Menu menu = canvas.GetComponent<Menu>();
		GameObject holder = Add(canvas, "MenuHolder");
		menu.menuHolder = holder.transform;
		menu.noAdsSprite = Art("NoAds");
		menu.restoreIAPSprite = Art("RestoreIAP");
		GameObject frenzy = Add(holder, "FrenzyTitle", 0f, 500f);
		frenzy.AddComponent<Rigidbody2D>();
		menu.frenzyAnimator = Letters(frenzy);
		GameObject ball = Add(holder, "BallTitle", 0f, 250f);
		ball.AddComponent<Rigidbody2D>();
		menu.ballAnimator = BallLetters(ball);
		menu.tapToPlay = Label(holder, "TapToPlay", 0f, -100f, "TAP TO PLAY").gameObject;
		// The out arguments write straight into the menu's fields, which lets the same builder
		// fill the game-over screen's fields too.
		Buttons(holder, out menu.removeAds, out menu.removeAdsText, out menu.leaderboard, out menu.leaderboardText,
			out menu.moreGames, out menu.moreGamesText, out menu.sound, out menu.restoreIAP);
		return canvas;
	}

	static FrenzyAnimator Letters(GameObject go)
	{
		FrenzyAnimator a = go.AddComponent<FrenzyAnimator>();
		// The six letters sit 100 canvas units apart, centred on the title: x runs from -250 to
		// 250.
		a.letter_F = Ui<Image>(go, "F", -250f, 0f);
		a.letter_R = Ui<Image>(go, "R", -150f, 0f);
		a.letter_E = Ui<Image>(go, "E", -50f, 0f);
		a.letter_N = Ui<Image>(go, "N", 50f, 0f);
		a.letter_Z = Ui<Image>(go, "Z", 150f, 0f);
		a.letter_Y = Ui<Image>(go, "Y", 250f, 0f);
		return a;
	}

	static BallAnimator BallLetters(GameObject go)
	{
		BallAnimator a = go.AddComponent<BallAnimator>();
		a.letter_B = Ui<Image>(go, "B", -150f, 0f);
		a.letter_A = Ui<Image>(go, "A", -50f, 0f);
		a.letter_L_1 = Ui<Image>(go, "L1", 50f, 0f);
		a.letter_L_2 = Ui<Image>(go, "L2", 150f, 0f);
		a.lParticleSystem = Add(go, "LParticles", 150f, 0f).AddComponent<ParticleSystem>();
		return a;
	}

	/// <summary>The button row shared by the menu and game over: leaderboard, remove ads, more games, sound, restore.</summary>
	static void Buttons(GameObject holder, out Button removeAds, out Text removeAdsText, out Button leaderboard, out Text leaderboardText,
		out Button moreGames, out Text moreGamesText, out Button sound, out Button restoreIAP)
	{
		// Three buttons sit in a row at y -600 with their labels 120 units lower, and sound and
		// restore go to the top corners at x -400 and 400. The menu and game over both get these
		// names, so a click by name reaches whichever copy is active.
		leaderboard = Btn(holder, "LeaderboardButton", -300f, -600f);
		leaderboardText = Label(holder, "LeaderboardText", -300f, -720f, "SCORES");
		removeAds = Btn(holder, "RemoveAdsButton", 0f, -600f);
		removeAds.gameObject.AddComponent<RemoveAdsButtonScript>();
		removeAdsText = Label(holder, "RemoveAdsText", 0f, -720f, "NO ADS");
		moreGames = Btn(holder, "MoreGamesButton", 300f, -600f);
		moreGames.gameObject.AddComponent<MoreGamesFeaturing>();
		moreGamesText = Label(holder, "MoreGamesText", 300f, -720f, "MORE");
		sound = Btn(holder, "SoundButton", -400f, 820f);
		SoundButton sb = sound.gameObject.AddComponent<SoundButton>();
		sb.soundOn_sprite = Art("SoundOn");
		sb.soundOff_sprite = Art("SoundOff");
		restoreIAP = Btn(holder, "RestoreButton", 400f, 820f);
		restoreIAP.gameObject.AddComponent<RestoreIAPButtonScript>();
	}

	static GameObject Gameover()
	{
		GameObject canvas = Root("GameoverCanvas", true, typeof(GraphicRaycaster), typeof(Gameover));
		canvas.GetComponent<GraphicRaycaster>().enabled = false; // hidden until the first game over
		Gameover g = canvas.GetComponent<Gameover>();
		g.noAdsSprite = Art("NoAds");
		g.restoreIAPSprite = Art("RestoreIAP");
		GameObject holder = Add(canvas, "GameoverHolder");
		g.gameoverHolder = holder.transform;
		g.tapToPlay = Label(holder, "TapToPlay", 0f, -100f, "TAP TO PLAY AGAIN").gameObject;
		// The tap area is placed at the same point as the tap-to-play text.
		g.tapToPlay_center_area = Add(holder, "TapToPlayArea", 0f, -100f).GetComponent<RectTransform>();
		g.gameoverScore = Label(holder, "GameoverScore", 0f, 300f, "0");

		// NewHighscore and Best share the same spot at y 650 on the game-over holder.
		GameObject nh = Add(holder, "NewHighscore", 0f, 650f);
		NewHighscoreAnimator n = nh.AddComponent<NewHighscoreAnimator>();
		n.letter_N = Ui<Image>(nh, "N", -100f, 0f);
		n.letter_E = Ui<Image>(nh, "E", 0f, 0f);
		n.letter_W = Ui<Image>(nh, "W", 100f, 0f);
		n.highscore = Ui<Image>(nh, "HighscoreLabel", 0f, -100f);
		g.newHighscoreAnimator = n;

		GameObject best = Add(holder, "Best", 0f, 650f);
		BestAnimator b = best.AddComponent<BestAnimator>();
		b.highscore = Ui<Image>(best, "BestLabel", 0f, 0f);
		b.bestScore = Label(best, "BestScore", 0f, -100f, "0");
		g.bestAnimator = b;

		// The share Button, ShareAnimator and InviteButtonScript are all on one object named
		// ShareButton, the object that the Wired entry for sharing names.
		Button shareButton = Btn(holder, "ShareButton", 0f, -350f);
		GameObject share = shareButton.gameObject;
		ShareAnimator s = share.AddComponent<ShareAnimator>();
		s.shareSprite = Art("Share");
		s.inviteSprite = Art("Invite");
		s.left_cube_1 = Ui<Image>(share, "LeftCube1", -150f, 0f);
		s.left_cube_2 = Ui<Image>(share, "LeftCube2", -100f, 0f);
		s.right_cube_1 = Ui<Image>(share, "RightCube1", 150f, 0f);
		s.right_cube_2 = Ui<Image>(share, "RightCube2", 100f, 0f);
		s.share = Ui<Image>(share, "ShareIcon", 0f, 0f);
		s.inviteButtonScript = share.AddComponent<InviteButtonScript>();
		g.shareAnimator = s;

		Buttons(holder, out g.removeAds, out g.removeAdsText, out g.leaderboard, out g.leaderboardText,
			out g.moreGames, out g.moreGamesText, out g.sound, out g.restoreIAP);

		// Each showing of the screen offers the video again.
		GameObject video = Add(holder, "RewardedVideo");
		// The Button is on the VideoButton child, while the Wired entry names the RewardedVideo
		// object that holds the script.
		video.AddComponent<RewardedVideoScript>().videoButton = Btn(video, "VideoButton", 400f, -800f).gameObject;
		return canvas;
	}

	static GameObject Tutorial()
	{
		GameObject canvas = Root("TutorialCanvas", true, typeof(Tutorial));
		Tutorial t = canvas.GetComponent<Tutorial>();
		GameObject h = Add(canvas, "TutorialHolder");
		t.tutorialHolder = h;
		// Left and right items mirror each other at x -270 and 270, stacked from the hold images
		// at y 300 down to the fingers at y -300.
		t.holdLeft = Ui<Image>(h, "HoldLeft", -270f, 300f);
		t.holdRight = Ui<Image>(h, "HoldRight", 270f, 300f);
		t.left = Ui<Image>(h, "Left", -270f, 0f);
		t.right = Ui<Image>(h, "Right", 270f, 0f);
		t.fingerLeft = Ui<Image>(h, "FingerLeft", -270f, -300f);
		t.fingerRight = Ui<Image>(h, "FingerRight", 270f, -300f);
		t.border = Ui<Image>(h, "Border", 0f, 0f);
		t.arrowLeft = Ui<Image>(h, "ArrowLeft", -270f, 150f);
		t.arrowRight = Ui<Image>(h, "ArrowRight", 270f, 150f);
		return canvas;
	}

	static GameObject GameUICanvas()
	{
		GameObject canvas = Root("GameUICanvas", true, typeof(GameUI));
		GameUI ui = canvas.GetComponent<GameUI>();
		// Everything shares the top of the canvas: the bar and texts at y 900 and the filler bars
		// just below at 840, with the score and the new-highscore text on the same centre spot.
		ui.background = Ui<RawImage>(canvas, "TopBar", 0f, 900f);
		ui.fillerBarBG = Ui<RawImage>(canvas, "FillerBarBG", 0f, 840f);
		ui.fillerBar = Ui<RawImage>(canvas, "FillerBar", 0f, 840f);
		ui.score = Label(canvas, "Score", 0f, 900f, "0");
		ui.level = Label(canvas, "Level", -380f, 900f, "LEVEL: 0");
		ui.best = Label(canvas, "Best", 380f, 900f, "BEST: 0");
		ui.newHighScore = Label(canvas, "NewHighScore", 0f, 900f, "NEW HIGHSCORE!");
		return canvas;
	}

	static GameObject Banner()
	{
		GameObject canvas = Root("BannerPlaceholderCanvas", true, typeof(BannerPlaceholder));
		BannerPlaceholder b = canvas.GetComponent<BannerPlaceholder>();
		// Background and logo share one spot at y -880, near the bottom of the 1920-unit-tall
		// canvas.
		b.background = Ui<RawImage>(canvas, "BannerBackground", 0f, -880f);
		b.logo = Ui<Image>(canvas, "BannerLogo", 0f, -880f);
		return canvas;
	}

	static GameObject StartTexts()
	{
		GameObject root = Root("StartTextHolder", true);
		string[][] sets = { new[] { "Ready", "Set", "Go" }, new[] { "Three", "Two", "One" } };
		foreach (string[] set in sets)
		{
			// Each set's child is named by joining its words, ReadySetGo and ThreeTwoOne, and its
			// three images stand at y 150, 0 and -150.
			GameObject s = Add(root, set[0] + set[1] + set[2]);
			for (int i = 0; i < set.Length; i++) Ui<Image>(s, set[i], 0f, 150f - 150f * i);
		}
		// As with RoundHolder and FrenzyHolder, the component is added only after its children
		// exist.
		root.AddComponent<ReadySetGo>();
		return root;
	}

	static GameObject Rounds()
	{
		GameObject root = Root("RoundHolder", true);
		Label(root, "Round", 0f, 250f, "ROUND");
		Label(root, "RoundText", 50f, 100f, "1");
		root.AddComponent<RoundHolder>();
		return root;
	}

	static GameObject Frenzy()
	{
		GameObject root = Root("FrenzyHolder", true);
		// The first word of each set names its group and the rest become images at y 300 - 150 i,
		// so a three-word tail sits at 150, 0 and -150 and a one-word tail at 150.
		string[][] sets = { new[] { "x_blinky_0", "FRENZY" }, new[] { "x_1by1_1", "GO", "GO", "GO" },
			new[] { "x_builds_2", "FASTER", "AND", "FASTER" }, new[] { "xTroll_1by1_0", "TrollFace" } };
		foreach (string[] set in sets)
		{
			GameObject s = Add(root, set[0]);
			for (int i = 1; i < set.Length; i++) Ui<Image>(s, set[i], 0f, 300f - 150f * i);
		}
		root.AddComponent<FrenzyHolder>();
		return root;
	}

	static GameObject PleaseWaitCanvas()
	{
		GameObject canvas = Root("PleaseWaitCanvas", true, typeof(PleaseWait));
		PleaseWait p = canvas.GetComponent<PleaseWait>();
		GameObject h = Add(canvas, "PleaseWaitHolder");
		p.pleaseWait_holder = h;
		p.bg = Ui<RawImage>(h, "PleaseWaitBackground", 0f, 0f);
		p.pleaseWait_text = Label(h, "PleaseWaitText", 0f, 0f, "PLEASE WAIT");
		return canvas;
	}

	static GameObject PauseCanvas()
	{
		GameObject canvas = Root("PauseCanvas", true, typeof(Pause));
		Pause p = canvas.GetComponent<Pause>();
		GameObject h = Add(canvas, "PauseHolder");
		p.pauseHolder = h;
		p.background = Ui<RawImage>(h, "PauseBackground", 0f, 0f);
		p.three = Label(h, "Three", 0f, 0f, "3");
		p.two = Label(h, "Two", 0f, 0f, "2");
		p.one = Label(h, "One", 0f, 0f, "1");
		p.tapToContinue = Label(h, "TapToContinueText", 0f, 0f, "TAP TO CONTINUE");
		// The clickable area is named TapToContinue and its text TapToContinueText, so the wired
		// click name finds the button and not the label.
		p.tapToContinue_clickArea = Btn(h, "TapToContinue", 0f, 0f);
		p.tapToContinue_clickArea.gameObject.AddComponent<BannerTapToContinue>();
		return canvas;
	}

	static GameObject BackgroundObject()
	{
		GameObject bg = Root("Background", false);
		// At z 20 the background lies behind the world objects, and its height of 20 units equals
		// the camera's full view height.
		bg.transform.position = new Vector3(0f, 0f, 20f);
		bg.transform.localScale = new Vector3(12f, 20f, 1f);
		Sr(bg);
		bg.AddComponent<Background>();
		return bg;
	}

	// -------------------- managers -------------------- //

	static GameObject Boundaries()
	{
		GameObject root = Root("BoundariesManager", false, typeof(BoundariesManager));
		BoundariesManager m = root.GetComponent<BoundariesManager>();
		// Boundaries are trigger colliders tagged Boundary, all made at the root's origin; only
		// their scale differs, 2 by 40 for the sides and 20 by 2 for top and bottom.
		m.leftBoundary = BoundaryAt(root, "LeftBoundary", Boundary.BoundaryType.Left, new Vector3(2f, 40f, 1f));
		m.rightBoundary = BoundaryAt(root, "RightBoundary", Boundary.BoundaryType.Right, new Vector3(2f, 40f, 1f));
		m.topBoundary = BoundaryAt(root, "TopBoundary", Boundary.BoundaryType.Top, new Vector3(20f, 2f, 1f));
		m.bottomBoundary = BoundaryAt(root, "BottomBoundary", Boundary.BoundaryType.Bottom, new Vector3(20f, 2f, 1f));
		return root;
	}

	static Boundary BoundaryAt(GameObject parent, string name, Boundary.BoundaryType type, Vector3 scale)
	{
		GameObject go = W(parent, name);
		go.tag = "Boundary";
		go.transform.localScale = scale;
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		Boundary b = go.AddComponent<Boundary>();
		b.boundaryType = type;
		return b;
	}

	static GameObject Walls()
	{
		GameObject root = Root("WallManager", false, typeof(WallManager));
		WallManager m = root.GetComponent<WallManager>();
		m.leftWall = WallAt(root, "LeftWall", true);
		m.rightWall = WallAt(root, "RightWall", true);
		m.topWall = WallAt(root, "TopWall", false);
		m.bottomWall = WallAt(root, "BottomWall", false);
		m.topWallBoundaryPoint = W(root, "TopWallBoundaryPoint");
		m.bottomWallBoundaryPoint = W(root, "BottomWallBoundaryPoint");
		return root;
	}

	static Wall WallAt(GameObject parent, string name, bool vertical)
	{
		GameObject go = W(parent, name);
		// Walls go on layer 8, vertical ones scaled 1 by 8 and horizontal ones 8 by 1; all start
		// at the root's origin, as do the two boundary-point markers.
		go.layer = 8;
		go.transform.localScale = vertical ? new Vector3(1f, 8f, 1f) : new Vector3(8f, 1f, 1f);
		Sr(go);
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<Wall>();
	}

	static GameObject Sounds()
	{
		GameObject root = Root("SoundManager", false, typeof(SoundManager));
		SoundManager s = root.GetComponent<SoundManager>();
		s.cubeHit = Clip("cubeHit"); s.wallHit = Clip("wallHit"); s.teleHit = Clip("teleHit"); s.music = Clip("music");
		s.buttonHit = Clip("buttonHit"); s.errorHit = Clip("errorHit"); s.countdown = Clip("countdown"); s.tapToPlay = Clip("tapToPlay");
		s.cubeAppearance = Clip("cubeAppearance"); s.powerup = Clip("powerup"); s.cubeHitWall = Clip("cubeHitWall");
		s.frenzy = Clip("frenzy"); s.cricket = Clip("cricket"); s.gameover = Clip("gameover");
		return root;
	}

	// -------------------- the pool and its prefabs -------------------- //

	static GameObject prefabs; // never activated: templates never wake and Find never sees them

	static GameObject Pool()
	{
		// This must be set before the shapes and templates below, which all parent themselves to
		// it through W.
		prefabs = Root("Prefabs", false);
		// TetrisLine is four cubes 1 unit apart in one row; TetrisSquare is two rows of two cubes
		// at y 0 and 1.
		GameObject[] tetrisShapes = { TetrisShape("TetrisLine", new[] { -1.5f, -0.5f, 0.5f, 1.5f }, new[] { 0f, 0f, 0f, 0f }),
			TetrisShape("TetrisSquare", new[] { -0.5f, 0.5f, -0.5f, 0.5f }, new[] { 0f, 0f, 1f, 1f }) };
		// Sixty encounters fill slots 0 to 59, and the other nine templates take fixed slots 60 to
		// 68.
		GameObject[] entries = new GameObject[69];
		for (int i = 0; i < 60; i++) entries[i] = Encounter(i, tetrisShapes);
		entries[60] = SecretArea("SecretAreaA", 3);
		entries[61] = SecretArea("SecretAreaB", 4);
		entries[62] = Explosion("ExplodeCube");
		entries[63] = Sprited("PowerUpAnimation", typeof(Animator), typeof(SelfRecycle));
		// The two loose Ball templates differ only in startup mode, OnEnable or Manually.
		entries[64] = BallPrefab(prefabs, "Ball", Ball.StartupMode.OnEnable, 0f, 0f);
		entries[65] = BallPrefab(prefabs, "Ball", Ball.StartupMode.Manually, 0f, 0f);
		entries[66] = Sprited("TeleportHole");
		entries[67] = Explosion("ExplodeInitCube");
		entries[68] = Sprited("InitCube", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(InitCube));
		entries[68].tag = "InitCube";

		GameObject root = Root("ObjectPool", false, typeof(ObjectPool));
		ObjectPool pool = root.GetComponent<ObjectPool>();
		// One startup pool per template, in the same order, with only prefab set; the other
		// StartupPool fields keep their defaults.
		pool.startupPools = new ObjectPool.StartupPool[entries.Length];
		for (int i = 0; i < entries.Length; i++)
			pool.startupPools[i] = new ObjectPool.StartupPool { prefab = entries[i] };
		return root;
	}

	/// <summary>Encounter i: ten kinds taken in turn, so every level range holds several kinds.</summary>
	static GameObject Encounter(int i, GameObject[] tetrisShapes)
	{
		// For example, i = 23 gives kind 3 and the name Encounter23_PingPong.
		int kind = i % 10;
		string[] names = { "Plain", "Rotating", "Moving", "PingPong", "Snowflake", "Stair", "SpaceInvader", "Tetris", "Staged", "Teleport" };
		GameObject e = W(prefabs, "Encounter" + i + "_" + names[kind]);
		EncounterHolder holder;
		switch (kind)
		{
			case 0:
				Holder(e, "Row", 0f, 2f, 3);
				Holder(e, "Row", 0f, -2f, 3);
				holder = e.AddComponent<EncounterHolder>();
				break;
			case 1: Holder(e, "Cross", 0f, 0f, 5).isRotating = true; holder = e.AddComponent<EncounterHolder>(); break;
			case 2: Moving(Holder(e, "Falling", 0f, 5f, 4), 1f).isMoving = true; holder = e.AddComponent<EncounterHolder>(); break;
			case 3:
				ObstacleHolder p = Moving(Holder(e, "PingPong", 0f, 0f, 3), 2f);
				p.isMovingPingPong = true;
				p.movingPingPongRotation = ObstacleHolder.MovingPingPongRotation.Enabled;
				holder = e.AddComponent<EncounterHolder>();
				break;
			case 4: Moving(Holder(e, "Snowflake", 0f, 5f, 3), 0.5f).isMovingSnowflake = true; holder = e.AddComponent<EncounterHolder>(); break;
			case 5:
				ObstacleHolder s1 = Holder(e, "StairLeft", 0f, 2f, 2);
				s1.isMovingStair = true;
				s1.movingStairDirection = ObstacleHolder.MovingStairDirection.Left;
				ObstacleHolder s2 = Holder(e, "StairRight", 0f, -2f, 2);
				s2.isMovingStair = true;
				s2.movingStairDirection = ObstacleHolder.MovingStairDirection.Right;
				holder = e.AddComponent<EncounterHolder>();
				break;
			case 6:
				ObstacleHolder inv = Holder(e, "Invaders", 0f, 5f, 4);
				inv.isMovingSpaceInvader = true;
				inv.movingInvaderRegion = ObstacleHolder.MovingInvaderRegion.Top;
				inv.movingInvaderPosition = ObstacleHolder.MovingInvaderPosition.Right;
				inv.movingInvaderDirection = ObstacleHolder.MovingInvaderDirection.Down;
				holder = e.AddComponent<EncounterHolder>();
				break;
			case 7:
				Tetris t = e.AddComponent<Tetris>();
				t.tetrisPrefabs = tetrisShapes;
				t.invokeInterval = 2f;
				t.isRandomX = true;
				holder = t;
				break;
			case 8:
				// One initiator holder and two staged holders at y 2.5 and -2.5 all carry stagedId
				// 1; the StagedHolder lists the initiator apart from the other two.
				ObstacleHolder init = Holder(e, "StagedInit", 0f, 0f, 3);
				init.isStaged = true;
				init.isStagedInitiator = true;
				init.stagedId = 1;
				ObstacleHolder up = Holder(e, "StagedUp", 0f, 2.5f, 3);
				ObstacleHolder down = Holder(e, "StagedDown", 0f, -2.5f, 3);
				up.isStaged = down.isStaged = true;
				up.stagedId = down.stagedId = 1;
				StagedHolder st = e.AddComponent<StagedHolder>();
				st.stagedInitObtacleHolders = new[] { init };
				st.stagedActivationObstacleHolders = new[] { up, down };
				holder = st;
				break;
			default:
				// Kind 9 is a row of three cubes plus three teleport pads at (-3, 3), (3, 3) and
				// (0, -3).
				Holder(e, "Row", 0f, 0f, 3);
				TeleportHolder th = e.AddComponent<TeleportHolder>();
				th.teleportsArr = new[] { Pad(e, -3f, 3f), Pad(e, 3f, 3f), Pad(e, 0f, -3f) };
				holder = th;
				break;
		}
		// Even i gives 1 power-up and odd i gives 2. Ten kinds repeat and ten is even, so each
		// kind always gets the same count; for example, every PingPong (kind 3) gets 2.
		holder.powerupsPerEncounter = 1 + i % 2;
		return e;
	}

	static ObstacleHolder Moving(ObstacleHolder h, float speed)
	{
		h.movingSpeed = speed;
		return h;
	}

	/// <summary>A group of cubes in a row, centred on its own position.</summary>
	static ObstacleHolder Holder(GameObject parent, string name, float x, float y, int cubes)
	{
		GameObject h = W(parent, name, x, y);
		// Cubes are 1.5 apart and centred: 3 cubes sit at -1.5, 0 and 1.5, and 4 cubes at -2.25,
		// -0.75, 0.75 and 2.25; the ObstacleHolder is added after them.
		for (int c = 0; c < cubes; c++) CubeAt(h, (c - (cubes - 1) / 2f) * 1.5f, 0f);
		return h.AddComponent<ObstacleHolder>();
	}

	static void CubeAt(GameObject holder, float x, float y)
	{
		GameObject c = W(holder, "Cube", x, y);
		Sr(c);
		c.AddComponent<BoxCollider2D>();
		// Each cube gets a shadow child offset 0.1 right and 0.1 down, and its Cube component is
		// added after its collider.
		Sr(W(c, "Shadow_Square", 0.1f, -0.1f));
		c.AddComponent<Cube>();
	}

	static GameObject TetrisShape(string name, float[] xs, float[] ys)
	{
		GameObject h = W(prefabs, name);
		for (int c = 0; c < xs.Length; c++) CubeAt(h, xs[c], ys[c]);
		h.AddComponent<ObstacleHolder>().isMovingTetris = true;
		return h;
	}

	static Teleport Pad(GameObject holder, float x, float y)
	{
		GameObject pad = W(holder, "Teleport", x, y);
		Sr(pad);
		// Each pad has a trigger circle collider and a particle child under it.
		pad.AddComponent<CircleCollider2D>().isTrigger = true;
		W(pad, "TeleportParticle").AddComponent<ParticleSystem>();
		return pad.AddComponent<Teleport>();
	}

	static GameObject SecretArea(string name, int balls)
	{
		GameObject area = W(prefabs, name);
		// Balls are 2 apart and centred: 3 balls at -2, 0 and 2, and 4 balls at -3, -1, 1 and 3;
		// all start manually.
		for (int b = 0; b < balls; b++)
			BallPrefab(area, "Ball", Ball.StartupMode.Manually, (b - (balls - 1) / 2f) * 2f, 0f);
		return area;
	}

	static GameObject BallPrefab(GameObject parent, string name, Ball.StartupMode mode, float x, float y)
	{
		GameObject go = W(parent, name, x, y);
		go.tag = "Ball";
		go.AddComponent<CircleCollider2D>();
		go.AddComponent<Rigidbody2D>();
		GameObject wiggle = W(go, "WiggleBall");
		Sr(wiggle);
		wiggle.AddComponent<TrailRenderer>();
		SpriteRenderer blurry = Sr(W(go, "BlurryBall"));
		// Ball is added after its collider, body and child renderers, and its fields then point at
		// the WiggleBall transform and the BlurryBall renderer.
		Ball ball = go.AddComponent<Ball>();
		ball.startupMode = mode;
		ball.wiggleBall = wiggle.transform;
		ball.blurryBallRenderer = blurry;
		return go;
	}

	static GameObject Explosion(string name)
	{
		GameObject e = W(prefabs, name);
		for (int p = 0; p < 4; p++)
		{
			// Four half-size pieces form a 2-by-2 grid: p = 0 to 3 give (-0.25, -0.25), (0.25,
			// -0.25), (-0.25, 0.25) and (0.25, 0.25).
			GameObject piece = W(e, "Piece", (p % 2) * 0.5f - 0.25f, (p / 2) * 0.5f - 0.25f);
			piece.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			piece.AddComponent<Rigidbody2D>();
			Sr(piece);
		}
		e.AddComponent<ExplodeCube>();
		return e;
	}

	static GameObject Sprited(string name, params Type[] components)
	{
		GameObject go = W(prefabs, name);
		Sr(go);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
