/*
 * Stores the angle and the axis exactly as given, together with a duration; nothing here
 * normalizes the axis or checks it for zero length.
 */
namespace BrateVo.Drama
{
	/// <summary>要素を回転する命令です (角度は度)。</summary>
	public class InstructionRotation : Instruction
	{
		public string Name { get; set; }

		public double Angle { get; set; }

		public double AxisX { get; set; }

		public double AxisY { get; set; }

		public double AxisZ { get; set; }

		public int Duration { get; set; }
	}
}
