/*
 * Carries only an integer duration, which is zero unless it is set.
 */
namespace BrateVo.Drama
{
	/// <summary>指定の時間待つ命令です。</summary>
	public class InstructionWait : Instruction
	{
		public int Duration { get; set; }
	}
}
