/*
 * Measures dungeon play time on Unity's unscaled clock, so time scaling does not slow it. Stop
 * folds each running span into a stored total, and ElapsedTime adds the span still open while
 * running. Start and Stop ignore repeated calls. Reset replaces the total and restarts the open
 * span but keeps the running state.
 */
using System;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// ダンジョンのプレイ時間。動いている間だけ（ポーズ中やダイアログ表示中を除いて）実時間を積み上げます。
	/// 中断データからは経過秒数で再開します。
	/// </summary>
	public class PlayTimer
	{
		/// <summary>
		/// Seconds from closed spans plus the starting value. It is a double so that many short
		/// spans add up without float rounding loss.
		/// </summary>
		private double _accumulatedSeconds;
		/// <summary>
		/// Time.unscaledTime at the last Start or Reset. It is only meaningful while _isRunning is
		/// true.
		/// </summary>
		private float _startedAt;
		private bool _isRunning;

		public PlayTimer()
			: this(0)
		{
		}

		public PlayTimer(int elapsedSeconds)
		{
			_accumulatedSeconds = elapsedSeconds;
		}

		public bool IsRunning { get { return _isRunning; } }

		/// <summary>これまでのプレイ時間</summary>
		public TimeSpan ElapsedTime
		{
			get
			{
				var seconds = _accumulatedSeconds;
				if (_isRunning)
				{
					// The open span is added on every read but never stored, so reading
					// ElapsedTime never changes the timer's state.
					seconds += Time.unscaledTime - _startedAt;
				}
				return TimeSpan.FromSeconds(seconds);
			}
		}

		/// <summary>プレイ時間の秒数（中断データ・結果に保存する値）</summary>
		public int ElapsedSeconds { get { return (int)ElapsedTime.TotalSeconds; } }

		public void Start()
		{
			if (_isRunning)
				return;
			_startedAt = Time.unscaledTime;
			_isRunning = true;
		}

		public void Stop()
		{
			if (!_isRunning)
				return;
			_accumulatedSeconds += Time.unscaledTime - _startedAt;
			_isRunning = false;
		}

		/// <summary>プレイ時間を指定の秒数にします（フロアの巻き戻しなど）。</summary>
		public void Reset(int elapsedSeconds)
		{
			_accumulatedSeconds = elapsedSeconds;
			// Restarting the open span keeps a running timer from adding the time before the reset
			// on top of the new value. For example, Reset(100) at unscaledTime 50 while running
			// reads 100 plus only what passes after 50.
			_startedAt = Time.unscaledTime;
		}
	}
}
