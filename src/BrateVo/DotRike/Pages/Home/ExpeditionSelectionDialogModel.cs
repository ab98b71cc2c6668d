/*
 * Backs the selection dialog. When constructed, it builds one content model per expedition master,
 * in the master repository's order. Once attached, it tracks the ticket count from
 * ExpeditionModel. The instant-completion count and the unlock state are read straight from
 * ExpeditionModel on each access.
 */
using System;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;
using System.ComponentModel;
using System.Linq;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Pages.Home
{
    public class ExpeditionSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        struct NotifyRecord
        {
            public int ExpeditionTicket;
            public ExpeditionSelectionContentModel[] ContentModels;
        }

        private static readonly PropertyChangedEventArgs ExpeditionTicketProperty = new PropertyChangedEventArgs(nameof(ExpeditionTicket));
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs(nameof(ContentModels));

        private NotifyRecord _value;

        private ExpeditionModel _model;

        public ExpeditionSelectionDialogModel(ExpeditionModel expeditionModel, MasterRepository masters)
        {
            _model = expeditionModel;
            // Each content model subscribes to unlock changes itself, so unlock updates reach the
            // list without going through this class.
            ContentModels = masters.Expeditions.Select(x => new ExpeditionSelectionContentModel(x, _model)).ToArray();
        }

        /// <summary> 冒険チケット </summary>
        public int ExpeditionTicket
        {
            get { return _value.ExpeditionTicket; }
            set { SetProperty(ref _value.ExpeditionTicket, value, ExpeditionTicketProperty); }
        }

        /// <summary> コンテンツ </summary>
        public ExpeditionSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        /// <summary> 時短回数 </summary>
        public int CompleteInstantlyRemainingCount
        {
            // This value is not stored, and this class raises no notice for it, so the view sees a
            // new value only when it reads it again on binding.
            get { return _model.GetCompleteInstantlyRemainingCount(); }
        }

        /// <summary>
        /// 探検が解除済みであるか
        /// </summary>
        public bool IsUnlocked(int expeditionId)
        {
            return _model.IsUnlocked(expeditionId);
        }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();

            // Subscribes to ticket updates before seeding from the current Item, so the count on
            // hand at attach time is shown and later updates arrive through SetProperty.
            Disposables.Add(_model.ExpeditionTicket.ItemUpdated().Subscribe(x =>
            {
                ExpeditionTicket = x;
            }));

            ExpeditionTicket = _model.ExpeditionTicket.Item;
        }
    }
}
