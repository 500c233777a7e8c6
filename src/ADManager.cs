using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the ad network's rewarded video and posts whether it was watched to the end.
/// </summary>
public class ADManager : SceneSingleton<ADManager> {

	public string gameId;
	public string placementId = "rewardedVideo";

	void Awake() {
		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			Advertisement.Initialize(gameId);
		}
	}

	public bool IsUnityADsVideoAvailable() {
		return Advertisement.IsReady(placementId);
	}

	public void ShowVideoAd() {
		ShowOptions options = new ShowOptions();
		options.resultCallback = OnShowResult;
		Advertisement.Show(placementId, options);
	}

	void OnShowResult(ShowResult result) {
		SceneSingleton<NotificationCenter>.Instance.PostNotification(result == ShowResult.Finished ? Message.AdManager_UnityAds_Finished : Message.AdManager_UnityAds_Canceled);
	}
}
