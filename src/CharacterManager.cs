/*
 * Builds grade and name lookups from the DataLoader's enemy list. Each capture notification
 * updates the capture count, announces a first-time unlock and, one frame later, posts a request
 * to create the next enemy. That enemy comes from a weighted grade draw over gradeTicketList; the
 * "gorama" PlayerPrefs switch may replace it, and then the selected player goods effect may
 * replace it again. The opening-animation notification instead requests the fixed "Pink Alien"
 * enemy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Holds one entry per ticket, each entry a grade number; a grade that appears more often here
    /// is drawn more often by GetRandomEnemyData.
    /// </summary>
    public List<int> gradeTicketList = new List<int>();
    public RocketBot rocketBot;
    public EnemyListData enemyListData;

    /// <summary>
    /// Enemies grouped by grade: filled by InitEnemyData and read by GetRandomEnemyData to pick
    /// within the drawn grade.
    /// </summary>
    public Dictionary<int, List<EnemyData>> enemyDataWithGradeDict;
    public Dictionary<string, EnemyData> enemyDataDict;

    UserData userData;

    void Awake()
    {
        NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
        notificationCenter.AddObserver(On_RocketBot_Captured, Message.RocketBot_Captured);
        notificationCenter.AddObserver(On_Opening_Animation_End, Message.Opening_Animation_End);

        // Runs in Awake, so enemyListData and both lookups exist before Start's resource check
        // reads them.
        InitData();

        userData = SceneSingleton<DataLoader>.Instance.UserData;
    }

    void Start()
    {
        // Gathers every enemy whose meshName has no entry in rocketBot.enemyObjectDict into one
        // string, so a single error log lists them all; nothing is logged when every mesh is
        // present.
        string errorMessage = string.Empty;

        for (int i = 0; i < enemyListData.enemyDataList.Count; i++)
        {
            EnemyData eData = enemyListData.enemyDataList[i];

            if (!rocketBot.enemyObjectDict.ContainsKey(eData.meshName))
            {
                errorMessage += "Error! has no resource " + eData.name + " : [" + eData.meshName + "]\n";
            }
        }

        if (errorMessage != string.Empty)
        {
            Debug.LogError(errorMessage);
        }
    }

    void InitData()
    {
        enemyListData = SceneSingleton<DataLoader>.Instance.EnemyListData;

        InitEnemyData(enemyListData);
        InitGradeTicket(enemyListData);
    }

    void InitEnemyData(EnemyListData enemyListData)
    {
        enemyDataWithGradeDict = new Dictionary<int, List<EnemyData>>();
        enemyDataDict = new Dictionary<string, EnemyData>();

        Debug.Log(enemyListData.enemyDataList.Count);

        for (int i = 0; i < enemyListData.enemyDataList.Count; i++)
        {
            EnemyData eData = enemyListData.enemyDataList[i];

            List<EnemyData> list;

            if (enemyDataWithGradeDict.ContainsKey(eData.grade))
            {
                list = enemyDataWithGradeDict[eData.grade];
            }
            else
            {
                list = new List<EnemyData>();
                enemyDataWithGradeDict.Add(eData.grade, list);
            }

            list.Add(eData);
            // Names must be unique: Add throws on a duplicate key, whereas a repeated grade just
            // appends to the existing list.
            enemyDataDict.Add(eData.name, eData);
        }
    }

    void InitGradeTicket(EnemyListData enemyListData)
    {
        for (int i = 0; i < enemyListData.gradePriorityList.Count; i++)
        {
            // Entry i of gradePriorityList gives grade i + 1 that many tickets. For [5, 3, 1] the
            // list gets five 1s, three 2s and one 3, so grade 1 is drawn with chance 5/9. Zero or
            // negative entries add no tickets.
            for (int j = enemyListData.gradePriorityList[i]; j > 0; j--)
            {
                gradeTicketList.Add(i + 1);
            }
        }
    }

    EnemyData GetRandomEnemyData()
    {
        int ticketIndex = UnityEngine.Random.Range(0, gradeTicketList.Count);
        int grade = gradeTicketList[ticketIndex];

        Debug.Log(grade);

        // Every grade that holds a ticket needs at least one enemy, or this lookup throws; within
        // the grade each enemy is equally likely.
        List<EnemyData> list = enemyDataWithGradeDict[grade];

        int index = UnityEngine.Random.Range(0, list.Count);

        return list[index];
    }

    void On_RocketBot_Captured(Notification notification)
    {
        // This local rocketBot is the captured one from the notification, not the field checked in
        // Start.
        RocketBot rocketBot = (RocketBot)notification.userInfo["rocketBot"];
        EnemyData eData = rocketBot.enemyData;

        // A returned count of 1 marks the first capture.
        int currentCaptureCount = userData.IncreaseEnemyCaptureCount(eData.name);

        //첫 캡쳐라면 캐릭터 unlock
        if (currentCaptureCount == 1)
        {
            if (SceneSingleton<GoogleAnalytics>.Instance != null)
            {
                string enemyName = GameUtility.ToLowerCaseAndRemoveSpace(eData.name);
                SceneSingleton<GoogleAnalytics>.Instance.LogEvent("collection", "unlock", enemyName, 1);
                // The label joins "virus" with the current number of entries in
                // enemyCaptureCountDict.
                SceneSingleton<GoogleAnalytics>.Instance.LogEvent("collection", "unlockcount", "virus" + userData.enemyCaptureCountDict.Count, 1);
            }


            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("enemyData", eData);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CharacterManager_Enemy_Unlocked, userInfo);
        }

        // Starting the coroutine by its method name means the next enemy is chosen and posted one
        // frame later, after this handler has returned.
        Func<IEnumerator> delayFunc = DelayPostNotificationCoroutine;
        StartCoroutine(delayFunc.Method.Name);
    }

    //OpeningPanel 연출이 끝나면, 로켓을 스폰받는다.
    void On_Opening_Animation_End(Notification notification)
    {
        if (enemyDataDict.ContainsKey("Pink Alien"))
        {
            EnemyData eData = enemyDataDict["Pink Alien"];
            Dictionary<string, object> userInfo = new Dictionary<string, object>();
            userInfo.Add("enemyData", eData);
            SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CharacterManager_Create_Enemy, userInfo);
        }
        else
        {
            Debug.LogError("[enemyListData] has no [Pink Alien]");
        }
    }

    IEnumerator DelayPostNotificationCoroutine()
    {
        yield return null;

        EnemyData eData = GetRandomEnemyData();

        int goramaMode = PlayerPrefs.GetInt("gorama", 0);

        if (goramaMode == 1)
        {
            // Integer Range(0, 100) yields 0 to 99, so rand > 90 holds for 91 to 99, 9 values in
            // 100; the enemy then becomes "Birthday Cake", which must exist in enemyDataDict.
            float rand = UnityEngine.Random.Range(0, 100);

            if (rand > 90)
            {
                eData = enemyDataDict["Birthday Cake"];
            }
        }

        PlayerGoodsData playerGoodsData = SceneSingleton<DataLoader>.Instance.LastSelectedPlayerGoodsData;

        if (playerGoodsData.effect != string.Empty)
        {
            // The effect is read as "type:target:priority". For "enemy:X:30", a draw of 0 to 99
            // passes when it is 30 or less, 31 times in 100, and the enemy becomes X; a priority
            // of 99 or more always passes. This runs last, so it overrides both the grade draw and
            // the gorama swap.
            string[] datas = playerGoodsData.effect.Split(':');

            string type = datas[0];

            if (type == "enemy")
            {
                string target = datas[1];
                int priority = int.Parse(datas[2]);
                int rand = UnityEngine.Random.Range(0, 100);

                if (priority >= rand)
                {
                    eData = enemyDataDict[target];
                }
            }
        }

        Dictionary<string, object> userInfo = new Dictionary<string, object>();
        userInfo.Add("enemyData", eData);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CharacterManager_Create_Enemy, userInfo);
    }
}
