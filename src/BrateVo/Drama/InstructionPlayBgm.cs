/*
 * LoopCount and Volume are nullable and may stay unset, and FadeDuration defaults to zero.
 */
namespace BrateVo.Drama
{
	/// <summary>BGM を鳴らす命令です。</summary>
	public class InstructionPlayBgm : Instruction
	{
		public string Audio { get; set; }

		public int? LoopCount { get; set; }

		public double? Volume { get; set; }

		public int FadeDuration { get; set; }
	}
}
