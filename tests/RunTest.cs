// A run in "Default", and the rules it rests on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DefaultRunTest : GameTest
{
	/// Waits t[0], then presses and releases in turn, waiting t[i] after each.
	static void Fly(params double[] t)
	{
		Do("wait " + t[0]);
		for (int i = 1; i < t.Length; i++)
			Do(i % 2 == 1 ? "press" : "release", "wait " + t[i]);
	}

	static UserData User => SceneSingleton<DataLoader>.Instance.UserData;

	// The virus hits the cursor's collider, as the physics does on contact.
	static void Hit(int times)
	{
		var gm = Find<GameManager>();
		for (int i = 0; i < times; i++)
			gm.bot.SendMessage("OnTriggerEnter", gm.player.GetComponent<Collider>());
	}

	[Fact]
	public void RunCountsDownThenTheFlightPicksUpBugsAndCapturesTheVirusAndTheEndSavesTheCoins()
	{
		string count = Do("scene Default", "wait 0.5", "show", "wait 1", "show", "wait 1", "show", "wait 0.7", "show", "wait 0.4");
		Assert.Matches("(?s)CountLabel: 3\n.*CountLabel: 2\n.*CountLabel: 1\n.*CountLabel: START\n", count);
		// Random is seeded, so this flight (found by trying timings) repeats exactly: bugs on the way,
		// then three touches of the virus.
		Fly(0.4, 1.2, 0.8, 0.4, 0.6, 0.2, 0.2, 0.2, 0.8, 0.4, 0.2, 0.2, 0.4, 1, 0.5);
		string s = Do("show");
		Assert.Contains("BugLabel: 7", s);
		Assert.Contains("WormLabel: 1", s);
		Assert.Contains("ComboLabel: 8", s); // 5 at the start, two hits and the capture
		Assert.Contains("VirusLabel: [Pink Alien]\\nCaptured", s);
		Assert.Equal(1, User.enemyCaptureCountDict["Pink Alien"]);
		var bot = Find<GameManager>().bot;
		Assert.Equal(Rocket.RocketState.Fly, bot.state); // the next virus flies in
		Assert.Equal(bot.enemyData.hp, bot.hp);

		// Let go: the cursor falls, the run ends and its coins (1 + 1 + 5) reach the wallet.
		Assert.Contains("scene: Error", Do("wait 4", "click NoButton", "wait 2.5", "show"));
		Start();
		Assert.Contains("CoinLabel: 1807", Do("wait 1", "show"));
	}

	[Fact]
	public void SteerClimbsWhileHeldDivesWhenLetGoAndKeepsAFloorSpeed()
	{
		var r = new GameObject("rocket").AddComponent<Rocket>();
		r.body = new GameObject("body");
		r.velocity = new Vector3(1000, 0, 0);
		for (int i = 0; i < 15; i++) r.Steer(true);
		Assert.True(r.velocity.y > 0 && r.transform.localPosition.y > 0 && r.body.transform.right.y > 0);
		for (int i = 0; i < 30; i++) r.Steer(false);
		Assert.True(r.velocity.y < 0 && r.body.transform.right.y < 0);
		Assert.True(r.transform.localPosition.x > 0 && r.totalDistance > 0);

		r.velocity = new Vector3(100, 0, 0);
		r.Steer(true);
		Assert.Equal(400, r.velocity.magnitude, 1);
		Assert.True(r.forceFlip);
	}

	static System.Collections.IEnumerator Then(Coroutine c, System.Action a) { yield return c; a(); }

	[Fact]
	public void ScalingARocketToTheSizeItHasEnds()
	{
		Do("scene Default", "wait 0.1");
		var bot = Find<RocketBot>();
		var to = new Dictionary<string, object> { ["targetScale"] = bot.transform.localScale.x, ["time"] = 0.2f };
		bool ended = false;
		bot.StartCoroutine(Then(bot.StartCoroutine("ScaleCoroutine", to), () => ended = true));
		Do("wait 0.3");
		Assert.True(ended);
	}

	[Fact]
	public void AddScoreCarriesEach1024IntoTheNextUnit()
	{
		Do("scene Default");
		var sm = Find<ScoreManager>();
		sm.AddScore(1000);
		sm.AddScore(24);
		Assert.Equal(new[] { 0, 1, 0, 0 }, sm.scoreBytes.Take(4));
		sm.AddScore(3 * 1024 * 1024 + 5);
		Assert.Equal(new[] { 5, 1, 3, 0 }, sm.scoreBytes.Take(4));
		Assert.Equal(3 * 1024 * 1024 + 1024 + 5, sm.score);
	}

	[Fact]
	public void BotIsHurtOnlyByAFlyingCursorAndCapturedAtZeroHp()
	{
		Do("scene Default", "wait 3.3");
		var bot = Find<GameManager>().bot;
		var sm = Find<ScoreManager>();
		Assert.Equal(("Pink Alien", 3), (bot.enemyData.name, bot.hp));
		Hit(1); // the countdown is not over: the cursor is not flying yet
		Assert.Equal(3, bot.hp);

		Do("wait 0.3");
		Hit(2);
		Do("wait 0.3");
		Assert.Equal(1, bot.hp);
		Assert.Equal(1f / 3, bot.transform.localScale.x, 3);
		Assert.Equal(2, bot.forcePitch); // sped up for a while
		Assert.Equal((2, 2), (sm.realCoin, sm.combo));

		Hit(1);
		Assert.Equal((7, 1, 3), (sm.realCoin, sm.wormCount, sm.combo));
		Assert.Equal(1, User.enemyCaptureCountDict["Pink Alien"]);
		Assert.Equal(-500, bot.transform.localPosition.y); // flies in again from below
		Do("wait 0.1"); // with the next virus at full hp
		Assert.Equal((bot.enemyData.hp, bot.enemyData.hp), (bot.hp, bot.maxhp));
	}

	[Fact]
	public void PowerUpShowsAtItsPlaceHoweverLongTheRunWent()
	{
		Do("scene Default", "wait 3.6");
		Hit(3);
		var up = Find<UIScoreUp>().multipleLabel;
		Assert.Equal(("Power Up!", 100f), (up.text, up.transform.localPosition.y));
	}

	[Fact]
	public void FollowerHidesWithItsTargetAndShowsAgainWhereItComesBack()
	{
		var target = new GameObject("target");
		var follower = new GameObject("follower").AddComponent<TargetFollow>();
		follower.target = target;
		var look = new GameObject("look");
		look.transform.parent = follower.transform;
		target.SetActive(false);
		Do("wait 0.1");
		Assert.False(look.activeInHierarchy);
		target.SetActive(true);
		target.transform.position = new Vector3(5, 0, 0);
		Do("wait 0.1");
		Assert.True(look.activeInHierarchy);
		Assert.Equal(5, look.transform.position.x);
	}

	// Captures n viruses in a row with the cursor; returns how many of each were captured.
	static Dictionary<string, int> CaptureMany(string cursor, int n)
	{
		User.lastSelectPlayer = cursor;
		Do("scene Default", "wait 3.6", "press");
		var before = new Dictionary<string, int>(User.enemyCaptureCountDict);
		for (int i = 0; i < n; i++)
		{
			Hit(Find<GameManager>().bot.hp);
			Do("wait 0.017");
		}
		return User.enemyCaptureCountDict.ToDictionary(c => c.Key, c => c.Value - before.GetValueOrDefault(c.Key));
	}

	[Fact]
	public void NextVirusIsDrawnByGradeTicketsOrByTheCursorsEffect()
	{
		var grades = SceneSingleton<DataLoader>.Instance.EnemyDataDict;
		var byGrade = new int[4];
		foreach (var c in CaptureMany("windows", 30))
			byGrade[grades[c.Key].grade] += c.Value;
		// Tickets 6:3:1 for grades 1, 2, 3 (the first virus is always "Pink Alien").
		Assert.True(byGrade[1] > 2 * byGrade[2] && byGrade[2] > 2 * byGrade[3] && byGrade[3] > 0, string.Join(",", byGrade));

		Start();
		// "hourglass" draws "Pink Alien" 40% of the time.
		var counts = CaptureMany("hourglass", 20);
		Assert.True(counts["Pink Alien"] > 8, counts["Pink Alien"].ToString());
	}

	[Fact]
	public void CapturesQueuedBehindTheFirstAlertAreShownInTurn()
	{
		// Both caught while the first virus is announced: when its turn comes, the second virus's
		// arrival finds it known already and announces nothing; its capture is shown all the same.
		CaptureMany("windows", 2);
		Assert.Contains("VirusLabel: [Pink Alien]\\nCaptured", Do("wait 3", "show"));
		Assert.Contains("VirusLabel: [Green Slime]\\nCaptured", Do("wait 2.5", "show"));
	}

	[Fact]
	public void MissionsAdvanceWhenSubjectObjectAndVerbMatch()
	{
		User.lastSelectPlayer = "ribbon";
		Do("scene Default", "wait 3.6");
		Hit(3);
		var m = User.playerMissionDataDict;
		// Capturing "Pink Alien" with ribbon: "enemy:all" and "enemy:Pink Alien" count; the one for
		// androboy and the one for another virus don't.
		Assert.Equal(1, m["capture_10"].currentCount);
		Assert.Equal(1, m["capture_pink_alien"].currentCount);
		Assert.False(m.ContainsKey("androboy_capture_5") || m.ContainsKey("capture_birthday_cake"));
		// Playing: "cursor:all" and "cursor:ribbon"; the latter is complete and kept for its reward.
		Assert.Equal(1, m["play_10"].currentCount);
		Assert.False(m.ContainsKey("play_hand_3") || m.ContainsKey("collect_bug_50") || m.ContainsKey("hit_obstacle_10"));
		Assert.Equal(new[] { "play_ribbon" }, User.rewardDict.Keys);
		Start();
		Assert.True(User.rewardDict.ContainsKey("play_ribbon"));
	}

	[Fact]
	public void MissionProgressIsClampedAndItsRewardTurnsOnAtCompletion()
	{
		var p = new PlayerMissionData(new MissionData { name = "m", count = 3 });
		Assert.False(p.IncreaseCount(1));
		Assert.Equal(1f / 3, p.progress, 4);
		Assert.True(p.IncreaseCount(5));
		Assert.True(p.IncreaseCount(1));
		Assert.Equal((3, 1f), (p.currentCount, p.progress));
	}
}
