/*
 * Makes Google Play Games the Social platform, signs the user in at Start and wraps Unity's Social
 * calls for leaderboard and achievement UI and reporting. Score and progress reports are dropped
 * while the user is not signed in.
 */
using UnityEngine;
using GooglePlayGames;

using UnityEngine.SocialPlatforms;

public class SocialPlatformManager : SceneSingleton<SocialPlatformManager>
{
	public string GooglePlayGames_LeaderboardId  = "YOUR_LEADERBOARD_ID";
	public string GameCenter_LeaderboardId = string.Empty;
	
	/// <summary>
	/// When any other instance exists, the one running Awake removes its own GameObject and returns
	/// before DontDestroyOnLoad, so a copy arriving with a later scene does not persist.
	/// </summary>
	void Awake()
	{
		SocialPlatformManager[] managers = FindObjectsOfType<SocialPlatformManager> ();
		if(managers.Length > 1)
		{
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad (this);
	}
	
	void Start () {
		
		InitGooglePlayGameService ();
		
		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode ();
	}
	
	void Update () {
		
	}
	
	
	
	
	
	public void InitGooglePlayGameService()
	{
		Debug.Log ("SocialPlatformManager::InitGooglePlayGameService()");
		
		PlayGamesPlatform.Activate ();

		Social.localUser.Authenticate((bool success) => {
				if(success)
				{
					Debug.Log ("->Success Google Play Login");
				}
				else
				{
					Debug.Log ("->failed Google Play Login");
				
				}
		});	
	}
	
	
	public void InitGameCenter()
	{

	}
	
	/// <summary>
	/// When not signed in, a sign-in is tried first and the UI opens only if it succeeds.
	/// </summary>
	public void ShowAchievementsUI()
	{
		if(Social.localUser.authenticated) 
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate ((bool success) => {
				if(success)
					Social.ShowAchievementsUI();
			});	
		}
	}
	
	public void ShowLeaderboardUI()
	{
		if(Social.localUser.authenticated) 
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Social.localUser.Authenticate ((bool success) => {
				if(success)
					Social.ShowLeaderboardUI();
			});	
		}
	}
	
	/// <summary>
	/// The Google Play leaderboard id is the key on every platform, and the outcome passed to the
	/// callback is ignored.
	/// </summary>
	public void ReportScore(long score)
	{
		if(Social.localUser.authenticated) 
		{

			string key = string.Empty;
			key = GooglePlayGames_LeaderboardId;
			
			Debug.Log(key);
			Social.ReportScore(score,key,success => {			
			});
		}
	}
	
	public void ReportAchievements(string id,float value)
	{
		if(Social.localUser.authenticated) 
		{
			Social.ReportProgress(id,value, success => {			
			});
		}
	}
}
