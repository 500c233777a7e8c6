using UnityEngine;

public class PartytrackManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Placeholder key; must be replaced with the real Partytrack app key.
		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");

	}
	
	// Update is called once per frame
	void Update () {

	}
}
