/*
 * Bridges observables to tasks and tokens. ToFirstTask yields the first value and fails with
 * InvalidOperationException if the source completes empty. SubscribeUntil disposes its
 * subscription on cancellation, or at once if ct is already cancelled.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace WelneLio
{
	public static class ObservableTaskExtensions
	{
		/// <summary>最初に流れた値を返す Task。</summary>
		public static Task<T> ToFirstTask<T>(this IObservable<T> source, CancellationToken ct = default) => source.FirstAsync().ToTask(ct);

		/// <summary>キャンセルされるまで、値が流れるたびに action を実行します。</summary>
		public static void SubscribeUntil<T>(this IObservable<T> source, CancellationToken ct, Action action) =>
			ct.Register(source.Subscribe(_ => action()).Dispose);
	}
}
