/*
 * Keeps the player's per-dungeon progress in the synced repository and interprets it against
 * dungeon master data. It works out which dungeons are listed, unlocked, new and how far each is
 * achieved, and it writes adventure results, unlocks, rewards and story flags. Most writers gather
 * SyncDifferenceItem changes, apply them in one ChangeImmediate call and then call Parent.SaveAll;
 * OpenDungeonReward and OpenTimeAttackReward apply their change without calling SaveAll. The file
 * storages are built lazily on first access and all share the parent's game storage, serializer
 * and AES key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Repository;
using WelneLio.Common;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    public class DungeonModel : ChildModelBase
    {
        #region config

        /// <summary>
        /// Both properties resolve through Parent on every access, so nothing is held in this
        /// class.
        /// </summary>
        private MasterRepository Masters => Parent.Masters;
        private SyncRepository Repository => Parent.Repository;

        /// <summary>
        /// This is the Changed stream of the whole DungeonRecords collection, not one filtered to
        /// unlocks, so subscribers also see the counter updates that AddAdventureResult writes.
        /// </summary>
        public IObservable<IInventoryItemChangedArg<ActionRecordDungeon>> UnlockedChanged => Repository.DungeonRecords.Changed;

        public bool IsDungeonSalvation => Repository.IsDungeonSalvation.Item;
        
        public bool IsHideAdBanner => Repository.IsHideAdBanner.Item;
        
        public int TotalDungeonPlayTimeSeconds => Repository.TotalDungeonPlayTimeSeconds.Item;

        public int TutorialCharacterMasterId => Masters.DungeonSettingMaster.TutorialCharacterMasterId;

        #endregion

        #region dungeon items

        /// <summary>
        /// ダンジョン情報（表示可能なダンジョン）
        /// </summary>
        public IEnumerable<DungeonMaster> DungeonItems => GetDungeonItems();
        /// <summary>
        /// The iterator is lazy and runs again on each enumeration of DungeonItems. It writes
        /// Achievement, IsUnlocked and IsNew onto the shared master objects before filtering, so
        /// hidden one-time dungeons get these fields updated too.
        /// </summary>
        private IEnumerable<DungeonMaster> GetDungeonItems()
        {
            foreach (var x in Masters.Dungeons)
            {
                x.Achievement = GetAchievement(x.Id);
                x.IsUnlocked = IsUnlocked(x.Id);
                // IsNew is looked up only for unlocked dungeons, so a locked dungeon is never
                // flagged new.
                x.IsNew = x.IsUnlocked && IsNew(x.Id);
                if (!IsDisplayable(x)) continue;
                yield return x;
            }
        }

        /// <summary>
        /// Gives 0 when the dungeon has no record yet, the same value as never having cleared a
        /// floor.
        /// </summary>
        public int GetCompletedFloorNumber(int dungeonMasterId)
        {
            var item = Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity());
            return item?.CompletedFloorNumber ?? 0;
        }

        /// <summary>
        /// ダンジョンの達成度を返す
        /// </summary>
        private Fraction<int> GetAchievement(int dungeonMasterId)
        {
            // The denominator counts the goals this dungeon offers: clearing it is always one,
            // item carrying adds one unless it is an altar, and a checkpoint adds one. For
            // example, an item-carrying non-altar dungeon with a checkpoint has 3 goals; a record
            // with AchievedCount 2, SpecialAchievedCount 0 and SpecialAchievedCountFromCheckpoint
            // 1 yields 2/3.
            var dungeon = this.Masters.GetDungeon(dungeonMasterId);
            var totalAchievementCount = 1;// 踏破
            if (dungeon.CanBringItem && dungeon.DungeonType != DungeonType.祭壇) totalAchievementCount++;// 海洋生物は祭壇では登場しない
            if (dungeon.Checkpoint != null) totalAchievementCount++;

            var achievedCount = 0;
            var item = Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity());
            if (item != null)
            {
                // 踏破
                if (item.AchievedCount > 0) achievedCount++;
                
                // 海洋生物
                if (item.SpecialAchievedCount > 0) achievedCount++;
                
                // チェックポイント開始時の海洋生物
                if (item.SpecialAchievedCountFromCheckpoint > 0) achievedCount++;
            }
            return new Fraction<int>(achievedCount, totalAchievementCount);
        }

        /// <summary>
        /// Dungeons that are not one-time are always listed. A one-time dungeon stays listed until
        /// its record shows a clear, and a record that exists only because of UnlockDungeon has
        /// AchievedCount 0, so it is still listed.
        /// </summary>
        private bool IsDisplayable(DungeonMaster master)
        {
            if (!master.IsOneTime) return true;

            var item = Repository.DungeonRecords.GetItem(master.Id.ToIdentity());
            if (item == null) return true;
            return item.AchievedCount <= 0;
        }

        /// <summary>
        /// Returns false while the lineup is still empty, which lasts until the first
        /// AddAdventureResult writes it. After that, any dungeon missing from the lineup counts as
        /// new; default(Id) is what the lookup is compared against as the not-found value.
        /// </summary>
        private bool IsNew(int masterId)
        {
            if (!Repository.DungeonLineupIds.Items.Any()) return false;

            return Repository.DungeonLineupIds.GetItemByAliased(masterId) == default(Id);
        }

        /// <summary>
        /// Any record counts as discovery, including one that UnlockDungeon created without any
        /// play.
        /// </summary>
        private bool IsDiscovered(int masterId)
        {
            return Repository.DungeonRecords.GetItem(masterId.ToIdentity()) != null;
        }

        #endregion

        #region repository

        private DungeonInterruptionStorage _dungeonInterruptionStorage;
        /// <summary>
        /// Each storage property creates its instance on first access through the ?? assignment and
        /// reuses it afterwards.
        /// </summary>
        public DungeonInterruptionStorage DungeonInterruptionStorage => _dungeonInterruptionStorage ??
            (_dungeonInterruptionStorage =
                new DungeonInterruptionStorage(Parent.GameStorage, Parent.Serializer, Parent.AesKey));

        private DungeonReplayStorage _dungeonReplayStorage;
        public DungeonReplayStorage DungeonReplayStorage => _dungeonReplayStorage ??
            (_dungeonReplayStorage = new DungeonReplayStorage(Parent.GameStorage, Parent.Serializer, Parent.AesKey));

        private DungeonReplayInterruptionStorage _dungeonReplayInterruptionStorage;
        public DungeonReplayInterruptionStorage DungeonReplayInterruptionStorage => _dungeonReplayInterruptionStorage ??
            (_dungeonReplayInterruptionStorage = new DungeonReplayInterruptionStorage(Parent.GameStorage, Parent.Serializer, Parent.AesKey));

        private DungeonResultStorage _dungeonResultStorage;
        public DungeonResultStorage DungeonResultStorage => _dungeonResultStorage ??
            (_dungeonResultStorage = new DungeonResultStorage(Parent.GameStorage, Parent.Serializer, Parent.AesKey));

        private RankingStorage _rankingStorage;
        /// <summary>
        /// Masters is passed as a lambda, so RankingStorage reads Parent.Masters when it needs it
        /// rather than keeping the value from construction. Building it also builds
        /// DungeonReplayStorage, which it receives.
        /// </summary>
        public RankingStorage RankingStorage => _rankingStorage ??
            (_rankingStorage = new RankingStorage(() => Masters, Parent.GameStorage, Parent.Serializer, Parent.AesKey, this.DungeonReplayStorage));

        #region tutorial
        
        /// <summary>
        /// False when no master has the tutorial type; otherwise the tutorial dungeon must have
        /// been cleared at least once.
        /// </summary>
        public bool IsTutorialCleared
        {
            get
            {
                var tutorialDungeonMasterId = FindTutorialDungeonMasterId();
                return (tutorialDungeonMasterId != null) && GetAchievedCount(tutorialDungeonMasterId.Value) > 0;
            }
        }

        public bool IsOpeningRead => Repository.IsOpeningRead.Item;

        /// <summary>
        /// The flag is applied immediately and then saved, so it survives a restart.
        /// </summary>
        public void SetOpeningRead()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(SyncRepository.IsOpeningRead), InventoryItemChangedArg.Update(true)));
            
            Parent.SaveAll();
        }

        public int? FindTutorialDungeonMasterId()
        {
            // Takes the first master of the tutorial type; returns null when there is none.
            var tutorialDungeonMaster = Masters.Dungeons.FirstOrDefault(x => x.DungeonType == DungeonType.チュートリアル);
            return tutorialDungeonMaster?.Id;
        }

        /// <summary>
        /// Resets the opening flag and removes the tutorial record in one batch, which makes
        /// IsTutorialCleared false again. If no tutorial dungeon exists, the method returns before
        /// applying anything, so IsOpeningRead stays unchanged.
        /// </summary>
        public void DebugOpeningRedisplay()
        {
            var updateRecords = new List<SyncDifferenceItem>();
            updateRecords.Add(new SyncDifferenceItem(nameof(SyncRepository.IsOpeningRead), InventoryItemChangedArg.Update(false)));

            var tutorialDungeonMasterId = FindTutorialDungeonMasterId();
            if (tutorialDungeonMasterId == null) return;

            var dungeonRecord = Repository.DungeonRecords.GetItem(tutorialDungeonMasterId.Value.ToIdentity());
            if (dungeonRecord != null)
            {
                updateRecords.Add(new SyncDifferenceItem(nameof(SyncRepository.DungeonRecords), InventoryItemChangedArg.Remove(dungeonRecord)));
            }

            Repository.ChangeImmediate(updateRecords.ToArray());

            Parent.SaveAll();
        }

        #endregion

        #region ending

        /// <summary>
        /// A null IsPlayEnding on the master is treated as false.
        /// </summary>
        public bool IsPlayEnding(int dungeonMasterId) => Masters.GetDungeon(dungeonMasterId).IsPlayEnding ?? false;
        
        public bool IsEndingRead => Repository.IsEndingRead.Item;

        public void SetEndingRead()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(SyncRepository.IsEndingRead), InventoryItemChangedArg.Update(true)));
            
            Parent.SaveAll();
        }

        public void DebugEndingUnread()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(SyncRepository.IsEndingRead), InventoryItemChangedArg.Update(false)));
            
            Parent.SaveAll();
        }
        #endregion

        #endregion


        #region time-attack

        public bool IsAchievedTimeAttack => Repository.IsAchievedTimeAttack.Item;

        public void DebugResetAchievedTimeAttack()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(Repository.IsAchievedTimeAttack), InventoryItemChangedArg.Update(false)));

            Parent.SaveAll();
        }

        #endregion

        /// <summary>
        /// 冒険の結果を保存する
        /// </summary>
        public bool AddAdventureResult(DungeonResultType resultType, AdventureResult result)
        {
            // The returned flag becomes true whenever the result is handed to RankingStorage.Add;
            // this method does not compare scores itself.
            var isScoreRankingNewRecord = false;
            var dungeonMaster = result.DungeonMaster;

            // The shop lineup is generated here, outside the batch below, if the shop has never
            // been opened.
            if (!Repository.ShopLineupIds.Items.Any())
            {
                // 一度もショップを開いていない場合、ランダムにショップを作る
                this.Parent.ShopModel.UpdateLineup();
            }

            // 更新項目
            var updateRecords = new List<SyncDifferenceItem>();

            if (resultType == DungeonResultType.踏破 && (!dungeonMaster.IsPuzzle))
            {
                // Gold is granted only for a clear of a non-puzzle dungeon and is clamped to
                // 0..999999999. For example, 999999990 held plus 20 gives 999999999, and 30 held
                // plus -50 gives 0.
                var gold = Math.Max(0, Math.Min(Repository.Gold.Item + result.Gold, 999999999));
                updateRecords.Add(new SyncDifferenceItem(nameof(Repository.Gold), InventoryItemChangedArg.Update(gold)));
            }


            // The lineup is computed from the state before this batch. On a first result, the
            // lineup includes only dungeons whose records already mark them unlocked, or whose
            // masters have no unlock condition.
            updateRecords.Add(GetUpdateLineup(result.DungeonMasterId));
            // The bread flag is cleared after every adventure, whatever the result type.
            updateRecords.Add(new SyncDifferenceItem(nameof(Repository.IsAcquiredBread), InventoryItemChangedArg.Update(false)));

            // ランキングの更新
            if (!dungeonMaster.IsOneTime && resultType.IsNormalResult())
            {
                if (dungeonMaster.IsNormal || dungeonMaster.IsTimeAttack || dungeonMaster.IsBossRush)
                {
                    isScoreRankingNewRecord = true;
                    RankingStorage.Add(result);
                }
            }

            // The counters below are changed on the same record object that the Update or Add
            // argument was built from; a missing record is created with default counts.
            var item = Repository.DungeonRecords.GetItem(result.DungeonMasterId.ToIdentity());
            IInventoryItemChangedArg<ActionRecordDungeon> itemChangedArg;
            if (item != null)
            {
                itemChangedArg = InventoryItemChangedArg.Update(item);
            }
            else
            {
                item = new ActionRecordDungeon(result.DungeonMasterId);
                itemChangedArg = InventoryItemChangedArg.Add(item);
            }

            // 踏破
            if (resultType == DungeonResultType.踏破)
            {
                item.AchievedCount++;
                
                if (result.IsSkinDiving)
                {
                    if (result.IsStartFromCheckpoint)
                    {
                        item.SpecialAchievedCountFromCheckpoint++;
                    }
                    else
                    {
                        item.SpecialAchievedCount++;                        
                    }
                }
            }

            // 死亡
            else if (resultType == DungeonResultType.死亡)
            {
                item.FailCount++;
            }
            
            // プレイ回数
            item.TotalPlayCount++;

            // 最深到達フロア
            if (result.CompletedFloorNumber > item.CompletedFloorNumber)
            {
                item.CompletedFloorNumber = result.CompletedFloorNumber;
            }
            
            updateRecords.Add(new SyncDifferenceItem(nameof(Repository.DungeonRecords), itemChangedArg));

            // 最後に選択した所属キャラ
            updateRecords.Add(new SyncDifferenceItem(nameof(Repository.LatestSelectedCharacterId), InventoryItemChangedArg.Update<int?>(result.CharacterMasterId)));

            // All changes are applied as one batch and saved. Expedition unlocks are re-evaluated
            // afterwards, so they see the updated records.
            Repository.ChangeImmediate(updateRecords.ToArray());
            Parent.SaveAll();
            
            Parent.ExpeditionModel.UpdateUnlockState();
            
            return isScoreRankingNewRecord;
        }

        /// <summary>
        /// 挑戦済みダンジョンの情報を更新する
        /// </summary>
        private SyncDifferenceItem GetUpdateLineup(int dungeonMasterId)
        {
            // 既にラインナップが作られていたら、冒険したDungeonMasterIdを加える
            IEnumerable<Id> store;
            // An existing lineup gains this dungeon's id only if it is absent. Otherwise the
            // lineup is seeded from every currently unlocked dungeon. Reset replaces the whole
            // collection either way.
            if (Repository.DungeonLineupIds.Items.Any())
            {
                var lineupIds = Repository.DungeonLineupIds.Items.ToList();
                if (!lineupIds.Contains(dungeonMasterId)) lineupIds.Add(new Id(dungeonMasterId));
                store = lineupIds;
            }
            else
            {
                // 最初のターンはアンロック済みダンジョン全て
                store = Masters.Dungeons
                    .Where(x => IsUnlocked(x.Id))
                    .Select(y => new Id(y.Id));
            }
            return new SyncDifferenceItem(
                nameof(Repository.DungeonLineupIds), InventoryItemChangedArg.Reset(store));
        }

        /// <summary>
        /// ダンジョンのアンロック（入場許可）を評価する
        /// </summary>
        public bool IsUnlocked(int dungeonId)
        {
            // A master with no UnlockCondition is open. If the master lookup returns null, or a
            // condition exists, only a record with Unlocked set opens the dungeon.
            var dungeonMaster = Masters.GetDungeon(dungeonId);
            if (dungeonMaster != null && dungeonMaster.UnlockCondition == null)
            {
                // 前提ダンジョンがない場合はnullだぞ
                return true;
            }

            var dungeonRecord = Repository.DungeonRecords.GetItem(dungeonId.ToIdentity());
            if (dungeonRecord != null && dungeonRecord.Unlocked) return true;

            return false;
        }

        /// <summary>
        /// Sets Unlocked on the existing record, or adds a new record with zero counts, so the
        /// dungeon becomes unlocked and discovered without a play.
        /// </summary>
        public void UnlockDungeon(int dungeonId)
        {
            var dungeonRecord = Repository.DungeonRecords.GetItem(dungeonId.ToIdentity());

            SyncDifferenceItem updateRecord;
            if (dungeonRecord != null)
            {
                dungeonRecord.Unlocked = true;
                updateRecord = new SyncDifferenceItem(nameof(Repository.DungeonRecords), InventoryItemChangedArg.Update(dungeonRecord));
            }
            else
            {
                dungeonRecord = new ActionRecordDungeon(dungeonId, unlocked: true);
                updateRecord = new SyncDifferenceItem(nameof(Repository.DungeonRecords), InventoryItemChangedArg.Add(dungeonRecord));
            }

            Repository.ChangeImmediate(updateRecord);
            Parent.SaveAll();
        }
        
        public void UnlockDungeonSalvation()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(Repository.IsDungeonSalvation), InventoryItemChangedArg.Update(true))
                );
            Parent.SaveAll();
        }

        /// <summary>
        /// Takes the first result of each ranking entry and builds a new array on every access.
        /// </summary>
        public AdventureResult[] BestAdventureResult => RankingStorage.Ranking.Select(x => x.Value.First()).ToArray();

        public AdventureResult GetBestAdventureResult(int dungeonMasterId)
        {
            // Returns null when the ranking has no result for that dungeon.
            return BestAdventureResult.FirstOrDefault(x => x.DungeonMasterId == dungeonMasterId);
        }

        public int GetAchievedCount(int dungeonMasterId)
        {
            var item = Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity());
            return item?.AchievedCount ?? 0;
        }
        
        public int GetTotalPlayCount(int dungeonMasterId)
        {
            var item = Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity());
            return item?.TotalPlayCount ?? 0;
        }

        public bool CanBringItem(int dungeonMasterId)
        {
            return Masters.Dungeon.GetItem(dungeonMasterId.ToIdentity()).CanBringItem;
        }

        /// <summary>
        /// A reward whose FloorNumber is null is matched against the dungeon's FloorCount. With
        /// FloorCount 10, such a reward matches floorNumber 10. Only the first matching reward is
        /// considered, and it is withheld once its gift id has been recorded as opened.
        /// </summary>
        public GiftMaster GetDungeonReward(int dungeonMasterId, int floorNumber)
        {
            var dungeon = Masters.GetDungeon(dungeonMasterId);
            if (dungeon.DungeonRewards == null) return null;

            var dungeonReward =
                dungeon.DungeonRewards.FirstOrDefault(x => (x.FloorNumber ?? dungeon.FloorCount) == floorNumber);
            if (dungeonReward == null) return null;
            if (Repository.OpenedDungeonRewardGiftIds.GetItem(dungeonReward.GiftMaster.Id.ToIdentity()) != default(Id)) return null;

            return dungeonReward.GiftMaster;
        }

        /// <summary>
        /// Returns early if the gift was already opened or its master is missing. Otherwise it
        /// records the id first and then adds the gift's items to the storehouse.
        /// </summary>
        public void OpenDungeonReward(int giftMasterId)
        {
            if (Repository.OpenedDungeonRewardGiftIds.Items.Any(x => x.Value == giftMasterId)) return;
            var giftMaster = Masters.GetGift(giftMasterId);
            if (giftMaster == null) return;

            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.OpenedDungeonRewardGiftIds),
                InventoryItemChangedArg.Add(new Id(giftMasterId))));

            Parent.ItemModel.AddStorehouseItems(giftMaster.Items);
        }

        /// <summary>
        /// Queues one Remove per opened gift id and applies them in a single batch, so every floor
        /// reward can be received again.
        /// </summary>
        public void DebugUnopenedDungeonRewards()
        {
            var updateRecords = new List<SyncDifferenceItem>();
            foreach (var x in Repository.OpenedDungeonRewardGiftIds.Items)
            {
                updateRecords.Add(new SyncDifferenceItem(nameof(Repository.OpenedDungeonRewardGiftIds), InventoryItemChangedArg.Remove(x)));
            }

            Repository.ChangeImmediate(updateRecords.ToArray());
            
            Parent.SaveAll();
        }

        /// <summary>
        /// One shared flag guards this reward, so after the first success any gift id is refused
        /// until DebugResetAchievedTimeAttack clears it.
        /// </summary>
        public void OpenTimeAttackReward(int giftMasterId)
        {
            if (IsAchievedTimeAttack) return;
            
            var giftMaster = Masters.GetGift(giftMasterId);
            if (giftMaster == null) return;

            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.IsAchievedTimeAttack), InventoryItemChangedArg.Update(true)));

            Parent.ItemModel.AddStorehouseItems(giftMaster.Items);
        }

        /// <summary>
        /// チェックポイントから開始できたら true を返す
        /// </summary>
        public bool TryStartFromCheckpoint(int dungeonMasterId, out Checkpoint checkpoint)
        {
            // The out value is assigned before the checks, so it is null only when the dungeon has
            // no checkpoint. A run may start from the checkpoint when the deepest completed floor
            // plus one reaches the checkpoint floor. With the checkpoint on floor 5, completing
            // floor 4 allows it and floor 3 does not, and a dungeon never completed past floor 0
            // is always refused.
            var dungeon = Masters.GetDungeon(dungeonMasterId);
            checkpoint = dungeon.Checkpoint;
            if (dungeon.Checkpoint == null) return false;
            var completedFloorNumber = GetCompletedFloorNumber(dungeonMasterId);
            if (completedFloorNumber == 0) return false;
            return completedFloorNumber + 1 >= checkpoint.FloorNumber;
        }

        public void ClearScoreRankings()
        {
            // Deletes the ranking first and then every stored replay.
            this.RankingStorage.Delete();
            this.DungeonReplayStorage.DeleteAll();
        }

        /// <summary>
        /// クラッシュした際に、ダンジョンの途中状態を保存したデータを使用して救済アイテムを返却する
        /// </summary>
        public bool RescueItemsFromDungeonInterruptionData()
        {
            // Restores equipment, then baggage, from the saved interruption data, and reports
            // whether any baggage items came back. Any exception yields false, and a failure after
            // the equipment reset leaves that reset in place.
            try
            {
                var interruptionData = this.DungeonInterruptionStorage.Read();

                Parent.ItemModel.ResetEquipmentItemIds(interruptionData.PlayerInterruptionData.EquipmentItemIds);
                var items = interruptionData.PlayerInterruptionData.Items.Select(x => x.Item).ToArray();
                Parent.ItemModel.ResetBaggageItem(items);

                return items.Any();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
