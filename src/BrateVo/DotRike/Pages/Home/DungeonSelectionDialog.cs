/*
 * Lists the unlocked dungeons and closes with the chosen dungeon master. Picking an entry by click
 * or through gamepad scrolling runs SelectDungeonIterator, which opens a detail dialog for that
 * dungeon and waits for its bool result. Only a true result closes this dialog with the entry's
 * master; otherwise the list stays open. The close button and gamepad B close the dialog with no
 * value passed.
 */
using System;
using System.Collections;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using static GeneratedCommon.Tasks.TaskApplicationExtensions;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(DungeonSelectionDialogModel))]
    public class DungeonSelectionDialog : ResultDialogBase<DungeonMaster>, IDialogUser
    {
        [SerializeField] Text _titleText;

        [SerializeField] ScrollRect _scrollRect;

        [SerializeField] ListView _contentListView;

        [SerializeField] CommonButton _closeButton;

        public DungeonSelectionDialogModel ViewModel => (DungeonSelectionDialogModel) DataContext;

        void OnStart()
        {
            // Model->View
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ContentModels):
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.SetDialogScale();
            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.DungeonSelectionDialog.Title;

            _closeButton.Label = TermDefinition.Common.Close;

             _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close());

            // The scroll helper reports an index into the list view's items. That item is cast
            // back to a content model and sent down the same detail path as a click.
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect,
                index => { DungeonSelectionContentModel vm = (DungeonSelectionContentModel) _contentListView.ItemsSource[index]; TaskHelper.StartCoroutine(SelectDungeonIterator(vm), null).FireAndForget(); }));
        }

        void SetBindingThis(DungeonSelectionDialogModel value)
        {
            // Each time a model is bound, this starts a help entry by its id without waiting for
            // it to finish.
            var helpManager = this.GetDataBagValue<HelpManager>();
            helpManager.PlayHelpAsync(2001).FireAndForget();
        }


        /// <summary>
        /// Hands the array to the list view and subscribes to its item clicks. The subscription is
        /// kept in DataContextDisposables.
        /// </summary>
        void SetContentModels(DungeonSelectionContentModel[] value)
        {
            _contentListView.DataContext = value;
            this.DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe((DungeonSelectionContentModel x) => TaskHelper.StartCoroutine(SelectDungeonIterator(x), null).FireAndForget()));
        }


        /// <summary>
        /// Runs as a coroutine. The factory builds a dialog model from the dungeon id, the dialog
        /// group shows it, and the yield waits for it to finish before Result is read. Decide in
        /// the detail dialog gives true and closes this dialog with the master; back gives false
        /// and returns to the list.
        /// </summary>
        IEnumerator SelectDungeonIterator(DungeonSelectionContentModel data)
        {
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonDetail(data.DungeonMasterId);
            var dialog = this.GetDialogGroup().ShowAsync<bool>(dm);
            yield return dialog;
            if (dialog.Result)
            {
                Close(data.Master);
            }
        }
    }
}
