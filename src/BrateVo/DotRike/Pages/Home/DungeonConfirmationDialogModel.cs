/*
 * Feeds the confirmation dialog dungeon and character details from the masters, plus a snapshot of
 * baggage items as row models. Invalidate rebuilds that snapshot and the count text, which raises
 * change notifications. Selling, moving and equipping each call it afterwards, so ContentModels
 * and the values derived from it, such as EquipedWeapon, follow the ItemModel. Checkpoint lookup
 * is passed to DungeonModel for this dungeon.
 */
using BrateVo.DotRike.Game.Children;
using System;
using System.ComponentModel;
using System.Linq;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonConfirmationDialogModel : WelneLio.ComponentModel.DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// Shared event-args instances, reused on every notification for these two properties.
        /// </summary>
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");
        private static readonly PropertyChangedEventArgs BringingItemCountTextProperty = new PropertyChangedEventArgs("BringingItemCountText");

        /// <summary>
        /// Backing fields for the two notifying properties; SetProperty reaches them by ref through
        /// the _value field.
        /// </summary>
        struct NotifyRecord
        {
            public DungeonConfirmationItemContentModel[] ContentModels;
            public string

                BringingItemCountText;


        }
        NotifyRecord _value;



        readonly DungeonModel _dungeonModel;
        readonly DungeonMaster _dungeonMaster;
        readonly CharacterMaster _characterMaster;
                

        public DungeonConfirmationDialogModel(
            int dungeonMasterId,
            int characterMasterId,
            MasterRepository masters,
            ItemModel itemModel,
            DungeonModel dungeonModel)
        {
            ItemModel = itemModel;
            _dungeonModel = dungeonModel;
            _dungeonMaster = masters.GetDungeon(dungeonMasterId);
            _characterMaster = masters.GetCharacter(characterMasterId);
            // Runs last so that ContentModels is set before any getter that enumerates it is read.
            Invalidate();
        }

        public DungeonConfirmationItemContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public string BringingItemCountText
        {
            get { return _value.BringingItemCountText; }
            set { SetProperty(ref _value.BringingItemCountText, value, BringingItemCountTextProperty); }
        }

        public ItemModel ItemModel { get; private set; }

        public string DungeonName
        {
            get { return _dungeonMaster.DungeonName; }
        }
        public int DungeonMasterId
        {
            get { return _dungeonMaster.Id; }
        }

        public string CharacterName
        {
            get { return _characterMaster.Name; }
        }

        public int CharacterImageId
        {
            get { return _characterMaster.ImageId; }
        }

        public int PlayerInitialLevel
        {
            get
            {
                if (_dungeonMaster.DungeonType == DungeonType.SetLevel)
                {
                    // SetLevel dungeons start at InitialLevel, with null counted as 1 and anything
                    // below 1 raised to 1: null gives 1, 0 gives 1, 5 gives 5.
                    return Math.Max(1, _dungeonMaster.InitialLevel ?? 1);
                }
                else
                {
                    return 1;
                }
            }
        }

        public int StorehouseFreeSpace
        {
            // Not clamped: a capacity of 50 with 47 stored gives 3, and more items than capacity
            // gives a negative value.
            get { return ItemModel.StorehouseCapacity - ItemModel.StorehouseItems.Items.Count(); }
        }

        public int BringingItemMaxCount
        {
            // 0 when the dungeon forbids bringing items, which ConfirmBringItemIterator treats as
            // the send-to-storehouse case.
            get { return _dungeonMaster.CanBringItem ? _characterMaster.ItemMaxCount : 0; }
        }

        public Item EquipedWeapon
        {
            // First equipped weapon row or null, read from the snapshot of the last Invalidate and
            // not from ItemModel directly.
            get { return ContentModels.FirstOrDefault(x => x.IsEquiped && x.Item.ItemMaster.Type == ItemCategoryType.Weapon)?.Item; }
        }

        public Item EquipedShield
        {
            get { return ContentModels.FirstOrDefault(x => x.IsEquiped && x.Item.ItemMaster.Type == ItemCategoryType.Shield)?.Item; }
        }

        public void Invalidate()
        {
            // Each row records its equipped state when created, so rows reflect later equips only
            // after this rebuild.
            ContentModels = ItemModel.BaggageItems.Items
                .Select(x => new DungeonConfirmationItemContentModel(ItemModel, x))
                .ToArray();
            // Uses the new array, so it must follow the assignment above; with 3 rows and a limit
            // of 10, the format's two slots get 3 and 10.
            BringingItemCountText = string.Format(TermDefinition.DungeonConfirmationDialog.HoldingItemsInventoryFormat,
                ContentModels.Count(), BringingItemMaxCount);
        }

        public void SellItem(int id)
        {
            ItemModel.SellItem(new[] { id });
            Invalidate();
        }

        public bool MoveAllBaggageItems()
        {
            // 倉庫に空きがない場合は倉庫に預けられない
            var ids = ItemModel.BaggageItems.Items.Select(x => x.Id).ToArray();
            foreach (var x in ids)
            {
                // Items move one at a time; the first failure stops the loop and leaves earlier
                // items moved, and the rows are refreshed either way.
                if (!ItemModel.MoveToStorehouse(new[] { x }))
                {
                    Invalidate();
                    return false;
                }
            }
            Invalidate();
            return true;
        }

        public void Equip(Item item)
        {
            ItemModel.Equip(item);
            Invalidate();
        }

        public bool TryStartFromCheckpoint(out Checkpoint checkpoint)
        {
            // Looks up a checkpoint for this dungeon's master id only.
            return _dungeonModel.TryStartFromCheckpoint(_dungeonMaster.Id, out checkpoint);
        }
    }
}
