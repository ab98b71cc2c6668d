/*
 * Builds the view models for the game's dialogs on top of one GameModel. The constructor stores
 * the game, and the properties forward to its sub-models and master repository. Each Create method
 * makes one new dialog model, passing the caller's arguments straight through and adding whichever
 * shared models that dialog's constructor needs. Nothing is cached or reused, so two calls return
 * two separate models. The factory checks no argument itself, leaving nulls and out-of-range
 * values to the dialog models.
 */
using InGame;
using BrateVo.DotRike.Development;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Home;

namespace BrateVo.DotRike.Pages
{
    public class DialogModelFactory
    {
        /// <summary>
        /// Game is stored without a null check. A null game only fails when a property, or a Create
        /// method that reads a shared model, is first used. Methods such as CreateDungeonMenu,
        /// which touch no model, still work.
        /// </summary>
        public DialogModelFactory(GameModel game)
        {
            Game = game;
        }

        /// <summary>
        /// The private setter fixes the game after construction, so every dialog model this factory
        /// builds draws on the same GameModel.
        /// </summary>
        public GameModel Game { get; private set; }

        /// <summary>
        /// Each forwarding property reads through Game on every access instead of caching. A dialog
        /// created later therefore gets whatever sub-model the game holds at that moment.
        /// </summary>
        public DungeonModel DungeonModel
        {
            get { return this.Game.DungeonModel; }
        }

        public ReadDramaModel ReadDramaModel
        {
            get { return this.Game.ReadDramaModel; }
        }

        public ItemModel ItemModel
        {
            get { return this.Game.ItemModel; }
        }

        public ExpeditionModel ExpeditionModel
        {
            get { return this.Game.ExpeditionModel; }
        }

        public CharacterModel CharacterModel
        {
            get { return this.Game.CharacterModel; }
        }

        /// <summary>
        /// CreateDungeonSetting, CreateSoundSetting and CreateOptionMenu all take this value, so
        /// those three dialogs read their options from the same game.
        /// </summary>
        public OptionModel OptionModel
        {
            get { return this.Game.OptionModel; }
        }

        public ProductModel ProductModel
        {
            get { return this.Game.ProductModel; }
        }

        public ShopModel ShopModel
        {
            get { return this.Game.ShopModel; }
        }

        public GalleryModel GalleryModel
        {
            get { return this.Game.GalleryModel; }
        }

        public HomeModel HomeModel
        {
            get { return this.Game.HomeModel; }
        }

        /// <summary>
        /// Masters is passed alongside master ids, as in CreateDungeonDetail or CreateShopPurchase.
        /// It also goes to dialogs that take no id, like CreateMemories.
        /// </summary>
        public MasterRepository Masters
        {
            get { return this.Game.Masters; }
        }

        /// <summary>
        /// Needs only Masters, unlike the two debug methods below, which are handed the whole
        /// GameModel.
        /// </summary>
        public DebugDramaTestDialogModel CreateDebugDramaTest()
        {
            var modeler = new DebugDramaTestDialogModel(Masters);
            return modeler;
        }

        /// <summary>
        /// InGame.Dungeon is spelled out because, inside BrateVo.DotRike.Pages, the bare name
        /// Dungeon resolves first to the Pages.Dungeon namespace.
        /// </summary>
        public DebugDungeonDialogModel CreateDebugDungeon(MainSystem sys, InGame.Dungeon dungeon)
        {
            var modeler = new DebugDungeonDialogModel(Game, sys, dungeon);
            return modeler;
        }

        public DebugInfoDialogModel CreateDebugInfo(DebugInfoViewModel debugInfo)
        {
            var modeler = new DebugInfoDialogModel(Game, debugInfo);
            return modeler;
        }

        /// <summary>
        /// val2 may be null, letting a caller edit one range or two; it is passed on unchanged.
        /// </summary>
        public DebugRangeEditorDialogModel CreateDebugRangeEditor(string title, string description, RangedValue val1, RangedValue? val2)
        {
            var modeler = new DebugRangeEditorDialogModel(title, description, val1, val2);
            return modeler;
        }

