/*
 * Checks that saved user data survives a program start unchanged. It also flies a Default run to
 * test how combo, best combo, multiplier and coins respond to an error hit and to damage to the
 * bot. FlightTest supplies player, bot and score, which Play sets.
 */
using UnityEngine;
using Xunit;
using Json = RenlavioJSON.Json;

public class SaveTest : FlightTest
{
	[Fact]
	public void WhatIsSavedThroughSecureProxyIsReadBackWholeOnTheNextStart()
	{
		Do("send DataLoader CollectAllVirus_Debug", "wait 1", "click RenlavioButton", "click CreditButton", "click QuaratiaButton");
		var saved = SceneSingleton<DataLoader>.Instance.UserData;
		Assert.True(saved.ContainsPlayer("quaratia") && saved.ContainsEnemy("Dark Worm"));
		Start();
		var read = SceneSingleton<DataLoader>.Instance.UserData;
		Assert.NotSame(saved, read);
		// A different instance with identical JSON shows the data was read back whole rather than
		// kept in memory.
		Assert.Equal(Json.Serialize(saved), Json.Serialize(read));
	}

	[Fact]
	public void ComboStepsKeepTheBestAndSetTheMultiplierAndDamageAddsTheEnemysCoins()
	{
		var alien = SceneSingleton<DataLoader>.Instance.EnemyDataDict["Pink Alien"];
		Do("scene Default");
		Play();
		Assert.Equal(alien, bot.enemyData);
		// Kept above the bot until the opening's immortality is over; the opening gives five combos.
		for (int n = 0; n < 200; n++)
		{
			// Each frame the player is placed 400 above the bot, so it stays clear of the bot
			// while the combo builds.
			player.transform.localPosition = new Vector3(player.transform.localPosition.x, bot.transform.localPosition.y + 400, 0);
			Do("release");
		}
		Assert.Equal((5, 5, 5), (score.combo, score.maxCombo, score.multifly));

		// An error hit resets combo and multiplier, not the best; each damage to the bot is a combo step.
		var x = player.transform.position.x;
		Touch(System.Linq.Enumerable.First(Object.FindObjectsOfType<Obstacle>(), o => o.transform.position.x > x));
		Assert.Equal((0, 5, 1), (score.combo, score.maxCombo, score.multifly));
		Touch(bot);
		Assert.Equal((1, 5, 1), (score.combo, score.maxCombo, score.multifly));
		Assert.Equal(alien.coin1, score.realCoin);
		Touch(bot);
		Touch(bot);
		Assert.Equal((3, 5, 3), (score.combo, score.maxCombo, score.multifly));
		// Pink Alien has 3 hp, so the third touch captures it: coin1 for each of the first two
		// hits, plus coin2 at capture.
		Assert.Equal(alien.coin1 * 2 + alien.coin2, score.realCoin);
		Assert.Contains("ComboLabel: 3", Do("show"));
	}
}
