// Stand-in for the Unity engine: Renderer, MeshRenderer, LineRenderer, Material, MeshFilter, Mesh and CombineInstance
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default;
		public void SetColor(string property, Color c) { colors[property] = c; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.owner != this)
				{
					var m = sharedMaterial == null ? new Material { name = "Default-Material" } : new Material(sharedMaterial);
					m.name += " (Instance)";
					m.owner = this;
					sharedMaterial = m;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// Both calls are ignored, so no line positions are kept, unlike in Unity.
		/// </summary>
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];

		public void CombineMeshes(CombineInstance[] combine)
		{
			var v = new List<Vector3>();
			var t = new List<int>();
			foreach (var c in combine)
			{
				if (c.mesh == null) continue;
				foreach (int i in c.mesh.triangles) t.Add(v.Count + i);
				foreach (var p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint3x4(p));
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Returns the shared mesh itself, so edits reach every filter using it, whereas Unity
		/// copies it on first access.
		/// </summary>
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}
}