        /// <summary>
        /// Reads no shared model: the player, turn count, next exp, timer and actor path all come
        /// from the caller, so the dialog shows exactly the values given.
        /// </summary>
        public DungeonCharacterStatusDialogModel CreateDungeonCharacterStatus(Player player, int dungeonTurnCount, int nextExp, PlayTimer playTimer, string actorPath)
        {
            var modeler = new DungeonCharacterStatusDialogModel(player, dungeonTurnCount, nextExp, playTimer, actorPath);
            return modeler;
        }

        public DungeonMenuDialogModel CreateDungeonMenu(bool isTutorial)
        {
            var modeler = new DungeonMenuDialogModel(isTutorial);
            return modeler;
        }

        /// <summary>
        /// isEquipped is a delegate, so the equipped state is worked out each time the dialog model
        /// invokes it, not frozen here. The factory does not enumerate items either.
        /// </summary>
        public DungeonSalvagedItemDialogModel CreateDungeonSalvagedItem(System.Collections.Generic.IEnumerable<Item> items, System.Func<Item, bool> isEquipped, bool isEquippedItemCursed)
        {
            var model = new DungeonSalvagedItemDialogModel(items, isEquipped, isEquippedItemCursed);
            return model;
        }

        /// <summary>
        /// Both overloads build the same model type. This one takes the operation mode outright;
        /// the next takes isPutting plus a getFootItem callback, which yields the floor item only
        /// when invoked.
        /// </summary>
        public DungeonItemOperationDialogModel CreateDungeonItemOperation(DungeonItemOperationMode mode, Player player, DungeonItem item)
        {
            var model = new DungeonItemOperationDialogModel(mode, player, item);
            return model;
        }

        public DungeonItemOperationDialogModel CreateDungeonItemOperation(Player player, DungeonItem item, bool isPutting, System.Func<FieldItemContentModel> getFootItem)
        {
            var model = new DungeonItemOperationDialogModel(player, item, isPutting, getFootItem);
            return model;
        }

        /// <summary>
        /// Adds Masters to the caller's items; the factory forwards the array reference without
        /// copying it.
        /// </summary>
        public DungeonItemRetrievalDialogModel CreateDungeonItemRetrieval(Item[] items)
        {
            var model = new DungeonItemRetrievalDialogModel(items, this.Masters);
            return model;
        }

        /// <summary>
        /// scrollPosition is forwarded with no clamping or range check.
        /// </summary>
        public DungeonItemSelectionDialogModel CreateDungeonItemSelection(Player player, bool isCrystal, float scrollPosition)
        {
            var model = new DungeonItemSelectionDialogModel(player, isCrystal, scrollPosition);
            return model;
        }

        /// <summary>
        /// Of the two replay overloads, this one takes only the foot item, and the next also takes
        /// the item being used.
        /// </summary>
        public DungeonItemSelectionReplayDialogModel CreateDungeonItemSelectionReplay(Player player, DungeonItem footItem)
        {
            var model = new DungeonItemSelectionReplayDialogModel(player, footItem);
            return model;
        }

        public DungeonItemSelectionReplayDialogModel CreateDungeonItemSelectionReplay(Player player, DungeonItem useItem, DungeonItem footItem)
        {
            var model = new DungeonItemSelectionReplayDialogModel(player, useItem, footItem);
            return model;
        }

        /// <summary>
        /// messages is not enumerated here, so a deferred query runs only when the dialog model
        /// reads it. Each element is one string array.
        /// </summary>
        public DungeonMessageHistoryDialogModel CreateDungeonMessageHistory(System.Collections.Generic.IEnumerable<string[]> messages)
        {
            var modeler = new DungeonMessageHistoryDialogModel(messages);
            return modeler;
        }

        public DungeonSettingDialogModel CreateDungeonSetting()
        {
            var modeler = new DungeonSettingDialogModel(OptionModel);
            return modeler;
        }

        /// <summary>
        /// The three overloads differ only in what they add to items: an operation mode, nothing,
        /// or an isEquipped callback. The argument list picks which constructor runs at compile
        /// time.
        /// </summary>
        public DungeonTargetItemSelectionDialogModel CreateDungeonTargetItemSelection(DungeonItemOperationMode mode, System.Collections.Generic.IEnumerable<DungeonItem> items)
        {
            var model = new DungeonTargetItemSelectionDialogModel(mode, items);
            return model;
        }

