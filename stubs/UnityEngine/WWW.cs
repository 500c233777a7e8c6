// Stand-in for the Unity engine: WWW (only URL escaping)
namespace UnityEngine
{
	public class WWW
	{
		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}
}
