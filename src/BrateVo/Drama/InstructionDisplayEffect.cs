/*
 * Unlike InstructionEffect, it carries no Name, and the Effect object holds every parameter.
 */
namespace BrateVo.Drama
{
	/// <summary>画面全体に効果 (揺れ・フェード) をかける命令です。</summary>
	public class InstructionDisplayEffect : Instruction
	{
		public Effect Effect { get; set; }
	}
}
