/*
 * Plain data holding an element name, a target opacity and a duration, with no validation.
 */
namespace BrateVo.Drama
{
	/// <summary>要素の不透明度を変える命令です。</summary>
	public class InstructionOpacity : Instruction
	{
		public string Name { get; set; }

		public double Opacity { get; set; }

		public int Duration { get; set; }
	}
}
