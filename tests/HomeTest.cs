// The home screen "Result" (the first start is in StartTest) and the rules it rests on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// What the game prints while it runs (sounds, logs, links, shares), as a person at the console reads it.
static class Printed
{
	/// <summary>
	/// Both Console.Out and Console.Error are pointed at one StringWriter, so sounds, logs and
	/// errors come back interleaved in the order they were printed. The finally restores the
	/// earlier writers even when run throws, so a failing assertion inside does not leave later
	/// output going into a discarded buffer.
	/// </summary>
	public static string During(Action run)
	{
		var (o, e) = (Console.Out, Console.Error);
		var w = new StringWriter();
		Console.SetOut(w);
		Console.SetError(w);
		try { run(); } finally { Console.SetOut(o); Console.SetError(e); }
		return w.ToString();
	}
}

/// What a run posts when the bot is caught or the opening ends; the home screen's MissionManager counts it as in a run.
static class RunPosts
{
	/// <summary>
	/// The enemy is looked up by name in DataLoader's EnemyDataDict and sent under the "enemyData"
	/// key. An unknown name throws KeyNotFoundException before anything is posted. Played, below,
	/// posts with no userInfo.
	/// </summary>
	public static void Captured(string enemy) => SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.RocketBot_Captured,
		new Dictionary<string, object> { { "enemyData", SceneSingleton<DataLoader>.Instance.EnemyDataDict[enemy] } });
	public static void Played() => SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Opening_Animation_End);
}

/// <summary>
/// Each test begins on the home scene, started by GameTest's constructor. Calling Start() again
/// inside a test acts as a restart that keeps the same PlayerPrefs folder, which is how these tests
/// check what is saved.
/// </summary>
public class HomeTest : GameTest
{
	/// <summary>
	/// Read through DataLoader on every use rather than cached, so after Start() it refers to the
	/// user data that the new start loaded.
	/// </summary>
	static UserData User => SceneSingleton<DataLoader>.Instance.UserData;
	/// <summary>
	/// Tests call this before Start(), so that edits made through User are in PlayerPrefs when the
	/// restart loads them.
	/// </summary>
	static void Save() => SceneSingleton<DataLoader>.Instance.SaveUserData();
	/// <summary>
	/// GameObject.Find returns only active objects, so false means the object is missing or
	/// inactive.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;

	[Fact]
	public void DailyBonusOpensOncePerProgramStartAndOkClosesIt()
	{
		// A fresh prefs folder has no earlier claim, so this is day 1: dailyBonusValue is 0.1, and
		// the label shows it as +10.
		Do("wait 1");
		Assert.True(Shown("DailyBonusPanel"));
		Assert.Equal("ui_window_graybg2", GameObject.Find("Day1").GetComponent<UISprite>().spriteName);
		Assert.Equal(0.1f, GameUtility.dailyBonusValue, 3);
		Assert.Contains("BonusLabel: bonus\\n+10\n", Do("show"));
		Do("click OkayButton", "wait 0.5");
		Assert.False(Shown("DailyBonusPanel"));
		// Reloading Result within the same program start leaves the panel closed. Only Start(),
		// which resets dailyBonusChecked, opens it again.
		Do("scene Result", "wait 1");
		Assert.False(Shown("DailyBonusPanel"));
		Start();
		Do("wait 1");
		Assert.True(Shown("DailyBonusPanel"));
	}

