/*
 * Draws one cell of the enemy gallery grid and defines the models behind it. The model marks an
 * enemy unlocked once it has been killed at least once, and marks its crystal acquired once one
 * has dropped. The view reads these flags only when it binds, tinting or hiding the thumbnail and
 * showing or hiding the crystal icon. Button clicks are forwarded through _Click.
 */
namespace BrateVo.DotRike.Pages
{
    using System;

    using WelneLio;
    using WelneLio.UI.Controls;
    using BrateVo.DotRike.UI;

    using BrateVo.Drama.Views.Unity;

    using UniRx;

    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;


    [DataContextType(typeof(EnemyGallerySelectionContentModel))]
    public class EnemyGallerySelectionContent : CommonView
    {
        [SerializeField] private CommonButton _contentButton;

        [SerializeField] private Image _thumbnailImage;
        [SerializeField] private Text _unknownThumbnailText;

        [SerializeField] private Image _crystalIconImage;

        #region Properties
        public new EnemyGallerySelectionContentModel ViewModel
        {
            get { return (EnemyGallerySelectionContentModel)base.DataContext; }
        }
        #endregion // Properties

        #region Private Methods
        /// <summary>
        /// Binds on DataContextChanged, and also at once when a model is already set at Start.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc => {
                if (ViewModel == null)
                    return;

                SetBindingThis(ViewModel);
            });

            SourcePropertyChangedEvent.Subscribe(value => {
                switch (value.EventArgs.PropertyName)
                {
                    // None of these names triggers a redraw; the cell shows its model only as read
                    // in SetBindingThis.
                    case nameof(ViewModel.EnemyAchievement):
                        break;

                    case nameof(ViewModel.IsAcquiredCrystal):
                        break;

                    case nameof(ViewModel.Index):
                    case nameof(ViewModel.IsUnlocked):
                    case nameof(ViewModel.GalleryAchievement):
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            // Forwards each button click, passing this cell, through _Click; the subscription is
            // tied to the view's Disposables.
            Disposables.Add(_contentButton.Click.Subscribe(() => _Click.OnNext(this)));
        }

        private void SetBindingThis(EnemyGallerySelectionContentModel value)
        {
            // Locked entries are drawn in black, unlocked entries in their own colours.
            _thumbnailImage.color = value.IsUnlocked
                ? Color.white
                : Color.black;

            // A locked entry whose gallery master is marked hidden shows the unknown text and
            // loads no image. Every other entry loads its thumbnail by the enemy's image id, so a
            // locked enemy that is not hidden still appears as a black silhouette.
            var hideIfNotAquired = value.EnemyAchievement.GalleryMaster.HideIfNotAquired;
            if (hideIfNotAquired && !value.IsUnlocked)
            {
                _unknownThumbnailText.gameObject.SetActive(true);
            }
            else
            {
                var imageId = value.EnemyAchievement.EnemyMaster.ImageId;
                _thumbnailImage.SetGalleryThumbnailImage(imageId);
                _unknownThumbnailText.gameObject.SetActive(false);
            }

            // The crystal icon appears only after the enemy has dropped a crystal at least once.
            if (value.IsAcquiredCrystal)
            {
                _crystalIconImage.SetItemIcon(ItemCategoryType.Crystal, 0);
            }
            else
            {
                _crystalIconImage.gameObject.SetActive(false);
            }
        }
        #endregion // Private Methods
    }

    public class EnemyGallerySelectionContentModel : GallerySelectionContentModelBase
    {
        /// <summary>
        /// Unlocked is decided here, once, from a kill count above zero.
        /// </summary>
        public EnemyGallerySelectionContentModel(int index, GalleryAchievementEnemy enemyAchievement)
            : base(index, enemyAchievement, (enemyAchievement.KilledCount > 0))
        {
            EnemyAchievement = enemyAchievement;
        }

        #region Properties
        public GalleryAchievementEnemy EnemyAchievement { get; private set; }

        public bool IsAcquiredCrystal
        {
            get { return EnemyAchievement.CrystalDroppedCount > 0; }
        }

        public bool IsDropCrystal
        {
            get { return EnemyAchievement.EnemyMaster.IsDropCrystal; }
        }
        #endregion // Properties
    }

    /// <summary>
    /// Shared cell data: index, gallery record and unlocked flag, each set only in the constructor.
    /// </summary>
    public class GallerySelectionContentModelBase : GeneratedCommon.Data.BindableBase
    {
        public GallerySelectionContentModelBase(int index, GalleryAchievement galleryAchievement, bool isUnlocked)
        {
            Index = index;
            GalleryAchievement = galleryAchievement;
            IsUnlocked = isUnlocked;
        }

        #region Properties
        public int Index { get; private set; }

        public bool IsUnlocked { get; private set; }

        public GalleryAchievement GalleryAchievement { get; private set; }
        #endregion
    }
}
