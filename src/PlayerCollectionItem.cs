/*
 * One cell of the player collection grid. Clicking a cell posts a message carrying the cell, its
 * goods data and its player data. Every cell observes that message and either marks itself
 * selected, storing the selection in user data, or clears its highlight. A cell can be blank,
 * locked, or showing a goods entry with a new tag taken from the user's new player list.
 */
using UnityEngine;

public class PlayerCollectionItem : MonoBehaviour {

	public UISprite blackgroudSprite;
	public UISprite displaySprite;
	public UILabel descriptionLabel;
	public GameObject selected;
	public UIButton button;

	public PlayerGoodsData playerGoodsData = null;
	public PlayerData playerData = null;

	public bool isBlank = false;
	public bool isLocked = false;

	public GameObject newTag;


	private UserData userData;

	void Awake() {
		NotificationCenter notificationCenter = SceneSingleton<NotificationCenter>.Instance;
		notificationCenter.AddObserver(On_PlayerCollectionItem_Clicked, Message.PlayerCollectionItem_Clicked, null);
	}

	void OnEnable() {
		// A missing goods entry, or one with an empty name, resets the cell; an entry kept from
		// before is applied again so the sprite and new tag stay current.
		if (playerGoodsData == null ||
			string.IsNullOrEmpty(playerGoodsData.name) ) {

			playerGoodsData = null;
			playerData = null;

			if (isBlank) {
				SetBlank();
			}
		} else {
			Set(playerGoodsData);
		}
	}

	public void Set(PlayerGoodsData playerGoodsData) {

		this.playerGoodsData = playerGoodsData;
		isBlank = false;
		displaySprite.gameObject.SetActive(true);
		descriptionLabel.gameObject.SetActive(true);

		UISpriteData spriteData = displaySprite.atlas.GetSprite(playerGoodsData.collectSpriteName);
		// On a missing sprite the method returns early, leaving the label, the new tag and
		// userData untouched.
		if (spriteData == null) {
			Debug.LogError(string.Format("atlas [{0}] not exist SpriteName [{1}]", displaySprite.atlas.name, playerGoodsData.collectSpriteName));
			return;
		}
		displaySprite.spriteName = playerGoodsData.collectSpriteName;

		descriptionLabel.text = playerGoodsData.name;

		// userData is set only here, so SetSelected and the click handler rely on Set having
		// reached this point.
		userData = SceneSingleton<DataLoader>.Instance.UserData;
		if (userData.newPlayerNameList.Contains(playerGoodsData.name)) {
			newTag.SetActive(true);
		} else {
			newTag.SetActive(false);
		}
	}

	public void Locked() {
		// Locking changes only the label and tint; Unlocked restores the tint but not the label.
		descriptionLabel.text = "???";
		displaySprite.color = Color.black;
		isLocked = true;
	}

	public void Unlocked(PlayerData playerData) {
		this.playerData = playerData;
		displaySprite.color = Color.white;
		isLocked = false;
	}

	public void SetBlank() {
		displaySprite.gameObject.SetActive(false);
		descriptionLabel.gameObject.SetActive(false);
		newTag.SetActive(false);
		isBlank = true;
	}

	public void PostPlayerCollectionItemNotification() {

		var userInfo = new System.Collections.Generic.Dictionary<string, object>();
		userInfo.Add("playerCollectionItem", this);
		userInfo.Add("playerGoodsData", playerGoodsData);
		userInfo.Add("playerData", playerData);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.PlayerCollectionItem_Clicked, userInfo);

		// Saves user data after every click, including clicks that observers ignore.
		SceneSingleton<DataLoader>.Instance.SaveUserData();
	}

	public void SetSelected() {

		button.normalSprite = "collection_selected";
		selected.SetActive(true);

		userData.SetSelectPlayerName(playerGoodsData.name);

		SceneSingleton<DataLoader>.Instance.SaveUserData();
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UserData_Modified);

	}

	public void OnPlayerCollectionButtonClicked() {

		// Blank cells do nothing; locked cells still post the click, but every observer ignores
		// it.
		if (isBlank) {
			return;
		}
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);

		PostPlayerCollectionItemNotification();


		// The first click on a new entry removes its name from the new list, and that change is
		// saved.
		if (newTag.activeSelf) {
			newTag.SetActive(false);
			userData.newPlayerNameList.Remove(playerGoodsData.name);


			SceneSingleton<DataLoader>.Instance.SaveUserData();
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UserData_Modified);
		}

	}

	void On_PlayerCollectionItem_Clicked(Notification notification) {

		var playerCollectionItem = (PlayerCollectionItem)notification.userInfo["playerCollectionItem"];
		var clickedGoodsData = (PlayerGoodsData)notification.userInfo["playerGoodsData"];

		// A click from a locked or blank cell changes nothing, so the current highlight stays.
		if (playerCollectionItem.isLocked || playerCollectionItem.isBlank) {
			return;
		}

		// Compared by reference, so only the cell holding that exact goods object is selected; the
		// clicked cell is reached this way too, because it also observes the message.
		if ((object)clickedGoodsData == (object)playerGoodsData && !isLocked && !isBlank) {
			SetSelected();
		} else {

			button.normalSprite = "white_padding";
			selected.SetActive(false);
		}
	}

}
