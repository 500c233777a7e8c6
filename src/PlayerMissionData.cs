/*
 * One player's progress on one mission: IncreaseCount adds to currentCount and caps it at
 * maxCount, then CheckReward recomputes progress as currentCount/maxCount.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMissionData {
	
	public string name;
	public float progress;	
	public int maxCount;	
	public int currentCount;
	public bool rewardEnabled;
	public bool receiveReward;
	
	public PlayerMissionData()
	{
		name = string.Empty;
		progress = 0;
		maxCount = 1;
		// Starts currentCount at 1 while progress stays 0, unlike the mission constructor, which
		// starts at 0.
		currentCount = 1;
		rewardEnabled = false;
	}
	
	public PlayerMissionData(MissionData missionData)
	{
		name = missionData.name;
		maxCount = missionData.count;
		currentCount = 0;
		progress = 0;
		rewardEnabled = false;
	}
	
	public bool IncreaseCount(int count)
	{
		currentCount += count;
		if(currentCount >= maxCount)
		{
			currentCount = maxCount;
		}
		return CheckReward();
	}
	
	bool CheckReward()
	{
		float lastProgress = progress;
		progress = currentCount/(float)maxCount;
		// Enables the reward only when progress crosses 1 in this call; with maxCount 3, a count
		// going from 2 to 3 moves progress from 0.667 to 1.
		if(progress >= 1.0f && lastProgress < 1.0f)
		{
			rewardEnabled = true;
		}
		
		return rewardEnabled;
	}
}
