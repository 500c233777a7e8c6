// Stand-in for the Unity engine: MonoBehaviour, coroutines (Coroutine, WaitForSeconds, WaitForEndOfFrame) and Invoke
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool done, endOfFrame;
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal void Step()
		{
			while (!done)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { Engine.Log(e); more = false; }
				if (done) return;
				if (!more) { Finish(true); return; }
				object y = routine.Current;
				if (y is IEnumerator ie) y = owner.StartCoroutine(ie);
				waitFor = y as Coroutine;
				if (waitFor != null && waitFor.done) continue;
				endOfFrame = y is WaitForEndOfFrame;
				frame = Engine.frame + 1;
				until = y is WaitForSeconds w ? Engine.Time + w.seconds - 1e-6 : 0;
				return;
			}
		}

		internal void Finish(bool resumeWaiters)
		{
			done = true;
			all.Remove(this);
			if (resumeWaiters) foreach (var c in all.ToArray()) if (c.waitFor == this && !c.done) { c.waitFor = null; c.Step(); }
		}

		internal bool Ready(bool eof) => !done && (eof ? endOfFrame : !endOfFrame && waitFor == null && Engine.frame >= frame && Engine.Time >= until);

		internal static void Resume(bool eof)
		{
			foreach (var c in all.ToArray()) if (c.Ready(eof)) c.Step();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public double at; public int frame; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var e = Engine.Invoke(this, methodName, value, out bool found) as IEnumerator;
			if (e != null) return Start(e, methodName);
			if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		Coroutine Start(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, name = methodName, routine = routine };
			Coroutine.all.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Coroutine.all.ToArray()) if (c.owner == (object)this && c.name == methodName) c.Finish(false);
		}
		public void StopAllCoroutines()
		{
			foreach (var c in Coroutine.all.ToArray()) if (c.owner == (object)this) c.Finish(false);
		}

		public void Invoke(string methodName, float time) =>
			invokes.Add(new Invocation { owner = this, method = methodName, at = Engine.Time + time - 1e-6, frame = Engine.frame + 1 });

		internal static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.owner.destroyed) invokes.Remove(i);
				else if (Engine.frame >= i.frame && Engine.Time >= i.at) { invokes.Remove(i); Engine.Call(i.owner, i.method); }
			}
		}
	}
}
