/*
 * Blends two rotation quaternions with Quaternion.Lerp by Progress; From and To start null, so
 * both must be set before Update runs.
 */
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal class RotationAnimation : AnimationTimeline
	{
		public RotationQuaternion From { get; set; }
		public RotationQuaternion To { get; set; }
		public RotationQuaternion Value { get; } = new RotationQuaternion();

		public override void Update()
		{
			base.Update();
			Value.Value = Quaternion.Lerp(From.Value, To.Value, Progress);
		}
	}
}
