/*
 * Builds the course ahead of the player from LevelSetData when notifications arrive, and pools
 * placed objects back out. Each build runs LevelSetCoroutine, which bridges from the previous
 * set's end with four supports and adds the set's objects only as the player nears them. It then
 * posts LevelSet_Build with a random set, so sets chain one after another.
 * lastPlacementObjectPosition carries the end of the last set between builds, and destroy requests
 * are queued and released in Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LevelSetBuilder : SceneSingleton<LevelSetBuilder>
{
	public GameObject obstaclePrefab;
	public GameObject supportPrefab;
	public GameObject supportAdvPrefab;
	public GameObject levelSetEndPointPrefab;
	
	public Transform supportParent;
	public Transform obstacleParent;
	public Transform placementObjectParent;

	/// <summary>
	/// End of the most recently scheduled level set, in placementObjectParent's local space; the
	/// next set's bridge starts here.
	/// </summary>
	public Vector3 lastPlacementObjectPosition;

	public Obstacle[] obstacles;

	RocketPlayer player;

	private int obstacleCount = 0;

	/// <summary>
	/// Objects waiting to go back to GameObjectPool. It is filled from DestroyPlacementObject
	/// notifications and emptied once per frame.
	/// </summary>
	private Stack<GameObject> destroyPool = new Stack<GameObject>();

	/// <summary>
	/// Maps prefab names to prefabs from Resources/PlacementObject. Names in LevelSetData and in
	/// notifications must match these keys.
	/// </summary>
	private Dictionary<string, GameObject> placementObjectPrefabDict = new Dictionary<string, GameObject>();

	public List<GameObject> preloadList = new List<GameObject>();

	private void Awake()
	{
		NotificationCenter notiCenter = SceneSingleton<NotificationCenter>.Instance;
		notiCenter.AddObserver(PutObstacle, Message.LevelSet_PutObstacle);
		notiCenter.AddObserver(PutSupport, Message.LevelSet_PutSupport);
		notiCenter.AddObserver(BuildLevelSet, Message.LevelSet_Build);
		notiCenter.AddObserver(OnDestroyPlacementObject, Message.DestroyPlacementObject);

		// Child obstacles are parked far off-screen and deactivated, so none shows before it is
		// placed.
		obstacles = GetComponentsInChildren<Obstacle>();
		for (int i = 0; i < obstacles.Length; i++)
		{
			obstacles[i].transform.localPosition = new Vector3(-10000, -10000, 0);
			obstacles[i].gameObject.SetActive(false);
		}

		LoadPlacementObjectPrefab();
	}

	private void Start()
	{
		player = SceneSingleton<GameManager>.Instance.player;
	}

	private void Update()
	{
		// Destruction waits for this Update instead of happening inside the notification callback.
		while (destroyPool.Count > 0)
		{
			GameObject go = destroyPool.Pop();
			GameObjectPool.Destroy(go);
		}
	}

	#region LoadObject
	private void LoadPlacementObjectPrefab()
	{
		UnityEngine.Object[] prefabs = Resources.LoadAll("PlacementObject");
		foreach (GameObject prefab in prefabs)
		{
			// When two prefabs share a name, the first one loaded is kept.
			if (!placementObjectPrefabDict.ContainsKey(prefab.name))
			{
				placementObjectPrefabDict.Add(prefab.name, prefab);
			}
		}
	}
	#endregion

	#region Obj Create
	private void CreatePlacementObject(string name, Vector3 localPosition)
	{
		// An unknown name only logs an error, and nothing is created.
		if (placementObjectPrefabDict.ContainsKey(name))
		{
			GameObject prefab = placementObjectPrefabDict[name];
			GameObject go = GameObjectPool.Instantiate(prefab);
			go.transform.parent = placementObjectParent;
			go.transform.localPosition = localPosition;
		}
		else
		{
			Debug.LogError("placementObjectPrefabDict has no " + name);
		}
	}
	
	private void CreateObstacle(Vector3 position)
	{
		CreatePlacementObject("Obstacle", position);
	}
	
	private void CreateSupport(Vector3 position, string name)
	{
		CreatePlacementObject(name, position);
	}
	
	private void CreateLevelSetEndPoint(Vector3 position)
	{
		GameObject go = GameObjectPool.Instantiate(levelSetEndPointPrefab);
		go.transform.parent = supportParent;
		go.transform.localPosition = position;
		go.transform.localScale = Vector3.one;
	}
	#endregion

	private IEnumerator LevelSetCoroutine(object obj)
	{
		LevelSetData levelSetData = (LevelSetData)obj;
		
		// Copies the previous end before the field moves on to this set's end.
		Vector3 lastPosition = lastPlacementObjectPosition;


		// The new end x is the old end plus a 1000 gap plus the set's endPosition.x; y is taken
		// straight from endPosition.y.
		lastPlacementObjectPosition.x += 1000f;
		
		lastPlacementObjectPosition.x += levelSetData.endPosition.x;
		lastPlacementObjectPosition.y = levelSetData.endPosition.y;
		lastPlacementObjectPosition.z = 0;

		Vector3 deltaPosition = Vector3.zero;
		deltaPosition.x = 1000;
		deltaPosition.y = levelSetData.startPosition.y - lastPosition.y;
		
		// Splits the 1000-wide gap into four steps from the old end toward the set's start height.
		// Old y 0 and start y 200 give steps of (250, 50), so the supports land near x+0, 250, 500
		// and 750, jittered by up to ±10 in x and ±30 in y.
		deltaPosition /= 4;
		
		for (int i = 0; i < 4; ++i)
		{
			Vector3 rand = new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-30f, 30f), 0);
			CreatePlacementObject("Support", lastPosition + deltaPosition * i + rand);
		}

		// PlacementData positions are offsets from the point just past the gap.
		lastPosition.x += 1000f;
		
		List<PlacementData> placementDataList = levelSetData.placementDataList;
		for (int i = 0; i < placementDataList.Count; ++i)
		{
			PlacementData pData = placementDataList[i];
			string name = pData.name;
			Vector3 position = lastPosition + pData.position;

			// An object is created only once its x is below the player's local x + 1800. Otherwise
			// i is stepped back and the same entry is retried next frame, so entries are placed in
			// list order.
			if (player != null && player.transform.localPosition.x + 1800f > position.x)
			{
				CreatePlacementObject(name, position);
			}
			else
			{
				--i;
				yield return null;
			}

		}

		yield return null;

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		// Chains the next set with randomly chosen data.
		userInfo.Add("levelSetData", SceneSingleton<DataLoader>.Instance.RandomLevelSetData);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LevelSet_Build, userInfo);
	}

	private void PutObstacle(Notification notification)
	{
		Vector3 position = (Vector3)notification.userInfo["localPosition"];
		position.z = UnityEngine.Random.Range(-3f, 3f);
		CreatePlacementObject("Obstacle", position);
	}

	private void PutSupport(Notification notification)
	{
		Vector3 localPosition = (Vector3)notification.userInfo["localPosition"];
		string objectName = (string)notification.userInfo["objectName"];

		CreatePlacementObject(objectName, localPosition);
	}

	private void ResetLevelSet(Notification notification)
	{
		lastPlacementObjectPosition = Vector3.zero;

		BuildLevelSet(notification);
	}
	
	private void BuildLevelSet(Notification notification)
	{
		// Nothing is built in the "Default Tutorial" scene. The coroutine starts through the
		// string overload, which takes the method name from the delegate and passes levelSetData
		// as its single argument.
		if (Application.loadedLevelName != "Default Tutorial")
		{
			LevelSetData levelSetData = (LevelSetData)notification.userInfo["levelSetData"];
			Func<object, IEnumerator> levelSetCoroutine = LevelSetCoroutine;
			StartCoroutine(levelSetCoroutine.Method.Name, levelSetData);
		}
	}

	private void OnDestroyPlacementObject(Notification notification)
	{
		GameObject go = (GameObject)notification.userInfo["gameObject"];
		if (go != null)
		{
			destroyPool.Push(go);
		}
	}
}
