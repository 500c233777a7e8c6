using UnityEngine;

/// <summary>
/// Component with no behaviour; placed on the opening enemy object.
/// </summary>
public class OpeningEnemy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
