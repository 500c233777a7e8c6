// Scene "Result" (the home screen): tabs, collections, missions, statistics, gacha, options, popups,
// and the prefabs its panels hand out (mission, collection and cursor items).
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
	// A scroll view: NGUI keeps it on a clipping panel, with a scroll bar.
	static UIScrollView Scroll(Transform parent, float x, float y, float w, float h)
	{
		// The scroll view sits at x, y under parent, and its UIPanel takes the width and height.
		// The scroll bar is added as a sibling under parent, not inside the view.
		var s = At(Add<UIScrollView>("ScrollView", parent), x, y);
		var p = s.gameObject.AddComponent<UIPanel>();
		p.width = w;
		p.height = h;
		s.verticalScrollBar = Add<UIProgressBar>("ScrollBar", parent);
		return s;
	}

	/// <summary>
	/// Title, value, percent and bar form one row at y 280, at x -200, -50, 50 and 150. The two
	/// labels come back through out parameters, so a caller can write them straight into panel
	/// fields, as the collection panels do.
	/// </summary>
	static UIProgressBar Progress(Transform t, string title, out UILabel value, out UILabel percent)
	{
		At(Label("ProgressTitle", t, title), -200, 280);
		value = At(Label("ProgressValue", t), -50, 280);
		percent = At(Label("ProgressPercent", t), 50, 280);
		return At(Add<UIProgressBar>("ProgressBar", t), 150, 280);
	}

	static PublicPopupData Popup(string name, string title, string script, string b1, string a1, string b2 = null, string a2 = "")
	{
		// b2 decides the count. With no second button, as in "not_enough_coin", button2Script
		// becomes "" and buttonCount is 1; with one, as in "review1", buttonCount is 2. data is
		// always empty.
		return new PublicPopupData { name = name, title = title, script = script, button1Script = b1, button1Action = a1,
			button2Script = b2 ?? "", button2Action = a2, data = "", buttonCount = b2 == null ? 1 : 2 };
	}

	static void Result()
	{
		Add<NotificationCenter>("NotificationCenter");
		Add<DataLoader>("DataLoader");
		var ga = Add<GoogleAnalytics>("GoogleAnalytics");
		// The GoogleAnalyticsV3 component goes on the same object and is stored in the wrapper's
		// ga field.
		ga.ga = ga.gameObject.AddComponent<GoogleAnalyticsV3>();
		Add<SocialPlatformManager>("SocialPlatformManager");
		Add<FlurryLogManager>("FlurryLogManager");
		Add<PartytrackManager>("PartytrackManager");
		var sound = Add<SoundManager>("SoundManager");
		sound.directorys = new[] { "bgm", "effect" };
		sound.bgmAudioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.effectAudioSource = sound.gameObject.AddComponent<AudioSource>();

		var r = UI().transform.parent;

		// Built early so it hears the first panels' Enabled posts; its panel list is set at the end.
		var keys = Add<KeyButtonController>("KeyButtonController", r);
		keys.focusSprite = Sprite("FocusSprite", r, "focus");

		var black = Add<UIBlackScreen>("UIBlackScreen", r);
		black.panel = black.gameObject.AddComponent<UIPanel>();
		// The black screen starts with its panel at alpha 0 and its sprite inactive.
		black.panel.alpha = 0;
		black.blackScreenSprite = Sprite("BlackScreenSprite", black.transform, "black");
		black.blackScreenSprite.gameObject.SetActive(false);

		var rc = Add<UIResultController>("UIResultController", r);
		Add<MissionManager>("MissionManager");

		var desk = At(Add<UIDasktopPanel>("UIDasktopPanel", r), 0, 330);
		var t = desk.transform;
		desk.desktopPanelSprite = Sprite("DesktopPanelSprite", t, "frame");
		desk.backgroundSprite = Sprite("BackgroundSprite", t, "frame");
		desk.coinLabel = At(Label("CoinLabel", t), 520, 0);
		desk.bonusLabel = At(Label("BonusLabel", t), 300, 0);
		// The decrease label shares the coin label's spot, (520, 0) on the desktop panel.
		desk.coinDecreaseLabel = At(Label("CoinDecreaseLabel", t), 520, 0);
		var optionButton = Btn("OptionButton", r, 600, 330, (rc, "OnOptionButtonClicked")).gameObject;
		var renlavioButton = Btn("RenlavioButton", r, -600, 330, (rc, "OnRenlavioButtonClicked")).gameObject;
		// The tray marker and the tray option button sit at the same point, (600, -320); the
		// marker itself gets no component.
		At(Go("TrayPosition(ForOptionPanel)", r).transform, 600, -320);
		Btn("TrayOptionButton", r, 600, -320, (rc, "OnOptionButtonClicked_Tray"));

		// The tabs on the left, the start button below them; the tab panels open beside them.
		var cp = Add<CursorPanel>("CursorPanel", r);
		t = cp.transform;
		cp.selectedButtonSprite = Sprite("SelectedButtonSprite", t, "tab_selected");
		var tabs = new UIButton[5];
		string[] tabNames = { "Cursor", "Virus", "Mission", "Statistics", "Gacha" };
		// Tabs stack 80 pixels apart at x -540, from y 200 down to -120. Each calls "On" + name +
		// "ButtonClicked" on CursorPanel, for example OnGachaButtonClicked, so the names must
		// match its methods.
		for (int i = 0; i < 5; i++)
			tabs[i] = Btn(tabNames[i] + "Button", t, -540, 200 - 80 * i, (cp, "On" + tabNames[i] + "ButtonClicked"));
		// The statistics tab gets a second handler, on UIResultController, besides the CursorPanel
		// one.
		tabs[3].onClick.Add(new EventDelegate(rc, "OnStatisticsButtonClicked"));
		cp.cursorButton = tabs[0];
		cp.virusButton = tabs[1];
		cp.missionButton = tabs[2];
		cp.statisticsButton = tabs[3];
		cp.gachaButton = tabs[4];
		rc.playerCollectionNew = At(Sprite("CursorNew", tabs[0].transform, "new"), 40, 20).gameObject;
		rc.collectionNew = At(Sprite("VirusNew", tabs[1].transform, "new"), 40, 20).gameObject;
		// The start button is wired to both CursorPanel and UIResultController, in that order of
		// arguments.
		var start = Btn("StartButton", t, -540, -260, (cp, "OnStartButtonClicked"), (rc, "OnStartButtonClicked"));
		cp.selectedCursorSprite = Sprite("SelectedCursor", start.transform);
		// home holds eight objects: start, option, renlavio and the five tabs.
		var home = new List<GameObject> { start.gameObject, optionButton, renlavioButton };
		foreach (var b in tabs) home.Add(b.gameObject);
		// With copies home before appending, so every panel's list gets the eight home buttons
		// plus its own while home stays unchanged.
		GameObject[] With(params GameObject[] own) { var l = new List<GameObject>(home); l.AddRange(own); return l.ToArray(); }
		// Each tab panel goes under CursorPanel at (100, -20), so all of them overlap in one spot.
		GameObject Panel(string name) => At(Go(name, cp.transform, false).transform, 100, -20).gameObject;
		var keyData = new List<EnabledPanelData>();

		// Cursor collection: the grid of cursor items and the picked one's details.
		var pcp = Panel("NewPlayerCollectionPanel").AddComponent<PlayerCollectionPanel>();
		t = pcp.transform;
		pcp.scrollView = Scroll(t, -200, 0, 420, 500);
		pcp.paddingX = -150;
		pcp.paddingY = 200;
		pcp.spaceX = 100;
		pcp.spaceY = 110;
		pcp.selectedPlayerSprite = At(Sprite("SelectedPlayerSprite", t), 250, 170);
		pcp.selectedPlayerNameLabel = At(Label("SelectedPlayerName", t), 250, 90);
		pcp.selectedPlayerDescriptionLabel = At(Label("SelectedPlayerDescription", t), 250, 20);
		pcp.selectedplayerEffectLabel = At(Label("SelectedPlayerEffect", t), 250, -60);
		var select = Btn("SelectButton", t, 180, -200, (pcp, "OnSelectButtonClicked"));
		pcp.shareButton = Btn("CursorShareButton", t, 320, -200, (pcp, "OnShareButtonClicked"));
		var pcClose = Btn("CursorCloseButton", t, 420, 260, (pcp, "OnPlayerCollectionPanelCloseButtonClicked"));
		// Progress writes the value label into progressValueLabel and the percent label into
		// progressLabel.
		pcp.progressBar = Progress(t, "Cursors", out pcp.progressValueLabel, out pcp.progressLabel);
		// The delegate builds the cursor item template: a white_padding sprite that drags the
		// scroll view, a button to its own click method, the display, the name, a hidden selection
		// mark and a new tag.
		pcp.collectionItemPrefab = Engine.Prefab(null, () =>
		{
			var it = Add<PlayerCollectionItem>("PlayerCollectionItem");
			var s = it.transform;
			it.gameObject.AddComponent<UISprite>().spriteName = "white_padding";
			it.gameObject.AddComponent<UIDragScrollView>();
			it.button = Wire(it.gameObject, (it, "OnPlayerCollectionButtonClicked"));
			it.displaySprite = Sprite("Display", s);
			it.displaySprite.atlas = Prefabs.atlas;
			it.descriptionLabel = At(Label("Name", s), 0, -40);
			it.selected = Sprite("Selected", s, "collection_selected").gameObject;
			it.selected.SetActive(false);
			it.newTag = At(Sprite("New", s, "new"), 30, 30).gameObject;
			return it.gameObject;
		});
		// The scroll view and the cursor tab go in the first array; the second holds the home
		// buttons plus the view, select, share and close.
		keyData.Add(Keys(pcp.gameObject, new[] { pcp.scrollView.gameObject, tabs[0].gameObject },
			With(pcp.scrollView.gameObject, select.gameObject, pcp.shareButton.gameObject, pcClose.gameObject)));

		// Virus collection: the list by grade and the picked virus's details.
		var vp = Panel("CollectionPanel").AddComponent<CollectionPanel>();
		t = vp.transform;
		vp.scrollView = Scroll(t, -150, 0, 420, 500);
		vp.enemySprite = At(Sprite("EnemySprite", t), 250, 170);
		vp.enemyNameLabel = At(Label("EnemyName", t), 250, 90);
		vp.captureCountLabel = At(Label("CaptureCount", t), 250, 50);
		vp.enemyScriptLabel = At(Label("EnemyScript", t), 250, -20);
		vp.starSprites = new UISprite[3];
		var stars = At(Go("Stars", t).transform, 250, 130);
		// Three star sprites, Star1 to Star3, sit under one Stars holder at (250, 130).
		for (int i = 0; i < 3; i++) vp.starSprites[i] = Sprite("Star" + (i + 1), stars, "star");
		vp.collectionShareButton = Btn("VirusShareButton", t, 250, -200, (vp, "OnCollectionShareButtonClicked"));
		var vpClose = Btn("VirusCloseButton", t, 420, 260, (vp, "OnCollectionCloseButtonClicked"));
		vp.progressBar = Progress(t, "Viruses", out vp.progressValueLabel, out vp.progressLabel);
		vp.collectionItemPrefab = Engine.Prefab(null, () =>
		{
			var it = Add<CollectionItemHorizontal>("CollectionItem");
			var s = it.transform;
			it.gameObject.AddComponent<UISprite>().spriteName = "white_padding";
			it.gameObject.AddComponent<UIDragScrollView>();
			// Unlike the cursor item, the virus item's wired button is not kept in a field.
			Wire(it.gameObject, (it, "OnCollectionObjectButtonClicked"));
			it.enemySprite = Sprite("EnemySprite", s);
			it.enemySprite.atlas = Prefabs.atlas;
			it.nameLabel = At(Label("Name", s), 100, 0);
			it.captureCountLabel = At(Label("CaptureCount", s), 200, 0);
			it.newTag = At(Sprite("New", s, "new"), 30, 15).gameObject;
			it.starSprites = new UISprite[3];
			for (int i = 0; i < 3; i++) it.starSprites[i] = Sprite("Star" + (i + 1), s, "star");
			return it.gameObject;
		});
		keyData.Add(Keys(vp.gameObject, new[] { vp.scrollView.gameObject, tabs[1].gameObject },
			With(vp.scrollView.gameObject, vp.collectionShareButton.gameObject, vpClose.gameObject)));

		// Missions: the list sorted by progress, and the overall count.
		var mp = Panel("MissionPanel").AddComponent<MissionPanel>();
		t = mp.transform;
		// MissionPanel's field is spelled scrollview, with a lower-case v, unlike the other
		// panels' scrollView.
		mp.scrollview = Scroll(t, 0, 0, 640, 460);
		mp.progressBar = Progress(t, "Missions", out mp.progressValueLabel, out mp.progressLabel);
		mp.missionItemPrefab = Engine.Prefab(null, () =>
		{
			var it = Add<MissionItem>("MissionItem");
			var s = it.transform;
			it.gameObject.AddComponent<UISprite>().spriteName = "white_padding";
			it.checkLabel = Label("Check", s);
			it.descriptionLabel = At(Label("Description", s), 200, 0);
			it.rewardSprite = At(Sprite("RewardSprite", s), 420, 0);
			it.rewardLabel = At(Label("Reward", s), 470, 0);
			// The item's progress bar and its label share the spot (540, 0).
			it.progress = At(Add<UIProgressBar>("Progress", s), 540, 0);
			it.progressLabel = At(Label("ProgressLabel", s), 540, 0);
			return it.gameObject;
		});
		keyData.Add(Keys(mp.gameObject, new[] { mp.scrollview.gameObject, tabs[2].gameObject }, With(mp.scrollview.gameObject)));

		// Statistics: all-time and today totals, kills, ranking and achievements, share.
		var sp = Panel("StatisticsPanel");
		t = sp.transform;
		var sc = sp.AddComponent<UIStatisticsController>();
		var stat = sp.AddComponent<StatisticsPanel>();
		Label("StatisticsTitle", t, "Total score\nBest score\nKills\nBugs");
		stat.allTimeLabel = At(Label("AllTimeLabel", t), 150, 150);
		stat.todayLabel = At(Label("TodayLabel", t), 350, 150);
		string[] kill = { "Best", "Total", "Average" };
		var killLabels = new UILabel[6];
		for (int i = 0; i < 6; i++)
			killLabels[i] = At(Label((i < 3 ? "AllTime" : "Today") + "Kill" + kill[i % 3], t), i < 3 ? 150 : 350, -20 - 40 * (i % 3));
		sc.allTimeKillBestLabel = killLabels[0];
		sc.allTimeKillTotalLabel = killLabels[1];
		sc.allTimeKillAverageLabel = killLabels[2];
		sc.todayKillBestLabel = killLabels[3];
		sc.todayKillTotalLabel = killLabels[4];
		sc.todayKillAverageLabel = killLabels[5];
		stat.gameCenterButtons = new UIButton[4];
		// Even i gives a ranking button at x 0 and odd i an achievement button at x 150; i below 2
		// gives the google pair and the rest the apple pair. All are at y -200, so both pairs
		// share two spots; for example, i = 3 is AchievementButton_apple at (150, -200).
		for (int i = 0; i < 4; i++)
			stat.gameCenterButtons[i] = Btn((i % 2 == 0 ? "RankingButton_" : "AchievementButton_") + (i < 2 ? "google" : "apple"), t,
				i % 2 == 0 ? 0 : 150, -200, (rc, i % 2 == 0 ? "OnRankingButtonClicked" : "OnAchievementButtonClicked"));
		var statShare = Btn("StatisticsShareButton", t, 300, -200, (rc, "OnShareButtonClicked_Statistics"));
		var back = Btn("BackToResultButton", t, 420, 260, (sc, "OnBackToResultButtonClicked"));
		// The first ranking button and the statistics tab are the first choices.
		keyData.Add(Keys(sp, new[] { stat.gameCenterButtons[0].gameObject, tabs[3].gameObject },
			With(stat.gameCenterButtons[0].gameObject, stat.gameCenterButtons[1].gameObject, stat.gameCenterButtons[2].gameObject,
				stat.gameCenterButtons[3].gameObject, statShare.gameObject, back.gameObject)));

		// Gacha: the box animation ends in the gacha button; the opening ends in the draw.
		var gp = Panel("GachaPanel").AddComponent<GachaPanel>();
		t = gp.transform;
		gp.gacha = Sprite("Gacha", t, "gacha_machine").gameObject;
		var anim = Add<GachaAnimation>("GachaAnimator", t);
		gp.gachaAnimator = anim.gameObject.AddComponent<Animator>();
		var boxClip = new AnimationClip { name = "Mouse_Box1", length = 1f };
		// Each clip's event is at its full length, 1 s and 1.5 s, so the notice fires as the clip
		// ends.
		boxClip.AddEvent(new AnimationEvent { time = 1f, functionName = "NotifyMouseBoxOpenAnimationEnd" });
		var openClip = new AnimationClip { name = "Mouse_Box2", length = 1.5f };
		openClip.AddEvent(new AnimationEvent { time = 1.5f, functionName = "NotifyGachaOpenAnimationEnd" });
		// The animator holds the box clip first, then the open clip.
		gp.gachaAnimator.clips.AddRange(new[] { boxClip, openClip });
		gp.showNewCursor = At(Go("ShowNewCursor", t).transform, 0, 60).gameObject;
		gp.whiteSprite = Sprite("WhiteSprite", t, "white");
		gp.gachaPriceLabel = At(Label("GachaPriceLabel", t), 0, -140);
		// The gacha and play-this buttons are wired on bare objects and kept as their UISprite, at
		// (0, -200) and (-100, -200).
		gp.gachaButton = At(Wire(Go("PlayGachaButton", t), (gp, "OnPlayGatchaButtonClicked")).GetComponent<UISprite>(), 0, -200);
		gp.playThisButton = At(Wire(Go("PlayThisButton", t), (gp, "OnPlayThisButtonClicked")).GetComponent<UISprite>(), -100, -200);
		gp.retryButton = Btn("RetryButton", t, 100, -200, (gp, "OnRetryButtonClicked"));
		gp.closeButton = Btn("GachaCloseButton", t, 420, 260, (gp, "OnGatchaPanelCloseButtonClicked"));
		gp.blockRaycast = Go("BlockRaycast", t);
		gp.blockRaycast.AddComponent<BoxCollider>();
		// There are three first choices here: the gacha button, the play-this button and the gacha
		// tab.
		keyData.Add(Keys(gp.gameObject, new[] { gp.gachaButton.gameObject, gp.playThisButton.gameObject, tabs[4].gameObject },
			With(gp.gachaButton.gameObject, gp.playThisButton.gameObject, gp.retryButton.gameObject, gp.closeButton.gameObject)));

		cp.cursorCollectionPanel = pcp.gameObject;
		cp.virusCollecitonPanel = vp.gameObject;
		cp.missionPanel = mp.gameObject;
		cp.statisticsPanel = sp;
		cp.gachaPanel = gp.gameObject;
		// panels follows the tab order: cursor, virus, mission, statistics, gacha.
		cp.panels = new[] { pcp.gameObject, vp.gameObject, mp.gameObject, sp, gp.gameObject };

		var ucp = At(Add<UICursorPanel>("UICursorPanel", r), -420, 330);
		ucp.selectButtonCursorSprite = Sprite("SelectButtonCursorSprite", ucp.transform);

		// The console-like result text; the statistics text is stacked under it once asked for.
		var rp = At(Add<UIResultPanel>("UIResultPanel", r), 420, 0);
		t = rp.transform;
		var rs = Scroll(t, 0, 0, 360, 400);
		rp.dragScrollView = Add<UIDragScrollView>("DragArea", t);
		rp.dragScrollView.scrollView = rs;
		// The drag area is tied to rs and given a collider, so drags on it move that view.
		rp.dragScrollView.gameObject.AddComponent<BoxCollider>();
		rp.resultLabel = At(Label("ResultLabel", rs.transform), 0, 180);
		// Tapping the share label calls UIResultController's share method and then the panel's
		// own, in that order of arguments.
		rp.resultShareLabel = Wire(Label("ResultShareLabel", rs.transform, "[Share]").gameObject,
			(rc, "OnShareButtonClicked"), (rp, "OnResultShareButtonClicked")).GetComponent<UILabel>();
		rp.statisticsLabel = Label("StatisticsLabel", rs.transform);
		rp.statisticsShareLabel = Wire(Label("StatisticsShareLabel", rs.transform, "[Share]").gameObject,
			(rc, "OnShareButtonClicked_Statistics"), (rp, "OnStatisticsShareButtonClicked")).GetComponent<UILabel>();
		rp.statisticsLabel.gameObject.SetActive(false);
		rp.statisticsShareLabel.gameObject.SetActive(false);

		// Options: bgm, sound and push switches, the tutorial; they fold into the tray position.
		var op = Add<UIOptionPanel>("UIOptionPanel", r);
		op.gameObject.AddComponent<UIPanel>();
		t = op.transform;
		op.bgmSprite = Btn("BGMButton", t, -150, 60, (op, "OnBGMButtonClicked")).GetComponent<UISprite>();
		op.soundSprite = Btn("SoundButton", t, 0, 60, (op, "OnSoundButtonClicked")).GetComponent<UISprite>();
		op.pushNotificationSprite = Btn("PushNotificationButton", t, 150, 60, (op, "OnPushNotificationButtonClicked")).GetComponent<UISprite>();
		// All three switches start on their "on" sprite names.
		op.bgmSprite.spriteName = "option_bgm_on";
		op.soundSprite.spriteName = "option_sound_on";
		op.pushNotificationSprite.spriteName = "option_push_on";
		var tut = Btn("TutorialButton", t, -75, -150, (op, "OnTutorialButtonClicked"));
		var opClose = Btn("OptionCloseButton", t, 75, -150, (rc, "OnOptionCloseButtonClicked"));
		rc.uiOptionPanel = op;
		// Here the key data take only the panel's own buttons, passed one by one, without the home
		// buttons; BGM is the first choice.
		keyData.Add(Keys(op.gameObject, new[] { op.bgmSprite.gameObject },
			op.bgmSprite.gameObject, op.soundSprite.gameObject, op.pushNotificationSprite.gameObject, tut.gameObject, opClose.gameObject));

		// Daily bonus: five days, today's marked; opened by UIResultController once per program start.
		var db = Add<DailyBonusPanel>("DailyBonusPanel", r, false);
		t = db.transform;
		At(Label("DailyBonusTitle", t, "Daily bonus"), 0, 150);
		db.dayList = new List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			// Day i+1 sits at x = -240 + 120 i, from -240 to 240; for i = 2 its text reads "Day 3"
			// and "+30%".
			var day = At(Sprite("Day" + (i + 1), t), -240 + 120 * i, 20);
			Label("Text", day.transform, "Day " + (i + 1) + "\n+" + (i + 1) * 10 + "%");
			db.dayList.Add(day.gameObject);
		}
		db.today = Sprite("Today", t, "today").gameObject;
		var ok = Btn("OkayButton", t, 0, -150, (db, "OnOkayButtonClicked"));
		rc.dailyBonusPanel = db;
		keyData.Add(Keys(db.gameObject, new[] { ok.gameObject }, ok.gameObject));

		// The loading text shown line by line before a run; "#name#" becomes the selected cursor.
		var gl = Add<GameLoadingPanel>("GameLoadingPanel", r, false);
		gl.scrollView = Scroll(gl.transform, 0, 0, 800, 300);
		gl.loadingLabel = Label("LoadingLabel", gl.scrollView.transform,
			"C:\\> run #name#.exe\nLoading #name#...\nScanning memory for viruses...\nBugs found: collect them.\nErrors found: avoid them.\nCatch the virus, #name#!");
		rc.gameLoadingPanel = gl;

		// The promo code panel and the spinner it shows while the code is sent.
		var yp = Add<YTop10Panel>("YTop10Panel", r, false);
		t = yp.transform;
		yp.codeLabel = Wire(At(Label("CodeLabel", t, "Tap to type a code"), 0, 40).gameObject, (yp, "OnCodeLabelButtonClicked")).GetComponent<UILabel>();
		Btn("SubmitButton", t, -80, -60, (yp, "OnSubmitButtonClicked"));
		Btn("CancelButton", t, 80, -60, (yp, "OnCancelLabelButtonClicked"));
		rc.ytop10Panel = yp;
		var wp = Add<WaitingPanel>("WaitingPanel", r);
		// The waiting background is wired to DoNothing; it and the spinner both start inactive.
		wp.background = Wire(Go("WaitingBackground", wp.transform), (wp, "DoNothing")).GetComponent<UISprite>();
		wp.sprite = Sprite("WaitingSprite", wp.transform, "waiting");
		wp.background.gameObject.SetActive(false);
		wp.sprite.gameObject.SetActive(false);

		// Other apps, with credits on top of it.
		var rn = Add<RenlavioPanel>("RenlavioPanel", r, false);
		t = rn.transform;
		rc.renlavioPanel = rn.gameObject.AddComponent<UIPanel>();
		string[] apps = { "WickedSnowWhite", "FlyAngle", "PantyStriker", "ArenaCalculator", "Credit" };
		var rnButtons = new List<GameObject>();
		for (int i = 0; i < apps.Length; i++)
			rnButtons.Add(Btn(apps[i] + "Button", t, -400 + 200 * i, 0, (rc, "On" + apps[i] + "ButtonClicked")).gameObject);
		rn.promotionButton = Btn("PromotionButton", t, 0, -150, (rc, "OnYTop10CodeButtonClicked")).gameObject;
		rnButtons.Add(rn.promotionButton);
		// Close calls the same OnRenlavioButtonClicked as the home screen's Renlavio button.
		rnButtons.Add(Btn("RenlavioCloseButton", t, 420, 200, (rc, "OnRenlavioButtonClicked")).gameObject);
		// rnButtons holds the five app buttons, then the promotion button at index 5 and close at
		// 6, so the first choices are WickedSnowWhite and close.
		keyData.Add(Keys(rn.gameObject, new[] { rnButtons[0], rnButtons[6] }, rnButtons.ToArray()));
		var cr = Add<UICreditPanel>("UICreditPanel", r, false);
		t = cr.transform;
		rc.creditPanel = cr.gameObject.AddComponent<UIPanel>();
		At(Label("CreditLabel", t, "Credits\nThanks for playing!"), 0, 100);
		cr.quaratiaButton = Btn("QuaratiaButton", t, -100, -100, (cr, "OnQuaratiaButtonClicked"));
		var coin = Btn("IncreaseCoinButton", t, 100, -100, (cr, "OnIncreaseCoinButtonClicked")).gameObject;
		// The credit panel's two buttons serve as both its first choices and its whole list.
		keyData.Add(Keys(cr.gameObject, new[] { cr.quaratiaButton.gameObject, coin }, cr.quaratiaButton.gameObject, coin));

		// The popup drops in from above; its data are the popups the code names.
		var pp = Add<UIPublicPopupPanel>("UIPublicPopupPanel", r);
		t = pp.transform;
		// The dark background and the popup both start 1000 pixels up, at y 1000.
		pp.blackBackground = At(Sprite("BlackBackground", t, "black"), 0, 1000).gameObject;
		pp.popup = At(Go("Popup", t).transform, 0, 1000).gameObject;
		t = pp.popup.transform;
		pp.titleLabel = At(Label("Title", t), 0, 120);
		pp.scriptLabel = At(Label("Script", t), 0, 30);
		pp.button1 = Btn("PopupButton1", t, -90, -80, (pp, "OnButton1Clicked"));
		pp.button1Label = Label("Label", pp.button1.transform);
		pp.button2 = Btn("PopupButton2", t, 90, -80, (pp, "OnButton2Clicked"));
		pp.button2Label = Label("Label", pp.button2.transform);
		// The "\\n" in these scripts is a backslash followed by n in the string, not a line break.
		// review1's second action is "popup:review2", naming the entry after it.
		pp.popupDataList = new List<PublicPopupData> {
			Popup("review1", "review.txt", "Do you enjoy the game?", "Not really", "", "Yes!", "popup:review2"),
			Popup("review2", "review.txt", "Would you rate it\\nin the store?", "Later", "", "Rate", "go_review"),
			Popup("not_enough_coin", "coin.txt", "Not enough coins.\\nThe gacha takes 1000.", "OK", ""),
			Popup("newcharacter", "new_cursor.txt", "New cursor unlocked!\\n###", "OK", ""),
			Popup("mission_complete", "mission.txt", "Mission complete!\\n###", "Get reward", ""),
		};
		rc.publicPopupPanel = pp;
		// Button 1 is the first choice, and both buttons form the list.
		keyData.Add(Keys(pp.gameObject, new[] { pp.button1.gameObject }, pp.button1.gameObject, pp.button2.gameObject));

		var quit = Go("ApplicationQuitPanel", r, false);
		// The quit panel's buttons are not given to the key controller.
		var aq = quit.AddComponent<ApplicationQuitPanel>();
		Label("QuitLabel", quit.transform, "Quit the game?");
		Btn("QuitYesButton", quit.transform, -80, -60, (aq, "OnYesButtonClicked"));
		Btn("QuitNoButton", quit.transform, 80, -60, (aq, "OnNoButtonClicked"));
		rc.applicationQuitPanel = quit;

		// The finger sprite at (-480, -220) is handed to UIResultController.
		var finger = At(Sprite("Finger", r, "finger"), -480, -220);
		finger.gameObject.AddComponent<UIFinger>();
		rc.fingerSprite = finger.gameObject;

		// keyData now holds ten entries, in this order: cursor, virus, mission, statistics, gacha,
		// options, daily bonus, renlavio, credit, popup.
		keys.enabledPanelDataList = keyData;
	}
}
