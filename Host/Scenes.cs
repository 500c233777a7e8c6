// Builds each scene's objects in code, as Unity reads them from the scene files.
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
	/// Registers the scenes in build order ("Result" first) and the prefabs under their Resources paths.
	public static void Register()
	{
		Prefabs.Register();
		Engine.AddScene("Result", Result);
		Engine.AddScene("Default", () => Game(false));
		Engine.AddScene("Default Tutorial", () => Game(true));
		Engine.AddScene("Error", Error);
		Engine.AddScene("Builder", Builder);
	}

	public static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Go(name, parent, active).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	public static UISprite Sprite(string name, Transform parent, string spriteName = "")
	{
		var sprite = Add<UISprite>(name, parent);
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// A button whose onClick runs target.method, as the inspector wires it.
	public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		var button = Add<UIButton>(name, parent);
		button.gameObject.AddComponent<BoxCollider>();
		if (target != null) button.onClick.Add(new EventDelegate(target, method));
		return button;
	}
}
