/*
 * Obstacle that returns itself straight to GameObjectPool, skipping the destroy notification.
 */
using UnityEngine;

public class Obstacle : PlacementObject
{
	public int damageValue;

	public GameObject[] shapes;

	protected new void Update()
	{
		base.Update();
	}

	public override void Destroy()
	{
		GameObjectPool.Destroy(gameObject);
	}
}
