/*
 * Pickup placed in the level. When the player enters, it posts Support_RocketPlayer_Enter with
 * itself, its transform values and the player, then returns straight to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Support : PlacementObject
{
	public float supportValue;

	private void Start()
	{
		// When the "gorama" preference is 1, only the body child named "gorama" stays active, and
		// every other child is hidden.
		int value = PlayerPrefs.GetInt("gorama", 0);
		if (value == 1)
		{
			Debug.Log(body.transform.childCount);
			for (int i = 0; i < body.transform.childCount; ++i)
			{
				Transform child = body.transform.GetChild(i);
				Debug.Log(child.name);
				if (child.name == "gorama")
				{
					child.gameObject.SetActive(true);
				}
				else
				{
					child.gameObject.SetActive(false);
				}
			}
		}
	}

	public override void OnPlayerEnter(RocketPlayer player)
	{
		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("support", this);
		userInfo.Add("position", transform.position);
		userInfo.Add("rotation", transform.rotation);
		userInfo.Add("scale", transform.localScale);
		userInfo.Add("player", player);

		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.Support_RocketPlayer_Enter, userInfo);

		Destroy();
	}

	public override void Destroy()
	{
		GameObjectPool.Destroy(gameObject);
	}
}
