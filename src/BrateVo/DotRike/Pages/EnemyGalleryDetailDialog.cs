/*
 * Shows the details of one enemy gallery entry and lets the player step between unlocked entries
 * without closing the dialog. The model keeps the entry array and a current index, and publishes
 * the selected achievement through a change-notifying property. The dialog redraws its texts and
 * rebuilds a SpriteStudio character whenever that property or the whole data context changes. A
 * cancellable coroutine plays an idle loop on the character, and the nudge button replaces it with
 * a damage reaction that then falls back into the same loop.
 */
namespace BrateVo.DotRike.Pages
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;

    using GeneratedCommon.Tasks;

    using InGame;

    using WelneLio;
    using WelneLio.ComponentModel;
    using WelneLio.UI.Controls;
    using BrateVo.DotRike.UI;

    using BrateVo.Drama.Views.Unity;

    using UniRx;

    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;


    [DataContextType(typeof(EnemyGalleryDetailDialogModel))]
    public class EnemyGalleryDetailDialog : TaskNavigation.Navigatables.Dialogs.DialogBase
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private RawImage _characterRenderRawImage;
        [SerializeField] private CommonButton _prevButton;
        [SerializeField] private CommonButton _nextButton;
        [SerializeField] private CommonButton _nudgeButton;
        [SerializeField] private Text _typeLabelText;
        [SerializeField] private Text _typeValueText;
        [SerializeField] private Text _killedCountLabelText;
        [SerializeField] private Text _killedCountValueText;
        [SerializeField] private Text _crystalCountLabelText;
        [SerializeField] private Text _crystalCountValueText;
        [SerializeField] private Text _crystalDescriptionText;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private CommonButton _closeButton;

        /// <summary>
        /// Read from the data bag in StartInternal; every character is created as a child of this
        /// transform, so it must be set before OnStart runs.
        /// </summary>
        private Transform _spriteStudioView;
        private SSCharacter _character;

        /// <summary>
        /// Only one animation coroutine should drive the character, so the previous source is
        /// cancelled each time a new one is created.
        /// </summary>
        private CancellationTokenSource _cts;

        #region Properties
        public new EnemyGalleryDetailDialogModel ViewModel
        {
            get { return (EnemyGalleryDetailDialogModel)base.DataContext; }
        }
        #endregion // Properties

        #region Private Methods
        /// <summary>
        /// Subscribes first and then also applies the current model, because the data context may
        /// already have been set before these subscriptions exist.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc => {
                if (ViewModel == null)
                    return;

                SetBindingThis(ViewModel);
                SetEnemyAchievement(ViewModel?.EnemyAchievement);
            });

            SourcePropertyChangedEvent.Subscribe(value => {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.EnemyAchievement):
                        SetEnemyAchievement(ViewModel?.EnemyAchievement);
                        break;

                    // These names fall through with no action; button visibility is set only in
                    // SetBindingThis.
                    case nameof(ViewModel.PrevButtonEnable):
                    case nameof(ViewModel.NextButtonEnable):
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetEnemyAchievement(ViewModel?.EnemyAchievement);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            // Clears whatever is already under the render view before a new character is placed
            // there.
            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");
            foreach (Transform child in _spriteStudioView)
            {
                Destroy(child.gameObject);
            }

            // Runs after _spriteStudioView is assigned because SetEnemyAchievement ends by
            // creating a character under it.
            OnStart();
            ScreenSetting.SetDialogScale(this);

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            _typeLabelText.text = TermDefinition.EnemyGalleryDetailDialog.Type;
            _killedCountLabelText.text = TermDefinition.EnemyGalleryDetailDialog.KilledCounts;
            _crystalCountLabelText.text = TermDefinition.EnemyGalleryDetailDialog.CrystalCounts;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            _nudgeButton.Sound = ResourceModel.SoundEffects.EnemyDamage;
            
            var padController = this.GetDataBagValue<GamePadController>();
            // Registered with Disposables, so it lasts for the dialog's lifetime rather than for
            // one data context.
            padController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, ()=> { this.Close(); });
        }

        /// <summary>
        /// The pad bindings capture this model and go into DataContextDisposables, so they belong
        /// to the current data context.
        /// </summary>
        private void SetBindingThis(EnemyGalleryDetailDialogModel value)
        {
            var padController = this.GetDataBagValue<GamePadController>();

            _prevButton.gameObject.SetActive(value.PrevButtonEnable);
            // AddIndex wraps around and skips locked entries, so Left from the first unlocked
            // entry lands on the last unlocked one.
            padController.ClickButtonDown(GamePadController.Button.Left, _prevButton, DataContextDisposables, () => { value.AddIndex(-1); });

            _nextButton.gameObject.SetActive(value.NextButtonEnable);
            padController.ClickButtonDown(GamePadController.Button.Right, _nextButton, DataContextDisposables, () => { value.AddIndex(1); });
        }

        /// <summary>
        /// value must not be null, since EnemyMaster is read from it without a check.
        /// </summary>
        private void SetEnemyAchievement(GalleryAchievementEnemy value)
        {
            var achievement = value;
            var master = achievement.EnemyMaster;
            _titleText.text = master.Name;
            _typeValueText.text = master.Type.Format();
            _killedCountValueText.text = string.Format(TermDefinition.EnemyGalleryDetailDialog.KilledCountsFormat, achievement.KilledCount.ToSeparateString());

            // ドロップアイテムに関する処理
            if (master.DropCrystal != null && master.DropCrystal.Probability > 0)
            {
                // An enemy with no DropCrystal or a probability of 0 shows NotDropped instead. A
                // droppable crystal shows the label plus "???" until it has dropped at least once.
                _crystalCountValueText.text = string.Format(TermDefinition.EnemyGalleryDetailDialog.CrystalCountsFormat, achievement.CrystalDroppedCount.ToSeparateString());

                var crystal = master.DropCrystal.ItemMaster;
                _crystalDescriptionText.text = TermDefinition.EnemyGalleryDetailDialog.CrystalDescription;
                if (achievement.CrystalDroppedCount > 0)
                {
                    _crystalDescriptionText.text += crystal.Description;
                }
                else
                {
                    _crystalDescriptionText.text += "???";
                }
            }
            else
            {
                _crystalCountValueText.text = TermDefinition.EnemyGalleryDetailDialog.NotDropped;
                _crystalDescriptionText.text = string.Empty;
            }
            _descriptionText.text = master.Description;
            // A new character is built for every entry shown, replacing the previous one.
            CreateSSCharacter(master);
        }

        /// <summary>
        /// Disposes the old character, creates one for the master's image, restarts the idle
        /// coroutine with a fresh token derived from NavigationToken, and rebinds the A button.
        /// </summary>
        private void CreateSSCharacter(EnemyMaster master)
        {
            if (_character != null)
            {
                _character.Dispose();
            }

            _character = SSCharacter.Create(CharacterType.HomeEnemy, master.ImageId, _spriteStudioView);
            _character.UpdatePosition(_spriteStudioView.position);
            _character.UpdateScale(Vector3.one);

            if (_cts != null)
                _cts.Cancel();

            _cts = NavigationToken.ToCancellationTokenSourceOneWay();
            TaskHelper.StartCoroutine(WaitAnimationIterator(_cts.Token), _cts.Token, this.gameObject);

            var padController = this.GetDataBagValue<GamePadController>();
            // Added again on every call, under DataContextDisposables like the other per-model
            // bindings.
            padController.ClickButtonDown(GamePadController.Button.A, _nudgeButton, DataContextDisposables, () => {
                if (_cts != null)
                    _cts.Cancel();

                _cts = NavigationToken.ToCancellationTokenSourceOneWay();
                TaskHelper.StartCoroutine(WaitNudgeAnimationIterator(_cts.Token), _cts.Token, this.gameObject);
            });
        }

        /// <summary>
        /// Waits 3 or 4 seconds (the integer Range excludes 5), attacks, waits for that animation
        /// to end, then walks. loopCount is raised before the attack, so after 10 attacks the 11th
        /// wait makes it 11 and the loop ends. When the loop exits, whether because of the cap or
        /// because a cancellation was seen at a check, the character is put to sleep.
        /// </summary>
        private IEnumerator WaitAnimationIterator(CancellationToken ct)
        {
            var loopCount = 0;
            while (!ct.IsCancellationRequested)
            {
                yield return TaskHelper.Delay(UnityEngine.Random.Range(3, 5), this, ct);
                if (ct.IsCancellationRequested) break;

                if (++loopCount > 10) break;

                _character.PlayAttack(Dir.S);
                yield return TaskHelper.StartCoroutine(_character.WaitAnimation(), ct, this.gameObject);

                if (ct.IsCancellationRequested) break;
                _character.PlayWalk(Dir.S, 1, false);
            }
            _character.PlaySleep();
        }

        /// <summary>
        /// Plays the damage reaction and waits for it to finish, then walks. It then continues into
        /// the idle loop under the same token, so the next nudge or entry change cancels both.
        /// </summary>
        private IEnumerator WaitNudgeAnimationIterator(CancellationToken ct)
        {
            _character.PlayDamage(Dir.S);
            yield return TaskHelper.StartCoroutine(_character.WaitAnimation(), ct, this.gameObject);
            if (ct.IsCancellationRequested) yield break;
            _character.PlayWalk(Dir.S, 1, false);
            yield return WaitAnimationIterator(ct);
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();

            // Releases the character created by CreateSSCharacter.
            _character.Dispose();
        }
        #endregion // Private Methods
    }

    public class EnemyGalleryDetailDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// Holds the backing field so SetProperty can take it by ref.
        /// </summary>
        private struct NotifyRecord
        {
            public GalleryAchievementEnemy EnemyAchievement;
        }
        private NotifyRecord _value;
        private EnemyGallerySelectionContentModel[] _contentModels;
        private int _index;

        public EnemyGalleryDetailDialogModel(int index, EnemyGallerySelectionContentModel[] contentModels)
        {
            _contentModels = contentModels;
            _index = index;

            // Both buttons share one flag. For example, with 3 entries of which only 1 is unlocked
            // the flag is false and neither button is shown.
            PrevButtonEnable = NextButtonEnable
                = _contentModels.Count(x => x.IsUnlocked) > 1;
            // With a step of 0 the index stays put, so the entry at the given index must be
            // unlocked for the loop to end, and its achievement is published.
            AddIndex(0);
        }

        #region Properties
        public GalleryAchievementEnemy EnemyAchievement
        {
            get { return _value.EnemyAchievement; }
            set { SetProperty(ref _value.EnemyAchievement, value, EnemyAchievementProperty); }
        }

        public bool PrevButtonEnable { get; private set; }
        public bool NextButtonEnable { get; private set; }
        #endregion // Properties

        #region Public Methods
        /// <summary>
        /// Steps the index by value, wrapping to 0 past the end or to the last slot before the
        /// start, and repeats until it lands on an unlocked entry. At least one entry must be
        /// unlocked. For example, with 5 entries of which 0, 2 and 4 are unlocked, index 4 plus 1
        /// becomes 0, and index 0 minus 1 becomes 4.
        /// </summary>
        public void AddIndex(int value)
        {
            while (true)
            {
                _index += value;
                if (_index >= _contentModels.Length)
                {
                    _index = 0;
                }
                else if (_index < 0)
                {
                    _index = _contentModels.Length - 1;
                }

                if (_contentModels[_index].IsUnlocked)
                    break;
            }

            // The change notification reaches the dialog's SourcePropertyChangedEvent handler,
            // which redraws the entry.
            EnemyAchievement = _contentModels[_index].EnemyAchievement;
        }
        #endregion // Public Methods

        #region Definition of PropertyName
        /// <summary>
        /// Created once and reused for every change notification.
        /// </summary>
        private static readonly PropertyChangedEventArgs EnemyAchievementProperty = new PropertyChangedEventArgs(nameof(EnemyAchievement));
        #endregion
    }
}
