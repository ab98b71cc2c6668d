/*
 * Runs IEnumerator coroutines on one hidden MonoBehaviour that survives scene loads and is created
 * on first use, and returns each as a Task. Run flattens nested enumerators with a stack and waits
 * on yielded Tasks by checking them each frame. Other yields, such as null and WaitForSeconds, go
 * to Unity. Before each step Run checks the token and the owner, and it resolves the
 * TaskCompletionSource on completion, exception or cancellation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio
{
	/// <summary>
	/// コルーチンを Task として実行します。コルーチンはプレイヤーループで進み、null (次フレーム)、WaitForSeconds、
	/// Task (完了まで待つ)、入れ子の IEnumerator を yield できます。例外は Task に伝わり、キャンセルされるか
	/// owner が破棄されると Task はキャンセルされます。
	/// </summary>
	public static class TaskHelper
	{
		static Runner _runner;

		sealed class Runner : MonoBehaviour
		{
			void Awake() => DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// If the runner has been destroyed, Unity's == null is true and a new one is created.
		/// </summary>
		static Runner Current => _runner != null ? _runner : (_runner = new GameObject(nameof(TaskHelper)).AddComponent<Runner>());

		public static Task StartCoroutine(IEnumerator routine, GameObject owner) => StartCoroutine(routine, default, owner);

		public static Task StartCoroutine(this IEnumerator routine, CancellationToken ct = default, GameObject owner = null)
		{
			var tcs = new TaskCompletionSource<object>();
			// The coroutine has no result, so the task completes with null.
			Current.StartCoroutine(Run(routine, ct, owner, tcs, () => null));
			return tcs.Task;
		}

		/// <summary>結果を setResult で返すコルーチンを実行します。</summary>
		public static Task<T> StartCoroutine<T>(Func<Action<T>, IEnumerator> routine, GameObject owner = null)
		{
			var tcs = new TaskCompletionSource<T>();
			var result = default(T);
			// result holds the last value passed to setResult, or default(T) if setResult is never
			// called.
			Current.StartCoroutine(Run(routine(x => result = x), default, owner, tcs, () => result));
			return tcs.Task;
		}

		public static Task Delay(float seconds, Component owner, CancellationToken ct = default) =>
			StartCoroutine(Wait(seconds), ct, owner != null ? owner.gameObject : null);

		/// <summary>
		/// Frames(0) ends on its first step, so DelayFrame(0) completes without waiting a frame.
		/// </summary>
		public static Task DelayFrame(int frames) => StartCoroutine(Frames(frames));

		/// <summary>フレームごとに待つので、Run が毎フレームキャンセルを見ます。</summary>
		static IEnumerator Wait(float seconds)
		{
			// Time.time is game time, so the wait stretches with timeScale and never ends while
			// timeScale is 0.
			for (var end = Time.time + seconds; Time.time < end;)
				yield return null;
		}

		static IEnumerator Frames(int frames)
		{
			for (var i = 0; i < frames; i++)
				yield return null;
		}

		static IEnumerator WaitTask(Task task)
		{
			// Ends when the task completes in any state; a fault in the awaited task is not passed
			// on.
			while (!task.IsCompleted)
				yield return null;
		}

		static IEnumerator Run<T>(IEnumerator routine, CancellationToken ct, GameObject owner, TaskCompletionSource<T> tcs, Func<T> result)
		{
			// ReferenceEquals tells "no owner" apart from a destroyed owner, because Unity's ==
			// null is true for both.
			var hasOwner = !ReferenceEquals(owner, null);
			var stack = new Stack<IEnumerator>();
			stack.Push(routine);
			while (stack.Count > 0)
			{
				// Checked before every step, so cancellation takes effect within a frame.
				if (ct.IsCancellationRequested || (hasOwner && owner == null))
				{
					tcs.TrySetCanceled();
					yield break;
				}
				object current;
				try
				{
					if (!stack.Peek().MoveNext())
					{
						stack.Pop();
						continue;
					}
					current = stack.Peek().Current;
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
					yield break;
				}
				// CustomYieldInstruction also implements IEnumerator, but it is handed to Unity
				// unchanged instead of being stepped here.
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
					stack.Push(nested);
				else if (current is Task task)
					stack.Push(WaitTask(task));
				else
					yield return current;
			}
			// Runs only after the outermost routine has finished.
			tcs.TrySetResult(result());
		}
	}
}
