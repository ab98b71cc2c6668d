/*
 * Interpolates each ARGB channel linearly from From to To by the timeline's Progress, writing into
 * one reused Value color.
 */
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal class ColorAnimation : AnimationTimeline
	{
		public Color From { get; set; } = new Color();
		public Color To { get; set; } = new Color();
		public Color Value { get; } = new Color();

		public override void Update()
		{
			base.Update();
			// The byte cast truncates: From.A 10, To.A 15 and Progress 0.5 give 12.5, stored as
			// 12.
			Value.A = (byte)(From.A + ((To.A - From.A) * Progress));
			Value.R = (byte)(From.R + ((To.R - From.R) * Progress));
			Value.G = (byte)(From.G + ((To.G - From.G) * Progress));
			Value.B = (byte)(From.B + ((To.B - From.B) * Progress));
		}
	}
}
