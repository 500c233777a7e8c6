// Stand-in for the Unity engine: Rect
namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}
}
