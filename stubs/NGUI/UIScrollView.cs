// Stand-in for the NGUI UI library: scroll view (on an object with a UIPanel), its scroll bar
// (a progress bar) and the drag forwarder of its items.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public UIProgressBar verticalScrollBar;
	// The content's widgets (each centred on its position) in this object's local space.
	public Bounds bounds
	{
		get
		{
			Bounds b = new Bounds();
			bool first = true;
			Vector3 s = transform.lossyScale;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			{
				Vector3 k = w.transform.lossyScale, c = w.transform.position - transform.position;
				var wb = new Bounds(new Vector3(c.x / s.x, c.y / s.y), new Vector3(w.width * k.x / s.x, w.height * k.y / s.y));
				if (first) b = wb; else b.Encapsulate(wb);
				first = false;
			}
			return b;
		}
	}

	// Moves the content; the panel's clip region stays in place, and the scroll bar follows
	// (0 at the top of the content, 1 at the bottom).
	public void MoveRelative(Vector3 r)
	{
		transform.localPosition += r;
		UIPanel p = GetComponent<UIPanel>();
		p.clipOffset -= (Vector2)r;
		if (!verticalScrollBar) return;
		Bounds b = bounds;
		float range = b.size.y - p.height;
		verticalScrollBar.value = range > 0 ? Mathf.Clamp01((b.max.y - p.clipOffset.y - p.height / 2) / range) : 0;
	}

	public void MoveAbsolute(Vector3 a)
	{
		Vector3 s = transform.lossyScale;
		MoveRelative(new Vector3(a.x / s.x, a.y / s.y, a.z / s.z));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	void OnPress(bool pressed) { }
	void OnDrag(Vector2 delta) => scrollView.MoveRelative(new Vector3(0, delta.y));
}
