/*
 * Plain data that pairs an element name with an integer order value.
 */
namespace BrateVo.Drama
{
	/// <summary>要素の重なり順を変える命令です。</summary>
	public class InstructionOrder : Instruction
	{
		public string Name { get; set; }

		public int Order { get; set; }
	}
}
