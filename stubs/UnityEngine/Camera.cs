// Stand-in for the Unity engine: an orthographic Camera over a 1280x720 screen
namespace UnityEngine
{
	/// <summary>
	/// Always projects orthographically and ignores the orthographic flag, which in Unity switches
	/// to perspective.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			var l = new Vector3((p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect, (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * l, transform.forward);
		}
	}
}
