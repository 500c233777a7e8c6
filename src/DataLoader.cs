//DataLoader
using System;
using System.Collections.Generic;
using UnityEngine;
using RenlavioJSON;

/// <summary>
/// Scene singleton that hands out game data. Most of it is loaded from Resources on first access
/// and cached in the fields below. User data goes through SecureProxyBridge instead.
/// </summary>
[Serializable]
public class DataLoader : SceneSingleton<DataLoader>
{
	/// <summary>
	/// Null until LoadHurdleBuildData runs. Awake fills it on the kept instance, and the getter
	/// loads it if it is still null.
	/// </summary>
	private List<LevelSetData> hurdleBuildDataList;
	private PlayerGoodsListData playerGoodsListData;
	private UserData userData;
	private MissionDataList missionDataList;
	/// <summary>
	/// Built once from MissionDataList by the MissionDataDict getter, keyed by mission name.
	/// </summary>
	private Dictionary<string, MissionData> missionDataDict;
	private EnemyListData enemyListData;
	/// <summary>
	/// Built once from EnemyListData by the EnemyDataDict getter, keyed by enemy name.
	/// </summary>
	private Dictionary<string, EnemyData> enemyDataDict;

	public List<LevelSetData> HurdleBuildDataList
	{
		get
		{
			if (hurdleBuildDataList == null)
			{
				this.LoadHurdleBuildData();
			}
			return this.hurdleBuildDataList;
		}
	}

	public PlayerGoodsListData PlayerGoodsListData
	{
		get
		{
			if (this.playerGoodsListData == null)
			{
				this.LoadPlayerGoodsData();
			}
			return this.playerGoodsListData;
		}
	}

	public UserData UserData
	{
		get
		{
			if (userData == null)
			{
				this.LoadUserData();
			}
			return userData;
		}
	}

	public MissionDataList MissionDataList
	{
		get
		{
			if (missionDataList == null)
			{
				// The path is relative to a Resources folder. The result is cached, so if
				// LoadFromResourcs returns null the next read simply tries again.
				string resourcePath = "Mission/missionDataList";
				missionDataList = GameUtility.LoadFromResourcs<MissionDataList>(resourcePath);
			}
			return missionDataList;
		}
	}

	public Dictionary<string, MissionData> MissionDataDict
	{
		get
		{
			if (missionDataDict == null)
			{
				missionDataDict = new Dictionary<string, MissionData>();

				MissionDataList list = this.MissionDataList;
				for (int i = 0; i < list.Count; i ++)
				{
					MissionData data = list[i];
					// A repeated name keeps the first mission and logs an error for each later one
					// instead of throwing.
					if (!missionDataDict.ContainsKey(data.name))
					{
						missionDataDict.Add(data.name, data);
					}
					else
					{
						Debug.LogError(string.Format("missionDataList already exist name [{0}]", data.name));
					}
				}
			}
			return missionDataDict;
		}
	}

	public LevelSetData RandomLevelSetData
	{
		get
		{
			// Reading the property rather than the field makes sure the list is loaded before
			// indexing. The int Range excludes its upper bound, so with 5 level sets i runs from 0
			// to 4.
			int i = UnityEngine.Random.Range(0, HurdleBuildDataList.Count);
			return hurdleBuildDataList[i];
		}
	}

	public PlayerGoodsData LastSelectedPlayerGoodsData
	{
		get
		{
			// An empty or unknown saved name is replaced with UserData.DEFAULT_CURSOR_NAME before
			// the lookup. The replacement lives only in memory until SaveUserData is called.
			if (string.IsNullOrEmpty(this.UserData.lastSelectPlayer)
				|| !this.PlayerGoodsListData.Contains(this.UserData.lastSelectPlayer))
			{
				this.UserData.lastSelectPlayer = UserData.DEFAULT_CURSOR_NAME;
			}
			string name = this.UserData.lastSelectPlayer;
			return this.PlayerGoodsListData[name];
		}
	}

	public EnemyListData EnemyListData
	{
		get
		{
			if (enemyListData == null)
			{
				string resourcePath = "EnemyData/enemyListData";
				enemyListData = GameUtility.LoadFromResourcs<EnemyListData>(resourcePath);
			}
			return enemyListData;
		}
	}

	public Dictionary<string, EnemyData> EnemyDataDict
	{
		get
		{
			if (enemyDataDict == null)
			{
				enemyDataDict = new Dictionary<string, EnemyData>();
				List<EnemyData> list = this.EnemyListData.enemyDataList;
				for (int i = 0 ; i < list.Count ; i ++)
				{
					EnemyData ed = list[i];
					// Unlike MissionDataDict, a repeated enemy name makes Dictionary.Add throw an
					// ArgumentException here.
					enemyDataDict.Add(ed.name, ed);
				}
			}
			return enemyDataDict;
		}
	}

