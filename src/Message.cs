/*
 * Central table of notification names passed to NotificationCenter.AddObserver and
 * PostNotification, so posters and observers share one key string. Each is a public static string
 * grouped by the component that posts it or reacts to it, and most values equal their field name.
 * Several values differ from their names, so code should refer to these fields rather than retype
 * the strings.
 */
using UnityEngine;

public class Message {
	
	/// <summary>
	/// Scene-loading message.
	/// </summary>
	public static string LoadLevel_Default = "LoadLevel_Default";
	
	/// <summary>
	/// Game lifecycle: ready, start and end of a run.
	/// </summary>
	public static string GameManager_GameReady = "GameManager_GameReady";
	public static string GameManager_GameStart = "GameManager_GameStart";
	public static string GameManager_GameEnd = "GameManager_GameEnd";
	
	public static string GameManager_Continue_Start = "GameManager_Continue_Start";
	
	/// <summary>
	/// The value is "BotCaptured"; MissionManager observes it and reads an EnemyData from userInfo
	/// key "enemyData" to count capture missions.
	/// </summary>
	public static string RocketBot_Damaged = "RocketBot_Damaged";
	public static string RocketBot_Captured = "BotCaptured";
	
	/// <summary>
	/// Bot flight message.
	/// </summary>
	public static string BotFly = "BotFly";
	
	public static string LevelSet_Build = "LevelSet_Build";
	
	/// <summary>
	/// MissionManager observes the player entry to count "hit obstacle" missions.
	/// </summary>
	public static string Obstacle_Player_Enter = "Obstacle_Player_Enter";
	public static string Obstacle_Bot_Enter = "Obstacle_Bot_Enter";
	
	/// <summary>
	/// The value is "PlayerDamaged", not the field name.
	/// </summary>
	public static string RocketPlayer_Damaged = "PlayerDamaged";
	public static string RocketPlayer_ReachBottom = "RocketPlayer_ReachBottom";
	public static string RocketPlayer_NotEnoughHP = "RocketPlayer_NotEnoughHP";
	/// <summary>
	/// MissionManager casts userInfo key "support" to Support and counts "collect bug" missions.
	/// </summary>
	public static string Support_RocketPlayer_Enter = "Support_RocketPlayer_Enter";
	
	/// <summary>
	/// Combo counter going up or down.
	/// </summary>
	public static string ScoreManager_ComboUp = "ScoreManager_ComboUp";
	public static string ScoreManager_ComboDown = "ScoreManager_ComboDown";
	
	public static string LevelSet_PutObstacle = "LevelSet_PutObstacle";
	public static string LevelSet_PutSupport = "LevelSet_PutSupport";
	
	/// <summary>
	/// Builder state, loading and finish arrival.
	/// </summary>
	public static string Builder_PlayerArriveFinish = "Builder_PlayerArriveFinish";
	public static string Builder_StateChange = "Builder_StateChange";
	public static string Builder_Loaded = "Builder_Loaded";
	
	/// <summary>
	/// Result popup and placement cleanup.
	/// </summary>
	public static string UI_ShowResultPopup = "UI_ShowResultPopup";
	public static string DestroyPlacementObject = "DestroyPlacementObject";
	
	public static string UIResultController_Awaked = "UIResultController_Awaked";
	public static string UIResultController_StartButtonClicked = "UIResultController_StartButtonClicked";
	public static string UIResultController_Statistics_Updated = "UIResultController_Statistics_Updated";
	
	/// <summary>
	/// The field has a lower-case "c" in "controller" while the value uses an upper-case one.
	/// </summary>
	public static string UIResultcontroller_MissionComplete = "UIResultController_MissionComplete";
	
	/// <summary>
	/// Generic popup and window visibility, focus and option changes.
	/// </summary>
	public static string UI_Popup_Enable = "UI_Popup_Enable";
	public static string UI_Popup_Disable = "UI_Popup_Disable";
	public static string UI_Window_Focused = "UI_Window_Focused";
	public static string UI_Window_Focus_Out = "UI_Window_Focus_Out";
	public static string UI_Option_Changed = "UI_Option_Changed";
	
