/*
 * Only emitted when a color is given; ConceptualBranch skips null text colors.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素の文字色を変える命令です。</summary>
	public class InstructionDialogTextColor : Instruction
	{
		public string Name { get; set; }

		public Generator.Color Color { get; set; }
	}
}
