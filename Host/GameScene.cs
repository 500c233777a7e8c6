// Scenes "Default" (a run) and "Default Tutorial": the world under "Game", scaled as the UI so that
// local positions are screen pixels, and the HUD and panels under "UIRoot".
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
	// The tutorial course in world pixels (TutorialManager sets world positions, so that scene's
	// world is unscaled): TutorialTrigger1..11 where the flight reaches them, and bugs along it.
	static readonly float[] triggers = { 903, 125, 1612, 262, 2063, 570, 2490, 170, 2811, -112, 3090, 67,
		3560, 313, 4030, 0, 4480, -248, 4858, 135, 6900, 500 };
	static readonly float[] bugs = { 1217, -50, 1470, 46, 1807, 508, 2310, 467, 2615, -77, 2938, -75,
		3385, 281, 3842, 220, 4336, -238, 4718, -118 };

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
		cam.orthographic = true;
		cam.orthographicSize = 360 * scale;

		var p = Add<RocketPlayer>("RocketPlayer", g);
		p.transform.localPosition = tutorial ? new Vector3(-242, 267, 0) : new Vector3(-400, 0, 0);
		p.body = Go("body", p.transform);
		p.particleSystem = Add<ParticleSystem>("Particle", p.transform);
		Prefabs.Box(p.gameObject, 60);
		var shield = Add<CursorShield>("CursorShield", p.transform);
		shield.icon = Prefabs.Mesh("Icon", shield.transform);
		shield.circle = Prefabs.Mesh("Circle", shield.transform);

		RocketBot bot = tutorial ? Add<TutorialBot>("enemy", g, false) : Add<RocketBot>("enemy", g);
		bot.transform.localPosition = new Vector3(600, 0, 0);
		bot.body = Go("body", bot.transform);
		foreach (EnemyData e in Prefabs.enemies)
			if (bot.body.transform.Find(e.meshName) == null)
				Prefabs.Mesh(e.meshName, bot.body.transform).SetActive(tutorial && e.name == "pink");
		Prefabs.Box(bot.gameObject, 80);
		gm.player = p;
		gm.bot = bot;
		if (chars) chars.rocketBot = bot;

		var em = Add<EffectManager>("EffectManager", g);
		em.bitEffectPrefab = Prefabs.bitEffect;
		em.coinEffectPrefab = Prefabs.coinEffect;
		em.errorDestroyEffect = Prefabs.errorDestroyEffect;
		em.bugDestroyEffectPrefab = Prefabs.bugDestroyEffect;
		em.wormDestroyEffectPrefab = Prefabs.wormDestroyEffect;
		em.explosion3d = em.explosion3d1 = Prefabs.explosion;
		em.explosionBug0 = em.explosionBug1 = Prefabs.explosionBug;

		var lsb = Add<LevelSetBuilder>("LevelSetBuilder", g);
		var placed = Go("PlacementObjects", g);
		lsb.placementObjectParent = lsb.obstacleParent = lsb.supportParent = placed.transform;
		lsb.obstaclePrefab = Prefabs.obstacle;
		lsb.supportPrefab = Prefabs.support;
		lsb.supportAdvPrefab = Prefabs.supportAdv;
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
		Prefabs.Mesh("pink_alien", op.openingEnemy.transform);

		// Behind the player (d = -4 world units), sized in world units.
		var collector = Add<PlacementObjectCollector>("PlacementObjectCollector");
		collector.player = p;
		collector.placementObjectParent = placed;
		collector.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 20, 10);

		// The UI.
		var root = Add<UIRoot>("UIRoot");
		root.activeHeight = 720;
		root.transform.localScale = Vector3.one * (2f / 720);
		var ui = root.transform;
		var uiCam = Add<UICamera>("UICamera", ui);
		var uc = uiCam.gameObject.AddComponent<Camera>();
		uc.orthographic = true;
		uc.orthographicSize = 1;

		var cc = Add<CameraController>("CameraController");
		cc.uiRoot = root;
		cc.gameCamera = cam;
		cc.uiCamera = uiCam;
		cc.target = p.gameObject;

		UISprite S(string name, Transform parent, string sprite, float x = 0, float y = 0)
		{
			var s = Sprite(name, parent, sprite);
			s.atlas = Prefabs.atlas;
			s.transform.localPosition = new Vector3(x, y, 0);
			return s;
		}
		UILabel L(string name, Transform parent, string text, float x, float y)
		{
			var l = Label(name, parent, text);
			l.transform.localPosition = new Vector3(x, y, 0);
			return l;
		}
		var buttons = new List<UIButton>();
		UIButton B(string name, Transform parent, MonoBehaviour target, string method, float x, float y)
		{
			var b = Button(name, parent, target, method);
			b.transform.localPosition = new Vector3(x, y, 0);
			var s = b.gameObject.AddComponent<UISprite>();
			s.atlas = Prefabs.atlas;
			s.spriteName = "button";
			s.width = 200;
			s.height = 80;
			buttons.Add(b);
			return b;
		}

		var uic = Add<UIController>("UIController", ui);
		uic.frame = S("Frame", ui, "frame");
		uic.vignetting = S("Vignetting", ui, "vignetting");
		uic.damageScreenEffect = S("UIDamageEffect", ui, "damage_screen");
		uic.damageScreenEffect.gameObject.AddComponent<UIDamageEffect>();
		uic.pauseButton = B("PauseButton", ui, uic, "OnPauseButtonClicked", 580, 300);

		var hp = Add<HPGauge>("HPGauge", ui);
		hp.player = p;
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
		tracker.distanceLabel = L("DistanceLabel", tracker.transform, "", 0, -50);

		var virus = Add<NewVirusDetected>("NewVirusDetected", ui);
		virus.transform.localPosition = new Vector3(740, 150, 0);
		virus.body = Go("body", virus.transform);
		virus.sprite = S("VirusSprite", virus.body.transform, "");
		virus.label = L("VirusLabel", virus.body.transform, "", 0, -60);

		var opp = Add<OpeningPanel>("OpeningPanel", ui);
		opp.virusDetected = L("VirusDetectedLabel", opp.transform, "VIRUS DETECTED", 0, 150).gameObject;
		opp.countLabel = L("CountLabel", opp.transform, "", 0, 0);
		opp.openingAnimation = opening;
		uic.openingPanel = opp;

		var pause = Add<PausePanel>("PausePanel", ui, false);
		uic.pausePanel = pause.gameObject.AddComponent<UIPanel>();
		L("PauseLabel", pause.transform, "PAUSE", 0, 200);
		B("ResumeButton", pause.transform, uic, "OnResumeButtonClicked", 0, 60);
		B("RestartButton", pause.transform, uic, "OnRestartButtonClicked", 0, -40);
		B("HomeButton", pause.transform, uic, "OnHomeButtonClicked", 0, -140);

		var cont = Add<ContinuePanel>("ContinuePanel", ui, false);
		L("ContinueLabel", cont.transform, "CONTINUE?", 0, 200);
		cont.currentCoinLabel = L("CurrentCoinLabel", cont.transform, "", 0, 100);
		cont.priceLabel = L("PriceLabel", cont.transform, "", 0, 40);
		var yes = B("YesButton", cont.transform, cont, "OnYesButtonClicked", -120, -100);
		cont.yesButtonSprite = yes.GetComponent<UISprite>();
		cont.yesButtonCollider = yes.GetComponent<BoxCollider>();
		B("NoButton", cont.transform, cont, "OnNoButtonClicked", 120, -100);
		uic.continuePanel = cont;

		// Arrows and Return move through the pause and continue panels' buttons.
		var keys = Add<KeyButtonController>("KeyButtonController", ui);
		keys.focusSprite = S("FocusSprite", ui, "focus");
		keys.focusSprite.gameObject.SetActive(false);
		keys.enabledPanelDataList = new List<EnabledPanelData>();
		foreach (var panel in new GameObject[] { pause.gameObject, cont.gameObject })
		{
			var data = new EnabledPanelData { panel = panel };
			var list = buttons.FindAll(b => b.transform.parent == panel.transform);
			data.keyButtonDatas = list.ConvertAll(b => new KeyButtonData { button = b.gameObject }).ToArray();
			data.defaultKeyButton = list[0].gameObject;
			data.defaultKeyButtons = new[] { list[0].gameObject };
			data.ConnectKeyButtonDatas();
			keys.enabledPanelDataList.Add(data);
		}

		if (!tutorial)
			return;
		var tm = Add<TutorialManager>("TutorialManager", ui);
		tm.player = p;
		tm.tutorialBot = (TutorialBot)bot;
		tm.pausePanel = pause;
		tm.controlStep = Go("ControlStep", tm.transform);
		string[] guides = { "Hold to fly up", "Let go to fly down", "Hold to pull up", "Let go to dive",
			"Hold to climb", "Catch the virus!" };
		tm.guides = System.Array.ConvertAll(guides, t => L("GuideLabel", tm.controlStep.transform, t, 0, 200).gameObject);
		for (int i = 0; i < guides.Length; i++)
		{
			tm.guides[i].name = "Guide" + (i + 1);
			tm.guides[i].SetActive(false);
		}
		tm.tutorialCompleteUI = L("TutorialCompleteLabel", tm.transform, "TUTORIAL COMPLETE", 0, 100).gameObject;
		tm.tutorialCompleteUI.SetActive(false);
		S("UIFinger", ui, "finger", 0, -200).gameObject.AddComponent<UIFinger>();
		var course = Go("Course", g).transform;
		for (int i = 0; i < triggers.Length / 2; i++)
		{
			var t = Add<TutorialTrigger>("TutorialTrigger" + (i + 1), course);
			t.transform.localPosition = new Vector3(triggers[2 * i], triggers[2 * i + 1], 0);
			Prefabs.Box(t.gameObject, 60);
		}
		course.GetChild(10).GetComponent<BoxCollider>().size = new Vector3(60, 2000, 60);
		for (int i = 0; i < bugs.Length / 2; i++)
		{
			var b = Object.Instantiate(Prefabs.support);
			b.name = "Support";
			b.transform.parent = course;
			b.transform.localPosition = new Vector3(bugs[2 * i], bugs[2 * i + 1], 0);
		}
	}
}
