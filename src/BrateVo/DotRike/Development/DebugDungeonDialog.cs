/*
 * Builds a debug dialog for a running dungeon. Five tab buttons each clear one shared
 * DebugListView and refill it with labelled entries whose callbacks call debug hooks on
 * MainSystem, the player or item objects. SetBindingThis copies the system, player and dungeon out
 * of the DebugDungeonDialogModel data context and wires the buttons, and the menu callbacks depend
 * on that binding having run. Numeric settings open a DebugRangeEditorDialogModel through the
 * dialog group as unawaited coroutines, and RangedValue callbacks apply the edited values. Nested
 * item lists swap the close button's single subscription in _disposable, so the button acts either
 * as close or as back to the parent list.
 */
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// The attribute and the explicit DataContextType property both name DebugDungeonDialogModel,
    /// which the ViewModel cast relies on.
    /// </summary>
    [DataContextType(typeof(DebugDungeonDialogModel))]
    public class DebugDungeonDialog : DialogBase, IDataContextType, IDialogUser, IComposite
    {
        /// <summary>
        /// Parent of the tab buttons. It is hidden when the list view reports a click whose flag is
        /// false, which leaves only the list and the close button visible.
        /// </summary>
        [SerializeField]
        private GameObject _tabGroup;
        [SerializeField]
        private CommonButton _generalButton;
        [SerializeField]
        private CommonButton _statusButton;
        [SerializeField]
        private CommonButton _settingButton;
        [SerializeField]
        private CommonButton _otherButton;
        [SerializeField]
        private CommonButton _stageButton;
        /// <summary>
        /// One list is shared by every tab and every sub-list, and each menu method clears it
        /// before it adds entries.
        /// </summary>
        [SerializeField]
        private DebugListView _debugListView;
        [SerializeField]
        private CommonButton _closeButton;

        /// <summary>
        /// These three are null until SetBindingThis runs. Menu callbacks read them when an entry
        /// is clicked, not when it is added.
        /// </summary>
        private Player _player;
        private Dungeon _dungeon;
        private MainSystem _sys;
        /// <summary>
        /// Holds only the close button's current click subscription. Nested lists dispose it and
        /// put a new handler in its place.
        /// </summary>
        private System.IDisposable _disposable;

        System.Type IDataContextType.DataContextType => typeof(DebugDungeonDialogModel);

        /// <summary>
        /// A direct cast of DataContext. A context of another type throws here, and a null context
        /// gives null, which OnStart checks for.
        /// </summary>
        public DebugDungeonDialogModel ViewModel => (DebugDungeonDialogModel)DataContext;

        /// <summary>
        /// Binds each time the data context changes, skipping a null model. It also binds at once
        /// if a model is already present when start runs.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc => {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe(value => {
                switch (value.EventArgs.PropertyName) {
                } // end switch
            });

            if (ViewModel != null) {
                SetBindingThis(ViewModel);
            }
        }


        /// <summary>
        /// The base start runs first, then binding, dialog scaling and the button labels. The
        /// general tab is filled last, so the dialog opens on it.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            ScreenSetting.SetDialogScale(this);

            _generalButton.Label = "チート";
            _statusButton.Label = "状態異常";
            _settingButton.Label = "設定";
            _otherButton.Label = "その他";
            _stageButton.Label = "ステージ";
            _closeButton.Label = "閉じる";

            ShowMenuGeneral();
        }

        /// <summary>
        /// Copies the system, player and dungeon out of the model and subscribes every button. Each
        /// call adds new subscriptions to the tab buttons and the list view. Only the close-button
        /// subscription is kept, in _disposable.
        /// </summary>
        private void SetBindingThis(DebugDungeonDialogModel value)
        {
            _sys = value.MainSystem;
            _player = _sys.Player;
            _dungeon = value.Dungeon;

            _generalButton.Click.Subscribe(() => {
                ShowMenuGeneral();
            });

            _statusButton.Click.Subscribe(() => {
                ShowMenuStatus();
            });

            _settingButton.Click.Subscribe(() => {
                ShowMenuSetting();
            });

            _otherButton.Click.Subscribe(() => {
                ShowMenuInterruption();
            });

            _stageButton.Click.Subscribe(() => {
                ShowMenuStage();
            });

            // Kept so that nested lists can dispose this handler and install a back handler
            // instead.
            _disposable = _closeButton.Click.Subscribe(() => {
                Close();
            });

            // The list view's flag decides the outcome: true closes the whole dialog, and false
            // hides the tab row so that the list fills the view.
            _debugListView.ObserveItemClick.Subscribe(isClose => {
                if (isClose) {
                    Close();
                } else {
                    _tabGroup.SetActive(false);
                }
            });
        }

        /// <summary>
        /// Rebuilds the list with the cheat entries, and the order of these calls is the order in
        /// which they are shown.
        /// </summary>
        private void ShowMenuGeneral()
        {
            _debugListView.Clear(true);

            DebugMenu_ChangeFloor();
            DebugMenu_CompleteDungeon();
            DebugMenu_PlayerDie();

            DebugMenu_MoveNextFloor();

            DebugMenu_EditBonusAbility();
            DebugMenu_AddBaggageItem();
            DebugMenu_PlaceItem();
            DebugMenu_PlaceTrap();
            DebugMenu_PlaceEnemy();
            DebugMenu_EditBaggageItemUnidentified();
            DebugMenu_EditBaggageItemCursed();

            DebugMenu_GiveEquipItemToPlayer();
        }

        /// <summary>
        /// Each stage entry passes its own fixed negative number to Debug_MoveDebugFloor. The floor
        /// editor passes positive floor numbers from 1 upward to the same method.
        /// </summary>
        private void ShowMenuStage()
        {
            _debugListView.Clear(true);

            DebugMenu_SeFloor();
            DebugMenu_NpcFloor();
            DebugMenu_QueenSlimeFloor();
            DebugMenu_GeneralKnightFloor();
            DebugMenu_BossFloor();
            DebugMenu_BossDragonFloor();
            DebugMenu_BomberLandmine();
            DebugMenu_BearThrust();
        }

        /// <summary>
        /// Enemy entries come first, then player entries. Seal is offered only for enemies, and
        /// Invincible, OffenseUp and DefenseUp are offered only for the player.
        /// </summary>
        private void ShowMenuStatus()
        {
            _debugListView.Clear(true);

            DebugMenu_RemoveStatusAllEnemyAll();
            DebugMenu_ApplyStatusEnemyAll(StatusType.Blindness, "目つぶし");
            DebugMenu_ApplyStatusEnemyAll(StatusType.Confusion, "混乱");
            DebugMenu_ApplyStatusEnemyAll(StatusType.DoubleSpeed, "倍速");
            DebugMenu_ApplyStatusEnemyAll(StatusType.HalfSpeed, "鈍足");
            DebugMenu_ApplyStatusEnemyAll(StatusType.Sleep, "睡眠");
            DebugMenu_ApplyStatusEnemyAll(StatusType.Seal, "封印");

            DebugMenu_RemoveStatusAllPlayer();
            DebugMenu_ApplyStatusPlayer(StatusType.Invincible, "無敵");
            DebugMenu_ApplyStatusPlayer(StatusType.Blindness, "目つぶし");
            DebugMenu_ApplyStatusPlayer(StatusType.Confusion, "混乱");
            DebugMenu_ApplyStatusPlayer(StatusType.DoubleSpeed, "倍速");
            DebugMenu_ApplyStatusPlayer(StatusType.HalfSpeed, "鈍足");
            DebugMenu_ApplyStatusPlayer(StatusType.Sleep, "睡眠");
            DebugMenu_ApplyStatusPlayer(StatusType.OffenseUp, "攻撃アップ");
            DebugMenu_ApplyStatusPlayer(StatusType.DefenseUp, "防御アップ");
        }

        private void ShowMenuSetting()
        {
            _debugListView.Clear(true);

            DebugMenu_WalkingSpeed();
            DebugMenu_SlowMotion();
            DebugMenu_CameraOffsetY();
            DebugMenu_ViewCols();
            DebugMenu_ToggleMinimap();
        }

        /// <summary>
        /// Holds the logs, the copy of the suspend data, drama playback and the return to the title
        /// screen.
        /// </summary>
        private void ShowMenuInterruption()
        {
            _debugListView.Clear(true);

            DebugMenu_WarningLog();
            DebugMenu_ErrorLog();
            DebugMenu_CopyInterruptionData();
            DebugMenu_PlayDrama();
            DebugMenu_GoBackTitle();
        }

        /// <summary>
        /// A thin wrapper over AddContent whose callback's bool goes to the list view unchanged.
        /// Entries that only swap in a sub-list return false, and most entries that finish an
        /// action return true.
        /// </summary>
        void AddMenu(string title, System.Func<bool> clickCallback)
        {
            _debugListView.AddContent(title, clickCallback);
        }

        // 全武器、盾をプレイヤーに付与
        void DebugMenu_GiveEquipItemToPlayer()
        {
            AddMenu("全武器、盾をプレイヤーに付与", () => {
                _sys.Debug_GiveEquipItemToPlayer();
                _sys.Message("全ての武器、盾をプレイヤーに付与しました");
                return true;
            });
        }

        // 横の表示マス目数の変更
        void DebugMenu_ViewCols()
        {
            AddMenu("横の表示マス目数の変更", () => {
                // The range dialog runs as an unawaited coroutine, so this entry callback returns
                // before the dialog closes.
                TaskHelper.StartCoroutine(ShowViewColsIterator()).FireAndForget();
                return true;
            });
        }

        IEnumerator ShowViewColsIterator()
        {
            // The range is 1 to 30, with 8 columns as the base. colSpa is the difference in
            // columns, and the orthographic size becomes half the SpriteStudio size scaled by
            // (ViewWidth + colSpa * ActualMapChipSize) / ViewWidth. For example, value 10 with a
            // view width of 640 and a chip size of 80 gives colSpa 2 and a factor of 800/640 =
            // 1.25, while value 8 keeps half the SpriteStudio size.
            var rv = new RangedValue("値:", DebugConfig.ViewCols, 1, 30, value => {
                int colDefault = 8;
                int colSpa = value - colDefault; // デフォルトを基準に、マス目が増減する数
                float sizeDefault = Config.SpriteStudioCameraSize * 0.5f; // デフォルトのカメラサイズ
                float widthDefault = Config.ViewWidth; // デフォルトの表示幅
                float spaSize = Config.ActualMapChipSize * colSpa; // マス目の増減でズレるサイズ
                float sizeResult = sizeDefault * (widthDefault + spaSize) / widthDefault; // スプライトスタジオのカメラサイズ
                Camera.main.orthographicSize = sizeResult;
                // ViewCols is stored before the camera position sync and the spotlight
                // recalculation run, so both see the new column count if they read it.
                DebugConfig.ViewCols = value;
                _player.SyncCameraPosition();
                _sys.Debug_RecalcPassageSpotlightScale();
            });

            var dm = new DebugRangeEditorDialogModel("横のマス目数", "範囲:1～30", rv);
            // Nothing follows the yield, so every effect of the edit comes from the RangedValue
            // callback.
            yield return DialogGroupExtensions.ShowAsync(this.GetDialogGroup(), dm);
        }

        // カメラ位置の変更
        void DebugMenu_CameraOffsetY()
        {
            AddMenu("カメラ位置の変更(縦方向)", () => {
                TaskHelper.StartCoroutine(ShowCameraOffsetYIterator()).FireAndForget();
                return true;
            });
        }

        IEnumerator ShowCameraOffsetYIterator()
        {
            // The range is -1000 to 1000, and per the description 0 centres the view.
            // SyncCameraPosition is called so that the new offset moves the camera at once.
            var rv = new RangedValue("値:", DebugConfig.CameraOffsetY, -1000, 1000, value => {
                DebugConfig.CameraOffsetY = value;
                _player.SyncCameraPosition();
            });

            var dm = new DebugRangeEditorDialogModel("カメラ位置の変更", "0 で画面中央", rv);
            yield return DialogGroupExtensions.ShowAsync(this.GetDialogGroup(), dm);
        }

        // 歩行スピード設定
        void DebugMenu_WalkingSpeed()
        {
            AddMenu("歩行スピード設定", () => {
                TaskHelper.StartCoroutine(WalkingSpeedIterator()).FireAndForget();
                return true;
            });
        }

        IEnumerator WalkingSpeedIterator()
        {
            // The bounds are -22 to 22, and per the description lower values walk faster. The
            // value is only stored in DebugConfig.
            var rv = new RangedValue("値:", DebugConfig.WalkSpeedCorrection, -22, 22, value => {
                DebugConfig.WalkSpeedCorrection = value;
            });

            var dm = new DebugRangeEditorDialogModel("歩行スピード設定", "速:-22～22:遅", rv);
            yield return DialogGroupExtensions.ShowAsync(this.GetDialogGroup(), dm);
        }

        // スローモーション設定
        void DebugMenu_SlowMotion()
        {
            AddMenu("スローモーション設定", () => {
                TaskHelper.StartCoroutine(ShowSlowMotionIterator()).FireAndForget();
                return true;
            });
        }

        IEnumerator ShowSlowMotionIterator()
        {
            // The value is a percentage: 50 sets Time.timeScale to 0.5 and 100 restores 1.0. The
            // lower bound of 1 stops at 0.01, so the scale never reaches 0.
            var rv = new RangedValue("値:", DebugConfig.SlowMotion, 1, 100, value => {
                DebugConfig.SlowMotion = value;
                Time.timeScale = value / 100f;
            });

            var dm = new DebugRangeEditorDialogModel("スローモーション設定", "範囲:1～100", rv);
            yield return DialogGroupExtensions.ShowAsync(this.GetDialogGroup(), dm);
        }

        // ミニマップ表示 ON/OFF
        void DebugMenu_ToggleMinimap()
        {
            AddMenu("ミニマップ表示 ON/OFF", () => {
                // Flips the layer's active flag. The message reads activeSelf after the flip, so
                // it reports the new state.
                var obj = LayerManager.GetLayer("Minimap Layer");
                obj.SetActive(!obj.activeSelf);
                _sys.Message($"ミニマップ表示 {(obj.activeSelf ? "ON" : "OFF")} にしました");
                return true;
            });
        }

        // ランダムプリフィックス編集
        void DebugMenu_EditBonusAbility()
        {
            AddMenu("ランダムプリフィックス編集", () => {
                return SetBaggageItemList(DebugItemType.BonusAbility, true);
            });
        }

        /// <summary>
        /// Shared by three menus, with DebugItemType choosing how each bag item is labelled and
        /// which handler its entry calls. This list is the top of its chain, so the close button
        /// goes back to closing the dialog.
        /// </summary>
        bool SetBaggageItemList(DebugItemType type, bool resetScrollPosition)
        {
            _disposable.Dispose();
            _disposable = _closeButton.Click.Subscribe(() => Close());
            _closeButton.Label = "閉じる";

            _debugListView.Clear(resetScrollPosition);
            foreach (var item in _player.Items) {
                var name = item.DisplayName;

                switch (type) {
                case DebugItemType.BonusAbility:
                    if (item.BonusAbility != null) {
                        // Appends the current bonus ability text on a second line, in the
                        // bonus-ability colour.
                        name += "\n" + item.BonusAbility.Ability.Debug_GetAbilityText(true).ToRichText(ColorConstants.BonusAbilityColor);
                    }
                    _debugListView.AddContent(name, () => ItemClickCallback(item, true));
                    break;
                case DebugItemType.ToUnidentified:
                    if (item.IsUnidentified) {
                        // The prefix shows the current unidentified or cursed state before it is
                        // toggled.
                        name = $"[未鑑定] " + name;
                    }
                    _debugListView.AddContent(name, () => ToggleUnidentified(item));
                    break;
                case DebugItemType.ToCursed:
                    if (item.IsCursed) {
                        name = $"[呪] " + name;
                    }
                    _debugListView.AddContent(name, () => ToggleCursed(item));
                    break;
                }

            }
            return false;
        }

        /// <summary>
        /// Lists every AbilityType name, None included. The item's current ability is shown in
        /// brackets with its real value, and the others are new abilities with value 0. The close
        /// button becomes a back button to the bonus-ability bag list, which keeps its scroll
        /// position.
        /// </summary>
        bool ItemClickCallback(DungeonItem item, bool resetScrollPosition)
        {
            _disposable.Dispose();
            _disposable = _closeButton.Click.Subscribe(() => {
                SetBaggageItemList(DebugItemType.BonusAbility, false);
            });
            _closeButton.Label = "戻る";

            _debugListView.Clear(resetScrollPosition);
            // An item without a bonus ability counts as having None, so None is the bracketed
            // entry.
            var target = item.BonusAbility != null ? item.BonusAbility.Ability : new Ability(AbilityType.None, 0);
            foreach (var at in System.Enum.GetNames(typeof(AbilityType))) {
                // Declared inside the loop body, so each entry's lambda captures that pass's
                // ability and not the last one.
                Ability ability;
                var abType = (AbilityType)System.Enum.Parse(typeof(AbilityType), at);
                string text = string.Empty;

                if (abType == target.Id) {
                    ability = target;
                    text = "[" + ability.Debug_GetAbilityText(true) + "]";
                } else {
                    ability = new Ability(abType, 0);
                    text = ability.Debug_GetAbilityText(false);
                }

                _debugListView.AddContent(text, () => {
                    // Choosing None clears the bonus ability and redraws this picker at once.
                    if (ability.Id == AbilityType.None) {
                        item.Debug_AddBonusAbility(null);
                        ItemClickCallback(item, false);
                    } else {
                        // Sets the chosen ability and then edits the value held on
                        // item.BonusAbility. The picker is redrawn only when that coroutine
                        // succeeds.
                        item.Debug_AddBonusAbility(ability);

                        TaskHelper.StartCoroutine(AbilityValueEditIterator(item.BonusAbility.Ability))
                            .OnSuccess(() => ItemClickCallback(item, false));
                    }
                    return false; // ランダムプリフィックス値の編集は、完了してからメニューを再表示する
                });
            }
            return false;
        }

        IEnumerator AbilityValueEditIterator(Ability a)
        {
            // The callback writes into the Ability instance passed in, so edits go straight to the
            // item that holds it. The range is -999 to 999.
            var rv = new RangedValue("補正値:", a.Value, -999, 999, value => {
                a.Value = value;
            });

            var dm = new DebugRangeEditorDialogModel(a.GetAbilityText(false), "範囲:-999～+999", rv);
            yield return DialogGroupExtensions.ShowAsync(this.GetDialogGroup(), dm);
        }

        // 足元にアイテムを配置
        void DebugMenu_PlaceItem()
        {
            AddMenu("足元にアイテムを配置", () => {
                return SetPlaceItemList(false, true);
            });
        }

        // バッグにアイテムを追加
        void DebugMenu_AddBaggageItem()
        {
            AddMenu("バッグにアイテムを追加", () => {
                return SetPlaceItemList(true, true);
            });
        }

        /// <summary>
        /// The top-level list for both the floor mode and the bag mode. toBaggage is carried into
        /// each category's sub-list and into its back handler, so the mode survives moving between
        /// lists.
        /// </summary>
        bool SetPlaceItemList(bool toBaggage, bool resetScrollPosition)
        {
            _disposable.Dispose();
            _disposable = _closeButton.Click.Subscribe(() => Close());  // ○戻るボタンでメニューを閉じる
            _closeButton.Label = "閉じる";

            _debugListView.Clear(resetScrollPosition);
            // Anonymous label and category pairs, each shown in angle brackets and opening the
            // item list for that category.
            var list = new[] {
                new { Name="武器", Category=ItemCategoryType.Weapon },
                new { Name="盾", Category=ItemCategoryType.Shield },
                new { Name="矢", Category=ItemCategoryType.Arrow },
                new { Name="パン", Category=ItemCategoryType.Food },
                new { Name="ポーション", Category=ItemCategoryType.Potion },
                new { Name="巻物", Category=ItemCategoryType.Scroll },
                new { Name="杖", Category=ItemCategoryType.Wand },
                new { Name="ゴールド", Category=ItemCategoryType.Gold },
                new { Name="アクセ", Category=ItemCategoryType.Accessory },
                new { Name="クリスタル", Category=ItemCategoryType.Gem },
            };

            foreach (var x in list) {
                // Copied into loop locals before the lambda captures them.
                var name = x.Name;
                var category = x.Category;
                _debugListView.AddContent("<" + name + ">", () => PlaceItemClickCallback(category, toBaggage, true));
            }

            // The first item master is the chest item used for mimic entries. With no item masters
            // at all, no mimic entries are listed.
            var mimicItemMaster = _sys.Masters.Items.FirstOrDefault();
            if (mimicItemMaster != null) {
                // デバッグ暫定措置としてマスター情報内でデータ構造の都合上、ミミック変身能力を持つモンスターの一覧を取得
                var mimicloMonsMasters = _sys.Masters.Enemys.Where(e => (int)e.SkillId == 4400);

                foreach (var monsMaster in mimicloMonsMasters) {
                    // ミミックに変化させる宝箱アイテムを置く
                    _debugListView.AddContent(monsMaster.Name, () => {
                        // Creates the item, marks it as a mimic of this enemy and drops it on the
                        // player's tile. The message reports success or failure, and a snapshot is
                        // saved either way.
                        var item = DungeonItemFactory.Create(mimicItemMaster, null, _sys.Random, _sys.DungeonItemIdentificationFlags);
                        item.SetMimic(monsMaster.Id);
                        var fi = FieldItemFactory.CreateWithDiscovered(item, _player.Loc, _player.IsBlindness);
                        var isSuccess = _sys.DropItemToFloor(_player.Loc, fi);
                        _sys.Message($"{monsMaster.Name}を配置{(isSuccess ? "しました" : "できませんでした")}");
                        _sys.SaveSnapshot();
                        return true;    // ミミックの配置は一回で終了する
                    });
                }
            }

            return false;
        }

        /// <summary>
        /// Lists every item master of category t. The close button becomes a back button to the
        /// category list in the same mode, without resetting its scroll.
        /// </summary>
        bool PlaceItemClickCallback(ItemCategoryType t, bool toBaggage, bool resetScrollPosition)
        {
            _disposable.Dispose();
            _disposable = _closeButton.Click.Subscribe(() => {
                SetPlaceItemList(toBaggage, false);
            });
            _closeButton.Label = "戻る";

            _debugListView.Clear(resetScrollPosition);
            // Gems take their value from the ImageId of the first enemy whose DropCrystal points
            // at this master. Gems with no such enemy, and every other category, go through the
            // ordinary Create with the system's random source.
            var createItem = new System.Func<ItemMaster, DungeonItem>(itemMaster => {
                if (itemMaster.Type == ItemCategoryType.Gem) {
                    var monsMaster = _sys.Masters.Enemys.FirstOrDefault(e => e.DropCrystal != null && e.DropCrystal.ItemMasterId == itemMaster.Id);
                    if (monsMaster != null) {
                        return DungeonItemFactory.CreateWithValue(itemMaster, monsMaster.ImageId, null, _sys.DungeonItemIdentificationFlags);
                    }
                }
                return DungeonItemFactory.Create(itemMaster, null, _sys.Random, _sys.DungeonItemIdentificationFlags);
            });
            var masters = _sys.Masters.Items.Where(x => x.Type == t);
            foreach(var master in masters) {
                var name = master.Name;

                if (toBaggage) {
                    // In bag mode the label shows how many the player already holds, for example
                    // "name (3)". A count of 0 leaves the name bare.
                    int count = 0;
                    if (master.Type == ItemCategoryType.Gold) {
                        // ゴールドはプレイヤーの所持数を取得
                        count = _player.Gold.Value;
                    } else if (master.Type == ItemCategoryType.Arrow) {
                        // 矢はプレイヤーの所持数を取得
                        var dungeonItem = _player.Items.FirstOrDefault(x => x.MasterId == master.Id);
                        if (dungeonItem != null) {
                            // Arrows count by the Value of the first matching stack, not by the
                            // number of items.
                            count = dungeonItem.Value;
                        }
                    } else if (master.Type == ItemCategoryType.Gem) {
                        // 群晶は個体毎に識別されるため取得できる個体数を所持数とする(基本的に上限は 1)
                        count = _player.Crystals.Count(x => x.MasterId == master.Id);
                    } else {
                        // 上記以外はプレイヤーの同一アイテムを所持数として取得
                        count = _player.Items.Count(x => x.MasterId == master.Id);
                    }

                    if (count > 0) {
                        name = $"{name} ({count})";
                    }
                }

                _debugListView.AddContent(name, () => {
                    var item = createItem(master);
                    if (toBaggage) {
                        // コマンドウィンドウをまたいでもメニューの位置を同じにするため PlaceItemClickCallback を再び呼び出す
                        var isSuccess = _sys.AddPlayerItem(item);
                        _sys.Message($"{master.Name}をバッグに追加{(isSuccess ? "しました" : "できませんでした")}");
                        _sys.SaveSnapshot();
                        // Rebuilding the list also refreshes the held counts in the labels.
                        PlaceItemClickCallback(t, toBaggage, false);
                    } else {
                        // Floor mode does not rebuild the list, because its labels carry no
                        // counts.
                        var fi = FieldItemFactory.CreateWithDiscovered(item, _player.Loc, _player.IsBlindness);
                        var isSuccess = _sys.DropItemToFloor(_player.Loc, fi);
                        _sys.Message($"{master.Name}を配置{(isSuccess ? "しました" : "できませんでした")}");
                        _sys.SaveSnapshot();
                    }
                    return false;
                });
            }

            return false;
        }

        // 未鑑定化
        void DebugMenu_EditBaggageItemUnidentified()
        {
            AddMenu("未鑑定化", () => {
                return SetBaggageItemList(DebugItemType.ToUnidentified, true);
            });
        }

        // バッグ内のアイテムの未鑑定状態を切り替え
        bool ToggleUnidentified(DungeonItem item)
        {
            // Toggles between identified and unidentified, then redraws the bag list in the same
            // mode without resetting scroll, so the new prefix shows.
            if (item.IsUnidentified) {
                item.IdentifyDirectly();      // 鑑定
            } else {
                DungeonItemFactory.Debug_SetUnidentified(item);     // 未鑑定化
            }

            SetBaggageItemList(DebugItemType.ToUnidentified, false);
            return false;
        }

        // 呪い化
        void DebugMenu_EditBaggageItemCursed()
        {
            AddMenu("呪い化", () => {
                return SetBaggageItemList(DebugItemType.ToCursed, true);
            });
        }

        // バッグ内のアイテムの呪いを付与/解除
        bool ToggleCursed(DungeonItem item)
        {
            // Adds or removes the curse, then redraws the bag list the same way so that the curse
            // tag updates.
            if (item.IsCursed) {
                item.RemoveCurse();
            } else {
                item.SetCurse();
            }

            SetBaggageItemList(DebugItemType.ToCursed, false);
            return false;
        }

        // 足元にワナを配置
        void DebugMenu_PlaceTrap()
        {
            AddMenu("足元にワナを配置", () => {
                // Clears the list inline and fills it with the trap masters, leaving the close
                // button as it was.
                _debugListView.Clear(true);
                foreach (var master in _sys.Masters.Traps) {
                    _debugListView.AddContent(master.Name, () => {
                        // Refuses when the player's tile already holds a trap or an item. Each
                        // trap entry returns true whether or not it placed anything.
                        var hasTrap = _sys.FindFieldTrap(_player.Loc) != null;
                        var hasItem = _sys.FindFieldItem(_player.Loc) != null;
                        if (hasTrap || hasItem) {
                            _sys.Message($"この場所にはワナを配置できません");
                        } else {
                            var trap = FieldTrapFactory.Create(master, _player.Loc);
                            _sys.AddFieldTrap(trap);
                            _sys.Message($"{master.Name}を配置{("しました")}");
                        }
                        return true;
                    });
                }
                return false;
            });
        }

        // 隣にモンスター配置
        void DebugMenu_PlaceEnemy()
        {
            AddMenu("隣にモンスター配置(ボス除く)", () => {
                _debugListView.Clear(true);
                // Enemies flagged IsBoss or IsQuad are left out of the list.
                foreach (var master in _sys.Masters.Enemys.Where(e => !e.IsBoss && !e.IsQuad)) {
                    _debugListView.AddContent(master.Name, () => {
                        // プレイヤーの周囲八方向で配置可能な最初の場所にモンスターを配置する
                        foreach (var newLoc in _player.Loc.Neighbors()) {
                            if (_sys.CanPlaceCharacter(newLoc, true)) {
                                // The success message is sent before PlaceEnemy runs, and the
                                // enemy is placed facing Dir.N. When no neighbouring tile passes
                                // CanPlaceCharacter, only the failure message follows.
                                _sys.Message($"{master.Name}を配置しました");
                                _sys.PlaceEnemy(master.Id, newLoc, Dir.N, true);
                                return true;
                            }
                        }

                        _sys.Message($"モンスターを配置できませんでした");
                        return true;
                    });
                }
                return false;
            });
        }

        // 階段を降りる
        void DebugMenu_MoveNextFloor()
        {
            AddMenu("階段を降りる", () => {
                _sys.Debug_MoveNextFloor();
                return true;
            });
        }

        // 状態異常付与
        void DebugMenu_ApplyStatusEnemyAll(StatusType statusType, string statusName)
        {
            // The 15-turn length appears both in the label and in the call, so the two must be
            // changed together.
            AddMenu($"全モンスターを[{statusName}]にする(15ターン)", () => {
                _sys.Debug_ApplyStatusEnemyAll(statusType, 15);
                return true;
            });
        }

        // 状態異常解除
        void DebugMenu_RemoveStatusAllEnemyAll()
        {
            AddMenu($"全モンスターの全ての状態異常を解除", () => {
                _sys.Debug_RemoveStatusAllEnemyAll();
                return true;
            });
        }

        // プレイヤーに状態異常付与
        void DebugMenu_ApplyStatusPlayer(StatusType statusType, string statusName)
        {
            AddMenu($"プレイヤーを[{statusName}]にする(15ターン)", () => {
                _sys.Debug_ApplyStatusPlayer(statusType, 15);
                return true;
            });
        }

        void DebugMenu_RemoveStatusAllPlayer()
        {
            AddMenu($"プレイヤーの全ての状態異常を解除", () => {
                _sys.Debug_RemoveStatusAllPlayer();
                return true;
            });
        }

        // ドラマ再生(仮)
        void DebugMenu_PlayDrama()
        {
            AddMenu("ドラマ再生(仮)", () => {
                // Plays drama 1 of the dungeon drama category with no cancellation token.
                _sys.PlayDrama(MainSystem.DungeonDramaCategory, 1, System.Threading.CancellationToken.None);
                return true;
            });
        }

        // 魔王戦(仮)
        void DebugMenu_BossFloor()
        {
            AddMenu("魔王戦(仮)", () => {
                _sys.Debug_MoveDebugFloor(-1);
                return true;
            });
        }

        // 魔王竜戦(仮)
        void DebugMenu_BossDragonFloor()
        {
            AddMenu("魔王竜戦(仮)", () => {
                _sys.Debug_MoveDebugFloor(-2);
                return true;
            });
        }

        // NPC の確認
        void DebugMenu_NpcFloor()
        {
            AddMenu("NPC の確認", () => {
                _sys.Debug_MoveDebugFloor(-3);
                return true;
            });
        }

        // 女王スライム戦(仮)
        void DebugMenu_QueenSlimeFloor()
        {
            AddMenu("女王スライム戦(仮)", () => {
                _sys.Debug_MoveDebugFloor(-8);
                return true;
            });
        }

        // ジェネラルナイト戦(仮)
        void DebugMenu_GeneralKnightFloor()
        {
            AddMenu("ジェネラルナイト戦(仮)", () => {
                _sys.Debug_MoveDebugFloor(-9);
                return true;
            });
        }

        // SE確認フロア
        void DebugMenu_SeFloor()
        {
            AddMenu("SE確認フロア", () => {
                _sys.Debug_MoveDebugFloor(-10);
                return true;
            });
        }

        // Debug フロア変更、プレイヤーレベル変更
        void DebugMenu_ChangeFloor()
        {
            AddMenu("階層、プレイヤーレベル変更", () => {
                TaskHelper.StartCoroutine(ShowChangeFloorIterator()).FireAndForget();
                return true;
            });
        }

        /// <summary>
        /// Edits the floor and the level in one dialog. Both are applied only after the dialog
        /// closes, unlike the other range editors, and the callbacks here only update the locals.
        /// </summary>
        IEnumerator ShowChangeFloorIterator()
        {
            var floorNumber = _sys.FloorNumber;

            // プレイヤーレベルを現在のレベルから上げる
            // 現状下げる処理を作っていないため、初期設定だけ
            var playerLevel = _player.LevelValue;
            var minPlayerLevel = playerLevel;

            var expTable = _sys.MasterGetter.PlayerExpTable;
            // The floor range runs from 1 to the dungeon's FloorCount, and the level range runs
            // from the current level to the table's maximum.
            var rv1 = new RangedValue("Floor:", floorNumber, 1, _dungeon.FloorCount, value => {
                floorNumber = value;
            });

            var rv2 = new RangedValue("Level:", playerLevel, minPlayerLevel, expTable.PlayerMaxLevel, value => {
                playerLevel = value;
            });

            var description = $"階層:1～{_dungeon.FloorCount}\nプレイヤーレベル:{minPlayerLevel}～{expTable.PlayerMaxLevel}";
            var dm = new DebugRangeEditorDialogModel("階層、プレイヤーレベル変更", description, rv1, rv2);
            yield return DialogGroupExtensions.ShowAsync(this.GetDialogGroup(), dm);


            // Moves only when the floor number changed, so leaving it untouched triggers no floor
            // move.
            if (_sys.FloorNumber != floorNumber) {
                _sys.Debug_MoveDebugFloor(floorNumber);
            }

            // プレイヤーレベル上昇が必要なときだけ演出
            if (_player.LevelValue != playerLevel) {
                CharacterBase battleActor = _player;
                // ForceLevelUp repeats while LevelValue is below the target. For example, from
                // level 5 to level 8 it runs until the level reaches 8, and ActionLevelUp then
                // plays once for the final level.
                while (_player.LevelValue < playerLevel) {
                    _player.ForceLevelUp(expTable, _sys.Random);
                }
                yield return battleActor.ActionLevelUp();
            }
        }

        // Debug プレイヤー死亡
        void DebugMenu_PlayerDie()
        {
            AddMenu("プレイヤー死亡", () => {
                _sys.Debug_PlayerDie();
                return true;
            });
        }

        // Debug ダンジョン即クリア
        void DebugMenu_CompleteDungeon()
        {
            AddMenu("ダンジョン即クリア", () => {
                _sys.Debug_CompleteDungeon();
                return true;
            });
        }

        void DebugMenu_GoBackTitle()
        {
            AddMenu("タイトルに戻る", () => {
                _sys.Debug_GoBackTitle();
                return true;
            });
        }

        void DebugMenu_BomberLandmine()
        {
            AddMenu("地雷を踏んで爆弾兵が誘爆テスト", () => {
                _sys.Debug_MoveDebugFloor(-4);
                return true;
            });
        }

        void DebugMenu_BearThrust()
        {
            AddMenu("ベア系の吹き飛ばし攻撃テスト", () => {
                _sys.Debug_MoveDebugFloor(-5);
                return true;
            });
        }

        void DebugMenu_WarningLog()
        {
            AddMenu("警告ログ", () => {
                _sys.Debug_ShowWarningLog();
                return true;
            });
        }

        void DebugMenu_ErrorLog()
        {
            AddMenu("エラーログ", () => {
                _sys.Debug_ShowErrorLog();
                return true;
            });
        }

        void DebugMenu_CopyInterruptionData()
        {
            AddMenu("中断データをクリップボードにコピー", () => {
                // The view model serialises the suspend data as JSON, and the ClipboardController
                // taken from the system's data bag copies it.
                var json = ViewModel.CreateDebugDungeonInterruptionDataJson();
                _sys.GetDataBagValue<ClipboardController>().CopyToClipboard(json);
                return true;
            });
        }

        /// <summary>
        /// Selects the mode of SetBaggageItemList: bonus-ability editing, the unidentified toggle
        /// or the curse toggle.
        /// </summary>
        private enum DebugItemType
        {
            BonusAbility,
            ToUnidentified,
            ToCursed,
        }
    }
}
