/*
 * Shows a list of dungeons to pick a ranking from, and closes with the chosen dungeon's master id,
 * or with null when the B button is pressed. StartInternal sets up sound, labels, list clicks and
 * gamepad scrolling once. OnStart then wires the view model. The list and the B-button binding are
 * refreshed on every data context change, on a "ContentModels" property change, and once at start
 * if a view model is already set. A list click and a gamepad selection both end in the same Close
 * call with the row's DungeonMasterId.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(RankingSelectionDialogModel))]
    public class RankingSelectionDialog : ResultDialogBase<int?>, IDataContextType, IAudioConsumer, IDramaConsumer, IComposite
    {
        #region Serialize Fields

        [SerializeField]
        private Text _titleText = default;
        [SerializeField]
        private Text _contentListText = default;
        [SerializeField]
        private ScrollRect _scrollRect = default;
        [SerializeField]
        private ListView _contentListView = default;
        [SerializeField]
        private CommonButton _closeButton = default;

        #endregion

        #region Captions

        Type IDataContextType.DataContextType { get { return typeof(RankingSelectionDialogModel); } }

        public RankingSelectionDialogModel ViewModel { get { return (RankingSelectionDialogModel)DataContext; } }

        #endregion

        #region Methods

        /// <summary>Proccess Behaviors after Start()</summary>
        private void OnStart()
        {
            // A null context returns early, so the list keeps whatever it last showed.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                    return;
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            });

            SourcePropertyChangedEvent.Subscribe(
                value => 
                {
                    // Only ContentModels changes redraw anything; a ReadDramaModel change is
                    // matched but does nothing, and other names fall through.
                    switch (value.EventArgs.PropertyName)
                    {
                        case "ContentModels":
                            SetContentModels(ViewModel?.ContentModels);
                            break;
                        case "ReadDramaModel":
                            break;
                    }
                });

            // Applies a view model that is already present at start, so the dialog does not wait
            // for the next change to fill in.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
            }
        }

        /// <summary>Called when first, after Awake() and Start().</summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.RankingSelectionDialog.Title;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // Pressed Button
            Disposables.Add(_contentListView.ItemClicked.Subscribe<DungeonSelectionContentModel>(x => Close(x.DungeonMasterId)));

            // Added GamePad scroll
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                // The gamepad callback passes a row index that goes straight into ItemsSource and
                // is cast to the dungeon row model, so the list must hold only
                // DungeonSelectionContentModel items.
                var items = (DungeonSelectionContentModel)_contentListView.ItemsSource[index];
                Close(items.DungeonMasterId);
            }));
        }

        /// <summary>Binding this</summary>
        private void SetBindingThis(RankingSelectionDialogModel value)
        {
            // GamePhad
            var gamepad = this.GetDataBagValue<GamePadController>();
            // The B binding goes into DataContextDisposables, unlike the list-click subscription
            // in StartInternal, which uses Disposables. Closing with null means no dungeon was
            // chosen.
            gamepad.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(null), true);
        }

        #endregion

        #region Methods(Setter)

        private void SetContentModels(DungeonSelectionContentModel[] value)
        {
            // Null and an empty array both count as no content: zero models show the empty-list
            // message, and one or more clear the text.
            _contentListText.text =
                value.EmptyIfNull().Any() ? string.Empty : TermDefinition.RankingSelectionDialog.Empty;
            _contentListView.DataContext = value;
        }
        #endregion
    }
}
