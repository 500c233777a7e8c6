using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Copies of a prefab, named as the prefab, are reused: Destroy only deactivates one, and the next
/// Instantiate of that prefab wakes it again.
/// </summary>
public static class GameObjectPool {
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject Instantiate(GameObject prefab) {
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool)) {
			pool = pools[prefab] = new List<GameObject>();
		}
		// Copies destroyed with their scene are dropped.
		pool.RemoveAll((item) => { return item == null; });
		GameObject go = pool.Find((item) => { return !item.activeSelf; });
		if (go == null) {
			go = Object.Instantiate(prefab);
			go.name = prefab.name;
			pool.Add(go);
		}
		go.SetActive(true);
		return go;
	}

	public static T Instantiate<T>(GameObject prefab) where T : Component {
		return Instantiate(prefab).GetComponent<T>();
	}

	public static void Destroy(GameObject go) {
		go.SetActive(false);
	}

	public static void Clear() {
		pools.Clear();
	}
}
