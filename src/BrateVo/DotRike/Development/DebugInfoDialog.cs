/*
 * Debug settings dialog: each button is bound to a command or flag on its DebugInfoDialogModel,
 * and four toggle buttons are coloured to show their flags. Start fills in the labels and wires
 * the bindings. Clicking a toggle flips a model flag; the model raises PropertyChanged, and the
 * handler recolours the matching button, so state flows view to model and back. Most data-changing
 * buttons close the dialog after acting. Update polls the first twelve gamepad buttons every frame
 * and prints their state.
 */
using WelneLio;
using WelneLio.UI.Controls;
using System;
using System.Collections.Generic;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// The view model type is declared twice, in this attribute and in the explicit
    /// IDataContextType property, and both name DebugInfoDialogModel.
    /// </summary>
    [DataContextType(typeof(DebugInfoDialogModel))]
    public class DebugInfoDialog : DialogBase, IDataContextType, IDialogUser, IComposite
    {
        [SerializeField] Text _titleText;

        /// <summary>
        /// Addressed by position through the properties below: 0 debug toggle, 1 FPS, 2 memory, 3
        /// build number, so the list needs at least four entries.
        /// </summary>
        [SerializeField] List<CommonButton> _settingButtons;
        /// <summary>
        /// Needs at least five entries; index 0 to 4 map to -1000, -100, +100, +1000 and +10000
        /// gold in both the labels and the bindings.
        /// </summary>
        [SerializeField] List<CommonButton> _addGoldButtons;
        /// <summary>
        /// Needs two entries: index 0 removes one ticket and index 1 adds one.
        /// </summary>
        [SerializeField] List<CommonButton> _addTicketButtons;
        [SerializeField] CommonButton _deleteSavedataButton;
        [SerializeField] CommonButton _clearExpeditionLogButton;
        [SerializeField] CommonButton _exitButton;
        [SerializeField] CommonButton _resetDramaButton;
        [SerializeField] CommonButton _resetTipsButton;
        [SerializeField] CommonButton _resetOpeningButton;
        [SerializeField] CommonButton _resetEndingButton;
        [SerializeField] CommonButton _resetRankingButton;
        [SerializeField] CommonButton _resetClientConfigButton;
        [SerializeField] CommonButton _resetAllButton;
        [SerializeField] CommonButton _dramaTestButton;
        [SerializeField] CommonButton _resetTimeAttackButton;
        [SerializeField] CommonButton _unlockAllEnemyAchievementsButton;
        [SerializeField] CommonButton _unlockAllEnemyAchievementsButton2;
        [SerializeField] CommonButton _lockAllEnemyAchievementsButton;
        [SerializeField] CommonButton _unlockCharacter2Button;
        [SerializeField] CommonButton _unlockCharacter3Button;
        [SerializeField] CommonButton _unopenedAllGiftsButton;
        [SerializeField] CommonButton _unopenedDungeonRewardsButton;
        [SerializeField] CommonButton _hideAdBannerButton;
        [SerializeField] CommonButton _resetTrophyButton;
        [SerializeField] Text _descriptionText;
        [SerializeField] Text _gamePadText;
        [SerializeField] CommonButton _closeButton;

        /// <summary>
        /// On is a yellow-green and off a light grey; both use alpha 0.862, about 220 of 255, so
        /// the buttons stay slightly see-through in either state.
        /// </summary>
        static Color ButtonOnColor = new Color(0.5f, 1.0f, 0.0f, 0.862f);
        static Color ButtonOffColor = new Color(0.8f, 0.8f, 0.8f, 0.862f);

        public DebugInfoDialog()
        {

        }

        Type IDataContextType.DataContextType => typeof(DebugInfoDialogModel);

        public DebugInfoDialogModel ViewModel => (DebugInfoDialogModel)DataContext;

        /// <summary>
        /// Wires three paths: a data context change rebinds everything, a property change recolours
        /// one toggle, and a context that is already set when Start runs is applied straight away.
        /// The last path covers a context that was assigned before the subscription existed.
        /// </summary>
        void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    // Skips a cleared or wrong-typed context. The cast in ViewModel would throw on
                    // a different type instead of returning null.
                    if (ViewModel == null) return;

                    SetBindingThis(ViewModel);
                    SetIsDebug(ViewModel?.IsDebug == true);
                    SetIsFps(ViewModel?.IsFps == true);
                    SetIsMemoryUsage(ViewModel?.IsMemoryUsage == true);
                    SetIsBuildNumber(ViewModel?.IsBuildNumber == true);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        // The description text is written only in SetBindingThis, so a later
                        // InfoText change does not refresh it while the dialog is open.
                        case "InfoText":
                            break;
                        case "IsDebug":
                            SetIsDebug(ViewModel?.IsDebug == true);
                            break;
                        case "IsFps":
                            SetIsFps(ViewModel?.IsFps == true);
                            break;
                        case "IsMemoryUsage":
                            SetIsMemoryUsage(ViewModel?.IsMemoryUsage == true);
                            break;
                        case "IsBuildNumber":
                            SetIsBuildNumber(ViewModel?.IsBuildNumber == true);
                            break;
                    }
                });

            // Same steps as the DataContextChanged handler, applied once to the current context.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsDebug(ViewModel?.IsDebug == true);
                SetIsFps(ViewModel?.IsFps == true);
                SetIsMemoryUsage(ViewModel?.IsMemoryUsage == true);
                SetIsBuildNumber(ViewModel?.IsBuildNumber == true);
            }
        }

        /// <summary>
        /// The four toggles are read by position from _settingButtons on every access.
        /// </summary>
        CommonButton ToggleDebugButton { get { return _settingButtons[0]; } }
        CommonButton FpsButton { get { return _settingButtons[1]; } }
        CommonButton MemoryButton { get { return _settingButtons[2]; } }
        CommonButton BuildNumberButton { get { return _settingButtons[3]; } }

        /// <summary>
        /// OnStart runs before the labels are set, so bindings exist before the buttons are shown
        /// with their text. The close button subscription is not added to DataContextDisposables,
        /// so it is bound once for the dialog and not per context.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            ScreenSetting.SetDialogScale(this);

            _titleText.text = "デバッグ設定";
            ToggleDebugButton.Label = "Debug Button";
            FpsButton.Label = "FPS";
            MemoryButton.Label = "Memory";
            BuildNumberButton.Label = "Build Number";
            _addGoldButtons[0].Label = "-1,000G";
            _addGoldButtons[1].Label = "-100G";
            _addGoldButtons[2].Label = "+100G";
            _addGoldButtons[3].Label = "+1,000G";
            _addGoldButtons[4].Label = "+10,000G";
            _addTicketButtons[0].Label = "Ticket -1";
            _addTicketButtons[1].Label = "Ticket +1";
            _clearExpeditionLogButton.Label = "遠征即完回数クリア";
            _deleteSavedataButton.Label = "セーブデータ削除";
            _resetDramaButton.Label = "ドラマ既読リセット";
            _resetTipsButton.Label = "Tips既読リセット";
            _resetRankingButton.Label = "ランキングリセット";
            _resetClientConfigButton.Label = "ゲーム設定削除";
            _resetOpeningButton.Label = "オープニング再表示";
            _resetEndingButton.Label = "エンディング未読化";
            _resetAllButton.Label = "※全てのデータを削除し\n初期状態に戻す※";
            _dramaTestButton.Label = "ドラマテスト";
            _resetTimeAttackButton.Label = "タイムアタック未達成化";
            _unlockAllEnemyAchievementsButton.Label = "図鑑全解放";
            _unlockAllEnemyAchievementsButton2.Label = "図鑑全解放(クリスタル込)";
            _lockAllEnemyAchievementsButton.Label = "図鑑全閉鎖";
            _unlockCharacter2Button.Label = "キャラ(ユウト)解放";
            _unlockCharacter3Button.Label = "キャラ(アヤメ)解放";
            _unopenedAllGiftsButton.Label = "プレゼント未受取化";
            _unopenedDungeonRewardsButton.Label = "ダンジョン階層ボーナス\n未受取化";
            _hideAdBannerButton.Label = "広告バナー消し";
            _resetTrophyButton.Label = "トロフィー未獲得化";
            // The exit button gets no click sound, while the close button plays the system cancel
            // effect.
            _exitButton.Sound = null;
            _exitButton.Label = "強制終了";
            _closeButton.Label = "閉じる";
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            _closeButton.Click.Subscribe(_ =>
            {
                Close();
            });
        }

        /// <summary>
        /// Copies the description once and registers every button subscription in
        /// DataContextDisposables. Each lambda captures the model passed in, not the ViewModel
        /// property, so it acts on the context that was current at binding time.
        /// </summary>
        void SetBindingThis(DebugInfoDialogModel value)
        {
            _descriptionText.text = value.InfoText;

            // Each toggle writes the negated flag back through the model's setter. That setter
            // raises the PropertyChanged event that recolours this same button.
            DataContextDisposables.Add(ToggleDebugButton.Click.Subscribe(() =>
            {
                value.IsDebug = !value.IsDebug;
            }));
            DataContextDisposables.Add(FpsButton.Click.Subscribe(() =>
            {
                value.IsFps = !value.IsFps;
            }));
            DataContextDisposables.Add(MemoryButton.Click.Subscribe(() =>
            {
                value.IsMemoryUsage = !value.IsMemoryUsage;
            }));
            DataContextDisposables.Add(BuildNumberButton.Click.Subscribe(() =>
            {
                value.IsBuildNumber = !value.IsBuildNumber;
            }));
            // Removing and adding gold go through the same AddGold call with a signed amount; a
            // click on index 1 passes -100.
            DataContextDisposables.Add(_addGoldButtons[0].Click.Subscribe(() =>
            {
                value.AddGold(-1000);
            }));
            DataContextDisposables.Add(_addGoldButtons[1].Click.Subscribe(() =>
            {
                value.AddGold(-100);
            }));
            DataContextDisposables.Add(_addGoldButtons[2].Click.Subscribe(() =>
            {
                value.AddGold(100);
            }));
            DataContextDisposables.Add(_addGoldButtons[3].Click.Subscribe(() =>
            {
                value.AddGold(1000);
            }));
            DataContextDisposables.Add(_addGoldButtons[4].Click.Subscribe(() =>
            {
                value.AddGold(10000);
            }));
            // Tickets follow the same pattern: -1 or +1 through AddExpeditionTicket.
            DataContextDisposables.Add(_addTicketButtons[0].Click.Subscribe(() =>
            {
                value.AddExpeditionTicket(-1);
            }));
            DataContextDisposables.Add(_addTicketButtons[1].Click.Subscribe(() =>
            {
                value.AddExpeditionTicket(1);
            }));
            // The model deletes the save data and then quits the application, so the dialog is not
            // closed here.
            DataContextDisposables.Add(_deleteSavedataButton.Click.Subscribe(() =>
            {
                value.DeleteSavedata();
            }));
            DataContextDisposables.Add(_clearExpeditionLogButton.Click.Subscribe(() =>
            {
                value.ClearCompleteInstantlyLog();
            }));
            DataContextDisposables.Add(_resetDramaButton.Click.Subscribe(() =>
            {
                value.ResetReadDramas();
            }));
            DataContextDisposables.Add(_resetTipsButton.Click.Subscribe(() =>
            {
                value.ResetReadTips();
            }));
            DataContextDisposables.Add(_resetRankingButton.Click.Subscribe(() =>
            {
                value.ResetRanking();
            }));
            DataContextDisposables.Add(_resetClientConfigButton.Click.Subscribe(() =>
            {
                value.ResetClientConfig();
            }));
            DataContextDisposables.Add(_resetOpeningButton.Click.Subscribe(() =>
            {
                value.ResetOpening();
            }));
            DataContextDisposables.Add(_resetEndingButton.Click.Subscribe(() =>
            {
                value.ResetEndingUnread();
            }));
            // Like deleting the save data, the model quits the application after wiping all
            // storage.
            DataContextDisposables.Add(_resetAllButton.Click.Subscribe(() =>
            {
                value.ResetAll();
            }));
            // The drama test dialog is shown without awaiting, so this dialog closes at once while
            // the new one opens.
            DataContextDisposables.Add(_dramaTestButton.Click.Subscribe(() =>
            {
                ShowDramaTestDialog();
                Close();
            }));
            // From here on, each action closes the dialog once the model call returns; the buttons
            // above leave it open for repeated use.
            DataContextDisposables.Add(_resetTimeAttackButton.Click.Subscribe(() =>
            {
                value.ResetTimeAttack();
                Close();
            }));
            // false and true choose between the two unlock variants; the second button, labelled
            // as including crystals, passes true.
            DataContextDisposables.Add(_unlockAllEnemyAchievementsButton.Click.Subscribe(() =>
            {
                value.UnlockAllEnemyAchievements(false);
                Close();
            }));
            DataContextDisposables.Add(_unlockAllEnemyAchievementsButton2.Click.Subscribe(() =>
            {
                value.UnlockAllEnemyAchievements(true);
                Close();
            }));
            DataContextDisposables.Add(_lockAllEnemyAchievementsButton.Click.Subscribe(() =>
            {
                value.LockAllEnemyAchievements();
                Close();
            }));
            // The character ids 2 and 3 are passed straight to the model and match the names on
            // the two labels.
            DataContextDisposables.Add(_unlockCharacter2Button.Click.Subscribe(() =>
            {
                value.UnlockCharacter(2);
                Close();
            }));
            DataContextDisposables.Add(_unlockCharacter3Button.Click.Subscribe(() =>
            {
                value.UnlockCharacter(3);
                Close();
            }));
            DataContextDisposables.Add(_unopenedAllGiftsButton.Click.Subscribe(() =>
            {
                value.UnopenedAllGifts();
                Close();
            }));
            DataContextDisposables.Add(_unopenedDungeonRewardsButton.Click.Subscribe(() =>
            {
                value.UnopenedDungeonRewards();
                Close();
            }));
            DataContextDisposables.Add(_hideAdBannerButton.Click.Subscribe(() =>
            {
                value.HideAdBanner();
                Close();
            }));
            DataContextDisposables.Add(_resetTrophyButton.Click.Subscribe(() =>
            {
                value.ResetTrophy();
                Close();
            }));
            // Leaves by loading the scene named OnExitScene instead of closing the dialog or
            // quitting directly.
            DataContextDisposables.Add(_exitButton.Click.Subscribe(() =>
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("OnExitScene");
            }));
        }

        /// <summary>
        /// Rebuilds the gamepad line on every frame. Indexes 0 to 11 are cast to the Button enum,
        /// and each entry uses a rich-text colour tag. For example, with button 3 held, its part
        /// reads "BT3:&lt;color=#FF0000&gt;ON&lt;/color&gt; ", and released buttons show black OFF.
        /// </summary>
        void Update()
        {
            var text = string.Empty;

            for (int i = 0; i < 12; i++)
            {
                bool isPressed = GamePadController.ButtonPressed((GamePadController.Button)i);

                text += string.Format("BT{0}:<color=#{1}>{2}</color> "
                    , i
                    , isPressed ? "FF0000" : "000000"
                    , isPressed ? "ON" : "OFF"
                    );
            }

            _gamePadText.text = text;
        }

        /// <summary>
        /// Gets the factory from the data bag, builds the drama test model and shows it in this
        /// dialog's own group without waiting for the result.
        /// </summary>
        void ShowDramaTestDialog()
        {
            var factory = this.GetDataBagValue<DialogModelFactory>();
            var model = factory.CreateDebugDramaTest();

            this.GetDialogGroup().ShowAsync(model)
                .FireAndForget();
        }

        /// <summary>
        /// The four setters differ only in which button's target graphic they colour; true gives
        /// ButtonOnColor and false gives ButtonOffColor.
        /// </summary>
        void SetIsDebug(bool value)
        {
            ToggleDebugButton.UIButton.targetGraphic.color = value ? ButtonOnColor: ButtonOffColor;
        }

        void SetIsFps(bool value)
        {
            FpsButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }

        void SetIsMemoryUsage(bool value)
        {
            MemoryButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }

        void SetIsBuildNumber(bool value)
        {
            BuildNumberButton.UIButton.targetGraphic.color = value ? ButtonOnColor : ButtonOffColor;
        }
    }
}
