/*
 * One row of the mission list. Set stores a mission definition and the player's progress record,
 * then fills the check mark, percentage, bar, description and reward icon. Per-game missions left
 * unfinished show zero progress, and the reset is written into the shared PlayerMissionData.
 * Rewards are parsed from "coin:N" or "cursor:name" strings.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour
{
	public MissionData missionData;
	public PlayerMissionData playerMissionData;
	
	public UILabel checkLabel;
	public UILabel descriptionLabel;
	public UILabel rewardLabel;
	public UISprite rewardSprite;
		
	public UIProgressBar progress;
	public UILabel progressLabel;
	
	public void Set(MissionData missionData, PlayerMissionData playerMissionData)
	{
		this.missionData = missionData;
		this.playerMissionData = playerMissionData;
		
		if( missionData.verbOpt == "ingame" || missionData.verbOpt == "ongame" || missionData.verbOpt == "onegame" )
		{
			// This writes 0 into the record itself, not just into the display.
			if( playerMissionData != null && playerMissionData.progress < 1.0f )
				playerMissionData.progress = 0.0f;
		}
		
		if( playerMissionData == null )
		{
			checkLabel.text = "-";
			progressLabel.text = "0%";
			progress.value = 0.0f;
		}
		else
		{
			if( playerMissionData.progress >= 1.0f )
			{
				checkLabel.text = "V";
				progressLabel.text = "Clear";
			}
			else
			{
				checkLabel.text = "-";
				// The cast truncates, so 0.667 shows "66%".
				progressLabel.text = (int)(playerMissionData.progress*100)+"%";
			}
			
			progress.value = playerMissionData.progress;
		}
		
		descriptionLabel.text = missionData.description1;
		
		// The check uses Contains and then token[1], so "coin:50" shows "50"; a reward matching
		// neither form leaves the sprite and label as they were.
		if( missionData.reward.Contains("coin:") )
		{
			string[] token = missionData.reward.Split(new char[]{':'});
			rewardSprite.width = rewardSprite.height = 30;
			rewardSprite.spriteName = "icon_coin";
			rewardLabel.text = token[1];
		}
		else if( missionData.reward.Contains("cursor:") )
		{
			string[] token = missionData.reward.Split(new char[]{':'});
			string cursor = token[1];
			// Looks the reward up by cursor name in DataLoader's PlayerGoodsListData.
			PlayerGoodsData playerGoodsData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData[cursor];
			rewardSprite.width = 36;
			rewardSprite.height= 47;
			rewardSprite.spriteName = playerGoodsData.collectSpriteName;
			rewardLabel.text = playerGoodsData.name;
		}
	}
	
}
