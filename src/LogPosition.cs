/*
 * While EnableBug runs, this samples the object's path: after more than 0.1 s of
 * GameUtility.deltaTime, each move is logged and a pooled, collider-less Support is dropped there.
 * DisableBug stops all its coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LogPosition : MonoBehaviour {
	
	public List<Vector3> positionList;
	
	public void EnableBug() {
		StartCoroutine(AddCoroutine());
	}
	
	public void DisableBug() {
		StopAllCoroutines();
	}
	
	IEnumerator AddCoroutine() {
		float accumTime = 0.0f;

		GameObject go = (GameObject)Resources.Load("PlacementObject/Support");
		while(true) {
			accumTime += GameUtility.deltaTime;
			if(  accumTime > 0.1f ) {
				// accumTime resets only on a sample, so after standing still the next move is
				// logged on the very next frame.
				if(  positionList.Count == 0 || transform.position != positionList[positionList.Count-1]  ) {
					positionList.Add(transform.position);
					accumTime = 0.0f;
					
					GameObject support = GameObjectPool.Instantiate(go);
					support.transform.position = transform.position;
					support.GetComponent<Collider>().enabled = false;
					
				}
			}
			yield return null;
		}
	}
}
