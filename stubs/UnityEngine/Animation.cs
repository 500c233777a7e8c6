// Stand-in for the Unity engine: Animation and Animator playing clips for their length and sending their events as messages
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) => events.Add(evt);
	}

	public abstract class ClipPlayer : Behaviour
	{
		internal AnimationClip playing;
		float t;
		internal void Play(AnimationClip c) { playing = c; t = -1f; }
		internal override void Enabled(bool v) { playing = null; if (v) Play(Default); }
		internal abstract AnimationClip Default { get; }
		internal void Tick()
		{
			var c = playing;
			if (c == null) return;
			float from = t;
			t = from < 0 ? 0 : t + Time.deltaTime;
			foreach (var e in c.events.ToArray())
				if (e.time > from && e.time <= t) gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
			if (t >= c.length && playing == c) playing = null;
		}
	}

	public class Animation : ClipPlayer
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public bool isPlaying => playing != null;
		public void Play() => Play(clip);
		internal override AnimationClip Default => playAutomatically ? clip : null;
	}

	public class Animator : ClipPlayer
	{
		/// <summary>
		/// These clips stand in for the states of Unity's animator controller. The first clip plays
		/// on enable, and Play picks a clip by its name.
		/// </summary>
		public List<AnimationClip> clips = new List<AnimationClip>();
		public void Play(string stateName) => Play(clips.Find(c => c.name == stateName));
		internal override AnimationClip Default => clips.Count > 0 ? clips[0] : null;
	}
}
