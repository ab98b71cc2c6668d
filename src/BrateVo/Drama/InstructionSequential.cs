/*
 * Holds only the child instructions, and the sequence stays null unless set.
 */
using System.Collections.Generic;

namespace BrateVo.Drama
{
	/// <summary>命令を順に実行する命令です。</summary>
	public class InstructionSequential : Instruction
	{
		public IEnumerable<Instruction> Instructions { get; set; }
	}
}
