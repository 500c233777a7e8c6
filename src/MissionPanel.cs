/*
 * Builds the mission list screen once in Start. Each mission from DataLoader gets a pooled
 * MissionItem, filled by Set and parented under the scroll view; the rows are then sorted and
 * stacked. Missions at progress 1 or more are counted to fill the completion label, bar and
 * percentage. OnEnable and OnDisable post MissionPanel_Enabled and MissionPanel_Disabled with the
 * panel's name and GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionPanel : MonoBehaviour
{
	public GameObject missionItemPrefab;
	public UIScrollView scrollview;

	public UILabel progressTitleLabel;
	public UILabel progressValueLabel;
	public UILabel progressLabel;
	public UIProgressBar progressBar;
	
	public UserData userData;
	
	public List<MissionItem> missionItemList;
	public int maxCompleteCount;
	public int completeCount;
	
	void Awake()
	{
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
	}
	
	void OnEnable()
	{
		Dictionary<string,object> userInfo = new Dictionary<string, object>();
		userInfo.Add("name", name);
		userInfo.Add("gameObject", gameObject);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.MissionPanel_Enabled, userInfo);
	}
	
	void OnDisable()
	{
		// Unlike OnEnable, this posts only when a NotificationCenter instance exists.
		if(SceneSingleton<NotificationCenter>.Instance != null)
		{
			Dictionary<string,object> userInfo = new Dictionary<string, object>();
			userInfo.Add("name", name);
			userInfo.Add("gameObject", gameObject);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.MissionPanel_Disabled, userInfo);
		}
	}
	
	void Start()
	{
		CreateMissionList();
	}
	
	void CreateMissionList()
	{
		userData = SceneSingleton<DataLoader>.Instance.UserData;
		Dictionary<string,PlayerMissionData> playerMissionDataDict = userData.playerMissionDataDict;
		List<MissionData> missionDataList = SceneSingleton<DataLoader>.Instance.MissionDataList.missionDataList;

		missionItemList = new List<MissionItem>();
		for(int i = 0; i < missionDataList.Count; ++i)
		{
			MissionData missionData = missionDataList[i];
			
			PlayerMissionData playerMissionData = null;
			if(playerMissionDataDict.ContainsKey(missionData.name))
			{
				playerMissionData = playerMissionDataDict[missionData.name];
				if(playerMissionData.progress >= 1.0f)
				{
					// completeCount is not reset here, so it adds to whatever value the field
					// already holds.
					completeCount++;
				}
			}
			
			MissionItem missionItem = GameObjectPool.Instantiate<MissionItem>(missionItemPrefab);
			missionItem.Set(missionData, playerMissionData);
			missionItemList.Add(missionItem);
			missionItem.transform.parent = scrollview.transform;
			missionItem.transform.localScale = Vector3.one;
		}
		
		// SortMissionItem2 puts unfinished rows first with the highest progress on top, and
		// finished rows last.
		missionItemList.Sort(SortMissionItem2);
		
		for(int i = 0; i < missionItemList.Count; ++i)
		{
			MissionItem missionItem = missionItemList[i];
			Vector3 pos = Vector3.zero;
			pos.x = -280;
			// Row i sits at y = 90 - 46*i, so the third row (i=2) lands at y = -2.
			pos.y = i * -46 + 90;
			pos.z = 10;
			missionItem.transform.localPosition = pos;
		}
		
		maxCompleteCount = missionItemList.Count;
		
		progressValueLabel.text = " "+completeCount + " / " + maxCompleteCount;
		
		// With no missions, maxCompleteCount is 0 and the float division yields NaN.
		progressBar.value = (float)completeCount / (float)maxCompleteCount;
		
		// For example, 7 of 20 complete gives 0.35 and shows "35%".
		progressLabel.text = (int)(progressBar.value * 100) + "%";
	}
	
	/// <summary>
	/// Orders rows ascending by bar value.
	/// </summary>
	int SortMissionItem(MissionItem missionItem1, MissionItem missionItem2)
	{
		if( missionItem1.progress.value > missionItem2.progress.value ) return 1;
		if( missionItem1.progress.value < missionItem2.progress.value ) return -1;
		
		return 0;
	}
	
	int SortMissionItem2(MissionItem missionItem1, MissionItem missionItem2)
	{
		float progress1 = missionItem1.progress.value;
		float progress2 = missionItem2.progress.value;
		
		// Finished rows count as -1 so they sort below every unfinished row, even one at 0; bars
		// of 0.5, 1.0 and 0.2 come out as 0.5, 0.2, 1.0.
		if( progress1 >= 1.0f ) progress1 = -1.0f;
		if( progress2 >= 1.0f ) progress2 = -1.0f;
		
		if( progress1 > progress2 ) return -1;
		if( progress1 < progress2 ) return 1;
		
		return 0;
	}
}
