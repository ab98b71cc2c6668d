/*
 * Loads 27 tables of game master data and serves them by key or as whole sequences. The static
 * LoadAsync reads each table as bytes from a resource provider and deserializes it into an array.
 * It then passes all 27 arrays, in a fixed order, to the CacheMasterRepository constructor, and
 * that object supplies the abstract inventory properties. Each keyed lookup turns its int, enum or
 * string key into an Identity and asks the matching inventory's GetItem. The typed game setting
 * properties fetch fixed GameSetting IDs through that same path and cast the record to a narrower
 * type. An instance only exists once LoadAsync has loaded every table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Inventories;
using WelneLio.Resource;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
	/// <summary>
	/// マスターデータリポジトリ
	/// </summary>
	public abstract class MasterRepository
	{
		/// <summary>Aliasインベントリ</summary>
		public abstract IInventory<AliasMaster> Alias { get; }
	
		/// <summary>BonusAbilityLotteryインベントリ</summary>
		public abstract IInventory<BonusAbilityLotteryMaster> BonusAbilityLottery { get; }
	
		/// <summary>Characterインベントリ</summary>
		public abstract IInventory<CharacterMaster> Character { get; }
	
		/// <summary>Dramaインベントリ</summary>
		public abstract IInventory<DramaMaster> Drama { get; }
	
		/// <summary>Dungeonインベントリ</summary>
		public abstract IInventory<DungeonMaster> Dungeon { get; }
	
		/// <summary>EnemyDropItemインベントリ</summary>
		public abstract IInventory<EnemyDropItemMaster> EnemyDropItem { get; }
	
		/// <summary>Enemyインベントリ</summary>
		public abstract IInventory<EnemyMaster> Enemy { get; }
	
		/// <summary>Expeditionインベントリ</summary>
		public abstract IInventory<ExpeditionMaster> Expedition { get; }
	
		/// <summary>FixedFloorインベントリ</summary>
		public abstract IInventory<FixedFloorMaster> FixedFloor { get; }
	
		/// <summary>FloorEnemyインベントリ</summary>
		public abstract IInventory<FloorEnemyMaster> FloorEnemy { get; }
	
		/// <summary>FloorItemインベントリ</summary>
		public abstract IInventory<FloorItemMaster> FloorItem { get; }
	
		/// <summary>Floorインベントリ</summary>
		public abstract IInventory<FloorMaster> Floor { get; }
	
		/// <summary>FloorSettingインベントリ</summary>
		public abstract IInventory<FloorSettingMaster> FloorSetting { get; }
	
		/// <summary>FloorTrapインベントリ</summary>
		public abstract IInventory<FloorTrapMaster> FloorTrap { get; }
	
		/// <summary>GameSettingインベントリ</summary>
		public abstract IInventory<GameSettingMaster> GameSetting { get; }
	
		/// <summary>Giftインベントリ</summary>
		public abstract IInventory<GiftMaster> Gift { get; }
	
		/// <summary>Helpインベントリ</summary>
		public abstract IInventory<HelpMaster> Help { get; }
	
		/// <summary>ItemGuideインベントリ</summary>
		public abstract IInventory<ItemGuideMaster> ItemGuide { get; }
	
		/// <summary>Itemインベントリ</summary>
		public abstract IInventory<ItemMaster> Item { get; }
	
		/// <summary>Languageインベントリ</summary>
		public abstract IInventory<LanguageMaster> Language { get; }
	
		/// <summary>PlayerExpインベントリ</summary>
		public abstract IInventory<PlayerExpMaster> PlayerExp { get; }
	
		/// <summary>Productインベントリ</summary>
		public abstract IInventory<ProductMaster> Product { get; }
	
		/// <summary>Shopインベントリ</summary>
		public abstract IInventory<ShopMaster> Shop { get; }
	
		/// <summary>TermDefinitionインベントリ</summary>
		public abstract IInventory<TermDefinitionMaster> TermDefinition { get; }
	
		/// <summary>Tipsインベントリ</summary>
		public abstract IInventory<TipsMaster> Tips { get; }
	
		/// <summary>Trapインベントリ</summary>
		public abstract IInventory<TrapMaster> Trap { get; }
	
		/// <summary>Galleryインベントリ</summary>
		public abstract IInventory<GalleryMaster> Gallery { get; }


		/// <summary>
		/// GameSetting[0]: DungeonSetting を取得します。
		/// </summary>
		public GameSettingMasterDungeon DungeonSettingMaster => (GameSettingMasterDungeon)GetGameSetting(0);

		/// <summary>
		/// GameSetting[1]: DramaSetting を取得します。
		/// </summary>
		public GameSettingMasterDrama DramaSettingMaster => (GameSettingMasterDrama)GetGameSetting(1);

		/// <summary>
		/// GameSetting[2]: StorehouseSetting を取得します。
		/// </summary>
		public GameSettingMasterStorehouse StorehouseSettingMaster => (GameSettingMasterStorehouse)GetGameSetting(2);

		/// <summary>
		/// GameSetting[4]: ExpeditionSetting を取得します。
		/// </summary>
		public GameSettingMasterExpedition ExpeditionSettingMaster => (GameSettingMasterExpedition)GetGameSetting(4);

		/// <summary>
		/// GameSetting[5]: HomeSetting を取得します。
		/// </summary>
		public GameSettingMasterHome HomeSettingMaster => (GameSettingMasterHome)GetGameSetting(5);

		/// <summary>
		/// GameSetting[6]: GiftSetting を取得します。
		/// </summary>
		public GameSettingMasterGifts GiftSettingMaster => (GameSettingMasterGifts)GetGameSetting(6);

		/// <summary>
		/// GameSetting[7]: OptionMenuSetting を取得します。
		/// </summary>
		public GameSettingMasterOptionMenu OptionMenuSettingMaster => (GameSettingMasterOptionMenu)GetGameSetting(7);

		/// <summary>
		/// GameSetting[8]: GalleryRewardSetting を取得します。
		/// </summary>
		public GameSettingMasterGalleryReward GalleryRewardSettingMaster => (GameSettingMasterGalleryReward)GetGameSetting(8);


		/// <summary>
		/// IDを指定して<see cref="AliasMaster"/>を取得します。
		/// </summary>
		public AliasMaster GetAlias(int? id) => GetAlias(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="AliasMaster"/>を取得します。
		/// </summary>
		public AliasMaster GetAlias(Identity id)
		{
			// Both Alias lookups end here. The int? overload converts its key with ToIdentity and
			// calls this one, so a record found by either key form comes from the same Alias
			// inventory call.
			var item = Alias.GetItem(id);
			// The inventory's result is returned unchanged, with no null check or fallback. A key
			// with no record behaves however IInventory.GetItem handles it, and every other
			// Identity overload in this class works the same way.
			return item;
		}

		/// <summary>
		/// <see cref="AliasMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<AliasMaster> Aliass => Alias.Items;


		/// <summary>
		/// IDを指定して<see cref="BonusAbilityLotteryMaster"/>を取得します。
		/// </summary>
		public BonusAbilityLotteryMaster GetBonusAbilityLottery(ItemCategoryType? id) => GetBonusAbilityLottery(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="BonusAbilityLotteryMaster"/>を取得します。
		/// </summary>
		public BonusAbilityLotteryMaster GetBonusAbilityLottery(Identity id)
		{
			// Keys for this table are ItemCategoryType values, not ints. The enum overload
			// converts a category through ToIdentity, and GetItem returns a single record, so a
			// caller reaches one lottery entry per category Identity.
			var item = BonusAbilityLottery.GetItem(id);
			// The lottery record is passed straight through. Choosing among its entries is left to
			// the caller.
			return item;
		}

		/// <summary>
		/// <see cref="BonusAbilityLotteryMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<BonusAbilityLotteryMaster> BonusAbilityLotterys => BonusAbilityLottery.Items;


		/// <summary>
		/// IDを指定して<see cref="CharacterMaster"/>を取得します。
		/// </summary>
		public CharacterMaster GetCharacter(int? id) => GetCharacter(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="CharacterMaster"/>を取得します。
		/// </summary>
		public CharacterMaster GetCharacter(Identity id)
		{
			// The int? overload turns a character ID into an Identity before it gets here. Code
			// that already holds an Identity can call this overload directly and skip the
			// conversion.
			var item = Character.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="CharacterMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<CharacterMaster> Characters => Character.Items;


		/// <summary>
		/// IDを指定して<see cref="DramaMaster"/>を取得します。
		/// </summary>
		public DramaMaster GetDrama(int? id) => GetDrama(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="DramaMaster"/>を取得します。
		/// </summary>
		public DramaMaster GetDrama(Identity id)
		{
			// Same two-step path as the other tables: the key is converted once in the int?
			// overload, and only this method touches the Drama inventory.
			var item = Drama.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="DramaMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<DramaMaster> Dramas => Drama.Items;


		/// <summary>
		/// IDを指定して<see cref="DungeonMaster"/>を取得します。
		/// </summary>
		public DungeonMaster GetDungeon(int? id) => GetDungeon(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="DungeonMaster"/>を取得します。
		/// </summary>
		public DungeonMaster GetDungeon(Identity id)
		{
			// Dungeon records are looked up by Identity only at this point. The Dungeons property
			// reads the same inventory's Items, so a record found here also appears in that
			// sequence.
			var item = Dungeon.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="DungeonMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<DungeonMaster> Dungeons => Dungeon.Items;


		/// <summary>
		/// IDを指定して<see cref="EnemyDropItemMaster"/>を取得します。
		/// </summary>
		public EnemyDropItemMaster GetEnemyDropItem(int? id) => GetEnemyDropItem(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="EnemyDropItemMaster"/>を取得します。
		/// </summary>
		public EnemyDropItemMaster GetEnemyDropItem(Identity id)
		{
			var item = EnemyDropItem.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="EnemyDropItemMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<EnemyDropItemMaster> EnemyDropItems => EnemyDropItem.Items;


		/// <summary>
		/// IDを指定して<see cref="EnemyMaster"/>を取得します。
		/// </summary>
		public EnemyMaster GetEnemy(int? id) => GetEnemy(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="EnemyMaster"/>を取得します。
		/// </summary>
		public EnemyMaster GetEnemy(Identity id)
		{
			var item = Enemy.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="EnemyMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<EnemyMaster> Enemys => Enemy.Items;


		/// <summary>
		/// IDを指定して<see cref="ExpeditionMaster"/>を取得します。
		/// </summary>
		public ExpeditionMaster GetExpedition(int? id) => GetExpedition(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="ExpeditionMaster"/>を取得します。
		/// </summary>
		public ExpeditionMaster GetExpedition(Identity id)
		{
			// Expedition lookups follow the shared pattern. The typed ExpeditionSettingMaster
			// property does not come through here: it reads GameSetting ID 4, not this inventory.
			var item = Expedition.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="ExpeditionMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<ExpeditionMaster> Expeditions => Expedition.Items;


		/// <summary>
		/// IDを指定して<see cref="FixedFloorMaster"/>を取得します。
		/// </summary>
		public FixedFloorMaster GetFixedFloor(int? id) => GetFixedFloor(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="FixedFloorMaster"/>を取得します。
		/// </summary>
		public FixedFloorMaster GetFixedFloor(Identity id)
		{
			var item = FixedFloor.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="FixedFloorMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<FixedFloorMaster> FixedFloors => FixedFloor.Items;


		/// <summary>
		/// IDを指定して<see cref="FloorEnemyMaster"/>を取得します。
		/// </summary>
		public FloorEnemyMaster GetFloorEnemy(int? id) => GetFloorEnemy(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="FloorEnemyMaster"/>を取得します。
		/// </summary>
		public FloorEnemyMaster GetFloorEnemy(Identity id)
		{
			var item = FloorEnemy.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="FloorEnemyMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<FloorEnemyMaster> FloorEnemys => FloorEnemy.Items;


		/// <summary>
		/// IDを指定して<see cref="FloorItemMaster"/>を取得します。
		/// </summary>
		public FloorItemMaster GetFloorItem(int? id) => GetFloorItem(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="FloorItemMaster"/>を取得します。
		/// </summary>
		public FloorItemMaster GetFloorItem(Identity id)
		{
			var item = FloorItem.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="FloorItemMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<FloorItemMaster> FloorItems => FloorItem.Items;


		/// <summary>
		/// IDを指定して<see cref="FloorMaster"/>を取得します。
		/// </summary>
		public FloorMaster GetFloor(int? id) => GetFloor(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="FloorMaster"/>を取得します。
		/// </summary>
		public FloorMaster GetFloor(Identity id)
		{
			// Floor records live in their own inventory, separate from FixedFloor, FloorEnemy,
			// FloorItem, FloorSetting and FloorTrap. A floor ID looked up here says nothing about
			// a match in those tables.
			var item = Floor.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="FloorMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<FloorMaster> Floors => Floor.Items;


		/// <summary>
		/// IDを指定して<see cref="FloorSettingMaster"/>を取得します。
		/// </summary>
		public FloorSettingMaster GetFloorSetting(int? id) => GetFloorSetting(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="FloorSettingMaster"/>を取得します。
		/// </summary>
		public FloorSettingMaster GetFloorSetting(Identity id)
		{
			var item = FloorSetting.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="FloorSettingMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<FloorSettingMaster> FloorSettings => FloorSetting.Items;


		/// <summary>
		/// IDを指定して<see cref="FloorTrapMaster"/>を取得します。
		/// </summary>
		public FloorTrapMaster GetFloorTrap(int? id) => GetFloorTrap(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="FloorTrapMaster"/>を取得します。
		/// </summary>
		public FloorTrapMaster GetFloorTrap(Identity id)
		{
			var item = FloorTrap.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="FloorTrapMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<FloorTrapMaster> FloorTraps => FloorTrap.Items;


		/// <summary>
		/// IDを指定して<see cref="GameSettingMaster"/>を取得します。
		/// </summary>
		public GameSettingMaster GetGameSetting(int? id) => GetGameSetting(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="GameSettingMaster"/>を取得します。
		/// </summary>
		public GameSettingMaster GetGameSetting(Identity id)
		{
			// The typed setting properties call the int? overload with the fixed IDs 0, 1, 2 and 4
			// to 8 and then cast the result. For example, DramaSettingMaster asks for
			// GetGameSetting(1), arrives here with that Identity, and casts the record to
			// GameSettingMasterDrama. If the record at that ID has another type, the explicit cast
			// throws InvalidCastException.
			var item = GameSetting.GetItem(id);
			// The record is returned as the base GameSettingMaster type. Only the typed properties
			// narrow it, so a direct caller of this method must downcast it to reach fields of a
			// subtype.
			return item;
		}

		/// <summary>
		/// <see cref="GameSettingMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<GameSettingMaster> GameSettings => GameSetting.Items;


		/// <summary>
		/// IDを指定して<see cref="GiftMaster"/>を取得します。
		/// </summary>
		public GiftMaster GetGift(int? id) => GetGift(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="GiftMaster"/>を取得します。
		/// </summary>
		public GiftMaster GetGift(Identity id)
		{
			// Gift records come from their own inventory. GiftSettingMaster is a different record,
			// GameSetting ID 6, fetched through the GameSetting lookup instead.
			var item = Gift.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="GiftMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<GiftMaster> Gifts => Gift.Items;


		/// <summary>
		/// IDを指定して<see cref="HelpMaster"/>を取得します。
		/// </summary>
		public HelpMaster GetHelp(int? id) => GetHelp(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="HelpMaster"/>を取得します。
		/// </summary>
		public HelpMaster GetHelp(Identity id)
		{
			var item = Help.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="HelpMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<HelpMaster> Helps => Help.Items;


		/// <summary>
		/// IDを指定して<see cref="ItemGuideMaster"/>を取得します。
		/// </summary>
		public ItemGuideMaster GetItemGuide(int? id) => GetItemGuide(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="ItemGuideMaster"/>を取得します。
		/// </summary>
		public ItemGuideMaster GetItemGuide(Identity id)
		{
			var item = ItemGuide.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="ItemGuideMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<ItemGuideMaster> ItemGuides => ItemGuide.Items;


		/// <summary>
		/// IDを指定して<see cref="ItemMaster"/>を取得します。
		/// </summary>
		public ItemMaster GetItem(int? id) => GetItem(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="ItemMaster"/>を取得します。
		/// </summary>
		public ItemMaster GetItem(Identity id)
		{
			// Item.GetItem calls the method of the inventory held in the Item property, not this
			// class's GetItem overloads. The call does not recurse, even though the names match.
			var item = Item.GetItem(id);
			// Note that this class's own GetItem methods return ItemMaster only. A caller who
			// wants some other table must use that table's named lookup.
			return item;
		}

		/// <summary>
		/// <see cref="ItemMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<ItemMaster> Items => Item.Items;


		/// <summary>
		/// IDを指定して<see cref="LanguageMaster"/>を取得します。
		/// </summary>
		public LanguageMaster GetLanguage(LanguageCode? id) => GetLanguage(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="LanguageMaster"/>を取得します。
		/// </summary>
		public LanguageMaster GetLanguage(Identity id)
		{
			// Keys for this table are LanguageCode values. The enum overload converts the code
			// through ToIdentity, so one language record is reached per code Identity.
			var item = Language.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="LanguageMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<LanguageMaster> Languages => Language.Items;


		/// <summary>
		/// IDを指定して<see cref="PlayerExpMaster"/>を取得します。
		/// </summary>
		public PlayerExpMaster GetPlayerExp(int? id) => GetPlayerExp(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="PlayerExpMaster"/>を取得します。
		/// </summary>
		public PlayerExpMaster GetPlayerExp(Identity id)
		{
			// Player experience rows share the int-keyed pattern. Whatever the key means, this
			// method only resolves it through the PlayerExp inventory.
			var item = PlayerExp.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="PlayerExpMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<PlayerExpMaster> PlayerExps => PlayerExp.Items;


		/// <summary>
		/// IDを指定して<see cref="ProductMaster"/>を取得します。
		/// </summary>
		public ProductMaster GetProduct(int? id) => GetProduct(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="ProductMaster"/>を取得します。
		/// </summary>
		public ProductMaster GetProduct(Identity id)
		{
			var item = Product.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="ProductMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<ProductMaster> Products => Product.Items;


		/// <summary>
		/// IDを指定して<see cref="ShopMaster"/>を取得します。
		/// </summary>
		public ShopMaster GetShop(int? id) => GetShop(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="ShopMaster"/>を取得します。
		/// </summary>
		public ShopMaster GetShop(Identity id)
		{
			var item = Shop.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="ShopMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<ShopMaster> Shops => Shop.Items;


		/// <summary>
		/// IDを指定して<see cref="TermDefinitionMaster"/>を取得します。
		/// </summary>
		public TermDefinitionMaster GetTermDefinition(string id) => GetTermDefinition(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="TermDefinitionMaster"/>を取得します。
		/// </summary>
		public TermDefinitionMaster GetTermDefinition(Identity id)
		{
			// The string overload reaches this method. ToIdentity on a string can only be an
			// extension method, so calling it on a null string does not throw at the call site;
			// what it returns then depends on ToIdentity.
			var item = TermDefinition.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="TermDefinitionMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<TermDefinitionMaster> TermDefinitions => TermDefinition.Items;


		/// <summary>
		/// IDを指定して<see cref="TipsMaster"/>を取得します。
		/// </summary>
		public TipsMaster GetTips(int? id) => GetTips(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="TipsMaster"/>を取得します。
		/// </summary>
		public TipsMaster GetTips(Identity id)
		{
			// Tips keeps the table name as written, so its sequence property ends up named Tipss,
			// just as Alias gives Aliass.
			var item = Tips.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="TipsMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<TipsMaster> Tipss => Tips.Items;


		/// <summary>
		/// IDを指定して<see cref="TrapMaster"/>を取得します。
		/// </summary>
		public TrapMaster GetTrap(int? id) => GetTrap(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="TrapMaster"/>を取得します。
		/// </summary>
		public TrapMaster GetTrap(Identity id)
		{
			var item = Trap.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="TrapMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<TrapMaster> Traps => Trap.Items;


		/// <summary>
		/// IDを指定して<see cref="GalleryMaster"/>を取得します。
		/// </summary>
		public GalleryMaster GetGallery(int? id) => GetGallery(id.ToIdentity());

		/// <summary>
		/// IDを指定して<see cref="GalleryMaster"/>を取得します。
		/// </summary>
		public GalleryMaster GetGallery(Identity id)
		{
			// Gallery is the last table in the class, and it is also the last one LoadAsync reads
			// and the last constructor argument. Keeping those three positions in step matters
			// when tables are added.
			var item = Gallery.GetItem(id);
			return item;
		}

		/// <summary>
		/// <see cref="GalleryMaster"/>リストを取得します。
		/// </summary>
		public IEnumerable<GalleryMaster> Gallerys => Gallery.Items;


		/// <summary>
		/// Tables are read one after another: each resource load is awaited before the next starts.
		/// If any load or deserialization throws, the exception leaves this method, and no
		/// repository is built from the tables read so far.
		/// </summary>
		public static async Task<MasterRepository> LoadAsync(IResourceProvider rp, ISerializerFactory serializer, CancellationToken ct)
        {
            // The resource key is the record type name written twice around a dot, here
            // AliasMaster.AliasMaster. Renaming a record type without renaming its resource makes
            // this load look up a different key.
            byte[] dataAlias = await rp.LoadAsync<byte[]>("AliasMaster.AliasMaster");
			AliasMaster[] itemsAlias;
            // The loaded bytes are wrapped in a MemoryStream because Deserialize reads from a
            // stream. The using block disposes the stream right after the array is built.
            using (var ms = new MemoryStream(dataAlias))
			{
				// The whole table is deserialized at once as an array of records. The serializer
				// object passed in decides the wire format for every table.
				itemsAlias = serializer.Deserialize<AliasMaster[]>(ms);
			}
            // Each block uses its own data and items variables, so a block copied for a new table
            // must get new names. Reusing an old variable would hand one table's array to
            // another's constructor slot.
            byte[] dataBonusAbilityLottery = await rp.LoadAsync<byte[]>("BonusAbilityLotteryMaster.BonusAbilityLotteryMaster");
			BonusAbilityLotteryMaster[] itemsBonusAbilityLottery;
            using (var ms = new MemoryStream(dataBonusAbilityLottery))
			{
				// This array becomes the source for the ItemCategoryType-keyed lookups once it is
				// passed to the constructor below.
				itemsBonusAbilityLottery = serializer.Deserialize<BonusAbilityLotteryMaster[]>(ms);
			}
            byte[] dataCharacter = await rp.LoadAsync<byte[]>("CharacterMaster.CharacterMaster");
			CharacterMaster[] itemsCharacter;
            using (var ms = new MemoryStream(dataCharacter))
			{
				itemsCharacter = serializer.Deserialize<CharacterMaster[]>(ms);
			}
            byte[] dataDrama = await rp.LoadAsync<byte[]>("DramaMaster.DramaMaster");
			DramaMaster[] itemsDrama;
            using (var ms = new MemoryStream(dataDrama))
			{
				itemsDrama = serializer.Deserialize<DramaMaster[]>(ms);
			}
            byte[] dataDungeon = await rp.LoadAsync<byte[]>("DungeonMaster.DungeonMaster");
			DungeonMaster[] itemsDungeon;
            using (var ms = new MemoryStream(dataDungeon))
			{
				itemsDungeon = serializer.Deserialize<DungeonMaster[]>(ms);
			}
            byte[] dataEnemyDropItem = await rp.LoadAsync<byte[]>("EnemyDropItemMaster.EnemyDropItemMaster");
			EnemyDropItemMaster[] itemsEnemyDropItem;
            using (var ms = new MemoryStream(dataEnemyDropItem))
			{
				itemsEnemyDropItem = serializer.Deserialize<EnemyDropItemMaster[]>(ms);
			}
            byte[] dataEnemy = await rp.LoadAsync<byte[]>("EnemyMaster.EnemyMaster");
			EnemyMaster[] itemsEnemy;
            using (var ms = new MemoryStream(dataEnemy))
			{
				itemsEnemy = serializer.Deserialize<EnemyMaster[]>(ms);
			}
            byte[] dataExpedition = await rp.LoadAsync<byte[]>("ExpeditionMaster.ExpeditionMaster");
			ExpeditionMaster[] itemsExpedition;
            using (var ms = new MemoryStream(dataExpedition))
			{
				itemsExpedition = serializer.Deserialize<ExpeditionMaster[]>(ms);
			}
            byte[] dataFixedFloor = await rp.LoadAsync<byte[]>("FixedFloorMaster.FixedFloorMaster");
			FixedFloorMaster[] itemsFixedFloor;
            using (var ms = new MemoryStream(dataFixedFloor))
			{
				itemsFixedFloor = serializer.Deserialize<FixedFloorMaster[]>(ms);
			}
            byte[] dataFloorEnemy = await rp.LoadAsync<byte[]>("FloorEnemyMaster.FloorEnemyMaster");
			FloorEnemyMaster[] itemsFloorEnemy;
            using (var ms = new MemoryStream(dataFloorEnemy))
			{
				itemsFloorEnemy = serializer.Deserialize<FloorEnemyMaster[]>(ms);
			}
            byte[] dataFloorItem = await rp.LoadAsync<byte[]>("FloorItemMaster.FloorItemMaster");
			FloorItemMaster[] itemsFloorItem;
            using (var ms = new MemoryStream(dataFloorItem))
			{
				itemsFloorItem = serializer.Deserialize<FloorItemMaster[]>(ms);
			}
            byte[] dataFloor = await rp.LoadAsync<byte[]>("FloorMaster.FloorMaster");
			FloorMaster[] itemsFloor;
            using (var ms = new MemoryStream(dataFloor))
			{
				itemsFloor = serializer.Deserialize<FloorMaster[]>(ms);
			}
            byte[] dataFloorSetting = await rp.LoadAsync<byte[]>("FloorSettingMaster.FloorSettingMaster");
			FloorSettingMaster[] itemsFloorSetting;
            using (var ms = new MemoryStream(dataFloorSetting))
			{
				itemsFloorSetting = serializer.Deserialize<FloorSettingMaster[]>(ms);
			}
            byte[] dataFloorTrap = await rp.LoadAsync<byte[]>("FloorTrapMaster.FloorTrapMaster");
			FloorTrapMaster[] itemsFloorTrap;
            using (var ms = new MemoryStream(dataFloorTrap))
			{
				itemsFloorTrap = serializer.Deserialize<FloorTrapMaster[]>(ms);
			}
            // These records back the typed setting properties. The serialized data must carry
            // subtype instances at IDs 0, 1, 2 and 4 to 8, or those properties' casts fail when
            // read.
            byte[] dataGameSetting = await rp.LoadAsync<byte[]>("GameSettingMaster.GameSettingMaster");
			GameSettingMaster[] itemsGameSetting;
            using (var ms = new MemoryStream(dataGameSetting))
			{
				// The array is declared as the base GameSettingMaster type. Any subtype instances
				// in it come from the serializer's handling of the data, not from this code.
				itemsGameSetting = serializer.Deserialize<GameSettingMaster[]>(ms);
			}
            byte[] dataGift = await rp.LoadAsync<byte[]>("GiftMaster.GiftMaster");
			GiftMaster[] itemsGift;
            using (var ms = new MemoryStream(dataGift))
			{
				itemsGift = serializer.Deserialize<GiftMaster[]>(ms);
			}
            byte[] dataHelp = await rp.LoadAsync<byte[]>("HelpMaster.HelpMaster");
			HelpMaster[] itemsHelp;
            using (var ms = new MemoryStream(dataHelp))
			{
				itemsHelp = serializer.Deserialize<HelpMaster[]>(ms);
			}
            byte[] dataItemGuide = await rp.LoadAsync<byte[]>("ItemGuideMaster.ItemGuideMaster");
			ItemGuideMaster[] itemsItemGuide;
            using (var ms = new MemoryStream(dataItemGuide))
			{
				itemsItemGuide = serializer.Deserialize<ItemGuideMaster[]>(ms);
			}
            byte[] dataItem = await rp.LoadAsync<byte[]>("ItemMaster.ItemMaster");
			ItemMaster[] itemsItem;
            using (var ms = new MemoryStream(dataItem))
			{
				itemsItem = serializer.Deserialize<ItemMaster[]>(ms);
			}
            // Language records are loaded like the others, even though their lookups use
            // LanguageCode keys. The key form only matters later, in GetLanguage.
            byte[] dataLanguage = await rp.LoadAsync<byte[]>("LanguageMaster.LanguageMaster");
			LanguageMaster[] itemsLanguage;
            using (var ms = new MemoryStream(dataLanguage))
			{
				itemsLanguage = serializer.Deserialize<LanguageMaster[]>(ms);
			}
            byte[] dataPlayerExp = await rp.LoadAsync<byte[]>("PlayerExpMaster.PlayerExpMaster");
			PlayerExpMaster[] itemsPlayerExp;
            using (var ms = new MemoryStream(dataPlayerExp))
			{
				itemsPlayerExp = serializer.Deserialize<PlayerExpMaster[]>(ms);
			}
            byte[] dataProduct = await rp.LoadAsync<byte[]>("ProductMaster.ProductMaster");
			ProductMaster[] itemsProduct;
            using (var ms = new MemoryStream(dataProduct))
			{
				itemsProduct = serializer.Deserialize<ProductMaster[]>(ms);
			}
            byte[] dataShop = await rp.LoadAsync<byte[]>("ShopMaster.ShopMaster");
			ShopMaster[] itemsShop;
            using (var ms = new MemoryStream(dataShop))
			{
				itemsShop = serializer.Deserialize<ShopMaster[]>(ms);
			}
            // The string-keyed table loads the same way as the int-keyed ones. Only the lookup
            // overloads differ in the key type they accept.
            byte[] dataTermDefinition = await rp.LoadAsync<byte[]>("TermDefinitionMaster.TermDefinitionMaster");
			TermDefinitionMaster[] itemsTermDefinition;
            using (var ms = new MemoryStream(dataTermDefinition))
			{
				itemsTermDefinition = serializer.Deserialize<TermDefinitionMaster[]>(ms);
			}
            byte[] dataTips = await rp.LoadAsync<byte[]>("TipsMaster.TipsMaster");
			TipsMaster[] itemsTips;
            using (var ms = new MemoryStream(dataTips))
			{
				itemsTips = serializer.Deserialize<TipsMaster[]>(ms);
			}
            byte[] dataTrap = await rp.LoadAsync<byte[]>("TrapMaster.TrapMaster");
			TrapMaster[] itemsTrap;
            using (var ms = new MemoryStream(dataTrap))
			{
				itemsTrap = serializer.Deserialize<TrapMaster[]>(ms);
			}
            // This is the final resource read. Once it succeeds, all 27 arrays are ready for the
            // constructor.
            byte[] dataGallery = await rp.LoadAsync<byte[]>("GalleryMaster.GalleryMaster");
			GalleryMaster[] itemsGallery;
            using (var ms = new MemoryStream(dataGallery))
			{
				// The Gallery array is filled inside the using block. Like every other array here,
				// it stays usable after its MemoryStream is disposed.
				itemsGallery = serializer.Deserialize<GalleryMaster[]>(ms);
			}
            // The arrays are passed by position in the same order as the abstract properties. Each
            // argument has a distinct record type, so a mix-up that pairs an array with the wrong
            // type fails to compile. Adding a table needs an abstract property, a load block and a
            // constructor argument at the matching position.
            return new CacheMasterRepository(
			    itemsAlias,
			    itemsBonusAbilityLottery,
			    itemsCharacter,
			    itemsDrama,
			    itemsDungeon,
			    itemsEnemyDropItem,
			    itemsEnemy,
			    itemsExpedition,
			    itemsFixedFloor,
			    itemsFloorEnemy,
			    itemsFloorItem,
			    itemsFloor,
			    itemsFloorSetting,
			    itemsFloorTrap,
			    itemsGameSetting,
			    itemsGift,
			    itemsHelp,
			    itemsItemGuide,
			    itemsItem,
			    itemsLanguage,
			    itemsPlayerExp,
			    itemsProduct,
			    itemsShop,
			    itemsTermDefinition,
			    itemsTips,
			    itemsTrap,
			    itemsGallery
			);
        }
	}
}
