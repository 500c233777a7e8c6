/*
 * Runs a panel that announces when it is shown or hidden and can unlock the "quaratia" character.
 * OnEnable and OnDisable post notifications carrying the panel's name and GameObject. Start reads
 * saved score data and the user data, then sets the unlock button's visibility. The unlock handler
 * adds the character, saves, and posts notifications.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICreditPanel : MonoBehaviour {
	public UIButton quaratiaButton, increaseCoinButton;
	ScoreData allTimeScoreData;
	UserData userData;
	void OnEnable () {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("name",		this.name);
		dict.Add("gameObject",	this.gameObject);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CreditPanel_Enabled, dict);
	}
	void OnDisable () {
		// The notification center may already be gone when the panel is disabled, so the post is
		// skipped in that case.
		if (SceneSingleton<NotificationCenter>.Instance != null) {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("name",		this.name);
			dict.Add("gameObject",	this.gameObject);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.CreditPanel_Disabled, dict);
		}
	}
	void Start () {
		allTimeScoreData = GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData");
		userData = SceneSingleton<DataLoader>.Instance.UserData;
        bool isQuaratiaContained = userData.ContainsPlayer("quaratia");
		// The unlock button is shown only while "quaratia" is not yet owned.
		quaratiaButton.gameObject.SetActive(!isQuaratiaContained);
	}
	public void OnQuaratiaButtonClicked () {
        PlayerGoodsData playerGoodsData = SceneSingleton<DataLoader>.Instance.PlayerGoodsListData.GetPlayerGoodsDataByName("quaratia");
        // The new player is created and saved before UserData_Modified is posted, so observers see
        // the saved data.
        userData.CreatePlayerData(playerGoodsData);
        SceneSingleton<DataLoader>.Instance.SaveUserData();
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.UserData_Modified);
        quaratiaButton.gameObject.SetActive(false);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("playerGoodsData"   , playerGoodsData);
        // After the button is hidden, observers receive the unlocked character's goods data under
        // "playerGoodsData".
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.NewCharacter_Unlocked, dict);
    }
    public void OnIncreaseCoinButtonClicked () {
        // Coin changes go through the data loader's debug method; this panel keeps no coin state.
        SceneSingleton<DataLoader>.Instance.IncreaseCoin_Debug();
    }
}
