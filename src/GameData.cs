/*
 * Serializable records for enemies, level layouts, mission definitions, placements and player
 * entries; most take their defaults from a parameterless constructor. LevelSetData holds the only
 * logic: it reads a CSV table through CSVReader.ReadCSV and turns colon-separated "x:y:z" strings
 * into Vector3 values. It then builds one PlacementData per obstacle and support position and
 * sorts them all by x. MissionDataList wraps a list and forwards indexing and Count, which
 * MissionManager and MissionPanel use to walk missions in order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class EnemyData
{
	public string name;
	public string meshName;
	public string materialName;
	public string collectScript;
	public string collectResource;
	
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale;
	
	public int grade;
	public int hp;
	public int score;
	public int coin1;
	public int coin2;
	
	public EnemyData()
	{
		name = string.Empty;
		meshName = string.Empty;
		materialName = string.Empty;
		// The default collect script holds three entries separated by newlines.
		collectScript = "pink1\npink2\npink3";
		collectResource = "collection_pink";
	
		position = Vector3.zero;
		rotation = Vector3.zero;
		// Scale starts at Vector3.zero rather than Vector3.one.
		scale = Vector3.zero;
		
		grade = 0;
		// Defaults are 10 hp, 128 score and one of each coin.
		hp = 10;
		score = 128;
		coin1 = 1;
		coin2 = 1;
	}
}

[Serializable]
public class EnemyListData
{
	public List<EnemyData> enemyDataList;
	public List<int> gradePriorityList;
	
	public EnemyListData()
	{
		enemyDataList = new List<EnemyData>();
		gradePriorityList = new List<int>();
	}
}

[Serializable]
public class LevelSetData
{
	public Vector3 startPosition;
	public Vector3 endPosition;
	public List<Vector3> obstaclePositionList;
	public List<Vector3> supportPositionList;
	
	/// <summary>
	/// Initialised at the field so the constructor can append to it straight away.
	/// </summary>
	public List<PlacementData> placementDataList = new List<PlacementData>();
	
	/// <summary>
	/// The table needs the keys "start", "end", "obstacle" and "support"; a missing key makes the
	/// dictionary indexer throw KeyNotFoundException, and an empty "start" or "end" list throws on
	/// [0].
	/// </summary>
	public LevelSetData(string csv)
	{
		Dictionary<string, List<string>> CSV = CSVReader.ReadCSV(csv);
		
		startPosition = CustomStrToVector3( CSV["start"][0] );
		endPosition = CustomStrToVector3( CSV["end"][0] );
		
		obstaclePositionList = CustomStrListToVector3List( CSV["obstacle"] );
		supportPositionList = CustomStrListToVector3List( CSV["support"] );
		
		// Obstacles are appended before supports, but the final sort decides the order.
		for(int i = 0; i < obstaclePositionList.Count; ++i)
		{
			PlacementData placementData = new PlacementData();
			placementData.name = "Obstacle";
			placementData.position = obstaclePositionList[i];
			placementDataList.Add(placementData);
		}
		
		for(int i = 0; i < supportPositionList.Count; ++i)
		{
			PlacementData placementData = new PlacementData();
			placementData.name = "Support";
			placementData.position = supportPositionList[i];
			placementDataList.Add(placementData);
		}
		
		// List.Sort is not stable, so an obstacle and a support at the same x can come out in
		// either order.
		placementDataList.Sort(SortPlacementDataList);
	}
	
	/// <summary>
	/// Always writes 0 for z, so (1.5, 2, 7) becomes "1.5:2:0"; floats are formatted with the
	/// current culture, as float.Parse reads them in the reverse method.
	/// </summary>
	public static string Vector3ToCustomStr(Vector3 v)
	{
		string str = string.Empty;
		str += v.x + ":" + v.y + ":" + 0;
		return str;
	}
	
	/// <summary>
	/// Fewer than three parts returns Vector3.zero, so "4:5" gives (0,0,0); parts past the third
	/// are ignored, and a non-numeric part makes float.Parse throw FormatException.
	/// </summary>
	public static Vector3 CustomStrToVector3(string str)
	{
		string[] vStrList = str.Split(new char[]{':'});
		if( vStrList.Length < 3 ) return Vector3.zero;
		
		return new Vector3(float.Parse(vStrList[0]), float.Parse(vStrList[1]), float.Parse(vStrList[2]));
	}
	
	public static List<Vector3> CustomStrListToVector3List(List<string> list)
	{
		List<Vector3> vectorList = new List<Vector3>();
		
		foreach(string str in list)
		{
			vectorList.Add( CustomStrToVector3(str) );
		}
		
		return vectorList;
	}
	
	/// <summary>
	/// Orders ascending by position.x only; y and z are not compared, so equal x returns 0.
	/// </summary>
	static int SortPlacementDataList(PlacementData a, PlacementData b)
	{
		if( a.position.x > b.position.x ) return 1;
		if( a.position.x < b.position.x ) return -1;
		
		return 0;
	}
}

[Serializable]
public class MissionData
{
	public string name;
	//subject. 누가?
	public string sub;
	//object. 무엇을?
	public string obj;
	//verb. 어떻게?
	public string verb;
	/// <summary>
	/// MissionManager and MissionItem treat "ingame", "ongame" and "onegame" as per-game missions
	/// whose unfinished progress is reset.
	/// </summary>
	public string verbOpt;
	//목표
	public int count;
	//보상
	public string reward;
	//설명문 (미션 패널)
	public string description1;
	//설명문 (보상 성공 패널)
	public string description2;	
	
	/// <summary>
	/// MissionManager reports achievement_and when a mission's reward is first queued and the id is
	/// not empty.
	/// </summary>
	public string achievement_and;
	public string achievement_ios;
	
	public MissionData()
	{
		name = string.Empty;
		sub = string.Empty;
		verb = string.Empty;
		verbOpt = string.Empty;
		obj = string.Empty;
		// Must stay above zero: PlayerMissionData copies it into maxCount and divides by it.
		count = 1;
		reward = string.Empty;		
		description1 = string.Empty;
		description2 = string.Empty;
		achievement_and = string.Empty;
		achievement_ios = string.Empty;
	}
}

[Serializable]
public class MissionDataList
{
	public List<MissionData> missionDataList;
	/// <summary>
	/// Forwards to the list, so an out-of-range index throws ArgumentOutOfRangeException.
	/// </summary>
	public MissionData this[int index]
	{
		get { return missionDataList[index]; }
	}
	public int Count
	{
		get{ return missionDataList.Count; }
	}
	
	public MissionDataList()
	{
		missionDataList = new List<MissionData>();
	}
}

[Serializable]
public class PlacementData
{
	/// <summary>
	/// LevelSetData sets this to "Obstacle" or "Support".
	/// </summary>
	public string name;
	public Vector3 position;
	
	public PlacementData()
	{
		name = string.Empty;
		position = Vector3.zero;
	}
}

[Serializable]
public class PlayerData
{
	public string name;
	public int count;
	public int playCount;
	
	public PlayerData()
	{
		name = string.Empty;
		count = 0;
		playCount = 0;
	}
	
	/// <summary>
	/// Same as the parameterless constructor except for the name.
	/// </summary>
	public PlayerData(string name)
	{
		this.name = name;
		count = 0;
		playCount = 0;
	}
}
