/*
 * Counts mission progress from gameplay notifications. Awake registers handlers, takes the
 * missions and user record from DataLoader, groups missions by verb, and zeroes unrewarded
 * per-game counts. Each handler turns an event into a subject, object and verb, with the subject
 * being "cursor:" plus the last selected player. CheckMissionInDict then bumps every matching
 * mission in that verb's group; a newly completed one is queued in userData.rewardDict, saved and
 * logged. Clicking the first button of a reward popup marks that reward received and removes it
 * from the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour
{
	public MissionDataList missionDataList;
	public UserData userData;

	//key : mission name, value : mission data
	Dictionary<string, MissionData> missionDataDict;
	//key : mission.verb, value { key : mission name }
	Dictionary<string, Dictionary<string,MissionData>> missionCategoryDict = new Dictionary<string, Dictionary<string, MissionData>>();
	
	void Awake()
	{
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(On_RocketBot_Captured, Message.RocketBot_Captured);
		notificationCenter.AddObserver(On_Support_RocketPlayer_Enter, Message.Support_RocketPlayer_Enter);
		notificationCenter.AddObserver(On_CoinEffect_RocketPlayer_Enter, Message.CoinEffect_RocketPalyer_Enter);
		notificationCenter.AddObserver(On_Obstacle_RocketPlayer_Enter, Message.Obstacle_Player_Enter);
		notificationCenter.AddObserver(On_Opening_Animation_End, Message.Opening_Animation_End);
		notificationCenter.AddObserver(On_PublicPopupPanel_Button1_Clicked, Message.PublicPopupPanel_Button1_Clicked);
		
		// DataLoader must have loaded these already, because the category loop reads them at once.
		missionDataList = SceneSingleton<DataLoader>.Instance.MissionDataList;
		missionDataDict = SceneSingleton<DataLoader>.Instance.MissionDataDict;
		userData = SceneSingleton<DataLoader>.Instance.UserData;

		// Mission Category를 만든다.
		for(int i = 0;i < missionDataList.Count; ++i)
		{
			MissionData missionData = missionDataList[i];
			// Mission names must be unique within a verb, since Dictionary.Add throws
			// ArgumentException on a duplicate.
			if(missionCategoryDict.ContainsKey(missionData.verb))
			{
				Dictionary<string,MissionData> dict = missionCategoryDict[missionData.verb];
				dict.Add(missionData.name,missionData);
			}
			else
			{
				Dictionary<string,MissionData> dict = new Dictionary<string, MissionData>();
				dict.Add(missionData.name,missionData);
				missionCategoryDict.Add(missionData.verb, dict);
			}
			
			// invidivial mission
			if( missionData.verbOpt == "ingame" || missionData.verbOpt == "ongame" || missionData.verbOpt == "onegame" )
			{
				// Only currentCount is reset; progress keeps its old value until the next
				// IncreaseCount recomputes it, and MissionItem zeroes it for display.
				if( userData.playerMissionDataDict.ContainsKey(missionData.name) )
				{
					PlayerMissionData playerMissionData = userData.playerMissionDataDict[missionData.name];
					if( !playerMissionData.rewardEnabled )
						playerMissionData.currentCount = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the same matching and reward steps as CheckMissionInDict, without the achievement
	/// report, but over every mission; the handlers here call CheckMissionInDict instead.
	/// </summary>
	void CheckMission(string sub, string obj, string verb)
	{
		for(int i = 0;i < missionDataList.Count; ++i)
		{
			MissionData missionData = missionDataList.missionDataList[i];
			bool sCheck = CheckSubject(missionData,sub);
			bool oCheck = CheckObject(missionData,obj);
			bool vCheck = CheckVerb(missionData,verb);

			if(sCheck && oCheck && vCheck)
			{
				PlayerMissionData playerMissionData;
				//최초 진행!
				if(!userData.playerMissionDataDict.ContainsKey(missionData.name))
				{
					playerMissionData = new PlayerMissionData(missionData);
					userData.playerMissionDataDict.Add(playerMissionData.name, playerMissionData);
				}
				else
				{
					playerMissionData = userData.playerMissionDataDict[missionData.name];
				}
				// IncreaseCount caps at maxCount, so events after completion keep progress at 1.
				playerMissionData.IncreaseCount(1);

				// rewardEnabled stays true once set, so the receiveReward and rewardDict checks
				// stop a mission from being queued, saved and logged again.
				if(playerMissionData.rewardEnabled && !playerMissionData.receiveReward && !userData.rewardDict.ContainsKey(playerMissionData.name))
				{
					userData.rewardDict.Add(playerMissionData.name, playerMissionData);
					SceneSingleton<DataLoader>.Instance.SaveUserData();
					
					//google Analytics
					if(SceneSingleton<GoogleAnalytics>.Instance != null)
					{
						SceneSingleton<GoogleAnalytics>.Instance.LogEvent("mission", "complete", playerMissionData.name, 1);
					}
				}
			}
		}
	}
	
	void CheckMissionInDict(string sub, string obj, string verb)
	{
		// If no mission uses a verb, each event with that verb logs a warning and returns; for
		// example, every obstacle hit does so when no mission has "hit".
		if(!missionCategoryDict.ContainsKey(verb))
		{
			Debug.LogWarning(string.Format("missionCategoryDict.ContainsKey ({0}) == false",verb));
			return ;
		}
		
		Dictionary<string,MissionData> dict = missionCategoryDict[verb];
		// The group is keyed by verb, so CheckVerb always passes here and only subject and object
		// filter.
		foreach(MissionData missionData in dict.Values)
		{
			bool sCheck = CheckSubject(missionData,sub);
			bool oCheck = CheckObject(missionData,obj);
			bool vCheck = CheckVerb(missionData,verb);
			
			if(sCheck && oCheck && vCheck)
			{
				PlayerMissionData playerMissionData;
				//최초 진행!
				if(!userData.playerMissionDataDict.ContainsKey(missionData.name))
				{
					playerMissionData = new PlayerMissionData(missionData);
					userData.playerMissionDataDict.Add(playerMissionData.name, playerMissionData);
				}
				else
				{
					playerMissionData = userData.playerMissionDataDict[missionData.name];
				}
				
				playerMissionData.IncreaseCount(1);
				
				if(playerMissionData.rewardEnabled && !playerMissionData.receiveReward && !userData.rewardDict.ContainsKey(playerMissionData.name))
				{
					userData.rewardDict.Add(playerMissionData.name, playerMissionData);
					SceneSingleton<DataLoader>.Instance.SaveUserData();

					//google Analytics
					if(SceneSingleton<GoogleAnalytics>.Instance != null)
					{
						SceneSingleton<GoogleAnalytics>.Instance.LogEvent("mission", "complete", playerMissionData.name, 1);
					}
					
					if( !string.IsNullOrEmpty(missionData.achievement_and) )
					{
						SceneSingleton<SocialPlatformManager>.Instance.ReportAchievements(missionData.achievement_and, 1.0f);
					}
				}
			}			
		}		
	}
	
	/// <summary>
	/// Matches when the mission subject is empty or equal to the event's, or when the mission says
	/// "cursor:all" and the event subject contains "cursor:".
	/// </summary>
	bool CheckSubject(MissionData missionData, string sub)
	{
		if( string.IsNullOrEmpty(missionData.sub) || missionData.sub == sub )
		{
			return true;
		}
		
		if( CheckConditionTypeAll("cursor:",missionData.sub, sub) )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Matches when the mission object is empty or equal to the event's, or is the wildcard
	/// "enemy:all" or "cursor:all" and the event object contains that prefix.
	/// </summary>
	bool CheckObject(MissionData missionData, string obj)
	{
		if( string.IsNullOrEmpty(missionData.obj) || missionData.obj == obj )
		{
			return true;
		}
		
		if( CheckConditionTypeAll("enemy:",missionData.obj, obj) )
		{
			return true;
		}
		
		if( CheckConditionTypeAll("cursor:",missionData.obj, obj) )
		{
			return true;
		}
		
		return false;
	}
	
	bool CheckVerb(MissionData missionData, string verb)
	{
		if( missionData.verb == verb )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Matches when the event value contains the prefix (anywhere, not only at the start) and the
	/// mission value is the prefix plus "all".
	/// </summary>
	bool CheckConditionTypeAll(string condition, string mSub, string sub)
	{
		string conditionAll = condition+"all";
		if( sub.Contains(condition) && mSub == conditionAll )
		{
			return true;
		}
		
		return false;
	}
	
	void On_RocketBot_Captured(Notification notification)
	{
		EnemyData enemyData = (EnemyData)notification.userInfo["enemyData"];
		
		// The subject comes from the last selected player, not from the notification.
		string subject = userData.lastSelectPlayer;
		string sub = "cursor:"+subject;

		string obj = "enemy:"+enemyData.name;
		string verb = "capture";
		
		CheckMissionInDict(sub,obj, verb);
	}
	
	void On_Support_RocketPlayer_Enter(Notification notification)
	{
		Support support = (Support)notification.userInfo["support"];
		
		string subject = userData.lastSelectPlayer;
		string sub = "cursor:"+subject;
		
		string obj = "bug";
		string verb = "collect";

		CheckMissionInDict(sub,obj, verb);
	}
	
	void On_CoinEffect_RocketPlayer_Enter(Notification notification)
	{
		string subject = userData.lastSelectPlayer;
		string sub = "cursor:"+subject;
		
		string obj = "coin";
		string verb = "collect";
		
		CheckMissionInDict(sub,obj, verb);
	}
	
	void On_Obstacle_RocketPlayer_Enter(Notification noitification)
	{
		string subject = userData.lastSelectPlayer;
		string sub = "cursor:"+subject;
		
		string obj = "obstacle";
		string verb = "hit";
		
		CheckMissionInDict(sub,obj, verb);
	}
	
	void On_Opening_Animation_End(Notification notification)
	{
		string subject = userData.lastSelectPlayer;
		// With an empty subject, only "play" missions whose sub is empty can match, since the
		// player goes into the object instead.
		string sub = "";
		
		string obj = "cursor:"+subject;
		string verb = "play";
		
		CheckMissionInDict(sub,obj, verb);
	}
	
	void On_PublicPopupPanel_Button1_Clicked(Notification notification)
	{
		// Expects userInfo key "popupDict" holding a Dictionary<string,object>; popups without
		// "playerMissionData" are ignored.
		Dictionary<string,object> popupDict = (Dictionary<string,object>)notification.userInfo["popupDict"];
		if( popupDict.ContainsKey("playerMissionData") )
		{
			PlayerMissionData playerMissionData = (PlayerMissionData)popupDict["playerMissionData"];
			// Only rewards still queued are granted, so a second click for the same mission does
			// nothing.
			if( userData.rewardDict.ContainsKey(playerMissionData.name) )
			{
				playerMissionData.receiveReward = true;
				userData.rewardDict.Remove(playerMissionData.name);
				// The flag is set on the popup's object and on the record stored under that name;
				// this indexer throws if the name is absent.
				userData.playerMissionDataDict[playerMissionData.name].receiveReward = true;
				SceneSingleton<DataLoader>.Instance.SaveUserData();
			}
		}
	}
}
