/*
 * Marker that posts LevelSet_Build with random level set data once the player's world x passes its
 * own, then destroys itself through the notification path. The player is read again on each
 * enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSetEndPoint : PlacementObject
{
	private RocketPlayer player;

	private void OnEnable()
	{
		player = SceneSingleton<GameManager>.Instance.player;
	}

	private void Update()
	{
		if (player.transform.position.x > transform.position.x)
		{
			Dictionary<string, object> userInfo = new Dictionary<string, object>();
			userInfo.Add("levelSetData", SceneSingleton<DataLoader>.Instance.RandomLevelSetData);
			SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.LevelSet_Build, userInfo);

			Destroy();
		}
	}
}
