// Stand-in for the Unity engine: Transform, the hierarchy with local placement and derived world placement
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Matrix4x4 localToWorldMatrix
		{
			get { var m = Matrix4x4.TRS(localPosition, localRotation, localScale); return _parent == null ? m : _parent.localToWorldMatrix * m; }
		}
		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
			set => localPosition = _parent == null ? value : _parent.localToWorldMatrix.inverse.MultiplyPoint3x4(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward => rotation * Vector3.forward;
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

		public Transform parent { get => _parent; set => SetParent(value); }
		/// <summary>
		/// Internal here, while Unity's Transform.root is public.
		/// </summary>
		internal Transform root => _parent == null ? this : _parent.root;
		void SetParent(Transform p)
		{
			if (p == _parent) return;
			Vector3 pos = position, s = lossyScale, ps = p == null ? Vector3.one : p.lossyScale;
			Quaternion rot = rotation;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			position = pos;
			rotation = rot;
			localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			Engine.RefreshTree(gameObject);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string path)
		{
			var t = this;
			foreach (var n in path.Split('/')) if ((t = t.children.Find(c => c.name == n)) == null) return null;
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
