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
			var g = Go(o);
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		static GameObject Go(Object o) => o as GameObject ?? (o as Component)?.gameObject;

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original)
		{
			var src = Go(original);
			// A plain object is copied with MemberwiseClone, so the copy keeps the name and id and
			// shares reference fields with the original, whereas Unity makes an independent copy
			// whose name ends in (Clone).
			if (src == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, null, map);
			foreach (var p in map) if (p.Key is Component) CopyFields(p.Key, p.Value, map);
			copy.name = src.name + "(Clone)";
			Engine.RefreshTree(copy);
			return map[original];
		}

		// Components' public fields (a Transform's placement too) are copied after the whole tree exists.
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { layer = src.layer, _active = src._active };
			Transform s = src.transform, t = g.transform;
			map[src] = g;
			map[s] = t;
			if (parent != null) { t._parent = parent; parent.children.Add(t); }
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = g.Create(c.GetType());
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				map[c] = n;
			}
			foreach (var ch in s.children) CopyTree(ch.gameObject, t, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			// Only public fields are copied, whereas Unity also copies private fields marked
			// SerializeField.
			foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly && Copy(f.FieldType, f.GetValue(from), map, depth, out var v)) f.SetValue(to, v);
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
			// Only components are searched, so asking for GameObject finds nothing, while Unity
			// returns the active game objects.
			var l = Engine.Live().SelectMany(g => g.components).Where(t.IsInstanceOfType).ToArray();
			var a = Array.CreateInstance(t, l.Length);
			Array.Copy(l, a, l.Length);
			return (Object[])a;
		}
	}
}
