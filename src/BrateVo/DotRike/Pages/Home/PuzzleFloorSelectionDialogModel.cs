/*
 * Builds the floor list for one dungeon and performs the baggage check and transfer that
 * PuzzleFloorSelectionDialog needs before a floor is entered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GeneratedCommon.Data;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class PuzzleFloorSelectionDialogModel : BindableBase
    {
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs(nameof(ContentModels));

        struct NotifyRecord
        {
            public PuzzleFloorSelectionContentModel[] ContentModels;
        }

        NotifyRecord _value;

        ItemModel _itemModel;

        /// <summary>
        /// First throws InvalidOperationException if no dungeon has the given id. Floors run from 1
        /// to FloorCount, and a floor is locked when it lies beyond the one after the last
        /// completed floor: with 2 completed and FloorCount 5, floors 1 to 3 are open and floors 4
        /// and 5 are locked.
        /// </summary>
        public PuzzleFloorSelectionDialogModel(int dungeonMasterId, DungeonModel dungeonModel, ItemModel itemModel)
        {
            _itemModel = itemModel;

            var master = dungeonModel.DungeonItems.First(x => x.Id == dungeonMasterId);
            var completedFloorNumber = dungeonModel.GetCompletedFloorNumber(dungeonMasterId);

            var items = new List<PuzzleFloorSelectionContentModel>();
            for (var i = 1; i <= master.FloorCount; i++)
            {
                var isLocked = i > completedFloorNumber + 1;
                items.Add(new PuzzleFloorSelectionContentModel(i, isLocked));
            }
            ContentModels = items.ToArray();
        }

        public PuzzleFloorSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public Boolean ExistsBaggageItems
        {
            get { return _itemModel.BaggageItems.Items.Any(); }
        }

        /// <summary>
        /// Copies the ids first, so the loop walks a fixed list while items are moved. Items move
        /// one at a time and the method returns false at the first failure; items moved before that
        /// point are not moved back here.
        /// </summary>
        public Boolean MoveAllBaggageItems()
        {
            var ids = _itemModel.BaggageItems.Items.Select(x => x.Id).ToArray();
            foreach (var id in ids)
            {
                if (!_itemModel.MoveToStorehouse(new[] { id }))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
