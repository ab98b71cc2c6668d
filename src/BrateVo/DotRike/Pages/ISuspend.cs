/*
 * Exposes observable streams that fire on return from suspension and on pause or quit.
 */
using System;

namespace BrateVo.DotRike.Pages
{
    public interface ISuspend
    {
        IObservable<Null> ReturnFromSuspend { get; }

        IObservable<Null> PausedOrQuitted { get; }
    }
}
