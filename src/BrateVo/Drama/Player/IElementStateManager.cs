/*
 * Has a single async method; both implementations shown return an already completed task, but
 * callers still await it.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	/// <summary>要素の見た目の状態 (表情、選択中など) を切り替えます。</summary>
	public interface IElementStateManager
	{
		Task GoToStateAsync(Element element, string state, CancellationToken ct);
	}
}
