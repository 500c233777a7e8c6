/*
 * Keeps one run's score, combo multiplier, counts and coins by handling game notifications
 * registered in Awake, where the tuning values are also read from a JSON text resource. Gameplay
 * events add a balance value times multifly, and player damage drops multifly back to 1.
 * Game-ready zeroes the run's counters. Declining to continue writes the run into the saved last,
 * today and all-time records and reports the score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreManager : SceneSingleton<ScoreManager> {
	
	public ScoreData scoreData;
	public ScoreData allTimeScoreData;
	public ScoreData lastScoreData;
	public ScoreData todayScoreData;
	
	public long score;
	
	public int combo;
	public int wormCount;
	public int errorCount;
	public int bugCount;
	
	public int maxCombo;
	
	public int multifly = 1;
	
	//bit -> mega -> giga-> tera -> peta -> exa(SD? GB)
	public int[] scoreBytes = new int[7];


	public int realCoin;
	public int displayCoin;

	public int b, kb, mb, gb, tb, pb, eb;

	public ScoreBalanceData balanceData;

	
	// Use this for initialization
	void Awake () {

		NotificationCenter defaultCenter = SceneSingleton<NotificationCenter>.Instance;
		defaultCenter.AddObserver(On_GameManager_GameReady, Message.GameManager_GameReady);
		
		defaultCenter.AddObserver(On_RocketBot_Damaged, Message.RocketBot_Damaged);
		
		defaultCenter.AddObserver(On_RocketBot_Captured, Message.RocketBot_Captured);
		defaultCenter.AddObserver(On_RocketPlayer_Damaged, Message.RocketPlayer_Damaged);
		defaultCenter.AddObserver(On_RocketPlayer_Damaged, Message.RocketPlayer_ReachBottom);
		
		defaultCenter.AddObserver(On_ContinuePanel_No_Clicked, Message.ContinuePanel_No_Clicked);
		
		defaultCenter.AddObserver(On_RocketPlayer_Supported, Message.Support_RocketPlayer_Enter);
		defaultCenter.AddObserver(On_Obstacle_Player_Enter, Message.Obstacle_Player_Enter);
		
		defaultCenter.AddObserver(On_CoinEffect_RocketPlayer_Enter, Message.CoinEffect_RocketPalyer_Enter);
		defaultCenter.AddObserver(On_OpeningPanel_Count_Start, Message.OpeningPanel_Count_End);
		
		
		TextAsset asset = (TextAsset)Resources.Load("Balance/ScoreBalanceData");
		string jsonString = asset.text;
		
		balanceData = RenlavioJSON.Json.Deserialize<ScoreBalanceData>(jsonString);
	}
	
	
	/// <summary>
	/// Adds to the running total and also to scoreBytes, a base-1024 counter: a slot reaching 1024
	/// carries its quotient into the next slot and keeps the remainder, and the walk stops at the
	/// first zero slot. For example, slot 0 at 1000 plus 128 gives 1128, so slot 1 gains 1 and slot
	/// 0 becomes 104.
	/// </summary>
	public void AddScore(long score)
	{
		this.score += score;
		scoreBytes[0] += (int)score;
		
		for(int i = 0 ; i < scoreBytes.Length; i++)
		{
			if(scoreBytes[i] == 0)
				break;

			if(scoreBytes[i]>=1024)
			{
				scoreBytes[i+1] += scoreBytes[i]/1024;
				scoreBytes[i] = scoreBytes[i]%1024;
			}
		}
	}
	
	void Combo()
	{
		SecureProxyBridge.SecureMethod02(new object[]{this});
		Dictionary<string,object> dict = new Dictionary<string, object>();
		dict.Add("combo",combo);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ScoreManager_ComboUp,dict);
	}
	
	
	/// <summary>
	/// An obstacle contact scores errorScore times multifly, 32 under the constructor defaults at
	/// multifly 1, and counts one error.
	/// </summary>
	public void On_Obstacle_Player_Enter(Notification notification)
	{
		AddScore(balanceData.errorScore*multifly);
		errorCount++;
	}
	public void On_RocketPlayer_Supported(Notification notification)
	{
		AddScore(balanceData.bugScore*multifly);
		
		bugCount++;
	}
	public void On_RocketBot_Damaged(Notification notification)
	{
		RocketBot rocketBot = (RocketBot)notification.userInfo["rocketBot"];
		EnemyData data = (EnemyData)notification.userInfo["enemyData"];
		
		SecureProxyBridge.SecureMethod03(new object[]{this, data.coin1});
		
		Combo();
		
		
	}
	
	public void On_RocketBot_Captured(Notification notification)
	{
		RocketBot rocketBot = (RocketBot)notification.userInfo["rocketBot"];
		EnemyData data = (EnemyData)notification.userInfo["enemyData"];
		
		wormCount++;
		realCoin += data.coin2;
		AddScore(balanceData.wormScore*multifly);
		
		Combo();
		
		
	}
	
	
	/// <summary>
	/// Handles both damage and reaching the bottom. ComboDown is posted only when the multiplier
	/// was not already 1, so repeated hits at the base level stay silent.
	/// </summary>
	public void On_RocketPlayer_Damaged(Notification notification)
	{
		combo = 0;
		int beforeMultifly = multifly;
		multifly = 1;
		if(beforeMultifly!=multifly)
		{
			Dictionary<string,object> dict = new Dictionary<string, object>();
			dict.Add("combo",combo);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ScoreManager_ComboDown,dict);
		}
	}
	
	
	
	
	void On_GameManager_GameReady(Notification notification)
	{
		score = 0;
		combo = 0;
		wormCount = 0;
		multifly = 1;
		maxCombo = 0;
		displayCoin = 0;
	}
	
	/// <summary>
	/// On_s the ContinuePanel_ no_ clicked.
	/// 게임이 종료됨
	/// 스코어를 저장함
	/// </summary>
	/// <param name="notification">Notification.</param>
	void On_ContinuePanel_No_Clicked(Notification notification)
	{
		ScoreData resultScoreData = new ScoreData ();
		
		
		
		
		UserData userData = SceneSingleton<DataLoader>.Instance.UserData;
		
		SecureProxyBridge.SecureMethod04(new object[]{userData, realCoin});
		
		// The int cast cuts the bonus toward zero: 10 displayed coins at a bonus value of 0.5 give
		// 5, and 3 give 1.
		int bonusCoin = (int)(displayCoin * GameUtility.dailyBonusValue);
		
		userData.coin += bonusCoin;
		
		
		if (SceneSingleton<GoogleAnalytics>.Instance != null) {
			SceneSingleton<GoogleAnalytics>.Instance.LogEvent ("coin", "get", "dailybonus", bonusCoin);
		}
		
		// realCoin itself is not raised by the bonus; the bonus only enters the coin figure
		// recorded for this run.
		int realReaultCoin = realCoin + bonusCoin;
		
		
		
		
		
		
		
		resultScoreData.SetData (score, maxCombo, wormCount, realReaultCoin,bugCount);
		allTimeScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData");
		todayScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("todayScoreData");
		// The previous run's record is read from the scoreData key before this run overwrites that
		// key, and it is saved again under lastScoreData below.
		lastScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("scoreData");
		
		int currentDayCount = GameUtility.DayCount;
		
		// On a new day the old daily record is dropped before merging, so the day's totals restart.
		if(todayScoreData.dayCount < currentDayCount)
		{
			
			todayScoreData = new ScoreData();
		}
		
		// Both records take this run's values through SetData, and all three are stamped with the
		// current day so a later run can tell whether the daily record is stale.
		allTimeScoreData.SetData(score,maxCombo,wormCount,realReaultCoin,bugCount);
		todayScoreData.SetData(score,maxCombo,wormCount,realReaultCoin,bugCount);
		
		resultScoreData.dayCount = currentDayCount;
		todayScoreData.dayCount = currentDayCount;
		allTimeScoreData.dayCount = currentDayCount;
		
		GameUtility.SaveToPlayerPrefs (resultScoreData, "scoreData");
		GameUtility.SaveToPlayerPrefs (allTimeScoreData, "allTimeScoreData");
		GameUtility.SaveToPlayerPrefs (todayScoreData, "todayScoreData");
		GameUtility.SaveToPlayerPrefs (lastScoreData, "lastScoreData");

		//ReportScore
		if(SceneSingleton<SocialPlatformManager>.Instance != null)
		{
			SceneSingleton<SocialPlatformManager>.Instance.ReportScore(score);
		}
		
	}
	
	
	void On_CoinEffect_RocketPlayer_Enter(Notification notification)
	{
		displayCoin++;
	}
	
	void On_OpeningPanel_Count_Start(Notification notification)
	{
		StartCoroutine (ComboCoroutine());
	}

	/// <summary>
	/// Runs only in the scene named Default: after half a second it calls Combo five times, posting
	/// five combo-up notifications.
	/// </summary>
	IEnumerator ComboCoroutine()
	{
		if(Application.loadedLevelName == "Default")
		{
			yield return new WaitForSeconds(0.5f);
			Combo();
			Combo();
			Combo();
			Combo();
			Combo();
		}
	}
}
