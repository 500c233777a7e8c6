/*
 * Serializable list of goods with a name index that is built from the list on the first lookup
 * through the indexer, Contains or GetPlayerGoodsDataByName. The index is not rebuilt after that,
 * so the list and the dictionary stay in step only through Remove. Duplicate names in the list
 * make the build throw.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerGoodsListData
{
	public List<PlayerGoodsData> playerGoodsDataList;

	private Dictionary<string, PlayerGoodsData> playerGoodsDataDict;

	public PlayerGoodsListData()
	{
		playerGoodsDataList = new List<PlayerGoodsData>();
		// null marks the index as not yet built, so a list that is filled in later is indexed on
		// first use.
		playerGoodsDataDict = null;
	}

	public PlayerGoodsData GetPlayerGoodsDataByName(string name)
	{
		InitDictionary();

		if (playerGoodsDataDict.ContainsKey(name))
		{
			return playerGoodsDataDict[name];
		}

		return null;
	}

	public PlayerGoodsData this[string name]
	{
		get
		{
			if (playerGoodsDataDict == null)
			{
				playerGoodsDataDict = new Dictionary<string, PlayerGoodsData>();
				for (int i = 0; i < playerGoodsDataList.Count; ++i)
				{
					PlayerGoodsData playerGoodsData = playerGoodsDataList[i];
					playerGoodsDataDict.Add(playerGoodsData.name, playerGoodsData);
				}
			}

			if (playerGoodsDataDict.ContainsKey(name))
			{
				return playerGoodsDataDict[name];
			}

			return null;
		}
	}

	public bool Contains(string name)
	{
		InitDictionary();
		return playerGoodsDataDict.ContainsKey(name);
	}
	
	private void InitDictionary()
	{
		if (playerGoodsDataDict == null)
		{
			playerGoodsDataDict = new Dictionary<string, PlayerGoodsData>();
			for (int i = 0; i < playerGoodsDataList.Count; ++i)
			{
				PlayerGoodsData playerGoodsData = playerGoodsDataList[i];
				playerGoodsDataDict.Add(playerGoodsData.name, playerGoodsData);
			}
		}
	}

	public void Remove(string name)
	{
		// The indexer builds the index if needed, so playerGoodsDataDict is non-null below.
		PlayerGoodsData playerGoodsData = this[name];
		if (playerGoodsData != null)
		{
			playerGoodsDataDict.Remove(name);
			playerGoodsDataList.Remove(playerGoodsData);
		}
	}
}
