/*
 * Queues analytics events and screen views as dictionaries, and a coroutine sends at most one per
 * second, oldest first, to the GoogleAnalyticsV3 component. Each helper fixes the category and
 * action and builds a label before queuing through LogEvent. Only the instance returned by
 * FindObjectOfType survives and persists across scene loads; any other destroys its GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoogleAnalytics : SceneSingleton<GoogleAnalytics>
{
	public GoogleAnalyticsV3 ga;
	public List<Dictionary<string, object>> eventPool = new List<Dictionary<string, object>>();

	void Awake()
	{
		GoogleAnalytics firstInstance = FindObjectOfType<GoogleAnalytics>();
		
		if (firstInstance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		if (ga != null)
		{
			ga.StartSession();
		}

		System.Func<IEnumerator> logEventDelayCoroutine = LogEventDelayCoroutine;
		StartCoroutine(logEventDelayCoroutine.Method.Name);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("category", category);
		dict.Add("action", action);
		dict.Add("label", label);
		// The value is boxed as a long, matching the (long) unboxing cast in the send loop.
		dict.Add("value", value);

		eventPool.Add(dict);
	}

	public void LogScreen(string title)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("title", title);
		eventPool.Add(dict);
	}

	public void LogScoreEvent(long value)
	{
		string category = "result";
		string action = "score";
		string label = string.Empty;
		long _value = 0;

		// GameUtility.GetByte fills the label and value through ref parameters, starting from an
		// empty string and 0.
		GameUtility.GetByte(value, ref label, ref _value);
		LogEvent(category, action, label, _value);
	}

	public void LogCatchEvent(int worm, int bug, int error)
	{
		string category = "result";
		string action = "catch";

		LogEvent(category, action, "worm", worm);
		LogEvent(category, action, "bug", bug);
		LogEvent(category, action, "error", error);
	}

	public void LogMaxComboEvent(int maxCombo)
	{
		string category = "result";
		string action = "maxcombo";
		string label = maxCombo + "combo";

		LogEvent(category, action, label, 1);
	}

	public void LogTimeEvent(int time)
	{
		string category = "time";
		string action = "play";
		string label = time + "min";

		LogEvent(category, action, label, 1);
	}

	public void LogStatisticsClickEvent()
	{
		string category = "statistics";
		string action = "click";
		string label = "button";
		LogEvent(category, action, label, 1);
	}

	public void LogOptionEvent(string label)
	{
		string category = "option";
		string action = "click";

		LogEvent(category, action, label, 1);
	}

	public void LogSoundEvent(string label, bool value)
	{
		string category = "sound";
		string action = string.Empty;

		if (value) action = "on";
		else action = "off";

		LogEvent(category, action, label, 1);
	}

	public void LogRenlavioEvent(string label)
	{
		string category = "start";
		string action = "click";

		LogEvent(category, action, label, 1);
	}

    public void LogTutorialEvent(string action, int count)
    {
        string category = "tutorial";
        string label = "step" + count;

        LogEvent(category, action, label, 1);
    }

	/// <summary>
	/// If ga is null, entries are still removed, so the queue drains without sending. For example,
	/// GameEnd queues six events, which take about six seconds to send.
	/// </summary>
	IEnumerator LogEventDelayCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);

			if (eventPool.Count > 0)
			{
				Dictionary<string, object> eventDict = eventPool[0];

				// A "category" key marks entries from LogEvent; entries without one came from
				// LogScreen.
				if (eventDict.ContainsKey("category"))
				{
					string category = (string)eventDict["category"];
					string action = (string)eventDict["action"];
					string label = (string)eventDict["label"];
					long value = (long)eventDict["value"];

					if (ga != null) ga.LogEvent(category, action, label, value);
				}
				else
				{
					string title = (string)eventDict["title"];
					if (ga != null) ga.LogScreen(title);
				}

				eventPool.RemoveAt(0);
			}
		}
	}
}
