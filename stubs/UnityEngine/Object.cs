// Stand-in for the Unity engine: UnityEngine.Object (destroyed objects compare equal to null), Instantiate, Destroy, Find
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		internal int id = ++ids;
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }
		public static void DestroyImmediate(Object o) => Engine.Kill(o);
		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original)
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			var pairs = new List<Component>();
			var copy = CopyTree(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			copy.name = src.name + "(Clone)";
			Engine.RefreshTree(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			var g = new GameObject(src.name) { layer = src.layer, _active = src._active };
			Transform s = src.transform, t = g.transform;
			map[src] = g;
			map[s] = t;
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			if (parent != null) { t._parent = parent; parent.children.Add(t); }
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = g.Create(c.GetType());
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				map[c] = n;
				pairs.Add(c); pairs.Add(n);
			}
			foreach (var ch in s.children) CopyTree(ch.gameObject, t, map, pairs);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Serialized(Type t)
		{
			if (fieldCache.TryGetValue(t, out var fs)) return fs;
			var l = new List<FieldInfo>();
			for (var b = t; b != null && b != typeof(Component) && b != typeof(Behaviour) && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
				foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && ((int)f.Attributes & 0x80) == 0 && (f.IsPublic || f.GetCustomAttributes().Any(a => a.GetType().Name == "SerializeField")))
						l.Add(f);
			return fieldCache[t] = l.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (var f in Serialized(from.GetType()))
				if (Copy(f.FieldType, f.GetValue(from), map, depth, out var v)) f.SetValue(to, v);
		}

		static bool Copy(Type t, object v, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (typeof(Object).IsAssignableFrom(t)) { if (v != null && map.TryGetValue((Object)v, out var m)) r = m; return true; }
			if (t.IsValueType || t == typeof(string)) return true;
			if (depth > 10) return false;
			if (t.IsArray)
			{
				if (v == null) return true;
				var a = (Array)v; var e = t.GetElementType();
				var n = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) { if (!Copy(e, a.GetValue(i), map, depth + 1, out var x)) return false; n.SetValue(x, i); }
				r = n; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (v == null) return true;
				var e = t.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(t);
				foreach (var o in (IList)v) { if (!Copy(e, o, map, depth + 1, out var x)) return false; n.Add(x); }
				r = n; return true;
			}
			if (t.IsClass && !t.IsGenericType && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
			{
				if (v == null) return true;
				var vt = v.GetType();
				r = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				CopyFields(v, r, map, depth + 1);
				return true;
			}
			return false;
		}

		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type t)
		{
			var l = new List<Object>();
			foreach (var g in Engine.world)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) l.Add(g);
				foreach (var c in g.components) if (t.IsInstanceOfType(c)) l.Add(c);
			}
			var a = Array.CreateInstance(t, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
	}
}
