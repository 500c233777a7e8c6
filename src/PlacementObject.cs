/*
 * Base class for objects placed in the level. Update adds up pitch-scaled time, and Destroy posts
 * DestroyPlacementObject so that LevelSetBuilder pools the object later. The enter and exit hooks
 * do nothing unless overridden.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlacementObject : MonoBehaviour
{
	public GameObject body;
	
	public float accumTime;
	protected float deltaTime;

	/// <summary>
	/// This method is not virtual, so subclasses hide it with new and call base.Update to keep
	/// accumTime running.
	/// </summary>
	protected void Update()
	{
		deltaTime = GameUtility.deltaTime;
		accumTime += deltaTime;
	}

	public virtual void Destroy()
	{
		Dictionary<string, object> userInfo = new Dictionary<string, object>();
		userInfo.Add("gameObject", gameObject);
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.DestroyPlacementObject, userInfo);
	}

	public virtual void OnPlayerEnter(RocketPlayer player)
	{
	}

	public virtual void OnBotEnter(RocketBot bot)
	{
	}

	public virtual void OnPlayerExit(RocketPlayer player)
	{
	}

	public virtual void OnBotExit(RocketBot bot)
	{
	}
}
