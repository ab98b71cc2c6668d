/*
 * Gives DungeonPage and MainSystem a single view of a dungeon run. Most members pass through to
 * the DungeonGroupModel and its game models, while equipment and baggage are copied once, when the
 * page model is built. The save methods write a finished run back to the game: SaveReplayData
 * stores the recorded replay under a name derived from the result date, and SaveAdventureResult
 * updates items, gallery, analytics and the adventure record.
 */
using System.Linq;
using InGame;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using UnityEngine.Analytics;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonPageModel
    {
        public DungeonPageModel(DungeonGroupModel groupModel)
        {
            GroupModel = groupModel;

            // ToArray copies the current equipment IDs and baggage, so later changes to the item
            // model do not show up in these arrays.
            EquippedItemIds = GroupModel.ItemModel.EquippedItemIds.Items.Select(x => x.Value).ToArray();
            BaggageItems = GroupModel.ItemModel.BaggageItems.Items.ToArray();
        }

        /// <summary>
        /// Every pass-through below reads this group model at the time of access.
        /// </summary>
        private DungeonGroupModel GroupModel { get; set; }

        public MasterRepository Masters { get { return GroupModel.Masters;}}

        public ItemModel ItemModel { get { return GroupModel.ItemModel; }}

        public ItemGuideModel ItemGuideModel { get { return GroupModel.ItemGuideModel; }}

        public OptionModel OptionModel { get { return GroupModel.OptionModel; } }

        public ReadDramaModel ReadDramaModel { get { return GroupModel.ReadDramaModel; }}

        public ReadTipsModel ReadTipsModel { get { return GroupModel.ReadTipsModel; }}

        public DungeonModel DungeonModel { get { return GroupModel.DungeonModel; }}

        public GalleryModel GalleryModel { get { return GroupModel.GalleryModel; }}

        public DungeonGroupModel.ExecMode Mode { get { return GroupModel.Mode; } }

        public int SelectedDungeonMasterId { get { return GroupModel.SelectedDungeonMasterId; } }

        public int SelectedCharacterMasterId { get { return GroupModel.SelectedCharacterMasterId; } }

        public int SelectedFloorNumber { get { return GroupModel.SelectedFloorNumber; } }

        public int PlayerLevel { get { return GroupModel.PlayerLevel; } }

        /// <summary>
        /// Recomputed on every access as one above the highest current item ID; for example, a
        /// highest ID of 41 gives 42.
        /// </summary>
        public int OffsetItemId { get { return GroupModel.ItemModel.GetMaxItemId() + 1; } }

        public int[] EquippedItemIds { get; private set; }

        public Item[] BaggageItems { get; private set; }

        public ExpeditionResult ExpeditionResult { get { return GroupModel.ExpeditionResult; } }

        public AdventureResult AdventureResult { get { return GroupModel.AdventureResult; } }

        /// <summary>
        /// True only when Everyplay reports both general support and recording support.
        /// </summary>
        public bool IsRecordingSupported { get { return Everyplay.IsSupported() && Everyplay.IsRecordingSupported(); } }

        public DungeonReplayData DungeonReplayData { get { return GroupModel.DungeonReplayData; } }

        public void SetSelectedIds(int dungeonMasterId, int characterMasterId)
        {
            GroupModel.SetSelectedIds(dungeonMasterId, characterMasterId);
        }

        public bool SaveAdventureResult(DungeonResult result, SocialController socialController)
        {
            // Reports the result first, then replaces equipment and baggage with the values the
            // run ended with.
            socialController.ReportDungeonResult(result.AdventureResult);

            GroupModel.ItemModel.ResetEquipmentItemIds(result.EquippedItemIds);
            GroupModel.ItemModel.ResetBaggageItem(result.BaggageItems);
            // Adds the run's gallery achievements and play time to the totals.
            GroupModel.GalleryModel.AddGalleryAchievements(result.GalleryAchievements);
            GroupModel.GalleryModel.AddTotalDungeonPlayTimeSeconds(result.DungeonPlayTimeSeconds);

            if (result.ResultType == DungeonResultType.Clear)
            {
                // Only clears send an analytics event, named with the dungeon ID, for example
                // "FinishDungeon 12".
                Analytics.CustomEvent("FinishDungeon "+result.AdventureResult.DungeonMasterId);
            }

            // The caller treats true as the result having been saved to the ranking.
            return GroupModel.DungeonModel.AddAdventureResult(result.ResultType, result.AdventureResult);
        }

        public void SaveReplayData(DungeonResult dungeonResult, ReplayManager replayManager)
        {
            var adventureResult = dungeonResult.AdventureResult;
            // The replay data records the final result type, including a MovieRetry set by
            // salvage.
            var data = replayManager.CreateReplayData(dungeonResult.ResultType);

            // Uses the same date-based name that DungeonPage reads when it replays this result.
            var fileName = DungeonReplayStorage.GetReplayDataFileNamePrefix(adventureResult.Date);
            GroupModel.DungeonModel.DungeonReplayStorage.Save(fileName, data);
        }

        internal GiftMaster GetDungeonReward(int dungeonMasterId, int floorNumber)
        {
            // Both reward members forward to DungeonModel and keep no state of their own.
            return GroupModel.DungeonModel.GetDungeonReward(dungeonMasterId, floorNumber);
        }

        internal void OpenDungeonReward(int giftMasterId)
        {
            GroupModel.DungeonModel.OpenDungeonReward(giftMasterId);
        }
    }
}
