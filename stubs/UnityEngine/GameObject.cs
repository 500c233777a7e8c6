// Stand-in for the Unity engine: GameObject (components, activation, messages, Find by name or path)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[ThreadStatic] internal static GameObject constructing;
		internal readonly List<Component> components = new List<Component>();
		internal bool _active = true, keep, asset;
		public readonly Transform transform;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.buildingPrefab;
			(asset ? Engine.assets : Engine.world).Add(this);
			transform = (Transform)Create(typeof(Transform));
		}

		internal Component Create(Type t)
		{
			var prev = constructing;
			constructing = this;
			try
			{
				var c = (Component)Activator.CreateInstance(t, true);
				components.Add(c);
				return c;
			}
			finally { constructing = prev; }
		}

		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool v)
		{
			if (_active == v) return;
			_active = v;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = Create(t);
			Engine.Refresh(c);
			return c;
		}

		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Engine.Live(Engine.Tree(this)).SelectMany(g => g.components).OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) any |= Engine.Call(m, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public static GameObject Find(string name)
		{
			var parts = name.Split('/');
			foreach (var g in Engine.Live())
			{
				var t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t._parent; i--; }
				if (i < 0 || i == 0 && parts[0] == "" && t == null) return g;
			}
			return null;
		}
	}
}
