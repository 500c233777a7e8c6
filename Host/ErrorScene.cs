// Scene "Error": a run's result (UIErrorPanel) with the ad manager and the keyboard focus.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void Error()
	{
		Add<NotificationCenter>("NotificationCenter");
		Add<DataLoader>("DataLoader");
		Add<ADManager>("ADManager");
		var root = UI().transform.parent;

		var p = Add<UIErrorPanel>("UIErrorPanel", root);
		var t = p.transform;
		p.sprite = Sprite("Background", t);
		p.blackBackground = Sprite("BlackBackground", t);
		Label("TitleLabel", t, "SCORE\nBEST\nKILL / BUG\nCOIN");
		p.scoreLabel = Label("ScoreLabel", t);
		p.notErrorScreenLabel = At(Label("NotErrorScreenLabel", t, "This is not an error. Your cursor has stopped."), 700, 300);
		var anim = p.gameObject.AddComponent<Animation>();
		// The close clip is one second long with no events, and playAutomatically is off, so the
		// Animation component does not start it when the panel appears.
		anim.clip = new AnimationClip { name = "ErrorPanelClose", length = 1f };
		anim.playAutomatically = false;

		// The buttons in a row; KeyButtonController moves its focus between them.
		string[] names = { "AdsButton", "MainButton", "RetryButton", "ShareButton" };
		string[] methods = { "OnMovieAdsButtonClicked", "OnMainButtonClicked", "OnRetryButtonClicked", "OnShareButtonClicked" };
		var buttons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Button i sits at x = -300 + 200 i, so the row runs -300, -100, 100, 300 at y -250.
			// Each button is wired to the panel method at the same index, so the names and methods
			// arrays must stay in step.
			var s = Btn(names[i], t, -300 + 200 * i, -250, (p, methods[i])).GetComponent<UISprite>();
			s.width = 180;
			s.height = 80;
			buttons[i] = s.gameObject;
		}
		p.adsButton = buttons[0].GetComponent<UIButton>();

		var k = Add<KeyButtonController>("KeyButtonController", root);
		k.focusSprite = Sprite("FocusSprite", root);
		// Retry and then Main are passed as the first array, and all four buttons as the second.
		k.enabledPanelDataList = new List<EnabledPanelData> { Keys(p.gameObject, new[] { buttons[2], buttons[1] }, buttons) };
	}
}
