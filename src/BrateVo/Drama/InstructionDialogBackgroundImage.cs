/*
 * Image can be null, because ConceptualBranch passes it without checking.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素の背景画像を変える命令です。</summary>
	public class InstructionDialogBackgroundImage : Instruction
	{
		public string Name { get; set; }

		public string Image { get; set; }
	}
}
