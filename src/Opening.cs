/*
 * Drives the opening scene. On enable it announces the start, then polls until the animation stops
 * and posts the end with the opening enemy's world position. Five seconds later it logs the play
 * screen to analytics if that singleton exists.
 */
using UnityEngine;
using System.Collections;

public class Opening : MonoBehaviour {

	public new Animation animation;

	public GameObject openingEnemy;

	void Awake() {

		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;

	}

	void Start() {

		if (SceneSingleton<GoogleAnalytics>.Instance != null) {
			SceneSingleton<GoogleAnalytics>.Instance.LogScreen("gameOpeningScene");
		}

	}

	void OnEnable() {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Opening_Animation_Start);
		StartCoroutine("CheckOpeningEndCoroutine");
	}

	/// <summary>
	/// Public so it can be invoked from outside; it only relays the rise moment as a notification.
	/// </summary>
	public void EnemyRise() {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Opening_Animation_Enemy_Rise);
	}

	IEnumerator CheckOpeningEndCoroutine() {

		// Checked once per frame until the animation has stopped.
		while (animation.isPlaying) {
			yield return null;
		}

		var userInfo = new System.Collections.Generic.Dictionary<string, object>();
		userInfo.Add("enemyPosition", openingEnemy.transform.position);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Opening_Animation_End, userInfo);

		float accumTime = 0f;

		yield return new WaitForSeconds(5f);

		if (SceneSingleton<GoogleAnalytics>.Instance != null) {
			SceneSingleton<GoogleAnalytics>.Instance.LogScreen("gamePlayScene");
		}

	}

}
