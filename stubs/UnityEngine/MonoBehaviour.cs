// Stand-in for the Unity engine: MonoBehaviour with its coroutines and Invoke, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Runs the routine to its first yield at once; it ends when the object is deactivated or destroyed.
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			bool takesArg;
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value != null ? 1 : 0, out takesArg);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, (IEnumerator)m.Invoke(this, takesArg ? new[] { value } : null), null);
		}
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
		public void StopAllCoroutines() { Stop(c => true); }
		void Stop(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in EngineLoop.coroutines.ToArray()) if (c.owner == this && c.nestedIn == null && which(c)) c.Stop();
		}

		// Calls the method after time seconds of scaled time.
		public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = EngineLoop.time + time }); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine nestedIn, child;
		internal bool done, endOfFrame;
		internal int frame;
		internal double resumeAt;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine nestedIn)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, nestedIn = nestedIn };
			EngineLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		internal bool Ready(bool atEndOfFrame)
		{
			if (done || child != null || endOfFrame != atEndOfFrame) return false;
			return atEndOfFrame || (Time.frameCount > frame && EngineLoop.time >= resumeAt - 1e-5);
		}

		// Runs to the next yield and decides when to resume.
		internal void Step()
		{
			while (!done) {
				bool more;
				try { more = routine.MoveNext(); } catch (Exception e) { Debug.LogException(e); more = false; }
				if (done) return;
				if (!more) { Finish(); return; }
				object y = routine.Current;
				frame = Time.frameCount;
				endOfFrame = false;
				resumeAt = 0;
				if (y is IEnumerator) y = Start(owner, (IEnumerator)y, this);
				if (y is Coroutine) {
					Coroutine c = (Coroutine)y;
					if (c.done) continue;
					child = c;
					c.waiters.Add(this);
					return;
				}
				if (y is WaitForSeconds) resumeAt = EngineLoop.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) endOfFrame = true;
				return;
			}
		}

		void Finish()
		{
			done = true;
			EngineLoop.coroutines.Remove(this);
			foreach (Coroutine w in waiters.ToArray()) if (w.child == this) { w.child = null; w.Step(); }
		}

		internal void Stop()
		{
			if (done) return;
			done = true;
			EngineLoop.coroutines.Remove(this);
			foreach (Coroutine c in EngineLoop.coroutines.ToArray()) if (c.nestedIn == this) c.Stop();
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
