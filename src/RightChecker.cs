/*
 * Trigger that, when an object carrying RocketPlayer enters, posts Builder_PlayerArriveFinish with
 * that object's local position as endPosition for BuilderManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Flow;

public class RightChecker : MonoBehaviour {


	void OnTriggerEnter (Collider col) {
		Debug.Log(col.name);
		if (col.gameObject.GetComponent<RocketPlayer>()) {
			Dictionary<string,System.Object> userInfo = new Dictionary<string,System.Object>();
			userInfo.Add("endPosition",col.transform.localPosition);

			SceneSingleton<NotificationCenter>.Instance.PostNotification (Message.Builder_PlayerArriveFinish, userInfo);
		}
	}
}
