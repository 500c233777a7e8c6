/*
 * Serializable save data for the player: owned players, enemy capture counts, lists of newly
 * obtained names, mission data, the last selected player and the coin balance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UserData {

	public static string DEFAULT_CURSOR_NAME = "windows";

	public Dictionary<string, PlayerData> playerDataDict;
	public Dictionary<string, int> enemyCaptureCountDict;

	public List<string> newEnemyNameList;
	public List<string> newPlayerNameList;

	public Dictionary<string, PlayerMissionData> playerMissionDataDict;
	public Dictionary<string, PlayerMissionData> rewardDict;

	public string lastSelectPlayer;
	public int coin;

	public UserData() {

		this.playerDataDict = new Dictionary<string, PlayerData>();
		this.enemyCaptureCountDict = new Dictionary<string, int>();

		this.newEnemyNameList = new List<string>();
		this.newPlayerNameList = new List<string>();

		this.playerMissionDataDict = new Dictionary<string, PlayerMissionData>();
		this.rewardDict = new Dictionary<string, PlayerMissionData>();

		this.lastSelectPlayer = DEFAULT_CURSOR_NAME;

		// Starting coins equal the gacha price plus 800.
		this.coin = GachaPanel.GACHA_PRICE + 800;
	}


	public PlayerData CreatePlayerData(PlayerGoodsData playerGoodsData) {

		PlayerData playerData = new PlayerData();
		playerData.name = playerGoodsData.name;
		playerData.count = 1;
		// Dictionary.Add throws on a name already present, so this must only be called for a
		// player not yet owned.
		playerDataDict.Add(playerData.name, playerData);
		
		// New players are flagged in this list; a collection cell clears the flag on its first
		// click.
		newPlayerNameList.Add(playerData.name);

		return playerData;
	}

	public bool ContainsPlayer(string name) {
		return playerDataDict.ContainsKey(name);
	}

	/// <summary>
	/// NewVirusDetected shows its new-virus alert only when this returns false.
	/// </summary>
	public bool ContainsEnemy(string name) {
		return enemyCaptureCountDict.ContainsKey(name);
	}

	/// <summary>
	/// Returns the count after the increment: the first call adds the name with 1 and flags it as
	/// new, and the second returns 2.
	/// </summary>
	public int IncreaseEnemyCaptureCount(string name) {
		if (enemyCaptureCountDict.ContainsKey(name)) {
			int count = enemyCaptureCountDict[name];
			count++;
			enemyCaptureCountDict[name] = count;
			return count;
		} else {
			enemyCaptureCountDict.Add(name, 1);
			newEnemyNameList.Add(name);

			return 1;
		}
	}

	public int GetEnemyCaptureCount(string name) {
		if (enemyCaptureCountDict.ContainsKey(name)) {
			return enemyCaptureCountDict[name];
		}

		// Unknown names read as zero rather than throwing.
		return 0;
	}

	public void IncreasePlayCount(string name) {

		// The indexer throws for a name not in the dictionary, so the player must exist first.
		PlayerData playerData = playerDataDict[name];
		playerData.playCount ++;

	}


	public void SetSelectPlayerName(string name) {
		this.lastSelectPlayer = name;
	}

}
