/*
 * Name picks the message element; EffectDuration is separate from the per-character TextDuration.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素に文章を表示する命令です。TextDuration は 1 文字あたりのミリ秒です。</summary>
	public class InstructionDialogMessage : Instruction
	{
		public string Name { get; set; }

		public string Message { get; set; }

		public int EffectDuration { get; set; }

		public int TextDuration { get; set; }
	}
}
