/*
 * Name selects the element, and the Effect object carries its own duration and amount.
 */
namespace BrateVo.Drama
{
	/// <summary>要素に効果 (揺れ・フェード) をかける命令です。</summary>
	public class InstructionEffect : Instruction
	{
		public string Name { get; set; }

		public Effect Effect { get; set; }
	}
}
