namespace BrateVo.Drama
{
	/// <summary>手続きを呼び出す命令です。ProcedureName が null なら選択肢で選ばれた手続きを呼びます。</summary>
	public class InstructionLoadProcedure : Instruction
	{
		/// <summary>
		/// A choice's SectionIdentifier ends up here by way of the selection.
		/// </summary>
		public string ProcedureName { get; set; }
	}
}
