/*
 * Follows the player at offset d and collects the placement objects its trigger touches. They are
 * destroyed in the next Update rather than inside the physics callback, and queued collectables
 * are collected the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlacementObjectCollector : MonoBehaviour {

	public GameObject placementObjectParent;
	public RocketPlayer player;
	public Vector3 d = new Vector3(-4f, 0, 0);

	private Queue<PlacementObject> placementObjectQueue = new Queue<PlacementObject>();
	private Queue<ICollectable> collectableQueue = new Queue<ICollectable>();

	void Awake() {
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
	}

	void Update() {

		// With no player, nothing moves and queued items wait.
		if (player == null) {
			return;
		}

		transform.position = player.transform.position + d;

		while (placementObjectQueue.Count > 0) {
			var placementObject = placementObjectQueue.Dequeue();
			placementObject.Destroy();
		}

		while (collectableQueue.Count > 0) {
			var collectable = collectableQueue.Dequeue();
			collectable.Collect();
		}
	}

	void OnPlayerCreated(Notification notification) {
		// Expects the created RocketPlayer under the rocketPlayer key.
		player = (RocketPlayer)notification.userInfo["rocketPlayer"];
	}

	void OnTriggerEnter(Collider col) {
		var placementObject = col.GetComponent<PlacementObject>();
		if (placementObject) {
			placementObjectQueue.Enqueue(placementObject);
		}
	}

}
