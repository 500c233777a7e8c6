// Stand-in for the Unity engine: the player loop and the Host-facing API (scenes, prefabs, frames)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Engine
	{
		internal static readonly List<GameObject> world = new List<GameObject>(), assets = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static bool loading, buildingPrefab;
		internal static int frame, scene = -1, pendingScene = -1;
		/// <summary>
		/// Time.time here is the frame count at a fixed 60 frames per second, so 90 frames read as
		/// 1.5 seconds; Unity's Time.time follows the time that has really passed.
		/// </summary>
		internal static double Time => frame / 60.0;
		public static bool QuitRequested;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void Reset(string prefsFolder)
		{
			foreach (var g in world.Concat(assets)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			world.Clear(); assets.Clear(); toDestroy.Clear(); scenes.Clear(); Exceptions.Clear();
			Coroutine.all.Clear(); MonoBehaviour.invokes.Clear(); Physics.touching.Clear(); Resources.prefabs.Clear();
			loading = buildingPrefab = QuitRequested = false;
			frame = 0; scene = pendingScene = -1;
			Input.Clear(); TouchScreenKeyboard.Current = null; Social.Reset(); UnityEngine.Random.InitState(0);
			Application.systemLanguage = SystemLanguage.English;
			PlayerPrefs.Open(prefsFolder);
		}

		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
		internal static string SceneName => scene < 0 ? "" : scenes[scene].name;

		public static GameObject Prefab(string resourcePath, Func<GameObject> build)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			try
			{
				var g = build();
				if (resourcePath != null) Resources.prefabs[resourcePath] = g;
				return g;
			}
			finally { buildingPrefab = was; }
		}

		public static void LoadFirstScene() { Load(0); Frame(); }
		public static void Run(float seconds) { for (int n = (int)Math.Round(seconds * 60); n > 0 && !QuitRequested; n--) Frame(); }

		public static void Frame()
		{
			frame++;
			var objs = world.ToArray();
			ForEach<MonoBehaviour>(objs, b => { if (b.on && !b.started) { b.started = true; if (Invoke(b, "Start", null, out _) is System.Collections.IEnumerator e) b.StartCoroutine(e); } });
			ForEach<MonoBehaviour>(objs, b => { if (b.on && b.started) Call(b, "Update"); });
			ForEach<ClipPlayer>(objs, b => { if (b.on) b.Tick(); });
			MonoBehaviour.RunInvokes();
			Coroutine.Resume(false);
			Physics.Triggers();
			// OnGUI is called once per frame for each live, enabled MonoBehaviour, while Unity may
			// call OnGUI several times in one frame, once for each GUI event.
			ForEach<MonoBehaviour>(world.ToArray(), b => { if (b.on) Call(b, "OnGUI"); });
			Coroutine.Resume(true);
			var dead = toDestroy.ToArray();
			toDestroy.Clear();
			foreach (var o in dead) Kill(o);
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; Load(s); }
			Input.EndFrame();
		}

		// The live, active objects of the scene (or of a snapshot of it), checked as they are reached.
		internal static IEnumerable<GameObject> Live(IEnumerable<GameObject> objs = null) => (objs ?? world).Where(g => !g.destroyed && g.activeInHierarchy);

		static void ForEach<T>(GameObject[] objs, Action<T> a) where T : Behaviour
		{
			foreach (var g in Live(objs))
				foreach (var c in g.components.ToArray())
					if (c is T b && !b.destroyed) a(b);
		}

		internal static void Load(int index)
		{
			foreach (var g in world.ToArray()) if (!g.destroyed && g.transform._parent == null && !g.keep) Kill(g);
			scene = index;
			loading = true;
			try { scenes[index].build(); }
			catch (Exception e) { Log(e); }
			finally { loading = false; }
			Activate(world.ToArray());
		}

		internal static List<GameObject> Tree(GameObject g, List<GameObject> l = null)
		{
			l ??= new List<GameObject>();
			l.Add(g);
			foreach (var c in g.transform.children) Tree(c.gameObject, l);
			return l;
		}

		internal static void RefreshTree(GameObject g) => Activate(Tree(g).ToArray());

		static void Activate(GameObject[] objs)
		{
			foreach (var g in objs) foreach (var c in g.components.ToArray()) if (!(c is MonoBehaviour)) Refresh(c);
			foreach (var g in objs) foreach (var c in g.components.ToArray()) if (c is MonoBehaviour) Refresh(c);
		}

		internal static void Refresh(Component c)
		{
			var g = c.gameObject;
			if (loading || g.asset || c.destroyed || !(c is Behaviour b)) return;
			var m = b as MonoBehaviour;
			if (g.activeInHierarchy && !b.awoken) { b.awoken = true; if (m != null) Call(m, "Awake"); }
			// Awake may have deactivated or destroyed it.
			bool should = b._enabled && !b.destroyed && g.activeInHierarchy;
			if (should != b.on) Switch(b, should);
			if (!g.activeInHierarchy) m?.StopAllCoroutines();
		}

		static void Switch(Behaviour b, bool on)
		{
			b.on = on;
			if (b is MonoBehaviour m) Call(m, on ? "OnEnable" : "OnDisable"); else b.Enabled(on);
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				var l = Tree(g);
				foreach (var x in l) foreach (var c in x.components.ToArray()) Off(c);
				foreach (var x in l) foreach (var c in x.components.ToArray()) Gone(c);
				foreach (var x in l) { x.destroyed = true; world.Remove(x); assets.Remove(x); }
				g.transform._parent?.children.Remove(g.transform);
			}
			else if (o is Component c && !(c is Transform)) { Off(c); Gone(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void Off(Component c)
		{
			if (c is Behaviour b && b.on) Switch(b, false);
		}

		static void Gone(Component c)
		{
			if (c is MonoBehaviour m) { m.StopAllCoroutines(); if (m.awoken) Call(m, "OnDestroy"); }
			c.destroyed = true;
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var r)) return r;
			var l = new List<MethodInfo>();
			for (var b = t; b != null && b.Assembly != typeof(Object).Assembly; b = b.BaseType)
				l.AddRange(b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && x.GetParameters().Length <= 1));
			return methods[(t, name)] = l.ToArray();
		}

		internal static bool Has(MonoBehaviour m, string name) => Methods(m.GetType(), name).Length > 0;

		internal static bool Call(MonoBehaviour m, string name, object value = null)
		{
			Invoke(m, name, value, out bool found);
			return found;
		}

		internal static object Invoke(MonoBehaviour m, string name, object value, out bool found)
		{
			var ms = Methods(m.GetType(), name);
			found = ms.Length > 0;
			if (!found) return null;
			var zero = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			var mi = value == null ? zero ?? ms[0] : ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value)) ?? zero ?? ms[0];
			var ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Log(e); return null; }
		}

		internal static void Log(Exception e)
		{
			Exceptions.Add(e);
			Console.Error.WriteLine("exception: " + e);
		}
	}
}
