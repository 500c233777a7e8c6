/*
 * Fades a black backdrop in while any popup is open and out once none are, by counting popup
 * enable and disable notifications.
 */
using UnityEngine;
using System.Collections;

public class UIBlackScreen : MonoBehaviour {

    public UIPanel panel;
    public UISprite blackScreenSprite;
    /// <summary>
    /// Number of open popups. Each notification restarts the fade by name, so only the latest
    /// direction runs.
    /// </summary>
    public int popupEnableCount;

	void Awake () 
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        center.AddObserver(On_UI_Popup_Enable, Message.UI_Popup_Enable);
        center.AddObserver(On_UI_Popup_Disable, Message.UI_Popup_Disable);
        
	}
	
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    IEnumerator BlackScreenEnableCoroutine()
    {
        if (popupEnableCount > 0)
        {
            blackScreenSprite.gameObject.SetActive(true);
            // Alpha rises by 3 per second, so going from 0 to 1 takes about a third of a second;
            // it is then clamped to exactly 1.
            while (panel.alpha < 1f)
            {
                panel.alpha += Time.deltaTime * 3f;
                yield return null;
            }
            panel.alpha = 1f;
        }
        else
        {
            while (panel.alpha > 0f)
            {
                panel.alpha -= Time.deltaTime * 3f;
                yield return null;
            }
            blackScreenSprite.gameObject.SetActive(false);
            panel.alpha = 0f;
            // A count that fell below zero is reset to 0 here once the fade-out finishes.
            popupEnableCount = 0;
        }
    }

    void On_UI_Popup_Enable(Notification notification)
    {
        popupEnableCount++;
        StopCoroutine("BlackScreenEnableCoroutine");
        StartCoroutine("BlackScreenEnableCoroutine");
    }

    void On_UI_Popup_Disable(Notification notification)
    {
        popupEnableCount--;
        StopCoroutine("BlackScreenEnableCoroutine");
        StartCoroutine("BlackScreenEnableCoroutine");
    }
}
