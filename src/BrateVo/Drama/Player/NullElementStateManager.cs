/*
 * A stateless no-op for when there is no view. A shared singleton is enough. The completed task
 * lets awaiting callers continue at once, and the token is ignored.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	/// <summary>ビューの無いときの状態の切り替えです。状態は見た目だけのものなので、何も変えずに終わります。</summary>
	internal sealed class NullElementStateManager : IElementStateManager
	{
		public static readonly NullElementStateManager Instance = new NullElementStateManager();

		public Task GoToStateAsync(Element element, string state, CancellationToken ct) => Task.CompletedTask;
	}
}
