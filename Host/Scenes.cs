// Builds each scene's objects in code, as Unity reads them from the scene files.
using UnityEngine;
using UnityStandIn;

public static partial class Scenes
{
	// Registers the scenes in build order ("Result" first) and the prefabs under their Resources paths.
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

	static T At<T>(T c, float x, float y) where T : Component
	{
		c.transform.localPosition = new Vector3(x, y, 0);
		return c;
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

	// Makes go a button (with a sprite the keyboard focus frames) whose onClick runs the calls in order.
	static UIButton Wire(GameObject go, params (MonoBehaviour t, string m)[] calls)
	{
		if (go.GetComponent<UISprite>() == null) go.AddComponent<UISprite>().spriteName = "button";
		var b = go.AddComponent<UIButton>();
		go.AddComponent<BoxCollider>();
		foreach (var c in calls) b.onClick.Add(new EventDelegate(c.t, c.m));
		return b;
	}

	static UIButton Btn(string name, Transform parent, float x, float y, params (MonoBehaviour, string)[] calls)
	{
		return At(Wire(Go(name, parent), calls), x, y);
	}

	// A panel's buttons for KeyButtonController, linked by where they sit; the first active default takes the focus.
	static EnabledPanelData Keys(GameObject panel, GameObject[] defaults, params GameObject[] buttons)
	{
		var d = new EnabledPanelData { panel = panel, defaultKeyButton = defaults[0], defaultKeyButtons = defaults };
		d.keyButtonDatas = System.Array.ConvertAll(buttons, b => new KeyButtonData { button = b });
		d.ConnectKeyButtonDatas();
		return d;
	}

	// NGUI's UIRoot, scaled now as it scales itself on Awake (Keys reads the buttons' world places while
	// the scene is built), and its "UICamera", whose camera clicks and taps go through.
	static UICamera UI()
	{
		var root = Add<UIRoot>("UIRoot").transform;
		root.localScale = Vector3.one * (2f / 720);
		var c = Add<UICamera>("UICamera", root);
		c.gameObject.AddComponent<Camera>();
		return c;
	}
}
