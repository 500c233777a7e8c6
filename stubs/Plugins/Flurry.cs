// Stand-in for the Flurry analytics SDK: logs each call it would report.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
	public enum LogLevel { None }

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iosKey, string androidKey);
		void LogEvent(string id);
		void LogEvent(string id, Dictionary<string, string> parameters);
	}

	/// <summary>
	/// Each call is only written to the log, whereas the SDK sends it to Flurry.
	/// </summary>
	public class Flurry : MonoBehaviour, IAnalytics
	{
		public void SetLogLevel(LogLevel level) => Debug.Log("Flurry: log level " + level);
		public void StartSession(string iosKey, string androidKey) => Debug.Log("Flurry: session start, key " + androidKey);
		public void LogEvent(string id) => Debug.Log("Flurry: event " + id);
		public void LogEvent(string id, Dictionary<string, string> parameters) =>
			Debug.Log("Flurry: event " + id + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
