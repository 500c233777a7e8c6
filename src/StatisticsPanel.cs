using UnityEngine;
using System.Collections.Generic;

public class StatisticsPanel : MonoBehaviour {
	
	public UILabel allTimeLabel;
	public UILabel todayLabel;
	
	public ScoreData todayScoreData;
	public ScoreData allTimeScoreData;
	
	public UISprite gameCenterSprite;

	public UIButton[] gameCenterButtons;

	
	void Awake()
	{
		
		todayScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("todayScoreData");
		allTimeScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData");
		
		string allTimeAccumScore = GameUtility.GetByte (allTimeScoreData.accumScore);
		string allTimeMaxScore = GameUtility.GetByte (allTimeScoreData.maxScore);
		
		string allTimeAccumKill = GameUtility.GetByte (allTimeScoreData.accumKill);
		string allTimeAccumBug = GameUtility.GetByte (allTimeScoreData.accumBug);
		
		string todayAccumScore = GameUtility.GetByte (todayScoreData.accumScore);
		string todayMaxScore = GameUtility.GetByte (todayScoreData.maxScore);
		
		string todayAccumKill = GameUtility.GetByte (todayScoreData.accumKill);
		string todayAccumBug = GameUtility.GetByte (todayScoreData.accumBug);
		
		allTimeLabel.text = allTimeAccumScore + "\n" + allTimeMaxScore + "\n" + allTimeAccumKill + "\n" + allTimeAccumBug;
		todayLabel.text = todayAccumScore + "\n" + todayMaxScore + "\n" + todayAccumKill + "\n" + todayAccumBug;

		for(int i = 0 ; i < gameCenterButtons.Length; i++)
		{
			//ios
			#if UNITY_IPHONE
			if(gameCenterButtons[i].name.Contains("google"))
				gameCenterButtons[i].gameObject.SetActive(false);
			else
				gameCenterButtons[i].gameObject.SetActive(true);

			#else
			if(gameCenterButtons[i].name.Contains("apple"))
				gameCenterButtons[i].gameObject.SetActive(false);
			else
				gameCenterButtons[i].gameObject.SetActive(true);

			#endif
		}
	}
	
	void OnEnable()
	{
		Dictionary<string,object> dict = new Dictionary<string,object>();
		
		dict.Add("name", this.name);
		dict.Add("gameObject", this.gameObject);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.StatisticsPanel_Enabled,dict);
	}
	
	void OnDisable()
	{
		if(SceneSingleton<NotificationCenter>.Instance != null)
		{
			Dictionary<string,object> dict = new Dictionary<string,object>();
			
			dict.Add("name", this.name);
			dict.Add("gameObject", this.gameObject);
			
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.StatisticsPanel_Disabled,dict);
		}
	}
}
