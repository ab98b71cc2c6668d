/*
 * Shows a Unity dialog that lists home items from either the baggage or the storehouse, with tabs,
 * a select-all toggle, and sell, move, sort and storehouse-extension actions. The dialog reads all
 * of its state from a HomeItemSelectionDialogModel. When the data context changes, or when the
 * model reports a property change, it pushes the selection type, item count, content list and
 * selected count into the widgets. SetBindingThis wires each gamepad button and its on-screen
 * button to a model call, and registers every subscription in DataContextDisposables. Actions that
 * need confirmation run as fire-and-forget coroutines that open nested dialogs and then refresh
 * the model. The public static MoveItemToStorehouseAsync chains a move attempt, an offer to buy
 * extra storehouse capacity, and one retry of the move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Dialog;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(HomeItemSelectionDialogModel))]
    public class HomeItemSelectionDialog : TaskNavigation.Navigatables.Dialogs.DialogBase, WelneLio.IDataContextType, Dialog.IDialogUser, IAudioConsumer, IDramaConsumer, WelneLio.UI.Controls.IComposite
    {
        [SerializeField]
        Text _titleText;

        /// <summary>
        /// Positional list: index 0 is the baggage tab and index 1 is the storehouse tab, so it
        /// needs at least two entries or BaggageTab and StorehouseTab throw.
        /// </summary>
        [SerializeField]
        List<CommonToggle> _tabToggles;

        /// <summary>
        /// This button is visible only while the storehouse tab is selected; SetSelectionType
        /// toggles it.
        /// </summary>
        [SerializeField]
        CommonButton _extensionButton;

        [SerializeField]
        Text _itemCountLabelText;

        [SerializeField]
        Text _itemCountValueText;

        [SerializeField]
        Toggle _selectAllToggle;

        [SerializeField]
        Text _selectAllToggleNameText;

        [SerializeField]
        Text _priceLabelText;

        /// <summary>
        /// Holds the no-items message when the content list is null or empty, and is blank
        /// otherwise.
        /// </summary>
        [SerializeField]
        Text _contentListText;

        [SerializeField]
        WelneLio.UI.Controls.ListView _contentListView;

        [SerializeField]
        ScrollRect _scrollRect;

        /// <summary>
        /// Positional list: indices 0, 1 and 2 are the sell, move and sort buttons, so it needs at
        /// least three entries.
        /// </summary>
        [SerializeField]
        List<CommonButton> _itemButtons;

        [SerializeField]
        CommonButton _closeButton;

        Type WelneLio.IDataContextType.DataContextType => typeof(HomeItemSelectionDialogModel);

        /// <summary>
        /// The explicit cast yields null when there is no data context, and throws if DataContext
        /// holds any other type.
        /// </summary>
        public HomeItemSelectionDialogModel ViewModel => (HomeItemSelectionDialogModel) DataContext;

        /// <summary>
        /// Subscribes to both data-context replacement and property notifications, then applies the
        /// current model once, because a context may already be set before these subscriptions
        /// exist.
        /// </summary>
        void OnStart()
        {
            this.DataContextChanged
                .Subscribe(dc =>
                {
                    // A cleared context skips both the rebinding and the refresh.
                    if (ViewModel == null) return;
                    SetBindingThis(ViewModel);
                    SetSelectionType(ViewModel?.SelectionType ?? default);
                    SetItemCount(ViewModel?.ItemCount);
                    SetContentModels(ViewModel?.ContentModels);
                    SetSelectedCount(ViewModel?.SelectedCount ?? default);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    // Each case rereads its whole property from ViewModel rather than using a
                    // value carried by the event.
                    switch (value.EventArgs.PropertyName)
                    {
                        case nameof(HomeItemSelectionDialogModel.SelectionType):
                            SetSelectionType(ViewModel?.SelectionType ?? default);
                            break;

                        case nameof(HomeItemSelectionDialogModel.ItemCount):
                            SetItemCount(ViewModel?.ItemCount);
                            break;

                        case nameof(HomeItemSelectionDialogModel.ContentModels):
                            SetContentModels(ViewModel?.ContentModels);
                            break;

                        case nameof(HomeItemSelectionDialogModel.SelectedCount):
                            SetSelectedCount(ViewModel?.SelectedCount ?? default);
                            break;

                        // These properties change no widgets here; the extension state is read
                        // from ItemModel when an extension is attempted.
                        case nameof(HomeItemSelectionDialogModel.ReadDramaModel):
                        case nameof(HomeItemSelectionDialogModel.Capacity):
                        case nameof(HomeItemSelectionDialogModel.CanExtendStorehouse):
                        case nameof(HomeItemSelectionDialogModel.ExtendStorehouseCapacityProductMaster):
                            break;
                    }
                });

            // Initial apply, for a context that was assigned before OnStart ran.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetSelectionType(ViewModel?.SelectionType ?? default);
                SetItemCount(ViewModel?.ItemCount);
                SetContentModels(ViewModel?.ContentModels);
                SetSelectedCount(ViewModel?.SelectedCount ?? default);
            }
        }

        CommonToggle BaggageTab => _tabToggles[0];

        CommonToggle StorehouseTab => _tabToggles[1];

        CommonButton SellButton => _itemButtons[0];

        CommonButton MoveButton => _itemButtons[1];

        CommonButton SortButton => _itemButtons[2];

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            // OnStart runs after the base start and before the labels are set; the move button's
            // label is left to SetSelectionType because it depends on the tab.
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.HomeItemSelectionDialog.Title;
            BaggageTab.Label = TermDefinition.HomeItemSelectionDialog.BaggageTab;
            StorehouseTab.Label = TermDefinition.HomeItemSelectionDialog.StorehouseTab;
            _selectAllToggleNameText.text = TermDefinition.HomeItemSelectionDialog.AllSelect;
            _priceLabelText.text = TermDefinition.HomeItemSelectionDialog.ListHeader;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            SortButton.Label = TermDefinition.HomeItemSelectionDialog.Sort;
            SellButton.Label = TermDefinition.Common.Sell;
        }

        /// <summary>
        /// Sell and move start disabled before any model exists; SetSelectedCount enables them once
        /// at least one item is selected.
        /// </summary>
        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            SellButton.Interactable = false;
            MoveButton.Interactable = false;
        }

        private void SetBindingThis(HomeItemSelectionDialogModel value)
        {
            // Each ClickButtonDown binds a gamepad button and an on-screen button to the same
            // action, and tracks the binding in DataContextDisposables.
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () =>
            {
                Close();
            });

            // Unity raises onValueChanged whenever isOn actually changes, including changes made
            // from code. So each place below that resets isOn to false also plays the select sound
            // and calls SetContentToggle(false).
            DataContextDisposables.Add(
                _selectAllToggle.onValueChanged
                    .AsObservable()
                    .Subscribe(isOn =>
                    {
                        this.Play(SoundEffects.SystemSelect);
                        value.SetContentToggle(isOn);
                    })
            );

            gamePad.ClickButtonDown(GamePadController.Button.X, SortButton, DataContextDisposables, () =>
            {
                value.SortItems();

                // Resetting select-all after sorting also clears the content toggles through the
                // subscription above.
                _selectAllToggle.isOn = false;
            });

            gamePad.ClickButtonDown(GamePadController.Button.LB, _extensionButton, DataContextDisposables, () =>
            {
                // The coroutine is not awaited; its outcome is handled inside the iterator.
                TaskHelper.StartCoroutine(ConfirmExtensionStorehouseIterator(value), null).FireAndForget();
            });

            gamePad.ClickButtonDown(GamePadController.Button.Y, SellButton, DataContextDisposables, () =>
            {
                // The selection is captured when the button is pressed, before the confirm dialog,
                // so the items that are sold are the ones selected at that moment.
                var items = value.GetSelectedItems();
                TaskHelper.StartCoroutine(ConfirmSellIterator(value, items), null).FireAndForget();
            });

            gamePad.ClickButtonDown(GamePadController.Button.RB, MoveButton, DataContextDisposables, () =>
            {
                TaskHelper.StartCoroutine(MoveItemIterator(value, value.GetSelectedItemIds()), null).FireAndForget();
            });

            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe(x =>
            {
                var item = (HomeItemSelectionContentModel) x;
                TaskHelper.StartCoroutine(ShowHomeItemOperationDialogIterator(value, item), null).FireAndForget();
            }));

            // GamePadScroll reports an index into ItemsSource, and the cast assumes every entry is
            // a HomeItemSelectionContentModel.
            DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var item = (HomeItemSelectionContentModel) _contentListView.ItemsSource[index];
                TaskHelper.StartCoroutine(ShowHomeItemOperationDialogIterator(value, item), null).FireAndForget();
            }));


            // Sets the starting tab; any value other than Baggage turns on the storehouse tab.
            switch (value.SelectionType)
            {
                case ItemStorageType.Baggage:
                    BaggageTab.IsOn = true;
                    break;
                case ItemStorageType.Storehouse:
                default:
                    StorehouseTab.IsOn = true;
                    break;
            }

            // ChangeTab runs only when a tab turns on; a tab turning off does nothing.
            gamePad.ToggleChangedButtonDown(GamePadController.Button.Left, BaggageTab, DataContextDisposables, isOn =>
            {
                if (isOn)
                {
                    ChangeTab(value, ItemStorageType.Baggage);
                }
            });

            gamePad.ToggleChangedButtonDown(GamePadController.Button.Right, StorehouseTab, DataContextDisposables, isOn =>
            {
                if (isOn)
                {
                    ChangeTab(value, ItemStorageType.Storehouse);
                }
            });
            
            var help = this.GetDataBagValue<HelpManager>();
            help.PlayHelpAsync(2002).FireAndForget();
        }

        /// <summary>
        /// The model switches storage first, and then select-all is cleared so that no selection
        /// carries over to the other list.
        /// </summary>
        private void ChangeTab(HomeItemSelectionDialogModel model, ItemStorageType type)
        {
            model.ChangeSelectionType(type);
            _selectAllToggle.isOn = false;
        }

        /// <summary>
        /// The move button is labelled with the opposite destination. Enum values other than the
        /// two handled leave its label unchanged.
        /// </summary>
        private void SetSelectionType(ItemStorageType value)
        {
            _extensionButton.gameObject.SetActive(value == ItemStorageType.Storehouse);
            _itemCountLabelText.text = value.FormatItemCountFormat();
            switch (value)
            {
                case ItemStorageType.Baggage:
                    MoveButton.Label = TermDefinition.HomeItemSelectionDialog.MoveToStorehouse;
                    break;
                case ItemStorageType.Storehouse:
                    MoveButton.Label = TermDefinition.HomeItemSelectionDialog.MoveToBaggage;
                    break;
            }
        }

        private void SetItemCount(WelneLio.Common.Fraction<int> value)
        {
            _itemCountValueText.text = value.Format();
        }

        /// <summary>
        /// An empty or null array shows the no-items text, and any entry clears it. A normalized
        /// vertical position of 1.0 scrolls the list back to the top after each reload.
        /// </summary>
        private void SetContentModels(HomeItemSelectionContentModel[] value)
        {
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            _contentListView.DataContext = value;
            _scrollRect.verticalNormalizedPosition = 1.0f;
        }

        /// <summary>
        /// For example, a count of 0 disables both buttons and a count of 3 enables both; the sort
        /// button is not affected.
        /// </summary>
        private void SetSelectedCount(int value)
        {
            SellButton.Interactable = value > 0;
            MoveButton.Interactable = value > 0;
        }

        /// <summary>
        /// Only a successful extension clears the selection and calls Invalidate so the counts
        /// reload; a false result leaves everything as it was.
        /// </summary>
        private IEnumerator ConfirmExtensionStorehouseIterator(HomeItemSelectionDialogModel value)
        {
            var t = ExtensionStorehouseAsync(value.ItemModel, this);
            yield return t;
            if (t.Result)
            {
                _selectAllToggle.isOn = false;
                value.Invalidate();
            }
        }

        /// <summary>
        /// Returns true only when the move succeeds, either on the first try or on the retry after
        /// a successful capacity purchase.
        /// </summary>
        public static Task<bool> MoveItemToStorehouseAsync(ItemModel itemModel, Dialog.IDialogUser dialogUser, params int[] ids)
        {
            return TaskHelper.StartCoroutine<bool>(c => MoveItemToStorehouseIterator(c, itemModel, dialogUser, ids), null);
        }

        private static IEnumerator MoveItemToStorehouseIterator(Action<bool> setResult
            , ItemModel itemModel, Dialog.IDialogUser dialogUser, params int[] ids)
        {
            // When the first attempt succeeds, no dialog is shown.
            var result = itemModel.MoveToStorehouse(ids);
            if (result)
            {
                setResult(true);
                yield break;
            }

            var buttonLabels = new[]
                               {
                                   TermDefinition.Common.Close,
                                   TermDefinition.HomeItemSelectionDialog.ExpandStorehouse
                               };
            // The confirm dialog offers Close and ExpandStorehouse, and a true result is treated
            // as choosing to expand.
            var t = dialogUser.GetDialogGroup().ShowAsync(TermDefinition.HomeItemSelectionDialog.ConfirmStorehouseExtension,
                TaskNavigation.Navigatables.Dialogs.CommonDialogMode.Confirm, buttonLabels: buttonLabels);
            yield return t;
            if (t.Result)
            {
                var purchaseTask = ExtensionStorehouseAsync(itemModel, dialogUser);
                yield return purchaseTask;
                if (purchaseTask.Result)
                {
                    // The retry can still fail after a purchase, and its result is passed on as
                    // is.
                    result = itemModel.MoveToStorehouse(ids);
                    setResult(result);
                }
                else
                {
                    setResult(false);
                }
            }
            else
            {
                setResult(false);
            }
        }

        /// <summary>
        /// When an extension is allowed and a product master exists, this shows a purchase dialog
        /// whose bool result is returned. Otherwise it shows the capacity-maximum message and
        /// yields false once that dialog completes.
        /// </summary>
        private static Task<bool> ExtensionStorehouseAsync(ItemModel itemModel, Dialog.IDialogUser dialogUser)
        {
            var productMaster = itemModel.ExtendStorehouseCapacityProductMaster;
            if (itemModel.CanExtendStorehouse && productMaster != null)
            {
                var value = dialogUser.GetDataBagValue<DialogModelFactory>().CreatePurchase(productMaster,
                    TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat,
                    TermDefinition.PurchaseDialog.CompletedPurchaseExpandMessageFormat);
                return dialogUser.GetDialogGroup().ShowAsync<bool>(value);
            }
            else
            {
                return dialogUser.GetDialogGroup()
                    .ShowAsync(TermDefinition.ExtendStorehouseCapacityDialog.StorehouseCapacityMaxErrorMessage)
                    .OnSuccess(() => false);
            }
        }


        /// <summary>
        /// Cancelling leaves both the selection and the items untouched. Confirming clears
        /// select-all, plays the checkout sound and sells the items by their ids.
        /// </summary>
        private IEnumerator ConfirmSellIterator(HomeItemSelectionDialogModel value, Item[] items)
        {
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateHomeItemSelling(items);
            var t = this.GetDialogGroup().ShowAsync<bool>(dm);
            yield return t;
            if (t.Result)
            {
                _selectAllToggle.isOn = false;
                this.Play(SoundEffects.EffectMoneyCheckOut);
                value.SellItem(items.Select(x => x.Id).ToArray());
            }
        }

        /// <summary>
        /// From baggage, the move goes through the static flow that may offer an extension. From
        /// the storehouse, the items move to the baggage of SelectedCharacterMasterId, and a
        /// failure shows a message. Only success reaches the refresh at the end.
        /// </summary>
        private IEnumerator MoveItemIterator(HomeItemSelectionDialogModel value, params int[] ids)
        {
            if (value.SelectionType == ItemStorageType.Baggage)
            {
                var moveItemTask = MoveItemToStorehouseAsync(value.ItemModel, this, ids);
                yield return moveItemTask;
                if (!moveItemTask.Result) yield break;
            }
            else
            {
                var result = value.ItemModel.MoveToBaggage(value.SelectedCharacterMasterId, ids);
                if (!result)
                {
                    yield return this.GetDialogGroup().ShowAsync(TermDefinition.Common.CanNotMoveItem);
                    yield break;
                }
            }

            // Invalidate reloads the model before the sound plays and select-all is reset.
            value.Invalidate();
            this.Play(SoundEffects.SystemMoveItem);
            _selectAllToggle.isOn = false;
        }

        private IEnumerator ShowHomeItemOperationDialogIterator(HomeItemSelectionDialogModel model, HomeItemSelectionContentModel contentModel)
        {
            var item = contentModel.Item;
            // Equipping is offered only on the baggage tab, and only when the item type can be
            // equipped.
            var equippable = model.SelectionType == ItemStorageType.Baggage && item.ItemMaster.Type.CanEquip();
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateHomeItemOperation(item, equippable, contentModel.IsEquipped, model.SelectionType);
            var t = this.GetDialogGroup().ShowAsync<HomeItemOperationResultType>(dm);
            yield return t;
            switch (t.Result)
            {
                case HomeItemOperationResultType.Equip:
                    // The cursed check runs after the player chooses Equip, so a cursed item shows
                    // the refusal message instead of being equipped.
                    if (item.IsCursed)
                    {
                        yield return this.GetDialogGroup().ShowAsync(TermDefinition.HomePage.CursedItemsCanNotBeEquipped);
                    }
                    else
                    {
                        this.Play(SoundEffects.PlayerEquipment);
                        model.Equip(item);
                    }

                    break;
                case HomeItemOperationResultType.Sell:
                    // Reuses the bulk sell and move flows with a single item, for example an array
                    // holding just this item or its id.
                    yield return ConfirmSellIterator(model, new[] {item});
                    break;
                case HomeItemOperationResultType.Move:
                    yield return MoveItemIterator(model, item.Id);
                    break;
                // Close, and any result not listed here, do nothing.
                case HomeItemOperationResultType.Close:
                    break;
            }
        }
    }
}
