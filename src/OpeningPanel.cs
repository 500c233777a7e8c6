/*
 * Runs the pre-game countdown: a blinking detection banner and a 3-2-1-START label that posts
 * notifications at the start, at one and at the end. After one second it activates the opening
 * animation object, and the panel hides itself when the countdown ends.
 */
using UnityEngine;
using System.Collections;

public class OpeningPanel : MonoBehaviour {

	public GameObject virusDetected;
	public UILabel countLabel;
	public GameObject openingAnimation;

	void Awake() {
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
	}

	public void PlayOpeningAnimation() {
		// Coroutines cannot be started on an inactive object, so nothing starts while the panel is
		// hidden.
		if (gameObject.activeInHierarchy) {
			StartCoroutine("TurnOnOffAnimation", virusDetected);
			StartCoroutine("CountAnimation");
			StartCoroutine("ShowAnimationCoroutine");
		}
	}

	public void PlayContinueAnimation() {
		StartCoroutine("CountAnimation");
	}

	IEnumerator TurnOnOffAnimation(object obj) {
		var go = (GameObject)obj;

		bool active = go.activeSelf;
		int count = 0;
		do {
			active = !active;
			go.SetActive(active);

			count ++;

			// Breaks after the eleventh toggle, so the banner ends in the opposite state from
			// where it began; ten 0.3 s waits make the blink last three seconds.
			if (count > 10) {
				break;
			}

			yield return new WaitForSeconds(0.3f);

		} while (true);
	}

	IEnumerator CountAnimation() {
		// Starting just below 4 makes the truncated label read 3, then 2, then 1, each for about a
		// second.
		float count = 3.99f;

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.OpeningPanel_Count_Start);

		while (count > 1f) {
			count -= GameUtility.deltaTime;

			countLabel.text = ((int)count).ToString();

			yield return null;
		}

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.OpeningPanel_Count_One);

		countLabel.text = "START";
		yield return new WaitForSeconds(0.5f);


		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.OpeningPanel_Count_End);

		// Deactivating the panel also stops any of its coroutines that are still running.
		gameObject.SetActive(false);


	}

	IEnumerator ShowAnimationCoroutine() {
		yield return new WaitForSeconds(1f);

		openingAnimation.SetActive(true);
	}

}
