/*
 * Carries only a fade duration, which is zero when it is not set.
 */
namespace BrateVo.Drama
{
	/// <summary>BGM を止める命令です。</summary>
	public class InstructionStopBgm : Instruction
	{
		public int FadeDuration { get; set; }
	}
}
