/*
 * Runs the confirmation dialog shown before entering a dungeon and closes it with a
 * DungeonSelectionResult that tells the home screen where to go next. The dialog binds to a
 * DungeonConfirmationDialogModel. Each time the model is set, SetBindingThis rebuilds the rendered
 * character, its idle animation loop, the gamepad bindings and the item list handlers, and the
 * Set* helpers refresh the texts. The OK action first checks the carried items against the
 * dungeon's limits, then the checkpoint choice, before closing with GoForward. Item clicks open an
 * operation dialog whose result changes the model, and the character's equipment is redrawn
 * afterwards.
 */
using GeneratedCommon;
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
namespace BrateVo.DotRike.Pages.Home
{
    ///
    /// ダンジョン確認ダイアログ
    /// 
    [DataContextType(typeof(DungeonConfirmationDialogModel))]
    public class DungeonConfirmationDialog : ResultDialogBase<HomeViewBase.DungeonSelectionResult>, IDataContextType, IAudioConsumer, IDialogUser, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _characterHeaderText;

        [SerializeField]
        private CommonButton _changeCharacterButton;

        [SerializeField]
        private RawImage _characterRenderRawImage;

        [SerializeField]
        private Text _characterNameText;

        [SerializeField]
        private Text _equipmentListHeaderText;

        [SerializeField]
        private CommonButton _storeHouseButton;

        [SerializeField]
        private Text _equipmentListText;

        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private ListView _equipmentListView;

        [SerializeField]
        private CommonButton _backButton;

        [SerializeField]
        private CommonButton _okButton;

        /// <summary>
        /// Parent transform for the SpriteStudio character. StartInternal reads it from the data
        /// bag before binding, because CreatePlayerIterator places the character under it and at
        /// its position.
        /// </summary>
        Transform

            _spriteStudioView;

        

        /// <summary>
        /// Character currently shown in the render image. CreatePlayerIterator replaces it and
        /// HideCharacter hides and disposes it; the animation and equipment code expects it to
        /// exist.
        /// </summary>
        private SSCharacter _character;

        ///
        /// BinadingThisのタイプを返す
        /// 
        Type IDataContextType.DataContextType
        {
            // Reports the same model type as the DataContextType attribute on the class.
            get { return typeof(DungeonConfirmationDialogModel); }
        }

        ///
        /// BindingThisをDungeonConfirmationDialogModelにキャストして取得します。
        /// 
        public new DungeonConfirmationDialogModel ViewModel
        {
            // A plain cast, so a DataContext of another non-null type throws here rather than
            // giving null.
            get { return (DungeonConfirmationDialogModel)DataContext; }
        }

