// Stand-in for the Unity engine: Matrix4x4 (column vectors: a point is M * p; System.Numerics holds the numbers, M11 = m00)
using N = System.Numerics.Matrix4x4;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		N m;
		Matrix4x4(N m) { this.m = m; }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 c0 = q * new Vector3(s.x, 0, 0), c1 = q * new Vector3(0, s.y, 0), c2 = q * new Vector3(0, 0, s.z);
			return new Matrix4x4(new N(c0.x, c1.x, c2.x, pos.x, c0.y, c1.y, c2.y, pos.y, c0.z, c1.z, c2.z, pos.z, 0, 0, 0, 1));
		}

		public Matrix4x4 inverse { get { N.Invert(m, out N r); return new Matrix4x4(r); } }

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(a.m * b.m);

		public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
			m.M11 * p.x + m.M12 * p.y + m.M13 * p.z + m.M14,
			m.M21 * p.x + m.M22 * p.y + m.M23 * p.z + m.M24,
			m.M31 * p.x + m.M32 * p.y + m.M33 * p.z + m.M34);
	}
}
