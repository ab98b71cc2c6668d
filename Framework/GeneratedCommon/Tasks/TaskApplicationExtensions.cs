/*
 * Continuation helpers built on await. OnSuccess variants run the next step only after success and
 * otherwise rethrow the failure or cancellation. Then variants wait for any outcome through Settle
 * and pass the finished task on. FireAndForget logs faults through Unity. The file also links
 * cancellation sources and runs work on a given SynchronizationContext, inline when already on it.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	/// <summary>Task の後続処理です。継続は呼び出し元の SynchronizationContext (メインスレッド) で実行されます。</summary>
	public static class TaskApplicationExtensions
	{
		/// <summary>待たずに走らせ、失敗したらその例外をログに出します (エラー処理はログを受けて動きます)。</summary>
		public static void FireAndForget(this Task task)
		{
			// With exactly one inner exception that exception is logged, otherwise the whole
			// AggregateException. A cancelled task logs nothing. The continuation runs on the
			// current context if one exists, else on the thread pool.
			task.ContinueWith(x => UnityEngine.Debug.LogException(x.Exception.InnerExceptions.Count == 1 ? x.Exception.InnerException : x.Exception),
				CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted,
				SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default);
		}

		/// <summary>成功したときだけ action を実行します。失敗やキャンセルはそのまま伝わります。</summary>
		public static async Task OnSuccess(this Task task, Action action)
		{
			await task;
			action();
		}

		public static async Task<TResult> OnSuccess<TResult>(this Task task, Func<TResult> func)
		{
			await task;
			return func();
		}

		public static async Task OnSuccess<T>(this Task<T> task, Action<T> action) => action(await task);

		public static async Task<TResult> OnSuccess<T, TResult>(this Task<T> task, Func<T, TResult> func) => func(await task);

		public static async Task OnSuccessWithTask(this Task task, Func<Task> func)
		{
			await task;
			await func();
		}

		public static async Task<TResult> OnSuccessWithTask<TResult>(this Task task, Func<Task<TResult>> func)
		{
			await task;
			return await func();
		}

		public static async Task OnSuccessWithTask<T>(this Task<T> task, Func<T, Task> func) => await func(await task);

		public static async Task<TResult> OnSuccessWithTask<T, TResult>(this Task<T> task, Func<T, Task<TResult>> func) => await func(await task);

		/// <summary>結果によらず、終わったら action を実行します。</summary>
		public static async Task Then(this Task task, Action<Task> action)
		{
			// Settle swallows the outcome so the action always runs. The action gets the original
			// task and reads its status, result or exception from it.
			await Settle(task);
			action(task);
		}

		public static async Task<TResult> Then<TResult>(this Task task, Func<Task, TResult> func)
		{
			await Settle(task);
			return func(task);
		}

		public static async Task Then<T>(this Task<T> task, Action<Task<T>> action)
		{
			await Settle(task);
			action(task);
		}

		public static async Task<TResult> Then<T, TResult>(this Task<T> task, Func<Task<T>, TResult> func)
		{
			await Settle(task);
			return func(task);
		}

		static async Task Settle(Task task)
		{
			// Only the waiting matters here. The exception stays on the task for the caller to
			// read.
			try
			{
				await task;
			}
			catch
			{
				// 結果は task が持っています
			}
		}

		/// <summary>失敗した Task ならその例外を投げ直します。</summary>
		public static void ThrowIfException(this Task task)
		{
			// A single inner exception is rethrown unwrapped, with its original stack trace kept.
			// A cancelled task is not faulted and throws nothing.
			if (task.IsFaulted)
				ExceptionDispatchInfo.Capture(task.Exception.InnerExceptions.Count == 1 ? task.Exception.InnerException : task.Exception).Throw();
		}

		/// <summary>元がキャンセルされるとキャンセルされ、自分のキャンセルは元に伝わらない CancellationTokenSource。</summary>
		public static CancellationTokenSource ToCancellationTokenSourceOneWay(this CancellationToken ct) => CancellationTokenSource.CreateLinkedTokenSource(ct);

		/// <summary>どちらかがキャンセルされるとキャンセルされる CancellationTokenSource。</summary>
		public static CancellationTokenSource Merge(this CancellationToken ct, CancellationToken other) => CancellationTokenSource.CreateLinkedTokenSource(ct, other);

		/// <summary>その SynchronizationContext 上なら今、そうでなければ Post して実行します。</summary>
		public static void PostIfNotCurrent(this SynchronizationContext context, Action action)
		{
			// When already on the context the action runs synchronously, finishing before this
			// returns. Otherwise it is queued and this returns at once.
			if (SynchronizationContext.Current == context)
				action();
			else
				context.Post(_ => action(), null);
		}

		public static Task PostIfNotCurrentAsync(this SynchronizationContext context, Func<object, Task> func, object state)
		{
			if (SynchronizationContext.Current == context)
				return func(state);
			// Post returns nothing to await, so this source relays the posted work's completion or
			// exception.
			var tcs = new TaskCompletionSource<object>();
			context.Post(async x =>
			{
				try
				{
					await func(x);
					tcs.TrySetResult(null);
				}
				catch (Exception e)
				{
					tcs.TrySetException(e);
				}
			}, state);
			return tcs.Task;
		}
	}
}
