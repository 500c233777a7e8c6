/*
 * Shows a combo count whenever a combo-up notification arrives, then scales the popup from 1 to
 * 1.5 while fading its panel from alpha 1 to 0 over one second. The notification handler writes
 * both labels and starts ScaleUpAnimation, which resets scale and alpha and stops earlier runs. It
 * then starts the scale and alpha coroutines with one shared settings dictionary. Both coroutines
 * read their start value from the current state, step toward the target each frame, and snap to
 * the exact target at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIComboPopupLabel : MonoBehaviour {
	public UILabel comboLabel, label;
	UIPanel panel;
	void Awake () {
		panel = GetComponent<UIPanel>();
		NotificationCenter nc = SceneSingleton<NotificationCenter>.Instance;
		nc.AddObserver(On_ScoreManager_ComboUp, Message.ScoreManager_ComboUp);
	}
	void On_ScoreManager_ComboUp (Notification notification) {
		// The notification must carry an int under "combo"; for a combo of 7, label shows "7" and
		// comboLabel shows "7 combo".
		int combo = (int)notification.userInfo["combo"];
		label.text = combo.ToString();
		comboLabel.text = combo + " combo";
		System.Func<IEnumerator> scaleUpAnimation = ScaleUpAnimation;
		// The coroutine is started by its method name, taken from the delegate, so the name stays
		// correct if the method is renamed.
		StartCoroutine(scaleUpAnimation.Method.Name);
	}
	IEnumerator ScaleUpAnimation () {
		// Alpha and scale are reset before StopAllCoroutines so a combo arriving mid-animation
		// starts the tween again from full size and full opacity.
		panel.alpha = 1.0f;
		this.transform.localScale = Vector3.one;
		StopAllCoroutines();
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["targetScale"] = 1.5f;
		dict["targetAlpha"] = 0.0f;
		dict["time"] = 1.0f;
		System.Func<object, IEnumerator> scaleCoroutine = ScaleCoroutine;
		System.Func<object, IEnumerator> alphaCoroutine = AlphaCoroutine;
		// The string form of StartCoroutine passes the single dictionary argument, so both
		// coroutines share the same targetScale, targetAlpha and time values.
		StartCoroutine(scaleCoroutine.Method.Name, dict);
		StartCoroutine(alphaCoroutine.Method.Name, dict);
		yield break;
	}
	IEnumerator ScaleCoroutine (object obj) {	
		Dictionary<string, object> scaleDict = (Dictionary<string, object>)obj;
		float originScale	= this.transform.localScale.x;
		float targetScale	= (float)scaleDict["targetScale"];
		float time			= (float)scaleDict["time"];
		// With origin 1 and target 1.5, totalScale is 0.5 and the rate is 0.5 per second; a 0.02 s
		// frame adds 0.01 to each axis, so the loop ends after about 50 frames.
		float totalScale	= originScale - targetScale;
		totalScale			= Mathf.Abs(totalScale);
		float deltaScaleValue =  totalScale / time;
		
		float direction = 1.0f;
		if (originScale > targetScale) {
			direction = -1.0f;
		}
		float accumScale = 0.0f;
		while (true) {
			float deltaScale = (GameUtility.deltaTime *  deltaScaleValue);
			accumScale += deltaScale;
			deltaScale *= direction;
			
			Vector3 currentScale = this.transform.localScale;
			currentScale.x += deltaScale;
			currentScale.y += deltaScale;
			currentScale.z += deltaScale;
			this.transform.localScale = currentScale;
			// The check comes after the step is applied, so the last frame can overshoot; the
			// assignment after the loop sets the scale to exactly targetScale.
			if (accumScale > totalScale) {
				break;
			}
			yield return null;
		}
		this.transform.localScale = Vector3.one * targetScale;
	}

	IEnumerator AlphaCoroutine (object obj) {	
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;
		float originAlpha	= panel.alpha;
		float targetAlpha	= (float)dict["targetAlpha"];
		float time			= (float)dict["time"];
		// From alpha 1 to 0 over 1 s, the rate is 1 per second and direction is -1, so each frame
		// subtracts deltaTime until the accumulated change passes 1.
		float totalAlpha	= originAlpha - targetAlpha;
		totalAlpha			= Mathf.Abs(totalAlpha);
		float deltaValue =  totalAlpha / time;
		
		float direction = 1.0f;
		if (originAlpha > targetAlpha) {
			direction = -1.0f;
		}
		float accumAlpha = 0.0f;
		while (true) {
			float deltaAlpha = (Time.deltaTime *  deltaValue);
			accumAlpha += deltaAlpha;
			deltaAlpha *= direction;
			panel.alpha += deltaAlpha;
			if (accumAlpha > totalAlpha) {
				break;
			}
			yield return null;
		}
		// Sets the exact target, since the last frame may have stepped past it.
		panel.alpha = targetAlpha;
	}
}
