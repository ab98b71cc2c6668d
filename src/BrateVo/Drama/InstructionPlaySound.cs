/*
 * Same shape as the BGM instruction: nullable LoopCount and Volume, and FadeDuration zero by
 * default.
 */
namespace BrateVo.Drama
{
	/// <summary>効果音を鳴らす命令です。</summary>
	public class InstructionPlaySound : Instruction
	{
		public string Audio { get; set; }

		public int? LoopCount { get; set; }

		public double? Volume { get; set; }

		public int FadeDuration { get; set; }
	}
}
