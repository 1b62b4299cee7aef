// Stand-in of the Unity engine: coroutines and what they can wait for. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
		public WaitForEndOfFrame()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		internal AsyncOperation()
		{
		}
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitFor;
		internal int waitFrame;
		internal float waitUntil;
		internal bool endOfFrame;

		internal Coroutine()
		{
		}
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		// The first step runs at once, up to the first yield, as in Unity.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			// Only activeSelf is checked here; Unity also refuses to start a coroutine when a
			// parent object is inactive.
			if (owner.destroyed || !owner.gameObject.activeSelf || owner.gameObject.isPrefab)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.methodName = methodName;
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == owner && c.methodName == methodName)
					Finish(c);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running.ToArray())
				if (ReferenceEquals(c.owner, owner))
					Finish(c);
		}

		internal static void Clear()
		{
			running.Clear();
		}

		// Resumes the coroutines whose wait is over: the frame phase after Update, or the end of the frame.
		internal static void Step(bool endOfFramePhase)
		{
			foreach (Coroutine c in running.ToArray())
			{
				// A destroyed or deactivated owner's coroutines were stopped then (Scene).
				if (c.done || !Ready(c, endOfFramePhase))
					continue;
				c.waitFor = null;
				c.endOfFrame = false;
				Advance(c);
			}
		}

		static bool Ready(Coroutine c, bool endOfFramePhase)
		{
			if (c.endOfFrame)
				return endOfFramePhase;
			if (endOfFramePhase)
				return false;
			object w = c.waitFor;
			if (w is WaitForSeconds)
				return Time.frameCount > c.waitFrame && Time.time + 1e-4f >= c.waitUntil;
			WWW www = w as WWW;
			if (www != null)
				return www.isDone;
			AsyncOperation op = w as AsyncOperation;
			if (op != null)
				return op.isDone;
			Coroutine other = w as Coroutine;
			if (other != null)
				return other.done;
			return Time.frameCount > c.waitFrame;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
						Finish(c);
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitFor = y;
				c.waitFrame = Time.frameCount;
				WaitForSeconds seconds = y as WaitForSeconds;
				if (seconds != null)
					c.waitUntil = Time.time + seconds.seconds;
				c.endOfFrame = y is WaitForEndOfFrame;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}
	}
}
