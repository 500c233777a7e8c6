// Stand-in for the Unity engine: Application (scene loading at the end of the frame) and Time (a fixed 1/60 s frame)
using System;
using UnityStandIn;

namespace UnityEngine
{
	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static bool isPlaying => true;
		public static string loadedLevelName => Engine.SceneName;
		public static int loadedLevel => Engine.scene;
		public static void LoadLevel(int index) => Engine.pendingScene = index;
		public static void LoadLevel(string name)
		{
			int i = Engine.SceneIndex(name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded");
			else Engine.pendingScene = i;
		}
		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
		public static void Quit() { Engine.QuitRequested = true; Console.WriteLine("quit"); }
	}

	public static class Time
	{
		public static float deltaTime => 1f / 60f;
	}
}
