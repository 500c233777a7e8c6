/*
 * Shows the end-of-game result panel and handles its buttons. Start reads the current and all-time
 * ScoreData from PlayerPrefs, writes a four-line summary into scoreLabel, and posts
 * ErrorPanel_Enabled. OnEnable fits the backdrop to the screen, starts the scrolling-label and
 * back-key coroutines, and shows the ads button only when ADManager reports a video is available.
 * The main and retry buttons post ErrorPanel_Disabled, play the panel's Animation and load a scene
 * a second later; the ads button's reward arrives later through the ad-finished notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIErrorPanel : MonoBehaviour
{
    /// <summary>
    /// Resized in OnEnable to fill the screen: its height is the UIRoot active height and its width
    /// follows the camera aspect.
    /// </summary>
    public UISprite sprite;
    public UISprite blackBackground;
    public UILabel notErrorScreenLabel;
    public UILabel scoreLabel;
    public UIButton adsButton;

    private UIRoot root;
    private UICamera uiCamera;

    public float count;

    private ScoreData scoreData;
    private ScoreData allTimeScoreData;
    private UserData userData;
    private bool isAdsButtonMoved;

    /// <summary>
    /// Both ad-outcome handlers registered here hide the ads button, so the button disappears
    /// whether the video finished or was cancelled.
    /// </summary>
    private void Awake()
    {
        NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
        notificationCenter.AddObserver(On_AdManager_UnityAds_Canceled, Message.AdManager_UnityAds_Canceled, null);
        notificationCenter.AddObserver(On_AdManager_UnityAds_Finished, Message.AdManager_UnityAds_Finished, null);
    }

    private void Start()
    {
        if (SceneSingleton<GoogleAnalytics>.Instance)
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogScreen("gameEndingScene");
        }        

        // Later lines read currentScore, currentKill, currentBug and currentCoin from the first
        // record, and only maxScore from the second.
        scoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("scoreData");
        allTimeScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData");

        userData = SceneSingleton<DataLoader>.Instance.UserData;

        string resultString = GetResultByteString(scoreData.currentScore);
        string maxScoreString = GetResultByteString(allTimeScoreData.maxScore);
        string killBugString = scoreData.currentKill.ToString();
        string bugString = scoreData.currentBug.ToString();
        string coinString = scoreData.currentCoin.ToString();

        // The label is built as four lines: current score, all-time best, kills over bugs, and
        // coins with the daily bonus. The cast truncates, so dailyBonusValue 0.25 gives "+25%" and
        // 0.129 gives "+12%".
        resultString = resultString + "\n" + maxScoreString;
        int bonusPercent = ((int)(GameUtility.dailyBonusValue * 100f));
        resultString = resultString + "\n" + killBugString + " / " + bugString;
        resultString = resultString + "\n" + coinString + " (Daily Bonus +" + bonusPercent + "%)";

        scoreLabel.text = resultString;

        // The payload carries the panel's GameObject and name so listeners can tell which panel
        // changed state.
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("gameObject", gameObject);
        userInfo.Add("name",name);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ErrorPanel_Enabled,userInfo);                
    }

    private void OnEnable()
    {
        // Example: activeHeight 720 at aspect 1.5 gives a 720 × 1080 sprite, and the black
        // background gets the same width.
        root = FindObjectOfType<UIRoot>();
        uiCamera = FindObjectOfType<UICamera>();
        sprite.height = root.activeHeight;
        sprite.width = (int)(root.activeHeight * uiCamera.GetComponent<Camera>().aspect);
        blackBackground.width = sprite.width;
        // Starting by the name taken from the delegate keeps the string in step with the method,
        // and a by-name start is what lets StopCoroutine by name cancel it.
        System.Func<IEnumerator> moveTextFunc = MoveTextLabelCoroutine;
        StartCoroutine(moveTextFunc.Method.Name);

        bool isActiveAd = SceneSingleton<ADManager>.Instance.IsUnityADsVideoAvailable();
        adsButton.gameObject.SetActive(isActiveAd);

        System.Func<IEnumerator> backButtonFunc = AndroidBackButtonCoroutine;
        // Stopping first ensures that re-enabling the panel leaves only one back-key watcher
        // running.
        StopCoroutine(backButtonFunc.Method.Name);
        StartCoroutine(backButtonFunc.Method.Name);

        Camera cam = FindObjectOfType<Camera>();
        Debug.Log(cam.aspect);
        // At aspect 1.375 or narrower the ad button is shrunk to 80% and moved 20 units left, on
        // the first OnEnable only, since the move is added.
        if (cam.aspect <= 1.375f && !isAdsButtonMoved)
        {
            adsButton.transform.localScale = Vector3.one * 0.8f;
            adsButton.transform.localPosition += Vector3.left * 20f;    
            isAdsButtonMoved = true;

        }
    }

    private void OnDisable()
    {

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("gameObject", gameObject);
        userInfo.Add("name", name);

        // The singleton may be null when OnDisable runs, so the disabled message is skipped then.
        if (SceneSingleton<NotificationCenter>.Instance != null)
        {
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ErrorPanel_Disabled, userInfo);
        }

    }

    /// <summary>
    /// N0 adds group separators. From 1024 upward, GameUtility.GetByte's text follows in
    /// parentheses: 1000 gives "1,000 Bytes" and 2048 gives "2,048 Bytes (…)".
    /// </summary>
    private string GetResultByteString(long score)
    {
        if (score >= 1024L)
        {
            return string.Format("{0:N0} Bytes ({1})", score, GameUtility.GetByte(score));
        }
        else
        {
            return string.Format("{0:N0} Bytes", score);
        }
    }

    /// <summary>
    /// Uses the same 1024 threshold as GetResultByteString, adds "!", and puts the result in place
    /// of the "###" placeholder in the share message.
    /// </summary>
    private void GetScoreShareText(out string shareCaption, out string finalText,long maxScore)
    {
        shareCaption = "Hey!! This is My Score!!";
        string defaultMessage = "Scored ### #Cursor #indiegame iOS: http://links.example/ios Android: http://links.example/android";
        string replaceText = string.Empty;

        if (maxScore >= 1024L)
        {
            replaceText = string.Format("{0:N0} Bytes! ({1})", maxScore, GameUtility.GetByte(maxScore));
        }
        else
        {
            replaceText = string.Format("{0:N0} Bytes!", maxScore);
        }
        
        finalText = defaultMessage.Replace("###", replaceText);
    }

    public void OnMovieAdsButtonClicked()
    {

        if (SceneSingleton<GoogleAnalytics>.Instance)
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("result", "click", "coinx2", 1);
        }

        // No reward is given here; coins are added in On_AdManager_UnityAds_Finished once
        // ADManager posts that message.
        SceneSingleton<ADManager>.Instance.ShowVideoAd();
    }

    public void OnShareButtonClicked()
    {
        if (SceneSingleton<GoogleAnalytics>.Instance)
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("sns", "share", "gamescore", 1);
        }

        System.Func<IEnumerator> screenshotFunc = ProcessScreenshotCoroutine;
        StartCoroutine(screenshotFunc.Method.Name);
    }

    public void OnMainButtonClicked()
    {
        if (SceneSingleton<GoogleAnalytics>.Instance)
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("result", "click", "main", 1);
        }

        System.Func<object, IEnumerator> loadFunc = TurnOffAndLoadSceneAnimation;
        StartCoroutine(loadFunc.Method.Name, "Result");
    }

    public void OnRetryButtonClicked()
    {
        if (SceneSingleton<GoogleAnalytics>.Instance)
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("result", "click", "retry", 1);
        }

        System.Func<object, IEnumerator> loadFunc = TurnOffAndLoadSceneAnimation;
        StartCoroutine(loadFunc.Method.Name, "Default");
    }

    /// <summary>
    /// The scene name comes in as object because a by-name StartCoroutine passes one object
    /// argument. The disabled message goes out before the one-second wait, which gives the panel's
    /// Animation time to play before the scene loads.
    /// </summary>
    private IEnumerator TurnOffAndLoadSceneAnimation(object obj)
    {
        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("gameObject", gameObject);
        userInfo.Add("name",name);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.ErrorPanel_Disabled,userInfo);

        string loadSceneName = (string)obj;

        notErrorScreenLabel.gameObject.SetActive(false);

        Animation ani = GetComponent<Animation>();
        ani.Play();

        yield return new WaitForSeconds(1f);

        Application.LoadLevel(loadSceneName);
    }

    private IEnumerator MoveTextLabelCoroutine()
    {
        while (true)
        {
            // Moves the label left at 300 units per second of GameUtility.deltaTime with no end
            // point; it runs until the coroutine is stopped.
            notErrorScreenLabel.transform.localPosition += Vector3.left * GameUtility.deltaTime * 300f;
            yield return null;
        }
    }

    private IEnumerator ProcessScreenshotCoroutine()
    {
        // Waiting for end of frame means ReadPixels captures the fully rendered frame.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // This is a full-screen RGB24 texture without mipmaps. Apply uploads the read pixels, and
        // the texture is destroyed right after the share call.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);        
        //Read Screen contents into the texture                 
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);        
        tex.Apply();

        string shareCaption = string.Empty;
        string finalText = string.Empty;

        // The shared text uses the all-time best score, not the score of this run.
        GetScoreShareText(out shareCaption, out finalText,allTimeScoreData.maxScore);

        Debug.Log(finalText);

        Debug.Log(finalText);

        if (tex != null)
        {
            AndroidSocialGate.StartShareIntent(shareCaption, finalText, tex, string.Empty);
        }
        else
        {
            AndroidSocialGate.StartShareIntent(shareCaption, finalText, string.Empty);
        }

        Destroy(tex);
    }

    private IEnumerator AndroidBackButtonCoroutine()
    {
        while (true)
        {
            // The Android back key arrives as Escape. After one press the loop breaks, so later
            // presses cannot start a second scene load.
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                OnMainButtonClicked();
                break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Adds currentCoin to the user's coins once more, doubling this run's coins, which is the
    /// "coinx2" reward. It then appends " + N" to the label's last line; for example, a coin line
    /// "120 (Daily Bonus +25%)" becomes "… + 120".
    /// </summary>
    private void On_AdManager_UnityAds_Finished(Notification notification)
    {
        adsButton.gameObject.SetActive(false);

        UserData userData = SceneSingleton<DataLoader>.Instance.UserData;
        userData.coin += scoreData.currentCoin;


        if (SceneSingleton<GoogleAnalytics>.Instance != null)
        {
            SceneSingleton<GoogleAnalytics>.Instance.LogEvent("coin", "get", "coinx2",(long)scoreData.currentCoin);
        }

        scoreLabel.text = scoreLabel.text + " + " + scoreData.currentCoin;
    }

    private void On_AdManager_UnityAds_Canceled(Notification notification)
    {
        adsButton.gameObject.SetActive(false);
    }
}
