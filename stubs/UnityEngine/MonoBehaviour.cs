// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the game's scripts; the engine calls their messages (Awake, Start, Update ...) by name.</summary>
	public abstract class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, live;
		[NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

		/// <summary>Starts a coroutine: its first step runs now, the rest as the frames go.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (go == null || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			routines.Add(c);
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}

		internal void StopAllCoroutines()
		{
			foreach (var c in routines) c.done = true;
			routines.Clear();
		}

		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>Base of what a coroutine may yield.</summary>
	public class YieldInstruction { }

	/// <summary>Resumes the coroutine once that many seconds of game time have passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Resumes the coroutine at the end of the frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal long frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool EndOfFrame => wait is WaitForEndOfFrame;

		/// <summary>Whether the coroutine may run on in this phase of the frame.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (EndOfFrame != endOfFrame || (!endOfFrame && frame == Engine.frame)) return false;
			switch (wait)
			{
				case WaitForSeconds _: return Engine.time >= until;
				case AsyncOperation op: return op.isDone;
				case Coroutine c: return c.done;
				default: return true;
			}
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Advance()
		{
			frame = Engine.frame;
			wait = null;
			while (stack.Count > 0)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.LogException(e); break; }
				if (!more) { stack.Pop(); continue; }
				switch (top.Current)
				{
					case IEnumerator nested: stack.Push(nested); continue;
					case WaitForSeconds w: until = Engine.time + w.seconds; wait = w; return;
					case Coroutine c when !c.done: wait = c; return;
					case Coroutine _: continue;
					case object o: wait = o; return;
					default: return;
				}
			}
			done = true;
			owner.routines.Remove(this);
		}
	}
}
