/*
 * Runs the options popup, which grows out of a tray position in the scene and shrinks back into
 * it. Show and Hide post focus notifications and restart the show or hide coroutine. Each of those
 * starts parallel move, scale and alpha coroutines, waits only for the alpha one, then posts
 * OptionPanel_Enabled or OptionPanel_Disabled. UIWindowPanel.windowPanelList gains this panel
 * after the show animation and loses it at the start and end of a hide. The toggle buttons flip
 * option flags inherited from UIBaseOption, persist them to PlayerPrefs and post
 * UI_Option_Changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIOptionPanel : UIBaseOption
{
    UIPanel panel;
    /// <summary>
    /// Read in Awake from the "TrayPosition(ForOptionPanel)" object; HideCoroutine animates the
    /// panel back to it.
    /// </summary>
    Vector3 trayPosition;

    public bool isShow;

    protected override void Awake()
    {
        base.Awake();
        panel = GetComponent<UIPanel>();
        trayPosition = GameObject.Find("TrayPosition(ForOptionPanel)").transform.localPosition;
        // Calling Hide here starts the panel collapsed: when active, it animates to the tray at
        // zero scale and alpha.
        Hide();
    }

    /// <summary>
    /// Passing by ref lets one method flip any of the inherited flags. bool.ToString stores "True"
    /// or "False", and SetOptionSprite from the base class updates the icon.
    /// </summary>
    void OptionSwitch(string optionKeyName, string optionSpriteName,ref bool optionValue, ref UISprite optionSprite)
    {
        optionValue = !optionValue;
        PlayerPrefs.SetString(optionKeyName, optionValue.ToString());
        SetOptionSprite(optionSpriteName,optionValue,optionSprite);
    }

    public void Show()
    {
        Debug.Log("show");
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("focusName", name);
        userInfo.Add("focusGameObject", gameObject);
        Debug.Log(1);


        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Window_Focused,userInfo);
        Debug.Log(2);

        isShow = true;
        System.Func<IEnumerator> showFunc = ShowCoroutine;
        // StopAllCoroutines cancels a running hide and its move, scale and alpha steps, so two
        // animations never drive the transform at once.
        StopAllCoroutines();
        StartCoroutine(showFunc.Method.Name);
    }

    public void Hide()
    {
        Debug.Log("hide");
        isShow = false;

        // Removed right away, so the panel stops counting as an open window while the hide
        // animation is still playing.
        if (UIWindowPanel.windowPanelList.Contains(gameObject))
        {
            UIWindowPanel.windowPanelList.Remove(gameObject);
        }

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("focusName", name);
        userInfo.Add("focusGameObject", gameObject);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Window_Focus_Out, userInfo);

        // Unity cannot start a coroutine on an inactive GameObject, so the hide animation is only
        // started when the object is active.
        if (gameObject.activeSelf)
        {


            System.Func<IEnumerator> hideFunc = HideCoroutine;
            StopAllCoroutines();
            StartCoroutine(hideFunc.Method.Name);

        }

    }

    private IEnumerator ShowCoroutine()
    {
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Popup_Enable);

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("targetPos", Vector3.zero);
        dict.Add("targetScale", 1f);
        dict.Add("targetAlpha", 1f);

        System.Func<IEnumerator, object> moveFunc = MoveCoroutine;
        StopCoroutine(moveFunc.Method.Name);
        StartCoroutine(moveFunc.Method.Name, dict);

        System.Func<IEnumerator, object> scaleFunc = ScaleCoroutine;
        StopCoroutine(scaleFunc.Method.Name);
        StartCoroutine(scaleFunc.Method.Name, dict);

        System.Func<IEnumerator, object> alphaFunc = AlphaCoroutine;
        StopCoroutine(alphaFunc.Method.Name);
        // The three coroutines advance at the same 0.2-second rate, so yielding on the alpha
        // coroutine alone lets the show finish at about the time the move and scale do.
        yield return StartCoroutine(alphaFunc.Method.Name, dict);

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("name",name);
        userInfo.Add("gameObject",gameObject);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.OptionPanel_Enabled,userInfo);

        // The panel joins windowPanelList only after the animation completes.
        if (!UIWindowPanel.windowPanelList.Contains(gameObject))
        {
            UIWindowPanel.windowPanelList.Add(gameObject);
        }
    }

    private IEnumerator HideCoroutine()
    {
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Popup_Disable);

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("targetPos", trayPosition);
        dict.Add("targetScale", 0f);
        dict.Add("targetAlpha", 0f);


        System.Func<IEnumerator, object> moveFunc = MoveCoroutine;
        StopCoroutine(moveFunc.Method.Name);
        StartCoroutine(moveFunc.Method.Name, dict);

        System.Func<IEnumerator, object> scaleFunc = ScaleCoroutine;
        StopCoroutine(scaleFunc.Method.Name);
        StartCoroutine(scaleFunc.Method.Name, dict);

        System.Func<IEnumerator, object> alphaFunc = AlphaCoroutine;
        StopCoroutine(alphaFunc.Method.Name);
        yield return StartCoroutine(alphaFunc.Method.Name, dict);

        if (SceneSingleton<NotificationCenter>.Instance != null)
        {
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("name", name);
            userInfo.Add("gameObject", gameObject);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.OptionPanel_Disabled, userInfo);

            if (UIWindowPanel.windowPanelList.Contains(gameObject))
            {
                UIWindowPanel.windowPanelList.Remove(gameObject);
            }

            Dictionary<string, object> userInfo2 = new Dictionary<string, object>();
            userInfo2.Add("focusName", name);
            userInfo2.Add("focusGameObject", gameObject);

            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Window_Focus_Out,userInfo2);

        }

    }

    /// <summary>
    /// The speed is distance / 0.2 per second, so the move takes about 0.2 s at any distance. For
    /// example, 400 units at a deltaTime of 0.02 gives 40-unit steps. The loop stops once the
    /// accumulated distance passes the total, and the final line snaps the panel onto the target.
    /// </summary>
    private IEnumerator MoveCoroutine(object obj)
    {
        Dictionary<string, object> posDict = (Dictionary<string, object>)obj;

        Vector3 originPos = transform.localPosition;
        Vector3 targetPos = (Vector3)posDict["targetPos"];
        Vector3 direction = targetPos - originPos;
        float distance = direction.magnitude;
        float accumDistance = 0f;

        direction = direction.normalized;

        transform.localPosition = originPos;

        while (true)
        {
            Vector3 deltaPos = direction * Time.deltaTime * distance / 0.2f;

            transform.localPosition += deltaPos;

            accumDistance += deltaPos.magnitude;
            if (accumDistance > distance)
            {
                break;
            }
            yield return null;
        }

        transform.localPosition = targetPos;
    }

    /// <summary>
    /// Changes all three axes by 5 units per second, starting from the x scale, so a full 0 to 1
    /// change takes about 0.2 s. When the start equals the target, the first step already exceeds a
    /// total of zero and the scale snaps to the target.
    /// </summary>
    private IEnumerator ScaleCoroutine(object obj)
    {
        Dictionary<string, object> scaleDict = (Dictionary<string, object>)obj;

        float originScale = transform.localScale.x;
        float targetScale = (float)scaleDict["targetScale"];
        float totalScale = originScale - targetScale;
        totalScale = Mathf.Abs(totalScale);

        float direction = 1f;

        if (originScale > targetScale)
        {
            direction = -1f;
        }

        float accumScale = 0f;

        while (true)
        {
            float deltaScale = Time.deltaTime / 0.2f;

            accumScale += deltaScale;

            deltaScale = deltaScale * direction;

            Vector3 currentScale = transform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;
            transform.localScale = currentScale;

            if (accumScale > totalScale)
            {
                break;
            }
            yield return null;
        }

        transform.localScale = Vector3.one * targetScale;
    }

    /// <summary>
    /// Follows the same pattern as ScaleCoroutine on UIPanel.alpha: 5 units per second, then a snap
    /// to the exact target.
    /// </summary>
    private IEnumerator AlphaCoroutine(object obj)
    {
        Dictionary<string, object> alphaDict = (Dictionary<string, object>)obj;

        float originAlpha = panel.alpha;
        float targetAlpha = (float)alphaDict["targetAlpha"];
        float totalAlpha = originAlpha - targetAlpha;
        totalAlpha = Mathf.Abs(totalAlpha);

        float direction = 1f;

        if (originAlpha > targetAlpha)
        {
            direction = -1f;
        }

        float accumAlpha = 0f;

        while (true)
        {

            float deltaAlpha = Time.deltaTime / 0.2f;

            accumAlpha += deltaAlpha;

            deltaAlpha = deltaAlpha * direction;


            panel.alpha += deltaAlpha;

            if (accumAlpha > totalAlpha)
            {
                break;
            }
            yield return null;
        }


        panel.alpha = targetAlpha;
    }

    public void OnBGMButtonClicked()
    {
        OptionSwitch("bgm", bgmSpriteName, ref bgm, ref bgmSprite);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Option_Changed);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

        // Logs the value after the flip, that is, the new setting.
        SceneSingleton<GoogleAnalytics>.Instance.LogSoundEvent("bgm", bgm);
    }

    public void OnSoundButtonClicked()
    {
        OptionSwitch("sound", soundSpriteName, ref sound, ref soundSprite);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Option_Changed);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

        SceneSingleton<GoogleAnalytics>.Instance.LogSoundEvent("effect", sound);
    }

    public void OnPushNotificationButtonClicked()
    {
        OptionSwitch("pushNotification", pushNotificationSpriteName, ref pushNotification, ref pushNotificationSprite);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UI_Option_Changed);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
    }

    public void OnTutorialButtonClicked()
    {
        // Resetting fingerCount to 0 keeps UIFinger, which hides itself above 3, visible when the
        // tutorial scene loads.
        PlayerPrefs.SetInt("fingerCount", 0);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
        SceneSingleton<GoogleAnalytics>.Instance.LogEvent("tutorial", "click", "optionretry", 1L);
        Application.LoadLevel("Default Tutorial");
    }
}
