// Test base: each test is a fresh program start on its own PlayerPrefs folder; commands as typed in Host.
using System;
using System.IO;
using System.Reflection;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Directory.CreateTempSubdirectory("prefs").FullName;

	protected GameTest() { Start(); }

	/// A program start, as `dotnet run --project Host` does; the saved data in prefs stays.
	protected void Start()
	{
		Engine.Reset(prefs);
		GameUtility.resultSceneCount = 0;
		GameUtility.reviewSeen = 0;
		GameUtility.dailyBonusChecked = false;
		GameUtility.dailyBonusValue = 0;
		GameUtility.gamePitch = 1;
		typeof(SecureProxyBridge).GetField("initializeObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		Engine.LoadFirstScene();
	}

	/// Runs typed commands and returns what they print.
	protected static string Do(params string[] lines)
	{
		var w = new StringWriter();
		foreach (var l in lines) ConsolePlayer.Execute(l, w);
		return w.ToString();
	}

	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
		Directory.Delete(prefs, true);
	}
}
