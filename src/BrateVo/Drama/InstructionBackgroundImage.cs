/*
 * Carries only the image path; opacity is set by a separate instruction.
 */
namespace BrateVo.Drama
{
	/// <summary>背景画像を変える命令です。null なら画像を外します。</summary>
	public class InstructionBackgroundImage : Instruction
	{
		public string Image { get; set; }
	}
}
