/*
 * Pairs an element name with a state name, and validates neither.
 */
namespace BrateVo.Drama
{
	/// <summary>要素の見た目の状態 (アニメーターの状態) を変える命令です。</summary>
	public class InstructionState : Instruction
	{
		public string Name { get; set; }

		public string StateName { get; set; }
	}
}
