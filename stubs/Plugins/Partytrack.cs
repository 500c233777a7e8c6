// Stand-in for the Partytrack install-tracking SDK: logs the start it would report.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string key) => Debug.Log(string.Format("Partytrack: start app {0} key {1}", appId, key));
}
