/*
 * Controls one game scene through notifications. Awake clears the object pool and subscribes
 * handlers. Start sets Ready, posts GameReady and LevelSet_Build, each with RandomLevelSetData,
 * starts the music and begins the play-time logger. The state becomes Play when the opening count
 * ends and WaitContinue when the player reaches the bottom. From the continue panel, "yes" posts
 * the continue start and calls player.SetContinue, while "no" ends the game: it logs results,
 * saves user data and loads the Error scene 2 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SceneSingleton<GameManager>
{
	public enum GameState { Ready, EnemyFly, Play, Fly, End, WaitContinue, Result }

	public RocketBot bot;
	public RocketPlayer player;
	public GameState state;

    public float accumTime;
	
	void Awake()
	{
        GameObjectPool.Clear();
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(OnPlayer_ReachBottom, Message.RocketPlayer_ReachBottom);
		notificationCenter.AddObserver(BotCaptured, Message.RocketBot_Captured);
		notificationCenter.AddObserver(On_ErrorPanel_Continue_Clicked, Message.ErrorPanel_Continue_Clicked);
		notificationCenter.AddObserver(On_ContinuePanel_No_Clicked, Message.ContinuePanel_No_Clicked);
		notificationCenter.AddObserver(On_ContinuePanel_Yes_Clicked, Message.ContinuePanel_Yes_Clicked);
        notificationCenter.AddObserver(On_Opening_Start, Message.OpeningPanel_Count_Start);
        notificationCenter.AddObserver(On_Opening_End, Message.OpeningPanel_Count_End);
	}

	void Start()
	{
		accumTime = 0f;
		state = GameState.Ready;
		Dictionary<string, object> dict = null;

		dict = new Dictionary<string, object>();
		dict.Add("levelSetData", SceneSingleton<DataLoader>.Instance.RandomLevelSetData);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GameManager_GameReady, dict);

		dict = new Dictionary<string, object>();
		dict.Add("levelSetData", SceneSingleton<DataLoader>.Instance.RandomLevelSetData);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LevelSet_Build, dict);

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Bgm_Play);

		System.Func<IEnumerator> temp = PlayTimeLogCoroutine;
		StartCoroutine(temp.Method.Name);

		if (SceneSingleton<GoogleAnalytics>.Instance != null)
		{
			UserData userData = SceneSingleton<DataLoader>.Instance.UserData;
			GoogleAnalytics ga = SceneSingleton<GoogleAnalytics>.Instance;

			ga.LogEvent("character", "play", userData.lastSelectPlayer, 1);
		}
    }

    void LoadErrorScene()
    {
        Application.LoadLevel("Error");
    }

	void OnPlayer_ReachBottom(Notification notification)
	{
		state = GameState.WaitContinue;
	}

	/// <summary>
	/// Results are logged only when an analytics instance exists, but user data is saved and the
	/// scene change scheduled either way.
	/// </summary>
	public void GameEnd(Notification notification)
	{
		state = GameState.End;
        accumTime = 0f;

		ScoreManager sm = SceneSingleton<ScoreManager>.Instance;
		
		if (SceneSingleton<GoogleAnalytics>.Instance != null)
		{
			GoogleAnalytics ga = SceneSingleton<GoogleAnalytics>.Instance;
			ga.LogScoreEvent(sm.score);
			ga.LogCatchEvent(sm.wormCount, sm.bugCount, sm.errorCount);
			ga.LogMaxComboEvent(sm.maxCombo);
			ga.LogEvent("coin", "get", "gameplay", sm.realCoin);
		}

		SceneSingleton<DataLoader>.Instance.SaveUserData();
        // Invoke needs a method name, taken here from a delegate, and waits 2 seconds before
        // loading.
        Invoke(new System.Action(LoadErrorScene).Method.Name, 2f);
	}

	public void BotCaptured(Notification notificatoin)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("player", player);
		dict.Add("velocity", new Vector3(1000f, 1000f));
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.BotFly, dict, 300f);
	}

	public void On_ErrorPanel_Continue_Clicked(Notification notification)
	{
	}

	public void On_ContinuePanel_No_Clicked(Notification notification)
	{
        GameEnd(notification);
	}

	public void On_ContinuePanel_Yes_Clicked(Notification notification)
	{
		System.Func<IEnumerator> func = ContinueCoroutine;
		StartCoroutine(func.Method.Name);
	}

    void On_Opening_Start(Notification notification)
    {
        state = GameState.Ready;
    }

    void On_Opening_End(Notification notification)
    {
        state = GameState.Play;
    }

	/// <summary>
	/// The first log comes 65 s after Start, then one every 60 s labelled "1min", "2min" and so on.
	/// The count advances only when analytics exists.
	/// </summary>
	IEnumerator PlayTimeLogCoroutine()
	{
		int count = 1;
		yield return new WaitForSeconds(5);

		while (true)
		{
			yield return new WaitForSeconds(60);

			// Unity's bool conversion treats a destroyed object as false.
			if (SceneSingleton<GoogleAnalytics>.Instance)
			{
				SceneSingleton<GoogleAnalytics>.Instance.LogTimeEvent(count);
				count++;
			}
		}
	}

	IEnumerator ContinueCoroutine()
	{		
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GameManager_Continue_Start);
		player.SetContinue();

		yield break;
	}

    public void RestartButtonClicked()
    {
        Application.LoadLevel("Default");
    }
}
