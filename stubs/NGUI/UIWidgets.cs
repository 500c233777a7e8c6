// Stand-in for the NGUI UI library: rects, widgets (label, sprite), atlas, panel and root.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { Center }
	public Pivot pivot;
	public Color color = Color.white;
	public int width = 100, mHeight = 100;
	public virtual int height { get => mHeight; set => mHeight = value; }
	public override float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
	// Grows by one line of fontSize per line of text, as a label that resizes its height.
	public override int height => text.Split('\n').Length * fontSize;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float mFillAmount = 1f;
	public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }

	public void MakePixelPerfect()
	{
		UISpriteData d = atlas ? atlas.GetSprite(spriteName) : null;
		if (d != null) { width = d.width; height = d.height; }
	}
}

[Serializable]
public class UISpriteData
{
	public string name;
	public int width = 100, height = 100;
}

// Host fills spriteList with the sprite names the atlas holds.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public UISpriteData GetSprite(string n) => spriteList.Find(s => s.name == n);
}

public class UIPanel : UIRect
{
	public float mAlpha = 1f;
	public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
	public int depth;
	public float width, height;
	public Vector2 clipOffset;
}

// Scales the UI (and what sits under it) so activeHeight pixels span 2 world units.
public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
	void Awake() => Update();
	void Update() => transform.localScale = Vector3.one * (2f / activeHeight);
}
