/*
 * Interpolates the horizontal and vertical scale factors independently from From to To by
 * Progress, writing both into the single Value instance on each update.
 */
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal class ScaleAnimation : AnimationTimeline
	{
		public Scale From { get; set; } = new Scale();
		public Scale To { get; set; } = new Scale();
		public Scale Value { get; } = new Scale();

		public override void Update()
		{
			base.Update();
			Value.ScaleX = From.ScaleX + ((To.ScaleX - From.ScaleX) * Progress);
			Value.ScaleY = From.ScaleY + ((To.ScaleY - From.ScaleY) * Progress);
		}
	}
}
