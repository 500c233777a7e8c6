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
		var root = Add<UIRoot>("UIRoot");
		var cam = Go("UICamera", root.transform);
		cam.AddComponent<Camera>().orthographic = true;
		cam.AddComponent<UICamera>();

		var p = Add<UIErrorPanel>("UIErrorPanel", root.transform);
		var t = p.transform;
		p.sprite = Sprite("Background", t);
		p.blackBackground = Sprite("BlackBackground", t);
		Label("TitleLabel", t, "SCORE\nBEST\nKILL / BUG\nCOIN");
		p.scoreLabel = Label("ScoreLabel", t);
		p.notErrorScreenLabel = Label("NotErrorScreenLabel", t, "This is not an error. Your cursor has stopped.");
		p.notErrorScreenLabel.transform.localPosition = new Vector3(700, 300, 0);
		var anim = p.gameObject.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "ErrorPanelClose", length = 1f };
		anim.playAutomatically = false;

		// The buttons in a row; KeyButtonController moves its focus between them.
		string[] names = { "AdsButton", "MainButton", "RetryButton", "ShareButton" };
		string[] methods = { "OnMovieAdsButtonClicked", "OnMainButtonClicked", "OnRetryButtonClicked", "OnShareButtonClicked" };
		var data = new EnabledPanelData { panel = p.gameObject, keyButtonDatas = new KeyButtonData[names.Length] };
		for (int i = 0; i < names.Length; i++)
		{
			var b = Button(names[i], t, p, methods[i]);
			b.transform.localPosition = new Vector3(-300 + 200 * i, -250, 0);
			var s = b.gameObject.AddComponent<UISprite>();
			s.width = 180;
			s.height = 80;
			data.keyButtonDatas[i] = new KeyButtonData { button = b.gameObject };
		}
		p.adsButton = data.keyButtonDatas[0].button.GetComponent<UIButton>();
		data.defaultKeyButton = data.keyButtonDatas[2].button;
		data.defaultKeyButtons = new[] { data.keyButtonDatas[2].button, data.keyButtonDatas[1].button };
		data.ConnectKeyButtonDatas();

		var k = Add<KeyButtonController>("KeyButtonController", root.transform);
		k.focusSprite = Sprite("FocusSprite", root.transform);
		k.enabledPanelDataList = new List<EnabledPanelData> { data };
	}
}
