/*
 * Item selection dialog variant that also holds a detail panel and five operation buttons.
 * StartInternal applies dialog scaling and fixed labels to the tabs and to the sort, underfoot and
 * close buttons, and gives the close button the cancel sound. The tab and operation accessors read
 * fixed positions in serialized lists, so the inspector order decides which control is which.
 */
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike.Common.Thumbnail;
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
    public class DungeonItemSelectionAndOperationDialog : ResultDialogBase<DungeonItemSelectionDialogResult>, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        /// <summary>
        /// Position matters: index 0 is the item tab and index 1 the crystal tab; with fewer than
        /// two entries the tab accessors throw.
        /// </summary>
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

        [SerializeField]
        private ContentControl _thumbnailControl;
        [SerializeField]
        private Text _itemNameText;
        [SerializeField]
        private Text _comparisonText;
        [SerializeField]
        private Text _itemDescriptionText;

        /// <summary>
        /// Read by position: indices 0 to 4 back PutOrTakeButton, ThrowOrShoot, UseButton,
        /// ExchangeButton and ShuffleButton, so the list needs at least five entries in that order.
        /// </summary>
        [SerializeField]
        private List<CommonButton> _operationButtons;

        private CommonToggle ItemTab { get { return _tabToggles[0]; } }
        private CommonToggle CrystaTab { get { return _tabToggles[1]; } }

        private CommonButton PutOrTakeButton { get { return _operationButtons[0]; } }

        private CommonButton ThrowOrShoot { get { return _operationButtons[1]; } }

        private CommonButton UseButton { get { return _operationButtons[2]; } }

        private CommonButton ExchangeButton { get { return _operationButtons[3]; } }

        private CommonButton ShuffleButton { get { return _operationButtons[4]; } }

        /// <summary>
        /// Sets only scaling, static labels and the close sound; none of this text depends on a
        /// model.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            ScreenSetting.SetDialogScale(this);

            ItemTab.Label = TermDefinition.Common.Item;
            CrystaTab.Label = TermDefinition.Common.Crystal;

            _sortButton.Label = TermDefinition.DungeonItemSelectionDialog.SortItems;
            _underfootButton.Label = TermDefinition.DungeonItemSelectionDialog.UnderFoot;
            // The label text comes from the home item selection terms.
            _itemCountLabelText.text = TermDefinition.HomeItemSelectionDialog.StorageCountOfBaggage;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        private void SetBindingThis(DungeonItemSelectionDialogModel value)
        {
            var controller = this.GetDataBagValue<GamePadController>();

            CrystaTab.IsOn = value.IsCrystal;
            ItemTab.IsOn = !value.IsCrystal;
            controller.ToggleChangedButtonDown(GamePadController.Button.Left, ItemTab, this.DataContextDisposables, _ => value.SetIsCrystal(false));
            controller.ToggleChangedButtonDown(GamePadController.Button.Right, CrystaTab, this.DataContextDisposables, _ => value.SetIsCrystal(true));

            controller.ClickButtonDown(GamePadController.Button.Y, _underfootButton, this.DataContextDisposables, () => Close(DungeonItemSelectionDialogResult.CreateShowFoot()));
            controller.ClickButtonDown(GamePadController.Button.B, _closeButton, this.DataContextDisposables, () => Close(DungeonItemSelectionDialogResult.CreateClose()));
            controller.ClickButtonDown(GamePadController.Button.X, _sortButton, this.DataContextDisposables, () => value.SortItems());
            _contentListView
                .SubscribeResult<DungeonItem>((x) => Close(DungeonItemSelectionDialogResult.CreateSelectItem(x, value.IsCrystal, _scrollRect)));

            this.DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(),
                _scrollRect,
                index =>
                {
                    var items = this._contentListView.Items.Where(x => x.activeInHierarchy).ElementAt(index).GetComponent<IViewResult<DungeonItem>>();
                    Close(DungeonItemSelectionDialogResult.CreateSelectItem(items.Result, value.IsCrystal, _scrollRect));
                })
            );
        }
    }
}
