/*
 * Carries one settable Name and no behavior; nothing validates its value.
 */
namespace BrateVo.Drama
{
	/// <summary>要素を取り除く命令です。</summary>
	public class InstructionElementRemoves : Instruction
	{
		public string Name { get; set; }
	}
}
