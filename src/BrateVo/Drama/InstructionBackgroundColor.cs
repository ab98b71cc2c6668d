/*
 * Color is the generator's ARGB type, not the view color type.
 */
namespace BrateVo.Drama
{
	/// <summary>背景色を変える命令です。</summary>
	public class InstructionBackgroundColor : Instruction
	{
		public Generator.Color Color { get; set; }

		public int Duration { get; set; }
	}
}
