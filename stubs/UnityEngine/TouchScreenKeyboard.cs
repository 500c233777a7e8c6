// Stand-in for the Unity engine: TouchScreenKeyboard; Type fills the open keyboard as if the player typed and confirmed
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard Current;

		public string text;
		public bool active = true;

		public static TouchScreenKeyboard Open(string text) => Current = new TouchScreenKeyboard { text = text };

		internal static bool Type(string text)
		{
			var k = Current;
			if (k == null || !k.active) return false;
			k.text = text;
			k.active = false;
			return true;
		}
	}
}
