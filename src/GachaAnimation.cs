/*
 * Posts the end of the mouse-box and gacha-open animations to the scene's NotificationCenter,
 * where GachaPanel observes them.
 */
using UnityEngine;

public class GachaAnimation : MonoBehaviour {

	public void NotifyMouseBoxOpenAnimationEnd()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaAnimation_MouseBoxOpenAnimation_End);
	}

	public void NotifyGachaOpenAnimationEnd()
	{
		SceneSingleton<NotificationCenter>.Instance.PostNotification(Message.GachaAnimation_GachaOpenAnimation_End);
	}
}
