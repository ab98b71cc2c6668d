/*
 * Dialog for picking an item or crystal during a dungeon, closing with a
 * DungeonItemSelectionDialogResult. The model drives the view: SetBindingThis sets tab state,
 * scroll position and input bindings, while three setters fill the rows, the tab-dependent title
 * and the item count. ContentModels, IsCrystal and ItemCount notifications re-run the matching
 * setter. Tab toggles report back with SetIsCrystal and sort calls SortItems, while underfoot,
 * close and row picks end the dialog with the matching result. Rows may be item or crystal content
 * because the list takes the shared base model type.
 */
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.Pages.Home;
using System.Reactive.Linq;
using UnityEngine;
using UnityEngine.UI;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// アイテム選択ダイアログ
    /// </summary>
    [DataContextType(typeof(DungeonItemSelectionDialogModel))]
    public class DungeonItemSelectionDialog : ResultDialogBase<DungeonItemSelectionDialogResult>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private List<CommonToggle> _tabToggles;

        [SerializeField]
        private Text _itemCountLabelText;

        [SerializeField]
        private Text _itemCountValueText;

        [SerializeField]
        private Text _contentListText;

        [SerializeField]
        private OcScrollRect _scrollRect;

        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private CommonButton _sortButton;

        [SerializeField]
        private CommonButton _underfootButton;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType { get { return typeof(DungeonItemSelectionDialogModel); } }

        public DungeonItemSelectionDialogModel ViewModel { get { return (DungeonItemSelectionDialogModel)DataContext; } }

        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (this.ViewModel == null)
                    {
                        return;
                    }

                    // SetBindingThis runs before SetContentModels, so the scroll restore it
                    // schedules lands after the list is assigned in this same pass.
                    SetBindingThis(ViewModel);
                    SetContentModels(ViewModel == null ? default : ViewModel.ContentModels);
                    SetIsCrystal(ViewModel == null ? default : ViewModel.IsCrystal);
                    SetItemCount(ViewModel == null ? default : ViewModel.ItemCount);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        // Each notification re-runs only its own setter; other property names are
                        // ignored, and ScrollPosition is read only at bind time.
                        case nameof(ViewModel.ContentModels):
                            SetContentModels(ViewModel == null ? default : ViewModel.ContentModels);
                            break;
                        case nameof(ViewModel.IsCrystal):
                            SetIsCrystal(ViewModel == null ? default : ViewModel.IsCrystal);
                            break;
                        case nameof(ViewModel.ItemCount):
                            SetItemCount(ViewModel == null ? default : ViewModel.ItemCount);
                            break;
                    }
                });

            // Applies a model already present at start, besides the subscription above.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel == null ? default : ViewModel.ContentModels);
                SetIsCrystal(ViewModel == null ? default : ViewModel.IsCrystal);
                SetItemCount(ViewModel == null ? default : ViewModel.ItemCount);
            }
        }

        /// <summary>
        /// Fixed positions in the serialized list: 0 is the item tab and 1 the crystal tab.
        /// </summary>
        private CommonToggle ItemTab { get { return _tabToggles[0]; } }
        private CommonToggle CrystaTab { get { return _tabToggles[1]; } }

        /// <summary>
        /// OnStart runs before the labels are written, so a model bound by then already has its
        /// title and count shown; the labels set here are static text.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            ScreenSetting.SetDialogScale(this);

            ItemTab.Label = TermDefinition.Common.Item;
            CrystaTab.Label = TermDefinition.Common.Crystal;

            _sortButton.Label = TermDefinition.DungeonItemSelectionDialog.SortItems;
            _underfootButton.Label = TermDefinition.DungeonItemSelectionDialog.UnderFoot;
            _itemCountLabelText.text = TermDefinition.HomeItemSelectionDialog.StorageCountOfBaggage;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(DungeonItemSelectionDialogModel value)
        {
            var controller = this.GetDataBagValue<GamePadController>();

            // The initial tab state comes from the model. After that, Left selects the item tab
            // and Right the crystal tab, and each pushes the choice back into the model.
            CrystaTab.IsOn = value.IsCrystal;
            ItemTab.IsOn = !value.IsCrystal;
            controller.ToggleChangedButtonDown(GamePadController.Button.Left, ItemTab, this.DataContextDisposables, _ => value.SetIsCrystal(false));
            controller.ToggleChangedButtonDown(GamePadController.Button.Right, CrystaTab, this.DataContextDisposables, _ => value.SetIsCrystal(true));

            controller.ClickButtonDown(GamePadController.Button.Y, _underfootButton, this.DataContextDisposables, () => Close(DungeonItemSelectionDialogResult.CreateShowFoot()));
            controller.ClickButtonDown(GamePadController.Button.B, _closeButton, this.DataContextDisposables, () => Close(DungeonItemSelectionDialogResult.CreateClose()));
            // Sorting happens in the model; the list refreshes here only if the model then raises
            // a ContentModels notification.
            controller.ClickButtonDown(GamePadController.Button.X, _sortButton, this.DataContextDisposables, () => value.SortItems());
            // IsCrystal is read when a row is chosen, not at binding, so the result carries
            // whichever tab is shown at that moment.
            _contentListView
                .SubscribeResult<DungeonItem>((x) => Close(DungeonItemSelectionDialogResult.CreateSelectItem(x, value.IsCrystal, _scrollRect)));

            this.DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(),
                _scrollRect,
                index =>
                {
                    // The index counts only rows active in the hierarchy; for example, with rows
                    // A, B (inactive) and C, index 1 picks C. An index beyond the active rows
                    // makes ElementAt throw. Each row must carry an IViewResult<DungeonItem>
                    // component, as both row views in this namespace do.
                    var items = this._contentListView.Items.Where(x => x.activeInHierarchy).ElementAt(index).GetComponent<IViewResult<DungeonItem>>();
                    Close(DungeonItemSelectionDialogResult.CreateSelectItem(items.Result, value.IsCrystal, _scrollRect));
                })
            );
            // The model's scroll position is applied one frame later rather than now, after the
            // list has received its rows from SetContentModels in the same pass.
            TaskHelper
                .DelayFrame(1)
                .OnSuccess(() => _scrollRect.verticalNormalizedPosition = value.ScrollPosition)
                .FireAndForget();
        }

        private void SetContentModels(DungeonItemSelectionContentModelBase[] value)
        {
            // Null and empty arrays both show the no-items message, and any row clears it; the
            // list view still receives the raw value, null included.
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            _contentListView.DataContext = value;
        }

        private void SetItemCount(Fraction<int> value)
        {
            // The count arrives as a Fraction<int>, and its text layout is left to
            // TermExtensions.Format.
            _itemCountValueText.text = TermExtensions.Format(value);
        }

        private void SetIsCrystal(bool value)
        {
            // True shows the monster crystal title; false shows the dialog's default title.
            _titleText.text = value ? TermDefinition.Common.MonsterCrystal : TermDefinition.DungeonItemSelectionDialog.Title;
        }
    }
}
