/*
 * Announces its own enabling and disabling with its name and GameObject, and decides whether
 * promotionButton is visible. The button shows only when the system language is Korean and the
 * "YTop10" PlayerPrefs value is 0. The check reruns on each enable and whenever
 * YTop10Panel_Disabled is posted.
 */
using UnityEngine;
using System.Collections.Generic;

public class RenlavioPanel : MonoBehaviour
{
    public GameObject promotionButton;

    void Awake()
    {
        NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
        notificationCenter.AddObserver(On_YTop10Panel_Disabled, Message.YTop10Panel_Disabled);
    }

    void OnEnable()
    {
        Debug.Log(name);
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("name", name);
        userInfo.Add("gameObject", gameObject);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RenlavioPanel_Enabled, userInfo);

        SetPromotionButton();
    }

    void OnDisable()
    {
        // Posts only when a NotificationCenter instance still exists.
        if (SceneSingleton<NotificationCenter>.Instance != null)
        {
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("name", name);
            userInfo.Add("gameObject", gameObject);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RenlavioPanel_Disabled, userInfo);
        }
    }

    void SetPromotionButton()
    {
        if (promotionButton != null)
        {
            // Any stored value other than 0, or any language other than Korean, hides the button;
            // a null promotionButton skips the whole check.
            int isOpen = PlayerPrefs.GetInt("YTop10", 0);
            SystemLanguage sLanguage = Application.systemLanguage;

            Debug.Log(sLanguage);

            if (sLanguage == SystemLanguage.Korean)
            {
                if (isOpen == 0)
                {
                    promotionButton.SetActive(true);
                }
                else
                {
                    promotionButton.SetActive(false);
                }
            }
            else
            {
                promotionButton.SetActive(false);
            }
        }
    }

    void On_YTop10Panel_Disabled(Notification notification)
    {
        SetPromotionButton();
    }
}
