/*
 * Sets four insets at once; the message window uses 24 on each side and narration uses 48.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素の余白を変える命令です。</summary>
	public class InstructionDialogMargin : Instruction
	{
		public string Name { get; set; }

		public int Left { get; set; }

		public int Top { get; set; }

		public int Right { get; set; }

		public int Bottom { get; set; }
	}
}
