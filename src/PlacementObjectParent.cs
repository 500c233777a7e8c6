using UnityEngine;

/// <summary>
/// Holds unused mesh-combine fields and no behaviour.
/// </summary>
public class PlacementObjectParent : MonoBehaviour {

	private MeshFilter[] meshFilters;
	private CombineInstance[] combine;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
