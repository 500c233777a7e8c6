// Stand-in for the Unity engine: AudioClip and AudioSource (playing prints one line)
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play() { if (clip != null) Console.Error.WriteLine("sound: " + clip.name); }
		public void PlayOneShot(AudioClip c) { if (c != null) Console.Error.WriteLine("sound: " + c.name); }
	}
}
