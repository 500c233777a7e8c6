// Gacha, popups, other apps/credits/promo code, ranking and share, back button and their rules.
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class ExtrasTest : GameTest
{
	static UserData User => SceneSingleton<DataLoader>.Instance.UserData;
	/// <summary>
	/// Checks go by object name, so renaming a UI object breaks them.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;

	[Fact]
	public void GachaTakes1000CoinsUnlocksTheDrawnCursorAndPlaysIt()
	{
		// OkayButton closes the daily bonus; half a second after the gacha opens, its play button
		// is not shown yet.
		Do("wait 1", "click OkayButton", "click GachaButton", "wait 0.5");
		Assert.False(Shown("PlayGachaButton"));
		Do("wait 0.7", "click PlayGachaButton");
		var screen = Do("show");
		// A draw costs 1000, which takes the coins from 1800 to 800.
		Assert.Contains("CoinLabel: 800", screen);
		Assert.Contains("CoinDecreaseLabel: -1000", screen);
		// Clicking CursorButton while the draw plays must not leave the gacha panel.
		Do("click CursorButton");
		Assert.True(Shown("GachaPanel"));
		Do("wait 3");
		var drawn = Find<GachaPanel>().playerGoodsDataFromGacha.name;
		// Three seconds later the drawn cursor is named in the unlock popup, owned by the user and
		// marked new.
		Assert.Contains("Script: New cursor unlocked!\\n" + drawn, Do("show"));
		Assert.True(User.ContainsPlayer(drawn));
		Assert.True(Shown("CursorNew"));
		// Retry brings back the play button and hides the button that would play the drawn cursor.
		Do("click PopupButton1", "wait 0.5", "click RetryButton", "wait 1.2");
		Assert.True(Shown("PlayGachaButton") && !Shown("PlayThisButton"));
		// 1000 more coins fund a second draw; PlayThisButton then opens the tutorial scene, and
		// after a restart that cursor is still the last selected.
		User.coin += 1000;
		Do("click PlayGachaButton", "wait 3");
		drawn = Find<GachaPanel>().playerGoodsDataFromGacha.name;
		Do("click PlayThisButton", "wait 2");
		Assert.Equal("Default Tutorial", Application.loadedLevelName);
		Start();
		Assert.Equal(drawn, User.lastSelectPlayer);
		Assert.True(User.ContainsPlayer(drawn));
	}

	[Fact]
	public void GachaPoolIsWeightedByCraneCountAndTooFewCoinsOnlyShowThePopup()
	{
		Do("wait 1", "click OkayButton", "click GachaButton", "wait 1.2");
		// The pool repeats each name once per count: hand 6, hourglass 4, pencil 3, ribbon 2 and
		// magnet 1, so hand comes up in 6 of 16 draws.
		var pool = Find<GachaPanel>().playerNameList.GroupBy(n => n).ToDictionary(g => g.Key, g => g.Count());
		Assert.Equal(new[] { ("hand", 6), ("hourglass", 4), ("pencil", 3), ("ribbon", 2), ("magnet", 1) }, pool.Select(p => (p.Key, p.Value)));
		// 999 is one coin short, so the click shows only the popup; coins, the play button, the
		// unblocked cursor panel and the 2 owned cursors all stay as they were.
		User.coin = 999;
		Do("click PlayGachaButton", "wait 0.5");
		var screen = Do("show");
		Assert.Contains("Script: Not enough coins.\\nThe gacha takes 1000.", screen);
		Assert.Contains("PlayGachaButton", screen);
		Assert.Equal(999, User.coin);
		Assert.False(Find<CursorPanel>().blockButton);
		Assert.Equal(2, User.playerDataDict.Count);
	}

	[Fact]
	public void ReviewPromptComesOnTheFourthHomeVisitAndRatingOpensTheStore()
	{
		// The first start plus two returns to Result make three visits home, which are not enough
		// for the prompt.
		Do("click OkayButton", "scene Result", "scene Result", "wait 0.5");
		Assert.DoesNotContain("review.txt", Do("show"));
		Do("scene Result", "wait 0.5");
		Assert.Contains("Script: Do you enjoy the game?", Do("show"));
		// Answering yes twice, first to enjoying the game and then to rating, opens the store page
		// and stores review as 1.
		Do("click PopupButton2", "wait 0.5");
		Assert.Contains("Script: Would you rate it\\nin the store?", Do("show"));
		var log = Printed.During(() => Do("click PopupButton2", "wait 0.5"));
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.pribezo.cursor", log);
		Assert.Equal(1, PlayerPrefs.GetInt("review"));
		// Once review is set, even a fourth visit after a restart shows no popup.
		Start();
		Do("click OkayButton", "scene Result", "scene Result", "scene Result", "wait 0.5");
		Assert.False(Find<UIPublicPopupPanel>().isShow);
	}

	[Fact]
	public void PopupsShowOneAtATimeAndAPopupActionGoesBeforeTheQueue()
	{
		Do("wait 1", "click OkayButton");
		var pp = Find<UIPublicPopupPanel>();
		var center = SceneSingleton<NotificationCenter>.Instance;
		var clicked = new System.Collections.Generic.List<string>();
		// Records which popup's second button was clicked, so the order of the answers can be
		// checked.
		center.AddObserver(n => clicked.Add(((PublicPopupData)n.userInfo["publicPopupData"]).name), Message.PublicPopupPanel_Button2_Clicked);
		// Two popups are queued and a ribbon unlock is posted, but only review1 is shown at first.
		pp.ShowPopup("review1");
		pp.ShowPopup("not_enough_coin");
		center.PostNotification(Message.NewCharacter_Unlocked, new System.Collections.Generic.Dictionary<string, object> {
			{ "playerGoodsData", SceneSingleton<DataLoader>.Instance.PlayerGoodsListData["ribbon"] } });
		Do("wait 0.5");
		Assert.DoesNotContain("Not enough coins", Do("show"));
		// Its second button leads to the rate popup, which comes before the queued popups.
		Do("click PopupButton2", "wait 0.5");
		Assert.Equal(new[] { "review1" }, clicked);
		Assert.Contains("Script: Would you rate it\\nin the store?", Do("show"));
		Do("click PopupButton1", "wait 0.5");
		var screen = Do("show");
		// The queued popups then follow in order: not enough coins with a single button, then the
		// ribbon unlock, and after that nothing.
		Assert.Contains("Script: Not enough coins.\\nThe gacha takes 1000.", screen);
		Assert.DoesNotContain("PopupButton2", screen);
		Do("click PopupButton1", "wait 0.5");
		Assert.Contains("Script: New cursor unlocked!\\nribbon", Do("show"));
		Do("click PopupButton1", "wait 0.5");
		Assert.False(pp.isShow);
		// Closing the rate popup with its first button leaves review at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("review"));
	}

	[Fact]
	public void OtherAppsOpenLinksAndCreditsUnlockQuaratiaOnce()
	{
		Do("wait 1", "click OkayButton", "click RenlavioButton", "wait 0.3");
		// Under the English language set for each run, the promotion button is hidden; the
		// promo-code check switches to Korean to reach it.
		Assert.False(Shown("PromotionButton"));
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.pribezo.flyangle", Printed.During(() => Do("click FlyAngleButton")));
		// The credits' Quaratia button unlocks the quaratia cursor and then disappears.
		Do("click CreditButton", "wait 0.3", "click QuaratiaButton", "wait 0.5");
		Assert.Contains("Script: New cursor unlocked!\\nquaratia", Do("show"));
		Assert.False(Shown("QuaratiaButton"));
		// A further RenlavioButton click leaves neither the other-apps panel nor the credits panel
		// shown.
		Do("click PopupButton1", "wait 0.5", "click RenlavioButton");
		Assert.False(Shown("RenlavioPanel") || Shown("UICreditPanel"));
		// After a restart the cursor is still owned and the button stays hidden, so the unlock
		// happens only once.
		Start();
		Do("wait 1", "click OkayButton", "click RenlavioButton", "click CreditButton", "wait 0.3");
		Assert.True(User.ContainsPlayer("quaratia"));
		Assert.False(Shown("QuaratiaButton"));
		// IncreaseCoinButton adds 10000, taking the coins from 1800 to 11800.
		Do("click IncreaseCoinButton", "wait 0.5");
		Assert.Contains("CoinLabel: 11800", Do("show"));
	}

	[Fact]
	public void PromoCodeIsSentWithoutSeparatorsAndTheRefusalIsShown()
	{
		Application.systemLanguage = SystemLanguage.Korean;
		// The code is typed with a space, dot, comma and colon, and it is shown as typed.
		Do("wait 1", "click OkayButton", "click RenlavioButton", "wait 0.3", "click PromotionButton", "wait 0.3", "click CodeLabel", "type AB 12.34,5:6");
		Assert.Contains("CodeLabel: AB 12.34,5:6", Do("show"));
		// The code is sent with those separators removed, as AB123456.
		Assert.Contains("YtopApi: code AB123456 refused", Printed.During(() => Do("click SubmitButton")));
		Do("wait 0.3");
		var screen = Do("show");
		// After the refusal the label reads Invalid code, the coins stay at 1800, the waiting
		// sprite is hidden and YTop10 stays 0.
		Assert.Contains("CodeLabel: Invalid code", screen);
		Assert.Contains("CoinLabel: 1800", screen);
		Assert.False(Shown("WaitingSprite"));
		Assert.Equal(1800, User.coin);
		Assert.Equal(0, PlayerPrefs.GetInt("YTop10"));
		Do("click CancelButton", "wait 0.5");
		Assert.False(Shown("YTop10Panel"));
		Assert.True(Shown("PromotionButton"));
	}

	[Fact]
	public void RankingShowsReportedScoresAchievementsComeFromMissionsAndSharesSendTheirText()
	{
		SceneSingleton<SocialPlatformManager>.Instance.ReportScore(5000);
		RunPosts.Captured("Birthday Cake");
		User.IncreaseEnemyCaptureCount("Birthday Cake");
		Do("wait 1", "click OkayButton", "click StatisticsButton", "wait 0.3");
		var log = Printed.During(() => Do("click RankingButton_google", "click AchievementButton_google", "click StatisticsShareButton", "click ResultShareLabel"));
		// The ranking view prints the stored board as name and scores, so the score of 5000
		// reported above must appear.
		Assert.Contains("YOUR_LEADERBOARD_ID: 5000", log);
		Assert.Contains("achievement_birthday_cake", log);
		// Both statistics share buttons send the same text, so it must appear exactly twice, and
		// splitting the log on it gives 3 parts.
		Assert.Equal(2, log.Split("share \"Hey!! This is My Score!!\": Scored 0 Bytes!").Length - 1);
		log = Printed.During(() => Do("click VirusButton", "click CollectionItem(Clone)#7", "click VirusShareButton", "click CursorButton", "click CursorShareButton"));
		// The virus share names the captured Birthday Cake, and the cursor share names windows.
		Assert.Contains("share \"Hey!! I captured virus!!\": Caught Birthday Cake", log);
		Assert.Contains("share \"Hey!! I gat this cursor!!\": windows!", log);
	}

	[Fact]
	public void EscapeClosesTheTopLayerElseTogglesTheQuitPanel()
	{
		// The first Escape closes the daily bonus panel and does not open the quit panel.
		Do("wait 1", "key Escape", "wait 0.5");
		Assert.False(Shown("DailyBonusPanel"));
		Assert.False(Shown("ApplicationQuitPanel"));
		Find<UIPublicPopupPanel>().ShowPopup("not_enough_coin");
		Do("click OptionButton", "wait 0.5", "key Escape", "wait 0.5");
		// With a popup shown over the option screen, Escape closes the popup first and leaves the
		// option screen's black backdrop.
		Assert.False(Find<UIPublicPopupPanel>().isShow);
		Assert.True(Shown("BlackScreenSprite"));
		Do("key Escape", "wait 0.5");
		Assert.False(Shown("BlackScreenSprite"));
		// Escape also closes the other-apps panel, and only when nothing else is open does it ask
		// whether to quit.
		Do("click RenlavioButton", "wait 0.3", "key Escape");
		Assert.False(Shown("RenlavioPanel"));
		Do("key Escape");
		Assert.Contains("QuitLabel: Quit the game?", Do("show"));
		// QuitNoButton closes the question; two more Escapes open it and close it again.
		Do("click QuitNoButton", "key Escape", "key Escape");
		Assert.False(Shown("ApplicationQuitPanel"));
		Do("key Escape");
		Assert.Contains("quit", Printed.During(() => Do("click QuitYesButton")));
		// QuitYesButton prints quit and sets QuitRequested, which also ends Engine.Run early.
		Assert.True(Engine.QuitRequested);
	}
}
