/*
 * Moves a point linearly from From to To by Progress, mutating one Value instance on each update
 * rather than creating new points.
 */
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal class PointAnimation : AnimationTimeline
	{
		public Point From { get; set; } = new Point();
		public Point To { get; set; } = new Point();
		public Point Value { get; } = new Point();

		public override void Update()
		{
			base.Update();
			Value.X = From.X + ((To.X - From.X) * Progress);
			Value.Y = From.Y + ((To.Y - From.Y) * Progress);
		}
	}
}
