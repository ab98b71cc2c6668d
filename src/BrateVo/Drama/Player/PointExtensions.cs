/*
 * Shakes a Point in place along a decaying spiral, then restores the saved coordinates whether the
 * loop completes, is cancelled or throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal static class PointExtensions
	{
		/// <summary>
		/// 位置を duration ミリ秒のあいだ、frameMilliseconds ごとに distance の幅で揺らし、元の位置に戻します。
		/// 揺れは向きを変えながら次第に小さくなります。
		/// </summary>
		public static async Task ShakeAsync(this Point point, double distance, int duration, int frameMilliseconds, CancellationToken ct)
		{
			var x = point.X;
			var y = point.Y;
			try
			{
				// Both divisions are guarded: duration 500 with 16 ms frames gives 31 frames, and
				// a duration shorter than one frame still gives 1.
				var frames = Math.Max(1, duration / Math.Max(1, frameMilliseconds));
				for (var i = 0; i < frames; i++)
				{
					ct.ThrowIfCancellationRequested();
					// Amplitude falls linearly; with 4 frames it is 1, 0.75, 0.5 and then 0.25
					// times the distance.
					var amplitude = distance * (frames - i) / frames;
					var angle = i * 2.4;
					point.X = x + amplitude * Math.Cos(angle);
					point.Y = y + amplitude * Math.Sin(angle);
					await Task.Delay(frameMilliseconds, ct);
				}
			}
			finally
			{
				point.X = x;
				point.Y = y;
			}
		}
	}
}
