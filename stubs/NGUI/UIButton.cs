// Stand-in for the NGUI UI library: buttons, their onClick delegates, and the UI camera's raycast.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A method (public or private) on a target, called by name. Host wires a button with
// button.onClick.Add(new EventDelegate(target, "Method")).
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute() =>
		target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white, disabledColor = Color.gray;

	// Shown on the button's sprite at once.
	public string normalSprite
	{
		set { UISprite s = GetComponent<UISprite>(); if (s) s.spriteName = value; }
	}

	void OnClick()
	{
		foreach (EventDelegate d in onClick) d.Execute();
	}
}

// On the object named "UICamera" beside its Camera: a mouse press, hold or release raycasts
// from the pointer, and what it hits is lastHit.
public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;

	void Update()
	{
		if (!Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;
		RaycastHit h;
		if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out h, float.PositiveInfinity)) lastHit = h;
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}
