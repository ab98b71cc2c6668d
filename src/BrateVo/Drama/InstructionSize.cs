/*
 * Plain data holding an element name, integer width and height, and an integer duration.
 */
namespace BrateVo.Drama
{
	/// <summary>要素の大きさを変える命令です。</summary>
	public class InstructionSize : Instruction
	{
		public string Name { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public int Duration { get; set; }
	}
}
