// Stand-in for the Unity engine (UnityEngine): coroutines and what they can wait on.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Resumes the coroutine once this much game time has passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>Keeps the coroutine waiting while <see cref="keepWaiting"/> is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset()
		{
		}
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner) => this.owner = owner;
	}

	/// <summary>
	/// Runs coroutines: a yielded null resumes next frame, <see cref="WaitForSeconds"/> after that much game time,
	/// a nested <see cref="IEnumerator"/> runs to its end first, a <see cref="Coroutine"/> or a <see cref="Task"/> is waited
	/// for. An exception ends the coroutine and is logged as <see cref="LogType.Exception"/>.
	/// </summary>
	static class Coroutines
	{
		static readonly List<Coroutine> _running = new List<Coroutine>();

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine(owner);
			co.stack.Push(routine);
			_running.Add(co);
			Step(co);
			return co;
		}

		public static void Stop(Coroutine co)
		{
			if (co == null)
				return;
			co.done = true;
			_running.Remove(co);
		}

		public static void StopAll(MonoBehaviour owner)
		{
			foreach (var co in _running.Where(x => ReferenceEquals(x.owner, owner)).ToArray())
				Stop(co);
		}

		public static void Clear() => _running.Clear();

		/// <summary>Resumes every coroutine whose wait is over (once per frame).</summary>
		public static void Resume()
		{
			foreach (var co in _running.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner is null || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
					Stop(co);
				else if (Ready(co))
					Step(co);
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitingFor)
			{
				case WaitForSeconds _:
					return Time.time >= co.resumeTime;
				case Coroutine other:
					return other.done;
				case Task task:
					return task.IsCompleted;
				case CustomYieldInstruction custom:
					return !custom.keepWaiting;
				default:
					return true;
			}
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Stop(co);
					Debug.LogException(e);
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						Stop(co);
					continue;
				}
				var current = top.Current;
				co.waitingFor = current;
				switch (current)
				{
					case WaitForSeconds wait:
						co.resumeTime = Time.time + wait.seconds;
						return;
					case Coroutine other when !other.done:
						return;
					case Task task when !task.IsCompleted:
						return;
					case CustomYieldInstruction custom when custom.keepWaiting:
						return;
					case CustomYieldInstruction _:
					case Coroutine _:
					case Task _:
						continue;
					case IEnumerator nested:
						co.stack.Push(nested);
						continue;
					default:
						return;
				}
			}
		}
	}
}
