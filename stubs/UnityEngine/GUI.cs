// Stand-in for the Unity engine: immediate-mode GUI (nothing is drawn)
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0 }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
