/*
 * Drives the level builder and the DataLoader's developer tools with Host-style commands, then
 * checks the results in objects, saved files, PlayerPrefs and standard error. The builder test
 * places a start point and hurdles by tapping, saves, moves the start, reloads, and restarts the
 * program to find the saved set among the level sets. Logged captures what commands write to
 * standard error, and the tool checks report there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class BuilderTest : GameTest
{
	/// <summary>
	/// Positions are compared by rounded x and y only, and z is dropped, so (249.6, 100.2, 7) gives
	/// "250:100".
	/// </summary>
	static string Round(Vector3 v) => $"{Math.Round(v.x)}:{Math.Round(v.y)}";

	// LevelSetBuilder.Start caches GameManager's player for the level sets only a run builds (on
	// LevelSet_Build, which nothing posts here), so it throws in the builder and nothing is lost.
	// A GameManager there would start a run: random level sets laid into the edited one, music.
	static void OpenBuilder()
	{
		Do("scene Builder", "wait 0.1");
		// Exactly one exception is expected. Clearing it matters, because GameTest.Dispose fails
		// any test that leaves an exception behind.
		var e = Assert.Single(Engine.Exceptions);
		Assert.IsType<NullReferenceException>(e);
		Assert.Contains("LevelSetBuilder.Start", e.StackTrace);
		Engine.Exceptions.Clear();
	}

	[Fact]
	public void ATappedStartAndHurdleAreSavedLoadedBackAndPlayedByTheGame()
	{
		OpenBuilder();
		var bm = Find<BuilderManager>();
		// The expected positions fit tap × 2.5 with 900 taken from y: (100, 400) gives 250:100 and
		// (600, 200) gives 1500:-400.
		Do("tap 100 400");
		Assert.Equal("250:100", Round(bm.start.transform.localPosition));
		Do("send BuilderManager PutHurdleButtonClicked", "tap 400 500", "tap 600 200");
		// Hurdles are compared in child order under hurdleParent, which is expected to match the
		// order of the taps.
		Assert.Equal(new[] { "1000:350", "1500:-400" }, bm.hurdleParent.GetComponentsInChildren<Obstacle>().Select(o => Round(o.transform.localPosition)));
		Do("send BuilderManager PlayerFlyButtonClicked", "wait 2");
		var end = bm.end.transform.localPosition;
		Assert.True(end.x > 2300, "the flight reaches the finish: " + end);

		// The save goes where Resources reads, so the next start finds it. The finally deletes the
		// file so that later tests see Resources/Data as before.
		var file = Path.Combine(AppContext.BaseDirectory, "Resources", "Data", bm.fileNameLabel.text + ".csv");
		try
		{
			Do("send BuilderManager SaveButtonClicked");
			// Moving the start first shows that Load restores the file's values instead of keeping
			// the current ones.
			Do("send BuilderManager StartPointButtonClicked", "tap 300 300");
			Assert.Equal("750:-150", Round(bm.start.transform.localPosition));
			Do("send BuilderManager LoadButtonClicked");
			Assert.Equal("250:100", Round(bm.start.transform.localPosition));
			Assert.Equal(Round(end), Round(bm.end.transform.localPosition));

			// The next program start reads it among the level sets a run draws from.
			Start();
			var set = Assert.Single(SceneSingleton<DataLoader>.Instance.HurdleBuildDataList, s => Round(s.startPosition) == "250:100");
			Assert.Equal(new[] { "1000:350", "1500:-400" }, set.obstaclePositionList.Select(Round));
			Assert.Equal(Round(end), Round(set.endPosition));
		}
		finally { File.Delete(file); }
	}

	static string Logged(params string[] lines)
	{
		// Console.Error is swapped out for the call and restored in finally, even if a command
		// throws.
		var err = Console.Error;
		var w = new StringWriter();
		Console.SetError(w);
		try { Do(lines); }
		finally { Console.SetError(err); }
		return w.ToString();
	}

	[Fact]
	public void DeveloperToolsDoWhatTheyAreNamed()
	{
		var data = SceneSingleton<DataLoader>.Instance;
		var enemies = data.EnemyListData.enemyDataList;
		var log = Logged("send DataLoader CheckEnemyPrefabValidate");
		Assert.All(enemies, x => Assert.Contains($"Fine!! EnemyData [{x.name}] has EnemyPrefab[{x.meshName}]", log));
		Assert.DoesNotContain("has no EnemyPrefab", log);

		// A fresh start holds 1800 coins, so the debug step adds 10000: 1800 + 10000 = 11800.
		Assert.Contains("CoinLabel: 11800", Do("send DataLoader IncreaseCoin_Debug", "wait 1", "show"));
		int n = enemies.Count, m = data.PlayerGoodsListData.playerGoodsDataList.Count;
		Assert.Contains($"CollectionPanel/ProgressValue:  {n} / {n}", Do("send DataLoader CollectAllVirus_Debug", "wait 1", "click VirusButton", "show"));
		Assert.All(enemies, x => Assert.Equal(1, data.UserData.GetEnemyCaptureCount(x.name)));
		Assert.Contains($"NewPlayerCollectionPanel/ProgressValue:  {m} / {m}", Do("send DataLoader CollectAllCursor_Debug", "wait 1", "click CursorButton", "show"));

		Assert.Contains("CoinLabel: 1800", Do("send DataLoader DeleteAllPlayerPrefs", "wait 1", "show"));
		Start();
		var user = SceneSingleton<DataLoader>.Instance.UserData;
		Assert.Equal(1800, user.coin);
		Assert.Empty(user.enemyCaptureCountDict);

		// In a run the check looks at the bot's bodies.
		Do("scene Default");
		// Removing the tenth enemy's model from the bot's bodies should turn only that entry into
		// an error line.
		UnityEngine.Object.DestroyImmediate(GameObject.Find("Game/enemy/body").transform.Find(enemies[9].meshName).gameObject);
		log = Logged("send DataLoader CheckEnemyPrefabValidate");
		Assert.Contains($"Fine!! EnemyData [{enemies[0].name}]", log);
		Assert.Contains($"error: EnemyData [{enemies[9].name}] has no EnemyPrefab", log);

		// EnemyDataMaker logs each enemy model's mesh, material and first child's placement as JSON.
		OpenBuilder();
		log = Logged("send EnemyDataMaker CreateData");
		var made = RenlavioJSON.Json.Deserialize<System.Collections.Generic.List<EnemyData>>(log.Trim());
		Assert.Equal(enemies.Select(x => x.meshName), made.Select(x => x.meshName));
		Assert.Equal(enemies.Select(x => x.meshName), made.Select(x => x.materialName));
	}
}