        public DungeonTargetItemSelectionDialogModel CreateDungeonTargetItemSelection(System.Collections.Generic.IEnumerable<DungeonItem> items)
        {
            var model = new DungeonTargetItemSelectionDialogModel(items);
            return model;
        }

        public DungeonTargetItemSelectionDialogModel CreateDungeonTargetItemSelection(System.Collections.Generic.IEnumerable<DungeonItem> items, System.Func<DungeonItem, bool> isEquipped)
        {
            var model = new DungeonTargetItemSelectionDialogModel(items, isEquipped);
            return model;
        }

        /// <summary>
        /// The short overload below leaves isSuppressible and isCancellable to the model's own
        /// constructor.
        /// </summary>
        public DungeonTipsDialogModel CreateDungeonTips(TipsMaster master, bool isSuppressible, bool isCancellable)
        {
            var model = new DungeonTipsDialogModel(master, isSuppressible, isCancellable);
            return model;
        }

        public DungeonTipsDialogModel CreateDungeonTips(TipsMaster master)
        {
            var model = new DungeonTipsDialogModel(master);
            return model;
        }

        public DungeonTrapOperationDialogModel CreateDungeonTrapOperation(Trap trap)
        {
            var model = new DungeonTrapOperationDialogModel(trap);
            return model;
        }

        public CharacterSelectionDialogModel CreateCharacterSelection(int dungeonMasterId, int characterMasterId)
        {
            var model = new CharacterSelectionDialogModel(Masters, CharacterModel, ItemModel, DungeonModel, dungeonMasterId, characterMasterId);
            return model;
        }

        public CreditTitleDialogModel CreateCreditTitle(bool isAutomaticOnly)
        {
            var model = new CreditTitleDialogModel(isAutomaticOnly);
            return model;
        }

        public DungeonCheckpointDialogModel CreateDungeonCheckpoint(int dungeonMasterId, Checkpoint checkpoint)
        {
            var model = new DungeonCheckpointDialogModel(Masters, dungeonMasterId, checkpoint);
            return model;
        }

        /// <summary>
        /// Unlike CreateCharacterSelection, this constructor takes both ids before the shared
        /// models. Both are int, so swapping dungeonMasterId and characterMasterId would still
        /// compile; keep the order when editing.
        /// </summary>
        public DungeonConfirmationDialogModel CreateDungeonConfirmation(int dungeonMasterId, int characterMasterId)
        {
            var model = new DungeonConfirmationDialogModel(dungeonMasterId, characterMasterId, Masters, ItemModel, DungeonModel);
            return model;
        }

        public DungeonDetailDialogModel CreateDungeonDetail(int dungeonMasterId)
        {
            var model = new DungeonDetailDialogModel(Masters, DungeonModel, dungeonMasterId);
            return model;
        }

        /// <summary>
        /// Only DungeonModel is passed, and the caller supplies no id.
        /// </summary>
        public DungeonSelectionDialogModel CreateDungeonSelection()
        {
            var model = new DungeonSelectionDialogModel(DungeonModel);
            return model;
        }

        public ExpeditionDetailDialogModel CreateExpeditionDetail(int expeditionMasterId)
        {
            var model = new ExpeditionDetailDialogModel(Masters, ExpeditionModel, expeditionMasterId);
            return model;
        }

        /// <summary>
        /// Expedition progress and result and the two gallery details read no shared model; they
        /// are built purely from caller arguments.
        /// </summary>
        public ExpeditionProgressDialogModel CreateExpeditionProgress(CurrentExpedition currentExpedition)
        {
            var model = new ExpeditionProgressDialogModel(currentExpedition);
            return model;
        }

        public ExpeditionResultDialogModel CreateExpeditionResult(Item rewardItem, ResultType resultType)
        {
            var model = new ExpeditionResultDialogModel(rewardItem, resultType);
            return model;
        }

        public ExpeditionSelectionDialogModel CreateExpeditionSelection()
        {
            var model = new ExpeditionSelectionDialogModel(ExpeditionModel, Masters);
            return model;
        }

