// The game's SecureProxy.dll: the user data and score steps SecureProxyBridge calls by reflection.
using UnityEngine;

/// <summary>
/// Steps called by reflection, with their arguments in an object array. Initialize gives the
/// UserData saved under the key, or null when none is stored. The other steps save p[0] or change
/// combo and coins, and return null.
/// </summary>
public class SecureProxyReflect
{
	const string KEY = "userData";

	public object Initialize(object[] p)
	{
		return string.IsNullOrEmpty(PlayerPrefs.GetString(KEY)) ? null : GameUtility.LoadFromPlayerPrefs<UserData>(KEY);
	}

	public object SecureMethod01(object[] p)
	{
		GameUtility.SaveToPlayerPrefs(p[0], KEY);
		return null;
	}

	public object SecureMethod02(object[] p)
	{
		ScoreManager s = (ScoreManager)p[0];
		// Starting from combo 2 and maxCombo 2, one call sets combo, maxCombo and multifly all to
		// 3.
		s.combo++;
		if (s.combo > s.maxCombo) s.maxCombo = s.combo;
		s.multifly = s.combo;
		return null;
	}

	public object SecureMethod03(object[] p)
	{
		((ScoreManager)p[0]).realCoin += (int)p[1];
		return null;
	}

	public object SecureMethod04(object[] p)
	{
		((UserData)p[0]).coin += (int)p[1];
		return null;
	}
}
