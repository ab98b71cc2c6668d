/*
 * Built by InstructionFactory.DialogAlignment, which always sets both axes together using the
 * PrimitiveTypes enums.
 */
namespace BrateVo.Drama
{
	/// <summary>メッセージ要素の文字の配置を変える命令です。</summary>
	public class InstructionDialogAlignment : Instruction
	{
		public string Name { get; set; }

		public PrimitiveTypes.HorizontalAlignment HorizontalTextAlignment { get; set; }

		public PrimitiveTypes.VerticalAlignment VerticalTextAlignment { get; set; }
	}
}
