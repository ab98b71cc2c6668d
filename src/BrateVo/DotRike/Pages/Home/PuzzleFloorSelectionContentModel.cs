/*
 * Model for one floor entry: FloorNumber is fixed at construction, and IsLocked is set through
 * SetProperty with a cached event-args instance, which is the change the floor view listens for to
 * update its lock icon.
 */
using System;
using System.ComponentModel;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
    public class PuzzleFloorSelectionContentModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs IsLockedProperty = new PropertyChangedEventArgs(nameof(IsLocked));

        struct NotifyRecord
        {
            public Boolean IsLocked;
        }

        NotifyRecord _value;

        public PuzzleFloorSelectionContentModel(int floorNumber, bool isLocked)
        {
            FloorNumber = floorNumber;
            IsLocked = isLocked;
        }

        public Boolean IsLocked
        {
            get { return _value.IsLocked; }
            set { SetProperty(ref _value.IsLocked, value, IsLockedProperty); }
        }

        public Int32 FloorNumber { get; private set; }
    }
}
