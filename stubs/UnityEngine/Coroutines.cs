// Stand-in for Unity's coroutines: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine and their stepping.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static List<Coroutine> all = new List<Coroutine>();
		internal IEnumerator e;
		internal MonoBehaviour mb;
		internal string method;
		internal bool done, eof, waiting;
		internal double until;
		internal int frame;
		Coroutine waiter;

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator e)
		{
			Coroutine c = new Coroutine { e = e, mb = mb };
			// An inactive or asset object gets an already finished coroutine with no message;
			// Unity logs an error and starts nothing.
			if (!mb.go.activeInHierarchy || mb.go.asset) { c.done = true; return c; }
			all.Add(c);
			c.Step();
			return c;
		}
		internal static void Stop(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in all.FindAll(which)) c.done = true;
			all.RemoveAll(which);
		}
		// Resumes what waits for the next frame or for its seconds (after Update), or for the frame's end.
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in all.ToArray())
				if (!c.done && !c.waiting && c.eof == endOfFrame && (endOfFrame || (c.frame < Time.frameCount && c.until <= Engine.time + 1e-6)))
					c.Step();
		}

		void Step()
		{
			object y;
			try
			{
				if (mb.destroyed || !e.MoveNext()) { Finish(); return; }
				y = e.Current;
			}
			catch (Exception ex) { Debug.LogException(ex); Finish(); return; }
			if (done) return;
			frame = Time.frameCount;
			eof = y is WaitForEndOfFrame;
			until = y is WaitForSeconds ? Engine.time + ((WaitForSeconds)y).s : 0;
			if (y is IEnumerator) y = Start(mb, (IEnumerator)y);
			Coroutine c = y as Coroutine;
			waiting = c != null && !c.done;
			if (waiting) c.waiter = this;
		}
		void Finish()
		{
			done = true;
			all.Remove(this);
			if (waiter != null && !waiter.done) { waiter.waiting = false; waiter.Step(); }
		}
	}
}
