/*
 * Character collection screen. Each time it is enabled, it fills a four-column grid with items
 * from DataLoader's goods list, marks each one locked or unlocked from the user's owned players,
 * pads the last row with blank items and shows collection progress. A selected item arrives as a
 * notification and fills the detail area. Disabling the panel pools the items and clears the
 * lookup tables, and an unlock notification rebuilds the grid while the panel is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Schema;

public class PlayerCollectionPanel : MonoBehaviour
{
	public GameObject collectionItemPrefab;
	public UIDragScrollView dragScrollView;
	public UIScrollView scrollView;

	public UISprite selectedPlayerSprite;
	public UILabel selectedPlayerNameLabel;
	public UILabel selectedPlayerDescriptionLabel;
	public UILabel selectedplayerEffectLabel;
	public UIButton selectButton;
	public UIButton shareButton;

	public UILabel progressTitleLabel;
	public UILabel progressValueLabel;
	public UILabel progressLabel;
	public UIProgressBar progressBar;

	/// <summary>
	/// Grid layout: the padding values are the first cell's offset, and the space values are the
	/// step between columns and between rows.
	/// </summary>
	public int paddingX;
	public int paddingY;
	public int spaceX;
	public int spaceY;

	public PlayerGoodsListData playerGoodsListData;
	/// <summary>
	/// Goods by name, used to skip duplicate names while the grid is built.
	/// </summary>
	public Dictionary<string, PlayerGoodsData> playerGoodsDataDict = new Dictionary<string, PlayerGoodsData>();
	public List<PlayerGoodsData> playerGoodsDataList;
	/// <summary>
	/// Built items by name; lastSelectPlayer is looked up here.
	/// </summary>
	public Dictionary<string, PlayerCollectionItem> playerCollectionItemDict = new Dictionary<string, PlayerCollectionItem>();
	public UserData userData;

	public PlayerCollectionItem selectedPlayerCollectionItem;
	public PlayerGoodsData selectedPlayerGoodsData;
	public PlayerData selectedPlayerData;

	/// <summary>
	/// Number of owned players and total number of goods, from which the progress bar and labels
	/// are derived.
	/// </summary>
	public int collectCount;
	public int maxCollectCount;

	private void Awake()
	{
		NotificationCenter notiCenter = SceneSingleton<NotificationCenter>.Instance;
		// Observers are registered in Awake rather than OnEnable, which is why
		// On_NewCharacter_Unlocked returns early while the panel is inactive.
		notiCenter.AddObserver(On_PlayerCollectionItem_Clicked, Message.PlayerCollectionItem_Clicked);
		notiCenter.AddObserver(On_NewCharacter_Unlocked, Message.NewCharacter_Unlocked);
	}

	private void OnEnable()
	{
		InitializeData();
		progressValueLabel.text = " " + collectCount + " / " + maxCollectCount;
		// Shows the owned fraction, truncated: 3 of 12 gives 0.25 and "25%", while 1 of 3 shows
		// "33%".
		progressBar.value = (float)collectCount / (float)maxCollectCount;
		progressLabel.text = (int)(progressBar.value * 100) + "%";

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("name", name);
		userInfo.Add("gameObject", gameObject);

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PlayerCollectionPanel_Enabled, userInfo);
	}

	private void OnDisable()
	{
		playerGoodsListData = null;
		playerGoodsDataDict.Clear();
		playerCollectionItemDict.Clear();

		// Returns the grid items to the pool, so the next OnEnable starts from an empty scroll
		// view.
		for (int i = 0; i < scrollView.transform.childCount; ++i)
		{
			GameObjectPool.Destroy(scrollView.transform.GetChild(i).gameObject);
		}

		if (SceneSingleton<NotificationCenter>.Instance != null)
		{
			Dictionary<string, object> userInfo = new Dictionary<string, object>();
			userInfo.Add("name", name);
			userInfo.Add("gameObject", gameObject);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PlayerCollectionPanel_Disabled, userInfo);
		}
	}

	private void InitializeData()
	{
		Debug.Log("InitializeData");
		playerGoodsListData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData;
		playerGoodsDataList = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData.playerGoodsDataList;
		userData = SceneSingleton<DataLoader>.Instance.UserData;

		int index = 0;
		Debug.Log(playerGoodsDataList.Count);
		for (int i = 0; i < playerGoodsDataList.Count; ++i)
		{
			PlayerGoodsData playerGoodsData = playerGoodsDataList[i];

			if (!playerGoodsDataDict.ContainsKey(playerGoodsData.name))
			{
				playerGoodsDataDict.Add(playerGoodsData.name, playerGoodsData);

				GameObject go = GameObjectPool.Instantiate(collectionItemPrefab);
				go.transform.parent = scrollView.transform;
				go.transform.localScale = Vector3.one;
				PlayerCollectionItem playerCollectionItem = go.GetComponent<PlayerCollectionItem>();
				playerCollectionItem.Set(playerGoodsData);

				if (!playerCollectionItemDict.ContainsKey(playerGoodsData.name))
				{
					playerCollectionItemDict.Add(playerGoodsData.name, playerCollectionItem);
				}
				else
				{
					Debug.LogError(playerGoodsData.name);
				}

				// Owned characters get their PlayerData, and all others are shown locked.
				if (userData.ContainsPlayer(playerGoodsData.name))
				{
					PlayerData playerData = userData.playerDataDict[playerGoodsData.name];
					playerCollectionItem.Unlocked(playerData);
				}
				else
				{
					playerCollectionItem.Locked();
				}

				Vector3 position = Vector3.zero;
				position.z = -10;
				// i counts list entries, not created items. With four columns, i = 5 is column 1,
				// row 1, placed at (spaceX + paddingX, paddingY - spaceY), and rows go downward.
				position.x += (i % 4) * spaceX + paddingX;
				position.y += (i / 4) * -spaceY + paddingY;
				playerCollectionItem.transform.localPosition = position;


				// Remembers the last grid slot used, so the blank fill can continue from it.
				index = i;
			}
			else
			{
				Debug.LogError("key has been already exist : " + playerGoodsData.name);
			}

			// collectCount counts all players in the user's data, not only those that match this
			// list.
			maxCollectCount = playerGoodsDataList.Count;
			collectCount = userData.playerDataDict.Count;
		}

		// 블랭크 칸 채우기
		for (int i = ++index; i % 4 != 0; ++i)
		{
			// The fill starts one past the last slot and stops at the next multiple of 4. Six
			// goods (last slot 5) add blanks at 6 and 7, eight goods add none, and an empty list
			// adds three.
			GameObject go = GameObjectPool.Instantiate(collectionItemPrefab);
			go.transform.parent = scrollView.transform;
			go.transform.localScale = Vector3.one;
			PlayerCollectionItem playerCollectionItem = go.GetComponent<PlayerCollectionItem>();
			playerCollectionItem.SetBlank();

			// Blank items get the scroll view assigned here, so dragging on them scrolls the grid.
			UIDragScrollView dragScrollView = playerCollectionItem.GetComponent<UIDragScrollView>();
			dragScrollView.scrollView = scrollView;
			
			Vector3 position = Vector3.zero;
			position.z = -10;
			position.x += (i % 4) * spaceX + paddingX;
			position.y += (i / 4) * -spaceY + paddingY;
			playerCollectionItem.transform.localPosition = position;
		}

		// Defaults to "cursor_window". The name must be a key in playerCollectionItemDict, or the
		// lookup throws.
		if (userData.lastSelectPlayer == string.Empty)
		{
			userData.lastSelectPlayer = "cursor_window";
		}

		Debug.Log(userData.lastSelectPlayer);
		PlayerCollectionItem item = playerCollectionItemDict[userData.lastSelectPlayer];
		item.PostPlayerCollectionItemNotification();
		item.SetSelected();
	}

	private void SetSelectedPlayerCollectionItem(PlayerCollectionItem item, PlayerGoodsData playerGoodsData, PlayerData playerData)
	{
		selectedPlayerSprite.spriteName = playerGoodsData.collectSpriteName;
		selectedPlayerNameLabel.text = playerGoodsData.name;
		selectedplayerEffectLabel.text = playerGoodsData.effectDescription;
		selectedPlayerCollectionItem = item;
		// The stored fields come from the item, while the labels use the playerGoodsData argument.
		selectedPlayerGoodsData = item.playerGoodsData;
		selectedPlayerData = item.playerData;

		// A locked character shows as a black silhouette with "???", shows the unlock hint instead
		// of the description, and hides the share button.
		if (item.isLocked)
		{
			selectedPlayerSprite.color = Color.black;
			selectedPlayerNameLabel.text = "???";
			selectedPlayerDescriptionLabel.text = playerGoodsData.unlockDescription;
			shareButton.gameObject.SetActive(false);
		}
		else
		{
			selectedPlayerSprite.color = Color.white;
			selectedPlayerDescriptionLabel.text = playerGoodsData.collectDescription;
			shareButton.gameObject.SetActive(true);
		}
	}

	public void OnSelectButtonClicked()
	{
	}

	public void OnPlayerCollectionPanelCloseButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		// Deactivating runs OnDisable, which pools the grid items.
		gameObject.SetActive(false);
	}

	public void OnShareButtonClicked()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		// Sends the current selection, as last set by SetSelectedPlayerCollectionItem.
		userInfo.Add("playerCollectionItem", selectedPlayerCollectionItem);
		userInfo.Add("playerGoodsData", selectedPlayerGoodsData);
		userInfo.Add("playerData", selectedPlayerData);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PlayerCollectionPanel_ShareButton_Clicked, userInfo);
	}

	private void On_PlayerCollectionItem_Clicked(Notification notification)
	{
		PlayerCollectionItem playerCollectionItem = (PlayerCollectionItem)notification.userInfo["playerCollectionItem"];
		PlayerGoodsData playerGoodsData = (PlayerGoodsData)notification.userInfo["playerGoodsData"];
		PlayerData playerData = (PlayerData)notification.userInfo["playerData"];

		Debug.Log(playerCollectionItem);
		SetSelectedPlayerCollectionItem(playerCollectionItem, playerGoodsData, playerData);
	}

	private void On_NewCharacter_Unlocked(Notification notification)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		// Runs the same teardown as OnDisable, without the disabled notification, then the
		// OnEnable rebuild and progress refresh.
		playerGoodsListData = null;
		playerGoodsDataDict.Clear();
		playerCollectionItemDict.Clear();

		for (int i = 0; i < scrollView.transform.childCount; ++i)
		{
			GameObjectPool.Destroy(scrollView.transform.GetChild(i).gameObject);
		}

		InitializeData();
		progressValueLabel.text = " " + collectCount + " / " + maxCollectCount;
		progressBar.value = (float)collectCount / (float)maxCollectCount;
		progressLabel.text = (int)(progressBar.value * 100) + "%";
	}
}
