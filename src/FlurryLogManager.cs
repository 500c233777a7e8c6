/*
 * Keeps one FlurryLogManager alive across scenes and forwards events to the Flurry analytics
 * singleton. Start turns Flurry logging off and opens a session with the iOS and Android keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Analytics;

public class FlurryLogManager :SceneSingleton<FlurryLogManager>
{

	private string _iosApiKey = System.String.Empty;
	private string _androidApiKey = System.String.Empty;

	void Awake ()
	{
		// Find all instance
		FlurryLogManager[] managerList = FindObjectsOfType(typeof(FlurryLogManager)) as FlurryLogManager[]; 
		// More than one manager means another already exists, so this newly loaded object removes
		// itself.
		if(managerList.Length>1){
			// Destroy new created FlurryLogManager instance
			Destroy(gameObject);
		}else{
			// Keep alive new created FlurryLogManager instance
			DontDestroyOnLoad(this);
		}
	}
	
	// Use this for initialization
	void Start () {
		_androidApiKey = "ANDROID_FLURRY_API_KEY";
		_iosApiKey = "IOS_FLURRY_API_KEY";

		IAnalytics analytics;
		analytics = MonoSingleton<Flurry>.Instance;
		analytics.SetLogLevel(LogLevel.None);

		//iOS, Android
		analytics.StartSession (_iosApiKey,  _androidApiKey);
	}
	
	/// <summary>
	/// Each call fetches the Flurry singleton, which MonoSingleton creates if none exists yet.
	/// </summary>
	public bool logEvent(string _eventID){
		IAnalytics analytics;
		analytics = MonoSingleton<Flurry>.Instance;
		analytics.LogEvent(_eventID);
		return true;
	}
	
	public bool logEvent(string _eventID, Dictionary <string, string> _param){
		IAnalytics analytics;
		analytics = MonoSingleton<Flurry>.Instance;
		analytics.LogEvent(_eventID, _param);
		return true;
	}
	
	void OnDestroy ()
	{
	}
	
}
