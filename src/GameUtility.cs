/*
 * Static helpers shared across the game: a pitch-scaled frame delta, JSON persistence through
 * PlayerPrefs and Resources, a calendar day key, byte-size formatting for scores, recursive
 * component search and an on-screen debug log. GetResultByteString builds on the string GetByte,
 * and PlacementObject reads deltaTime every frame.
 */
using System.Collections.Generic;

using UnityEngine;
using System;
using RenlavioJSON;

public static class GameUtility
{
	public static int resultSceneCount;
	public static int reviewSeen;
	public static bool dailyBonusChecked;
	public static float dailyBonusValue;

	public static float distanceRevision = 10f;
	/// <summary>
	/// Multiplier that deltaTime applies to Time.deltaTime: 1 leaves frame time unchanged, and 0.5
	/// halves it.
	/// </summary>
	public static float gamePitch = 1;
	public static UILabel debugLabel;

	public static float deltaTime
	{
		get
		{
			return Time.deltaTime * gamePitch;
		}
	}

	#region Binary
	public static T LoadFromPlayerPrefs<T>(string name) where T : new()
	{
		string file = PlayerPrefs.GetString(name);
		if (string.IsNullOrEmpty(file))
			return default(T) == null ? new T() : default(T);
		return Json.Deserialize<T>(file);
	}

	public static T LoadFromResourcs<T>(string file) where T : new()
	{
		TextAsset textAsset = (TextAsset)Resources.Load(file);
		return Json.Deserialize<T>(textAsset.text);
	}

	public static void SaveToPlayerPrefs(object obj, string name)
	{
		string file = Json.Serialize(obj);
		PlayerPrefs.SetString(name, file);
	}
	#endregion

	public static int DayCount
	{
		get
		{
			// Computes Year*1000 + DayOfYear. DayOfYear is at most 366, so day 45 of year Y gives
			// Y*1000+45, and the key grows with each new UTC day.
			DateTime time = DateTime.UtcNow;
			int count = time.Year;
			count *= 1000;
			count += time.DayOfYear;
			return count;
		}
	}

	public static string GetByte(long score)
	{
		long[] scores = new long[6];
		string[] scoreString = new string[6] { "Bytes", "KB", "MB", "GB", "TB", "PB" };

		// Carries each full 1024 into the next unit and keeps the remainder, then reports only the
		// highest non-zero unit, rounded down. For 1536 this leaves scores {512, 1, ...} and
		// returns "1KB". Zero or negative input returns "0Bytes".
		scores[0] += score;
		for (int i = 0; i < scores.Length; i++)
		{
			if (scores[i] == 0) break;
			if (scores[i] >= 1024)
			{
				scores[i + 1] += scores[i] / 1024;
				scores[i] = scores[i] % 1024;
			}
		}

		string byteValueString = "0Bytes";
		for (int i = scores.Length - 1; i >= 0; i--)
		{
			if (scores[i] > 0)
			{
				byteValueString = scores[i] + scoreString[i];
				break;
			}
		}

		return byteValueString;
	}

	public static void GetByte(long score, ref string unit, ref long value)
	{
		long[] scores = new long[6];
		string[] scoreString = new string[6] { "Bytes", "KB", "MB", "GB", "TB", "PB" };

		scores[0] += score;
		for (int i = 0; i < scores.Length; i++)
		{
			if (scores[i] == 0) break;
			if (scores[i] >= 1024)
			{
				scores[i + 1] += scores[i] / 1024;
				scores[i] = scores[i] % 1024;
			}
		}

		// Uses the same carry as above. When score is zero or negative, unit and value are left as
		// the caller passed them.
		for (int i = scores.Length - 1; i >= 0; i--)
		{
			if (scores[i] > 0)
			{
				unit = scoreString[i];
				value = scores[i];
				break;
			}
		}
	}

	public static string ToLowerCaseAndRemoveSpace(string str)
	{
		str = str.ToLower();
		str = str.Replace(" ", string.Empty);
		return str;
	}

	#region GetAllChilds
	/// <summary>
	/// Searches depth-first in pre-order, so a node's own component comes before its children's,
	/// and the root itself is included.
	/// </summary>
	private static void ProcessChild<T>(Transform aObj, ref List<T> aList) where T : UnityEngine.Component
	{
		T o = aObj.GetComponent<T>();

		if (o != null)
		{
			aList.Add(o);
		}

		foreach (Transform child in aObj)
		{
			ProcessChild<T>(child, ref aList);
		}
	}

	public static T[] GetAllChilds<T>(Transform aObj) where T : UnityEngine.Component
	{
		List<T> list = new List<T>();
		ProcessChild<T>(aObj, ref list);
		return list.ToArray();
	}

	public static T[] GetAllChilds<T>(this GameObject aObj) where T : UnityEngine.Component
	{
		List<T> list = new List<T>();
		ProcessChild<T>(aObj.transform, ref list);
		return list.ToArray();
	}
	#endregion

	public static string GetResultByteString(long score)
	{
		if (score >= 1024)
		{
			// Shows the exact count with the current culture's group separators plus the
			// rounded-down unit, so 2048 gives "2,048 Bytes (2KB)". Below 1024 the unit part is
			// dropped.
			return string.Format("{0:N0} Bytes ({1})", score, GetByte(score));
		}
		return string.Format("{0:N0} Bytes", score);
	}

	public static void Log(string str)
	{
		// The label is searched for by the object name "DebugLabel" only while none is cached.
		// Messages are appended with a separator, so the text keeps growing.
		if (debugLabel == null)
		{
			GameObject go = GameObject.Find("DebugLabel");
			if (go != null)
			{
				debugLabel = go.GetComponent<UILabel>();
			}
		}

		if (debugLabel != null)
		{
			debugLabel.text += str + "  /  ";
		}
	}
}
