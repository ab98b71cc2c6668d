/*
 * Shows a scrollable list of dungeon items and closes with the one the player picks, giving a
 * DungeonItem result. StartInternal calls OnStart, which subscribes to data-context and property
 * changes and binds the current model once. Binding sets the title and description text from the
 * model's Mode and hands the item array to the list view. A pick comes from either a list click or
 * a gamepad scroll selection. The close button or gamepad B closes without an item.
 */
using System;
using System.Linq;
using System.ComponentModel;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.ResourceModel;
using TaskStateMachine;
using TaskNavigation.Navigatables.Dialogs;
using InGame;
using BrateVo.DotRike.Game;
using TaskNavigation;
using BrateVo.Drama.Player;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// ViewModel is a direct cast of DataContext. It is null when there is no context and throws if
    /// the context is some other type.
    /// </summary>
    [DataContextType(typeof(DungeonTargetItemSelectionDialogModel))]
    public class DungeonTargetItemSelectionDialog : ResultDialogBase<DungeonItem>, IDataContextType, IAudioConsumer
    {
        /* Fields */

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private CommonButton _closeButton;
        

        /* Properties */
        
        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonTargetItemSelectionDialogModel); }
        }

        public DungeonTargetItemSelectionDialogModel ViewModel
        {
            get { return (DungeonTargetItemSelectionDialogModel)DataContext; }
        }

        
        /* Event Handlers */

        private void OnStart()
        {
            // A null context is skipped, so the previous title, description and list stay on
            // screen.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                    return;
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                // A Mode change does nothing here, so the title and description are not refreshed.
                // Only a ContentModels change rebinds the list.
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(DungeonTargetItemSelectionDialogModel.Mode):
                        break;

                    case nameof(DungeonTargetItemSelectionDialogModel.ContentModels):
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                }
            });

            // Binds a model that was already set before the subscriptions existed, since
            // DataContextChanged only reports later changes.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            }

        }

        protected override void StartInternal()
        {
            base.StartInternal();
            // Runs after base.StartInternal, so the subscriptions and the first binding happen on
            // start rather than on awake.
            this.OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            // Gamepad B acts like the close button and closes without a selected item.
            gamePadController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close());

            // Clicking a list entry closes the dialog with that entry's item.
            _contentListView.SubscribeResult<DungeonItem>(x =>
            {
                Close(x);
            });

            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                // The scroll index counts only active entries. With entries [A inactive, B active,
                // C active], index 1 selects C. ElementAt throws if the index is past the last
                // active entry.
                var result = _contentListView.Items.Where(x => x.activeInHierarchy).ElementAt(index).GetComponent<IViewResult<DungeonItem>>();
                Close(result.Result);
            }));
        }

        private void SetBindingThis(DungeonTargetItemSelectionDialogModel value)
        {
            // IdentifyItem uses the identification dialog's texts, and the other listed modes
            // share one title. Normal and any unlisted mode fall through to the swap dialog texts.
            if (value.Mode == DungeonItemOperationMode.RedrawBonusAbility)
            {
                _titleText.text = TermDefinition.DungeonTargetItemSelectionDialog.Title;
                _descriptionText.text = TermDefinition.DungeonTargetItemSelectionDialog.RedrawBonusAbility;
            }
            else if (value.Mode == DungeonItemOperationMode.IncreaseUsageCountForWand)
            {
                _titleText.text = TermDefinition.DungeonTargetItemSelectionDialog.Title;
                _descriptionText.text = TermDefinition.DungeonTargetItemSelectionDialog.IncreaseUsageCountForWand;
            }
            else if (value.Mode == DungeonItemOperationMode.IdentifyItem)
            {
                _titleText.text = TermDefinition.DungeonItemIdentificationDialog.Title;
                _descriptionText.text = TermDefinition.DungeonItemIdentificationDialog.Description;
            }
            else if (value.Mode == DungeonItemOperationMode.RemoveCurse)
            {
                _titleText.text = TermDefinition.DungeonTargetItemSelectionDialog.Title;
                _descriptionText.text = TermDefinition.DungeonTargetItemSelectionDialog.RemoveCurse;
            }
            else if (value.Mode == DungeonItemOperationMode.RepairEquipment)
            {
                _titleText.text = TermDefinition.DungeonTargetItemSelectionDialog.Title;
                _descriptionText.text = TermDefinition.DungeonTargetItemSelectionDialog.RepairEquipment;
            }
            else
            {
                _titleText.text = TermDefinition.DungeonItemSwapDialog.Title;
                _descriptionText.text = TermDefinition.DungeonItemSwapDialog.Description;
            }
        }

        private void SetContentModels(DungeonItemSelectionContentModel[] value)
        {
            // The whole array becomes the list view's data context. This is null when ViewModel is
            // null.
            _contentListView.DataContext = value;
        }
    }
}
