// Stand-in for the Unity engine: Resources (files beside the build under Resources/, and prefabs Host registered) and TextAsset
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

		// Read anew on each call, so a file the game writes (the level builder's save) is found at once.
		static Dictionary<string, string> Files()
		{
			var root = Path.Combine(AppContext.BaseDirectory, "Resources");
			var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (Directory.Exists(root))
				foreach (var f in Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					var key = Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/');
					var ext = Path.GetExtension(f).ToLowerInvariant();
					if (key.StartsWith("Sound/", StringComparison.OrdinalIgnoreCase) || ext == ".json" || ext == ".csv" || ext == ".txt") files[key] = f;
				}
			return files;
		}

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out var g)) return g;
			if (!Files().TryGetValue(path, out var f)) return null;
			var name = Path.GetFileNameWithoutExtension(f);
			return path.StartsWith("Sound/", StringComparison.OrdinalIgnoreCase) ? new AudioClip(name) : new TextAsset { name = name, text = File.ReadAllText(f) };
		}

		public static Object[] LoadAll(string path) => LoadAll<Object>(path);
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = path.TrimEnd('/') + "/";
			return Files().Keys.Concat(prefabs.Keys).Where(k => k.StartsWith(dir, StringComparison.OrdinalIgnoreCase))
				.Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(k => k, StringComparer.Ordinal).Select(Load).OfType<T>().ToArray();
		}
	}
}
