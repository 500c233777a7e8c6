using UnityEngine;

/// <summary>
/// Follows the target's position plus an offset, and mirrors the target's own active flag.
/// </summary>
public class TargetFollow : MonoBehaviour {
	public GameObject target;
	public Vector3 revision;
	
	// Update is called once per frame
	void Update () {
		transform.position = target.transform.position;
		transform.localPosition += revision;
		// Once this object deactivates itself, Update stops running, so it will not reactivate
		// when the target does.
		gameObject.SetActive(target.activeSelf);
	}
}
