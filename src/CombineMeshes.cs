using UnityEngine;

/// <summary>
/// Merges every child mesh, including this object's own if it has one, into a single mesh on this
/// object and hides the children.
/// </summary>
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour {

	/// This script needs to be attached to a parent object with a MeshRenderer and a MeshFilter attached.

	void Start() 
    {
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		
		// This is the array where we'll store all of the combined meshes
		CombineInstance[] combine = new CombineInstance[filters.Length];

		for(int i = 0; i < filters.Length; i++)
        {
			// Here we loop through all of the child objects' meshes, add them to the array, deactivate them, and combine them.
			combine[i].mesh = filters[i].sharedMesh;
			// World matrices are used, so the merged mesh lines up only while this object sits at
			// the world origin with no rotation or scale.
			combine[i].transform = filters[i].transform.localToWorldMatrix;
			// The deactivation includes this object itself, since GetComponentsInChildren also
			// returns its own filter; the line below turns it back on.
			filters[i].gameObject.active = false;
		}
		
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.active = true;
	}
}
