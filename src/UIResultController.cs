/*
 * Runs the main result scene. Awake subscribes to notification-center messages, loads four score
 * records from PlayerPrefs, makes sure two cursor entries exist in the user data and starts an
 * Escape-key polling loop. Start handles the per-visit checks and plays a camera pulse. After a
 * short delay it reposts pending mission rewards, and On_PublicPopupPanel_Button1_Clicked later
 * grants those rewards when the popup is confirmed. Share requests store their subject in a field
 * and start ProcessScreenshotCoroutine, which captures the screen at frame end and passes it to an
 * Android share intent with text chosen by share type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIResultController : SceneSingleton<UIResultController>
{

	/// <summary>
	/// Score records loaded in Awake from the PlayerPrefs keys of the same names. UIResultPanel
	/// reads scoreData, allTimeScoreData and todayScoreData through this singleton.
	/// </summary>
	public ScoreData scoreData;
	public ScoreData allTimeScoreData;
	public ScoreData todayScoreData;
	public ScoreData lastScoreData;

	public UIRoot uiRoot;

	public UIPanel blackScreenPanel;
	public UILabel resultLabel;
	public UIOptionPanel uiOptionPanel;
	public UIPanel renlavioPanel;
	public UIPanel creditPanel;
	public UIPublicPopupPanel publicPopupPanel;
	public GameObject collectionNew;
	public GameObject playerCollectionNew;
	public DailyBonusPanel dailyBonusPanel;
	public GameLoadingPanel gameLoadingPanel;
	public YTop10Panel ytop10Panel;

	public GameObject fingerSprite;

	public GameObject applicationQuitPanel;

	/// <summary>
	/// User data shared through DataLoader. Its new-name lists, reward dictionary, coin total and
	/// player entries are read and changed here.
	/// </summary>
	UserData userData;

	/// <summary>
	/// Set once the statistics update has been posted. Later statistics clicks only play the button
	/// sound.
	/// </summary>
	bool statistics;
	/// <summary>
	/// Open flags that are copied onto renlavioPanel and creditPanel whenever they change.
	/// </summary>
	bool renlavio;
	bool credit;

	/// <summary>
	/// Subjects of the latest collection or cursor share. The share handlers set them, and
	/// ProcessScreenshotCoroutine reads them after the frame ends.
	/// </summary>
	EnemyData collectionShareEnemyData;
	PlayerGoodsData playerGoodsDataForShare;

	void Awake()
	{
		var notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(On_CollectionPanel_ShareButton_Clicked, Message.CollectionPanel_ShareButton_Clicked);
		notificationCenter.AddObserver(On_PlayerCollectionPanel_ShareButton_Clicked, Message.PlayerCollectionPanel_ShareButton_Clicked);
		notificationCenter.AddObserver(On_UI_Window_Focused, Message.UI_Window_Focused);
		notificationCenter.AddObserver(On_UserData_Modified, Message.UserData_Modified);
		notificationCenter.AddObserver(On_GachaPanel_Gacha_NotEnough, Message.GachaPanel_Gacha_NotEnough);
		notificationCenter.AddObserver(On_PublicPopupPanel_Button1_Clicked, Message.PublicPopupPanel_Button1_Clicked);
		notificationCenter.AddObserver(On_LoadLevel_Default, Message.LoadLevel_Default);

		// Each record is read from the PlayerPrefs key that matches its field name.
		scoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("scoreData");
		allTimeScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData");
		todayScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("todayScoreData");
		lastScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("lastScoreData");

		// If the last game's record has a higher day count than the stored today record, it
		// replaces the today record. For example, scoreData.dayCount 12 against
		// todayScoreData.dayCount 11 makes todayScoreData become scoreData.
		if (scoreData.dayCount > todayScoreData.dayCount)
		{
			todayScoreData = scoreData;
		}

		uiRoot = FindObjectOfType<UIRoot>();
		// A static counter of result-scene loads that survives scene changes. Start uses it to
		// allow the review popup at 4 or more and the finger hint at 2 or fewer.
		GameUtility.resultSceneCount++;

		userData = SceneSingleton<DataLoader>.Instance.UserData;

		// Creates and selects the default cursor if it is missing, then saves at once.
		if (!userData.ContainsPlayer(UserData.DEFAULT_CURSOR_NAME))
		{
			var playerGoodsData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData.GetPlayerGoodsDataByName(UserData.DEFAULT_CURSOR_NAME);
			userData.CreatePlayerData(playerGoodsData);
			userData.SetSelectPlayerName(playerGoodsData.name);
			SceneSingleton<DataLoader>.Instance.SaveUserData();
		}

		// Adds the androboy entry the same way but does not select it, so the player's current
		// selection is kept.
		if (!userData.ContainsPlayer("androboy"))
		{
			var playerGoodsData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData.GetPlayerGoodsDataByName("androboy");
			userData.CreatePlayerData(playerGoodsData);
			SceneSingleton<DataLoader>.Instance.SaveUserData();
		}

		// The loop is started by name so that StopCoroutine with the same string can find it.
		// Stopping first leaves at most one polling loop per instance.
		StopCoroutine("AndroidBackButtonCoroutine");
		StartCoroutine("AndroidBackButtonCoroutine");

		// targetFrameRate is a global setting, so the 60 fps cap stays in force after this scene
		// unless another scene changes it.
		Application.targetFrameRate = 60;
	}

	void Start()
	{
		// The options panel starts hidden, so the first option click or toggle opens it.
		uiOptionPanel.Hide();

		// dailyBonusChecked is static, so the daily bonus panel appears on the first Start only.
		// Later result-scene loads skip it.
		if (!GameUtility.dailyBonusChecked)
		{
			dailyBonusPanel.gameObject.SetActive(true);
			GameUtility.dailyBonusChecked = true;
		}
		StartCoroutine(OpeningCoroutine());

		SceneSingleton<GoogleAnalytics>.Instance.LogScreen ("mainScene");

		// The review popup needs four things: at least four result-scene loads, reviewSeen still
		// 0, today's maxScore equal to its currentScore, and no nonzero "review" pref.
		if (GameUtility.resultSceneCount >= 4 && GameUtility.reviewSeen == 0 && todayScoreData.maxScore == todayScoreData.currentScore)
		{
			int reviewed = PlayerPrefs.GetInt("review", 0);
			if(reviewed == 0)
				publicPopupPanel.ShowPopup( "review1" );
		}
		
		if(fingerSprite != null)
		{
			// The hint shows on the first two result-scene loads while the "finger" pref is 0. On
			// the third load it is hidden and the pref becomes 1, so it never shows again.
			int finger = PlayerPrefs.GetInt("finger",0);
			if(GameUtility.resultSceneCount <= 2 && finger == 0)
			{
				fingerSprite.SetActive(true);
			}
			else
			{
				fingerSprite.SetActive(false);
				PlayerPrefs.SetInt("finger", 1);
			}
		}

		// Started by name like the other coroutines in this class. The 0.3 s delay lives inside
		// the coroutine.
		StartCoroutine ("DelayCheckMissionComplete");

		ResetNewTag();
	}

	/// <summary>
	/// Fills both ref outputs by putting the formatted score in place of ### in a fixed template.
	/// N0 groups digits by the current culture. For scores of 1024 or more, GameUtility.GetByte's
	/// text is appended in parentheses: 2048 gives "2,048 Bytes! (…)", while 512 gives "512
	/// Bytes!".
	/// </summary>
	void GetScoreShareText (ref string shareCaption, ref string finalText, long maxScore)
	{
		shareCaption = "Hey!! This is My Score!!";
		
		string templateText = "Scored ### #Cursor #indiegame iOS: http://bit.ly/CursoriOS Android: http://bit.ly/CursorAnd";
		string scoreText = string.Empty;
		
		if (maxScore >= 1024L)
		{
			scoreText = string.Format("{0:N0} Bytes! ({1})", maxScore, GameUtility.GetByte(maxScore));
		}
		else
		{
			scoreText = string.Format("{0:N0} Bytes!", maxScore);
		}
		
		finalText = templateText.Replace("###", scoreText);
	}

	/// <summary>
	/// Same template scheme, with the captured enemy's name in place of ###.
	/// </summary>
	void GetCollectionShareText (ref string shareCaption, ref string finalText, string virusName)
	{
		shareCaption = "Hey!! I captured virus!!";
		
		string templateText = "Caught ### #Cursor #indiegame iOS: http://bit.ly/CursoriOS Android: http://bit.ly/CursorAnd";
		
		finalText = templateText.Replace("###", virusName);
	}

	/// <summary>
	/// Same template scheme, with the cursor's name in place of ###.
	/// </summary>
	void GetPlayerCollectionShareText (ref string shareCaption, ref string finalText, string cursorName)
	{
		shareCaption = "Hey!! I gat this cursor!!";
		
		string templateText = "###! Let's catch Virus together! iOS: http://bit.ly/CursoriOS Android: http://bit.ly/CursorAnd";
		
		finalText = templateText.Replace("###", cursorName);
	}

	/// <summary>
	/// Each "new" marker is shown exactly when its list of unseen names is non-empty. This runs at
	/// Start and again on every UserData_Modified message.
	/// </summary>
	void ResetNewTag()
	{
		if(userData.newEnemyNameList.Count > 0 )
			collectionNew.SetActive(true);
		else
			collectionNew.SetActive(false);
		
		if(userData.newPlayerNameList.Count > 0 )
			playerCollectionNew.SetActive(true);
		else
			playerCollectionNew.SetActive(false);
	}

	/// <summary>
	/// Moves the object from origin to target in about 0.2 seconds. Each frame it steps along the
	/// unit direction at distance/0.2 per second. Once the accumulated distance passes the full
	/// distance, the object is snapped onto target to remove any overshoot. For example, 100 units
	/// at 60 fps move about 8.3 per frame and finish in roughly 12 frames.
	/// </summary>
	IEnumerator MoveCoroutine(object obj)
	{
		// Takes a single object so it can be started with StartCoroutine(string, object). The
		// argument must be a dictionary with "gameObject", "origin" and "target" entries.
		var dict = (Dictionary<string, object>) obj;
		var go = (GameObject) dict["gameObject"];
		var originPos = (Vector3) dict["origin"];
		var targetPos = (Vector3) dict["target"];
		var direction = targetPos - originPos;
		var distance = direction.magnitude;
		var accumDistance = 0f;
		direction = direction.normalized;

		go.transform.localPosition = originPos;

		while (true) {
			var deltaPos = direction * Time.deltaTime * distance / 0.2f;
			go.transform.localPosition += deltaPos;
			accumDistance += deltaPos.magnitude;
			if(accumDistance > distance)
				break;
			else
				yield return null;
		}

		go.transform.localPosition = targetPos; 
	}
			
	/// <summary>
	/// Pulses the UI camera. Its scale grows linearly at 0.2 per second from 1.0 to 1.02, which
	/// takes about 0.1 s. It then eases back: each frame removes deltaTime's fraction of the excess
	/// over 1.0, until the excess is under 0.001, which takes about three seconds.
	/// </summary>
	IEnumerator OpeningCoroutine()
	{
		var uiCamera = FindObjectOfType<UICamera> ();
		float size = 1.0f;
		while (size < 1.02f) {
			size += Time.deltaTime * 0.2f;
			uiCamera.transform.localScale = Vector3.one * size;
			yield return null;
		}
		
		// Clamps the overshoot left by the last growth step before shrinking starts.
		uiCamera.transform.localScale = Vector3.one * 1.02f; 
		
		while (size > 1.001f) {
			size -= (size - 1.0f) * Time.deltaTime;
			uiCamera.transform.localScale = Vector3.one * size;
			yield return null;
		}
		
		// Sets the scale to exactly 1, since the easing loop stops just above it.
		uiCamera.transform.localScale = Vector3.one; 
	}
	
	/// <summary>
	/// The type argument picks the share text: "score", "collection" or "player". Any other value
	/// leaves the caption and text empty.
	/// </summary>
	IEnumerator ProcessScreenshotCoroutine(object obj)
	{
		string type = (string) obj;

		// ReadPixels has to run after rendering finishes, so the capture waits for the end of the
		// frame.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		// Full-screen RGB24 texture without mipmaps. ReadPixels copies the whole screen into it at
		// offset 0,0.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		// Apply uploads the read pixels to the texture before it is handed to the share intent.
		tex.Apply();

		string shareCaption = string.Empty;
		string finalText = string.Empty;

		if(type == "score")
		{
			GetScoreShareText(ref shareCaption, ref finalText, allTimeScoreData.maxScore );
		}
		else if(type == "collection")
		{
			GetCollectionShareText( ref shareCaption, ref finalText, collectionShareEnemyData.name );
		}
		else if(type == "player")
		{
			GetPlayerCollectionShareText( ref shareCaption, ref finalText, playerGoodsDataForShare.name );
		}

		Debug.Log (finalText);
		Debug.Log(finalText);

		if (tex != null)
			AndroidSocialGate.StartShareIntent(shareCaption, finalText, tex, string.Empty);
		else
			AndroidSocialGate.StartShareIntent(shareCaption, finalText, string.Empty);
		
		// A new texture is created for every share and destroyed once the share call returns.
		Destroy(tex);
	}

	/// <summary>
	/// Waits 0.3 s, then posts one mission-complete notification for each pending reward entry.
	/// Each notification carries the mission definition, looked up by the entry's name, together
	/// with the entry itself.
	/// </summary>
	IEnumerator DelayCheckMissionComplete()
	{
		yield return new WaitForSeconds(0.3f);

		if(userData.rewardDict.Count > 0 )
		{
			foreach (var kv in userData.rewardDict) {
				var playerMissionData = kv.Value;
				var missionData = SceneSingleton<DataLoader>.Instance.MissionDataDict[playerMissionData.name];
	
				var dict = new Dictionary<string, object>();
				dict.Add("missionData", missionData);
				dict.Add("playerMissionData", playerMissionData);
				SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UIResultcontroller_MissionComplete, dict);
			}
		}
	}

	/// <summary>
	/// Each Escape release closes only the topmost layer, in this order: daily bonus, popup,
	/// options, renlavio panel, ytop10 panel. If none of those is open, it toggles the quit panel.
	/// GetKeyUp fires once per release, so one press never closes two layers.
	/// </summary>
	IEnumerator AndroidBackButtonCoroutine()
	{
		// Polls once per frame for as long as this object lives.
		while (true) {
			if( Input.GetKeyUp(KeyCode.Escape) )
			{
				if( dailyBonusPanel.gameObject.activeSelf )
				{
					dailyBonusPanel.OnOkayButtonClicked();
				}
				else if( publicPopupPanel.isShow )
				{
					publicPopupPanel.OnButton1Clicked();
				}
				else if( uiOptionPanel.isShow )
				{
					OnOptionButtonClicked_Tray();
				}
				else if( renlavioPanel.gameObject.activeSelf )
				{
					OnRenlavioButtonClicked();
				}
				else if( ytop10Panel.gameObject.activeSelf )
				{
					ytop10Panel.OnCancelLabelButtonClicked();
				}
				else if( applicationQuitPanel != null )
				{
					if(applicationQuitPanel.activeSelf)
						applicationQuitPanel.SetActive(false);
					else
						applicationQuitPanel.SetActive(true);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Regaining window focus closes both the renlavio panel and the credit panel.
	/// </summary>
	void On_UI_Window_Focused(Notification notification)
	{
		renlavio = false;
		credit = false;
		renlavioPanel.gameObject.SetActive(renlavio);
		creditPanel.gameObject.SetActive(credit);
	}

	void On_CollectionPanel_ShareButton_Clicked(Notification notification)
	{
		var collectionItem = (CollectionItem) notification.userInfo["collectionItem"];
		var enemyData = (EnemyData) notification.userInfo["enemyData"];
		// Stored before the coroutine starts, because the share text is built a frame later from
		// this field.
		collectionShareEnemyData = enemyData;

		// The analytics label is the enemy name in lower case with spaces removed.
		string cleanText = GameUtility.ToLowerCaseAndRemoveSpace(enemyData.name);
		
		SceneSingleton<GoogleAnalytics>.Instance.LogEvent("collection", "share", cleanText, 1L);
		
		StartCoroutine("ProcessScreenshotCoroutine", "collection");
	}

	void On_PlayerCollectionPanel_ShareButton_Clicked(Notification notification)
	{
		var playerGoodsData = (PlayerGoodsData) notification.userInfo["playerGoodsData"];
		// Stored for ProcessScreenshotCoroutine, as with the collection share.
		playerGoodsDataForShare = playerGoodsData;
		
		SceneSingleton<GoogleAnalytics>.Instance.LogEvent("character", "share", playerGoodsData.name, 1L);
		
		StartCoroutine("ProcessScreenshotCoroutine", "player");
	}

	void On_UserData_Modified(Notification notification)
	{
		ResetNewTag();
	}

	void On_GachaPanel_Gacha_NotEnough(Notification notification)
	{
		publicPopupPanel.ShowPopup( "not_enough_coin" );
	}

	/// <summary>
	/// Applies a mission reward when the confirmed popup's dictionary holds "missionData". The
	/// reward is split on ':' into a kind and a value. "coin:50" adds 50 coins, saves, and posts
	/// UserData_Modified with increaseCoin 50. "cursor:name" creates that cursor if it is not owned
	/// and posts NewCharacter_Unlocked. Other kinds do nothing.
	/// </summary>
	void On_PublicPopupPanel_Button1_Clicked(Notification notification)
	{
		Debug.Log("On_PublicPopupPanel_Button1_Clicked");
		var dict = (Dictionary<string, object>) notification.userInfo["popupDict"];
		Debug.Log(dict);
		if(dict.ContainsKey("missionData"))
		{
			var missionData = (MissionData) dict["missionData"];
			string[] rewardParts = missionData.reward.Split(':');

			if(rewardParts[0] == "coin")
			{
				// int.Parse throws FormatException if the value is not an integer. A reward with
				// no colon fails earlier, at index 1.
				int value = int.Parse(rewardParts[1]);
				userData.coin += value;

				// Analytics is skipped when the scene has no GoogleAnalytics instance.
				if(SceneSingleton<GoogleAnalytics>.Instance != null)
					SceneSingleton<GoogleAnalytics>.Instance.LogEvent( "coin", "get", "mission", value );

				var newDict = new Dictionary<string, object>();
				newDict.Add("increaseCoin", value);

				SceneSingleton<DataLoader>.Instance.SaveUserData();
				SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UserData_Modified, newDict);
			}
			else if(rewardParts[0] == "cursor")
			{
				var playerName = rewardParts[1];
				// A cursor the player already owns only logs a warning, so it is never created
				// twice.
				if(!userData.ContainsPlayer(playerName))
				{
					var playerGoodsData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData[ playerName ];
					if(playerGoodsData == null)
						Debug.LogError("userData has no : " + playerName );

					userData.CreatePlayerData(playerGoodsData);

					var newDict = new Dictionary<string, object>();
					newDict.Add("playerGoodsData", playerGoodsData);

					SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.NewCharacter_Unlocked, newDict);
				}
				else
					Debug.LogWarning("UserData exist cursur: " + playerName);
			}
		}
	}

	/// <summary>
	/// With no loading panel assigned, it adds one to the "fingerCount" pref, logs a game start and
	/// loads a scene. The tutorial scene loads while "tutorialComplete" is 0, and "Default" loads
	/// once it is nonzero. With a panel assigned, it only activates that panel.
	/// </summary>
	void On_LoadLevel_Default(Notification notification)
	{
		if(gameLoadingPanel == null)
		{
			// Tutorial
			var tutorialComplete =  PlayerPrefs.GetInt("tutorialComplete",0);
			
			var fingerCount = PlayerPrefs.GetInt("fingerCount",0);
			fingerCount++;
			PlayerPrefs.SetInt("fingerCount", fingerCount);
			
			if(tutorialComplete == 0)
				Application.LoadLevel("Default Tutorial");
			else
				Application.LoadLevel("Default");

			SceneSingleton<GoogleAnalytics>.Instance.LogEvent( "game", "count", "start", 1L );
		}
		else
		{
			gameLoadingPanel.gameObject.SetActive(true);
		}
	}

	public void OnStartButtonClicked()
	{
	}

	public void OnRankingButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		// Plays the button sound, then opens the leaderboard through SocialPlatformManager.
		SceneSingleton<SocialPlatformManager>.Instance.ShowLeaderboardUI();
	}

	public void OnAchievementButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		SceneSingleton<SocialPlatformManager>.Instance.ShowAchievementsUI();
	}
	
	/// <summary>
	/// Both share buttons share the all-time best score. They differ only in their analytics label.
	/// </summary>
	public void OnShareButtonClicked()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogEvent( "sns", "share", "gamescore", 1L );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		StartCoroutine("ProcessScreenshotCoroutine", "score");
	}

	public void OnShareButtonClicked_Statistics()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogEvent( "sns", "share", "statistics", 1L );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		StartCoroutine("ProcessScreenshotCoroutine", "score");
	}

	/// <summary>
	/// Toggles the options panel. OnOptionButtonClicked_Tray works the same way, differing only in
	/// the logged source, and is also the path taken by Escape.
	/// </summary>
	public void OnOptionButtonClicked()
	{
		if( !uiOptionPanel.isShow )
		{
			uiOptionPanel.Show();
		}
		else
		{
			uiOptionPanel.Hide();
		}
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		SceneSingleton<GoogleAnalytics>.Instance.LogOptionEvent( "icon" );
	}
	
	public void OnOptionButtonClicked_Tray()
	{
		if( !uiOptionPanel.isShow )
		{
			uiOptionPanel.Show();
		}
		else
		{
			uiOptionPanel.Hide();
		}
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		SceneSingleton<GoogleAnalytics>.Instance.LogOptionEvent( "tray" );
	}

	public void OnOptionCloseButtonClicked()
	{
		uiOptionPanel.Hide();
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
	}

	/// <summary>
	/// The statistics update is posted on the first click per scene load only, so UIResultPanel
	/// builds and scrolls to its statistics block just once.
	/// </summary>
	public void OnStatisticsButtonClicked()
	{
		if(!statistics)
		{
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UIResultController_Statistics_Updated);
			statistics = true;

			SceneSingleton<GoogleAnalytics>.Instance.LogStatisticsClickEvent();
		}
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
	}

	/// <summary>
	/// This toggles the renlavio panel. Closing it also closes the credit panel.
	/// </summary>
	public void OnRenlavioButtonClicked()
	{
		if(!renlavio)
		{
			renlavio = true;
		}
		else
		{
			credit = false;
			renlavio = false;
			creditPanel.gameObject.SetActive(credit);
		}

		// Logged on both opening and closing.
		SceneSingleton<GoogleAnalytics>.Instance.LogRenlavioEvent( "renlavio" );
		renlavioPanel.gameObject.SetActive(renlavio);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
	}

	/// <summary>
	/// Each link button below logs its own label, plays the sound and passes its url to
	/// Application.OpenURL.
	/// </summary>
	public void OnWickedSnowWhiteButtonClicked()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogRenlavioEvent( "wsw" );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.pribezo.snowwhite";
		
		Application.OpenURL(url);
	}

	public void OnFlyAngleButtonClicked()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogRenlavioEvent( "flyangle" );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=com.pribezo.flyangle";

		Application.OpenURL(url);
	}


	public void OnPantyStrikerButtonClicked()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogRenlavioEvent( "panty" );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		string url = string.Empty;
		
		Application.OpenURL(url);
	}

	public void OnArenaCalculatorButtonClicked()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogRenlavioEvent( "arena" );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		string url = string.Empty;

		Application.OpenURL(url);
	}

	/// <summary>
	/// Opens the ytop10 panel only while the "YTop10" pref is 0 and the panel is assigned.
	/// </summary>
	public void OnYTop10CodeButtonClicked()
	{
		var coupon = PlayerPrefs.GetInt("YTop10", 0);
		if( coupon == 0 && ytop10Panel != null )
		{
			ytop10Panel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The credit panel closes when the renlavio panel is closed by its button or by Escape, or
	/// when the window regains focus.
	/// </summary>
	public void OnCreditButtonClicked()
	{
		SceneSingleton<GoogleAnalytics>.Instance.LogRenlavioEvent( "credit" );
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		
		credit = true;
		creditPanel.gameObject.SetActive(credit);
	}

}
