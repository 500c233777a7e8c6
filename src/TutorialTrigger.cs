/*
 * Reports a rocket player entering this collider to the notification center, passing a step
 * message and this trigger; it can switch itself off so it reports only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialTrigger : MonoBehaviour {

    public string triggerMessage = string.Empty;
    public bool IsDisableWhenPass;
    void OnTriggerEnter(Collider col)
    {
        RocketPlayer player = col.GetComponent<RocketPlayer>();
        if (player != null)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // An empty message falls back to the object's name and is stored, so later entries
            // reuse it.
            if (triggerMessage == string.Empty)
                triggerMessage = name;
            dict.Add("triggerMessage", triggerMessage);
            dict.Add("tutorialTrigger", this);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.TutorialTrigger_RocketPlayer_Enter, dict);
            if (IsDisableWhenPass)
                gameObject.SetActive(false);
        }
    }
}
