/*
 * Turns a product master into its in-game effect, optionally after charging gold, by handing the
 * work to the sibling models reached through Parent.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GeneratedCommon.Repository;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    public class ProductModel : ChildModelBase
    {
        private MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        private SyncRepository Repository
        {
            get { return Parent.Repository; }
        }

        public WelneLio.Inventories.INotifyItemChangedItem<int> Gold
        {
            get { return Repository.Gold; }
        }

        public void Purchase(int productMasterId)
        {
            // Applies the product without charging any gold.
            var master = Parent.Masters.GetProduct(productMasterId);
            Purchase(master);
        }

        /// <summary>
        /// 購入対象のアイテムを所持金で購入（一部マスターのみ）
        /// </summary>
        public bool PurchaseWithGold(ProductMaster master)
        {
            // Products without a price cannot be bought with gold; nothing is charged or granted.
            if(!master.Price.HasValue)
            {
                return false;
            }
            // Gold is deducted before the effect is applied; if the balance is short, neither
            // happens.
            if(!PurchaseWithGold(master.Price.Value))
            {
                return false;
            }
            //所持金から購入できたら購入処理
            Purchase(master);
            return true;
        }

        //所持金から購入
        public bool PurchaseWithGold(int price)
        {
            //所持金の確認
            if (Parent.ItemModel.Gold.Item < price)
            {
                return false;
            }
            // The check allows spending the whole balance: with 100 gold, a price of 100 passes
            // and leaves 0, while a price of 101 fails and leaves gold unchanged.
            Parent.ItemModel.AddGold(-price);
            return true;
        }

        //購入
        private void Purchase(ProductMaster master)
        {
            //種類ごとの処理
            if(master.CharacterMaster != null)
            {
                // Checks run in a fixed order, and the first non-null master reference decides the
                // single effect applied. A product carrying several references gets only the first
                // effect, and one with none does nothing.
                Parent.CharacterModel.UnlockCharacter(master.CharacterMaster.Id);
                return;
            }
            if(master.DungeonMaster != null)
            {
                Parent.DungeonModel.UnlockDungeon(master.DungeonMaster.Id);
                return;
            }
            if(master.ExpeditionMaster != null)
            {
                Parent.ExpeditionModel.UnlockExpedition(master.ExpeditionMaster.Id);
                return;
            }
            if(master.GameSettingMasterStorehouse != null)
            {
                // Passes the product's own Id, not an id taken from the storehouse setting.
                Parent.ItemModel.ExtendStorehouseCapacity(master.Id);
                return;
            }
            if(master.GameSettingMasterDungeon != null)
            {
                Parent.DungeonModel.UnlockDungeonSalvation();
                return;
            }
            if(master.GameSettingMasterHome != null)
            {
                Parent.HomeModel.UnlockHideAdBanner();
                return;
            }
            if(master.ExpeditionTicketMaster != null)
            {
                // The ticket master's Value is passed on as it is.
                Parent.ExpeditionModel.AddExpeditionTicket(master.ExpeditionTicketMaster.Value);
            }
        }

    }
}
