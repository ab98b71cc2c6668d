/*
 * Font size only; ConceptualBranch also derives each choice's height from it.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素の文字の大きさを変える命令です。</summary>
	public class InstructionDialogFont : Instruction
	{
		public string Name { get; set; }

		public int FontSize { get; set; }
	}
}
