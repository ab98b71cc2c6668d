/*
 * Opacity and Duration, exactly as passed to InstructionFactory.BackgroundImageOpacity.
 */
namespace BrateVo.Drama
{
	/// <summary>背景画像の不透明度を変える命令です。</summary>
	public class InstructionBackgroundImageOpacity : Instruction
	{
		public double Opacity { get; set; }

		public int Duration { get; set; }
	}
}
