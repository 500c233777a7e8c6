// The assets: the atlas, the prefabs registered under the Resources paths the code loads, and the
// effect prefabs the game scenes hand to EffectManager. Missing art is a blank placeholder mesh.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

public static class Prefabs
{
	// A pixel of the game world in world units: prefabs are sized in world units, and the world root
	// is scaled as the UI, so a copy put under it keeps its world size.
	const float px = 2f / 720;
	public static UIAtlas atlas;
	public static List<EnemyData> enemies;
	public static GameObject support, levelSetEndPoint, bitEffect, coinEffect, errorDestroyEffect, bugDestroyEffect,
		wormDestroyEffect;

	public static void Register()
	{
		enemies = GameUtility.LoadFromResourcs<EnemyListData>("EnemyData/enemyListData").enemyDataList;
		var goods = GameUtility.LoadFromResourcs<PlayerGoodsListData>("PlayerData/PlayerGoodsListData").playerGoodsDataList;
		// The atlas holds the data files' sprites, the ones the code looks up in it.
		var names = new List<string>();
		foreach (EnemyData e in enemies)
		{
			names.Add(e.collectResource);
			Engine.Prefab("EnemyPrefabs/" + e.meshName, () => Mesh(e.meshName));
		}
		foreach (PlayerGoodsData g in goods)
		{
			names.Add(g.collectSpriteName);
			Engine.Prefab("PlayerPrefabs/" + g.meshName, () => Mesh(g.meshName));
		}
		Engine.Prefab("PlayerPrefabs/cursor_default", () => Mesh("cursor_default"));
		atlas = Make<UIAtlas>(null, "Atlas", a => names.ForEach(n => a.spriteList.Add(new UISpriteData { name = n })));

		Make<Obstacle>("PlacementObject/Obstacle", "Obstacle", o =>
		{
			o.damageValue = 20;
			Box(o.gameObject, 60 * px);
		});
		support = Pickup("Support", 10);
		Pickup("SupportAdv", 5);
		levelSetEndPoint = Make<LevelSetEndPoint>(null, "LevelSetEndPoint", e => { }).gameObject;

		bitEffect = Make<BitEffect>(null, "BitEffect", Coin).gameObject;
		coinEffect = Make<CoinEffect>(null, "CoinEffect", Coin).gameObject;
		errorDestroyEffect = Make<ErrorDestroyEffect>(null, "ErrorDestroyEffect", e =>
		{
			e.effect = new GameObject[3];
			for (int i = 0; i < 3; i++)
				(e.effect[i] = Mesh("error" + i, e.transform)).SetActive(false);
		}).gameObject;
		bugDestroyEffect = Fade("BugDestroyEffect", 2f);
		wormDestroyEffect = Fade("WormDestroyEffect", 3f);
	}

	// A prefab whose root holds a T, set up by init; registered under path unless it is null.
	static T Make<T>(string path, string name, Action<T> init) where T : Component
	{
		T t = null;
		Engine.Prefab(path, () =>
		{
			t = new GameObject(name).AddComponent<T>();
			init(t);
			return t.gameObject;
		});
		return t;
	}

	// A placeholder model: a mesh with its renderer.
	public static GameObject Mesh(string name, Transform parent = null)
	{
		GameObject go = Scenes.Go(name, parent);
		go.AddComponent<MeshFilter>().mesh = new Mesh { name = name };
		go.AddComponent<MeshRenderer>().material = new Material { name = name };
		return go;
	}

	public static void Box(GameObject go, float size)
	{
		go.AddComponent<BoxCollider>().size = Vector3.one * size;
	}

	static GameObject Pickup(string name, float value)
	{
		return Make<Support>("PlacementObject/" + name, name, s =>
		{
			s.supportValue = value;
			s.body = Scenes.Go("body", s.transform);
			Mesh("bug", s.body.transform);
			Mesh("gorama", s.body.transform).SetActive(false);
			Box(s.gameObject, 50 * px);
		}).gameObject;
	}

	static void Coin(CoinEffect c)
	{
		Box(c.gameObject, 30 * px);
	}

	static GameObject Fade(string name, float scale)
	{
		return Make<ScaleUpAlphaDestroyEffect>(null, name, f =>
		{
			f.renderer = Mesh("mesh", f.transform).GetComponent<MeshRenderer>();
			f.targetScale = scale;
			f.targetAlpha = 0f;
			f.time = 0.5f;
		}).gameObject;
	}
}
