/*
 * Forwards press and drag events on this object to the assigned UIDragScrollView, so dragging here
 * scrolls that view.
 */
using UnityEngine;

public class UIDragTransmission : MonoBehaviour 
{
	public UIDragScrollView dragScrollView;

	void OnPress (bool press) 
	{
		dragScrollView.SendMessage ("OnPress", press);
	}

	void OnDrag (Vector2 delta)
	{
		dragScrollView.SendMessage ("OnDrag",delta );
	}
}
