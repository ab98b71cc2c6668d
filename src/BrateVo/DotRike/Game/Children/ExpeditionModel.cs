/*
 * Manages expedition progress kept in a synced repository: a ticket balance, the running
 * expedition, per-expedition records of unlock state and completion counts, and a daily log of
 * instant completions. Each mutating method builds SyncDifferenceItem entries keyed by repository
 * field name, applies them with Repository.ChangeImmediate, then calls Parent.SaveAll. Starting an
 * expedition spends tickets and stores a CurrentExpedition. Finishing it draws rewards, gives them
 * fresh item ids, raises the completion count and then rescans dungeon, expedition and character
 * masters for newly met unlock conditions. Network time from TimeService gates instant completion
 * and the device clock check in ConfirmTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Inventories;
using GeneratedCommon;
using GeneratedCommon.Repository;
using GeneratedCommon.Dependency;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    public class ExpeditionModel : ChildModelBase
    {
        MasterRepository Masters { get { return this.Parent.Masters; } }
        SyncRepository Repository { get { return this.Parent.Repository; } }
        /// <summary>
        /// One generator shared by ChooseRewards and Choose; every draw is Next(10000), so lottery
        /// probabilities are in units of 1/10000.
        /// </summary>
        private System.Random _random = new System.Random();

        public INotifyItemChangedItem<CurrentExpedition> CurrentExpedition { get { return Repository.CurrentExpedition; } }

        public IObservable<IInventoryItemChangedArg<ActionRecordExpedition>> UnlockedChanged
        {
            get
            {
                return Repository.ExpeditionRecords.Changed;
            }
        }

        public INotifyItemChangedItem<int> ExpeditionTicket { get { return Repository.ExpeditionTicket; } }

        public void AddExpeditionTicket(int value)
        {
            // A negative value spends tickets; the result is clamped, so 3 tickets plus -5 stores
            // 0 rather than -2.
            var newValue = ExpeditionTicket.Item + value;
            if (newValue < 0) newValue = 0;

            Repository.ChangeImmediate(
                new SyncDifferenceItem(
                    "ExpeditionTicket"
                    , InventoryItemChangedArg.Update(newValue)
                )
            );
            Parent.SaveAll();
        }

        /// <summary>
        /// An expedition counts as unlocked if its master has no UnlockCondition or a stored record
        /// has Unlocked set. An id with no master falls through to the record check alone.
        /// </summary>
        public bool IsUnlocked(int expeditionId)
        {
            // マスター情報にUnlockConditionが設定されていない場合はただちにアンロック状態扱い
            var expeditionMaster = Masters.GetExpedition(expeditionId);
            if (expeditionMaster != null && expeditionMaster.UnlockCondition == null)
            {
                return true;
            }

            var record = Repository.ExpeditionRecords.GetItem(expeditionId.ToIdentity());
            if (record != null && record.Unlocked)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 特定のExpeditionをアンロック状態にする
        /// </summary>
        public void UnlockExpedition(int expeditionId)
        {
            // An existing record is changed in place and sent as an Update; a missing one is
            // created with a completion count of 0 and sent as an Add.
            var record = Repository.ExpeditionRecords.GetItem(expeditionId.ToIdentity());
            SyncDifferenceItem sd;
            if(record != null)
            {
                record.Unlocked = true;
                sd = new SyncDifferenceItem(
                    "ExpeditionRecords",
                    InventoryItemChangedArg.Update(record)
                );
            }
            else
            {
                record = new ActionRecordExpedition(expeditionId, 0, true);
                sd = new SyncDifferenceItem(
                    "ExpeditionRecords",
                    InventoryItemChangedArg.Add(record)
                );
            }
            Repository.ChangeImmediate(new[] { sd });
            Parent.SaveAll();
        }

        /// <summary>
        /// 遠征へ出発する
        /// </summary>
        public CurrentExpedition StartExpedition(int expeditionId, ExpeditionCharacter character)
        {
            // The id must exist in the masters, because the master's RequiredTicketCount is read
            // without a null check.
            var expedition = Masters.GetExpedition(expeditionId);
            var newTicketCount = ExpeditionTicket.Item - expedition.RequiredTicketCount;
            // Example: with 2 tickets and a cost of 3, newTicketCount is -1 and nothing is
            // changed. With exactly 3 tickets the start succeeds and leaves 0.
            if (newTicketCount < 0)    // チケットが足りない場合はnull
            {
                return null;
            }
            var currentExpedition = new CurrentExpedition(
                character,
                expeditionId,
                DateTimeOffset.UtcNow
            );

            // Gives the new expedition the master repository before it is stored; FinishExpedition
            // later reads its ExpeditionMaster.
            currentExpedition.SetRepository(Masters);

            var differences = new List<SyncDifferenceItem>();
            differences.Add(
                new SyncDifferenceItem(
                    "CurrentExpedition"
                    , InventoryItemChangedArg.Update(currentExpedition)
                )
            );
            differences.Add(
                new SyncDifferenceItem(
                    "ExpeditionTicket"
                    , InventoryItemChangedArg.Update(newTicketCount)
                )
            );

            // The new expedition and the reduced ticket count go in one ChangeImmediate call, so
            // they are applied together.
            Repository.ChangeImmediate(differences.ToArray());
            Parent.SaveAll();

            // Returns the instance as read back from the repository, not the local object built
            // above.
            return Repository.CurrentExpedition.Item;
        }

        /// <summary>
        /// 遠征を終了させる
        /// </summary>
        public ExpeditionResult FinishExpedition(Func<ItemMaster, Item> createItemFunc, DateTimeOffset? dt)
        {
            // With no running expedition this returns null and changes nothing.
            var currentExpedition = Repository.CurrentExpedition.Item;
            if (currentExpedition == null)
            {
                return null;
            }

            // A non-null dt marks an instant completion, which is counted against the daily limit
            // and saved before any reward is drawn. If the limit is already used up, null is
            // returned and the expedition stays running. A null dt skips the log entirely.
            if (dt != null)
            {
                if (!TryIncrementExpeditionCompleteInstantlyCount(dt.Value))
                {
                    return null;
                }
            }

            // ChooseRewards is lazy; ToArray runs the draws once, so the rewards stored and the
            // rewards returned are the same items.
            var rewards = ChooseRewards(
                currentExpedition.ExpeditionMaster.Rewards,
                currentExpedition.ExpeditionMaster.RareRewardLotteryTable
            ).Select(x => createItemFunc(x)).ToArray().With(Masters);

            var differences = new List<SyncDifferenceItem>();
            differences.Add(
                new SyncDifferenceItem(
                    "CurrentExpedition"
                    , InventoryItemChangedArg.Remove(currentExpedition)
                )
            );

            // New ids continue after the highest existing item id: if that is 41, two rewards get
            // 42 and 43.
            var id = Parent.ItemModel.GetMaxItemId() + 1;
            foreach (var reward in rewards)
            {
                reward.Id = id++;
                differences.Add(
                    new SyncDifferenceItem(
                        "StorehouseItems",
                        InventoryItemChangedArg.Add(reward)
                    )
                );
            }
            // The record is keyed by the expedition master id. A first completion creates it with
            // a count of 1 and unlocked set.
            var achievement = Repository.ExpeditionRecords.GetItem(currentExpedition.ExpeditionMasterId.ToIdentity());
            if (achievement != null)
            {
                achievement.AchievedCount += 1;
                differences.Add(
                    new SyncDifferenceItem(
                        "ExpeditionRecords",
                        InventoryItemChangedArg.Update(achievement)
                    )
                );
            }
            else
            {
                achievement = new ActionRecordExpedition(currentExpedition.ExpeditionMasterId, 1, true);
                differences.Add(
                    new SyncDifferenceItem(
                        "ExpeditionRecords",
                        InventoryItemChangedArg.Add(achievement)
                    )
                );
            }

            Repository.ChangeImmediate(differences.ToArray());
            Parent.SaveAll();
            // Runs after the batch is applied so the unlock scan sees the new completion count; it
            // applies and saves its own separate batch.
            UpdateUnlockState();

            // Only a rare draw adds a second reward, so a length above 1 means the rare table
            // exists and its DramaMasterId is passed on.
            return new ExpeditionResult(rewards,
                    (rewards.Length > 1)
                        ? currentExpedition.ExpeditionMaster.RareRewardLotteryTable.DramaMasterId
                        : null
                    , currentExpedition.Character
                    , currentExpedition.ExpeditionMaster
                );
        }

        /// <summary>
        /// Returns 0 when network time is unavailable and the full limit when no log exists. A log
        /// from an earlier local date also leaves the full limit. If the log is dated today, the
        /// day's count is subtracted and the result is floored at 0: limit 3 with a count of 2
        /// gives 1.
        /// </summary>
        public int GetCompleteInstantlyRemainingCount()
        {
            var now = new TimeService().GetNtpTime();
            if (now == null) return 0;

            var remainCount = Masters.ExpeditionSettingMaster.CompleteInstantlyLimit;
            var log = Repository.ExpeditionCompleteInstantlyLog.Item;
            if (log == null)
            {
                return remainCount;
            }
            else if (log.DateTime.LocalDateTime.Date == now.Value.LocalDateTime.Date)
            {
                remainCount = remainCount - log.Count;
                if (remainCount < 0) remainCount = 0;
            }

            return remainCount;
        }

        bool TryIncrementExpeditionCompleteInstantlyCount(DateTimeOffset dt)
        {
            var log = Repository.ExpeditionCompleteInstantlyLog.Item;
            if (log == null) log = new ExpeditionCompleteInstantlyLog(dt, 0);
            // Days are compared by the local-time date of each timestamp, so the day boundary
            // follows the device's time zone.
            if (log.DateTime.LocalDateTime.Date == dt.LocalDateTime.Date)
            {
                // Example: limit 3 with a log already at 3 today gives 4, which exceeds the limit.
                // The method then returns false without applying or saving the log.
                log.Count += 1;
            }
            else
            {
                // A log from another day restarts at 1 and takes the new date. A missing log is
                // created with count 0 and lands in one of these two branches.
                log.DateTime = dt;
                log.Count = 1;
            }
            if (log.Count > Masters.ExpeditionSettingMaster.CompleteInstantlyLimit) return false;

            Repository.ChangeImmediate(
                new SyncDifferenceItem(
                    "ExpeditionCompleteInstantlyLog",
                    InventoryItemChangedArg.Update(log)
                )
            );
            Parent.SaveAll();
            return true;
        }

        /// <summary>
        /// Returns false only when network time is unavailable or today's count has reached the
        /// limit. serverTime is filled whenever network time was obtained, even if the result is
        /// false.
        /// </summary>
        public bool TryGetExpeditionCompleteInstantlyDate(out DateTimeOffset serverTime)
        {
            serverTime = default(DateTimeOffset);
            var now = new TimeService().GetNtpTime();
            if (now == null) return false;

            serverTime = now.Value;
            var log = Repository.ExpeditionCompleteInstantlyLog.Item;
            if (log == null) return true;

            if (log.DateTime.LocalDateTime.Date != now.Value.LocalDateTime.Date) return true;
            // Uses >= where TryIncrementExpeditionCompleteInstantlyCount tests the incremented
            // count with >, so both reject at the same point: limit 3 with a count of 3 today.
            if (log.Count >= Masters.ExpeditionSettingMaster.CompleteInstantlyLimit) return false;

            return true;
        }

        public void DebugClearCompleteInstantlyLog()
        {
            // Removing the log makes the next checks report the full daily limit.
            var log = Repository.ExpeditionCompleteInstantlyLog.Item;
            if (log != null)
            {
                Repository.ChangeImmediate(
                    new SyncDifferenceItem(
                        "ExpeditionCompleteInstantlyLog"
                        , InventoryItemChangedArg.Remove(log)
                    )
                );
                Parent.SaveAll();
            }
        }

        /// <summary>
        /// Unlockのアンロック状態を更新
        /// </summary>
        internal void UpdateUnlockState()
        {
            // Differences for all three kinds of master are gathered into one batch, which is
            // applied and saved only if at least one unlock was found.
            var differences = new List<SyncDifferenceItem>();

            foreach (var dungeonMaster in Masters.Dungeons)
            {
                var difference = TryUnlockDungeon(dungeonMaster.Id, dungeonMaster.UnlockCondition);
                if (difference != null) differences.Add(difference.Value);
            }

            foreach (var expeditionMaster in Masters.Expeditions)
            {
                var difference = TryUnlockExpedition(expeditionMaster.Id, expeditionMaster.UnlockCondition);
                if (difference != null) differences.Add(difference.Value);
            }

            foreach (var characterMaster in Masters.Characters)
            {
                var difference = TryUnlockCharacter(characterMaster.Id, characterMaster.UnlockCondition);
                if (difference != null) differences.Add(difference.Value);
            }

            if (differences.Any())
            {
                Repository.ChangeImmediate(differences.ToArray());
                Parent.SaveAll();
            }
        }

        /// <summary>
        /// A null condition yields no difference, so no record is written for freely available
        /// entries. An already unlocked record is skipped. Otherwise a met condition yields an Add
        /// for a new record (count 0) or an Update for an existing one.
        /// </summary>
        SyncDifferenceItem? TryUnlockDungeon(int id, UnlockCondition uc)
        {
            if (uc == null) return null;
            var record = Repository.DungeonRecords.GetItem(id.ToIdentity());
            if (record != null && record.Unlocked) return null;       // 既にアンロックされていれば抜ける

            if (IsUnlocked(uc))    // アンロック
            {
                var isNew = record == null;
                if (record == null)
                {
                    record = new ActionRecordDungeon(id, 0, true);
                }
                record.Unlocked = true;

                return new SyncDifferenceItem(
                    "DungeonRecords",
                    isNew ? InventoryItemChangedArg.Add(record) : InventoryItemChangedArg.Update(record)
                );
            }
            return null;
        }

        SyncDifferenceItem? TryUnlockExpedition(int id, UnlockCondition uc)
        {
            // Same pattern as TryUnlockDungeon but against ExpeditionRecords. A null condition is
            // already treated as unlocked by IsUnlocked(int), so no record is needed for it.
            if (uc == null) return null;
            var record = Repository.ExpeditionRecords.GetItem(id.ToIdentity());
            if (record != null && record.Unlocked) return null;       // 既にアンロックされていれば抜ける

            if (IsUnlocked(uc))    // アンロック
            {
                var isNew = record == null;
                if (record == null)
                {
                    record = new ActionRecordExpedition(id, 0, true);
                }
                record.Unlocked = true;

                return new SyncDifferenceItem(
                    "ExpeditionRecords",
                    isNew ? InventoryItemChangedArg.Add(record) : InventoryItemChangedArg.Update(record)
                );
            }
            return null;
        }

        SyncDifferenceItem? TryUnlockCharacter(int id, UnlockCondition uc)
        {
            if (uc == null) return null;
            // Character unlocks are kept as a plain list of Id values and checked by linear scan;
            // there is no per-character record or count.
            if (Repository.UnlockedCharacterIds.Items.Any(x => x.Value == id)) return null;  // 既にアンロックされていれば抜ける

            if (IsUnlocked(uc))    // アンロック
            {

                return new SyncDifferenceItem(
                    "UnlockedCharacterIds",
                    InventoryItemChangedArg.Add(new Id(id))
                );
            }
            return null;
        }

        /// <summary>
        /// Only dungeon and expedition conditions are evaluated; any other discriminator yields
        /// false. Example: a condition count of 3 against an AchievedCount of 2 stays locked until
        /// the next completion raises it to 3.
        /// </summary>
        bool IsUnlocked(UnlockCondition uc)
        {
            bool unlocked = false;
            switch (uc.Discriminator)
            {
                case UnlockConditionType.Dungeon:
                    var c1 = (UnlockConditionDungeon)uc;
                    var record = Repository.DungeonRecords.GetItem(c1.DungeonMasterId.ToIdentity());
                    if (record != null && record.AchievedCount >= c1.Count)
                    {
                        unlocked = true;
                    }
                    break;
                case UnlockConditionType.Expedition:
                    var c2 = (UnlockConditionExpedition)uc;
                    var record2 = Repository.ExpeditionRecords.GetItem(c2.ExpeditionMasterId.ToIdentity());
                    if (record2 != null && record2.AchievedCount >= c2.Count)
                    {
                        unlocked = true;
                    }
                    break;
            }
            return unlocked;
        }

        /// <summary>
        /// Always yields one normal reward, then a rare reward with chance Probability/10000; a
        /// probability of 250 gives 2.5%. As an iterator, the draws happen only when the sequence
        /// is enumerated.
        /// </summary>
        IEnumerable<ItemMaster> ChooseRewards(ItemLotteryItem[] normalRewardItems, ItemLotteryTable rareRewardLotteryTable)
        {
            // 通常報酬
            yield return Choose(normalRewardItems);

            // とびきり報酬
            if ((rareRewardLotteryTable != null) && ((this._random.Next(10000) < rareRewardLotteryTable.Probability)))
            {
                yield return Choose(rareRewardLotteryTable.Items);
            }
        }

        /// <summary>
        /// Walks the items while subtracting each probability from one roll. Example: probabilities
        /// 6000, 3000, 1000 and a roll of 7500 fail the first item, leave 1500, and pick the
        /// second.
        /// </summary>
        ItemMaster Choose(ItemLotteryItem[] lotteryItem ){
            var choice = this._random.Next(10000);
            foreach (var item in lotteryItem)
            {
                if (choice < item.Probability)
                {
                    return item.ItemMaster;
                }
                choice -= item.Probability;
            }

            // Reached only when the roll is at or above the sum of all probabilities, which can
            // happen when they sum to less than 10000 or the array is empty.
            throw new Exception("マスターデータに不整合があります");
        }

        /// <summary>
        /// 端末の時刻を確認する
        /// </summary>
        public bool? ConfirmTime()
        {
            var serverTime = new TimeService().GetNtpTime();
            if (serverTime == null)
            {
                var count = this.Repository.ExpeditionNetworkFailedCount.Item + 1;
                this.Repository.ChangeImmediate(
                    new SyncDifferenceItem(
                        "ExpeditionNetworkFailedCount",
                        InventoryItemChangedArg.Update(count)
                    ),
                    new SyncDifferenceItem(
                        "ExpeditionValidationSuccessCount",
                        InventoryItemChangedArg.Update(0)
                    )
                );
                this.Parent.SaveAll();

                var c = (GameSettingMasterCheat)this.Masters.GetGameSetting((int)GameSettingMasterType.Cheat);

                if (count <= (c.NetworkFailedCountLimit ?? int.MaxValue))
                {
                    return true;
                }

                return null;
            }

            // The difference is device time minus server time, and Abs accepts a device clock
            // either ahead or behind. 9.9 minutes passes and 10 fails; a failing check leaves both
            // counters unchanged.
            var t = DateTimeOffset.UtcNow - serverTime.Value;
            var ok = Math.Abs(t.TotalMinutes) < 10;
            if (ok)
            {
                var differences = new List<SyncDifferenceItem>();

                var c = (GameSettingMasterCheat)this.Masters.GetGameSetting((int)GameSettingMasterType.Cheat);

                var success = (this.Repository.ExpeditionValidationSuccessCount.Item + 1);

                // Example: with RequiredSuccessiveSuccessCount 2 and a stored streak of 2, success
                // becomes 3. That exceeds the limit, so both the streak and the failure count
                // reset to 0.
                if (success > c.RequiredSuccessiveSuccessCount)
                {
                    success = 0;

                    var count = 0;
                    differences.Add(
                        new SyncDifferenceItem(
                            "ExpeditionNetworkFailedCount",
                            InventoryItemChangedArg.Update(count)
                        )
                    );
                }

                differences.Add(
                    new SyncDifferenceItem(
                        "ExpeditionValidationSuccessCount",
                        InventoryItemChangedArg.Update(success)
                    )
                );
                
                this.Repository.ChangeImmediate(differences.ToArray());
                this.Parent.SaveAll();
            }
            return ok;
        }
    }
}
