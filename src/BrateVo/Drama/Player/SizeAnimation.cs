/*
 * Interpolates width and height linearly by Progress; with From width 100, To width 300 and
 * Progress 0.25, Value.Width becomes 150.
 */
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal class SizeAnimation : AnimationTimeline
	{
		public Size From { get; set; } = new Size();
		public Size To { get; set; } = new Size();
		public Size Value { get; } = new Size();

		public override void Update()
		{
			base.Update();
			Value.Width = From.Width + ((To.Width - From.Width) * Progress);
			Value.Height = From.Height + ((To.Height - From.Height) * Progress);
		}
	}
}
