/*
 * Serves the home screen's state: one-time and daily gifts, the trophy flag, the ad-banner flag,
 * the option menu and random drama picks. Reads come from the master data and the synced
 * repository that both hang off Parent. Writes go through Repository.ChangeImmediate, keyed by the
 * repository field name. Most setters then call Parent.SaveAll. The daily gift is meant as a pair
 * of calls: TryGetDailyGift supplies the time that OpenDailyGift stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using WelneLio.Randoms;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    public class HomeModel : ChildModelBase
    {
        MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        SyncRepository Repository
        {
            get { return Parent.Repository; }
        }

        public INotifyItemChangedItem<bool> HideAdBanner
        {
            get { return Repository.IsHideAdBanner; }
        }

        public IEnumerable<GiftMaster> OneTimeGifts
        {
            get
            {
                if (Masters.GiftSettingMaster.OneTimeGiftMasterIds == null)
                {
                    return Enumerable.Empty<GiftMaster>();
                }

                // A gift is listed while its id looks up to default(Id) in OpenedOneTimeGiftIds,
                // meaning it is not yet opened, and its ExpiredDate is still ahead of the device
                // clock.
                return Masters.GiftSettingMaster.StartingGiftMaster
                    .Where(x => Repository.OpenedOneTimeGiftIds.GetItem(new Identity(x.Id)) == default(Id) && DateTimeOffset.Now < x.ExpiredDate);
            }
        }

        /// <summary>
        /// giftMaster is filled even when the result is false, while dateTime stays default unless
        /// NTP time was obtained. Pass that dateTime to OpenDailyGift.
        /// </summary>
        public bool TryGetDailyGift(out GiftMaster giftMaster, out DateTimeOffset dateTime)
        {
            dateTime = default(DateTimeOffset);
            giftMaster = Masters.GiftSettingMaster.DailyGiftMaster;
            if (giftMaster == null)
            {
                return false;
            }

            var ntpTime = new TimeService().GetNtpTime();
            if (ntpTime == null)
            {
                return false;
            }

            dateTime = ntpTime.Value;
            // Only local calendar dates are compared, so the time of day does not count. Opened on
            // day 5 at 23:50 and checked on day 6 at 00:05 gives true, while a second check later
            // on day 6 gives false. After the debug reset the stored value is default, so any NTP
            // date passes.
            if (dateTime.LocalDateTime.Date <= Repository.OpenedDailyGiftDateTime.Item.LocalDateTime.Date)
            {
                return false;
            }

            return true;
        }


        public void OpenOneTimeGift(int giftMasterId)
        {
            // A duplicate id returns before any items are granted, so a gift pays out once.
            if (Repository.OpenedOneTimeGiftIds.Items.Any(x => x.Value == giftMasterId))
            {
                // 既に開けられていた場合は何もしないで戻る
                return;
            }

            GiftMaster giftMaster = Masters.GetGift(giftMasterId);
            if (giftMaster == null)
            {
                // おそらくは起こらない
                return;
            }

            // The id is recorded before the items are added, so the duplicate check above sees it
            // on the next call.
            Repository.ChangeImmediate(
                new SyncDifferenceItem("OpenedOneTimeGiftIds", InventoryItemChangedArg.Add(new Id(giftMasterId)))
                );

            Parent.ItemModel.AddStorehouseItems(giftMaster.Items);
        }


        /// <summary>
        /// The date is not rechecked here, so the caller relies on a true result from
        /// TryGetDailyGift to avoid a second grant on the same day.
        /// </summary>
        public void OpenDailyGift(DateTimeOffset dateTime)
        {
            var giftMaster = Masters.GiftSettingMaster.DailyGiftMaster;
            if (giftMaster == null)
            {
                // おそらくは起こらない
                return;
            }

            Repository.ChangeImmediate(
                new SyncDifferenceItem("OpenedDailyGiftDateTime", InventoryItemChangedArg.Update(dateTime))
                );

            Parent.ItemModel.AddStorehouseItems(giftMaster.Items);
        }


        public void DebugUnopenedAllGifts()
        {
            var differences = new List<SyncDifferenceItem>();

            // The removals are only collected here and applied after the loop, so
            // OpenedOneTimeGiftIds is not changed while it is being enumerated.
            foreach (var oneTimeGiftId in Repository.OpenedOneTimeGiftIds.Items)
            {
                differences.Add(new SyncDifferenceItem("OpenedOneTimeGiftIds", InventoryItemChangedArg.Remove(oneTimeGiftId)));
            }

            differences.Add(new SyncDifferenceItem("OpenedDailyGiftDateTime", InventoryItemChangedArg.Update(default(DateTimeOffset))));

            // All removals and the date reset go in a single ChangeImmediate call, followed by one
            // save.
            Repository.ChangeImmediate(differences.ToArray());
            Parent.SaveAll();
        }

        public bool CanAcquireTrophy()
        {
            // Only an explicit true blocks this; null and false both let the dungeon check run.
            if (IsAcquiredTrophy.Item == true)
            {
                return false;
            }

            // Returns true at the first dungeon that is flagged as trophy-eligible and has an
            // achieved count above zero.
            foreach (var dungeonMaster in Masters.Dungeons)
            {
                if (dungeonMaster.CanAcquireTrophy == true)
                {
                    if (Parent.DungeonModel.GetAchievedCount(dungeonMaster.Id) > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public INotifyItemChangedItem<bool?> IsAcquiredTrophy
        {
            get { return Repository.IsAcquiredTrophy; }
        }

        public void SetAcquireTrophy()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem("IsAcquiredTrophy", InventoryItemChangedArg.Update<bool?>(true))
                );

            Parent.SaveAll();
        }

        public void DebugResetIsAcquiredTrophy()
        {
            Repository.ChangeImmediate(
                new SyncDifferenceItem("IsAcquiredTrophy", InventoryItemChangedArg.Update<bool?>(false))
                );

            Parent.SaveAll();
        }

        public void UnlockHideAdBanner()
        {
            // nameof keeps the difference key equal to the repository property name.
            Repository.ChangeImmediate(
                new SyncDifferenceItem(nameof(SyncRepository.IsHideAdBanner), InventoryItemChangedArg.Update(true))
                );

            Parent.SaveAll();
        }

        /// <summary>
        /// This is a lazy iterator, so the filters read the banner and drama flags when the caller
        /// enumerates, not when it calls.
        /// </summary>
        public IEnumerable<OptionMenu> GetOptionMenuItems()
        {
            OptionMenu[] items = Masters.OptionMenuSettingMaster.Items;

            for (int i = 0; i < items.Length; ++i)
            {
                OptionMenu item = items[i];

                if (item.Discriminator == OptionMenuType.OpenUrl && HideAdBanner.Item == true)
                {
                    continue;
                }

                if (item.Discriminator == OptionMenuType.CriDramaOpening && Parent.DungeonModel.IsOpeningRead == false)
                {
                    continue;
                }

                if (item.Discriminator == OptionMenuType.CriDramaEnding && Parent.DungeonModel.IsEndingRead == false)
                {
                    continue;
                }

                yield return item;
            }
        }

        /// <summary>
        /// Each chooser is built on first use and then kept. If its drama master is missing, the
        /// chooser keeps returning null and GetDrama is not asked again.
        /// </summary>
        DramaMasterIdRandomChooser _hintDramaIdRandomChooser;
        DramaMasterIdRandomChooser _giftFromFairyDramaIdRandomChooser;

        public int? NextHintDramaId()
        {
            if (_hintDramaIdRandomChooser == null)
            {
                _hintDramaIdRandomChooser = new DramaMasterIdRandomChooser(Masters.GetDrama(12));
            }

            return _hintDramaIdRandomChooser.Next();
        }

        public int? NextGiftFromFairyDramaId()
        {
            if (_giftFromFairyDramaIdRandomChooser == null)
            {
                _giftFromFairyDramaIdRandomChooser = new DramaMasterIdRandomChooser(Masters.GetDrama(13));
            }

            return _giftFromFairyDramaIdRandomChooser.Next();
        }

        /// <summary>
        /// Hands out drama ids in shuffled passes: every id appears once per pass before any id
        /// repeats.
        /// </summary>
        class DramaMasterIdRandomChooser
        {
            int _index;
            int[] _dramaIds;

            public DramaMasterIdRandomChooser(DramaMaster dramaMaster)
            {
                if (dramaMaster == null)
                {
                    return;
                }

                // EmptyIfNull lets a master with no Dramas list yield zero ids, which leaves
                // _dramaIds null, so Next returns null.
                int[] dramaIds = dramaMaster.Dramas.EmptyIfNull().Select(x => x.Id).ToArray();
                if (dramaIds.Length > 0)
                {
                    _dramaIds = dramaIds.InplaceShuffle(new XorshiftRandom());
                }
            }

            public int? Next()
            {
                if (_dramaIds == null)
                {
                    return null;
                }

                // Example: ids {4, 7, 9} shuffled to [7, 4, 9] return 7, then 4, then 9. After 9,
                // _index goes back to 0 and the array is reshuffled in place for the next pass.
                int result = _dramaIds[_index++];
                if (_index == _dramaIds.Length)
                {
                    _index = 0;
                    _dramaIds.Shuffle(new XorshiftRandom());
                }

                return result;
            }
        }
    }
}
