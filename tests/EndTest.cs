// Pause, continue or end a run, the result screen "Error"; and the rules they rest on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class EndTest : GameTest
{
	/// <summary>
	/// Read through the DataLoader singleton on each use, so a test can set fields such as coin
	/// before it drives a scene.
	/// </summary>
	static UserData User => SceneSingleton<DataLoader>.Instance.UserData;
	/// <summary>
	/// The pause checks compare the local x of this position across waits to tell whether game time
	/// moved.
	/// </summary>
	static Vector3 PlayerAt => Find<GameManager>().player.transform.localPosition;

	[Fact]
	public void PauseStopsGameTimeResumeGoesOnRestartReloadsHomeLeaves()
	{
		Do("scene Default", "wait 4");
		string s = Do("click PauseButton", "show");
		Assert.Contains("PausePanel/PauseLabel: PAUSE", s);
		Assert.Contains("buttons: ResumeButton, RestartButton, HomeButton", s);
		// Four seconds into the run, pausing must freeze the player: a further second leaves x
		// equal to two decimal places.
		var at = PlayerAt;
		Do("wait 1");
		Assert.Equal(at.x, PlayerAt.x, 2);
		Do("click ResumeButton", "wait 0.1");
		// Only 0.1 s after Resume the player must be more than 50 units further on, so a move that
		// large proves time runs again.
		Assert.True(PlayerAt.x > at.x + 50);

		// Escape toggles the pause panel, so the next press must hide the label again.
		Assert.Contains("PauseLabel", Do("key Escape", "show"));
		Assert.DoesNotContain("PauseLabel", Do("key Escape", "show"));
		// Restart begins a new run, and an Escape pressed half a second later falls inside its
		// countdown, which still reads 3, and must not pause.
		s = Do("click PauseButton", "click RestartButton", "wait 0.5", "key Escape", "show");
		Assert.Contains("CountLabel: 3", s); // a new run, and no pause during its countdown
		Assert.DoesNotContain("PauseLabel", s);
		Assert.Contains("scene: Result", Do("wait 3.5", "key Escape", "click HomeButton", "wait 0.5", "show"));
	}

	[Fact]
	public void FallingOffersAContinueYesPaysAndFliesOnNoEndsTheRun()
	{
		// By 5.5 s the player has fallen, and the continue panel shows the starting 1800 coins and
		// a first price of 100.
		string s = Do("scene Default", "wait 5.5", "show");
		Assert.Contains("CurrentCoinLabel: 1800", s);
		Assert.Contains("PriceLabel: 100", s);
		Assert.Contains("buttons: YesButton, NoButton", s);

		// Yes pays and starts a new countdown that reads 2 after 1.5 s.
		Assert.Contains("CountLabel: 2", Do("click YesButton", "wait 1.5", "show"));
		Do("wait 2.5");
		Assert.True(PlayerAt.y > 0); // flies on, up from the bottom
		// A second fall shows 1800 - 100 = 1700 coins, and the price has doubled from 100 to 200.
		s = Do("wait 4", "show");
		Assert.Contains("CurrentCoinLabel: 1700", s);
		Assert.Contains("PriceLabel: 200", s);

		// Escape answers No, and 2.5 s later the run has ended on the result screen, whose scene
		// is named Error.
		Assert.Contains("scene: Error", Do("key Escape", "wait 2.5", "show")); // Escape is No
		// After Start the home screen still shows 1700, and the all-time record counts exactly one
		// play, so both values were saved.
		Start();
		Assert.Contains("CoinLabel: 1700", Do("wait 1", "show"));
		Assert.Equal(1, GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData").playCount);
	}

	[Fact]
	public void TooFewCoinsShowTheDoubledPriceRedAndYesOnlyShakesThePanel()
	{
		// 150 coins pay the first continue at 100 and leave 50, which is short of the doubled
		// price of 200.
		User.coin = 150;
		Do("scene Default", "wait 5.5");
		var panel = Find<ContinuePanel>();
		Assert.Equal(Color.white, panel.priceLabel.color);
		Do("click YesButton", "wait 6");
		// After the first Yes and a second fall, the panel shows 50 coins and a price of 200 in
		// red.
		Assert.Equal(("50", "200", Color.red), (panel.currentCoinLabel.text, panel.priceLabel.text, panel.priceLabel.color));

		// Yes without enough coins only moves the panel off its x origin for a moment; the panel
		// stays shown, the game still waits and no coins are taken.
		Do("click YesButton", "wait 0.05");
		Assert.NotEqual(0, panel.transform.localPosition.x); // shaking
		Do("wait 1");
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal(GameManager.GameState.WaitContinue, Find<GameManager>().state);
		Assert.Equal(50, User.coin);
	}

	[Fact]
	public void ResultScreenShowsTheRunAndItsButtonsWork()
	{
		// SetData takes score, combo, kill, coin and bug in that order, as the ScoreData check
		// below shows.
		var run = new ScoreData();
		run.SetData(2048, 3, 2, 15, 9);
		var best = new ScoreData();
		best.SetData(5000, 3, 2, 15, 9);
		GameUtility.SaveToPlayerPrefs(run, "scoreData");
		GameUtility.SaveToPlayerPrefs(best, "allTimeScoreData");
		string s = Do("scene Error", "wait 0.1", "show");
		// 2,048 Bytes shows as 2KB and 5,000 as 4KB, so the unit is rounded down (5000 / 1024 is
		// about 4.88); 2 / 9 is kill over bug.
		Assert.Contains("ScoreLabel: 2,048 Bytes (2KB)\\n5,000 Bytes (4KB)\\n2 / 9\\n15 (Daily Bonus +10%)\n", s);
		Assert.Contains("NotErrorScreenLabel: This is not an error.", s);
		Assert.Contains("buttons: AdsButton, MainButton, RetryButton, ShareButton", s);

		// The rewarded video pays the run's coins once more.
		s = Do("click AdsButton", "show");
		// The video adds the same 15 coins a second time, and the ad button is gone afterwards.
		Assert.Contains("15 (Daily Bonus +10%) + 15\n", s);
		Assert.Contains("buttons: MainButton, RetryButton, ShareButton", s);

		// The error stream is swapped for a StringWriter to catch the share line and restored in
		// finally, so a failing click cannot leave later output captured.
		var err = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		try { Do("click ShareButton", "wait 0.1"); }
		finally { Console.SetError(err); }
		// Share quotes the best score of 5,000, not the run's 2,048.
		Assert.Contains("share \"Hey!! This is My Score!!\": Scored 5,000 Bytes! (4KB)", log.ToString());

		// Main first plays a closing animation, so after 0.5 s the scene is still Error but its
		// label is gone.
		s = Do("click MainButton", "wait 0.5", "show");
		Assert.Contains("scene: Error", s); // the closing animation first
		Assert.DoesNotContain("NotErrorScreenLabel", s);
		// The home screen then shows 1815, which is 15 over the starting 1800.
		Assert.Contains("CoinLabel: 1815", Do("wait 1", "show"));
		Assert.Contains("scene: Default", Do("scene Error", "click RetryButton", "wait 1.5", "show"));
		Assert.Contains("scene: Result", Do("scene Error", "key Escape", "wait 1.5", "show"));
	}

	[Fact]
	public void ScoreDataKeepsLastCurrentAccumAndMaxWithTiesOfCoinAndBug()
	{
		var d = new ScoreData();
		d.SetData(100, 4, 2, 10, 7);
		d.SetData(60, 6, 1, 10, 7);
		// Each SetData call moves current into last, adds it to accum and raises max: scores 100
		// then 60 give last 100, current 60, accum 160 and max 100.
		Assert.Equal((100L, 60L, 160L, 100L), (d.lastScore, d.currentScore, d.accumScore, d.maxScore));
		Assert.Equal((4, 6, 10, 6), (d.lastCombo, d.currentCombo, d.accumCombo, d.maxCombo));
		Assert.Equal((2, 1, 3, 2), (d.lastKill, d.currentKill, d.accumKill, d.maxKill));
		// Coin and bug tie across both calls, so max equals the shared value.
		Assert.Equal((10, 10, 20, 10), (d.lastCoin, d.currentCoin, d.accumCoin, d.maxCoin));
		Assert.Equal((7, 7, 14, 7), (d.lastBug, d.currentBug, d.accumBug, d.maxBug));
		// The average score is 160 / 2 = 80, and 3 kills over 2 plays average to 1.
		Assert.Equal((2, 80L, 1), (d.playCount, d.AverageScore, d.Averagekill));
	}

	[Fact]
	public void TodaysRecordFromAnEarlierDayIsReplacedByThisRunAlone()
	{
		var old = new ScoreData();
		old.SetData(5000, 1, 9, 50, 20);
		// Dating the record one day before today must make the next run replace it rather than add
		// to it.
		old.dayCount = GameUtility.DayCount - 1;
		GameUtility.SaveToPlayerPrefs(old, "todayScoreData");
		Do("scene Default", "wait 5.5");
		Find<ScoreManager>().AddScore(300);
		Do("click NoButton", "wait 0.5");
		var today = GameUtility.LoadFromPlayerPrefs<ScoreData>("todayScoreData");
		Assert.Equal((GameUtility.DayCount, 1), (today.dayCount, today.playCount));
		// Only the 300-point run remains: one play, accum and max 300, and no kills from the older
		// 9.
		Assert.Equal((300L, 300L, 0), (today.accumScore, today.maxScore, today.maxKill));
	}

	[Fact]
	public void TheRunsBestComboIsSavedThoughTheFallResetIt()
	{
		Do("scene Default", "wait 5.5", "click NoButton", "wait 0.5"); // 5 at the start, 0 at the bottom
		// The saved combo is the run's best of 5, not the 0 left after the fall.
		Assert.Equal(5, GameUtility.LoadFromPlayerPrefs<ScoreData>("scoreData").currentCombo);
		Assert.Equal(5, GameUtility.LoadFromPlayerPrefs<ScoreData>("allTimeScoreData").maxCombo);
	}

	[Fact]
	public void ByteStringsShowTheLargestUnitFrom1024()
	{
		Assert.Equal("0 Bytes", GameUtility.GetResultByteString(0));
		Assert.Equal("1,023 Bytes", GameUtility.GetResultByteString(1023));
		// Result strings use thousands separators and, from 1024 up, add the largest whole unit in
		// brackets.
		Assert.Equal("1,024 Bytes (1KB)", GameUtility.GetResultByteString(1024));
		Assert.Equal("0Bytes", GameUtility.GetByte(0));
		Assert.Equal("1023Bytes", GameUtility.GetByte(1023));
		Assert.Equal("1KB", GameUtility.GetByte(1024));
		// GetByte gives only the largest unit, rounded down, so 1024 * 1024 - 1 is 1023KB and 3 *
		// 2^30 + 5 is 3GB.
		Assert.Equal("1023KB", GameUtility.GetByte(1024 * 1024 - 1));
		Assert.Equal("1MB", GameUtility.GetByte(1024 * 1024));
		Assert.Equal("3GB", GameUtility.GetByte((3L << 30) + 5));
	}
}