	/// <summary>
	/// Start and finish of the player's immortal period.
	/// </summary>
	public static string RocketPlayer_Immortal_Start = "RocketPlayer_Immortal_Start";
	public static string RocketPlayer_Immortal_Finish = "RocketPlayer_Immortal_Finish";
	
	/// <summary>
	/// MissionManager treats Opening_Animation_End as one play and counts "play" missions.
	/// </summary>
	public static string Opening_Animation_Start = "Opening_Animation_Start";
	public static string Opening_Animation_Enemy_Rise = "Opening_Animation_Enemy_Rise";
	public static string Opening_Animation_End = "Opening_Animation_End";
	
	public static string OpeningPanel_Count_Start = "OpeningPanel_Count_Start";
	/// <summary>
	/// OpeningPanel_Count_One carries a value ending in "Zero".
	/// </summary>
	public static string OpeningPanel_Count_One = "OpeningPanel_Count_Zero";
	public static string OpeningPanel_Count_End = "OpeningPanel_Count_End";
	
	/// <summary>
	/// Button click sound and background music playback.
	/// </summary>
	public static string Sound_Button_Clicked = "Sound_Button_Clicked";
	public static string Sound_Bgm_Play = "Sound_Bgm_Play";
	
	public static string BitEffect_RocketPlayer_Enter = "BitEffect_RocketPlayer_Enter";
	/// <summary>
	/// The field is spelled "Palyer" and the value is "Coin_Effect_RocketPlayer_Enter";
	/// MissionManager counts "collect coin" missions on it.
	/// </summary>
	public static string CoinEffect_RocketPalyer_Enter = "Coin_Effect_RocketPlayer_Enter";
	
	/// <summary>
	/// Tutorial triggers hit by the player.
	/// </summary>
	public static string TutorialTrigger_RocketPlayer_Enter = "TutorialTrigger_RocketPlayer_Enter";
	public static string TutorialBot_RocketPlayer_Enter = "TutorialBot_RocketPlayer_Enter";
	
	/// <summary>
	/// Character creation and enemy unlocks.
	/// </summary>
	public static string CharacterManager_Create_Enemy = "CharacterManager_Create_Enemy";
	public static string CharacterManager_Enemy_Unlocked = "CharacterManager_Enemy_Unlocked";
	
	/// <summary>
	/// Collection screen item clicks and share button.
	/// </summary>
	public static string CollectionItem_Clicked = "CollectionItem_Clicked";
	public static string CollectionPanel_ShareButton_Clicked = "CollectionPanel_ShareButton_Clicked";
	
	/// <summary>
	/// On Button1, MissionManager reads a "popupDict" dictionary from userInfo and grants a queued
	/// mission reward when it holds "playerMissionData".
	/// </summary>
	public static string PublicPopupPanel_Button1_Clicked = "PublicPopupPanel_Button1_Clicked";
	public static string PublicPopupPanel_Button2_Clicked = "PublicPopupPanel_Button2_Clicked";
	
	public static string PlayerCollectionItem_Clicked = "PlayerCollectionItem_Clicked";
	
	public static string PlayerCollectionPanel_ShareButton_Clicked = "PlayerCollectionPanel_ShareButton_Clicked";
	public static string PlayerCollectionPanel_SelectButton_Clicked = "PlayerCollectionPanel_SelectButton_Clicked";
	
	/// <summary>
	/// Posted when the user record changes.
	/// </summary>
	public static string UserData_Modified = "UserData_Modified";
	
	/// <summary>
	/// Gacha animation ends and gacha panel steps.
	/// </summary>
	public static string GachaAnimation_GachaOpenAnimation_End = "GachaAnimation_GachaOpenAnimation_End";
	public static string GachaAnimation_MouseBoxOpenAnimation_End = "GachaAnimation_MouseBoxOpenAnimation_End";
	
	public static string GachaPanel_Gacha_Finish = "GachaPanel_Gacha_Finish";
	public static string GachaPanel_White_FadeIn = "GachaPanel_White_FadeIn";
	public static string GachaPanel_White_FadeOut = "GachaPanel_White_FadeOut";
	public static string GachaPanel_Gacha_Start = "GachaPanel_Gacha_Start";
	public static string GachaPanel_Gacha_NotEnough = "GachaPanel_Gacha_NotEnough";
	
