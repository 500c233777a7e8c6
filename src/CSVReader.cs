using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One row per key: "key,value,value,...". A key with no values keeps an empty list.
/// </summary>
public static class CSVReader {

	public static Dictionary<string, List<string>> ReadCSV(string text) {
		Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
		foreach (string line in text.Split('\n')) {
			List<string> cells = new List<string>(line.Trim().Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries));
			if (cells.Count > 0) {
				dict[cells[0]] = cells.GetRange(1, cells.Count - 1);
			}
		}
		return dict;
	}

	/// <summary>
	/// Writes Resources/Data/fileName.csv beside the build, where Resources.Load("Data/" + fileName) reads it.
	/// </summary>
	public static void Save(Dictionary<string, List<string>> dict, string fileName) {
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, List<string>> pair in dict) {
			lines.Add(pair.Key + "," + string.Join(",", pair.Value));
		}
		File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", fileName + ".csv"), lines);
	}
}
