/*
 * Wraps one ExpeditionMaster with a lock flag for the selection list. IsLocked is the negation of
 * ExpeditionModel.IsUnlocked for the master's id. It is computed in the constructor and recomputed
 * each time UnlockedChanged fires, with the subscription held in Disposables.
 */
using System;
using WelneLio.ComponentModel;
using System.ComponentModel;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class ExpeditionSelectionContentModel : DisposeOnDetachingBindableBase
    {
        struct NotifyRecord
        {
            public bool IsLocked;
        }

        private static readonly PropertyChangedEventArgs IsLockedProperty = new PropertyChangedEventArgs(nameof(IsLocked));

        private NotifyRecord _value;

        /// <summary>
        /// 初期化
        /// </summary>
        public ExpeditionSelectionContentModel(ExpeditionMaster master, ExpeditionModel model)
        {
            Master = master;
            // Example: an id the model reports as unlocked gives IsLocked false, which the entry
            // view shows as lock alpha 0.
            IsLocked = !model.IsUnlocked(master.Id);

            Disposables.Add(model.UnlockedChanged.Subscribe(_ =>
            {
                IsLocked = !model.IsUnlocked(master.Id);
            }));
        }

        public bool IsLocked
        {
            get { return _value.IsLocked; }
            set { SetProperty(ref _value.IsLocked, value, IsLockedProperty); }
        }

        public ExpeditionMaster Master { get; private set; }
    }
}
