// Stand-in for the game engine (Unity): coroutines and what they can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		double until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner; root = routine; this.methodName = methodName;
			stack.Push(routine);
		}

		// Runs the routine up to its next yield unless what it waits for is still pending.
		internal void Step()
		{
			while (!done)
			{
				if (waitingFor is WaitForSeconds && Time.now < until - 1e-5) return;
				if (waitingFor is Coroutine c && !c.done) return;
				if (waitingFor is AsyncOperation op && !op.isDone) return;
				waitingFor = null;
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					done = stack.Count == 0;
					continue;
				}
				if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
				waitingFor = top.Current;
				resumeFrame = World.frame + 1;
				if (waitingFor is WaitForSeconds w) until = Time.now + w.seconds;
				return;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
