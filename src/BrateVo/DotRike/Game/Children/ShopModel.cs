/*
 * Builds the shop's current lineup from shop masters, filtering by dungeon-clear unlock conditions
 * and one-time purchase history, and marks which items are new compared with the last saved
 * lineup. UpdateLineup saves the lineup that later IsNew checks compare against. BuyItem charges
 * gold through the product model, records the purchase and adds the item to the baggage. Both
 * publish the lineup through SellingItemChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    /// <summary>
    /// ショップ関連の処理
    /// </summary>
    public class ShopModel : ChildModelBase
    {
        private MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        private SyncRepository Repository
        {
            get { return Parent.Repository; }
        }

        /// <summary>
        /// 所持アイテムのデータ
        /// </summary>
        public INotifyItemChangedInventory<Item> BaggageItems
        {
            get { return Repository.BaggageItems; }
        }

        //所持金
        public INotifyItemChangedItem<int> Gold
        {
            get { return Repository.Gold; }
        }

        public int GetBaggageCapacity(int characterMasterId)
        {
            return Parent.CharacterModel.GetBaggageCapacity(characterMasterId);
        }

        //ショップラインナップの変更通知
        private Subject<IEnumerable<ShopMaster>> _sellingItemChanged = new Subject<IEnumerable<ShopMaster>>();
        public IObservable<IEnumerable<ShopMaster>> SellingItemChanged { get { return _sellingItemChanged; } }

        //陳列中の商品を取得
        public IEnumerable<ShopMaster> SellingItems
        {
            get
            {
                // Each read re-runs the lazy filter, so results reflect the repository at the
                // moment the sequence is enumerated.
                return GetSellingItems();
            }
        }

        private IEnumerable<ShopMaster> GetSellingItems()
        {
            
            //アンロック済みかつ購入済みでないものを取得
            foreach (var master in Masters.Shops)
            {
                // Sets IsNew on the shared master object as a side effect of enumerating, for
                // every master, including those filtered out.
                master.IsNew = IsNew(master);
                if (IsUnlocked(master.UnlockCondition) && IsAvailablePurchase(master))
                {
                    yield return master;
                }
            }
        }

        //ダンジョンCLE解除
        private bool IsUnlocked(UnlockConditionDungeon c)
        {
            //無条件
            if(c == null)
            {
                return true;
            }
            // Unlocked when the dungeon's record reaches the required count: with Count 3, an
            // AchievedCount of 3 unlocks and 2 does not. A dungeon with no record stays locked.
            var record = Repository.DungeonRecords.GetItem(c.DungeonMasterId.ToIdentity());
            if(record != null && record.AchievedCount >= c.Count)
            {
                return true;
            }
            return false;
        }

        private bool IsAvailablePurchase(ShopMaster master)
        {
            // Always-sold items stay in the lineup after purchase. Others drop out once their id
            // is in the purchased list, which is detected by comparing the alias lookup with
            // default(Id).
            if(master.SellingType == SellingType.Always)
            {
                return true;
            }
            //取り扱いID
            return Repository.PurchasedShopMasterIds.GetItemByAliased(master.Id) == default(Id);
        }

        private bool IsNew(ShopMaster master)
        {
            // An empty lineup means none has been saved yet, so nothing is flagged as new rather
            // than everything.
            if (!Repository.ShopLineupIds.Items.Any())
            {
                //ラインナップが作られていなければ新商品もない
                return false;
            }
            return Repository.ShopLineupIds.GetItemByAliased(master.Id) == default(Id);
        }

        //陳列中の商品を更新
        public void UpdateLineup()
        {
            // Replaces the saved lineup with the ids currently on sale, then saves.
            var ids = SellingItems.Select(y => new Id(y.Id));
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(Repository.ShopLineupIds), InventoryItemChangedArg.Reset(ids)));
            Parent.SaveAll();

            // Subscribers receive a lazy sequence, and IsNew flags are set when they enumerate it,
            // compared against the lineup stored at that moment.
            _sellingItemChanged.OnNext(SellingItems);
        }

        /// <summary>
        /// アイテム購入
        /// </summary>
        public bool BuyItem(ShopMaster master, int characterMasterId)
        {
            // Charges SellingPrice first; if gold is short, returns false with no purchase
            // recorded and no item added.
            if(!Parent.ProductModel.PurchaseWithGold(master.SellingPrice))
            {
                return false;
            }

            //一度限りのアイテム
            var purchasedShopMasterIds = Repository.PurchasedShopMasterIds.Items.ToList();
            // Records each bought master id once, Always items included, by resetting the list to
            // its old contents plus this id.
            if (!purchasedShopMasterIds.Contains((Id)master.Id))
            {
                purchasedShopMasterIds.Add((Id)master.Id);
                Repository.ChangeImmediate(
                    new SyncDifferenceItem(
                        nameof(Repository.PurchasedShopMasterIds),
                        InventoryItemChangedArg.Reset(purchasedShopMasterIds.Select(x => new Id(x.Value)))));
                Parent.SaveAll();
            }
            

            //アイテムを持ち物に追加
            var item = new Item(
                Parent.ItemModel.GetMaxItemId() + 1,
                master.Item.ItemMasterId,
                master.Item.Value,
                null,
                false
                );
            // The new item takes an id one above the largest existing item id reported by the item
            // model.
            Parent.ItemModel.AddBaggageItem(new[] { item });

            // Re-publishes the lineup so that one-time items just bought drop out of views.
            _sellingItemChanged.OnNext(SellingItems);
            return true;
        }
    }
}