	/// <summary>
	/// The value ends in "Unlockec", so it differs from the field name.
	/// </summary>
	public static string NewCharacter_Unlocked = "NewCharacter_Unlockec";
	
	/// <summary>
	/// Error and continue panel buttons and animation end.
	/// </summary>
	public static string ErrorPanel_Continue_Clicked = "ErrorPanel_Continue_Clicked";
	public static string ErrorPanel_Continue_Animation_Finished = "ErrorPanel_Continue_Animation_Finished";
	
	public static string ContinuePanel_No_Clicked = "ContinuePanel_No_Clicked";
	public static string ContinuePanel_Yes_Clicked = "ContinuePanel_Yes_Clicked";
	
	public static string DailyBonusPanel_OkayButton_Clicked = "DailyBonusPanel_OkayButton_Clicked";
	
	/// <summary>
	/// Unity Ads show, finish and cancel.
	/// </summary>
	public static string AdManager_UnityAds_Show = "AdManager_UnityAds_Show";	
	public static string AdManager_UnityAds_Finished = "AdManager_UnityAds_Finished";
	public static string AdManager_UnityAds_Canceled = "AdManager_UnityAds_Canceled";
	
	/// <summary>
	/// The Enabled/Disabled pairs that follow mark a panel being shown or hidden.
	/// </summary>
	public static string RenlavioPanel_Enabled = "RenlavioPanel_Enabled";
	public static string RenlavioPanel_Disabled = "RenlavioPanel_Disabled";
	
	public static string CreditPanel_Enabled = "CreditPanel_Enabled";
	public static string CreditPanel_Disabled = "CreditPanel_Disabled";
	
	public static string PlayerCollectionPanel_Enabled = "PlayerCollectionPanel_Enabled";
	public static string PlayerCollectionPanel_Disabled = "PlayerCollectionPanel_Disabled";
	
	public static string EnemyCollectionPanel_Enabled = "EnemyCollectionPanel_Enabled";
	public static string EnemyCollectionPanel_Disabled = "EnemyCollectionPanel_Disabled";
	
	/// <summary>
	/// MissionPanel posts this pair from OnEnable and OnDisable with userInfo keys "name" and
	/// "gameObject".
	/// </summary>
	public static string MissionPanel_Enabled = "MissionPanel_Enabled";
	public static string MissionPanel_Disabled = "MissionPanel_Disabled";
	
	public static string StatisticsPanel_Enabled = "StatisticsPanel_Enabled";
	public static string StatisticsPanel_Disabled = "StatisticsPanel_Disabled";
	
	public static string GachaPanel_Enabled = "GachaPanel_Enabled";
	public static string GachaPanel_Disabled = "GachaPanel_Disabled";
	
	public static string OptionPanel_Enabled = "OptionPanel_Enabled";
	public static string OptionPanel_Disabled = "OptionPanel_Disabled";
	
	public static string PublicPopupPanel_Enabled = "PublicPopupPanel_Enabled";
	public static string PublicPopupPanel_Disabled = "PublicPopupPanel_Disabled";
	
	public static string DailyBonusPanel_Enabled = "DailyBonusPanel_Enabled";
	public static string DailyBonusPanel_Disabled = "DailyBonusPanel_Disabled";
	
	public static string PausePanel_Enabled = "PausePanel_Enabled";
	public static string PausePanel_Disabled = "PausePanel_Disabled";
	
	public static string ContinuePanel_Enabled = "ContinuePanel_Enabled";
	public static string ContinuePanel_Disabled = "ContinuePanel_Disabled";
	
	public static string ErrorPanel_Enabled = "ErrorPanel_Enabled";
	public static string ErrorPanel_Disabled = "ErrorPanel_Disabled";
	
	/// <summary>
	/// Top-10 panel visibility and its request messages.
	/// </summary>
	public static string YTop10Panel_Enabled = "YTop10Panel_Enabled";
	public static string YTop10Panel_Disabled = "YTop10Panel_Disabled";
	
	public static string YTop10Panel_Post_Request = "YTop10Panel_Post_Request";
	/// <summary>
	/// The value is spelled "Receieve".
	/// </summary>
	public static string YTop10Panel_Receive_Request = "YTop10Panel_Receieve_Request";
}
