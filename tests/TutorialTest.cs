// The tutorial in "Default Tutorial".
using UnityEngine;
using Xunit;

public class TutorialTest : GameTest
{
	static Vector3 PlayerAt => Find<RocketPlayer>().transform.position;

	[Fact]
	public void StepsWaitForInputAndCatchingTheVirusCompletesTheTutorial()
	{
		// Step 1 stops game time at its start until the press.
		Assert.Contains("Guide1: Hold to fly up", Do("scene Default Tutorial", "wait 4.6", "show"));
		Do("wait 1");
		Assert.Equal(new Vector3(903, 125, 0), PlayerAt);
		Do("press", "wait 1.5", "release", "wait 2", "press", "wait 1.5", "release", "wait 1.5", "press", "wait 1.5",
			"release", "wait 1", "press", "wait 0.3", "release");
		Assert.Equal(0, PlayerPrefs.GetInt("tutorialComplete"));
		string s = Do("wait 1.5", "show");
		Assert.Contains("Guide6: Catch the virus!", s);
		Assert.Contains("TutorialCompleteLabel: TUTORIAL COMPLETE", s);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialComplete"));
		Assert.Contains("scene: Default\n", Do("wait 3", "show"));
	}

	[Fact]
	public void StepReachedOutOfOrderPutsThePlayerBackToTheLastStart()
	{
		// Pressed again too early after step 1, the flight misses step 2 and reaches step 3: the
		// player is back at step 1's start, waiting for the press again.
		Do("scene Default Tutorial", "wait 4.6", "press", "wait 0.5", "release", "wait 0.2", "press", "wait 0.5",
			"release", "wait 2");
		Assert.Equal(new Vector3(903, 125, 0), PlayerAt);
		Assert.Equal(1, Find<TutorialManager>().lastCount);
		Assert.Contains("Guide2: Let go to fly down", Do("press", "wait 1.5", "show"));

		// Pressed at once after step 2, the flight passes over step 3 and reaches step 4: not step
		// 4's start but step 2's, flying on.
		Start();
		string s = Do("scene Default Tutorial", "wait 4.6", "press", "wait 1.5", "release", "wait 0.1", "press", "wait 0.1",
			"release", "wait 1.5", "show");
		Assert.Equal(2, Find<TutorialManager>().lastCount);
		Assert.True(PlayerAt.x < 1700, PlayerAt.ToString());
		Assert.DoesNotContain("Guide3", s);
	}
}
