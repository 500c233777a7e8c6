/*
 * Drives a menu screen with five tabbed panels and a highlight sprite that jumps to the button of
 * the shown panel. Awake subscribes to notifications and maps each panel to its button. It
 * restores the last tab from PlayerPrefs by panel name and shows the last chosen cursor sprite.
 * The tab and start buttons do nothing while blockButton is set, which the gacha start and finish
 * notifications toggle. Clicking a usable collection item changes the selected cursor data and its
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class CursorPanel : MonoBehaviour
{
    public GameObject cursorCollectionPanel;
    public GameObject virusCollecitonPanel;
    public GameObject missionPanel;
    public GameObject statisticsPanel;
    public GameObject gachaPanel;
    public GameObject[] panels;
    public UISprite selectedButtonSprite;
    public UISprite selectedCursorSprite;
    public UIButton cursorButton;
    public UIButton virusButton;
    public UIButton missionButton;
    public UIButton statisticsButton;
    public UIButton gachaButton;

    public PlayerGoodsData selectedPlayerGoodsData;
    public UserData userData;

    public string lastSelectedPanel;

    // 가챠진행시 버튼으로 다른 화면으로 넘어갈 수 없게 막음
    public bool blockButton = false;

    /// <summary>
    /// Maps a panel to its button; Select reads the highlight position here, so a panel passed to
    /// Select must be one of the five keys added in Awake or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<GameObject, GameObject> panelButtonDict;

    void Awake()
    {
        NotificationCenter nc = SceneSingleton<NotificationCenter>.Instance;
        nc.AddObserver(On_PlayerCollectionItem_Clicked, Message.PlayerCollectionItem_Clicked);
        nc.AddObserver(On_GachaPanel_Gacha_Start, Message.GachaPanel_Gacha_Start);
        nc.AddObserver(On_GachaPanel_Gacha_Finish, Message.GachaPanel_Gacha_Finish);
        
        panelButtonDict = new Dictionary<GameObject, GameObject>();
        panelButtonDict.Add(cursorCollectionPanel, cursorButton.gameObject);
        panelButtonDict.Add(virusCollecitonPanel, virusButton.gameObject);
        panelButtonDict.Add(missionPanel, missionButton.gameObject);
        panelButtonDict.Add(statisticsPanel, statisticsButton.gameObject);
        panelButtonDict.Add(gachaPanel, gachaButton.gameObject);

        userData = SceneSingleton<DataLoader>.Instance.UserData;

        // Built after the dictionary because Select reads it. Falls back to the named panel when
        // nothing was saved; if no entry in panels has the saved name, Select is not called and no
        // panel is shown or hidden here.
        lastSelectedPanel = PlayerPrefs.GetString("lastSelectedPanel", "NewPlayerCollectionPanel");
        for (int i = 0; i < panels.Length; i++)
        {
            if (string.Equals(panels[i].name, lastSelectedPanel))
            {
                Select(panels[i]);
            }
        }

        // Shown until a click on an unlocked, non-blank collection item replaces it.
        selectedPlayerGoodsData = SceneSingleton<DataLoader>.Instance.LastSelectedPlayerGoodsData;
        selectedCursorSprite.spriteName = selectedPlayerGoodsData.collectSpriteName;
    }

    public void OnStartButtonClicked()
    {
        if( blockButton )
        {
            return;
        }

        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
        SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LoadLevel_Default);
    }

    public void OnCursorButtonClicked()
    {
        if (blockButton)
        {
            return;
        }

        Select(cursorCollectionPanel);
    }

    public void OnVirusButtonClicked()
    {
        if (blockButton)
        {
            return;
        }

        Select(virusCollecitonPanel);
    }

    public void OnMissionButtonClicked()
    {
        if (blockButton)
        {
            return;
        }

        Select(missionPanel);
    }

    public void OnStatisticsButtonClicked()
    {
        if (blockButton)
        {
            return;
        }

        Select(statisticsPanel);
    }

    public void OnGachaButtonClicked()
    {
        if (blockButton)
        {
            return;
        }

        Select(gachaPanel);
    }

    /// <summary>
    /// Activates the given panel and deactivates every other non-null entry of panels. It saves the
    /// shown panel's name under the key Awake reads, so the chosen tab comes back on the next load.
    /// </summary>
    void Select(GameObject go)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i] != null)
            {
                if (panels[i] == go)
                {
                    panels[i].SetActive(true);

                    lastSelectedPanel = panels[i].name;
                    PlayerPrefs.SetString("lastSelectedPanel", lastSelectedPanel);
                }
                else
                {
                    panels[i].SetActive(false);
                }
            }
        }

        
        // The highlight sprite is moved to the button's world position.
        GameObject button = panelButtonDict[go];

        selectedButtonSprite.transform.position = button.transform.position;
    }

    private void On_PlayerCollectionItem_Clicked(Notification notification)
    {
        PlayerCollectionItem playerCollectionItem = (PlayerCollectionItem)notification.userInfo["playerCollectionItem"];
        PlayerGoodsData playerGoodsData = (PlayerGoodsData)notification.userInfo["playerGoodsData"];
        PlayerData playerData = (PlayerData)notification.userInfo["playerData"];

       
        // Locked or blank items are ignored and the current selection stays.
        if ( !playerCollectionItem.isLocked && !playerCollectionItem.isBlank )
        {
            selectedPlayerGoodsData = playerGoodsData;

            selectedCursorSprite.spriteName = selectedPlayerGoodsData.collectSpriteName;
        }

    }

    private void On_GachaPanel_Gacha_Start(Notification notification)
    {
        // While true, every tab and start handler returns at once; only the gacha finish
        // notification clears it.
        blockButton = true;
    }

    private void On_GachaPanel_Gacha_Finish(Notification notification)
    {
        blockButton = false;
    }
    
}
