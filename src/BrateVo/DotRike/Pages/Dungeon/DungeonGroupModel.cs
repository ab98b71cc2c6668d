/*
 * Holds the inputs for one run of the dungeon page, and picks its execution mode from the
 * constructor or factory used: a player-selected dungeon, a replay of a stored result or of JSON,
 * an expedition, the opening or the ending. Each constructor fills only the fields its mode needs,
 * so the others stay at their defaults, such as zero IDs and null results. The game-wide models
 * are read through the shared GameModel on every access, while the master repository is captured
 * once. GetDungeon wraps the group in the DungeonPageModel that the page binds to.
 */
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonGroupModel
    {
        /// <summary>
        /// Source for every pass-through model property and for the factory methods that build
        /// follow-up groups.
        /// </summary>
        private GameModel _game;
        public DungeonGroupModel(GameModel gameModel)
        {
            _game = gameModel;
            Mode = ExecMode.Dungeon;
            Masters = gameModel.Masters;
        }

        public DungeonGroupModel(GameModel gameModel, int dungeonMasterId, int characterMasterId, int selectedFloorNumber = 1, int playerLevel = 1)
        {
            _game = gameModel;
            Mode = ExecMode.Dungeon;
            Masters = gameModel.Masters;
            SelectedDungeonMasterId = dungeonMasterId;
            SelectedCharacterMasterId = characterMasterId;
            SelectedFloorNumber = selectedFloorNumber;
            PlayerLevel = playerLevel;
        }

        public DungeonGroupModel(GameModel gameModel, ExpeditionResult expeditionResult)
        {
            _game = gameModel;
            Mode = ExecMode.Expedition;
            Masters = gameModel.Masters;
            ExpeditionResult = expeditionResult;
        }

        public DungeonGroupModel(GameModel gameModel, AdventureResult adventureResult)
        {
            _game = gameModel;
            Mode = ExecMode.DungeonReplay;
            Masters = gameModel.Masters;
            AdventureResult = adventureResult;
        }

        public DungeonGroupModel(GameModel gameModel, string json)
        {
            _game = gameModel;
            Mode = ExecMode.DungeonReplayFromJson;
            Masters = gameModel.Masters;
            // The JSON is parsed once, here in the constructor, so the page later replays from the
            // deserialized DungeonReplayData and not from the string.
            DungeonReplayData = new JsonSerializerFactory().DeserializeFromString<DungeonReplayData>(json);
        }

        /// <summary>
        /// Each call builds a new page model, which takes its own copy of the current equipment and
        /// baggage.
        /// </summary>
        public DungeonPageModel GetDungeon()
        {
            return new DungeonPageModel(this);
        }

        /// <summary>
        /// These properties read the GameModel on each access, so they return whatever model it
        /// holds at that moment rather than one fixed at construction.
        /// </summary>
        public DungeonModel DungeonModel { get { return _game.DungeonModel; } }

        public ItemGuideModel ItemGuideModel { get { return _game.ItemGuide; } }

        public OptionModel OptionModel { get { return _game.OptionModel; } }

        public ReadDramaModel ReadDramaModel { get { return _game.ReadDramaModel; } }

        public ReadTipsModel ReadTipsModel { get { return _game.ReadTipsModel; } }

        public ItemModel ItemModel { get { return _game.ItemModel; } }

        public GalleryModel GalleryModel { get { return _game.GalleryModel; } }

        public MasterRepository Masters { get; private set; }

        public int SelectedDungeonMasterId { get; private set; }

        public int SelectedCharacterMasterId { get; private set; }

        public int SelectedFloorNumber { get; private set; }

        public int PlayerLevel { get; private set; }

        public ExpeditionResult ExpeditionResult { get; private set; }

        public AdventureResult AdventureResult { get; private set; }

        public ExecMode Mode { get; private set; }

        public DungeonReplayData DungeonReplayData { get; private set; }

        /// <summary>
        /// Lets a resumed run replace the dungeon and character with the ones saved in the
        /// interruption data.
        /// </summary>
        internal void SetSelectedIds(int dungeonMasterId, int characterMasterId)
        {
            SelectedDungeonMasterId = dungeonMasterId;
            SelectedCharacterMasterId = characterMasterId;
        }

        public static DungeonGroupModel CreateModelForOpening(GameModel gameModel)
        {
            // Starts from the plain dungeon constructor and then overrides Mode in the object
            // initializer, which the private setter allows inside this class; the selected IDs
            // stay 0.
            return new DungeonGroupModel(gameModel) { Mode = ExecMode.Opening };
        }

        public static DungeonGroupModel CreateModelForEnding(GameModel gameModel, int characterMasterId)
        {
            // Passes dungeon ID 0 and leaves floor and level at their defaults of 1. The character
            // ID is the value the ending later receives, and Mode is then switched to Ending.
            return new DungeonGroupModel(gameModel, 0, characterMasterId) { Mode = ExecMode.Ending };
        }

        public DungeonGroupModel CreateModelForEnding()
        {
            // Reuses the character selected in this group, including one restored through
            // SetSelectedIds.
            return CreateModelForEnding(_game, SelectedCharacterMasterId);
        }

        public DungeonGroupModel CreateModelForTutorial()
        {
            // Builds a new Dungeon-mode group on the tutorial dungeon with the tutorial character
            // from the dungeon settings master, leaving floor and level at 1. It expects
            // FindTutorialDungeonMasterId to yield a value.
            return new DungeonGroupModel(_game, _game.DungeonModel.FindTutorialDungeonMasterId().Value, Masters.DungeonSettingMaster.TutorialCharacterMasterId);
        }

        public enum ExecMode
        {
            // プレイヤーの選択からの開始
            Dungeon,

            // 前回のリプレイ
            DungeonReplay,

            // 探検
            Expedition,

            // オープニング
            Opening,

            // エンディング
            Ending,

            // JSONからのダンジョンリプレイ
            DungeonReplayFromJson,
        }
    }
}
