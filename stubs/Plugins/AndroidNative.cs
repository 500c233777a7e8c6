// Stand-in for the Android native plugin: share intents, its singleton base and immersive mode.
using UnityEngine;

public static class AndroidSocialGate
{
	/// <summary>
	/// This stub only logs the share, whereas the real plugin opens Android's share intent.
	/// </summary>
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageName) =>
		Debug.Log(string.Format("AndroidSocialGate: share \"{0}\": {1}{2}", caption, message, texture ? " (with screenshot)" : ""));
	public static void StartShareIntent(string caption, string message, string packageName) => StartShareIntent(caption, message, null, packageName);
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;
	public static T instance
	{
		get
		{
			if (!_instance) _instance = FindObjectOfType<T>();
			if (!_instance) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return _instance;
		}
	}
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() => Debug.Log("ImmersiveMode: enabled");
}
