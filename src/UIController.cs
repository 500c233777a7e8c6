/*
 * Sizes the full-screen overlay sprites, drives the pause flow and shows or hides the pause button
 * as notifications arrive. Awake registers the observers and sets each overlay to the UI root's
 * active height, with a width from the UI camera's aspect. Start hides the pause panel and plays
 * the opening animation. Pausing, from the button, from Backspace/Escape or from losing focus,
 * sets GameUtility.gamePitch near zero. Resume, restart and home set it back to 1. Restart and
 * home also load another scene.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	public UISprite frame, damageScreenEffect, vignetting;
	public UIButton pauseButton;
	public UIPanel pausePanel;
	public ContinuePanel continuePanel;
	public OpeningPanel openingPanel;
	UIRoot root;
	UICamera uiCamera;
	void Awake () {
		NotificationCenter nc = SceneSingleton<NotificationCenter>.Instance;
		nc.AddObserver(On_OpeningAnimation_Start,		Message.Opening_Animation_Start);
		nc.AddObserver(On_OpeningAnimation_End,			Message.Opening_Animation_End);
		nc.AddObserver(On_RocketPlayer_ReachBottom,		Message.RocketPlayer_ReachBottom);
		nc.AddObserver(On_GameManager_Continue_Start, 	Message.GameManager_Continue_Start);
		nc.AddObserver(On_OpeningPanel_Count_Start, 	Message.OpeningPanel_Count_Start);
		nc.AddObserver(On_OpeningPanel_Count_End, 		Message.OpeningPanel_Count_End);

        root = FindObjectOfType<UIRoot>();
		uiCamera = GameObject.Find("UICamera").GetComponent<UICamera>();
		frame.height = root.activeHeight;
		// Width follows the camera aspect; for example, an active height of 1280 with aspect
		// 0.5625 gives a width of 720.
		frame.width = (int)(root.activeHeight * uiCamera.GetComponent<Camera>().aspect);
		damageScreenEffect.height = frame.height;
		damageScreenEffect.width = frame.width;
		vignetting.height = frame.height;
		vignetting.width = frame.width;
	}
	
	void Start() {
		pausePanel.gameObject.SetActive(false);
		openingPanel.gameObject.SetActive(true);
		openingPanel.PlayOpeningAnimation();
	}

	void OnApplicationFocus ( bool focusStatus ) {
		// Only losing focus acts; regaining focus leaves the game paused until the player resumes.
		if (focusStatus) {
		} else {
			if (SceneSingleton<GameManager>.Instance.state != GameManager.GameState.Play) {
				return;	
			}
			OnPauseButtonClicked();
		}
	}
	
	void Update () {
        // Backspace or Escape toggles pause, but only in the Play state; the pause panel's active
        // flag decides which way it toggles.
        if (Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Escape)) {
			if (SceneSingleton<GameManager>.Instance.state != GameManager.GameState.Play) {
				return;	
			}
			if (!pausePanel.gameObject.activeSelf) {
				OnPauseButtonClicked();
			} else {
				OnResumeButtonClicked();
			}
		}
	}
	void On_OpeningAnimation_Start (Notification notification) {
		pauseButton.gameObject.SetActive(false);
	}
	void On_OpeningAnimation_End (Notification notification) {
		pauseButton.gameObject.SetActive(true);
	}
	/// <summary>
	/// Reaching the bottom hides the pause button and opens the continue panel if it exists and is
	/// not already shown.
	/// </summary>
	void On_RocketPlayer_ReachBottom (Notification notification) {
		pauseButton.gameObject.SetActive(false);
        if (continuePanel != null && !continuePanel.gameObject.activeSelf) {
            continuePanel.gameObject.SetActive(true);
        }
	}
	void On_GameManager_Continue_Start (Notification notification) {
		openingPanel.gameObject.SetActive(true);
		openingPanel.PlayContinueAnimation();	
	}
	void On_OpeningPanel_Count_Start (Notification notification) {
		pauseButton.gameObject.SetActive(false);
	}
	/// <summary>
	/// The pause button is hidden while the opening countdown runs and shown again when it ends,
	/// like during the opening animation.
	/// </summary>
	void On_OpeningPanel_Count_End (Notification notification) {
		pauseButton.gameObject.SetActive(true);
	}

	public void OnPauseButtonClicked () {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		// Analytics are logged only when a GoogleAnalytics instance exists, so the pause flow
		// still works without one.
		if (SceneSingleton<GoogleAnalytics>.Instance != null) {
			SceneSingleton<GoogleAnalytics>.Instance.LogEvent("pause", "click", "button", 1);
		}
		pauseButton.gameObject.SetActive(false);
		pausePanel.gameObject.SetActive(true);
		// Pitch is set to a tiny positive value rather than zero; every unpause path sets it back
		// to 1.0.
		GameUtility.gamePitch = 0.0000001f;
	}

	public void OnRestartButtonClicked () {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		Debug.Log("OnRestartButtonClicked");
		string levelName = Application.loadedLevelName;
		// Pitch is reset before any scene check, so a scene name other than the two below still
		// unpauses but reloads nothing.
		GameUtility.gamePitch = 1.0f;
		if (levelName == "Default") {
			if (SceneSingleton<GoogleAnalytics>.Instance != null) {
				SceneSingleton<GoogleAnalytics>.Instance.LogEvent("pause", "click", "retry", 1);
			}
			Application.LoadLevel("Default");
		} else if (levelName == "Default Tutorial") {
			if (SceneSingleton<GoogleAnalytics>.Instance != null) {
				SceneSingleton<GoogleAnalytics>.Instance.LogEvent("tutorial", "click", "pauseretry", 1);
			}
			Application.LoadLevel("Default Tutorial");
		}
	}

	public void OnHomeButtonClicked () {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		if (SceneSingleton<GoogleAnalytics>.Instance != null) {
			SceneSingleton<GoogleAnalytics>.Instance.LogEvent("pause", "click", "main", 1);
		}
		GameUtility.gamePitch = 1.0f;
		Application.LoadLevel("Result");
	}

	public void OnResumeButtonClicked () {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Sound_Button_Clicked);
		if (SceneSingleton<GoogleAnalytics>.Instance != null) {
			SceneSingleton<GoogleAnalytics>.Instance.LogEvent("pause", "click", "resume", 1);
		}
		pauseButton.gameObject.SetActive(true);
		pausePanel.gameObject.SetActive(false);
		GameUtility.gamePitch = 1.0f;
	}
}
