namespace BrateVo.Drama
{
	/// <summary>ドラマを終了する命令です。</summary>
	public class InstructionExit : Instruction
	{
	}
}
