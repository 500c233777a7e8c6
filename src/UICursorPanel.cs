/*
 * Keeps a cursor sprite on the selected character. At Awake it starts from the last selected goods
 * data. It then follows collection-item click notifications. A click changes the selection and
 * sprite only when the clicked item is neither locked nor blank.
 */
using UnityEngine;

public class UICursorPanel : MonoBehaviour {
	public UISprite selectButtonCursorSprite;
	public PlayerGoodsData selectedPlayerGoodsData;
	void Awake () {
		NotificationCenter nc = SceneSingleton<NotificationCenter>.Instance;
		nc.AddObserver(On_PlayerCollectionItem_Clicked, Message.PlayerCollectionItem_Clicked);
		selectedPlayerGoodsData = SceneSingleton<DataLoader>.Instance.LastSelectedPlayerGoodsData;
		selectButtonCursorSprite.spriteName = selectedPlayerGoodsData.collectSpriteName;
	}
	void On_PlayerCollectionItem_Clicked (Notification notification) {
		PlayerCollectionItem playerCollectionItem 	= (PlayerCollectionItem)notification.userInfo["playerCollectionItem"];
		PlayerGoodsData playerGoodsData				= (PlayerGoodsData)notification.userInfo["playerGoodsData"];
		PlayerData playerData						= (PlayerData)notification.userInfo["playerData"];
		// Locked or blank items leave the current selection and cursor sprite unchanged.
		if (!playerCollectionItem.isLocked && !playerCollectionItem.isBlank) {
			selectedPlayerGoodsData = playerGoodsData;
			selectButtonCursorSprite.spriteName = selectedPlayerGoodsData.collectSpriteName;
		}
	}
}
