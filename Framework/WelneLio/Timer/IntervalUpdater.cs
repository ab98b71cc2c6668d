/*
 * Runs a callback repeatedly on game time through a coroutine, and returns a handle whose Disposed
 * flag the loop checks before each tick. An exception from the callback is logged and ends the
 * loop for good.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WelneLio.Timer
{
	public enum ErrorHandlingMethod
	{
		/// <summary>例外が出たらタイマーを止めます (例外はログに出します)。</summary>
		StopTimer,
	}

	/// <summary>一定間隔 (ゲーム時間) で処理を実行します。Dispose で止まります。</summary>
	public static class IntervalUpdater
	{
		public static IDisposable Start(Action tick, TimeSpan interval, ErrorHandlingMethod onError, bool runImmediately)
		{
			var timer = new Timer();
			TaskHelper.StartCoroutine(Run(timer, tick, interval, runImmediately));
			return timer;
		}

		static IEnumerator Run(Timer timer, Action tick, TimeSpan interval, bool runImmediately)
		{
			// Unless runImmediately is set, the first tick also waits one interval.
			if (!runImmediately)
				yield return new WaitForSeconds((float)interval.TotalSeconds);
			// Dispose takes effect at the next wake-up: a wait already under way finishes, and
			// then no further tick runs.
			while (!timer.Disposed)
			{
				try
				{
					tick();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					yield break;
				}
				yield return new WaitForSeconds((float)interval.TotalSeconds);
			}
		}

		sealed class Timer : IDisposable
		{
			public bool Disposed { get; private set; }
			public void Dispose() => Disposed = true;
		}
	}
}
