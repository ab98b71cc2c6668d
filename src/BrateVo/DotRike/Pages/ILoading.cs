/*
 * Contract for a loading indicator. It can wrap an async starter that the returned task awaits, or
 * it can switch on and off between two observables. Both forms take a cancellation token, and
 * IsLoading reports whether loading is shown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages
{
    public interface ILoading
    {
        Task LoadingOn(AsyncAction starter, CancellationToken ct);
        void LoadingOn<T>(IObservable<T> start, IObservable<T> end, CancellationToken cancellationToken);
        bool IsLoading { get; }
    }
}
