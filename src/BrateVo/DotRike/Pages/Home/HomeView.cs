/*
 * Drives the home screen: it fills in localized button labels on start, starts the home music once
 * initialized, and hides the ad banner and the character when torn down. SetBinding connects a
 * HomePageModel to the screen. It subscribes each menu button to its dialog, keeps trophy and ad
 * state in sync with the model, and adds all subscriptions to DataContextDisposables. When a
 * gamepad is connected at binding time, it also builds a wrap-around cursor that moves across the
 * menu buttons. The Set overrides update gold, shop and dungeon badges, the expedition timer and
 * the fairy icons from the values they are given.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    public class HomeView : HomeViewBase, IAudioConsumer, IComposite
    {
        [SerializeField]
        Image _characterImage;
        [SerializeField]
        Text _goldLabelText;
        [SerializeField]
        Text _goldValueText;
        [SerializeField]
        CommonButton _optionButton;
        [SerializeField]
        CommonButton _rankingButton;
        [SerializeField]
        CommonButton _shopButton;
        [SerializeField]
        CanvasGroup _shopBadgeGroup;
        [SerializeField]
        CommonButton _dungeonButton;
        [SerializeField]
        CanvasGroup _dungeonBadgeGroup;
        [SerializeField]
        CommonButton _expeditionButton;
        [SerializeField]
        CommonButton _fairyButton;
        [SerializeField]
        Animator _fairyAnimator;
        [SerializeField]
        Image _fairyBreadIconImage;
        [SerializeField]
        Image _fairyTipsIconImage;
        [SerializeField]
        GameObject _expeditionTimeGroup;
        [SerializeField]
        Text _expeditionTimeText;
        [SerializeField]
        CommonButton _itemButton;
        [SerializeField]
        CommonButton _trophyButton;

        [SerializeField]
        HomePageCharacter _character;

        /// <summary>
        /// Gamepad navigation state: _buttons holds the navigable buttons in cursor order and is
        /// only built when a gamepad is connected, _cursorIndex indexes into it starting at 0, and
        /// _cursorObject is the cursor made by CreateCursor.
        /// </summary>
        Button[] _buttons;
        int _cursorIndex;
        RectTransform _cursorObject;

        protected override void StartInternal()
        {
            base.StartInternal();

            // The gold label and the fairy button are optional in the layout, so both are
            // null-checked; the other buttons are assumed assigned.
            if (_goldLabelText != null)
            {
                _goldLabelText.text = TermDefinition.HomePage.Gold;
            }
            _optionButton.Label = TermDefinition.HomePage.OptionMenu;
            _dungeonButton.Label = TermDefinition.HomePage.Dungeon;
            _itemButton.Label = TermDefinition.HomePage.Baggages;
            _expeditionButton.Label = TermDefinition.HomePage.Expedition;
            if(_fairyButton!=null)
                _fairyButton.Label = TermDefinition.HomePage.Fairy;

            _rankingButton.Label = TermDefinition.MemoriesDialog.Title;
            _shopButton.Label = TermDefinition.HomePage.Shop;

            // Whenever the label getter returns non-null, the option button ends up showing the
            // option dialog title rather than the home page term set above.
            if (_optionButton.Label != null)
            {
                _optionButton.Label = TermDefinition.OptionMenuDialog.Title;
            }

            // Moves the main camera back to the origin each time the home screen starts.
            UnityEngine.Camera.main.transform.position = Vector3.zero;
        }

        protected override void OnInitialized(CancellationToken ct)
        {
            base.OnInitialized(ct);

            this.Play(Musics.BgmHome);
        }

        protected override Task OnDestroyAsync()
        {
            // Hides the banner that SetBinding showed before the base teardown runs.
            this.GetDataBagValue<AdManager>().HideAdBanner();

            return base.OnDestroyAsync();
        }

        protected override void OnDestroyInternal()
        {
            // The character is created in SetBinding, advanced every frame from Update, and hidden
            // here.
            _character.HideCharacter();

            base.OnDestroyInternal();
        }

        void Update()
        {
            _character.UpdateCharacter();
        }

        public override void SetBinding(HomePageModel value, CancellationToken ct)
        {
            var gamePadController = this.GetDataBagValue<GamePadController>();

            _character.CreateCharacter(value);

            _characterImage.SetHeaderCharacterImage(value.LatestSelectedCharacterMaster.ImageId);

            // アイテムボタン
            DataContextDisposables.Add(_itemButton.Click.Subscribe(() => ShowItemSelectionDialogAsync(ItemStorageType.BaggageOrDeck, null, ct).FireAndForget()));

            // ダンジョンボタン
            DataContextDisposables.Add(_dungeonButton.Click.Subscribe(() => ShowDungeonSelectionDialogAsync(value, ct).FireAndForget()));

            // 遠征ボタン
            DataContextDisposables.Add(_expeditionButton.Click.Subscribe(() => ShowExpeditionSelectionDialogAsync(value, ct).FireAndForget()));

            // ギルドショップボタン
            DataContextDisposables.Add(_shopButton.Click.Subscribe(() => ShowShopDialogAsync(value, ct).FireAndForget()));

            // 思い出ボタン
            DataContextDisposables.Add(_rankingButton.Click.Subscribe(() => ShowMemoriesDialogAsync(value, ct).FireAndForget()));

            // 妖精ボタン
            if (_fairyButton != null)
                DataContextDisposables.Add(_fairyButton.Click.Subscribe(() => ShowAcquiredBreadDialogAsync(value, ct).FireAndForget()));

            // オプションボタン
            gamePadController.ClickButtonDown(
                GamePadController.Button.Start,
                 _optionButton,
                 DataContextDisposables,
                  () => ShowOptionMenuDialogAsync(ct).FireAndForget(),
                  false);

            // トロフィーボタン
            DataContextDisposables.Add(_trophyButton.Click.Subscribe(() => ShowTrophyAsync(value, ct).FireAndForget()));

            // トロフィー表示
            DataContextDisposables.Add(value.HomeModel.IsAcquiredTrophy.Changed.Subscribe(e => _trophyButton.Interactable = e.Item ?? false));
            // Sets the starting state from the current value, because the Changed subscription
            // above only reacts to later changes; a null value counts as false.
            _trophyButton.Interactable = value.HomeModel.IsAcquiredTrophy.Item ?? false;

            var adManager = this.GetDataBagValue<AdManager>();

            // 広告表示（非表示はアプリ側より指示）
            DataContextDisposables.Add(
                value.HomeModel.HideAdBanner.Changed
                .Subscribe(e => adManager.HideAdBanner())
                );
            // The banner is shown right away; any change of HideAdBanner hides it, whatever the
            // new value is.
            adManager.ShowAdBanner();

            // Navigation is only set up if a gamepad is connected at binding time; otherwise
            // _buttons stays null and the cursor is never created.
            if (GamePadController.IsConnected)
            {
                CreateCursor();
                // Array order is cursor order; a missing fairy button is filtered out, leaving six
                // entries instead of seven.
                _buttons = new[]
                {
                    _dungeonButton.UIButton,
                    _itemButton.UIButton,
                    _expeditionButton.UIButton,
                    _shopButton.UIButton,
                    _rankingButton.UIButton,
                    _fairyButton != null ? _fairyButton.UIButton : null,
                    _trophyButton.UIButton,
                }.Where(x => x != null).ToArray();

                // Up and Right step the cursor forward, Down and Left step it back; each
                // registration is given a getter that returns the current button.
                DataContextDisposables.Add(gamePadController.ButtonDown(
                    GamePadController.Button.Up,
                    () => CurrentButton,
                    () =>
                    {
                        AddCursor(1);
                    }));

                DataContextDisposables.Add(gamePadController.ButtonDown(
                    GamePadController.Button.Right,
                    () => CurrentButton,
                    () =>
                    {
                        AddCursor(1);
                    }));

                DataContextDisposables.Add(gamePadController.ButtonDown(
                    GamePadController.Button.Down,
                    () => CurrentButton,
                    () =>
                    {
                        AddCursor(-1);
                    }));

                DataContextDisposables.Add(gamePadController.ButtonDown(
                    GamePadController.Button.Left,
                    () => CurrentButton,
                    () =>
                    {
                        AddCursor(-1);
                    }));

                DataContextDisposables.Add(gamePadController.ButtonDown(
                    GamePadController.Button.A,
                    () => CurrentButton,
                    () =>
                    {
                        // A submits the highlighted button by calling OnSubmit with fresh pointer
                        // data for the current EventSystem.
                        CurrentButton.OnSubmit(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                    }));
            }
        }

        /// <summary>
        /// Reads _buttons at _cursorIndex, so it is only usable after the gamepad setup in
        /// SetBinding.
        /// </summary>
        Button CurrentButton
        {
            get
            {
                return _buttons[_cursorIndex];
            }
        }

        void CreateCursor()
        {
            // Instantiates the cursor prefab under this view and keeps it hidden until the first
            // cursor move.
            var cursor = UnityUtils.CreateUIView("Prefabs/UI/HomeCursor", gameObject);

            cursor.SetActive(false);

            _cursorObject = cursor.GetComponent<RectTransform>();
        }

        void SetCursor(int index)
        {
            // Reparents the cursor under the button at _cursorIndex and zeroes its anchored
            // position, so the cursor is drawn on that button; then selects the button.
            _cursorObject.SetParent(CurrentButton.transform);

            _cursorObject.anchoredPosition = Vector2.zero;

            _cursorObject.gameObject.SetActive(true);

            CurrentButton.Select();
        }

        void AddCursor(int add)
        {
            // Wraps at both ends and skips non-interactable buttons, such as the trophy button
            // before any trophy is acquired. With seven buttons, index 0 and add -1 gives -1,
            // which wraps to 6; index 6 and add 1 gives 7, which wraps to 0. The loop only exits
            // once it reaches an interactable button.
            while (true)
            {
                _cursorIndex += add;
                if (_cursorIndex < 0)
                    _cursorIndex = _buttons.Length - 1;
                else if (_cursorIndex >= _buttons.Length)
                    _cursorIndex = 0;

                if (CurrentButton.IsInteractable())
                {
                    SetCursor(_cursorIndex);
                    break;
                }
            }
        }

        public override void SetIsNewSellingItem(bool value)
        {
            // Badges are shown or hidden through the group alpha, 1 or 0, not by deactivating the
            // object.
            _shopBadgeGroup.alpha = value ? 1.0f : 0.0f;
        }

        public override void SetIsNewDungeonItem(bool value)
        {
            _dungeonBadgeGroup.alpha = value ? 1.0f : 0.0f;
        }

        public override void SetGold(int value)
        {
            // Shows the ToSeparateString form of the amount followed by a "G" suffix.
            _goldValueText.text = string.Format("{0}G", value.ToSeparateString());
        }

        public override void SetRemainingTime(TimeSpan? value)
        {
            // A null value hides the timer group. A negative value shows the finished status. Zero
            // or more is shown through Format.
            _expeditionTimeGroup.SetActive(value != null);
            if (value.HasValue)
            {
                if (value.Value < TimeSpan.Zero)
                {
                    _expeditionTimeText.text = TermDefinition.HomePage.ExpeditionStatusFinished;
                }
                else
                {
                    _expeditionTimeText.text = value.Value.Format();
                }
            }
        }

        public override void SetCanAcquisitionBread(bool value)
        {
            // Exactly one icon is visible at a time: true shows the bread icon and false shows the
            // tips icon, and the other is made fully transparent.
            _fairyBreadIconImage.color = value ? Color.white : Color.clear;
            _fairyTipsIconImage.color = !value ? Color.white : Color.clear;
        }
    }
}