        /// <summary>
        /// index is not checked against contentModels. With three entries only 0, 1 and 2 name an
        /// element, and any other value reaches the model as is.
        /// </summary>
        public EnemyGalleryDetailDialogModel CreateEnemyGalleryDetail(int index, EnemyGallerySelectionContentModel[] contentModels)
        {
            var model = new EnemyGalleryDetailDialogModel(index, contentModels);
            return model;
        }

        public ItemGalleryDetailDialogModel CreateItemGalleryDetail(int index, ItemGallerySelectionContentModel[] contentModels)
        {
            var model = new ItemGalleryDetailDialogModel(index, contentModels);
            return model;
        }

        /// <summary>
        /// The recorder comes from the caller, while GalleryModel and Masters come from the game.
        /// </summary>
        public GallerySelectionDialogModel CreateGallerySelection(GalleryMasterType type, DungeonAchievementRecorder dungeonAchievementRecorder)
        {
            var model = new GallerySelectionDialogModel(type, dungeonAchievementRecorder, GalleryModel, Masters);
            return model;
        }

        public GotBreadDialogModel CreateGotBread(ItemMaster itemMaster)
        {
            var model = new GotBreadDialogModel(itemMaster);
            return model;
        }

        /// <summary>
        /// canEquip and isEquipped come from the caller and are not checked against ItemModel here.
        /// </summary>
        public HomeItemOperationDialogModel CreateHomeItemOperation(Item item, bool canEquip, bool isEquipped, ItemStorageType selectionType)
        {
            var model = new HomeItemOperationDialogModel(ItemModel, item, canEquip, isEquipped, selectionType);
            return model;
        }

        /// <summary>
        /// A null selectedCharacterMasterId is forwarded as null.
        /// </summary>
        public HomeItemSelectionDialogModel CreateHomeItemSelection(ItemStorageType type, int? selectedCharacterMasterId)
        {
            var model = new HomeItemSelectionDialogModel(ItemModel, CharacterModel, type, selectedCharacterMasterId);
            return model;
        }

        public HomeItemSellingDialogModel CreateHomeItemSelling(Item[] items)
        {
            var model = new HomeItemSellingDialogModel(ItemModel, items);
            return model;
        }

        public HowToPlayDialogModel CreateHowToPlay(string title, DocumentItem[] items)
        {
            var model = new HowToPlayDialogModel(title, items);
            return model;
        }

        public MemoriesDialogModel CreateMemories()
        {
            var model = new MemoriesDialogModel(Masters, GalleryModel);
            return model;
        }

        public OneTimeGiftItemDialogModel CreateOneTimeGiftItem(GiftMaster giftMaster)
        {
            var model = new OneTimeGiftItemDialogModel(giftMaster);
            return model;
        }

        /// <summary>
        /// Uses four game parts: OptionModel, DungeonModel, HomeModel and Masters. It is the only
        /// Create method that reads HomeModel.
        /// </summary>
        public OptionMenuDialogModel CreateOptionMenu()
        {
            var model = new OptionMenuDialogModel(OptionModel, DungeonModel, HomeModel, Masters);
            return model;
        }

        public PlayRecordDialogModel CreatePlayRecord()
        {
            var model = new PlayRecordDialogModel(Masters, DungeonModel, GalleryModel);
            return model;
        }

        /// <summary>
        /// This is the only user of ProductModel, and both format strings pass through untouched.
        /// </summary>
        public PurchaseDialogModel CreatePurchase(ProductMaster master, string confirmationTextFormat, string resultTextFormat)
        {
            var model = new PurchaseDialogModel(ProductModel, master, confirmationTextFormat, resultTextFormat);
            return model;
        }

        public PuzzleFloorSelectionDialogModel CreatePuzzleFloorSelection(int dungeonMasterId)
        {
            // Here the id comes first and the shared models follow, the reverse of
            // CreateDungeonDetail.
            var model = new PuzzleFloorSelectionDialogModel(dungeonMasterId, DungeonModel, ItemModel);
            return model;
        }

        /// <summary>
        /// This is the only Create method that reads ReadDramaModel.
        /// </summary>
        public RankingSelectionDialogModel CreateRankingSelection()
        {
            var model = new RankingSelectionDialogModel(DungeonModel, ReadDramaModel);
            return model;
        }

