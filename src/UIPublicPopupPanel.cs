/*
 * Shows one modal popup at a time, built from inspector-defined popup entries looked up by name,
 * and queues further requests until the current popup is closed. Requests come in through
 * ShowPopup or through the new-character and mission-complete notifications. Each request is a
 * dictionary with a "name" key plus extra data that Set uses to fill the "###" placeholder. Set
 * fills the labels and button layout, then ShowCoroutine slides the popup in while fading in the
 * black background. A button click runs HideCoroutine, then the button's action string, posts a
 * click notification and pulls the next queued request; isShow is the shared gate between these
 * steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPublicPopupPanel : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel scriptLabel;
    public UIButton button1;
    public UILabel button1Label;
    public UIButton button2;
    public UILabel button2Label;
    public GameObject blackBackground;
    public GameObject popup;
    /// <summary>
    /// Inspector-filled source list; Awake copies each entry into popupDataDict by name, so two
    /// entries with the same name make Dictionary.Add throw.
    /// </summary>
    public List<PublicPopupData> popupDataList = new List<PublicPopupData>();
    public Dictionary<string, PublicPopupData> popupDataDict = new Dictionary<string, PublicPopupData>();
    public PublicPopupData currentPublicPopupData;
    /// <summary>
    /// The request dictionary of the popup now on screen; it is handed back in the click
    /// notifications so listeners get the extra data that came with it.
    /// </summary>
    public Dictionary<string, object> currentPopupDict;
    /// <summary>
    /// True from Set until HideCoroutine finishes; while true, new requests go to popupDictQueue
    /// instead of replacing the shown popup.
    /// </summary>
    public bool isShow;

    Queue<PublicPopupData> publicPopupDataQueue = new Queue<PublicPopupData>();
    /// <summary>
    /// Pending requests in arrival order; one is taken each time a button coroutine finishes
    /// closing the current popup.
    /// </summary>
    Queue<Dictionary<string, object>> popupDictQueue = new Queue<Dictionary<string, object>>();

    void Awake()
    {
        var notiCenter = SceneSingleton<NotificationCenter>.Instance;
        // Registered in Awake, so notifications posted from then on reach this panel.
        notiCenter.AddObserver(On_NewCharacter_Unlocked, Message.NewCharacter_Unlocked);
        notiCenter.AddObserver(On_UIResultController_MissionComplete, Message.UIResultcontroller_MissionComplete);

        for (int i = 0; i < popupDataList.Count; i++)
        {
            var popupData = popupDataList[i];
            popupDataDict.Add(popupData.name, popupData);

            // Inspector text holds a literal backslash followed by n; replacing that pair with a
            // real newline turns "A\\nB" into two label lines. Action strings get the same
            // treatment.
            popupData.button1Action = popupData.button1Action.Replace("\\n", "\n");
            popupData.button2Action = popupData.button2Action.Replace("\\n", "\n");

            popupData.button1Script = popupData.button1Script.Replace("\\n", "\n");
            popupData.button2Script = popupData.button2Script.Replace("\\n", "\n");
            popupData.script = popupData.script.Replace("\\n", "\n");
        }
    }

    public void ShowPopup(string name)
    {
        // Unknown names are logged and dropped, not queued.
        if (popupDataDict.ContainsKey(name))
        {
            var popupDict = new Dictionary<string, object>();
            popupDict.Add("name", name);

            // A request made while a popup is up waits in the queue rather than overwriting the
            // labels.
            if (!isShow)
            {
                Set(popupDict);
            }
            else
            {
                popupDictQueue.Enqueue(popupDict);
            }
        }
        else
        {
            Debug.LogError(string.Format("no publicPopupData [{0}]", name));
        }
    }

    public void ShowPopup(Dictionary<string, object> popupDict)
    {
        // The request must carry a string under "name"; a missing key throws before any lookup.
        var popupName = (string)popupDict["name"];

        if (popupDataDict.ContainsKey(popupName))
        {
            var popupData = popupDataDict[popupName];

            Debug.Log(isShow);
            
            if (!isShow)
            {
                Set(popupDict);
            }
            else
            {
                popupDictQueue.Enqueue(popupDict);
            }
        }
        else
        {
            Debug.LogWarning("popupDataDict has no name : " + popupName);
        }
    }

    void ShowPopupFromQueue()
    {
        Debug.Log("ShowPopupFromQueue()");
        // HideCoroutine has already cleared isShow when the click coroutines call this, so the
        // check fails only if the button action opened another popup first.
        if (!isShow && popupDictQueue.Count > 0)
        {
            var popupDict = popupDictQueue.Dequeue();
            Set(popupDict);
        }
    }

    public void Set(PublicPopupData publicPopupData)
    {
        // Set synchronously, so a second request in the same frame is queued rather than drawn
        // over this one.
        isShow = true;
        currentPublicPopupData = publicPopupData;

        titleLabel.text = "C:/Cursor/" + publicPopupData.title;
        scriptLabel.text = publicPopupData.script;
        button1Label.text = publicPopupData.button1Script;
        button2Label.text = publicPopupData.button2Script;
        if (publicPopupData.name == "review1")
        {
            GameUtility.reviewSeen = 1;
        }

        // A buttonCount of 1 centres the only button at x 0; any other value shows both buttons at
        // x -90 and 90, all at y -80.
        if (publicPopupData.buttonCount == 1)
        {
            var pos = new Vector3(0, -80, 0);
            button2.gameObject.SetActive(false);
            button1.transform.localPosition = pos;
        }
        else
        {
            var pos1 = new Vector3(-90, -80, 0);
            var pos2 = new Vector3(90, -80, 0);
            button2.gameObject.SetActive(true);
            button1.transform.localPosition = pos1;
            button2.transform.localPosition = pos2;
        }

        // Labels are already filled; the slide-in runs over the following frames.
        StartCoroutine("ShowCoroutine");
    }

    public void Set(Dictionary<string, object> popupDict)
    {
        currentPopupDict = popupDict;
        var popupName = (string)popupDict["name"];
        var popupData = popupDataDict[popupName];

        // The base Set runs first so the placeholder replacement below works on the label text it
        // wrote and on the currentPublicPopupData it stored.
        Set(popupData);

        if (popupName == "newcharacter")
        {
            // For example, a script "You unlocked ###!" with a character named Ace becomes "You
            // unlocked Ace!".
            scriptLabel.text = scriptLabel.text.Replace("###", ((PlayerGoodsData)popupDict["playerGoodsData"]).name);
        }
        else if (popupName == "mission_complete")
        {
            var missionData = (MissionData)popupDict["missionData"];
            scriptLabel.text = scriptLabel.text.Replace("###", missionData.description1);
            // The stored entry's first action is replaced, so button 1 leads to ButtonAction's
            // reward branch. If reward were "gold:100" the action would be "reward:gold:100",
            // which that branch strips and splits into "gold" and "100".
            currentPublicPopupData.button1Action = "reward:" + missionData.reward;
        }
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    void ButtonAction(string actionStr)
    {
        // Branches are tested with Contains in this order, so the first match wins.
        // "popup:review2" opens review2 right away, because isShow is already false, and queued
        // requests wait behind it.
        if (actionStr.Contains("popup:"))
        {
            var popupAction = actionStr.Split(':');
            var command = popupAction[0];
            var popupName = popupAction[1];

                ShowPopup(popupName);
        }

        else if (actionStr.Contains("go_review"))
        {
            // The PlayerPrefs flag is written before the store page is opened.
            PlayerPrefs.SetInt("review", 1);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.pribezo.cursor&reviewId=0");
        }

        else if (actionStr.Contains("mail"))
        {
        }
        else if (actionStr.Contains("reward"))
        {
            actionStr = actionStr.Replace("reward:", string.Empty);

            var actionParam = actionStr.Split(':');
            var rewardType = actionParam[0];
            var value = actionParam[1];

        }
    }

    /// <summary>
    /// The review popups log which answer was picked before the shared sound and close handling.
    /// </summary>
    public void OnButton1Clicked()
    {
        if (currentPublicPopupData.name == "review1")
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("review", "click", "enjoyno", 1);
        }
        else if (currentPublicPopupData.name == "review2")
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("review", "click", "reviewno", 1);
        }
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
        // The action runs from the coroutine, so it happens only after the hide animation has
        // finished.
        StartCoroutine("Button1ClickedCoroutine");
    }

    public void OnButton2Clicked()
    {
        if (currentPublicPopupData.name == "review1")
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("review", "click", "enjoyyes", 1);
        }
        else if (currentPublicPopupData.name == "review2")
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("review", "click", "reviewyes", 1);
        }
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
        StartCoroutine("Button2ClickedCoroutine");
    }

    /// <summary>
    /// Moves at constant speed distance/time. For 1000 units in 0.2 s the speed is 5000 units/s,
    /// about 83 units a frame at 60 fps, so roughly 12 frames. The last step overshoots and is
    /// snapped back to the target.
    /// </summary>
    IEnumerator MoveCoroutine(object obj)
    {
        var dict = (Dictionary<string, object>)obj;
        var go = gameObject;
        if (dict.ContainsKey("gameObject"))
        {
            go = (GameObject)dict["gameObject"];
        }

        var originPos = go.transform.localPosition;
        var targetPos = (Vector3)dict["targetPosition"];
        var time = (float)dict["time"];
        var moveTransform = go.transform;

        // A given start position replaces the object's current one, and the object jumps there
        // first.
        if (dict.ContainsKey("originPosition"))
        {
            originPos = (Vector3)dict["originPosition"];
        }

        var direction = targetPos - originPos;
        var distance = direction.magnitude;
        var speed = distance / time;
        var accumDistance = 0f;

        direction = direction.normalized;

        moveTransform.localPosition = originPos;
        Debug.Log(originPos);

        while (true)
        {
            var deltaPos = direction * speed * Time.deltaTime;
            moveTransform.localPosition += deltaPos;
            accumDistance += deltaPos.magnitude;

            // The loop ends only once accumulated travel exceeds the total; the final assignment
            // removes the overshoot.
            if (accumDistance > distance)
            {
                break;
            }
            yield return null;
        }

        moveTransform.localPosition = targetPos;
    }

    /// <summary>
    /// Scales uniformly at a constant rate from originScale (default: this transform's x scale) to
    /// targetScale, then snaps to the exact target.
    /// </summary>
    IEnumerator ScaleCoroutine(object obj)
    {
        var dict = (Dictionary<string, object>)obj;
        var originScale = transform.localScale.x;
        var targetScale = (float)dict["targetScale"];
        var time = (float)dict["time"];
        var scaleTransform = transform;

        if (dict.ContainsKey("originScale"))
        {
            originScale = (float)dict["originScale"];
        }
        if (dict.ContainsKey("gameObject"))
        {
            scaleTransform = ((GameObject)dict["gameObject"]).transform;
        }

        var totalScale = originScale - targetScale;
        totalScale = Mathf.Abs(totalScale);

        var speed = totalScale / time;
        var direction = 1f;
        if (originScale > targetScale)
        {
            direction = -1;
        }

        var accumScale = 0f;
        scaleTransform.localScale = Vector3.one * originScale;

        while (true)
        {
            var deltaScale = Time.deltaTime * speed;
            accumScale += deltaScale;
            // accumScale tracks unsigned progress toward totalScale, while the applied step
            // carries the sign, so shrinking ends just like growing.
            deltaScale *= direction;

            var currentScale = scaleTransform.transform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;
            scaleTransform.localScale = currentScale;

            if (accumScale > totalScale)
            {
                break;
            }
            yield return null;
        }

        scaleTransform.localScale = Vector3.one * targetScale;
    }

    /// <summary>
    /// Fades the UIRect of the given object, or of this one, at constant speed and then snaps to
    /// the target alpha.
    /// </summary>
    IEnumerator AlphaCoroutine(object obj)
    {
        var dict = (Dictionary<string, object>)obj;
        var rect = GetComponent<UIRect>();

        if (dict.ContainsKey("gameObject"))
        {
            rect = ((GameObject)dict["gameObject"]).GetComponent<UIRect>();
        }

        var originAlpha = rect.alpha;
        var targetAlpha = (float)dict["targetAlpha"];
        var time = (float)dict["time"];

        if (dict.ContainsKey("originAlpha"))
        {
            originAlpha = (float)dict["originAlpha"];
        }

        var totalAlpha = originAlpha - targetAlpha;
        totalAlpha = Mathf.Abs(totalAlpha);

        var speed = totalAlpha / time;
        var direction = 1f;
        if (originAlpha > targetAlpha)
        {
            direction = -1;
        }

        var accumAlpha = 0f;
        rect.alpha = originAlpha;

        while (true)
        {
            var deltaAlpha = Time.deltaTime * speed;
            
            accumAlpha += deltaAlpha;
            // As in ScaleCoroutine, the unsigned step is summed first so a fade-out can still
            // reach totalAlpha.
            deltaAlpha *= direction;

            rect.alpha += deltaAlpha;

            if (accumAlpha > totalAlpha)
            {
                break;
            }
            yield return null;
        }

        rect.alpha = targetAlpha;
    }
    /// <summary>
    /// The popup drops from y 1000 to the centre in 0.2 s while the background fades from 0 to 0.7.
    /// Both run at once, and only the move is awaited.
    /// </summary>
    IEnumerator ShowCoroutine()
    {
        isShow = true;

        var moveDict = new Dictionary<string, object>();
        var alphaDict = new Dictionary<string, object>();

        var originPos = new Vector3(0, 1000, 0);
        var targetPos = Vector3.zero;
        var time = 0.2f;

        var originAlpha = 0f;
        var targetAlpha = 0.7f;

        moveDict.Add("originPosition", originPos);
        moveDict.Add("targetPosition", targetPos);
        moveDict.Add("time", time);
        moveDict.Add("gameObject", popup);

        alphaDict.Add("originAlpha", originAlpha);
        alphaDict.Add("targetAlpha", targetAlpha);
        alphaDict.Add("time", time);
        alphaDict.Add("gameObject", blackBackground);

        // The background is brought back to the centre because HideCoroutine parks it at y 1000.
        blackBackground.transform.localPosition = Vector3.zero;
        StartCoroutine("AlphaCoroutine", alphaDict);
        yield return StartCoroutine("MoveCoroutine", moveDict);

        var userInfo = new Dictionary<string, object>();
        // The name here is this GameObject's name, not the popup's.
        userInfo.Add("name", name);
        userInfo.Add("gameObject", gameObject);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PublicPopupPanel_Enabled, userInfo);
    }

    /// <summary>
    /// Reverses ShowCoroutine: the popup rises to y 1000 while the background fades from 0.7 to 0.
    /// </summary>
    IEnumerator HideCoroutine()
    {
        var moveDict = new Dictionary<string, object>();
        var alphaDict = new Dictionary<string, object>();

        var originPos = Vector3.zero;
        var targetPos = new Vector3(0, 1000, 0);
        var time = 0.2f;

        var originAlpha = 0.7f;
        var targetAlpha = 0f;

        moveDict.Add("originPosition", originPos);
        moveDict.Add("targetPosition", targetPos);
        moveDict.Add("time", time);
        moveDict.Add("gameObject", popup);

        alphaDict.Add("originAlpha", originAlpha);
        alphaDict.Add("targetAlpha", targetAlpha);
        alphaDict.Add("time", time);
        alphaDict.Add("gameObject", blackBackground);

        StartCoroutine("AlphaCoroutine", alphaDict);
        yield return StartCoroutine("MoveCoroutine", moveDict);

        // Once transparent, the background is moved off-screen at y 1000.
        blackBackground.transform.localPosition = new Vector3(0, 1000, 0);

        // Cleared only after the animation, so requests made during the hide are still queued.
        isShow = false;

        if (SceneSingleton<NotificationCenter>.Instance != null)
        {
            var userInfo = new Dictionary<string, object>();
            userInfo.Add("name", name);
            userInfo.Add("gameObject", gameObject);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PublicPopupPanel_Disabled, userInfo);
        }
    }

    IEnumerator Button1ClickedCoroutine()
    {
        yield return StartCoroutine("HideCoroutine");

        // The notification data is captured before ButtonAction runs. A "popup:" action calls Set,
        // which replaces currentPublicPopupData and currentPopupDict, but listeners still get the
        // popup that was clicked.
        var userInfo = new Dictionary<string, object>();
        userInfo.Add("publicPopupData", currentPublicPopupData);
        userInfo.Add("popupDict", currentPopupDict);
        ButtonAction(currentPublicPopupData.button1Action);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PublicPopupPanel_Button1_Clicked, userInfo);

        // Shows the next queued request, unless the button action already opened a popup.
        ShowPopupFromQueue();
    }

    IEnumerator Button2ClickedCoroutine()
    {
        yield return StartCoroutine("HideCoroutine");

        // Same capture order as button 1, for the same reason.
        var userInfo = new Dictionary<string, object>();
        userInfo.Add("publicPopupData", currentPublicPopupData);
        userInfo.Add("popupDict", currentPopupDict);
        ButtonAction(currentPublicPopupData.button2Action);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PublicPopupPanel_Button2_Clicked, userInfo);
        // Runs after the notification, so listeners see the click before any queued popup appears.
        ShowPopupFromQueue();
    }

    void On_NewCharacter_Unlocked(Notification notification)
    {
        var playerGoodsData = (PlayerGoodsData)notification.userInfo["playerGoodsData"];
        // The name goes with the popup, so a queued one gets it when it is shown.
        var popupDict = new Dictionary<string, object>();
        popupDict.Add("name", "newcharacter");
        popupDict.Add("playerGoodsData", playerGoodsData);
        ShowPopup(popupDict);
    }

    void On_UIResultController_MissionComplete(Notification notification)
    {
        Debug.Log("On_UIResultController_MissionComplete");
        var missionData = (MissionData)notification.userInfo["missionData"];
        // Set does not read playerMissionData. It travels in the request dictionary and reaches
        // click listeners through the "popupDict" entry.
        var playerMissionData = (PlayerMissionData)notification.userInfo["playerMissionData"];

        var popupDict = new Dictionary<string, object>();
        popupDict.Add("name", "mission_complete");
        popupDict.Add("missionData", missionData);
        popupDict.Add("playerMissionData", playerMissionData);

        // Queued like any other request if a popup is already showing.
        ShowPopup(popupDict);
    }
}
