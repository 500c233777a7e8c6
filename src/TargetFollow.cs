using UnityEngine;

/// <summary>
/// Follows the target's position plus an offset, and mirrors the target's own active flag on its
/// children.
/// </summary>
public class TargetFollow : MonoBehaviour {
	public GameObject target;
	public Vector3 revision;
	
	// Update is called once per frame
	void Update () {
		transform.position = target.transform.position;
		transform.localPosition += revision;
		// The children, not this object, take the flag: this one stays active, so Update goes on and
		// shows them again when the target comes back.
		foreach (Transform child in transform) {
			child.gameObject.SetActive(target.activeSelf);
		}
	}
}
