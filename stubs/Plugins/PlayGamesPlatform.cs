// Stand-in for the Google Play Games plugin: the sign-in service; Social's local user signs in.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() => Debug.Log("PlayGamesPlatform: activated");
	}
}