        /// <summary>
        /// This is the only Create method that reads ShopModel; CreateShopPurchase instead takes a
        /// shop id with Masters and ItemModel.
        /// </summary>
        public ShopDialogModel CreateShop(int characterMasterId)
        {
            var model = new ShopDialogModel(ShopModel, characterMasterId);
            return model;
        }

        public ShopPurchaseDialogModel CreateShopPurchase(int shopMasterId)
        {
            var model = new ShopPurchaseDialogModel(Masters, ItemModel, shopMasterId);
            return model;
        }

        public SoundSettingDialogModel CreateSoundSetting()
        {
            var model = new SoundSettingDialogModel(OptionModel);
            return model;
        }

        public SupportMenuDialogModel CreateSupportMenu(OptionMenuSupport optionMenuSupport)
        {
            var model = new SupportMenuDialogModel(optionMenuSupport);
            return model;
        }

        public TicketShopDialogModel CreateTicketShop()
        {
            var model = new TicketShopDialogModel(Masters, ExpeditionModel);
            return model;
        }

        /// <summary>
        /// ErrorDialogModel stores the three strings, and ErrorDialog applies them when its data
        /// context is set.
        /// </summary>
        public ErrorDialogModel CreateError(string title, string description, string closeBtnLabel)
        {
            var model = new ErrorDialogModel(title, description, closeBtnLabel);
            return model;
        }

        /// <summary>
        /// The model only stores description and imageId. ImageDialog reads both when it starts and
        /// again whenever its data context changes.
        /// </summary>
        public BrateVo.DotRike.Pages.Dungeon.ImageDialogModel CreateImage(string description, int imageId)
        {
            var model = new BrateVo.DotRike.Pages.Dungeon.ImageDialogModel(description, imageId);
            return model;
        }

        /// <summary>
        /// The caller's LocalizationManager is passed along with Masters.
        /// </summary>
        public LanguageSelectionDialogModel CreateLanguageSelection(LocalizationManager manager)
        {
            var model = new LanguageSelectionDialogModel(Masters, manager);
            return model;
        }

        public CommonInputDialogModel CreateCommonInput(string titleText, string defaultText)
        {
            var model = new CommonInputDialogModel(titleText, defaultText);
            return model;
        }

        /// <summary>
        /// The replay variant below takes the same result and models but no protectButtonEnabled
        /// flag.
        /// </summary>
        public AdventureResultDetailDialogModel CreateAdventureResultDetail(AdventureResult result, bool protectButtonEnabled)
        {
            var model = new AdventureResultDetailDialogModel(Masters, result, DungeonModel, protectButtonEnabled);
            return model;
        }

        public AdventureResultDetailReplayDialogModel CreateAdventureResultDetailReplay(AdventureResult result)
        {
            var model = new AdventureResultDetailReplayDialogModel(Masters, result, DungeonModel);
            return model;
        }

        /// <summary>
        /// Both lap record dialogs, live and replay, use only the result itself.
        /// </summary>
        public AdventureResultLapRecordDialogModel CreateAdventureResultLapRecord(AdventureResult adventureResult)
        {
            var model = new AdventureResultLapRecordDialogModel(adventureResult);
            return model;
        }

        public AdventureResultLapRecordReplayDialogModel CreateAdventureResultLapRecordReplay(AdventureResult adventureResult)
        {
            var model = new AdventureResultLapRecordReplayDialogModel(adventureResult);
            return model;
        }

        /// <summary>
        /// The full overload passes an id, the result and Masters; the empty one below passes only
        /// DungeonModel.
        /// </summary>
        public AdventureResultSelectionDialogModel CreateAdventureResultSelection(int dungeonMasterId, AdventureResult adventureResult)
        {
            var model = new AdventureResultSelectionDialogModel(DungeonModel, dungeonMasterId, adventureResult, Masters);
            return model;
        }

        public AdventureResultSelectionDialogModel CreateAdventureResultSelection()
        {
            var model = new AdventureResultSelectionDialogModel(DungeonModel);
            return model;
        }
    }
}
