namespace BrateVo.Drama
{
	/// <summary>何もしない命令です。</summary>
	public class InstructionNone : Instruction
	{
	}
}
