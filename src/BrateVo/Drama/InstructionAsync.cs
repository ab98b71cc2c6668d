/*
 * The message window wraps voice playback in this so the text is not delayed.
 */
namespace BrateVo.Drama
{
	/// <summary>命令を待たずに開始する命令です。</summary>
	public class InstructionAsync : Instruction
	{
		public Instruction Instruction { get; set; }
	}
}
