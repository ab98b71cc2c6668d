/*
 * Lists the expeditions for selection and returns the chosen ExpeditionMaster as the dialog
 * result. ExpeditionSelectionDialogModel provides the content models, the ticket count and the
 * count of remaining instant completions, which the Set methods write into the list and labels.
 * Picking an entry, by list click or by gamepad scroll selection, runs SelectExpeditionIterator.
 * An unlocked expedition opens a detail dialog and closes this one only when that dialog returns
 * true; a locked one shows its unlock message or a purchase dialog. Gamepad B closes without a
 * result, and Y opens the ticket shop on top.
 */
using WelneLio.ComponentModel;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;
using WelneLio.UI.Controls;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ExpeditionSelectionDialogModel))]
    public class ExpeditionSelectionDialog : ResultDialogBase<ExpeditionMaster>, IDataContextType, IDialogUser, IAudioConsumer, IDramaConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _ticketCountLabelText;

        [SerializeField]
        private Text _ticketCountValueText;

        [SerializeField]
        private Text _availableCountLabelText;

        [SerializeField]
        private Text _availableCountValueText;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private CommonButton _closeButton;

        [SerializeField]
        private CommonButton _buyTicketButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(ExpeditionSelectionDialogModel); }
        }

        public ExpeditionSelectionDialogModel ViewModel
        {
            get { return (ExpeditionSelectionDialogModel)DataContext; }
        }

        /// <summary>
        /// The current model is applied once at start and again on each context swap. After that,
        /// only the three named properties are refreshed, each one on its own.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
            {
                if (ViewModel is null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetExpeditionTicket(ViewModel is null ? default : ViewModel.ExpeditionTicket);
                SetContentModels(ViewModel is null ? default : ViewModel.ContentModels);
                SetCompleteInstantlyRemainingCount(ViewModel is null ? default : ViewModel.CompleteInstantlyRemainingCount);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ExpeditionTicket):
                        SetExpeditionTicket(ViewModel is null ? default : ViewModel.ExpeditionTicket);
                        break;

                    case nameof(ViewModel.ContentModels):
                        SetContentModels(ViewModel is null ? default : ViewModel.ContentModels);
                        break;

                    case nameof(ViewModel.CompleteInstantlyRemainingCount):
                        SetCompleteInstantlyRemainingCount(ViewModel is null ? default : ViewModel.CompleteInstantlyRemainingCount);
                        break;

                }
            });

            if (!(ViewModel is null))
            {
                SetBindingThis(ViewModel);
                SetExpeditionTicket(ViewModel is null ? default : ViewModel.ExpeditionTicket);
                SetContentModels(ViewModel is null ? default : ViewModel.ContentModels);
                SetCompleteInstantlyRemainingCount(ViewModel is null ? default : ViewModel.CompleteInstantlyRemainingCount);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            ScreenSetting.SetDialogScale(this);

            // 音を鳴らす
            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.ExpeditionSelectionDialog.Title;
            _ticketCountLabelText.text = TermDefinition.ExpeditionSelectionDialog.TicketCounts;
            _availableCountLabelText.text = TermDefinition.ExpeditionSelectionDialog.AvailableCounts;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            _buyTicketButton.Label = TermDefinition.ExpeditionSelectionDialog.BuyTicket;

            var gamePadController = this.GetDataBagValue<GamePadController>();

            gamePadController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () =>
            {
                Close();
            });

            // The ticket shop is shown fire-and-forget, so this handler does not wait for it and
            // this dialog stays open underneath.
            gamePadController.ClickButtonDown(GamePadController.Button.Y, _buyTicketButton, Disposables, () =>
            {
                var model = this.GetDataBagValue<DialogModelFactory>().CreateTicketShop();
                this.GetDialogGroup().ShowAsync(model).FireAndForget();
            });

            // GamePadScroll reports a selected index, which is looked up in the list's ItemsSource
            // and cast to the content model. The cast relies on ItemsSource holding the
            // ExpeditionSelectionContentModel array set by SetContentModels.
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var model = (ExpeditionSelectionContentModel)_contentListView.ItemsSource[index];
                TaskHelper.StartCoroutine(SelectExpeditionIterator(model)).FireAndForget();
            }));
        }

        /// <summary>
        /// Runs on every binding, so help 2003 is requested each time a context is set, without
        /// waiting for it.
        /// </summary>
        private void SetBindingThis(ExpeditionSelectionDialogModel value)
        {
            var helpManager = this.GetDataBagValue<HelpManager>();
            helpManager.PlayHelpAsync(2003).FireAndForget();
        }

        /// <summary>
        /// Sets the array as the list's data context and subscribes to item clicks. Each call adds
        /// another subscription, and these go into DataContextDisposables rather than Disposables.
        /// </summary>
        private void SetContentModels(ExpeditionSelectionContentModel[] value)
        {
            _contentListView.DataContext = value;
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<ExpeditionSelectionContentModel>(x =>
            {
                TaskHelper.StartCoroutine(SelectExpeditionIterator(x)).FireAndForget();
            }));
        }

        /// <summary>
        /// The count is inserted into the localized TicketCountsFormat; the label beside it is set
        /// once in StartInternal.
        /// </summary>
        private void SetExpeditionTicket(int value)
        {
            _ticketCountValueText.text = string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, value);
        }

        private void SetCompleteInstantlyRemainingCount(int value)
        {
            _availableCountValueText.text = string.Format(TermDefinition.ExpeditionSelectionDialog.AvailableCountsFormat, value);
        }

        /// <summary>
        /// Runs as a coroutine started by TaskHelper.StartCoroutine. Each yield hands a dialog task
        /// to the runner before the next step reads its result.
        /// </summary>
        private IEnumerator SelectExpeditionIterator(ExpeditionSelectionContentModel data)
        {
            if (!data.IsLocked)
            {
                // ロック解除済みなら遷移
                var dm = this.GetDataBagValue<DialogModelFactory>().CreateExpeditionDetail(data.Master.Id);

                var dialog = this.GetDialogGroup().ShowAsync<bool>(dm);
                yield return dialog;

                // Only a true result from the detail dialog closes this dialog, with the master as
                // its result; any other result leaves this dialog open.
                if (dialog.Result)
                {
                    Close(data.Master);
                }
            }
            else
            {
                // Locked entries branch on the unlock condition. Dungeon and Expedition conditions
                // only show the message. Paid opens a purchase dialog for the condition's product
                // with expedition-specific message formats. Other discriminators do nothing, and
                // none of these branches closes this dialog.
                switch (data.Master.UnlockCondition.Discriminator)
                {
                    case UnlockConditionType.Dungeon:
                    case UnlockConditionType.Expedition:
                        // ロック解除条件のテキストを表示
                        yield return this.GetDialogGroup().ShowAsync(data.Master.UnlockMessage);
                        break;

                    case UnlockConditionType.Paid:
                        // 課金ショップへ遷移
                        var paid = (UnlockConditionPaid)data.Master.UnlockCondition;
                        var dm = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(paid.ProductMaster, TermDefinition.PurchaseDialog.ConfirmPurchaseExpeditionMessageFormat, TermDefinition.PurchaseDialog.CompletedPurchaseExpeditionMessageFormat);

                        var dialog = this.GetDialogGroup().ShowAsync(dm);
                        // The purchase dialog is waited for but its result is not read; the
                        // entry's lock state changes only through its content model.
                        yield return dialog;
                        break;
                }
            }
        }
    }
}
