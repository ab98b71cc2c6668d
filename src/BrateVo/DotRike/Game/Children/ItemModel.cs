/*
 * Manages the player's baggage, storehouse, equipped item IDs, gold and purchased storehouse
 * extensions, all held in the parent's SyncRepository. Each change builds SyncDifferenceItem
 * entries and applies them with Repository.ChangeImmediate, and most mutating paths then call
 * Parent.SaveAll. Add, sell, move and sort never edit a list in place: they compute a whole new
 * array and pass it to the Reset methods. The baggage and storehouse Reset methods also register
 * the items' masters with GalleryModel. Initialize subscribes to repository change events so that
 * the bread availability subject is re-evaluated whenever the flag or either item list changes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Subjects;
using WelneLio.Inventories;
using System.Runtime.CompilerServices;
using GeneratedCommon.Dependency;
using GeneratedCommon.Repository;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    /// <summary>
    /// アイテム所持に関する処理を担当するクラス。
    /// </summary>
    public class ItemModel : ChildModelBase
    {
        /// <summary>
        /// 所持金の最大値を指定します。
        /// </summary>
        public const int MaximumGoldValue = 999999999;

        /// <summary>
        /// マスター情報へのアクセスをするクラスを取得します。
        /// </summary>
        private MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        /// <summary>
        /// リポジトリへのアクセスをするクラスを取得します。
        /// </summary>
        private SyncRepository Repository
        {
            get { return Parent.Repository; }
        }

        /// <summary>
        /// 装備中のアイテムを表すIDの一覧を取得します。
        /// <para>これらのIDを調べると、装備中のアイテムが分かります。</para>
        /// </summary>
        public INotifyItemChangedInventory<Id> EquippedItemIds
        {
            get { return Repository.EquippedItemIds; }
        }

        /// <summary>
        /// 所持しているアイテムの一覧を取得します。
        /// </summary>
        public INotifyItemChangedInventory<Item> BaggageItems
        {
            get { return Repository.BaggageItems; }
        }

        /// <summary>
        /// 倉庫にしまってあるアイテムの一覧を取得します。
        /// </summary>
        public INotifyItemChangedInventory<Item> StorehouseItems
        {
            get { return Repository.StorehouseItems; }
        }

        /// <summary>
        /// 所持金を取得します。
        /// </summary>
        public INotifyItemChangedItem<int> Gold
        {
            get { return Repository.Gold; }
        }

        /// <summary>
        /// 倉庫の容量を取得します。
        /// </summary>
        public int StorehouseCapacity
        {
            get
            {
                // Base capacity plus purchased extensions; e.g. default 50 with two distinct
                // purchased products at 10 each gives 70.
                return Parent.Masters.StorehouseSettingMaster.DefaultStorehouseCapacity
                    + AdditionalStorehouseCapacity;
            }
        }

        /// <summary>
        /// 追加で購入した倉庫の容量を取得します。
        /// </summary>
        public int AdditionalStorehouseCapacity
        {
            get
            {
                // Distinct makes a repeated product ID count once, so capacity grows by
                // ExtendStorehouseCapacity per distinct purchased product.
                return Parent.Repository.PurchasedExtendStorehouseCapacityProductMasterIds.Items.Distinct().Count() *
                    Parent.Masters.StorehouseSettingMaster.ExtendStorehouseCapacity;
            }
        }
        /// <summary>
        /// 未購入の倉庫容量拡張商品のマスターを取得します。
        /// </summary>
        public ProductMaster ExtendStorehouseCapacityProductMaster
        {
            get
            {
                // Wraps each product master ID in Id and removes those already purchased, relying
                // on Id equality; the remaining sequence keeps master order.
                var results = Parent.Masters.StorehouseSettingMaster.ExtendStorehouseCapacityProductMaster.Select(x => new Id(x.Id)).
                    Except(Parent.Repository.PurchasedExtendStorehouseCapacityProductMasterIds.Items.ToArray());

                if (!results.Any())
                    return null;
                // Returns the first unpurchased product in master order, or null above when every
                // product has been bought.
                return Parent.Masters.GetProduct(results.First().Value);
            }
        }

        /// <summary>
        /// 倉庫の容量をグロスゴールド商品で増設できるか否かを取得します。
        /// </summary>
        public bool CanExtendStorehouse
        {
            get
            {
                // True while fewer distinct products have been bought than the master lists, so it
                // compares counts rather than matching the IDs themselves.
                return Parent.Repository.PurchasedExtendStorehouseCapacityProductMasterIds.Items.Distinct().Count()
                    < Parent.Masters.StorehouseSettingMaster.ExtendStorehouseCapacityProductMaster.Count();
            }
        }

        /// <summary>
        /// 現在装備中のアイテムを取得します。
        /// </summary>
        public IEnumerable<Item> EquippedItems
        {
            get
            {
                // Each equipped Id is resolved against baggage only, and the sequence is lazy, so
                // it is re-evaluated on every enumeration.
                return EquippedItemIds.Items.Select(x => BaggageItems.GetItem(x.Value.ToIdentity()));
            }
        }

        /// <summary>
        /// 現在装備中の武器を取得します。
        /// </summary>
        public Item EquippedWeapon
        {
            get
            {
                var items = EquippedItems;
                // Picks the first equipped item whose master type is Weapon, or null when none is
                // equipped.
                return items?.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Weapon);
            }
        }

        /// <summary>
        /// 現在装備中の盾を取得します。
        /// </summary>
        public Item EquippedShield
        {
            get
            {
                var items = EquippedItems;
                return items?.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Shield);
            }
        }

        /// <summary>
        /// 所持アイテムがいっぱいか否かを調べます。
        /// </summary>
        /// <param name="characterMasterId">調べる対象となるキャラクターのマスターＩＤ。</param>
        public bool IsBaggageFull(int characterMasterId)
        {
            // Capacity comes from ShopModel for the given character; the baggage counts as full
            // once its count reaches that value.
            return BaggageItems.Items.Count() >= Parent.ShopModel.GetBaggageCapacity(characterMasterId);
        }

        /// <summary>
        /// パン取得済みか否かを取得します。
        /// </summary>
        private bool IsAcquiredBread
        {
            get { return Repository.IsAcquiredBread.Item; }
        }

        /// <summary>
        /// パンを入手できるか否かを変更したときに通知するインスタンスを取得します。
        /// </summary>
        public IObservable<bool> CanAcquisitionBreadChanged
        {
            get { return _canAcquisitionBreadChanged; }
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        protected override void Initialize()
        {
            // The base initialization runs before the subscriptions are made.
            base.Initialize();

            // Each of the three change streams recomputes CanAcquisitionBread and pushes the
            // result, so subscribers see a fresh value after any change to the flag, the baggage
            // or the storehouse.
            Repository.IsAcquiredBread.Changed.Subscribe(_ =>
            {
                _canAcquisitionBreadChanged.OnNext(CanAcquisitionBread);
            });

            Repository.BaggageItems.Changed.Subscribe(_ =>
            {
                _canAcquisitionBreadChanged.OnNext(CanAcquisitionBread);
            });
            Repository.StorehouseItems.Changed.Subscribe(_ =>
            {
                _canAcquisitionBreadChanged.OnNext(CanAcquisitionBread);
            });
        }

        /// <summary>
        /// 一番大きな値のアイテムのIDを取得します。
        /// </summary>
        public int GetMaxItemId()
        {
            // Item IDs are shared across baggage and storehouse, so the maximum is taken over
            // both; with both empty it returns 0 and the first new ID becomes 1.
            var items = BaggageItems.Items.Concat(StorehouseItems.Items);
            if (items.Any())
            {
                return items.Max(x => x.Id);
            }
            return 0;
        }

        /// <summary>
        /// 特定のアイテムを装備します。
        /// </summary>
        /// <param name="item">装備するアイテム。</param>
        public void Equip(Item item)
        {
            // A non-equippable type returns without any change or save.
            if (!item.ItemMaster.Type.CanEquip()) return;

            var ids = EquippedItemIds.Items.ToList();
            // Equipping an item that is already equipped acts as a toggle and unequips it.
            if (ids.Contains(item.Id))
            {
                // 装備済みのアイテムの再度装備は、脱着の操作と捉えます。
                ids.Remove(item.Id);
            }
            else
            {
                // Collects the IDs of every baggage item of the same category, including this one,
                // and drops them from the equipped list; e.g. equipping a new sword unequips
                // whichever baggage weapon was equipped before.
                int[] itemIds = BaggageItems.Items.Where(x => x.ItemMaster.Type == item.ItemMaster.Type).Select(x => x.Id).ToArray();
                ids.RemoveAll(x => itemIds.Contains(x.Value));
                ids.Add(item.Id);
            }
            // Replaces the whole equipped list and then saves.
            ResetEquipmentItemIds(ids.Select(x => x.Value).ToArray());
            Parent.SaveAll();
        }

        /// <summary>
        /// 装備中のアイテムのIDの一覧を再設定します。
        /// </summary>
        /// <param name="ids">装備中のアイテムのIDの一覧。</param>
        public void ResetEquipmentItemIds(int[] ids)
        {
            // A Reset argument replaces the equipped list wholesale. This method does not save, so
            // SellItem and the move methods rely on the later baggage or storehouse reset to save.
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.EquippedItemIds)
                , InventoryItemChangedArg.Reset(ids.Select(x => new Id(x)))));
        }

        /// <summary>
        /// 所持しているアイテムの一覧を再設定します。
        /// </summary>
        /// <param name="items">所持しているアイテムの一覧。</param>
        public void ResetBaggageItem(Item[] items)
        {
            foreach (var item in items)
            {
                // Each item, including any already held that callers pass back in, gets the
                // masters attached before it is stored, so ItemMaster can be resolved later.
                item.SetRepository(Masters);
            }

            // The list replacement and the gallery entries are collected into one batch so that a
            // single ChangeImmediate applies them together.
            var syncDifferenceItem = new List<SyncDifferenceItem>();
            syncDifferenceItem.Add(new SyncDifferenceItem(nameof(Repository.BaggageItems)
                , InventoryItemChangedArg.Reset<Item>(items)));

            // 図鑑に登録
            var galleryAchievementItems = Parent.GalleryModel.CreateGalleryAchievementItems(items.Select(x => x.ItemMasterId), false);
            // Gallery entries are built from the master ID of every item in the new list,
            // including items already owned; the false flag is passed through unchanged.
            syncDifferenceItem.AddRange(Parent.GalleryModel.GetGalleryAchievementSyncDifferenceItems(galleryAchievementItems));

            Repository.ChangeImmediate(syncDifferenceItem.ToArray());
            Parent.SaveAll();
        }
        /// <summary>
        /// 所持しているアイテムの一覧に追加します。
        /// </summary>
        /// <param name="items">追加するアイテム。</param>
        public void AddBaggageItem(Item[] items)
        {
            // Existing items keep their order and new ones go at the end. IDs are not reassigned
            // here, so callers must supply IDs unique across both lists.
            var itemObj = BaggageItems.Items.Concat(items).ToArray();
            ResetBaggageItem(itemObj);
        }

        /// <summary>
        /// 倉庫のアイテムの一覧を再設定します。
        /// </summary>
        /// <param name="items">倉庫にしまってあるアイテムの一覧。</param>
        internal void ResetStorehouseItem(Item[] items)
        {
            // Mirrors ResetBaggageItem for the storehouse: masters are attached, then the list is
            // replaced and gallery entries are added in one batch, then the state is saved.
            foreach (var item in items)
            {
                item.SetRepository(Masters);
            }

            var syncDifferenceItems = new List<SyncDifferenceItem>();
            syncDifferenceItems.Add(new SyncDifferenceItem(nameof(Repository.StorehouseItems)
                , InventoryItemChangedArg.Reset<Item>(items)));

            // 図鑑に登録
            var galleryAchievementItems = Parent.GalleryModel.CreateGalleryAchievementItems(items.Select(x => x.ItemMasterId), false);
            syncDifferenceItems.AddRange(Parent.GalleryModel.GetGalleryAchievementSyncDifferenceItems(galleryAchievementItems));

            Repository.ChangeImmediate(syncDifferenceItems.ToArray());
            Parent.SaveAll();
        }

        /// <summary>
        /// 倉庫のアイテムの一覧に追加します。
        /// </summary>
        /// <param name="items">追加するアイテム。</param>
        internal void AddStorehouseItem(IEnumerable<Item> items)
        {
            // Appends after the current storehouse items and rebuilds the full list through
            // ResetStorehouseItem, so the gallery registration and the save run as well.
            var itemObj = StorehouseItems.Items.Concat(items).ToArray();
            ResetStorehouseItem(itemObj);
        }

        /// <summary>
        /// 倉庫のアイテムの一覧に追加します。
        /// </summary>
        /// <param name="rewards">追加する報酬。</param>
        internal void AddStorehouseItems(RewardItem[] rewards)
        {
            // 既存アイテムの最大IDを取得
            int itemId = Parent.ItemModel.GetMaxItemId() + 1;

            // アイテム以外の報酬
            int goldValue = 0;
            // Gold and expedition tickets are summed into counters instead of becoming storehouse
            // items.
            int expeditionTicket = 0;

            var items = new List<Item>();
            // Every other reward becomes an item with a sequential ID; e.g. with a current maximum
            // of 12, the rewards [gold 100, potion 3, ticket 1, sword 1] yield items 13 (potion)
            // and 14 (sword), 100 gold and 1 ticket.
            foreach (var reward in rewards)
            {
                switch (reward.ItemMaster.Type)
                {
                    case ItemCategoryType.RandomDungeonGold:
                        goldValue += reward.Value;
                        break;
                    case ItemCategoryType.ExpeditionTicket:
                        expeditionTicket += reward.Value;
                        break;
                    default:
                        // The reward's Value becomes the new item's Value.
                        items.Add(new Item(itemId, reward.ItemMasterId, reward.Value));
                        ++itemId;
                        break;
                }
            }
            // The storehouse is reset and saved even when no item rewards were present.
            AddStorehouseItem(items);

            // AddGold clamps the total and saves on its own. Tickets go to ExpeditionModel, and
            // only positive totals are applied.
            if (goldValue > 0)
                AddGold(goldValue);
            if (expeditionTicket > 0)
                Parent.ExpeditionModel.AddExpeditionTicket(expeditionTicket);
        }

        /// <summary>
        /// Starts at false and replays the latest value to each new subscriber; it only changes
        /// once a subscribed change event fires.
        /// </summary>
        private BehaviorSubject<bool> _canAcquisitionBreadChanged = new BehaviorSubject<bool>(false);

        /// <summary>
        /// パンを取得できるか否かを調べます。
        /// </summary>
        public bool CanAcquisitionBread
        {
            get
            {
                // The acquired flag takes precedence over every other check.
                if (IsAcquiredBread) return false;   // パン取得済みならば、取得数制限に関わらず取得不能とします。

                var breadMaster = Masters.DungeonSettingMaster.BreadItemMaster;
                // Without a configured bread master, bread can never be acquired.
                if (breadMaster == null) return false;

                // Owning bread in either the baggage or the storehouse blocks acquiring another.
                if (BaggageItems.Items.Any(x => x.ItemMasterId == breadMaster.Id)) return false;
                if (StorehouseItems.Items.Any(x => x.ItemMasterId == breadMaster.Id)) return false;
                return true;
            }
        }

        /// <summary>
        /// パンを取得します。
        /// </summary>
        /// <param name="characterMasterId">パンを取得するキャラクターのマスターＩＤ。</param>
        /// <returns>
        /// 取得したら
        /// <c>true</c>
        /// 。
        /// </returns>
        public bool AddBread(int characterMasterId)
        {
            // Only the baggage capacity and the presence of the bread master are checked here;
            // IsAcquiredBread is not consulted.
            if (IsBaggageFull(characterMasterId)) return false;

            var breadMaster = Masters.DungeonSettingMaster.BreadItemMaster;
            if (breadMaster == null) return false;

            var syncDifferenceItem = new List<SyncDifferenceItem>();
            // The flag is set in the same batch as the new item, so CanAcquisitionBread reads
            // false once this batch is applied.
            syncDifferenceItem.Add(new SyncDifferenceItem(nameof(Repository.IsAcquiredBread)
                , InventoryItemChangedArg.Update(true)));

            // The bread gets the next free ID across both lists and a Value of 0.
            var breadItem = new Item(Parent.ItemModel.GetMaxItemId() + 1, breadMaster.Id, 0);
            breadItem.SetRepository(Masters);
            syncDifferenceItem.Add(new SyncDifferenceItem(nameof(Repository.BaggageItems)
                , InventoryItemChangedArg.Add(breadItem)));

            // 図鑑に登録
            var galleryAchievementItems = Parent.GalleryModel.CreateGalleryAchievementItems(new[] { breadItem.ItemMasterId }, false);
            syncDifferenceItem.AddRange(Parent.GalleryModel.GetGalleryAchievementSyncDifferenceItems(galleryAchievementItems));

            // Applying the flag, the item and the gallery entries together fires the Changed
            // events that re-push the bread availability.
            Repository.ChangeImmediate(syncDifferenceItem.ToArray());

            Parent.SaveAll();
            return true;
        }

        /// <summary>
        /// 所持金を増やします。
        /// </summary>
        /// <param name="addGold">増やす金額。</param>
        public void AddGold(int addGold)
        {
            // Clamps the result to the range 0 to MaximumGoldValue; e.g. 999999990 + 20 gives
            // 999999999, and a negative amount larger than the balance gives 0.
            var value = Math.Max(0, Math.Min(Repository.Gold.Item + addGold, MaximumGoldValue));
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.Gold), InventoryItemChangedArg.Update(value)));
            Parent.SaveAll();
        }

        /// <summary>
        /// アイテムを売ります。
        /// </summary>
        /// <param name="ids">売るアイテムのＩＤ。</param>
        public void SellItem(params int[] ids)
        {
            // 装備品の変更
            var equipmentItemIds = EquippedItemIds.Items.Select(x => x.Value).ToList();
            // Sold items are unequipped first so that no equipped ID points at a removed item.
            equipmentItemIds.RemoveAll(x => ids.Contains(x));
            ResetEquipmentItemIds(equipmentItemIds.ToArray());

            // 売却金額を計算
            var gold = (Repository.BaggageItems.Items.Concat(Repository.StorehouseItems.Items))
                .Where(x => ids.Contains(x.Id)).ToArray()
                .Sum(x => x.ItemMaster.GetSellingPrice(x.Value));
            // 所持品の変更
            var baggageItems = BaggageItems.Items.ToList();
            // The selling price was summed from both lists before they are rebuilt here, using
            // each master's price for the item's Value; IDs found in neither list add nothing.
            baggageItems.RemoveAll(x => ids.Contains(x.Id));
            // Each reset saves on its own, so one sale triggers several saves.
            ResetBaggageItem(baggageItems.ToArray());
            // 倉庫の変更
            var storehouseItems = StorehouseItems.Items.ToList();
            storehouseItems.RemoveAll(x => ids.Contains(x.Id));
            ResetStorehouseItem(storehouseItems.ToArray());

            // Gold is added last, after both lists no longer contain the sold items.
            AddGold(gold);
        }

        /// <summary>
        /// アイテム関係のリポジトリに対して、再設定を行います。
        /// </summary>
        /// <param name="storehouseItem">倉庫内の物品</param>
        /// <param name="baggageItems">所持品</param>
        /// <param name="equipmentItemIds">装備品</param>
        private void ResetItems(Item[] storehouseItem, Item[] baggageItems, Id[] equipmentItemIds)
        {
            // Applies the equipment, then the storehouse, then the baggage, each in its own
            // ChangeImmediate; the latter two also save.
            ResetEquipmentItemIds(equipmentItemIds.Select(x => x.Value).ToArray());
            ResetStorehouseItem(storehouseItem);
            ResetBaggageItem(baggageItems);
        }

        /// <summary>
        /// 倉庫から所持品へアイテムを移動させます。
        /// </summary>
        /// <remarks>
        /// 容量オーバーした際には移動を取りやめます。
        /// </remarks>
        public bool MoveToBaggage(int characterMasterId, params int[] ids)
        {
            // Capacity here comes from CharacterModel. The check counts the requested IDs rather
            // than the matches, so an ID missing from the storehouse still uses up room; e.g. 18
            // held, capacity 20 and 3 IDs gives false with nothing changed.
            var baggageCapacity = Parent.CharacterModel.GetBaggageCapacity(characterMasterId);
            if (BaggageItems.Items.Count() + ids.Count() > baggageCapacity) return false;

            // 移動させるものと移動させないもの
            var movingItem = StorehouseItems.Items.Where(x => ids.Contains(x.Id)).ToArray();
            // Both partitions keep their storehouse order, and the moved items are appended after
            // the existing baggage.
            var notMovingItem = StorehouseItems.Items.Where(x => !ids.Contains(x.Id)).ToArray();

            var baggageItem = BaggageItems.Items.Concat(movingItem).ToArray();
            // The equipped IDs are passed unchanged, because storehouse items cannot already be
            // equipped through EquippedItems.
            ResetItems(notMovingItem, baggageItem, EquippedItemIds.Items.ToArray());
            return true;
        }
        /// <summary>
        /// 所持品から倉庫へアイテムを移動させます。
        /// </summary>
        /// <remarks>
        /// 容量オーバーした際には移動を取りやめます。
        /// </remarks>
        public bool MoveToStorehouse(params int[] ids)
        {
            // Same requested-count check against the base capacity plus the purchased extension.
            if (StorehouseItems.Items.Count() + ids.Count() > StorehouseCapacity) return false;

            // Moved items are unequipped, since EquippedItems resolves IDs only from the baggage.
            var equipingIds = EquippedItemIds.Items.Where(x => !ids.Contains(x.Value)).ToArray();
            // 移動させるものと移動させないもの
            var movingItem = BaggageItems.Items.Where(x => ids.Contains(x.Id)).ToArray();
            var notMovingItem = BaggageItems.Items.Where(x => !ids.Contains(x.Id)).ToArray();

            var storeHouseItem = StorehouseItems.Items.Concat(movingItem).ToArray();
            ResetItems(storeHouseItem, notMovingItem, equipingIds);
            return true;
        }

        /// <summary>
        /// グロスゴールド商品アイテムのＩＤを設定して、倉庫を拡張させます。
        /// </summary>
        /// <param name="productMasterId">マスターＩＤ</param>
        public void ExtendStorehouseCapacity(int productMasterId)
        {
            // A product that has already been recorded returns without change or save, so each
            // product extends capacity once.
            var id = new Id(productMasterId);
            if (Repository.PurchasedExtendStorehouseCapacityProductMasterIds.Items.Contains(id))
                return;
            // Recording the ID raises AdditionalStorehouseCapacity by one ExtendStorehouseCapacity
            // and can make CanExtendStorehouse false.
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.PurchasedExtendStorehouseCapacityProductMasterIds), InventoryItemChangedArg.Add(id)));

            Parent.SaveAll();
        }

        /// <summary>
        /// 引数の矢アイテム配列を詰めて返却します
        /// </summary>
        private Item[] CompactArrows(IEnumerable<Item> arrowItems)
        {
            // A null sequence becomes an empty array, which is returned at once.
            var items = arrowItems.EmptyIfNull().ToArray();
            if (items.Length == 0) return items;

            // 矢アイテム以外の場合 と 持っている矢アイテムが全て同じ矢アイテムで無い場合
            if (items.Any(e => e.ItemMaster.Id != items[0].ItemMaster.Id)) return items;

            // Mixed masters are returned unchanged above. The stack's top is the last kept item,
            // and it absorbs from each following item up to 99; e.g. values [60, 70, 50] become
            // [99, 31] after the second item and [99, 81] after the third. Fully absorbed items
            // are dropped, and Value is changed on the Item objects themselves.
            var result = new Stack<Item>();

            foreach (var item in items)
            {
                if (result.Count == 0)
                {
                    // スタックが空なら先頭として積む
                    result.Push(item);
                }
                else
                {
                    var head = result.Peek();
                    //アイテムを圧縮可能か容量チェック
                    if (head.Value < 99)
                    {
                        var compactValue = Math.Min(99 - head.Value, item.Value);
                        head.Value += compactValue;
                        item.Value -= compactValue;
                    }
                    if (item.Value > 0) result.Push(item);
                }
            }
            // A Stack enumerates from the top, so Reverse restores the input order.
            return result.Reverse().ToArray();
        }

        /// <summary>
        /// A stable partition with equipped items first. In Sort this makes an equipped arrow stack
        /// the head that absorbs the others, so its ID survives compaction.
        /// </summary>
        private Item[] SortByEquipped(IEnumerable<Item> items, Predicate<Item> isEquippedItem)
        {
            var equippedItem = new List<Item>();
            var notEquippedItem = new List<Item>();
            foreach (var item in items.EmptyIfNull())
                if (isEquippedItem(item)) equippedItem.Add(item);
                else notEquippedItem.Add(item);
            return equippedItem.Concat(notEquippedItem).ToArray();
        }

        /// <summary>
        /// Splits items into Arrow and non-Arrow types, each keeping its input order.
        /// </summary>
        private Tuple<Item[], Item[]> PartitionByArrow(IEnumerable<Item> items)
        {
            var arrowItems = new List<Item>();
            var nonArrowItems = new List<Item>();
            foreach (var item in items.EmptyIfNull())
                if (item.ItemMaster.Type == ItemCategoryType.Arrow) arrowItems.Add(item);
                else nonArrowItems.Add(item);
            return Tuple.Create(arrowItems.ToArray(), nonArrowItems.ToArray());
        }

        /// <summary>
        /// ソートを行った後、アイテムリストを再設定します。
        /// </summary>
        /// <param name="type">アイテムリストを指定します。</param>
        public void Sort(ItemStorageType type)
        {
            // Any storage type other than Baggage or Storehouse leaves the lists untouched.
            switch (type)
            {
                case ItemStorageType.Baggage:
                    // 並び替えを行い再設定
                    //  同じアイテムをまとめる
                    //  並び替えの順序：装備品＞アイテムカテゴリー＞エンティティＩＤ
                    {
                        var parted = this.PartitionByArrow(BaggageItems.Items);
                        var arrows = parted.Item1;
                        var normals = parted.Item2;
                        // A HashSet gives constant-time lookups for both the predicate and the
                        // comparer input.
                        var equippedItemIds = new HashSet<int>(EquippedItemIds.Items.Select(x => x.Value));
                        Predicate<Item> isEquipped = (Item item) => equippedItemIds.Contains(item.Id);
                        // Arrows are grouped by master and each group is compacted, then
                        // non-arrows are appended. The stable OrderBy then applies ItemComparer,
                        // which receives the equipped IDs.
                        var sortededBaggageItems = arrows
                            .GroupBy(e => e.ItemMaster.Id).SelectMany(e => this.CompactArrows(this.SortByEquipped(e, isEquipped)))
                            .Concat(normals)
                            .OrderBy(e => e, new ItemComparer(equippedItemIds.ToArray()));
                        // Resetting with the sorted array saves it and also re-runs the gallery
                        // registration.
                        ResetBaggageItem(sortededBaggageItems.ToArray());
                        break;
                    }
                case ItemStorageType.Storehouse:
                    // 並び替えを行い再設定
                    //  同じアイテムをまとめる
                    //  並び替えの順序：アイテムカテゴリー＞エンティティＩＤ
                    {
                        var parted = this.PartitionByArrow(StorehouseItems.Items);
                        var arrows = parted.Item1;
                        var normals = parted.Item2;
                        // Same as for the baggage but without equipped ordering: groups are
                        // compacted in their stored order, and the comparer receives an empty ID
                        // array.
                        var sortededStorehouseItems = arrows
                            .GroupBy(e => e.ItemMaster.Id).SelectMany(e => this.CompactArrows(e))
                            .Concat(normals)
                            .OrderBy(e => e, new ItemComparer(Enumerable.Empty<int>().ToArray()));
                        ResetStorehouseItem(sortededStorehouseItems.ToArray());
                        break;
                    }
            }
        }
    }
}
