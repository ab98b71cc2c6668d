/*
 * Holds a ParallelMode and the child instructions as an IEnumerable, which stays null unless set.
 */
using System.Collections.Generic;

namespace BrateVo.Drama
{
	/// <summary>命令を並行して実行する命令です。</summary>
	public class InstructionParallel : Instruction
	{
		public ParallelMode Mode { get; set; }

		public IEnumerable<Instruction> Instructions { get; set; }
	}
}
