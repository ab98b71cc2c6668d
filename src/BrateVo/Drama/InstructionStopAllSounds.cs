/*
 * Carries only a fade duration, which is zero when it is not set.
 */
namespace BrateVo.Drama
{
	/// <summary>すべての効果音を止める命令です。</summary>
	public class InstructionStopAllSounds : Instruction
	{
		public int FadeDuration { get; set; }
	}
}