	void Awake()
	{
		// The result includes this object, so more than one means another DataLoader already
		// exists and this one removes itself. The survivor persists across scene loads and loads
		// level data up front.
		DataLoader[] array = FindObjectsOfType<DataLoader>();
		if (array.Length > 1)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			this.LoadHurdleBuildData();
		}
	}

	public void LoadHurdleBuildData()
	{
		// Loads every TextAsset under Resources/Data and parses each into a LevelSetData. Calling
		// it again replaces the list rather than appending.
		TextAsset[] textAssets = Resources.LoadAll<TextAsset>("Data");
		Debug.Log("textAssets.Length : " + textAssets.Length);
		hurdleBuildDataList = new List<LevelSetData>();
		for (int i = 0; i < textAssets.Length; i++)
		{
			LevelSetData levelBuildData = new LevelSetData(textAssets[i].text);
			hurdleBuildDataList.Add(levelBuildData);
		}
	}

	private void LoadPlayerGoodsData()
	{
		string confPath = "PlayerData/PlayerGoodsListData";
		playerGoodsListData = GameUtility.LoadFromResourcs<PlayerGoodsListData>(confPath);
	}

	public void LoadUserData()
	{
		// The bridge is given this loader, and its result is cast to UserData. A null result falls
		// back to a fresh UserData, so the getter does not hand out null.
		userData = (UserData)SecureProxyBridge.Initialize(new object[] { this });
		Debug.Log(userData);
		if (userData == null)
		{
			userData = new UserData();
		}
	}
	
	public void SaveUserData()
	{
		// Passes the current in-memory userData to the bridge. IncreaseCoin_Debug calls this
		// straight after changing coins.
		SecureProxyBridge.SecureMethod01(new object[] { userData });
	}

	public void DeleteAllPlayerPrefs()
	{
		// Wipes every PlayerPrefs key, resets the in-memory copy, then reloads the Result scene.
		PlayerPrefs.DeleteAll();
		userData = new UserData();
		Application.LoadLevel("Result");
	}

	public void CollectAllCursor_Debug()
	{
		List<PlayerGoodsData> list = this.PlayerGoodsListData.playerGoodsDataList;
		for (int i = 0 ; i < list.Count ; i ++)
		{
			PlayerGoodsData goodsData = list[i];
			// Player data is created only for goods the user lacks, so entries already owned are
			// left as they are.
			if (!this.UserData.ContainsPlayer(goodsData.name))
			{
				this.UserData.CreatePlayerData(goodsData);
			}
		}
		Application.LoadLevel("Result");
	}
	
	public void CollectAllVirus_Debug()
	{
		List<EnemyData> list = this.EnemyListData.enemyDataList;
		for (int i = 0 ; i < list.Count ; i ++)
		{
			EnemyData enemyData = list[i];
			// Each enemy not yet contained gets its capture count raised once; enemies already
			// present are not touched.
			if (!this.UserData.ContainsEnemy(enemyData.name))
			{
				this.UserData.IncreaseEnemyCaptureCount(enemyData.name);
			}
		}
		Application.LoadLevel("Result");
	}

	public void IncreaseCoin_Debug()
	{
		// Adds 10000 coins and saves at once, then reloads Result.
		this.UserData.coin += 10000;
		this.SaveUserData();
		Application.LoadLevel("Result");
	}

	public void CheckEnemyPrefabValidate()
	{
		// Outside the Default scene, each enemy's meshName is matched against prefab names in
		// Resources/EnemyPrefabs. In Default it is matched against the children of Game/enemy/body
		// instead. Each enemy logs either its first match or an error.
		if (!Application.loadedLevelName.Equals("Default"))
		{
			UnityEngine.Object[] prefabs = Resources.LoadAll("EnemyPrefabs");
			List<EnemyData> list = this.EnemyListData.enemyDataList;
			for (int i = 0 ; i < list.Count ; i ++)
			{
				EnemyData data = list[i];
				bool locateFlag = false;

				for (int j = 0 ; j < prefabs.Length ; j ++)
				{
					GameObject enemyPrefab = prefabs[j] as GameObject;
					if (string.Equals(data.meshName, enemyPrefab.name))
					{
						locateFlag = true;
						Debug.Log(string.Format("Fine!! EnemyData [{0}] has EnemyPrefab[{1}]", data.name, enemyPrefab.name));
						break;
					}
				}
				if (!locateFlag)
				{
					Debug.LogError(string.Format("EnemyData [{0}] has no EnemyPrefab", data.name));
				}
			}
		}
		else
		{
			GameObject parent = GameObject.Find("Game/enemy/body");
			Debug.Log(parent);
			List<EnemyData> list = this.EnemyListData.enemyDataList;
			for (int i = 0 ; i < list.Count ; i ++)
			{
				EnemyData data = list[i];
				bool locateFlag = false;
				
				for(int j = 0 ; j < parent.transform.childCount ; j ++)
				{
					GameObject enemyPrefab = parent.transform.GetChild(j).gameObject;
					if (string.Equals(data.meshName, enemyPrefab.name))
					{
						locateFlag = true;
						Debug.Log(string.Format("Fine!! EnemyData [{0}] has EnemyPrefab[{1}]", data.name, enemyPrefab.name));
						break;
					}
				}
				if (!locateFlag)
				{
					Debug.LogError(string.Format("EnemyData [{0}] has no EnemyPrefab", data.name));
				}

			}
		}
	}
}
