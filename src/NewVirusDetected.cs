/*
 * Shows a slide-in alert with a virus sprite and caption when an enemy is first seen or captured,
 * one alert at a time. Both notification handlers either start ShowVirusInfoCoroutine or, while
 * isPlaying is set, queue a copy of the notification. The coroutine slides body in and fades
 * sprite and label in, holds two seconds, then reverses both and replays the queued items.
 * AlphaCoroutine and MoveCoroutine are general tweens driven by string-keyed dictionaries; they
 * are started by name so they can also be stopped by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewVirusDetected : MonoBehaviour {

	private EnemyData enemyData;

	public GameObject body;
	public UISprite sprite;
	public UILabel label;

	/// <summary>
	/// Stays set for the whole run of ShowVirusInfoCoroutine; the handlers check it to choose
	/// between showing now and queueing.
	/// </summary>
	public bool isPlaying = false;

	private Queue<Notification> notificationQueue = new Queue<Notification>();

	void Awake() {

		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(On_CharacterManager_Create_Enemy, Message.CharacterManager_Create_Enemy, null);
		notificationCenter.AddObserver(On_CharacterManager_Enemy_Unlocked, Message.CharacterManager_Enemy_Unlocked, null);

		// Sprite and label start fully transparent, so nothing shows until the first fade-in.
		sprite.alpha = 0f;
		label.alpha = 0f;

	}

	private void EnqueueNotification(Notification notification) {
		// The queue holds its own Notification carrying the same message and userInfo, so the
		// replay does not depend on the object the sender posted.
		Notification newNotification = new Notification();
		newNotification.message = notification.message;
		newNotification.userInfo = notification.userInfo;
		notificationQueue.Enqueue(newNotification);
	}

	void On_CharacterManager_Create_Enemy(Notification notification) {

		if (!isPlaying) {
			// userInfo must hold an EnemyData under the enemyData key, or the lookup or the cast
			// throws.
			enemyData = (EnemyData)notification.userInfo["enemyData"];
			UserData userData = SceneSingleton<DataLoader>.Instance.UserData;

			sprite.spriteName = enemyData.collectResource;

			// Only enemies missing from the capture dictionary get an alert; for a known enemy the
			// sprite name still changes, but nothing animates and isPlaying stays false.
			if (!userData.ContainsEnemy(enemyData.name)) {
				label.text = "[New Virus]\nDetected";
				StartCoroutine(ShowVirusInfoCoroutine());
			}
		} else {
			EnqueueNotification(notification);
		}
	}

	void On_CharacterManager_Enemy_Unlocked(Notification notification) {
		if (!isPlaying) {
			enemyData = (EnemyData)notification.userInfo["enemyData"];
			UserData userData = SceneSingleton<DataLoader>.Instance.UserData;

			sprite.spriteName = enemyData.collectResource;

			label.text = string.Format("[{0}]\nCaptured", enemyData.name);

			// Unlike the create handler, this one always alerts.
			StartCoroutine(ShowVirusInfoCoroutine());
		} else {
			EnqueueNotification(notification);
		}
	}

	IEnumerator ShowVirusInfoCoroutine() {

		// Set before the first yield, so a handler called right after StartCoroutine already sees
		// the alert as playing.
		isPlaying = true;

		Dictionary<string, object> moveDict = new Dictionary<string, object>();
		moveDict.Add("originPosition", Vector3.zero);
		moveDict.Add("targetPosition", new Vector3(-200f, 0f, 0f));
		moveDict.Add("time", 0.5f);
		moveDict.Add("gameObject", body);
		// Slides body 200 units left over 0.5 s, which is 400 units per second.
		StartCoroutine("MoveCoroutine", moveDict);

		Dictionary<string, object> alphaDict1 = new Dictionary<string, object>();
		Dictionary<string, object> alphaDict2 = new Dictionary<string, object>();

		alphaDict1.Add("targetAlpha", 1f);
		alphaDict1.Add("gameObject", sprite.gameObject);
		alphaDict1.Add("time", 0.3f);

		alphaDict2.Add("targetAlpha", 1f);
		alphaDict2.Add("gameObject", label.gameObject);
		alphaDict2.Add("time", 0.3f);

		StartCoroutine("AlphaCoroutine", alphaDict1);
		StartCoroutine("AlphaCoroutine", alphaDict2);


		// The 0.3 s fade-ins are over by now, so both dictionaries can be reused; each tween
		// copies its inputs into locals before its first yield.
		yield return new WaitForSeconds(2f);


		// No originAlpha key is set, so the fade-out starts from the current alpha, normally 1
		// after the fade-in.
		alphaDict1["targetAlpha"] = 0f;
		alphaDict2["targetAlpha"] = 0f;
		StartCoroutine("AlphaCoroutine", alphaDict1);
		StartCoroutine("AlphaCoroutine", alphaDict2);

		moveDict["originPosition"] = new Vector3(-200f, 0f, 0f);
		moveDict["targetPosition"] = Vector3.zero;
		// Stops any MoveCoroutine still running on this component, so two slides never fight over
		// body's position.
		StopCoroutine("MoveCoroutine");
		// Waiting on this slide keeps isPlaying set until body is back at the origin.
		yield return StartCoroutine("MoveCoroutine", moveDict);

		isPlaying = false;

		// Queued items are replayed until one starts an alert (a known enemy's create starts none);
		// that alert's own coroutine dequeues the next, draining the queue one alert at a time.
		while (notificationQueue.Count > 0 && !isPlaying) {
			Notification notification = notificationQueue.Dequeue();

			Debug.Log(notification.message);

			if (notification.message == Message.CharacterManager_Create_Enemy) {
				On_CharacterManager_Create_Enemy(notification);
			} else if (notification.message == Message.CharacterManager_Enemy_Unlocked) {
				On_CharacterManager_Enemy_Unlocked(notification);
			}
		}

	}

	IEnumerator AlphaCoroutine(object obj) {

		// Keys: targetAlpha and time are required floats, and gameObject and originAlpha are
		// optional; without gameObject the UIRect on this object is faded.
		var dict = (Dictionary<string, object>)obj;

		UIRect rect = GetComponent<UIRect>();

		if (dict.ContainsKey("gameObject")) {
			rect = ((GameObject)dict["gameObject"]).GetComponent<UIRect>();
		}


		float originAlpha = rect.alpha;
		float targetAlpha = (float)dict["targetAlpha"];
		float time = (float)dict["time"];

		if (dict.ContainsKey("originAlpha")) {
			originAlpha = (float)dict["originAlpha"];
		}

		float totalAlpha = originAlpha - targetAlpha;
		totalAlpha = Mathf.Abs(totalAlpha);

		// Example: origin 0, target 1 and time 0.3 give a speed of about 3.33 per second, about
		// 0.056 per frame at 60 fps, so roughly 18 frames.
		float speed = totalAlpha / time;

		float direction = 1;
		if (originAlpha > targetAlpha) {
			direction = -1;
		}

		float accumAlpha = 0f;

		rect.alpha = originAlpha;
		do {

			float deltaAlpha = Time.deltaTime * speed;
			accumAlpha += deltaAlpha;
			deltaAlpha *= direction;


			rect.alpha += deltaAlpha;

			// The step that pushes the accumulated change past the total can overshoot; the
			// assignment after the loop snaps to the exact target.
			if (accumAlpha > totalAlpha) {
				break;
			}

			yield return null;

		} while (true);

		rect.alpha = targetAlpha;

	}



	IEnumerator MoveCoroutine(object obj) {
		// Same shape as AlphaCoroutine: targetPosition and time are required, gameObject and
		// originPosition are optional, and when originPosition is given the object jumps there
		// first.
		var dict = (Dictionary<string, object>)obj;

		GameObject go = gameObject;

		if (dict.ContainsKey("gameObject")) {
			go = (GameObject)dict["gameObject"];
		}

		Vector3 originPos = go.transform.localPosition;
		Vector3 targetPos = (Vector3)dict["targetPosition"];
		float time = (float)dict["time"];

		Transform moveTransform = go.transform;

		if (dict.ContainsKey("originPosition")) {
			originPos = (Vector3)dict["originPosition"];
		}

		Vector3 direction = targetPos - originPos;
		float distance = direction.magnitude;
		float speed = distance / time;
		float accumDistance = 0f;

		direction = direction.normalized;

		moveTransform.localPosition = originPos;

		do {

			Vector3 deltaPos = direction * speed * Time.deltaTime;
			moveTransform.localPosition += deltaPos;

			accumDistance += deltaPos.magnitude;


			// The last step can pass the target, and the snap after the loop corrects it.
			if (accumDistance > distance) {
				break;
			}

			yield return null;
		} while (true);

		moveTransform.localPosition = targetPos;

	}



}
