// Stand-in for the Unity engine: Component and Behaviour
using UnityStandIn;

namespace UnityEngine
{
	public class Component : Object
	{
		public readonly GameObject gameObject = GameObject.constructing;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true, awoken, on, started;
		public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Engine.Refresh(this); } }
		internal virtual void Enabled(bool v) { }
	}
}