	// Hours ago of the claim and of the streak's start, before and after the panel reads them.
	[Theory]
	[InlineData(12, 60, 12, 60, 0.3f)] // under a day since the claim: kept as it was, day 3
	[InlineData(36, 84, 0, 84, 0.4f)] // one to two days: continued, the claim moves to now, day 4
	[InlineData(36, 228, 0, 228, 0.5f)] // a long streak stays at day 5
	[InlineData(72, 120, 0, 0, 0.1f)] // two days or more: restarted today, day 1
	public void DailyStreakContinuesKeepsOrRestarts(int last, int origin, int lastAfter, int originAfter, float bonus)
	{
		// Each row matches its expected day number to the streak's age. For example, an origin 84
		// hours ago is 3.5 days, and the row expects day 4 and 0.4. Likewise 60 hours expects day
		// 3 and 0.3, and 228 hours expects 0.5.
		var now = DateTime.UtcNow;
		// The dates are written with DateTime.ToString() and read back with DateTime.Parse, which
		// drops sub-second precision. Rounding TotalHours absorbs that loss and the time the start
		// takes.
		PlayerPrefs.SetString("lastDateStr", now.AddHours(-last).ToString());
		PlayerPrefs.SetString("originDateStr", now.AddHours(-origin).ToString());
		// The values are checked right after Start() with no wait, so the bonus and both dates are
		// already settled once the first scene has loaded.
		Start();
		Assert.Equal(bonus, GameUtility.dailyBonusValue, 3);
		Assert.Equal(lastAfter, Math.Round((now - DateTime.Parse(PlayerPrefs.GetString("lastDateStr"))).TotalHours));
		Assert.Equal(originAfter, Math.Round((now - DateTime.Parse(PlayerPrefs.GetString("originDateStr"))).TotalHours));
	}

	[Fact]
	public void StartShowsTheLoadingTextThenTheTutorialUntilItIsDone()
	{
		// OkayButton closes the bonus panel first. 0.15 s after StartButton, the loading text is
		// on screen and the tutorial text is not yet.
		Do("wait 1", "click OkayButton", "click StartButton", "wait 0.15");
		var screen = Do("show");
		Assert.Contains("LoadingLabel: C:\\> run windows.exe\\nLoading windows...\\n", screen);
		Assert.DoesNotContain("Catch the virus", screen);
		Do("wait 1");
		// Without tutorialComplete, the start leads to "Default Tutorial". fingerCount is 1 after
		// this first start through StartButton and 2 after the second.
		Assert.Equal("Default Tutorial", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("fingerCount"));

		// The second half marks the tutorial done and gives and selects ribbon, then saves, so the
		// restart goes to "Default" instead.
		PlayerPrefs.SetInt("tutorialComplete", 1);
		User.CreatePlayerData(SceneSingleton<DataLoader>.Instance.PlayerGoodsListData["ribbon"]);
		User.SetSelectPlayerName("ribbon");
		Save();
		Start();
		Do("click StartButton", "wait 1.5");
		Assert.Contains("REMEMBER 0416", Do("show"));
		Do("wait 1");
		Assert.Equal("Default", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("fingerCount"));
	}

