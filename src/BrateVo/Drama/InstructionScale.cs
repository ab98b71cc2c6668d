/*
 * Plain data holding an element name, X and Y scale factors as doubles, and a duration.
 */
namespace BrateVo.Drama
{
	/// <summary>要素を拡大縮小する命令です。</summary>
	public class InstructionScale : Instruction
	{
		public string Name { get; set; }

		public double ScaleX { get; set; }

		public double ScaleY { get; set; }

		public int Duration { get; set; }
	}
}
