/*
 * Shows one item's gallery record in a dialog, using the same paging scheme as the enemy dialog.
 * ItemGalleryDetailDialogModel keeps the cell models and a current index. AddIndex wraps at both
 * ends, skips locked cells and then assigns ItemAchievement. The change notice from that
 * assignment makes the view rewrite the title, description and icon. The prev and next arrows map
 * to the pad's Left and Right, and B closes the dialog.
 */
namespace BrateVo.DotRike.Pages
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    using WelneLio;
    using WelneLio.ComponentModel;
    using WelneLio.UI.Controls;
    using BrateVo.DotRike.UI;

    using BrateVo.Drama.Views.Unity;

    using UniRx;

    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;


    [DataContextType(typeof(ItemGalleryDetailDialogModel))]
    public class ItemGalleryDetailDialog : TaskNavigation.Navigatables.Dialogs.DialogBase
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private CommonButton _prevButton;
        [SerializeField] private CommonButton _nextButton;
        [SerializeField] private Image _thumbnailImage;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private CommonButton _closeButton;

        #region Properties
        public new ItemGalleryDetailDialogModel ViewModel
        {
            get { return (ItemGalleryDetailDialogModel)base.DataContext; }
        }
        #endregion // Properties

        #region Private Methods
        /// <summary>
        /// Binds through DataContextChanged, and also directly when a model is already present at
        /// Start.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc => {
                if (ViewModel == null)
                    return;

                SetBindingThis(ViewModel);
                SetItemAchievement(ViewModel?.ItemAchievement);
            });

            SourcePropertyChangedEvent.Subscribe(value => {
                switch (value.EventArgs.PropertyName)
                {
                    // Raised after each AddIndex, so paging refreshes the item shown.
                    case nameof(ViewModel.ItemAchievement):
                        SetItemAchievement(ViewModel?.ItemAchievement);
                        break;

                    // These are fixed at construction, so there is nothing to redo here.
                    case nameof(ViewModel.PrevButtonEnable):
                    case nameof(ViewModel.NextButtonEnable):
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItemAchievement(ViewModel?.ItemAchievement);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            ScreenSetting.SetDialogScale(this);

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;

            var padController = this.GetDataBagValue<GamePadController>();
            // Close is bound for the whole life of the view through Disposables, not per model.
            padController.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => { this.Close(); });
        }

        /// <summary>
        /// Arrow visibility comes from the model; each arrow moves one record, and its registration
        /// lives in DataContextDisposables.
        /// </summary>
        private void SetBindingThis(ItemGalleryDetailDialogModel value)
        {
            var padController = this.GetDataBagValue<GamePadController>();

            _prevButton.gameObject.SetActive(value.PrevButtonEnable);
            padController.ClickButtonDown(GamePadController.Button.Left, _prevButton, DataContextDisposables, () => { value.AddIndex(-1); });

            _nextButton.gameObject.SetActive(value.NextButtonEnable);
            padController.ClickButtonDown(GamePadController.Button.Right, _nextButton, DataContextDisposables, () => { value.AddIndex(1); });
        }

        /// <summary>
        /// The value and its ItemMaster are dereferenced at once, so null is not accepted.
        /// </summary>
        private void SetItemAchievement(GalleryAchievementItem value)
        {
            var achievement = value;
            var master = achievement.ItemMaster;

            _titleText.text = master.Name;
            _descriptionText.text = master.Description;
            _thumbnailImage.SetItemIcon(master);
        }
        #endregion // Private Methods
    }

    public class ItemGalleryDetailDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// Struct wrapper so SetProperty can receive the field by ref.
        /// </summary>
        private struct NotifyRecord
        {
            public GalleryAchievementItem ItemAchievement;
        }
        private NotifyRecord _value;
        private ItemGallerySelectionContentModel[] _contentModels;
        private int _index;

        public ItemGalleryDetailDialogModel(int index, ItemGallerySelectionContentModel[] contentModels)
        {
            _contentModels = contentModels;
            _index = index;

            // Both arrows show only when more than one cell is unlocked.
            PrevButtonEnable = NextButtonEnable
                = _contentModels.Count(x => x.IsUnlocked) > 1;
            // With 0 the given index is kept, and ItemAchievement receives its first value.
            AddIndex(0);
        }

        #region Properties
        public GalleryAchievementItem ItemAchievement
        {
            get { return _value.ItemAchievement; }
            set { SetProperty(ref _value.ItemAchievement, value, ItemAchievementProperty); }
        }

        public bool PrevButtonEnable { get; private set; }
        public bool NextButtonEnable { get; private set; }
        #endregion // Properties

        #region Public Methods
        /// <summary>
        /// Adds value to the index, wraps past either end, and repeats until it reaches an unlocked
        /// cell. Example: 3 cells, index 0, value -1 gives -1, which wraps to 2; if cell 2 is
        /// locked, the next step makes it 1.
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

            ItemAchievement = _contentModels[_index].ItemAchievement;
        }
        #endregion // Public Methods

        #region Definition of PropertyName
        /// <summary>
        /// Event args are built once and reused for every ItemAchievement change.
        /// </summary>
        private static readonly PropertyChangedEventArgs ItemAchievementProperty = new PropertyChangedEventArgs(nameof(ItemAchievement));
        #endregion
    }
}
