// Scenes "Default" (a run) and "Default Tutorial": the world under "Game", scaled as the UI so that
// local positions are screen pixels, and the HUD and panels under "UIRoot".
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The tutorial course in world pixels (TutorialManager sets world positions, so that scene's
	// world is unscaled): TutorialTrigger1..11 where the flight reaches them, and bugs along it.
	static readonly float[] triggers = { 903, 125, 1612, 262, 2063, 570, 2490, 170, 2811, -112, 3090, 67,
		3560, 313, 4030, 0, 4480, -248, 4858, 135, 6900, 500 };
	/// <summary>
	/// Both tables are x, y pairs read as [2 i] and [2 i + 1]. triggers holds 22 numbers, so eleven
	/// triggers, and bugs holds 20, so ten supports; an odd count would leave its last number
	/// unread.
	/// </summary>
	static readonly float[] bugs = { 1217, -50, 1470, 46, 1807, 508, 2310, 467, 2615, -77, 2938, -75,
		3385, 281, 3842, 220, 4336, -238, 4718, -118 };

	/// <summary>
	/// The tutorial flag changes the world scale, the player's start, the bot's type and whether a
	/// CharacterManager exists, and only the tutorial gets past the early return to the course
	/// built at the end.
	/// </summary>
	static void Game(bool tutorial)
	{
		Add<NotificationCenter>("NotificationCenter");
		Add<DataLoader>("DataLoader");
		// ScoreManager first: its end-of-run bookkeeping adds the coins before GameManager.GameEnd saves them.
		Add<ScoreManager>("ScoreManager");
		var gm = Add<GameManager>("GameManager");
		var sound = Add<SoundManager>("SoundManager");
		sound.directorys = new[] { "bgm", "effect" };
		sound.bgmAudioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.effectAudioSource = sound.gameObject.AddComponent<AudioSource>();
		Add<MissionManager>("MissionManager");
		// The tutorial's own bot is not an enemy of the list: no CharacterManager there.
		var chars = tutorial ? null : Add<CharacterManager>("CharacterManager");

		// The world.
		float scale = tutorial ? 1 : 2f / 720;
		var g = Go("Game").transform;
		g.localScale = Vector3.one * scale;
		var cam = Add<Camera>("Camera", g);
		// orthographicSize is half the view height. In a run it is 360 × 2/720 = 1 world unit, so
		// the view is 720 level pixels tall; in the unscaled tutorial it is 360 world units, again
		// 720 pixels.
		cam.orthographicSize = 360 * scale;

		var p = Add<RocketPlayer>("RocketPlayer", g);
		// These are local positions under Game: in a run the player starts at (-400, 0), 1000
		// pixels behind the bot at (600, 0).
		p.transform.localPosition = tutorial ? new Vector3(-242, 267, 0) : new Vector3(-400, 0, 0);
		p.body = Go("body", p.transform);
		p.particleSystem = Add<ParticleSystem>("Particle", p.transform);
		Prefabs.Box(p.gameObject, 60);
		var shield = Add<CursorShield>("CursorShield", p.transform);
		shield.icon = Prefabs.Mesh("Icon", shield.transform);

		// A TutorialBot is created only when tutorial is true, and the cast in the tutorial
		// section relies on it.
		RocketBot bot = tutorial ? Add<TutorialBot>("enemy", g, false) : Add<RocketBot>("enemy", g);
		bot.transform.localPosition = new Vector3(600, 0, 0);
		bot.body = Go("body", bot.transform);
		// Each enemy's mesh is put under the bot's body; only in the tutorial is the one named
		// "pink" active, and in a run all of them start inactive.
		foreach (EnemyData e in Prefabs.enemies)
			Prefabs.Mesh(e.meshName, bot.body.transform).SetActive(tutorial && e.name == "pink");
		Prefabs.Box(bot.gameObject, 80);
		gm.player = p;
		gm.bot = bot;
		// chars is null in the tutorial; Unity's bool conversion of an Object is false for null,
		// so the link is skipped there.
		if (chars) chars.rocketBot = bot;

		var em = Add<EffectManager>("EffectManager", g);
		em.bitEffectPrefab = Prefabs.bitEffect;
		em.coinEffectPrefab = Prefabs.coinEffect;
		em.errorDestroyEffect = Prefabs.errorDestroyEffect;
		em.bugDestroyEffectPrefab = Prefabs.bugDestroyEffect;
		em.wormDestroyEffectPrefab = Prefabs.wormDestroyEffect;

		var lsb = Add<LevelSetBuilder>("LevelSetBuilder", g);
		// Both parents point at the same PlacementObjects object here, so obstacles and supports
		// share one parent.
		lsb.placementObjectParent = lsb.supportParent = Go("PlacementObjects", g).transform;
		lsb.levelSetEndPointPrefab = Prefabs.levelSetEndPoint;

		// The opening: the virus rises ahead of the player (EnemyRise), and the bot starts where it ends.
		var opening = Go("Opening", g, false);
		var anim = opening.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "Opening", length = 2.2f };
		anim.clip.AddEvent(new AnimationEvent { time = 1f, functionName = "EnemyRise" });
		var op = opening.AddComponent<Opening>();
		op.animation = anim;
		op.openingEnemy = Add<OpeningEnemy>("OpeningEnemy", opening.transform).gameObject;
		op.openingEnemy.transform.localPosition = bot.transform.localPosition;

		// Behind the player (d = -4 world units), sized in world units.
		var collector = Add<PlacementObjectCollector>("PlacementObjectCollector");
		collector.player = p;
		// The collector has no Game parent, so its size is not scaled by 2/720: it is 20 world
		// units tall, against a run camera view only 2 units high.
		collector.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 20, 10);

		// The UI.
		var uiCam = UI();
		var ui = uiCam.transform.parent;
		var root = ui.GetComponent<UIRoot>();
		uiCam.GetComponent<Camera>().orthographicSize = 1;

		var cc = Add<CameraController>("CameraController");
		cc.uiRoot = root;
		cc.gameCamera = cam;
		cc.target = p.gameObject;

		UISprite S(string name, Transform parent, string sprite, float x = 0, float y = 0) => At(Sprite(name, parent, sprite), x, y);
		UILabel L(string name, Transform parent, string text, float x, float y) => At(Label(name, parent, text), x, y);
		// B makes a 200 × 80 button sprite at x, y that calls method on target; S and L place a
		// sprite or label at x, y.
		GameObject B(string name, Transform parent, MonoBehaviour target, string method, float x, float y)
		{
			var s = Btn(name, parent, x, y, (target, method)).GetComponent<UISprite>();
			s.width = 200;
			s.height = 80;
			return s.gameObject;
		}

		var uic = Add<UIController>("UIController", ui);
		uic.frame = S("Frame", ui, "frame");
		uic.vignetting = S("Vignetting", ui, "vignetting");
		uic.damageScreenEffect = S("UIDamageEffect", ui, "damage_screen");
		uic.damageScreenEffect.gameObject.AddComponent<UIDamageEffect>();
		uic.pauseButton = B("PauseButton", ui, uic, "OnPauseButtonClicked", 580, 300).GetComponent<UIButton>();

		var hp = Add<HPGauge>("HPGauge", ui);
		hp.player = p;
		// The gauge bar and the reduce bar use the same sprite at the same spot, 50 above the
		// gauge's origin.
		hp.sprite = S("HPBar", hp.transform, "hp_gauge", 0, 50);
		hp.reduceSprite = S("HPReduceBar", hp.transform, "hp_gauge", 0, 50);
		hp.gameCamera = cam;
		hp.uiCamera = uiCam;
		hp.uiRoot = root;

		var score = Add<UIScore>("UIScore", ui);
		var st = score.transform;
		score.score = L("ScoreLabel", st, "", -400, 320);
		score.combo = L("ComboLabel", st, "", -560, 270);
		score.combo.gameObject.AddComponent<UIComboLabel>();
		score.worm = L("WormLabel", st, "", -460, 270);
		score.bug = L("BugLabel", st, "", -360, 270);
		score.coin = L("CoinLabel", st, "", -260, 270);
		var up = Add<UIScoreUp>("UIScoreUp", ui);
		up.scores = new[] { L("ScoreUpLabel", up.transform, "", 0, 0) };
		up.multipleLabel = L("MultipleLabel", up.transform, "", 0, 100);
		up.player = p;
		var popup = Add<UIComboPopupLabel>("UIComboPopupLabel", ui);
		// The popup's panel starts fully transparent, at alpha 0.
		popup.gameObject.AddComponent<UIPanel>().alpha = 0;
		popup.comboLabel = L("ComboPopupLabel", popup.transform, "", 0, 150);
		popup.label = L("ComboPopupCount", popup.transform, "", 0, 200);

		var tracker = Add<TargetTracker>("TargetTracker", ui);
		tracker.gameObject.AddComponent<UISprite>();
		tracker.bot = bot;
		tracker.player = p;
		tracker.uiCamera = uiCam;
		tracker.gameCamera = cam;
		tracker.aimSprite = S("AimSprite", Go("Arrow", tracker.transform).transform, "aim_arrow", 0, 40);
		tracker.targetSprite = S("TargetSprite", tracker.transform, "");
		// The target sprite starts with an empty sprite name; its atlas is the one Prefabs builds
		// from the data files' sprite names.
		tracker.targetSprite.atlas = Prefabs.atlas;
		tracker.distanceLabel = L("DistanceLabel", tracker.transform, "", 0, -50);

		var virus = Add<NewVirusDetected>("NewVirusDetected", ui);
		virus.transform.localPosition = new Vector3(740, 150, 0);
		virus.body = Go("body", virus.transform);
		virus.sprite = S("VirusSprite", virus.body.transform, "");
		virus.label = L("VirusLabel", virus.body.transform, "", 0, -60);

		var opp = Add<OpeningPanel>("OpeningPanel", ui);
		opp.virusDetected = L("VirusDetectedLabel", opp.transform, "VIRUS DETECTED", 0, 150).gameObject;
		opp.countLabel = L("CountLabel", opp.transform, "", 0, 0);
		// The opening panel gets the Opening object under Game, not its Animation.
		opp.openingAnimation = opening;
		uic.openingPanel = opp;

		var pause = Add<PausePanel>("PausePanel", ui, false);
		uic.pausePanel = pause.gameObject.AddComponent<UIPanel>();
		L("PauseLabel", pause.transform, "PAUSE", 0, 200);
		// The pause buttons stack 100 pixels apart at y 60, -40 and -140, and pb keeps that order,
		// so pb[0] is Resume.
		GameObject[] pb = { B("ResumeButton", pause.transform, uic, "OnResumeButtonClicked", 0, 60),
			B("RestartButton", pause.transform, uic, "OnRestartButtonClicked", 0, -40),
			B("HomeButton", pause.transform, uic, "OnHomeButtonClicked", 0, -140) };

		var cont = Add<ContinuePanel>("ContinuePanel", ui, false);
		L("ContinueLabel", cont.transform, "CONTINUE?", 0, 200);
		cont.currentCoinLabel = L("CurrentCoinLabel", cont.transform, "", 0, 100);
		cont.priceLabel = L("PriceLabel", cont.transform, "", 0, 40);
		GameObject[] cb = { B("YesButton", cont.transform, cont, "OnYesButtonClicked", -120, -100),
			B("NoButton", cont.transform, cont, "OnNoButtonClicked", 120, -100) };
		uic.continuePanel = cont;

		// Arrows and Return move through the pause and continue panels' buttons.
		var keys = Add<KeyButtonController>("KeyButtonController", ui);
		keys.focusSprite = S("FocusSprite", ui, "focus");
		keys.focusSprite.gameObject.SetActive(false);
		// Resume and Yes are passed as the first arrays, and each panel's full button list as the
		// second.
		keys.enabledPanelDataList = new List<EnabledPanelData> { Keys(pause.gameObject, new[] { pb[0] }, pb),
			Keys(cont.gameObject, new[] { cb[0] }, cb) };

		// A run ends its setup here; everything below builds the tutorial's manager, guides and
		// course.
		if (!tutorial)
			return;
		var tm = Add<TutorialManager>("TutorialManager", ui);
		tm.player = p;
		tm.tutorialBot = (TutorialBot)bot;
		tm.pausePanel = pause;
		string[] guides = { "Hold to fly up", "Let go to fly down", "Hold to pull up", "Let go to dive",
			"Hold to climb", "Catch the virus!" };
		tm.guides = new GameObject[guides.Length];
		for (int i = 0; i < guides.Length; i++)
			(tm.guides[i] = L("Guide" + (i + 1), tm.transform, guides[i], 0, 200).gameObject).SetActive(false);
		tm.tutorialCompleteUI = L("TutorialCompleteLabel", tm.transform, "TUTORIAL COMPLETE", 0, 100).gameObject;
		tm.tutorialCompleteUI.SetActive(false);
		S("UIFinger", ui, "finger", 0, -200).gameObject.AddComponent<UIFinger>();
		var course = Go("Course", g).transform;
		for (int i = 0; i < triggers.Length / 2; i++)
		{
			var t = Add<TutorialTrigger>("TutorialTrigger" + (i + 1), course);
			// In the tutorial Game is unscaled, so these local positions are world pixels; trigger
			// 1, for example, sits at (903, 125).
			t.transform.localPosition = new Vector3(triggers[2 * i], triggers[2 * i + 1], 0);
			Prefabs.Box(t.gameObject, 60);
		}
		// GetChild(10) is the eleventh child, TutorialTrigger11 at (6900, 500), because the
		// triggers are the first children of Course and the supports come after. Its collider
		// grows to 2000 tall, spanning y -500 to 1500.
		course.GetChild(10).GetComponent<BoxCollider>().size = new Vector3(60, 2000, 60);
		for (int i = 0; i < bugs.Length / 2; i++)
		{
			// Instantiate names a copy "Support(Clone)", so the name is set back to Support.
			var b = Object.Instantiate(Prefabs.support);
			b.name = "Support";
			b.transform.parent = course;
			// The parent is set before the local position, so each bug pair is read in Course's
			// space.
			b.transform.localPosition = new Vector3(bugs[2 * i], bugs[2 * i + 1], 0);
		}
	}
}
