/*
 * Plain data holding an element name, integer target X and Y, and a duration.
 */
namespace BrateVo.Drama
{
	/// <summary>要素を移動する命令です。</summary>
	public class InstructionPosition : Instruction
	{
		public string Name { get; set; }

		public int X { get; set; }

		public int Y { get; set; }

		public int Duration { get; set; }
	}
}
