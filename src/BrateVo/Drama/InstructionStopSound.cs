/*
 * Names the audio to stop and a fade duration, which is zero by default.
 */
namespace BrateVo.Drama
{
	/// <summary>指定の効果音を止める命令です。</summary>
	public class InstructionStopSound : Instruction
	{
		public string Audio { get; set; }

		public int FadeDuration { get; set; }
	}
}
