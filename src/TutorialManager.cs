/*
 * Runs a scripted tutorial driven by trigger notifications: each trigger carries a step number,
 * and a step reached in order puts the player at a fixed position and velocity, drops gamePitch
 * almost to zero, shows one guide and starts a coroutine that waits for a press or a release
 * before setting gamePitch back to 1. lastCount and the saved player position, velocity and hp are
 * shared state: lastCount records progress, and the saved values are what a failed or out-of-order
 * trigger restores. Catching the tutorial bot starts the completion sequence. Reaching the bottom
 * either reloads this scene or, once the tutorial is complete, loads the Default scene.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {

    public GameObject controlStep;
    public GameObject tutorialCompleteUI;
    public int lastCount;
    public RocketPlayer player;
    public Vector3 lastPlayerPosition;
    public Vector2 lastPlayerVelocity;
    public float lastPlayerHp;
    public GameObject[] guides;
    public TutorialBot tutorialBot;
    /// <summary>
    /// Set when the bot is caught; after that, step 11 no longer respawns the bot or resets the
    /// player.
    /// </summary>
    bool isTutorialBotCaptured;
    public PausePanel pausePanel;
    
	// Use this for initialization
	void Awake () 
    {
        // Observers are registered in Awake so they exist before any trigger can post. The
        // input-cancel coroutine also starts here and holds player input off until step 1 is
        // registered.
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        center.AddObserver(On_TutorialTrigger_RocketPlayer_Enter, Message.TutorialTrigger_RocketPlayer_Enter);
        center.AddObserver(On_TutorialBot_RocketPlayer_Enter, Message.TutorialBot_RocketPlayer_Enter);
        center.AddObserver(On_RocketPlayer_ReachBottom_, Message.RocketPlayer_ReachBottom);
        player = FindObjectOfType<RocketPlayer>();
        StartCoroutine(ForceInputCancelCoroutine());    
	}
	
	void Start () 
    {
        if(SceneSingleton<GoogleAnalytics>.Instance != null)
            SceneSingleton<GoogleAnalytics>.Instance.LogScreen("gameTutorialScene");
        // Guide 0 starts at zero scale so the first ShowGuide(0) grows it from nothing.
        guides[0].transform.localScale = Vector3.zero;
	}

    /// <summary>
    /// Snapshot that the reset branches of the trigger handler restore. Each step's setup calls
    /// this after placing the player, so a failed attempt restarts from that step's start.
    /// </summary>
    void SavePlayerTransform()
    {
        lastPlayerPosition = player.transform.position;
        lastPlayerVelocity = player.velocity;
        lastPlayerHp = player.hp;
    }

    /// <summary>
    /// Runs one scale coroutine per guide in parallel: the chosen index grows to full size, and
    /// every other guide shrinks and is deactivated.
    /// </summary>
    void ShowGuide(int index)
    {        
        for (int i = 0; i < guides.Length; i++)
        {
            if (i != index)
                StartCoroutine(ScaleDownCoroutine(guides[i]));
            else
                StartCoroutine(ScaleUpCoroutine(guides[i]));
        }
    }

    void LogGoogleAnalytics(string action, int count)
    {
        if (SceneSingleton<GoogleAnalytics>.Instance != null)
            SceneSingleton<GoogleAnalytics>.Instance.LogTutorialEvent(action, count);
    }

    void On_TutorialTrigger_RocketPlayer_Enter(Notification notification)
    {
        // The message is expected to be "TutorialTrigger" followed by a number; for example
        // "TutorialTrigger4" becomes "4" and then step 4. int.Parse throws if anything else is
        // left.
        string message = (string)notification.userInfo["triggerMessage"];
        TutorialTrigger trigger = (TutorialTrigger)notification.userInfo["tutorialTrigger"];
        message = message.Replace("TutorialTrigger", string.Empty);
        Debug.Log(message);
        int step = int.Parse(message);
        Debug.Log(lastCount);
        if (step == 0)
            Debug.Break();
        // A step reached out of order gets no setup, so the reset below keeps the last step's saved
        // start (step 3 saves step 1's start itself while step 1 was never reached).
        bool inOrder = lastCount + 1 == step || lastCount == step;
        if (step == 1 && inOrder)
        {
            // Every setup nearly freezes gamePitch, and the wait coroutine it starts sets it back
            // to 1 when the expected input arrives; step 1 waits for a press.
            GameUtility.gamePitch = 0.000000001f;
            player.transform.position = new Vector3(903f, 125, 0);
            player.velocity = new Vector3(530, -910, 0);
            SavePlayerTransform();
            StartCoroutine(WaitInputTrueCoroutine());
            ShowGuide(0);
            LogGoogleAnalytics("start", step);
        }
        else if (step == 2 && inOrder)
        {
            GameUtility.gamePitch = 0.000000001f;
            player.transform.position = new Vector3(1610, 281, 0);
            player.velocity = new Vector3(375, 850, 0);
            SavePlayerTransform();
            // Step 2 waits for the button to be released rather than pressed.
            StartCoroutine(WaitInputFalseCoroutine());
            ShowGuide(1);
            LogGoogleAnalytics("start", step);
        }
        else if (step == 3)
        {
            // Step 3 replays step 1's setup only from a fresh start (lastCount 0); from any other
            // count it does nothing here.
            if (lastCount == 0)
            {
                GameUtility.gamePitch = 0.000000001f;
                player.transform.position = new Vector3(903f, 125, 0);
                player.velocity = new Vector3(530, -910, 0);
                SavePlayerTransform();
                StartCoroutine(WaitInputTrueCoroutine());
                ShowGuide(0);
                LogGoogleAnalytics("start", step);
            }
        }
        else if (step == 4 && inOrder)
        {
            GameUtility.gamePitch = 0.000000001f;
            player.transform.position = new Vector3(2440f, 130, 0);
            player.velocity = new Vector3(230, -900, 0);
            SavePlayerTransform();
            StartCoroutine(WaitInputTrueCoroutine());
            ShowGuide(2);
            LogGoogleAnalytics("start", step);
        }
        else if (step == 6 && inOrder)
        {
            GameUtility.gamePitch = 0.000000001f;
            player.transform.position = new Vector3(3132, 80, 0);
            player.velocity = new Vector3(550, 820, 0);
            SavePlayerTransform();
            StartCoroutine(WaitInputFalseCoroutine());
            ShowGuide(3);
            LogGoogleAnalytics("start", step);
        }
        else if (step == 8 && inOrder)
        {
            GameUtility.gamePitch = 0.000000001f;
            player.transform.position = new Vector3(4100, -55, 0);
            player.velocity = new Vector3(480, -950, 0);
            SavePlayerTransform();
            StartCoroutine(WaitInputTrueCoroutine());
            ShowGuide(4);
            LogGoogleAnalytics("start", step);
        }
        else if (step == 10)
        {
            // Step 10 runs only straight after step 9. It also activates the bot, places it and
            // sends it upward, and shows guide 5 without logging a start.
            if (lastCount == 9)
            {
                GameUtility.gamePitch = 0.000000001f;
                Debug.Log(player.transform.localPosition);
                Debug.Log(player.velocity);
                player.transform.localPosition = new Vector3(4893f, 184f, 0);
                player.velocity = new Vector3(299f, 894f, 0);
                SavePlayerTransform();
                StartCoroutine(WaitInputFalseCoroutine());
                tutorialBot.gameObject.SetActive(true);
                tutorialBot.transform.localPosition = new Vector3(5765f, 108f, 0);
                tutorialBot.velocity = new Vector3(139, -942, 0);
                tutorialBot.FlyUp();
                ShowGuide(5);
            }
        }
        else if (step == 11)
        {
            // Passing step 11 without having caught the bot puts the bot back and restores the
            // player's saved state, which is logged as a failure.
            if (!isTutorialBotCaptured)
            {
                tutorialBot.gameObject.SetActive(true);
                tutorialBot.transform.localPosition = new Vector3(5765f, 108f, 0);
                tutorialBot.velocity = new Vector3(139, -942, 0);
                player.transform.position = lastPlayerPosition;
                player.velocity = lastPlayerVelocity;
                player.hp = lastPlayerHp;
                LogGoogleAnalytics("fail", lastCount);
            }
        }

        // Moving on by one, or hitting the current step again, keeps progress. Anything else
        // restores the saved state, for example lastCount 4 with step = 6. Steps with no setup above
        // still advance lastCount.
        if (inOrder)
        {
            // Only a real advance logs the finished step; repeating the current step just
            // reassigns lastCount.
            if (lastCount + 1 == step)
                LogGoogleAnalytics("end", lastCount);
            lastCount = step;
        }
        else
        {
            player.transform.position = lastPlayerPosition;
            player.velocity = lastPlayerVelocity;
            player.hp = lastPlayerHp;
            LogGoogleAnalytics("fail", lastCount);
        }
    }

    void On_TutorialBot_RocketPlayer_Enter(Notification notification)
    {
        // The coroutine is started by name and shows the complete UI, so a later bottom reach
        // loads the Default scene instead of reloading this one.
        GameUtility.gamePitch = 0.5f;
        StartCoroutine("CompleteCoroutine");
        isTutorialBotCaptured = true;
    }

    void On_RocketPlayer_ReachBottom_(Notification notification)
    {
        // If the complete UI is not showing, hitting the bottom restarts the tutorial by reloading
        // the current scene.
        if (!tutorialCompleteUI.activeSelf)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            GameUtility.gamePitch = 1f;
            Application.LoadLevel("Default");
        }
    }

    IEnumerator WaitInputTrueCoroutine()
    {
        while (true)
        {
            // Input is ignored while the pause panel is open, so the wait can only end after the
            // panel is closed.
            if (!pausePanel.gameObject.activeSelf)
            {
                var fingers = Input.touches;
                // Ends once mouse button 0 is held down; the check runs once per frame.
                if (Input.GetMouseButton(0))
                {
                    break;
                }
            }
            yield return null;
        }
        GameUtility.gamePitch = 1f;
    }

    IEnumerator WaitInputFalseCoroutine()
    {
        while (true)
        {
            if (!pausePanel.gameObject.activeSelf)
            {
                var fingers = Input.touches;
                if (!Input.GetMouseButton(0))
                {
                    break;
                }
            }
            yield return null;
        }
        GameUtility.gamePitch = 1f;
    }

    IEnumerator CompleteCoroutine()
    {
        tutorialCompleteUI.SetActive(true);
        // The completion flag is stored before the three-second wait, so it is already saved if
        // the scene changes during the wait.
        PlayerPrefs.SetInt("tutorialComplete", 1);
        yield return new WaitForSeconds(3f);
        GameUtility.gamePitch = 1f;
        Application.LoadLevel("Default");
    }

    IEnumerator ForceInputCancelCoroutine()
    {
        // lastCount only leaves 0 when step 1 arrives in order, so until then player input is
        // cancelled every frame.
        while (lastCount < 1)
        {
            player.forceCancelInput = true;
            yield return null;
        }
        player.forceCancelInput = false;
    }

    IEnumerator ScaleUpCoroutine(object obj)
    {
        // Grows from the current x scale at 5 units per second (deltaTime / 0.2), so going from 0
        // to 1 takes 0.2 seconds, about 12 frames at 60 fps. The final assignment snaps it to
        // exactly 1.
        var go = (GameObject)obj;
        go.SetActive(true);
        var scale = go.transform.localScale.x;
        while (scale <= 1f)
        {
            scale += Time.deltaTime / 0.2f;
            go.transform.localScale = scale * Vector3.one;
            if (scale > 1f)
                break;
            yield return null;
        }
        go.transform.localScale = Vector3.one;

    }

    IEnumerator ScaleDownCoroutine(object obj)
    {
        var go = (GameObject)obj;
        // Shrinks at the same rate; a guide already at zero skips the loop and is simply set to
        // zero and deactivated.
        var scale = go.transform.localScale.x;
        while (scale > 0f)
        {
            scale -= Time.deltaTime / 0.2f;
            go.transform.localScale = scale * Vector3.one;
            if (scale <= 0f)
                break;
            yield return null;
        }
        go.transform.localScale = Vector3.zero;
        go.SetActive(false);
    }
}
