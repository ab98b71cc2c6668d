/*
 * Holds 27 kinds of master data, each in its own CacheManager that a public IInventory property
 * exposes. The managers are built either around fetch delegates over an IMasterApi with a
 * serializer and storage, or straight from arrays already in memory. The array constructors run
 * With on each array at once, while the API constructor passes With to each manager as a callback,
 * so every element implementing IDependent<MasterRepository> gets this repository. LoadAllAsync
 * loads every manager, either all together or through a TaskQueue given a concurrency limit. It
 * then sets IsLoadCompleted and links each product master back to the character, dungeon,
 * expedition or game setting that references it, throwing if any product stays unlinked.
 * ClearStorage and ClearMemory reset every manager and mark the repository as not loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using WelneLio.Inventories;
using WelneLio.Storage;
using GeneratedCommon;
using GeneratedCommon.Common;
using GeneratedCommon.Tasks;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Every constructor fills all 27 CacheManager fields; the one-argument constructor does so by
    /// chaining to the four-argument one. Only the two array-based constructors start loading on
    /// their own; after the API-based ones, LoadAllAsync must be called.
    /// </summary>
    public class CacheMasterRepository : MasterRepository
    {
        /// <summary>
        /// Finds the master that references this product and stores a back-link on the product,
        /// returning true on the first hit and false when nothing matches. The search goes through
        /// characters, dungeons, expeditions, then game settings, and the first match wins. For
        /// example, if product 42 is the paid unlock of both a character and a dungeon, only
        /// CharacterMaster is set and the dungeons are never searched. OnLoadAllCompleted calls
        /// this once per product, so the lists read here must already be loaded.
        /// </summary>
        private bool SetInvertedMaster(ProductMaster master)
        {
            // CharacterMaster探索
            foreach (var character in this.Characters)
            {
                // A character whose paid unlock condition is null cannot point at a product, so it
                // is skipped rather than compared.
                var option = character.GetUnlockConditionPaid();
                if (option == null)
                    continue;

                // The match is by id, not by reference: the product and the unlock condition only
                // share the value of ProductMasterId.
                if (master.Id == option.ProductMasterId)
                {
                    // Only the one matching link property is written; the product's other link
                    // properties are not changed by this call.
                    master.CharacterMaster = character;
                    // Returning here ends the whole search, so this product is never also linked
                    // to a dungeon, expedition or game setting.
                    return true;
                }
            }

            // DungeonMaster探索
            foreach (var dungeon in this.Dungeons)
            {
                // Dungeons are checked the same way as characters, and those without a paid unlock
                // condition are skipped.
                var option = dungeon.GetUnlockConditionPaid();
                if (option == null)
                    continue;

                if (master.Id == option.ProductMasterId)
                {
                    // This is reached only when no character referenced the product.
                    master.DungeonMaster = dungeon;
                    return true;
                }
            }

            // ExpeditionMaster探索
            foreach (var expedition in this.Expeditions)
            {
                // Expeditions follow the same null-skip and id compare as characters and dungeons.
                var option = expedition.GetUnlockConditionPaid();
                if (option == null)
                    continue;

                if (master.Id == option.ProductMasterId)
                {
                    // This is reached only when neither a character nor a dungeon referenced the
                    // product.
                    master.ExpeditionMaster = expedition;
                    return true;
                }
            }

            // GameSettingMaster探索
            foreach (var gameSetting in this.GameSettings)
            {
                // Each game setting is tested against four discriminator values in turn, and the
                // cast inside each branch is chosen by Discriminator alone. A setting whose
                // Discriminator says Storehouse must really be a GameSettingMasterStorehouse, or
                // the explicit cast throws InvalidCastException.
                if (gameSetting.Discriminator == GameSettingMasterType.Storehouse)
                {
                    // GameSettingMasterStorehouseの探索
                    var storehouse = (GameSettingMasterStorehouse)gameSetting;

                    // GameSettingMasterStorehouseのExtendStorehouseCapacityProductMasterIds
                    if (storehouse.ExtendStorehouseCapacityProductMasterIds.Any(x => x == master.Id))
                    {
                        // A storehouse setting can list several product ids, and matching any one
                        // of them links the product. For example, with ids [5, 9], product 5 and
                        // product 9 both get this same storehouse setting.
                        master.GameSettingMasterStorehouse = storehouse;
                        // The search stops at the first storehouse setting listing the id, even if
                        // a later setting lists it too.
                        return true;
                    }
                }

                // A storehouse setting that did not match falls through to here, but its
                // Discriminator fails this test and the two below, so no wrong cast is attempted.
                if (gameSetting.Discriminator == GameSettingMasterType.Dungeon)
                {
                    // GameSettingMasterDungeonの探索
                    var saladge = (GameSettingMasterDungeon)gameSetting;

                    // GameSettingMasterDungeonのSaladgeProductMasterId
                    if (master.Id == saladge.SalvageProductMasterId)
                    {
                        // The whole dungeon setting is linked; it holds a single product id,
                        // compared with SalvageProductMasterId.
                        master.GameSettingMasterDungeon = saladge;
                        return true;
                    }
                }

                // Home settings are matched by a single id, HideAdBannerProductMasterId, and the
                // whole setting is linked.
                if (gameSetting.Discriminator == GameSettingMasterType.Home)
                {
                    // GameSettingMasterHomeのHideAdBannerProductMasterId
                    var home = (GameSettingMasterHome)gameSetting;

                    if (master.Id == home.HideAdBannerProductMasterId)
                    {
                        master.GameSettingMasterHome = home;
                        return true;
                    }
                }

                // Expedition settings are searched one level deeper, through their ticket list.
                if (gameSetting.Discriminator == GameSettingMasterType.Expedition)
                {
                    // GameSettingMasterExpeditionのExpeditionTicketMasters
                    var expeditionSetting = (GameSettingMasterExpedition)gameSetting;

                    // Unlike the other cases, the match is on each ticket's own ProductMaster.Id,
                    // and the ticket rather than the setting is stored on the product.
                    // FirstOrDefault takes the first ticket with that id, so a second ticket
                    // carrying the same product is ignored. Every ticket must have a non-null
                    // ProductMaster, since its Id is read directly.
                    var ticket = expeditionSetting.ExpeditionTicketMasters.FirstOrDefault(x => x.ProductMaster.Id == master.Id);
                    // No ticket in this setting carries the product, so the loop moves on to the
                    // next game setting.
                    if (ticket != null)
                    {
                        master.ExpeditionTicketMaster = ticket;
                        return true;
                    }
                }
            }

            // No list referenced this product; OnLoadAllCompleted collects its id for the
            // exception it throws.
            return false;
        }

        /// <summary>
        /// ロード済みアルビスホームページのインベントリ
        /// </summary>
        public override IInventory<AliasMaster> Alias => _Alias;
        /// <summary>
        /// This is the backing manager for Alias. Like each of the 26 manager fields below it, it
        /// is assigned in every constructor and is only exposed through a getter-only IInventory
        /// property.
        /// </summary>
        private CacheManager<AliasMaster> _Alias;

        /// <summary>
        /// ロード済みボーナス能力補助抽選のインベントリ
        /// </summary>
        public override IInventory<BonusAbilityLotteryMaster> BonusAbilityLottery => _BonusAbilityLottery;
        private CacheManager<BonusAbilityLotteryMaster> _BonusAbilityLottery;

        /// <summary>
        /// ロード済みタイトルに関係するキャラクタのインベントリ
        /// </summary>
        public override IInventory<CharacterMaster> Character => _Character;
        private CacheManager<CharacterMaster> _Character;

        /// <summary>
        /// ロード済みドラマのインベントリ
        /// </summary>
        public override IInventory<DramaMaster> Drama => _Drama;
        private CacheManager<DramaMaster> _Drama;

        /// <summary>
        /// ロード済みダンジョンのインベントリ
        /// </summary>
        public override IInventory<DungeonMaster> Dungeon => _Dungeon;
        private CacheManager<DungeonMaster> _Dungeon;

        /// <summary>
        /// ロード済み敵ドロップアイテムのインベントリ
        /// </summary>
        public override IInventory<EnemyDropItemMaster> EnemyDropItem => _EnemyDropItem;
        private CacheManager<EnemyDropItemMaster> _EnemyDropItem;

        /// <summary>
        /// ロード済み敵のインベントリ
        /// </summary>
        public override IInventory<EnemyMaster> Enemy => _Enemy;
        private CacheManager<EnemyMaster> _Enemy;

        /// <summary>
        /// ロード済みツアーのインベントリ
        /// </summary>
        public override IInventory<ExpeditionMaster> Expedition => _Expedition;
        private CacheManager<ExpeditionMaster> _Expedition;

        /// <summary>
        /// ロード済み固定フロアデータのインベントリ
        /// </summary>
        public override IInventory<FixedFloorMaster> FixedFloor => _FixedFloor;
        private CacheManager<FixedFloorMaster> _FixedFloor;

        /// <summary>
        /// ロード済みフロアに配置する敵のインベントリ
        /// </summary>
        public override IInventory<FloorEnemyMaster> FloorEnemy => _FloorEnemy;
        private CacheManager<FloorEnemyMaster> _FloorEnemy;

        /// <summary>
        /// ロード済みフロアに配置するアイテムのインベントリ
        /// </summary>
        public override IInventory<FloorItemMaster> FloorItem => _FloorItem;
        private CacheManager<FloorItemMaster> _FloorItem;

        /// <summary>
        /// ロード済みフロアデータのインベントリ
        /// </summary>
        public override IInventory<FloorMaster> Floor => _Floor;
        private CacheManager<FloorMaster> _Floor;

        /// <summary>
        /// ロード済みフロア設定のインベントリ
        /// </summary>
        public override IInventory<FloorSettingMaster> FloorSetting => _FloorSetting;
        private CacheManager<FloorSettingMaster> _FloorSetting;

        /// <summary>
        /// ロード済みフロアに配置する罠のインベントリ
        /// </summary>
        public override IInventory<FloorTrapMaster> FloorTrap => _FloorTrap;
        private CacheManager<FloorTrapMaster> _FloorTrap;

        /// <summary>
        /// ロード済み初期設定のインベントリ
        /// </summary>
        public override IInventory<GameSettingMaster> GameSetting => _GameSetting;
        private CacheManager<GameSettingMaster> _GameSetting;

        /// <summary>
        /// ロード済みプレゼント対象のインベントリ
        /// </summary>
        public override IInventory<GiftMaster> Gift => _Gift;
        private CacheManager<GiftMaster> _Gift;

        /// <summary>
        /// ロード済みヘルプのインベントリ
        /// </summary>
        public override IInventory<HelpMaster> Help => _Help;
        private CacheManager<HelpMaster> _Help;

        /// <summary>
        /// ロード済みアイテムガイドのインベントリ
        /// </summary>
        public override IInventory<ItemGuideMaster> ItemGuide => _ItemGuide;
        private CacheManager<ItemGuideMaster> _ItemGuide;

        /// <summary>
        /// ロード済みアイテムのインベントリ
        /// </summary>
        public override IInventory<ItemMaster> Item => _Item;
        private CacheManager<ItemMaster> _Item;

        /// <summary>
        /// ロード済み言語のインベントリ
        /// </summary>
        public override IInventory<LanguageMaster> Language => _Language;
        private CacheManager<LanguageMaster> _Language;

        /// <summary>
        /// ロード済みプレイヤーレベルのインベントリ
        /// </summary>
        public override IInventory<PlayerExpMaster> PlayerExp => _PlayerExp;
        private CacheManager<PlayerExpMaster> _PlayerExp;

        /// <summary>
        /// ロード済みプロダクトのインベントリ
        /// </summary>
        public override IInventory<ProductMaster> Product => _Product;
        /// <summary>
        /// Product is the kind whose entries receive back-links in OnLoadAllCompleted, through the
        /// Products list it reads.
        /// </summary>
        private CacheManager<ProductMaster> _Product;

        /// <summary>
        /// ロード済みショップのインベントリ
        /// </summary>
        public override IInventory<ShopMaster> Shop => _Shop;
        private CacheManager<ShopMaster> _Shop;

        /// <summary>
        /// ロード済み用語集のインベントリ
        /// </summary>
        public override IInventory<TermDefinitionMaster> TermDefinition => _TermDefinition;
        private CacheManager<TermDefinitionMaster> _TermDefinition;

        /// <summary>
        /// ロード済みヒントのインベントリ
        /// </summary>
        public override IInventory<TipsMaster> Tips => _Tips;
        private CacheManager<TipsMaster> _Tips;

        /// <summary>
        /// ロード済み罠のインベントリ
        /// </summary>
        public override IInventory<TrapMaster> Trap => _Trap;
        private CacheManager<TrapMaster> _Trap;

        /// <summary>
        /// ロード済みギャラリー情報のインベントリ
        /// </summary>
        public override IInventory<GalleryMaster> Gallery => _Gallery;
        private CacheManager<GalleryMaster> _Gallery;

        /// <summary>
        /// Gives every element that implements IDependent&lt;MasterRepository&gt; a reference to
        /// this repository, then returns the same array instance, so the call can wrap an argument
        /// inline. OfType tests the runtime type, so elements that do not implement the interface
        /// and null elements are skipped without a call. A null array makes OfType throw
        /// ArgumentNullException.
        /// </summary>
        private T[] With<T>(T[] items)
        {
            foreach (var e in items.OfType<IDependent<MasterRepository>>())
                e.SetRepository(this);

            return items;
        }

        /// <summary>
        /// This is the single-value form of the same step. For an array argument the compiler
        /// prefers the T[] overload as the more specific match, so this one runs for non-array
        /// values.
        /// </summary>
        private T With<T>(T item)
        {
            // The pattern match avoids a cast exception, so a null item, or one that does not
            // implement the interface, comes back untouched.
            if (item is IDependent<MasterRepository> x)
                x.SetRepository(this);

            return item;
        }

        /// <summary>
        /// Fills in a JsonSerializerFactory and otherwise behaves exactly like the four-argument
        /// constructor, including not starting any load.
        /// </summary>
        public CacheMasterRepository(IMasterApi api, IStorage storage, Func<string, GetMastersOption> getOption) : this(api, storage, new JsonSerializerFactory(), getOption)
        { }

        /// <summary>
        /// Builds each manager from a fetch delegate, the given serializer, With as a callback, the
        /// shared storage and a name string that differs per master kind. Nothing is loaded here,
        /// so IsLoadCompleted stays false and no product back-links exist until LoadAllAsync has
        /// run.
        /// </summary>
        public CacheMasterRepository(IMasterApi api, IStorage storage, ISerializerFactory serialzier, Func<string, GetMastersOption> getOption)
        {
            // The delegate runs getOption on the option string at each call rather than once here,
            // then awaits the API and keeps only the Masters of the response. When api is null, a
            // null delegate is passed instead.
            _Alias = new CacheManager<AliasMaster>(api == null ? null! : async (opt, ct) => (await api.GetAliasMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Alias");
            // Each of the following assignments repeats this pattern; only the master type, the
            // API method and the name string change.
            _BonusAbilityLottery = new CacheManager<BonusAbilityLotteryMaster>(api == null ? null! : async (opt, ct) => (await api.GetBonusAbilityLotteryMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "BonusAbilityLottery");
            _Character = new CacheManager<CharacterMaster>(api == null ? null! : async (opt, ct) => (await api.GetCharacterMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Character");
            _Drama = new CacheManager<DramaMaster>(api == null ? null! : async (opt, ct) => (await api.GetDramaMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Drama");
            _Dungeon = new CacheManager<DungeonMaster>(api == null ? null! : async (opt, ct) => (await api.GetDungeonMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Dungeon");
            _EnemyDropItem = new CacheManager<EnemyDropItemMaster>(api == null ? null! : async (opt, ct) => (await api.GetEnemyDropItemMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "EnemyDropItem");
            _Enemy = new CacheManager<EnemyMaster>(api == null ? null! : async (opt, ct) => (await api.GetEnemyMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Enemy");
            _Expedition = new CacheManager<ExpeditionMaster>(api == null ? null! : async (opt, ct) => (await api.GetExpeditionMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Expedition");
            _FixedFloor = new CacheManager<FixedFloorMaster>(api == null ? null! : async (opt, ct) => (await api.GetFixedFloorMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "FixedFloor");
            _FloorEnemy = new CacheManager<FloorEnemyMaster>(api == null ? null! : async (opt, ct) => (await api.GetFloorEnemyMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "FloorEnemy");
            _FloorItem = new CacheManager<FloorItemMaster>(api == null ? null! : async (opt, ct) => (await api.GetFloorItemMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "FloorItem");
            _Floor = new CacheManager<FloorMaster>(api == null ? null! : async (opt, ct) => (await api.GetFloorMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Floor");
            _FloorSetting = new CacheManager<FloorSettingMaster>(api == null ? null! : async (opt, ct) => (await api.GetFloorSettingMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "FloorSetting");
            _FloorTrap = new CacheManager<FloorTrapMaster>(api == null ? null! : async (opt, ct) => (await api.GetFloorTrapMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "FloorTrap");
            _GameSetting = new CacheManager<GameSettingMaster>(api == null ? null! : async (opt, ct) => (await api.GetGameSettingMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "GameSetting");
            _Gift = new CacheManager<GiftMaster>(api == null ? null! : async (opt, ct) => (await api.GetGiftMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Gift");
            _Help = new CacheManager<HelpMaster>(api == null ? null! : async (opt, ct) => (await api.GetHelpMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Help");
            _ItemGuide = new CacheManager<ItemGuideMaster>(api == null ? null! : async (opt, ct) => (await api.GetItemGuideMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "ItemGuide");
            _Item = new CacheManager<ItemMaster>(api == null ? null! : async (opt, ct) => (await api.GetItemMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Item");
            _Language = new CacheManager<LanguageMaster>(api == null ? null! : async (opt, ct) => (await api.GetLanguageMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Language");
            _PlayerExp = new CacheManager<PlayerExpMaster>(api == null ? null! : async (opt, ct) => (await api.GetPlayerExpMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "PlayerExp");
            _Product = new CacheManager<ProductMaster>(api == null ? null! : async (opt, ct) => (await api.GetProductMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Product");
            _Shop = new CacheManager<ShopMaster>(api == null ? null! : async (opt, ct) => (await api.GetShopMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Shop");
            _TermDefinition = new CacheManager<TermDefinitionMaster>(api == null ? null! : async (opt, ct) => (await api.GetTermDefinitionMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "TermDefinition");
            _Tips = new CacheManager<TipsMaster>(api == null ? null! : async (opt, ct) => (await api.GetTipsMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Tips");
            _Trap = new CacheManager<TrapMaster>(api == null ? null! : async (opt, ct) => (await api.GetTrapMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Trap");
            _Gallery = new CacheManager<GalleryMaster>(api == null ? null! : async (opt, ct) => (await api.GetGalleryMastersAsync(getOption(opt), ct)).Masters, serialzier, x => With(x), storage, "Gallery");
        }

        /// <summary>
        /// Builds the repository from arrays that are already in memory, one per master kind. Each
        /// array goes through With before its manager is created, so its elements already point at
        /// this repository. The trailing optional object parameter is never read.
        /// </summary>
        public CacheMasterRepository(
            AliasMaster[] AliasMaster,
            BonusAbilityLotteryMaster[] BonusAbilityLotteryMaster,
            CharacterMaster[] CharacterMaster,
            DramaMaster[] DramaMaster,
            DungeonMaster[] DungeonMaster,
            EnemyDropItemMaster[] EnemyDropItemMaster,
            EnemyMaster[] EnemyMaster,
            ExpeditionMaster[] ExpeditionMaster,
            FixedFloorMaster[] FixedFloorMaster,
            FloorEnemyMaster[] FloorEnemyMaster,
            FloorItemMaster[] FloorItemMaster,
            FloorMaster[] FloorMaster,
            FloorSettingMaster[] FloorSettingMaster,
            FloorTrapMaster[] FloorTrapMaster,
            GameSettingMaster[] GameSettingMaster,
            GiftMaster[] GiftMaster,
            HelpMaster[] HelpMaster,
            ItemGuideMaster[] ItemGuideMaster,
            ItemMaster[] ItemMaster,
            LanguageMaster[] LanguageMaster,
            PlayerExpMaster[] PlayerExpMaster,
            ProductMaster[] ProductMaster,
            ShopMaster[] ShopMaster,
            TermDefinitionMaster[] TermDefinitionMaster,
            TipsMaster[] TipsMaster,
            TrapMaster[] TrapMaster,
            GalleryMaster[] GalleryMaster,
            object _dummy = default)
        {
            _Alias = new CacheManager<AliasMaster>(With(AliasMaster));
            _BonusAbilityLottery = new CacheManager<BonusAbilityLotteryMaster>(With(BonusAbilityLotteryMaster));
            _Character = new CacheManager<CharacterMaster>(With(CharacterMaster));
            _Drama = new CacheManager<DramaMaster>(With(DramaMaster));
            _Dungeon = new CacheManager<DungeonMaster>(With(DungeonMaster));
            _EnemyDropItem = new CacheManager<EnemyDropItemMaster>(With(EnemyDropItemMaster));
            _Enemy = new CacheManager<EnemyMaster>(With(EnemyMaster));
            _Expedition = new CacheManager<ExpeditionMaster>(With(ExpeditionMaster));
            _FixedFloor = new CacheManager<FixedFloorMaster>(With(FixedFloorMaster));
            _FloorEnemy = new CacheManager<FloorEnemyMaster>(With(FloorEnemyMaster));
            _FloorItem = new CacheManager<FloorItemMaster>(With(FloorItemMaster));
            _Floor = new CacheManager<FloorMaster>(With(FloorMaster));
            _FloorSetting = new CacheManager<FloorSettingMaster>(With(FloorSettingMaster));
            _FloorTrap = new CacheManager<FloorTrapMaster>(With(FloorTrapMaster));
            _GameSetting = new CacheManager<GameSettingMaster>(With(GameSettingMaster));
            _Gift = new CacheManager<GiftMaster>(With(GiftMaster));
            _Help = new CacheManager<HelpMaster>(With(HelpMaster));
            _ItemGuide = new CacheManager<ItemGuideMaster>(With(ItemGuideMaster));
            _Item = new CacheManager<ItemMaster>(With(ItemMaster));
            _Language = new CacheManager<LanguageMaster>(With(LanguageMaster));
            _PlayerExp = new CacheManager<PlayerExpMaster>(With(PlayerExpMaster));
            _Product = new CacheManager<ProductMaster>(With(ProductMaster));
            _Shop = new CacheManager<ShopMaster>(With(ShopMaster));
            _TermDefinition = new CacheManager<TermDefinitionMaster>(With(TermDefinitionMaster));
            _Tips = new CacheManager<TipsMaster>(With(TipsMaster));
            _Trap = new CacheManager<TrapMaster>(With(TrapMaster));
            _Gallery = new CacheManager<GalleryMaster>(With(GalleryMaster));

            // Starts a full load with MasterVersion.Latest but does not await it, so the
            // constructor returns while loading may still be running and IsLoadCompleted stays
            // false until it ends. Any exception raised inside LoadAllAsync, such as the
            // unlinked-product exception, is carried by the returned task, which is handed to
            // FireAndForget instead of being awaited here.
            LoadAllAsync(MasterVersion.Latest).FireAndForget();
        }

        /// <summary>
        /// Works like the array constructor but reads each array from the dictionary under the type
        /// name, for example data["ItemMaster"] for ItemMaster. With a standard Dictionary, a
        /// missing key throws KeyNotFoundException. A value of another type throws
        /// InvalidCastException, and a null value reaches With, whose OfType throws
        /// ArgumentNullException.
        /// </summary>
        public CacheMasterRepository(IDictionary<string, object> data)
        {
            _Alias = new CacheManager<AliasMaster>(With((AliasMaster[])data["AliasMaster"]));
            _BonusAbilityLottery = new CacheManager<BonusAbilityLotteryMaster>(With((BonusAbilityLotteryMaster[])data["BonusAbilityLotteryMaster"]));
            _Character = new CacheManager<CharacterMaster>(With((CharacterMaster[])data["CharacterMaster"]));
            _Drama = new CacheManager<DramaMaster>(With((DramaMaster[])data["DramaMaster"]));
            _Dungeon = new CacheManager<DungeonMaster>(With((DungeonMaster[])data["DungeonMaster"]));
            _EnemyDropItem = new CacheManager<EnemyDropItemMaster>(With((EnemyDropItemMaster[])data["EnemyDropItemMaster"]));
            _Enemy = new CacheManager<EnemyMaster>(With((EnemyMaster[])data["EnemyMaster"]));
            _Expedition = new CacheManager<ExpeditionMaster>(With((ExpeditionMaster[])data["ExpeditionMaster"]));
            _FixedFloor = new CacheManager<FixedFloorMaster>(With((FixedFloorMaster[])data["FixedFloorMaster"]));
            _FloorEnemy = new CacheManager<FloorEnemyMaster>(With((FloorEnemyMaster[])data["FloorEnemyMaster"]));
            _FloorItem = new CacheManager<FloorItemMaster>(With((FloorItemMaster[])data["FloorItemMaster"]));
            _Floor = new CacheManager<FloorMaster>(With((FloorMaster[])data["FloorMaster"]));
            _FloorSetting = new CacheManager<FloorSettingMaster>(With((FloorSettingMaster[])data["FloorSettingMaster"]));
            _FloorTrap = new CacheManager<FloorTrapMaster>(With((FloorTrapMaster[])data["FloorTrapMaster"]));
            _GameSetting = new CacheManager<GameSettingMaster>(With((GameSettingMaster[])data["GameSettingMaster"]));
            _Gift = new CacheManager<GiftMaster>(With((GiftMaster[])data["GiftMaster"]));
            _Help = new CacheManager<HelpMaster>(With((HelpMaster[])data["HelpMaster"]));
            _ItemGuide = new CacheManager<ItemGuideMaster>(With((ItemGuideMaster[])data["ItemGuideMaster"]));
            _Item = new CacheManager<ItemMaster>(With((ItemMaster[])data["ItemMaster"]));
            _Language = new CacheManager<LanguageMaster>(With((LanguageMaster[])data["LanguageMaster"]));
            _PlayerExp = new CacheManager<PlayerExpMaster>(With((PlayerExpMaster[])data["PlayerExpMaster"]));
            _Product = new CacheManager<ProductMaster>(With((ProductMaster[])data["ProductMaster"]));
            _Shop = new CacheManager<ShopMaster>(With((ShopMaster[])data["ShopMaster"]));
            _TermDefinition = new CacheManager<TermDefinitionMaster>(With((TermDefinitionMaster[])data["TermDefinitionMaster"]));
            _Tips = new CacheManager<TipsMaster>(With((TipsMaster[])data["TipsMaster"]));
            _Trap = new CacheManager<TrapMaster>(With((TrapMaster[])data["TrapMaster"]));
            _Gallery = new CacheManager<GalleryMaster>(With((GalleryMaster[])data["GalleryMaster"]));

            // This is the same unawaited load as in the array constructor; it starts only after
            // all 27 dictionary reads have succeeded.
            LoadAllAsync(MasterVersion.Latest).FireAndForget();
        }

        /// <summary>
        /// タスク完了か？
        /// </summary>
        public bool IsLoadCompleted { get; private set; } = false;

        /// <summary>
        /// ロード済みアルビスホームページの読み込み
        /// </summary>
        private Task LoadAliasAsync(string version, CancellationToken ct = default) => _Alias.Load(version, ct);

        /// <summary>
        /// ロード済みボーナス能力補助抽選の読み込み
        /// </summary>
        private Task LoadBonusAbilityLotteryAsync(string version, CancellationToken ct = default) => _BonusAbilityLottery.Load(version, ct);

        /// <summary>
        /// ロード済みタイトルに関係するキャラクタの読み込み
        /// </summary>
        private Task LoadCharacterAsync(string version, CancellationToken ct = default) => _Character.Load(version, ct);

        /// <summary>
        /// ロード済みドラマの読み込み
        /// </summary>
        private Task LoadDramaAsync(string version, CancellationToken ct = default) => _Drama.Load(version, ct);

        /// <summary>
        /// ロード済みダンジョンの読み込み
        /// </summary>
        private Task LoadDungeonAsync(string version, CancellationToken ct = default) => _Dungeon.Load(version, ct);

        /// <summary>
        /// ロード済み敵ドロップアイテムの読み込み
        /// </summary>
        private Task LoadEnemyDropItemAsync(string version, CancellationToken ct = default) => _EnemyDropItem.Load(version, ct);

        /// <summary>
        /// ロード済み敵の読み込み
        /// </summary>
        private Task LoadEnemyAsync(string version, CancellationToken ct = default) => _Enemy.Load(version, ct);

        /// <summary>
        /// ロード済みツアーの読み込み
        /// </summary>
        private Task LoadExpeditionAsync(string version, CancellationToken ct = default) => _Expedition.Load(version, ct);

        /// <summary>
        /// ロード済み固定フロアデータの読み込み
        /// </summary>
        private Task LoadFixedFloorAsync(string version, CancellationToken ct = default) => _FixedFloor.Load(version, ct);

        /// <summary>
        /// ロード済みフロアに配置する敵の読み込み
        /// </summary>
        private Task LoadFloorEnemyAsync(string version, CancellationToken ct = default) => _FloorEnemy.Load(version, ct);

        /// <summary>
        /// ロード済みフロアに配置するアイテムの読み込み
        /// </summary>
        private Task LoadFloorItemAsync(string version, CancellationToken ct = default) => _FloorItem.Load(version, ct);

        /// <summary>
        /// ロード済みフロアデータの読み込み
        /// </summary>
        private Task LoadFloorAsync(string version, CancellationToken ct = default) => _Floor.Load(version, ct);

        /// <summary>
        /// ロード済みフロア設定の読み込み
        /// </summary>
        private Task LoadFloorSettingAsync(string version, CancellationToken ct = default) => _FloorSetting.Load(version, ct);

        /// <summary>
        /// ロード済みフロアに配置する罠の読み込み
        /// </summary>
        private Task LoadFloorTrapAsync(string version, CancellationToken ct = default) => _FloorTrap.Load(version, ct);

        /// <summary>
        /// ロード済み初期設定の読み込み
        /// </summary>
        private Task LoadGameSettingAsync(string version, CancellationToken ct = default) => _GameSetting.Load(version, ct);

        /// <summary>
        /// ロード済みプレゼント対象の読み込み
        /// </summary>
        private Task LoadGiftAsync(string version, CancellationToken ct = default) => _Gift.Load(version, ct);

        /// <summary>
        /// ロード済みヘルプの読み込み
        /// </summary>
        private Task LoadHelpAsync(string version, CancellationToken ct = default) => _Help.Load(version, ct);

        /// <summary>
        /// ロード済みアイテムガイドの読み込み
        /// </summary>
        private Task LoadItemGuideAsync(string version, CancellationToken ct = default) => _ItemGuide.Load(version, ct);

        /// <summary>
        /// ロード済みアイテムの読み込み
        /// </summary>
        private Task LoadItemAsync(string version, CancellationToken ct = default) => _Item.Load(version, ct);

        /// <summary>
        /// ロード済み言語の読み込み
        /// </summary>
        private Task LoadLanguageAsync(string version, CancellationToken ct = default) => _Language.Load(version, ct);

        /// <summary>
        /// ロード済みプレイヤーレベルの読み込み
        /// </summary>
        private Task LoadPlayerExpAsync(string version, CancellationToken ct = default) => _PlayerExp.Load(version, ct);

        /// <summary>
        /// ロード済みプロダクトの読み込み
        /// </summary>
        private Task LoadProductAsync(string version, CancellationToken ct = default) => _Product.Load(version, ct);

        /// <summary>
        /// ロード済みショップの読み込み
        /// </summary>
        private Task LoadShopAsync(string version, CancellationToken ct = default) => _Shop.Load(version, ct);

        /// <summary>
        /// ロード済み用語集の読み込み
        /// </summary>
        private Task LoadTermDefinitionAsync(string version, CancellationToken ct = default) => _TermDefinition.Load(version, ct);

        /// <summary>
        /// ロード済みヒントの読み込み
        /// </summary>
        private Task LoadTipsAsync(string version, CancellationToken ct = default) => _Tips.Load(version, ct);

        /// <summary>
        /// ロード済み罠の読み込み
        /// </summary>
        private Task LoadTrapAsync(string version, CancellationToken ct = default) => _Trap.Load(version, ct);

        /// <summary>
        /// ロード済みギャラリー情報の読み込み
        /// </summary>
        private Task LoadGalleryAsync(string version, CancellationToken ct = default) => _Gallery.Load(version, ct);

        /// <summary>
        /// サーバー上から最新のマスタを読み込み。
        /// MasterVersion.Latest を指定するのがデフォルトの読み込み
        /// </summary>
        /// <param name="versions"></param>
        public async Task LoadAllAsync(MasterVersion versions, CancellationToken ct = default)
        {
            // Starts every manager's load at once and waits for all of them, with each manager
            // getting the version string from its own MasterVersion member. If any load fails,
            // WhenAll faults once all have finished, and the await throws before the finishing
            // steps run, so IsLoadCompleted keeps its previous value.
            await Task.WhenAll(
                LoadAliasAsync(versions.Alias, ct),
                LoadBonusAbilityLotteryAsync(versions.BonusAbilityLottery, ct),
                LoadCharacterAsync(versions.Character, ct),
                LoadDramaAsync(versions.Drama, ct),
                LoadDungeonAsync(versions.Dungeon, ct),
                LoadEnemyDropItemAsync(versions.EnemyDropItem, ct),
                LoadEnemyAsync(versions.Enemy, ct),
                LoadExpeditionAsync(versions.Expedition, ct),
                LoadFixedFloorAsync(versions.FixedFloor, ct),
                LoadFloorEnemyAsync(versions.FloorEnemy, ct),
                LoadFloorItemAsync(versions.FloorItem, ct),
                LoadFloorAsync(versions.Floor, ct),
                LoadFloorSettingAsync(versions.FloorSetting, ct),
                LoadFloorTrapAsync(versions.FloorTrap, ct),
                LoadGameSettingAsync(versions.GameSetting, ct),
                LoadGiftAsync(versions.Gift, ct),
                LoadHelpAsync(versions.Help, ct),
                LoadItemGuideAsync(versions.ItemGuide, ct),
                LoadItemAsync(versions.Item, ct),
                LoadLanguageAsync(versions.Language, ct),
                LoadPlayerExpAsync(versions.PlayerExp, ct),
                LoadProductAsync(versions.Product, ct),
                LoadShopAsync(versions.Shop, ct),
                LoadTermDefinitionAsync(versions.TermDefinition, ct),
                LoadTipsAsync(versions.Tips, ct),
                LoadTrapAsync(versions.Trap, ct),
                LoadGalleryAsync(versions.Gallery, ct),
                Task.CompletedTask);

            // This is set only after every load has finished without error, and before the
            // back-link pass that reads the loaded products.
            IsLoadCompleted = true;
            // Links products to the masters that reference them. If any product stays unlinked
            // this throws, and the whole LoadAllAsync call faults.
            OnLoadAllCompleted();
        }

        /// <summary>
        /// サーバー上から最新のマスタを読み込み。
        /// MasterVersion.Latest を指定するのがデフォルトの読み込み
        /// </summary>
        /// <param name="versions"></param>
        public async Task LoadAllAsync(MasterVersion versions, int concurrencyLimit, CancellationToken ct = default)
        {
            // Wraps the same 27 loads as actions that only start when TaskQueue invokes them, and
            // gives the queue concurrencyLimit. Each action uses the token TaskQueue passes to it
            // as ct_, not ct directly.
            var taskQueue = new TaskQueue(new AsyncAction[] {
                ct_ => LoadAliasAsync(versions.Alias, ct_),
                ct_ => LoadBonusAbilityLotteryAsync(versions.BonusAbilityLottery, ct_),
                ct_ => LoadCharacterAsync(versions.Character, ct_),
                ct_ => LoadDramaAsync(versions.Drama, ct_),
                ct_ => LoadDungeonAsync(versions.Dungeon, ct_),
                ct_ => LoadEnemyDropItemAsync(versions.EnemyDropItem, ct_),
                ct_ => LoadEnemyAsync(versions.Enemy, ct_),
                ct_ => LoadExpeditionAsync(versions.Expedition, ct_),
                ct_ => LoadFixedFloorAsync(versions.FixedFloor, ct_),
                ct_ => LoadFloorEnemyAsync(versions.FloorEnemy, ct_),
                ct_ => LoadFloorItemAsync(versions.FloorItem, ct_),
                ct_ => LoadFloorAsync(versions.Floor, ct_),
                ct_ => LoadFloorSettingAsync(versions.FloorSetting, ct_),
                ct_ => LoadFloorTrapAsync(versions.FloorTrap, ct_),
                ct_ => LoadGameSettingAsync(versions.GameSetting, ct_),
                ct_ => LoadGiftAsync(versions.Gift, ct_),
                ct_ => LoadHelpAsync(versions.Help, ct_),
                ct_ => LoadItemGuideAsync(versions.ItemGuide, ct_),
                ct_ => LoadItemAsync(versions.Item, ct_),
                ct_ => LoadLanguageAsync(versions.Language, ct_),
                ct_ => LoadPlayerExpAsync(versions.PlayerExp, ct_),
                ct_ => LoadProductAsync(versions.Product, ct_),
                ct_ => LoadShopAsync(versions.Shop, ct_),
                ct_ => LoadTermDefinitionAsync(versions.TermDefinition, ct_),
                ct_ => LoadTipsAsync(versions.Tips, ct_),
                ct_ => LoadTrapAsync(versions.Trap, ct_),
                ct_ => LoadGalleryAsync(versions.Gallery, ct_)
            }, concurrencyLimit);

            // The queue runs with the caller's token. The finishing steps below run only if Run
            // completes without throwing.
            await taskQueue.Run(ct);

            // This follows the same finishing order as the other overload: mark the repository
            // loaded, then build the product back-links.
            IsLoadCompleted = true;
            OnLoadAllCompleted();
        }

        /// <summary>
        /// Runs SetInvertedMaster on every product. Where is lazy, so the links are written while
        /// ToArray walks the list, and the array keeps only the ids that found no match. For
        /// products 1, 2 and 3 with only 2 unreferenced, unlinked is [2] and the message ends in
        /// id=2; several misses are joined with commas, as in id=2,5. Products that did match keep
        /// their links even when the exception is thrown.
        /// </summary>
        private void OnLoadAllCompleted()
        {
            // 逆引き(Product -> 各Master) ※ProductMasterを参照しているデータ用
            var unlinked = this.Products.Where(x => !SetInvertedMaster(x)).Select(x => x.Id).ToArray();
            if (unlinked.Any())
                throw new Exception("ProductMasterの逆引きができませんでした id=" + string.Join(",", unlinked));
        }

        /// <summary>
        /// ストレージに保存したデータを削除
        /// </summary>
        public void ClearStorage()
        {
            // Clears each manager's stored data in turn. IsLoadCompleted is then reset, and within
            // this class only LoadAllAsync sets it back to true.
            _Alias.ClearStorage();
            _BonusAbilityLottery.ClearStorage();
            _Character.ClearStorage();
            _Drama.ClearStorage();
            _Dungeon.ClearStorage();
            _EnemyDropItem.ClearStorage();
            _Enemy.ClearStorage();
            _Expedition.ClearStorage();
            _FixedFloor.ClearStorage();
            _FloorEnemy.ClearStorage();
            _FloorItem.ClearStorage();
            _Floor.ClearStorage();
            _FloorSetting.ClearStorage();
            _FloorTrap.ClearStorage();
            _GameSetting.ClearStorage();
            _Gift.ClearStorage();
            _Help.ClearStorage();
            _ItemGuide.ClearStorage();
            _Item.ClearStorage();
            _Language.ClearStorage();
            _PlayerExp.ClearStorage();
            _Product.ClearStorage();
            _Shop.ClearStorage();
            _TermDefinition.ClearStorage();
            _Tips.ClearStorage();
            _Trap.ClearStorage();
            _Gallery.ClearStorage();
            // The reset happens after all 27 clears, so the flag is never false while some
            // managers are still untouched by this call.
            IsLoadCompleted = false;
        }

        /// <summary>
        /// メモリに保存したデータを削除
        /// </summary>
        public void ClearMemory()
        {
            // This is the in-memory counterpart of ClearStorage and also resets IsLoadCompleted.
            // The method itself does not undo back-links already written onto product objects.
            _Alias.ClearMemory();
            _BonusAbilityLottery.ClearMemory();
            _Character.ClearMemory();
            _Drama.ClearMemory();
            _Dungeon.ClearMemory();
            _EnemyDropItem.ClearMemory();
            _Enemy.ClearMemory();
            _Expedition.ClearMemory();
            _FixedFloor.ClearMemory();
            _FloorEnemy.ClearMemory();
            _FloorItem.ClearMemory();
            _Floor.ClearMemory();
            _FloorSetting.ClearMemory();
            _FloorTrap.ClearMemory();
            _GameSetting.ClearMemory();
            _Gift.ClearMemory();
            _Help.ClearMemory();
            _ItemGuide.ClearMemory();
            _Item.ClearMemory();
            _Language.ClearMemory();
            _PlayerExp.ClearMemory();
            _Product.ClearMemory();
            _Shop.ClearMemory();
            _TermDefinition.ClearMemory();
            _Tips.ClearMemory();
            _Trap.ClearMemory();
            _Gallery.ClearMemory();
            // A later LoadAllAsync call is needed for IsLoadCompleted to become true again.
            IsLoadCompleted = false;
        }
    }
}
