// Stand-in for the Unity Ads SDK: a rewarded video is always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId)
		{
			isInitialized = true;
			Debug.Log("Advertisement: initialized for game " + gameId);
		}
		public static bool IsReady(string placementId) => isInitialized;
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement: rewarded video " + placementId + " played to the end");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
