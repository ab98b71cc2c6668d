/*
 * The factory passes Color through unchecked, so it can be null.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素の背景色を変える命令です。</summary>
	public class InstructionDialogBackgroundColor : Instruction
	{
		public string Name { get; set; }

		public Generator.Color Color { get; set; }
	}
}
