using System.IO;
using System.Linq;
using Xunit;

public class DataTest : GameTest
{
	[Fact]
	public void DataLoaderReadsLevelSetsMissionsEnemiesAndCursorsThatNameEachOther()
	{
		var data = SceneSingleton<DataLoader>.Instance;

		// Each level set: start, end, and its obstacles and supports merged and ordered by x.
		var sets = data.HurdleBuildDataList;
		Assert.Equal(Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Data")).Length, sets.Count);
		Assert.True(sets.Count >= 2);
		foreach (var set in sets)
		{
			Assert.True(set.endPosition.x > set.startPosition.x);
			Assert.NotEmpty(set.obstaclePositionList);
			Assert.NotEmpty(set.supportPositionList);
			var names = set.placementDataList.Select(p => p.name).ToList();
			Assert.Equal(set.obstaclePositionList.Count, names.Count(n => n == "Obstacle"));
			Assert.Equal(set.supportPositionList.Count, names.Count(n => n == "Support"));
			var xs = set.placementDataList.Select(p => p.position.x).ToList();
			Assert.Equal(xs.OrderBy(x => x), xs);
		}

		// Enemies by name, with the ones the code asks for by name, each grade 1..3 present.
		var enemies = data.EnemyDataDict;
		Assert.Equal(data.EnemyListData.enemyDataList.Count, enemies.Count);
		foreach (var name in new[] { "Pink Alien", "pink", "Birthday Cake" }) Assert.Equal(name, enemies[name].name);
		Assert.Equal(new[] { 1, 2, 3 }, enemies.Values.Select(e => e.grade).Distinct().OrderBy(g => g));
		Assert.Equal(3, data.EnemyListData.gradePriorityList.Count);
		Assert.All(enemies.Values, e => Assert.True(e.hp > 0 && e.coin1 > 0 && e.coin2 > 0 && e.meshName != ""));

		// Cursors, with those the code names.
		var goods = data.PlayerGoodsListData;
		foreach (var name in new[] { UserData.DEFAULT_CURSOR_NAME, "androboy", "quaratia", "rocket", "ribbon" }) Assert.True(goods.Contains(name), name);

		// Missions by name; every enemy and cursor a mission or cursor names exists.
		var missions = data.MissionDataDict;
		Assert.Equal(data.MissionDataList.Count, missions.Count);
		Assert.All(data.MissionDataList.missionDataList, m => Assert.Same(m, missions[m.name]));
		Assert.Equal(new[] { "capture", "collect", "hit", "play" }, missions.Values.Select(m => m.verb).Distinct().OrderBy(v => v));
		var refs = missions.Values.SelectMany(m => new[] { m.sub, m.obj, m.reward })
			.Concat(goods.playerGoodsDataList.Select(g => g.effect)).Where(r => r != null).Select(r => r.Split(':')).ToList();
		Assert.All(refs.Where(r => r[0] == "enemy" && r[1] != "all"), r => Assert.True(enemies.ContainsKey(r[1]), r[1]));
		Assert.All(refs.Where(r => r[0] == "cursor" && r[1] != "all"), r => Assert.True(goods.Contains(r[1]), r[1]));
	}
}
