/*
 * Set by InstructionFactory.ActorImage, which leaves Mask null unless one is given.
 */
namespace BrateVo.Drama
{
	/// <summary>画像要素の画像とマスクを変える命令です。</summary>
	public class InstructionActorImage : Instruction
	{
		public string Name { get; set; }

		public string Image { get; set; }

		public string Mask { get; set; }
	}
}
