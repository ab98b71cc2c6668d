/*
 * Dialog listing the floors of one puzzle dungeon and resolving to a DungeonSelectionResult. A
 * click on a list item and a gamepad scroll selection both run SelectExpeditionIterator. That
 * coroutine rejects locked floors, asks for confirmation, optionally moves baggage to the
 * storehouse, and then closes with GoForward and the floor number. The B button closes with Back,
 * and an over-capacity error can close with MyBag instead.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(PuzzleFloorSelectionDialogModel))]
    public class PuzzleFloorSelectionDialog : ResultDialogBase<HomeViewBase.DungeonSelectionResult>, IDataContextType, IDialogUser, IAudioConsumer, IDramaConsumer, IComposite
    {
        [SerializeField]
        Text _titleText = null;
        [SerializeField]
        ScrollRect _scrollRect = null;
        [SerializeField]
        ListView _contentListView = null;
        [SerializeField]
        CommonButton _closeButton = null;

        Type IDataContextType.DataContextType => typeof(PuzzleFloorSelectionDialogModel);

        public PuzzleFloorSelectionDialogModel ViewModel
            => (PuzzleFloorSelectionDialogModel)DataContext;

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(PuzzleFloorSelectionDialogModel.ContentModels):
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        /// <summary>
        /// The B-button handler goes into Disposables here, unlike the per-model click subscription
        /// in SetBindingThis; Back and MyBag results pass 1 for both numeric arguments.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.PuzzleFloorSelectionDialog.Title;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamepad = this.GetDataBagValue<GamePadController>();
            gamepad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables,
                () => Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.Back, 1, 1)));
        }

        /// <summary>
        /// Gamepad scroll selection resolves its index through the list's ItemsSource, so it picks
        /// the same model that a click on that row would deliver.
        /// </summary>
        void SetBindingThis(PuzzleFloorSelectionDialogModel value)
        {
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var item = (PuzzleFloorSelectionContentModel)_contentListView.ItemsSource[index];
                SelectExpeditionIterator(item, value).StartCoroutine().FireAndForget();
            }));

            _contentListView.DataContext = value.ContentModels;
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<PuzzleFloorSelectionContentModel>(x =>
            {
                SelectExpeditionIterator(x, value).StartCoroutine().FireAndForget();
            }));
        }

        /// <summary>
        /// Example: selecting an unlocked floor 3 shows the start confirmation for floor 3; if that
        /// is accepted and the bag is empty, the dialog closes with GoForward, 3, 1.
        /// </summary>
        IEnumerator SelectExpeditionIterator(PuzzleFloorSelectionContentModel data, PuzzleFloorSelectionDialogModel model)
        {
            if (data.IsLocked)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.PuzzleFloorSelectionDialog.Locked);
                yield break;
            }

            var dialog = this.GetDialogGroup().ShowAsync(
                String.Format(TermDefinition.PuzzleFloorSelectionDialog.StartConfirmationFormat, data.FloorNumber),
                CommonDialogMode.Confirm);

            yield return dialog;

            // A declined start confirmation ends here and the dialog stays open.
            if (dialog.Result)
            {
                // With baggage present, the user must agree to send all of it to the storehouse; a
                // false answer ends the selection without closing.
                if (model.ExistsBaggageItems)
                {
                    var description = TermDefinition.DungeonConfirmationDialog.SendToStorehouseConfirmMessage;
                    var buttonLabels = new[] { TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SendToStorehouse };
                    var t = this.GetDialogGroup().ShowAsync(description, CommonDialogMode.Confirm, null, buttonLabels);
                    yield return t;
                    if (t.Result == false) yield break;

                    // If any item fails to move, the over-capacity dialog is shown and the floor
                    // is not entered; on success, the finished message is awaited before closing.
                    if (model.MoveAllBaggageItems())
                    {
                        yield return this.GetDialogGroup().ShowAsync(TermDefinition.DungeonConfirmationDialog.SendToStorehouseFinishedMessage);
                    }
                    else
                    {
                        yield return ShowOwnItemsOverCapacityErrorDialogAsync();
                        yield break;
                    }
                }

                Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.GoForward, data.FloorNumber, 1));
            }
        }

        /// <summary>
        /// Returns the confirm dialog's task continued by OnSuccess: a true answer closes this
        /// dialog with MyBag, and a false answer leaves it open.
        /// </summary>
        Task ShowOwnItemsOverCapacityErrorDialogAsync()
        {
            var message = TermDefinition.DungeonConfirmationDialog.OwnItemsOverCapacityErrorMessage;
            var buttonLabels = new[] { TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SortItems };

            return this.GetDialogGroup().ShowAsync(message, CommonDialogMode.Confirm, null, buttonLabels)
                .OnSuccess(r =>
                {
                    if (r)
                    {
                        Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.MyBag, 1, 1));
                    }
                });
        }
    }
}
