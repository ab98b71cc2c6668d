/*
 * Holds the selectable items as an IEnumerable, and it stays null when it is not set.
 */
using System.Collections.Generic;

namespace BrateVo.Drama
{
	/// <summary>利用者の反応 (クリック・選択) を待つ命令です。Items があればその要素のどれかが選ばれるのを待ちます。</summary>
	public class InstructionWaitReaction : Instruction
	{
		public IEnumerable<SelectionItem> Items { get; set; }
	}
}
