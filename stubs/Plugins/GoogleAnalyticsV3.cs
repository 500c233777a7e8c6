// Stand-in for the Google Analytics V3 SDK: logs each hit it would send.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() => Debug.Log("GoogleAnalytics: session start");
	public void LogEvent(string category, string action, string label, long value) =>
		Debug.Log(string.Format("GoogleAnalytics: event {0}/{1}/{2} value {3}", category, action, label, value));
	public void LogScreen(string title) => Debug.Log("GoogleAnalytics: screen " + title);
}