	[Fact]
	public void CursorCollectionSelectsAnOwnedCursorAndIgnoresALockedOne()
	{
		// A fresh prefs folder owns 2 of the 10 cursors, which is 20%. The other 8 cells show
		// "???". CursorNew is lit while newPlayerNameList still holds an unseen cursor.
		Do("wait 1", "click OkayButton");
		var screen = Do("show");
		Assert.Contains("ProgressValue:  2 / 10", screen);
		Assert.Contains("ProgressPercent: 20%", screen);
		Assert.Equal(8, screen.Split('\n').Count(l => l.EndsWith("PlayerCollectionItem/Name: ???")));
		Assert.True(Shown("CursorNew"));

		// Clicking an owned cursor selects it and sets both cursor sprites. After this click, only
		// "windows" is left in newPlayerNameList.
		Do("click PlayerCollectionItem#2");
		Assert.Contains("SelectedPlayerName: androboy", Do("show"));
		Assert.Equal("icon_androboy", GameObject.Find("SelectedCursor").GetComponent<UISprite>().spriteName);
		Assert.Equal("icon_androboy", GameObject.Find("SelectButtonCursorSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal(new[] { "windows" }, User.newPlayerNameList);

		// A locked cell shows "???" and the gacha hint, but it leaves the selected cursor's sprite
		// as it was.
		Do("click PlayerCollectionItem#3");
		screen = Do("show");
		Assert.Contains("SelectedPlayerName: ???", screen);
		Assert.Contains("SelectedPlayerDescription: Try the gacha.", screen);
		Assert.Equal("icon_androboy", GameObject.Find("SelectedCursor").GetComponent<UISprite>().spriteName);

		// Clicking the first cell empties what CursorNew waits on, so it turns off.
		Do("click PlayerCollectionItem#1");
		Assert.False(Shown("CursorNew"));
		// A blank cell taken again for a cursor shows it and takes clicks.
		var blank = UnityEngine.Object.FindObjectsOfType<PlayerCollectionItem>().First(i => i.isBlank);
		blank.Set(SceneSingleton<DataLoader>.Instance.PlayerGoodsListData["windows"]);
		blank.Unlocked(User.playerDataDict["windows"]);
		Do("click PlayerCollectionItem#11");
		Assert.True(blank.selected.activeSelf && blank.descriptionLabel.gameObject.activeSelf);
		Do("click PlayerCollectionItem#2");
		// After the restart, the saved lastSelectPlayer brings androboy back as the selection.
		Start();
		Assert.Equal("androboy", User.lastSelectPlayer);
		Assert.Contains("SelectedPlayerName: androboy", Do("show"));
	}

	[Fact]
	public void VirusCollectionListsByGradeAndShowsThePickedVirus()
	{
		// Two captures of Root Kit and one of Pink Alien make 2 of the 10 viruses known. The
		// captures are saved so that the restart reads them.
		User.IncreaseEnemyCaptureCount("Root Kit");
		User.IncreaseEnemyCaptureCount("Root Kit");
		User.IncreaseEnemyCaptureCount("Pink Alien");
		Save();
		Start();
		Do("wait 1", "click OkayButton", "click VirusButton");
		var screen = Do("show");
		Assert.Contains("ProgressValue:  2 / 10", screen);
		Assert.Contains("EnemyName: Pink Alien", screen);
		Assert.Contains("CaptureCount: Captured : 1", screen);
		Assert.Contains("CollectionItem(Clone)/Name: Root Kit", screen);
		Assert.Contains("CollectionItem(Clone)/CaptureCount: 2", screen);
		Assert.Equal(8, screen.Split('\n').Count(l => l.EndsWith("CollectionItem(Clone)/Name: ???")));
		// Sorting the cells by descending local y reads the grid from top to bottom. Grade 3 comes
		// first and grade 1 last.
		var topDown = UnityEngine.Object.FindObjectsOfType<CollectionItem>().OrderByDescending(i => i.transform.localPosition.y).Select(i => i.enemyData.grade);
		Assert.Equal(new[] { 3, 3, 2, 2, 2, 2, 1, 1, 1, 1 }, topDown);
		Assert.True(Shown("VirusNew"));
		// Share before any pick: the virus on show.
		Assert.Contains("Caught Pink Alien", Printed.During(() => Do("click VirusShareButton")));

		// Cell #9 is Root Kit with its count of 2. Cell #3 is a virus not yet caught, so its name
		// stays "???".
		Do("click CollectionItem(Clone)#9");
		screen = Do("show");
		Assert.Contains("EnemyName: Root Kit", screen);
		Assert.Contains("CaptureCount: Captured : 2", screen);
		Do("click CollectionItem(Clone)#3");
		Assert.Contains("EnemyName: ???", Do("show"));
		// Clicking the first cell clears the last unseen virus, so VirusNew turns off and
		// newEnemyNameList is empty.
		Do("click CollectionItem(Clone)#1");
		Assert.False(Shown("VirusNew"));
		Assert.Empty(User.newEnemyNameList);
		// After the restart, the virus panel is the one on show, not the cursor panel.
		Start();
		Assert.True(Shown("CollectionPanel"));
		Assert.False(Shown("NewPlayerCollectionPanel"));
	}

	[Fact]
	public void CompletedMissionsPopUpOnTheHomeScreenAndPayOnce()
	{
		// The missions count these posts against the cursor selected at each post. The capture
		// completes the Birthday Cake mission, and three plays with hand complete the hand
		// mission.
		RunPosts.Captured("Birthday Cake");
		User.SetSelectPlayerName("hand");
		for (int i = 0; i < 3; i++) RunPosts.Played();
		User.SetSelectPlayerName("windows");
		// Result shows the completed missions one popup at a time, and PopupButton1 moves to the
		// next. The first reward shows as +500 on the coin label. The hand mission's reward
		// unlocks the pencil cursor.
		Do("scene Result", "wait 0.6");
		Assert.Contains("Script: Mission complete!\\nCapture the Birthday Cake.", Do("show"));
		Do("click PopupButton1", "wait 0.6");
		var screen = Do("show");
		Assert.Contains("CoinLabel: 2300", screen);
		Assert.Contains("CoinDecreaseLabel: +500", screen);
		Assert.Contains("Script: Mission complete!\\nPlay 3 games with hand.", screen);
		Do("click PopupButton1", "wait 0.6");
		Assert.Contains("Script: New cursor unlocked!\\npencil", Do("show"));
		Assert.True(User.ContainsPlayer("pencil"));

		// After the restart, no popup comes back and the coins stay at 2300. receiveReward stays
		// set, so each reward is paid once.
		Start();
		Do("wait 1", "click OkayButton", "wait 0.5", "click MissionButton");
		screen = Do("show");
		Assert.DoesNotContain("Mission complete", screen);
		Assert.Contains("CoinLabel: 2300", screen);
		Assert.Contains("ProgressValue:  2 / 14", screen);
		Assert.True(User.playerMissionDataDict["capture_birthday_cake"].receiveReward);
	}

	[Fact]
	public void MissionListPutsTheFurthestUnfinishedFirstAndTheDoneLast()
	{
		// Missions are ordered by progress, with the completed one last. collect_bug_50 at 80%
		// comes before play_10 at 30%, then an untouched mission at 0%. The completed
		// hit_obstacle_10 is last, showing "V" and "Clear". Only the completed mission counts in
		// "1 / 14".
		User.playerMissionDataDict["play_10"] = new PlayerMissionData { name = "play_10", maxCount = 10, currentCount = 3, progress = 0.3f };
		User.playerMissionDataDict["collect_bug_50"] = new PlayerMissionData { name = "collect_bug_50", maxCount = 50, currentCount = 40, progress = 0.8f };
		User.playerMissionDataDict["hit_obstacle_10"] = new PlayerMissionData { name = "hit_obstacle_10", maxCount = 10, currentCount = 10, progress = 1 };
		Do("click MissionButton");
		var rows = UnityEngine.Object.FindObjectsOfType<MissionItem>().OrderByDescending(i => i.transform.localPosition.y).ToList();
		Assert.Equal(new[] { "collect_bug_50", "play_10" }, rows.Take(2).Select(r => r.missionData.name));
		Assert.Equal("hit_obstacle_10", rows.Last().missionData.name);
		Assert.Equal(new[] { "80%", "30%", "0%" }, rows.Take(3).Select(r => r.progressLabel.text));
		Assert.Equal("V", rows.Last().checkLabel.text);
		Assert.Equal("Clear", rows.Last().progressLabel.text);
		var screen = Do("show");
		Assert.Contains("ProgressValue:  1 / 14", screen);
		Assert.Contains("MissionItem/Reward: pencil", screen);
	}

	[Fact]
	public void StatisticsShowAllTimeTotalsAndStartTodayAfresh()
	{
		// Two SetData calls add up. The kill figures follow from the third argument: 4 + 2 = 6
		// total, 4 best, and 6 / 2 games = 3 average.
		var all = new ScoreData();
		all.SetData(3000, 5, 4, 100, 20);
		all.SetData(500, 1, 2, 10, 5);
		// The saved "today" record carries yesterday's dayCount. The start replaces it with an
		// empty record stamped with today's DayCount, so every today figure reads zero.
		var yesterday = new ScoreData { dayCount = GameUtility.DayCount - 1 };
		yesterday.SetData(3000, 5, 4, 100, 20);
		GameUtility.SaveToPlayerPrefs(all, "allTimeScoreData");
		GameUtility.SaveToPlayerPrefs(yesterday, "todayScoreData");
		Start();
		Do("wait 1", "click OkayButton", "click StatisticsButton", "wait 0.5");
		var screen = Do("show");
		Assert.Contains("AllTimeLabel: 3KB\\n2KB\\n6Bytes\\n25Bytes", screen);
		Assert.Contains("TodayLabel: 0Bytes\\n0Bytes\\n0Bytes\\n0Bytes", screen);
		Assert.Contains("AllTimeKillBest: 4", screen);
		Assert.Contains("AllTimeKillTotal: 6", screen);
		Assert.Contains("AllTimeKillAverage: 3", screen);
		Assert.Contains("TodayKillTotal: 0", screen);
		Assert.Contains("1. MaxScore : 3,000 Bytes (2KB)\\n2. AverageScore : 1,750 Bytes (1KB)", screen);
		Assert.Equal(GameUtility.DayCount, GameUtility.LoadFromPlayerPrefs<ScoreData>("todayScoreData").dayCount);
	}

	[Fact]
	public void OptionsToggleSavedSwitchesThatTheSoundManagerHears()
	{
		// BlackScreenSprite is shown behind the open option panel. Each switch is stored as the
		// string "True" or "False".
		Do("wait 1", "click OkayButton", "click OptionButton", "wait 0.5");
		Assert.True(Shown("BlackScreenSprite"));
		Assert.Contains("sound: mouseclick2", Printed.During(() => Do("click BGMButton")));
		Assert.Equal("option_bgm_off", GameObject.Find("BGMButton").GetComponent<UISprite>().spriteName);
		Assert.Equal("False", PlayerPrefs.GetString("bgm"));
		Do("click SoundButton", "click PushNotificationButton");
		Assert.Equal("option_sound_off", GameObject.Find("SoundButton").GetComponent<UISprite>().spriteName);
		Assert.Equal("False", PlayerPrefs.GetString("pushNotification"));
		// With sound switched off, closing the panel prints no "sound:" line.
		Assert.DoesNotContain("sound:", Printed.During(() => Do("click OptionCloseButton", "wait 0.5")));
		Assert.False(Shown("BlackScreenSprite"));
		Do("click OptionButton", "wait 0.5", "click SoundButton");
		Assert.Equal("True", PlayerPrefs.GetString("sound"));
		// After the restart, the buttons are drawn from the saved switches: bgm off and sound on.
		Start();
		Assert.Equal("option_bgm_off", GameObject.Find("BGMButton").GetComponent<UISprite>().spriteName);
		Assert.Equal("option_sound_on", GameObject.Find("SoundButton").GetComponent<UISprite>().spriteName);
		Do("click OptionButton", "wait 0.5", "click TutorialButton", "wait 0.1");
		Assert.Equal("Default Tutorial", Application.loadedLevelName);
	}

	/// <summary>
	/// This subclass reaches UIBaseOption's protected sprite helpers through a throwaway UISprite.
	/// </summary>
	class OptionProbe : UIBaseOption
	{
		public string Sprite(string name, bool on)
		{
			var s = new GameObject("s").AddComponent<UISprite>();
			SetOptionSprite(RemoveString(name), on, s);
			return s.spriteName;
		}
	}

	[Fact]
	public void OptionSpriteNameSwapsItsOnOffSuffix()
	{
		var go = new GameObject("probe");
		go.SetActive(false);
		var p = go.AddComponent<OptionProbe>();
		// The on/off suffix is replaced, not appended. "on" with false gives "off", "off" with
		// true gives "on", and "on" with true stays "on".
		Assert.Equal("option_bgm_off", p.Sprite("option_bgm_on", false));
		Assert.Equal("option_bgm_on", p.Sprite("option_bgm_off", true));
		Assert.Equal("option_bgm_on", p.Sprite("option_bgm_on", true));
	}

	[Fact]
	public void FirstCaptureOfAVirusMarksItNew()
	{
		// IncreaseEnemyCaptureCount returns the new count. Only a first capture adds the name to
		// newEnemyNameList, in the order the captures happen.
		var u = new UserData();
		Assert.Equal(1, u.IncreaseEnemyCaptureCount("pink"));
		Assert.Equal(2, u.IncreaseEnemyCaptureCount("pink"));
		Assert.Equal(1, u.IncreaseEnemyCaptureCount("Dark Worm"));
		Assert.Equal(new[] { "pink", "Dark Worm" }, u.newEnemyNameList);
		Assert.Equal(2, u.GetEnemyCaptureCount("pink"));
	}
}
