/*
 * Base selection data naming the element to pick; the subclass adds a destination.
 */
namespace BrateVo.Drama
{
	/// <summary>選択肢です。ElementName の要素が選ばれる対象です。</summary>
	public class SelectionItem
	{
		public string ElementName { get; set; }
	}
}
