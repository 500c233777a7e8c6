// Stand-in for the Unity engine: TouchScreenKeyboard; Type fills the open keyboard as if the player typed and confirmed
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard Current;

		public string text;
		public bool active = true;
		public bool done;

		public static TouchScreenKeyboard Open(string text) => Current = new TouchScreenKeyboard { text = text };

		public static bool Type(string text)
		{
			var k = Current;
			if (k == null || !k.active) return false;
			k.text = text;
			k.done = true;
			k.active = false;
			return true;
		}
	}
}
