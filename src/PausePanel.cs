/*
 * Announces when this panel is enabled or disabled, passing the object and its name in userInfo.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {

	void OnEnable() {
		var dict = new System.Collections.Generic.Dictionary<string, object>();
		dict.Add("gameObject", gameObject);
		dict.Add("name", name);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PausePanel_Enabled, dict);
	}

	void OnDisable() {
		// Posting is skipped when no NotificationCenter instance is returned.
		if (SceneSingleton<NotificationCenter>.Instance != null) {
			var dict = new System.Collections.Generic.Dictionary<string, object>();
			dict.Add("gameObject", gameObject);
			dict.Add("name", name);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PausePanel_Disabled, dict);
		}
	}

}
