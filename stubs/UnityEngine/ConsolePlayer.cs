// Stand-in for the Unity engine: the console player, one typed command a line (see README)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace UnityStandIn
{
	public static class ConsolePlayer
	{
		public static void Run(TextReader input, TextWriter output)
		{
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
				if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
				{
					output.WriteLine("> " + line.Trim());
					try { Execute(line, output); }
					catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { output.WriteLine("bad command: " + line); }
				}
		}

		public static void Execute(string line, TextWriter output)
		{
			var w = line.Trim().Split(' ', 2);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			switch (w[0])
			{
				case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return;
				case "click": Send(arg, "OnClick", output); break;
				case "send":
					int i = arg.LastIndexOf(' ');
					if (i < 0) { output.WriteLine("usage: send NAME METHOD"); return; }
					Send(arg.Substring(0, i), arg.Substring(i + 1), output);
					break;
				case "press": Input.Press(true); break;
				case "release": Input.Press(false); break;
				case "key":
					if (!Enum.TryParse(arg, true, out KeyCode k)) { output.WriteLine("unknown key: " + arg); return; }
					Input.keysUp.Add(k);
					if (k == KeyCode.Return) Input.buttonsUp.Add("KEYBOARD SUBMIT");
					break;
				case "tap":
					var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Input.mousePosition = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0);
					Input.Press(true);
					Engine.Frame();
					Input.Press(false);
					break;
				case "type": if (!TouchScreenKeyboard.Type(arg)) output.WriteLine("no keyboard is open"); break;
				case "scene": Application.LoadLevel(arg); break;
				case "show": Show(output); break;
				default: output.WriteLine("unknown command: " + w[0]); return;
			}
			Engine.Frame();
		}

		static void Send(string name, string method, TextWriter output)
		{
			// "NAME#N" picks the N-th active object of that name (items a list made share one name).
			int n = name.LastIndexOf('#');
			var g = n < 0 ? GameObject.Find(name) : Engine.Live().Where(o => o.name == name.Substring(0, n)).Skip(int.Parse(name.Substring(n + 1)) - 1).FirstOrDefault();
			if (g == null) output.WriteLine("no active object: " + name);
			else if (!g.components.OfType<MonoBehaviour>().Any(m => Engine.Has(m, method))) output.WriteLine("nothing on " + name + " takes " + method);
			else g.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
		}

		static void Show(TextWriter output)
		{
			output.WriteLine("scene: " + Application.loadedLevelName);
			var live = Engine.Live().ToList();
			foreach (var g in live)
				foreach (var c in g.components.Where(c => c.GetType().Name == "UILabel"))
					output.WriteLine(Path(g.transform) + ": " + (c.GetType().GetField("text")?.GetValue(c) as string ?? "").Replace("\n", "\\n"));
			output.WriteLine("buttons: " + string.Join(", ", live.Where(g => g.components.Any(c => c.GetType().Name == "UIButton" && ((Behaviour)c).enabled)).Select(g => g.name)));
		}

		static string Path(Transform t) => t._parent == null ? t.name : Path(t._parent) + "/" + t.name;
	}
}
