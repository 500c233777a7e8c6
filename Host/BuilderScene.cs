// Scene "Builder": the level-set editor (BuilderManager and its helpers) and the developer tools.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void Builder()
	{
		Add<NotificationCenter>("NotificationCenter");
		Add<DataLoader>("DataLoader");
		// The editor camera sees the whole outline at 2.5 level units a screen pixel:
		// a tap at screen X Y lands at level (2.5 X, 2.5 Y - 900).
		var uc = UI();
		var ui = uc.transform.parent;
		uc.transform.localPosition = new Vector3(1600, 0, -1000);
		uc.GetComponent<Camera>().orthographicSize = 2.5f;

		// InputController before BuilderManager, so a tap's release is seen in its own frame.
		Add<InputController>("InputController");
		var bm = Add<BuilderManager>("BuilderManager");
		bm.fileNameLabel = Label("FileNameLabel", ui, "NewLevelSet");
		// Builder flights take no input (RocketPlayer keeps forceCancelInput), so this one glides to the right edge.
		bm.velocityXLabel = Label("VelocityXLabel", ui, "4000");
		bm.velocityYLabel = Label("VelocityYLabel", ui, "1000");
		Add<ScoreManager>("ScoreManager");

		// The level, in level units (screen pixels of the game).
		var g = Go("Game").transform;
		g.localScale = Vector3.one * (2f / 720);
		Add<Camera>("Camera", g);
		GameObject Marker(string n, float x, float y) => At(Go(n, g).transform, x, y).gameObject;
		bm.start = Marker("Start", 0, 0);
		bm.end = Marker("End", 2400, 0);
		bm.hurdleParent = Go("HurdleParent", g);
		bm.coinParent = Go("CoinParent", g);
		var lsb = Add<LevelSetBuilder>("LevelSetBuilder", g);
		lsb.placementObjectParent = bm.hurdleParent.transform;
		lsb.supportParent = bm.coinParent.transform;

		// The outline: taps land on its background collider, the finish is its right edge.
		var o = Add<OutLine>("OutLine", g);
		o.left = Marker("Left", 0, 0);
		o.up = Marker("Up", 0, 800);
		o.down = Marker("Down", 0, -800);
		o.right = Marker("Right", 2400, 0);
		o.right.AddComponent<RightChecker>();
		o.rightCollider = o.right.AddComponent<BoxCollider>();
		o.background = o.gameObject.AddComponent<BoxCollider>();
		o.lineRenderer = o.gameObject.AddComponent<LineRenderer>();

		var p = Add<RocketPlayer>("RocketPlayer", g);
		p.body = Go("body", p.transform);
		p.particleSystem = Add<ParticleSystem>("Particle", p.transform);
		Prefabs.Box(p.gameObject, 50);
		p.gameObject.AddComponent<LogPosition>().positionList = new List<Vector3>();

		// The enemy models EnemyDataMaker reads: each a root named by its mesh with the mesh as first child.
		var models = Go("EnemyModels", null, false).transform;
		var enemys = Prefabs.enemies.ConvertAll(e => Go(e.meshName, models));
		enemys.ForEach(m => Prefabs.Mesh(m.name, m.transform));
		Add<EnemyDataMaker>("EnemyDataMaker").enemys = enemys.ToArray();
	}
}
