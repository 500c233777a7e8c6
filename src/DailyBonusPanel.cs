/*
 * Works out a login-streak day from two stored UTC timestamps and shows it as a highlighted day
 * tile. Awake loads the last claim time and the streak start from PlayerPrefs, then extends, keeps
 * or resets the streak by the days since that claim. It clamps the result to days 1 to 5, saves
 * both times and highlights the tile. It then sets GameUtility.dailyBonusValue and grows the panel
 * in. The Okay button posts its notifications and shrinks the panel away.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class DailyBonusPanel : MonoBehaviour
{
    public List<GameObject> dayList;
    public GameObject today;

    /// <summary>
    /// Zero-based streak day: 0 is the first day, and Awake clamps it to at most 4.
    /// </summary>
    public int dailyBonusCount = 0;

    public DateTime currentDateTime;
    public DateTime lastDateTime;
    public DateTime originDateTime;

    private string normalSpriteName = "tray_normal";
    private string selectedSpriteName = "ui_window_graybg2";

    void Awake()
    {
        string lastDateStr = PlayerPrefs.GetString("lastDateStr");
        string originDateStr = PlayerPrefs.GetString("originDateStr");
        currentDateTime = DateTime.UtcNow;

        // If either value is missing, both times become now, which starts a new streak at day 0.
        if (string.IsNullOrEmpty(lastDateStr)
            || string.IsNullOrEmpty(originDateStr))
        {
            lastDateTime = originDateTime = currentDateTime;
        }
        else
        {
            lastDateTime = DateTime.Parse(lastDateStr);
            originDateTime = DateTime.Parse(originDateStr);
        }

        TimeSpan sinceLastClaim = currentDateTime - lastDateTime;
        double daysSinceLastClaim = sinceLastClaim.TotalDays;

        // Between one and two days since the last claim, the streak continues and the claim time
        // moves to now. Under one day nothing changes, so reopening the same day shows the same
        // tile. Two or more days, or a stored time in the future, restart the streak at now.
        if (daysSinceLastClaim >= 1 && daysSinceLastClaim < 2)
        {
            lastDateTime = currentDateTime;
            dailyBonusCount = (int)daysSinceLastClaim;
        }
        else if (daysSinceLastClaim >= 0 && daysSinceLastClaim < 1)
        {
        }
        else
        {
            lastDateTime = currentDateTime;
            originDateTime = currentDateTime;
        }

        // Streak length is the whole days between streak start and last claim. Example: claim 30
        // hours ago, streak start 50 hours before that; 1.25 days since the claim moves it to now,
        // the span is 80 hours or 3.33 days, truncated to 3, the fourth tile.
        TimeSpan streakSpan = lastDateTime - originDateTime;
        double streakDays = streakSpan.TotalDays;

        dailyBonusCount = (int)streakDays;

        GoogleAnalytics ga = SceneSingleton<GoogleAnalytics>.Instance;

        // 5일 이상동안 연속 출석
        if (dailyBonusCount >= 4)
        {
            if( ga != null )
            {
                ga.LogEvent("dailybonus", "get", "day" + (dailyBonusCount+1), 1);
            }
            dailyBonusCount = 4;
        }
        // 연속출석 초기화됨
        else if( dailyBonusCount <= 0 )
        {
            dailyBonusCount = 0;

            if( ga != null )
            {
                ga.LogEvent("dailybonus", "get", "day" + (dailyBonusCount+1), 1);
            }
        }
        else
        {
            if( ga != null )
            {
                ga.LogEvent("dailybonus", "get", "day" + (dailyBonusCount+1), 1);
            }
        }

        // Stored as text with ToString and read back in Awake with DateTime.Parse.
        PlayerPrefs.SetString("lastDateStr", lastDateTime.ToString());
        PlayerPrefs.SetString("originDateStr", originDateTime.ToString());
        // dayList needs at least five entries, since the index can reach 4.
        today.transform.position = dayList[dailyBonusCount].transform.position;

        for (int i = 0; i < dayList.Count; i++)
        {          
            GameObject go = dayList[i];
            UISprite sprite = go.GetComponent<UISprite>();

            if (i == dailyBonusCount)
            {
                sprite.spriteName = selectedSpriteName;
            }
            else
            {
                sprite.spriteName = normalSpriteName; 
            }            
        }

        Debug.Log(currentDateTime.ToString());
        Debug.Log(lastDateTime.ToString());
        Debug.Log(originDateTime.ToString());

        // The bonus grows by 0.1 per streak day: index 0 gives 0.1, index 4 gives 0.5.
        GameUtility.dailyBonusValue = (dailyBonusCount + 1) * 0.1f;

        StartCoroutine("ShowCoroutine");
    }


    public void OnOkayButtonClicked()
    {
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.DailyBonusPanel_OkayButton_Clicked);

        StartCoroutine("HideCoroutine");

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("name", name);
        userInfo.Add("gameObject", gameObject);

        // Posted at once, while HideCoroutine is still animating; the object is deactivated only
        // when the shrink ends.
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.DailyBonusPanel_Disabled, userInfo);
    }


    IEnumerator ShowCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["originScale"] = 0.1f;
        dict["targetScale"] = 1.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["originScale"] = 1.1f;
        dict["targetScale"] = 1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("name", name);
        userInfo.Add("gameObject", gameObject);

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.DailyBonusPanel_Enabled, userInfo);

    }

    IEnumerator HideCoroutine()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["originScale"] = 1f;
        dict["targetScale"] = 1.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        dict["originScale"] = 1.1f;
        dict["targetScale"] = 0.1f;
        dict["time"] = 0.1f;
        yield return StartCoroutine("ScaleCoroutine", dict);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales at the constant rate |target - origin| / time from originScale, or the current x
    /// scale, and sets targetScale exactly when the next step would pass it. For example, 1.1 to
    /// 0.1 in 0.1 s runs at 10 per second with direction -1.
    /// </summary>
    IEnumerator ScaleCoroutine(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        float originScale = this.transform.localScale.x;
        float targetScale = (float)dict["targetScale"];
        float time = (float)dict["time"];

        Transform scaleTransform = this.transform;

        if (dict.ContainsKey("originScale"))
        {
            originScale = (float)dict["originScale"];
        }
        if (dict.ContainsKey("gameObject"))
        {
            scaleTransform = ((GameObject)dict["gameObject"]).transform;
        }

        float totalScale = originScale - targetScale;
        totalScale = Mathf.Abs(totalScale);

        float speed = totalScale / time;

        float direction = 1.0f;
        if (originScale > targetScale)
        {
            direction = -1.0f;
        }


        float accumScale = 0;
        scaleTransform.localScale = Vector3.one * originScale;

        while (true)
        {
            float deltaScale = (Time.deltaTime) * speed;

            accumScale += deltaScale;

            deltaScale = deltaScale * direction;

            if (accumScale > totalScale)
            {
                scaleTransform.localScale = Vector3.one * targetScale;
                break;
            }

            Vector3 currentScale = scaleTransform.transform.localScale;
            currentScale.x += deltaScale;
            currentScale.y += deltaScale;
            currentScale.z += deltaScale;

            scaleTransform.localScale = currentScale;

            yield return null;
        }
    }
}
