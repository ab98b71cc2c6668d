/*
 * One asynchronous step that receives the cancellation token. TaskQueue runs these.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	public delegate Task AsyncAction(CancellationToken ct);
}
