/*
 * Pairs an element name with the visibility flag, which is false by default.
 */
namespace BrateVo.Drama
{
	/// <summary>要素の表示・非表示を変える命令です。</summary>
	public class InstructionVisibility : Instruction
	{
		public string Name { get; set; }

		public bool IsVisible { get; set; }
	}
}
