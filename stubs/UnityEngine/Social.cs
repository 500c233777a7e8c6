// Stand-in for the Unity engine: Social with a local user whose sign-in succeeds; scores and achievement progress are kept
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.Error.WriteLine("social: signed in as Player");
				callback?.Invoke(true);
			}
		}

		public static ILocalUser localUser { get; private set; } = new LocalUser();
		static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();
		static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();

		internal static void Reset() { localUser = new LocalUser(); Scores.Clear(); Progress.Clear(); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!Scores.TryGetValue(board, out var list)) Scores[board] = list = new List<long>();
			list.Add(score);
			Console.Error.WriteLine("social: score " + score + " reported to " + board);
			callback?.Invoke(true);
		}

		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Progress[id] = progress;
			Console.Error.WriteLine("social: achievement " + id + " at " + progress + "%");
			callback?.Invoke(true);
		}

		/// <summary>
		/// Writes each board's stored scores, highest first, to the error stream instead of opening
		/// a platform leaderboard view as Unity does.
		/// </summary>
		public static void ShowLeaderboardUI()
		{
			Console.Error.WriteLine("social: leaderboards" + (Scores.Count == 0 ? " (none)" : ""));
			foreach (var b in Scores)
				Console.Error.WriteLine("  " + b.Key + ": " + string.Join(", ", b.Value.OrderByDescending(v => v)));
		}

		public static void ShowAchievementsUI()
		{
			Console.Error.WriteLine("social: achievements" + (Progress.Count == 0 ? " (none)" : ""));
			foreach (var a in Progress)
				Console.Error.WriteLine("  " + a.Key + ": " + a.Value + "%");
		}
	}
}
