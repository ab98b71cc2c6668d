/*
 * Starts every action at once, but each waits on a semaphore with concurrencyLimit slots. At most
 * that many run at a time, and Run completes when all have finished.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	/// <summary>非同期処理を同時に最大 concurrencyLimit 個まで走らせます。</summary>
	public class TaskQueue
	{
		readonly AsyncAction[] _actions;
		readonly int _concurrencyLimit;

		public TaskQueue(AsyncAction[] actions, int concurrencyLimit)
		{
			_actions = actions;
			_concurrencyLimit = concurrencyLimit;
		}

		public async Task Run(CancellationToken ct)
		{
			using (var slots = new SemaphoreSlim(_concurrencyLimit))
			{
				await Task.WhenAll(_actions.Select(async action =>
				{
					// An action cancelled while waiting never takes a slot, so finally never
					// releases one it didn't take.
					await slots.WaitAsync(ct).ConfigureAwait(false);
					try
					{
						await action(ct).ConfigureAwait(false);
					}
					finally
					{
						slots.Release();
					}
				})).ConfigureAwait(false);
			}
		}
	}
}
