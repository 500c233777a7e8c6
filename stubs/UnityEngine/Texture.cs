// Stand-in for the Unity engine: Texture and Texture2D (pixels are not kept; nothing is rendered)
namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}
}
