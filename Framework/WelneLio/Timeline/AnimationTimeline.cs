/*
 * Drives value animations on game time. StartAsync runs a coroutine that adds each frame's game
 * time to _elapsed, and Update turns that into an eased Progress which subclasses map onto their
 * From–To range. One cycle lasts Duration, doubled when AutoReverse plays it back, and
 * RepeatBehavior.Count multiplies the cycles. Pause freezes elapsed time while the frame calls go
 * on.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Timeline
{
	/// <summary>
	/// 時間 (<see cref="Duration"/>) に沿って 0 から 1 へ進む <see cref="Progress"/> を持つアニメーションです。
	/// <see cref="StartAsync"/> でプレイヤーループのゲーム時間に沿って進み、毎フレーム <see cref="Update"/> と onUpdate を呼びます。
	/// </summary>
	public abstract class AnimationTimeline
	{
		double _elapsed;
		bool _paused;

		public Duration Duration { get; set; }

		/// <summary>進んだ後に逆向きにも進むか。</summary>
		public bool AutoReverse { get; set; }

		public RepeatBehavior RepeatBehavior { get; set; } = RepeatBehavior.Once;

		public IEasingFunction EasingFunction { get; set; }

		/// <summary>進み具合 (0..1、イージング後)。</summary>
		protected float Progress { get; private set; }

		/// <summary>
		/// Length in milliseconds of one repeat: a Duration of 500 ms with AutoReverse gives 1000
		/// ms, forward then back.
		/// </summary>
		double Cycle => Duration.Milliseconds * (AutoReverse ? 2 : 1);

		/// <summary>
		/// Count may be fractional: with Cycle 1000 and Count 2.5, the animation ends once 2500 ms
		/// have elapsed.
		/// </summary>
		bool IsCompleted => _elapsed >= Cycle * RepeatBehavior.Count;

		/// <summary>経過時間から <see cref="Progress"/> を求めます。派生クラスはその後に値を更新します。</summary>
		public virtual void Update()
		{
			double t;
			// A zero or negative Duration, or a finished run, jumps to the final position: 1, or 0
			// when AutoReverse has brought it back.
			if (Duration.Milliseconds <= 0 || IsCompleted)
				t = AutoReverse ? 0 : 1;
			else
			{
				// Position within the current cycle in Duration units, mirrored past 1. Example:
				// Duration 1000 with AutoReverse at elapsed 1300 gives 1300 % 2000 / 1000 = 1.3,
				// then 2 − 1.3 = 0.7.
				t = _elapsed % Cycle / Duration.Milliseconds;
				if (t > 1)
					t = 2 - t;
			}
			// Without an EasingFunction, the linear t is used as it is.
			Progress = (float)(EasingFunction?.Ease(t) ?? t);
		}

		public void Pause() => _paused = true;

		public void Resume() => _paused = false;

		public Task StartAsync(Action onUpdate, CancellationToken ct) => TaskHelper.StartCoroutine(Run(onUpdate), ct);

		IEnumerator Run(Action onUpdate)
		{
			_elapsed = 0;
			while (true)
			{
				// Update and onUpdate run once before any time passes, so the first frame shows
				// the value at elapsed 0.
				Update();
				onUpdate();
				// The check comes after the callback, so the final value is delivered before the
				// coroutine ends.
				if (IsCompleted)
					yield break;
				yield return null;
				// Time is added after the yield, so the delta of the frame just waited for is
				// counted. While paused, Update still runs each frame with unchanged time.
				if (!_paused)
					_elapsed += Time.deltaTime * 1000;
			}
		}
	}

	/// <summary>アニメーションの長さです。</summary>
	public readonly struct Duration
	{
		public int Milliseconds { get; }

		public Duration(int milliseconds) => Milliseconds = milliseconds;
	}

	/// <summary>アニメーションを繰り返す回数です。</summary>
	public readonly struct RepeatBehavior
	{
		public double Count { get; }

		public RepeatBehavior(double count) => Count = count;

		public static RepeatBehavior Once => new RepeatBehavior(1);
	}

	public interface IEasingFunction
	{
		/// <summary>進み具合 t (0..1) をイージングした値。</summary>
		double Ease(double t);
	}

	public enum EasingMode { EaseIn }

	/// <summary>円弧のイージングです。</summary>
	public class CircleEase : IEasingFunction
	{
		public EasingMode Mode { get; set; }

		/// <summary>
		/// Eases in along a quarter circle: t = 0.5 gives 1 − √0.75 ≈ 0.134, and t = 1 gives 1.
		/// </summary>
		public double Ease(double t) => 1 - Math.Sqrt(1 - t * t);
	}

	public class DoubleAnimation : AnimationTimeline
	{
		public double From { get; set; }
		public double To { get; set; }
		public double Value { get; private set; }

		public override void Update()
		{
			base.Update();
			Value = From + (To - From) * Progress;
		}
	}

	public class IntegerAnimation : AnimationTimeline
	{
		public int From { get; set; }
		public int To { get; set; }
		public int Value { get; private set; }

		public override void Update()
		{
			base.Update();
			// Rounding lets the value land exactly on To at Progress 1. Math.Round sends halves to
			// even: From 0, To 5, Progress 0.5 gives 2.5, which becomes 2.
			Value = (int)Math.Round(From + (To - From) * Progress);
		}
	}
}
