// Stand-in for the Unity engine: AudioClip and AudioSource (playing prints one line)
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public void Play() => PlayOneShot(clip);
		public void PlayOneShot(AudioClip c) { if (c != null) Console.Error.WriteLine("sound: " + c.name); }
	}
}
