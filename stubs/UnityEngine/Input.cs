// Stand-in for the Unity engine: Input (mouse button 0, keys and buttons set by the console player; no touches or joysticks)
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Backspace = 8, Return = 13, Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public struct Touch { }

	public static class Input
	{
		internal static bool held, down, up;
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static readonly HashSet<string> buttonsUp = new HashSet<string>();
		public static Vector3 mousePosition;
		public static Touch[] touches => new Touch[0];

		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		/// <summary>
		/// GetButton and GetAxis give a fixed false and 0, whereas Unity reads the configured input
		/// buttons and axes.
		/// </summary>
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);
		public static float GetAxis(string axisName) => 0f;
		public static string[] GetJoystickNames() => new string[0];

		internal static void Press(bool on) { held = on; down |= on; up |= !on; }
		internal static void EndFrame() { down = up = false; keysUp.Clear(); buttonsUp.Clear(); }
		internal static void Clear() { EndFrame(); held = false; mousePosition = Vector3.zero; }
	}
}