        ///
        /// 開始
        /// 
        void OnStart()
        {
            // A new data context rebinds everything, including the character and the gamepad
            // handlers. These handlers are registered through DataContextDisposables, so they
            // belong to that context.
            DataContextChanged.Subscribe(dc =>
            {
                // With no model there is nothing to show, so the old view stays as it is.
                if (ViewModel == null)
                {
                    return;
                }
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
                SetBringingItemCountText(ViewModel?.BringingItemCountText);
                SetDungeonName(ViewModel?.DungeonName);
                SetCharacterName(ViewModel?.CharacterName);
            });
            // Only the four properties that have a visible text or list are refreshed here.
            // Changes to the image id, storehouse space, item limit or equipped gear do nothing at
            // this point. Those values are read again on the next rebind, on OK, or in
            // UpdateEquipment.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ContentModels":
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                    case "BringingItemCountText":
                        SetBringingItemCountText(ViewModel?.BringingItemCountText);
                        break;
                    case "DungeonName":
                        SetDungeonName(ViewModel?.DungeonName);
                        break;
                    case "CharacterName":
                        SetCharacterName(ViewModel?.CharacterName);
                        break;
                    case "CharacterImageId":
                        break;
                    case "StorehouseFreeSpace":
                        break;
                    case "BringingItemMaxCount":
                        break;
                    case "EquipedWeapon":
                        break;
                    case "EquipedShield":
                        break;
                }
            });
             // Covers a model that was assigned before OnStart subscribed, so the view is filled
             // even if DataContextChanged does not fire again.
             if (ViewModel != null)
                     {
                         SetBindingThis(ViewModel);
                         SetContentModels(ViewModel?.ContentModels);
                         SetBringingItemCountText(ViewModel?.BringingItemCountText);
                         SetDungeonName(ViewModel?.DungeonName);
                         SetCharacterName(ViewModel?.CharacterName);
                    
                     }}

        ///
        /// 開始時の挙動をオーバーライドする場合、InternalStartの代わりに本メソッドを使用します。
        /// 
        protected override void StartInternal()
        {
            base.StartInternal();
            // Must come before OnStart, whose binding starts CreatePlayerIterator, and that
            // coroutine uses this transform.
            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");
            OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);

            _characterHeaderText.text = TermDefinition.DungeonConfirmationDialog.SelectedCharacter;
            _changeCharacterButton.Label = TermDefinition.Common.Change;
            _storeHouseButton.Label = TermDefinition.DungeonConfirmationDialog.OpenStoreHouse;
            _backButton.Label = TermDefinition.Common.Back;
            _okButton.Sound = SoundEffects.SystemOk;
            _backButton.Sound = SoundEffects.SystemCancel;
            
        }

        /// <summary>
        /// Called on every new model, so it first disposes any character from the previous binding
        /// before creating a new one.
        /// </summary>
        void SetBindingThis(DungeonConfirmationDialogModel value)
        {
            HideCharacter();

            // Creation and the idle animation loop run as separate coroutines tied to this game
            // object.
            TaskHelper.StartCoroutine(CreatePlayerIterator(value), gameObject)
                .FireAndForget();
            TaskHelper.StartCoroutine(MovePlayerIterator(), gameObject)
                .FireAndForget();

            Checkpoint checkpoint;
            // The OK label gives a hint of what follows: Confirmation when a checkpoint prompt
            // will come next, Decide otherwise. GoForwardIterator makes the same check again.
            if (value.TryStartFromCheckpoint(out checkpoint))
            {
                _okButton.Label = TermDefinition.Common.Confirmation;
            }
            else
            {
                _okButton.Label = TermDefinition.Common.Decide;
            }

            var gamePadController = this.GetDataBagValue<GamePadController>();
            // Each gamepad button is bound together with its on-screen button. The navigation
            // results pass 1 and 1, the same values GoForwardIterator uses for the first floor and
            // level 1.
            gamePadController.ClickButtonDown(GamePadController.Button.RB, _changeCharacterButton, DataContextDisposables, () =>
                       {
                           // キャラクター選択に戻る。
                           Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.CharacterSelection, 1, 1));
                       });

            gamePadController.ClickButtonDown(GamePadController.Button.X, _storeHouseButton, DataContextDisposables, () =>
            {
                // 倉庫を開く。
                Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.StoreHouse, 1, 1));
            });
            gamePadController.ClickButtonDown(GamePadController.Button.B, _backButton, DataContextDisposables, () =>
            {
                // ダンジョン選択に戻る。
                Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.Back, 1, 1));
            });
            // OK does not close at once; ConfirmBringItemIterator decides whether to close, to
            // ask, or to show an error.
            gamePadController.ClickButtonDown(GamePadController.Button.Y, _okButton, DataContextDisposables, () =>
            {
                TaskHelper.StartCoroutine(ConfirmBringItemIterator(value));
            });
            // A click on a list row opens the item operation dialog for that row's content model.
            DataContextDisposables.Add(
                _equipmentListView.ItemClicked.Subscribe<DungeonConfirmationItemContentModel>(x =>
            {
                TaskHelper.StartCoroutine(ShowItemOperationDialogIterator(value, x))
                    .FireAndForget();
            }));
            // GamePadScroll reports a row index, which is resolved through the list's ItemsSource,
            // so the index must match the array given in SetContentModels.
            DataContextDisposables.Add(new GamePadScroll(
                this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
                {
                    var x = (DungeonConfirmationItemContentModel)_equipmentListView.ItemsSource[index];
                    TaskHelper.StartCoroutine(ShowItemOperationDialogIterator(value, x))
                        .FireAndForget();
                }));
        }

        void SetDungeonName(string value)
        {
            _titleText.text = value;
        }

        void SetCharacterName(string value)
        {
            _characterNameText.text = value;
        }

        IEnumerator CreatePlayerIterator(DungeonConfirmationDialogModel vm)
        {
            // The character is built from the model's image id at the view's position with unit
            // scale. The image stays hidden until the equipment has been applied.
            _character = SSCharacter.Create(CharacterType.HomePlayer, vm.CharacterImageId, _spriteStudioView);
            _character.UpdatePosition(_spriteStudioView.position);
            _character.UpdateScale(Vector3.one);
            // Wait for SSCharacter.Start.
            yield return null;
            UpdateEquipment(vm);
            _characterRenderRawImage.gameObject.SetActive(true);
        }
        /// <summary>
        /// 装備更新
        /// </summary>
        /// <param name="vm">ダンジョン事前確認ダイアログモデル</param>
        void UpdateEquipment(DungeonConfirmationDialogModel vm)
        {
            // A null slot removes the gear, so a previously drawn weapon or shield does not stay
            // after it is unequipped. Otherwise a dungeon item is built from the owned item with
            // identification type All.
            if (vm.EquipedWeapon == null)
            {
                _character.RemoveWeapon();
            }
            else
            {
                var item = DungeonItemFactory.CreateFromItem(vm.EquipedWeapon, vm.EquipedWeapon.ItemMaster, ItemIdentificationType.All);
                _character.EquipWeapon(item);
            }

            if (vm.EquipedShield == null)
            {
                _character.RemoveShield();
            }
            else
            {
                var item = DungeonItemFactory.CreateFromItem(vm.EquipedShield, vm.EquipedShield.ItemMaster, ItemIdentificationType.All);
                _character.EquipShield(item);
            }
        }

        IEnumerator MovePlayerIterator()
        {
            // Waits three seconds after binding before the first action.
            yield return Task.Delay(3000);
            var rnd = new System.Random();
            Dir

                dir = Dir.DIR9;
            
            // rot is the turning direction, picked with a 50% chance.
            bool rot = rnd.Next(100) < 50;
            var loopCount = 0;
            while (true)
            {
                // Each step waits 1 to 3 whole seconds: rnd.Next(3) yields 0 to 2, plus 1, times
                // 1000 ms.
                yield return Task.Delay((rnd.Next(3) + 1) * 1000);
                // The loop is scripted by step count: on the 11th pass (loopCount 10) the
                // character eats and faces DIR9, and on the 21st pass it falls asleep and the loop
                // ends for good. Other passes attack with 20% chance or turn otherwise.
                if (loopCount == 10)
                {
                    yield return TaskHelper.StartCoroutine(PlayEatIterator());
                    dir = Dir.DIR9;
                    
                }
                else if (loopCount == 20)
                {
                    // yield break skips PlayWalk, so the sleep pose is the last animation.
                    _character.PlaySleep();
                    yield break;
                }
                else if (rnd.Next(100) < 20)
                {
                    yield return TaskHelper.StartCoroutine(PlayAttackIterator(dir));
                }
                else
                {
                    // A turn moves the direction one step in the rot direction, and with 40%
                    // chance flips rot first. The value wraps between Dir.S and Dir.SE: going
                    // below S gives SE, and going above SE gives S.
                    var dir_i = (int)dir;
                    if (rnd.Next(100) < 40)
                    {
                        rot = !rot;
                    }
                    dir_i += (rot ? 1 : -1);
                    if (dir_i < (int)Dir.S)
                    {
                        dir = Dir.SE;
                        
                    }
                    else if (dir_i > (int)Dir.SE)
                    {
                        dir = Dir.S;
                        
                    }
                    else
                    {
                        dir = (Dir)dir_i;
                    }
                }

                // Walks in place in the current direction after every pass that did not end the
                // loop, including after eating or attacking.
                _character.PlayWalk(dir, 1, false);
                
                loopCount++;
            }
        }

        IEnumerator PlayEatIterator()
        {
            _character.PlayEat();
            // The caller's yield on this coroutine lasts until the animation ends, so the next
            // wait starts only after it.
            yield return _character.WaitAnimation();
        }

        IEnumerator PlayAttackIterator(Dir dir)
        {
            _character.PlayAttack(dir);
            yield return _character.WaitAnimation();
        }

        void SetContentModels(DungeonConfirmationItemContentModel[] value)
        {
            // A null or empty array shows the no-items message and a filled one clears it. The
            // list is given the array as is, even when it is null.
            _equipmentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            _equipmentListView.DataContext = value;
        }

        void SetBringingItemCountText(string value)
        {
            _equipmentListHeaderText.text = value;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        protected override void OnDestroyInternal()
        {
            // Disposes the character before the base teardown.
            HideCharacter();
            base.OnDestroyInternal();
        }

        void HideCharacter()
        {
            if (_character != null)
            {
                // Hidden first, then disposed. The field still points to the disposed character
                // until CreatePlayerIterator replaces it.
                _character.Visible = false;
                _character.Dispose();
            }
        }



        IEnumerator ConfirmBringItemIterator(DungeonConfirmationDialogModel value)
        {
            var itemCount = value.ContentModels.Count();

            // First case: the dungeon allows no carried items, there are some, and all of them fit
            // in the storehouse. For example, max 0, 3 items and 5 free: the send-to-storehouse
            // prompt is offered. With only 2 free, the next branch applies, since 3 > 0, and shows
            // the capacity error.
            if (value.BringingItemMaxCount == 0 && itemCount > 0 && itemCount <= value.StorehouseFreeSpace)
            {
                // 持ち込みできないダンジョンで所持品がある場合は倉庫に預ける
                var description = TermDefinition.DungeonConfirmationDialog.SendToStorehouseConfirmMessage;
                var buttonLabels = new[]
                {
                    TermDefinition.Common.Close,
                    TermDefinition.DungeonConfirmationDialog.SendToStorehouse,
                };
                var t = this.GetDialogGroup().ShowAsync(description, CommonDialogMode.Confirm, buttonLabels: buttonLabels);
                yield return t;
                // A non-true answer leaves the dialog open with nothing changed.
                if (t.Result)
                {
                    // A failed move of all baggage items gives the same capacity error as carrying
                    // too many.
                    if (value.MoveAllBaggageItems())
                    {
                        yield return this.GetDialogGroup().ShowAsync(TermDefinition.DungeonConfirmationDialog.SendToStorehouseFinishedMessage);
                        yield return GoForwardIterator(value);
                    }
                    else
                    {
                        yield return ShowOwnItemsOverCapacityErrorDialogAsync();
                    }
                }
            }
            else if (itemCount > value.BringingItemMaxCount)
            {
                yield return ShowOwnItemsOverCapacityErrorDialogAsync();
            }
            else
            {
                // 満杯チェックOKの場合は先に進む
                yield return GoForwardIterator(value);
            }
        }

        IEnumerator GoForwardIterator(DungeonConfirmationDialogModel value)
        {
            Checkpoint checkpoint;
            // Without a checkpoint the run starts on floor 1 at the model's PlayerInitialLevel.
            if (value.TryStartFromCheckpoint(out checkpoint))
            {
                //// チェックポイントがあった場合はダイアログを表示
                var dialogModelFactory = this.GetDataBagValue<DialogModelFactory>();
                var dm = dialogModelFactory.CreateDungeonCheckpoint(value.DungeonMasterId, checkpoint);
                var t = this.GetDialogGroup().ShowAsync<bool?>(dm);
                yield return t;
                // A null answer cancels: the confirmation dialog stays open and nothing is closed.
                if (t.Result == null)
                {
                    // true resumes at the checkpoint's floor and start level; false restarts at
                    // floor 1 with level 1.
                    yield break;
                }
                else if (t.Result.Value)
                {
                    // チェックポイントから開始
                    Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.GoForward, checkpoint.FloorNumber, checkpoint.StartPlayerLevel));
                }
                else
                {
                    // 先頭から開始
                    Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.GoForward, 1, 1));
                }
            }
            else
            {
                Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.GoForward, 1, value.PlayerInitialLevel));
            }
        }

        /// <summary>
        /// Returns the dialog task, so callers can yield on it. Closing with MyBag happens inside
        /// the success callback, only when the answer is true.
        /// </summary>
        Task ShowOwnItemsOverCapacityErrorDialogAsync()
        {
            var message = TermDefinition.DungeonConfirmationDialog.OwnItemsOverCapacityErrorMessage;
            var buttonLabels = new[]
            {
                TermDefinition.Common.Close,
                TermDefinition.DungeonConfirmationDialog.SortItems,
            };
            return this.GetDialogGroup().ShowAsync(message, CommonDialogMode.Confirm, buttonLabels: buttonLabels)
                .OnSuccess(r =>
                {
                    if (r == true)
                    {
                        // 整理する場合はダンジョン事前確認画面を閉じる
                        Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.MyBag, 1, 1));
                    }
                });
        }

        /// <summary>
        /// The operation dialog is told whether the item type can be equipped, whether it is
        /// equipped now, and that it comes from the baggage.
        /// </summary>
        IEnumerator ShowItemOperationDialogIterator(DungeonConfirmationDialogModel model, DungeonConfirmationItemContentModel contentModel)
        {
            var item = contentModel.Item;
            var canEquip = item.ItemMaster.Type.CanEquip();
            var dialogModelFactory = this.GetDataBagValue<DialogModelFactory>();
            var dm = dialogModelFactory.CreateHomeItemOperation(item, canEquip, contentModel.IsEquiped, ItemStorageType.Baggage);

            var t = this.GetDialogGroup().ShowAsync<HomeItemOperationResultType>(dm);
            yield return t;
            switch (t.Result)
            {
                    case HomeItemOperationResultType.Equip:
                        // Cursed items are refused with a message, and the model is left
                        // unchanged.
                        if (item.IsCursed)
                        {
                            yield return this.GetDialogGroup().ShowAsync(TermDefinition.HomePage.CursedItemsCanNotBeEquipped);

                        }
                        else
                        {
                            model.Equip(item);

                        }
                        break;
                    case HomeItemOperationResultType.Sell:
                        // Waits for the sell confirmation before the equipment refresh below.
                        yield return ConfirmSellIterator(model, item);
                        break;
                    case HomeItemOperationResultType.Move:
                        // The item is moved to the storehouse by id. Only on success is the model
                        // invalidated and the move sound played.
                        var moveItemTask = HomeItemSelectionDialog.MoveItemToStorehouseAsync(
                            model.ItemModel, this, new[] { item.Id });
                        yield return moveItemTask;
                        if (moveItemTask.Result)
                        {
                            model.Invalidate();
                            this.Play(SoundEffects.SystemMoveItem);
                        }
                        break;
                    case HomeItemOperationResultType.Close:
                        break;
            }
            // Runs after every result, Close included, so the drawn weapon and shield match the
            // model after any change.
            UpdateEquipment(model);
        }

        IEnumerator ConfirmSellIterator(DungeonConfirmationDialogModel value, Item item)
        {
            var dialogModelFactory = this.GetDataBagValue<DialogModelFactory>();
            // The selling dialog takes an array, here with just this one item.
            var dm = dialogModelFactory.CreateHomeItemSelling(new[] { item });
            var t = this.GetDialogGroup().ShowAsync<bool>(dm);
            yield return t;
            // The money sound plays before SellItem, and only when the sale was confirmed.
            if (t.Result)
            {
                this.Play(SoundEffects.EffectMoneyCheckOut);
                value.SellItem(item.Id);
            }
        }
    }
}
