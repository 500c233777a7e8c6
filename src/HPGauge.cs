/*
 * Each frame, places the gauge over the player on screen and sets its fill to hp/maxhp. A second
 * sprite trails behind: it jumps up at once when health rises and falls by one third per second
 * when health drops.
 */
using UnityEngine;

public class HPGauge : MonoBehaviour
{
	public RocketPlayer player;
	public UISprite sprite;
	public UISprite reduceSprite;
	public Camera gameCamera;
	public UICamera uiCamera;
	public Vector3 playerViewport;
	public UIRoot uiRoot;

	void Update()
	{
		playerViewport = gameCamera.WorldToViewportPoint(player.transform.position);
		// This shifts the viewport so its centre is the origin, giving a range of -0.5 to 0.5 that
		// scales directly into UI units.
		playerViewport.x -= 0.5f;
		playerViewport.y -= 0.5f;

		float height = uiRoot.activeHeight * uiCamera.GetComponent<Camera>().orthographicSize;
		float width = height * uiCamera.GetComponent<Camera>().aspect;

		Vector3 pos = Vector3.zero;
		pos.x = playerViewport.x * width;
		pos.y = playerViewport.y * height;

		transform.localPosition = pos;

		sprite.fillAmount = player.hp / player.maxhp;
		if (reduceSprite.fillAmount < sprite.fillAmount)
			reduceSprite.fillAmount = sprite.fillAmount;
		else
			reduceSprite.fillAmount -= GameUtility.deltaTime / 3f;
	}
}
