/*
 * Backs a dialog for picking items from either a character's baggage or the storehouse. Invalidate
 * rebuilds all state from ItemModel: one HomeItemSelectionContentModel per stored item, the
 * selected count, the capacity and the used/capacity fraction. It runs on first attach and after
 * each action that changes the items or the storage type: sort, sell, equip and switch. Toggle
 * changes on the rows flow back through a merged subscription that keeps SelectedCount current.
 * The selection getters read the Selected flags of the current ContentModels array.
 */
namespace BrateVo.DotRike.Pages.Home
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reactive.Linq;
    using WelneLio.Common;
    using WelneLio.ComponentModel;
    using BrateVo.DotRike.Game.Children;

    public class HomeItemSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs SelectionTypeProperty = new PropertyChangedEventArgs("SelectionType");
        static readonly PropertyChangedEventArgs ItemCountProperty = new PropertyChangedEventArgs("ItemCount");
        static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");
        static readonly PropertyChangedEventArgs SelectedCountProperty = new PropertyChangedEventArgs("SelectedCount");
        NotifyRecord _value = new NotifyRecord();

        /// <summary>
        /// Backing store for the notifying properties. SetProperty writes into its fields by ref,
        /// which works because _value is a field and not a copy.
        /// </summary>
        struct NotifyRecord
        {
            public ItemStorageType SelectionType;
            public Fraction<int> ItemCount;
            public HomeItemSelectionContentModel[] ContentModels;
            public int SelectedCount;
        }

        public HomeItemSelectionDialogModel(ItemModel itemModel, CharacterModel characterModel, ItemStorageType type, int? selectedCharacterMasterId)
        {
            this.ItemModel = itemModel;
            this.CharacterModel = characterModel;
            this.SelectionType = type;
            // A null id falls back to CharacterModel.LatestSelectedCharacterId. For example,
            // passing null when that id is 3 makes the baggage capacity come from character 3.
            this.SelectedCharacterMasterId = selectedCharacterMasterId.HasValue ? selectedCharacterMasterId.Value : this.CharacterModel.LatestSelectedCharacterId;
        }

        public ItemModel ItemModel { get; set; }

        private CharacterModel CharacterModel { get; set; }

        public int SelectedCharacterMasterId { get; private set; }

        /// <summary>
        /// Set only by Invalidate, and zero until the first call.
        /// </summary>
        public int Capacity { get; private set; }

        public ReadDramaModel ReadDramaModel { get; set; }

        public bool CanExtendStorehouse => this.ItemModel.CanExtendStorehouse;

        public ProductMaster ExtendStorehouseCapacityProductMaster => this.ItemModel.ExtendStorehouseCapacityProductMaster;

        public ItemStorageType SelectionType
        {
            get { return this._value.SelectionType; }
            set { this.SetProperty(ref this._value.SelectionType, value, SelectionTypeProperty); }
        }

        public Fraction<int> ItemCount
        {
            get { return this._value.ItemCount; }
            set { this.SetProperty(ref this._value.ItemCount, value, ItemCountProperty); }
        }

        public HomeItemSelectionContentModel[] ContentModels
        {
            get { return this._value.ContentModels; }
            set { this.SetProperty(ref this._value.ContentModels, value, ContentModelsProperty); }
        }

        public int SelectedCount
        {
            get { return this._value.SelectedCount; }
            set { this.SetProperty(ref this._value.SelectedCount, value, SelectedCountProperty); }
        }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();
            // ContentModels stays null until this first Invalidate, so the selection getters and
            // SetContentToggle must not be called before the model is attached.
            this.Invalidate();
        }

        public void Invalidate()
        {
            // Any SelectionType other than Baggage reads the storehouse items.
            var items = this.SelectionType == ItemStorageType.Baggage ? this.ItemModel.BaggageItems.Items : this.ItemModel.StorehouseItems.Items;
            // ToArray runs the lazy iterator once, so the merged subscription below and later
            // Selected reads all see the same row instances.
            this.ContentModels = this.CreateBaggageItemSelectionContentModels(items).ToArray();
            // Recounts against the new array before any toggle event arrives.
            this.OnContentModelChanged();

            // Merges the ToggleChanged streams of all rows, so a toggle on any row triggers a
            // recount over the whole array.
            var observable = Observable.Merge(this.ContentModels.Select(x => x.ToggleChanged));
            this.Disposables.Add(observable.Subscribe(_ => this.OnContentModelChanged()));

            if (this.SelectionType == ItemStorageType.Storehouse)
            {
                this.Capacity = this.ItemModel.StorehouseCapacity;
            }
            else
            {
                this.Capacity = this.CharacterModel.GetBaggageCapacity(this.SelectedCharacterMasterId);
            }

            // For example, 7 storehouse items with capacity 20 give ItemCount 7/20. The count
            // comes from items again, not from ContentModels.
            this.ItemCount = new Fraction<int>(items.Count(), this.Capacity);
        }

        IEnumerable<HomeItemSelectionContentModel> CreateBaggageItemSelectionContentModels(IEnumerable<Item> items)
        {
            foreach (var item in items)
            {
                yield return new HomeItemSelectionContentModel(item, this.IsEquippedItem(item), this.SelectionType);
            }
        }

        private bool IsEquippedItem(Item item)
        {
            var characterIds = this.ItemModel.EquippedItemIds.Items;
            // An item counts as equipped when its id, cast to Id, appears in
            // ItemModel.EquippedItemIds.
            return characterIds.Contains((Id)item.Id);
        }

        public void SortItems()
        {
            this.ItemModel.Sort(this.SelectionType);
            this.Invalidate();
        }

        public int[] GetSelectedItemIds()
        {
            // Ids come out in row order; for example, selecting rows 1 and 3 returns their two
            // item ids in that order.
            return this.ContentModels.Where(x => x.Selected).Select(x => x.Item.Id).ToArray();
        }

        public Item[] GetSelectedItems()
        {
            return this.ContentModels.Where(x => x.Selected).Select(x => x.Item).ToArray();
        }

        void OnContentModelChanged()
        {
            this.SelectedCount = this.ContentModels.Count(x => x.Selected);
        }

        /// <summary>
        /// After ItemModel.SellItem, Invalidate rebuilds the rows, count and capacity from the
        /// updated storage.
        /// </summary>
        public void SellItem(params int[] itemIds)
        {
            this.ItemModel.SellItem(itemIds);
            this.Invalidate();
        }

        public void Equip(Item item)
        {
            this.ItemModel.Equip(item);
            this.Invalidate();
        }

        public void ChangeSelectionType(ItemStorageType type)
        {
            // Assigning SelectionType only raises the notification; Invalidate is what reloads the
            // rows for the new storage.
            this.SelectionType = type;
            this.Invalidate();
        }

        /// <summary>
        /// Sets every row's Selected flag. SelectedCount is not recomputed here; it is updated
        /// through the ToggleChanged subscription made in Invalidate.
        /// </summary>
        public void SetContentToggle(bool isOn)
        {
            foreach (var x in this.ContentModels)
            {
                x.Selected = isOn;
            }
        }
    }
}
