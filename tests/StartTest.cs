/*
 * Checks that a first start shows the Result scene with 1800 coins and both players, and that a
 * restart shows the debug-raised total.
 */
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void FirstStartGrantsDefaultCursorsAndSecondStartReadsThemBack()
	{
		var screen = Do("show");
		Assert.Contains("scene: Result", screen);
		Assert.Contains("CoinLabel: 1800", screen);
		var user = SceneSingleton<DataLoader>.Instance.UserData;
		Assert.True(user.ContainsPlayer("windows") && user.ContainsPlayer("androboy"));
		Do("send DataLoader IncreaseCoin_Debug");
		Start();
		// 11800 is the first start's 1800 plus 10000 after the debug coin increase.
		Assert.Contains("CoinLabel: 11800", Do("wait 1", "show"));
	}
}
