/*
 * Extends the base item with a procedure name, which is not validated.
 */
namespace BrateVo.Drama
{
	/// <summary>選ばれると ProcedureName の手続きへ進む選択肢です。</summary>
	public class SelectionItemLoadProcedure : SelectionItem
	{
		public string ProcedureName { get; set; }
	}
}
