/*
 * Keeps a rectangular outline fitted to four marker objects every frame, in the editor as well as
 * in play. It derives corner points from the markers, sizes two box colliders from them, and
 * redraws a closed LineRenderer loop around the rectangle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OutLine : MonoBehaviour {

	public GameObject left;
	public GameObject right;
	public GameObject up;
	public GameObject down;

	public BoxCollider rightCollider;
	public BoxCollider background;

	public LineRenderer lineRenderer;

	public Vector3 rightup;
	public Vector3 rightdown;
	public Vector3 leftup;
	public Vector3 leftdown;

	void Start() {


	}

	void Update() {

		OutPosition();

		// Must run after OutPosition, because the background collider copies the right collider's
		// height and center y.
		SetBackgroundCollider();

		DrawLine();

	}

	void OutPosition() {

		// Corners use world x and y with z forced to 0, while the colliders below use local
		// positions.
		rightup = new Vector3(right.transform.position.x, up.transform.position.y, 0);
		rightdown = new Vector3(right.transform.position.x, down.transform.position.y, 0);
		leftup = new Vector3(left.transform.position.x, up.transform.position.y, 0);
		leftdown = new Vector3(left.transform.position.x, down.transform.position.y, 0);

		Debug.DrawLine(rightdown, rightup);
		Debug.DrawLine(rightup, leftup);
		Debug.DrawLine(leftup, leftdown);
		Debug.DrawLine(leftdown, rightdown);

		// Fixed width of 100, with height spanning the up and down markers. Example: up at 300 and
		// down at -100 give height 400 and center y 100, and center x 50 puts the box between x 0
		// and 100.
		rightCollider.size = new Vector3(100, (up.transform.localPosition.y - down.transform.localPosition.y), 1);
		rightCollider.center = new Vector3(rightCollider.size.x / 2, ((up.transform.localPosition.y+down.transform.localPosition.y) / 2), 0);
	}

	void DrawLine() {

		Vector3 delta1 = rightup - leftup;
		Vector3 delta2 = rightup - rightdown;


		lineRenderer.SetPosition(0, leftup);
		Vector3 markPos = leftup;

		int linePointCount = 50;

		// Fifty points per side plus one closing point gives 201 vertices.
		lineRenderer.SetVertexCount(linePointCount * 4 + 1);

		// The sides are traced from leftup to rightup, down to rightdown, across to leftdown and
		// back up, each in 50 equal steps; a 400-wide top moves 8 units per step.
		for (int i = 0; i < linePointCount; i++) {

			lineRenderer.SetPosition(0 + i, markPos);
			markPos += (delta1 / linePointCount);

		}


		for (int i = 0; i < linePointCount; i++) {

			lineRenderer.SetPosition(linePointCount + i, markPos);
			markPos -= (delta2 / linePointCount);

		}

		for (int i = 0; i < linePointCount; i++) {

			lineRenderer.SetPosition(linePointCount * 2 + i, markPos);
			markPos -= (delta1 / linePointCount);

		}

		for (int i = 0; i < linePointCount; i++) {

			lineRenderer.SetPosition(linePointCount * 3 + i, markPos);
			markPos += (delta2 / linePointCount);

		}

		lineRenderer.SetPosition(linePointCount * 4, leftup);

	}

	void SetBackgroundCollider() {
		// Depth 2 centered at z -1.
		background.size = new Vector3(right.transform.localPosition.x, (rightCollider.size.y), 2);
		background.center = new Vector3((right.transform.localPosition.x - left.transform.localPosition.x) / 2, rightCollider.center.y, -1);


	}



}
