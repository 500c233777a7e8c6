/*
 * Builds the collection screen in Awake: one item per enemy loaded from Resources, sorted from the
 * highest grade down and stacked vertically, plus a detail area and a progress bar of collected
 * versus total enemies. The detail area first shows the enemy last clicked, as remembered in
 * PlayerPrefs, and then follows CollectionItem_Clicked notifications. currentCollectionItem and
 * currentEnemyData hold what is displayed and are sent out when the share button is pressed.
 * Enabling and disabling the panel post notifications carrying its name and GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CollectionPanel : MonoBehaviour
{
	public GameObject collectionItemPrefab;

	public UIDragScrollView dragScrollView;
	public UIScrollView scrollView;

	public EnemyListData enemyListData;

	/// <summary>
	/// Keyed by enemy name and filled during setup; Add throws if two enemies share a name.
	/// </summary>
	public Dictionary<string, EnemyData> enemyDataDict = new Dictionary<string, EnemyData>();
	public List<CollectionItem> collectionItemList = new List<CollectionItem>();

	public int paddingX;
	public int paddingY;

	public int spaceX;
	public int spaceY;

	public UISprite enemySprite;
	public UILabel enemyNameLabel;
	public UILabel captureCountLabel;
	public UILabel enemyScriptLabel;
	public UIButton collectionShareButton;
	public UISprite[] starSprites;
    public UILabel progressTitleLabel;
    public UILabel progressValueLabel;
    public UILabel progressLabel;
    public UIProgressBar progressBar;

	public CollectionItem currentCollectionItem;
	public EnemyData currentEnemyData;

    UserData userData;

    /// <summary>
    /// The total number of enemies, and below it the number of entries in the capture-count
    /// dictionary; together they feed the progress bar.
    /// </summary>
    public int maxCollectCount;
    public int collectCount;

	void Awake()
	{
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;

        notificationCenter.AddObserver(On_CollectionItem_Clicked, Message.CollectionItem_Clicked);
		
		userData = SceneSingleton<DataLoader>.Instance.UserData;

        SetEnemyDataHorizontal();
	}

	void OnEnable()
	{
		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("name", name);
		userInfo.Add("gameObject", gameObject);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.EnemyCollectionPanel_Enabled, userInfo);
	}

	void OnDisable()
	{
		// Unlike OnEnable, this checks that a NotificationCenter instance exists before posting.
		if (SceneSingleton<NotificationCenter>.Instance != null)
		{
			Dictionary<string, object> userInfo = new Dictionary<string, object>();
			userInfo.Add("name", name);
			userInfo.Add("gameObject", gameObject);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.EnemyCollectionPanel_Disabled, userInfo);
		}
	}

	void SetEnemyData()
	{
		enemyListData = GameUtility.LoadFromResourcs<EnemyListData>("EnemyData/enemyListData");

		int index = 0;

		for (int i = 0; i < enemyListData.enemyDataList.Count; i++)
		{
			EnemyData eData = enemyListData.enemyDataList[i];

			enemyDataDict.Add(eData.name, eData);

			GameObject obj = NGUITools.AddChild(scrollView.gameObject, collectionItemPrefab);
			CollectionItem collectionItem = obj.GetComponent<CollectionItem>();

			collectionItem.Set(eData, userData);

			UIDragScrollView dragView = collectionItem.GetComponent<UIDragScrollView>();
			dragView.scrollView = scrollView;

			Vector3 position = Vector3.zero;
			position.z = -10;

			position.x += (i % 4) * spaceX + paddingX;
			position.y += (i / 4) * -spaceY + paddingY;

			collectionItem.transform.localPosition = position;

			index = i;
		}

		for (int i = ++index; i % 4 != 0; i++)
		{
			GameObject obj = NGUITools.AddChild(scrollView.gameObject, collectionItemPrefab);
			CollectionItem collectionItem = obj.GetComponent<CollectionItem>();

			collectionItem.SetBlank();

			UIDragScrollView dragView = collectionItem.GetComponent<UIDragScrollView>();
			dragView.scrollView = scrollView;

			Vector3 position = Vector3.zero;
			position.z = -10;

			position.x += (i % 4) * spaceX + paddingX;
			position.y += (i / 4) * -spaceY + paddingY;

			collectionItem.transform.localPosition = position;
		}

        string lastItemName = PlayerPrefs.GetString("lastSelectedCollectionItemName", "Pink Alien");
        EnemyData lastData = enemyDataDict[lastItemName];

        int captureCount = PlayerPrefs.GetInt(string.Format("collect_{0}", lastItemName), 0);
        SetEnemyInfo(lastData, captureCount);
	}

    void SetEnemyDataHorizontal()
    {
        enemyListData = GameUtility.LoadFromResourcs<EnemyListData>("EnemyData/enemyListData");

        for (int i = 0; i < enemyListData.enemyDataList.Count; i++)
        {
            EnemyData eData = enemyListData.enemyDataList[i];
            
            enemyDataDict.Add(eData.name, eData);
            
            GameObject obj = NGUITools.AddChild(scrollView.gameObject, collectionItemPrefab);
            CollectionItem collectionItem = obj.GetComponent<CollectionItem>();
            
            collectionItem.Set(eData, userData);
            
            UIDragScrollView dragView = collectionItem.GetComponent<UIDragScrollView>();
            // Pointing each item's UIDragScrollView at the list lets a drag that starts on an item
            // scroll the list.
            dragView.scrollView = scrollView;

            collectionItemList.Add(collectionItem);
        }

        // SortCollectionItem orders by grade from highest down; List.Sort is not stable, so items
        // of equal grade may not keep their data order.
        collectionItemList.Sort(SortCollectionItem);

        for (int i = 0; i < collectionItemList.Count; i++)
        {
            CollectionItem collectionItem = collectionItemList[i];

            Vector3 position = Vector3.zero;
            position.z = -10;
            
            position.x = -220;
            // Rows are 50 units apart at a fixed x: item 0 sits at y 0 and item 3 at y -150.
            position.y = i * -50;
            
            collectionItem.transform.localPosition = position;
        }

        string lastItemName = PlayerPrefs.GetString("lastSelectedCollectionItemName", "Pink Alien");
        // The stored name defaults to "Pink Alien" and must exist in enemyDataDict, or the lookup
        // throws.
        EnemyData lastData = enemyDataDict[lastItemName];
        
        int captureCount = userData.GetEnemyCaptureCount(lastItemName);
        
        Debug.Log("                     lastItemName : " + lastItemName + "   captureCount : " + captureCount);
        currentEnemyData = lastData;
        // Matches by EnemyData reference, so this finds the item that was built for that entry.
        currentCollectionItem = collectionItemList.Find(item => item.enemyData == lastData);
        SetEnemyInfo(lastData, captureCount);

        maxCollectCount = enemyListData.enemyDataList.Count;
        collectCount = userData.enemyCaptureCountDict.Count;
        progressValueLabel.text = " " + collectCount + " / " + maxCollectCount;

        progressBar.value = (float)collectCount / (float)maxCollectCount;
        // For 7 of 20 collected, the bar is 0.35 and the label reads "35%"; the int cast
        // truncates, so 0.349 shows "34%".
        progressLabel.text = (int)(progressBar.value * 100) + "%";
    }

	void SetStar(int count)
	{
        // Hides every star, then shows the first count of them centered on x 0, with x = i * 20 -
        // (count - 1) * 10. That gives -20, 0 and 20 for count 3, and -10 and 10 for count 2.
        // count must not exceed starSprites.Length.
        for (int i = 0; i < starSprites.Length; i++)
        {
            starSprites[i].alpha = 0;
        }

        for (int i = 0; i < count; i++)
        {
			starSprites[i].alpha = 1;

			Vector3 position = Vector3.zero;
			position.x += i * 20;

			starSprites[i].transform.localPosition = position;
			starSprites[i].transform.localPosition = starSprites[i].transform.localPosition + Vector3.left * (count - 1) * 10;
        }
    }

	void SetEnemyInfo(EnemyData eData, int captureCount)
	{
		// Both branches set the sprite and stars. An uncaptured enemy gets a black silhouette,
		// placeholder texts and no share button.
		if (captureCount > 0)
		{
			enemySprite.spriteName = eData.collectResource;
			enemySprite.color = Color.white;
			enemyNameLabel.text = eData.name;
			enemyScriptLabel.text = eData.collectScript;
			captureCountLabel.text = "Captured : " + captureCount;
            collectionShareButton.gameObject.SetActive(true);
            SetStar(eData.grade);
		}
		else
		{
			enemySprite.spriteName = eData.collectResource;
			enemySprite.color = Color.black;
			enemyNameLabel.text = "???";
			enemyScriptLabel.text = "Try more games\n to capture\nthis virus";
			captureCountLabel.text = "Never captured";
            collectionShareButton.gameObject.SetActive(false);
            SetStar(eData.grade);
		}
	}

	int SortCollectionItem(CollectionItem a, CollectionItem b)
	{
		// Returning -1 when a has the higher grade puts higher grades first; equal grades return
		// 0.
		float gradeA = a.enemyData.grade;
		float gradeB = b.enemyData.grade;
        
		if (gradeA > gradeB)
		{
			return -1;
		}
		else if (gradeA < gradeB)
		{
			return 1;
		}
        
		return 0;
	}

	public void OnCollectionCloseButtonClicked()
	{
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		// Deactivating the panel triggers OnDisable, which posts EnemyCollectionPanel_Disabled.
		gameObject.SetActive(false);
	}

	public void OnCollectionShareButtonClicked()
	{
		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		// The displayed enemy: the last selected one from opening, then the clicked item.
		userInfo.Add("collectionItem", currentCollectionItem);
		userInfo.Add("enemyData", currentEnemyData);

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CollectionPanel_ShareButton_Clicked, userInfo);
	}

	void On_CollectionItem_Clicked(Notification notification)
	{
		CollectionItem collectionItem = (CollectionItem)notification.userInfo["collectionItem"];
		EnemyData eData = collectionItem.enemyData;

		currentCollectionItem = collectionItem;
		currentEnemyData = eData;

		// Uses the captureCount cached by the item's Set, not a fresh read from userData.
		SetEnemyInfo(eData, collectionItem.captureCount);
	}
}
