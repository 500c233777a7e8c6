// Stand-in for the Unity Ads SDK: a rewarded video is always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
			Debug.Log("Advertisement: initialized for game " + gameId);
		}
		public static bool IsReady(string placementId = null) => isInitialized;
		public static void Show(ShowOptions options) => Show(null, options);
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Debug.Log("Advertisement: rewarded video " + placementId + " played to the end");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
