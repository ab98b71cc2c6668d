/*
 * Builds a gallery list dialog for enemies, items or equipment, shows unlocked and crystal counts,
 * and opens a detail dialog for the entry that is clicked or picked with the gamepad.
 * GallerySelectionDialogModel reads the gallery master entries of one type and merges achievements
 * from the dungeon recorder with the stored gallery records. It turns them into an ordered array
 * of content models plus unlocked and crystal fractions. GallerySelectionDialog binds that model
 * to its texts and list view, and both list clicks and gamepad scroll selections end in
 * ShowGalleryDetailDialogAsync. ItemGallerySelectionContent draws one item or equipment cell and
 * masks the name and icon of entries not yet acquired.
 */
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Common;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using TaskNavigation.Navigatables.Dialogs;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Dialog;
using InGame;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// Dialog whose data context must be a GallerySelectionDialogModel; the gamepad B button and
    /// the close button both close it.
    /// </summary>
    [DataContextType(typeof(GallerySelectionDialogModel))]
    public class GallerySelectionDialog
        : ResultDialogBase<int>,
        IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        #region Published Properties
        [SerializeField]
        Text _titleText;
        [SerializeField]
        Text _itemCountText;
        [SerializeField]
        GameObject _crystalCountGroup;
        [SerializeField]
        Image _crystalIconImage;
        [SerializeField]
        Text _crystalCountText;
        [SerializeField]
        ScrollRect _scrollRect;
        [SerializeField]
        ListView _contentListView;
        [SerializeField]
        CommonButton _closeButton;
        #endregion

        #region Properties
        Type IDataContextType.DataContextType
        {
            get { return typeof(GallerySelectionDialogModel); }
        }

        /// <summary>
        /// Safe DataContext of original type.
        /// </summary>
        /// <exception cref="InvalidCastException"></exception>
        public GallerySelectionDialogModel ViewModel
        {
            // A null data context yields null here, which the null checks in OnStart rely on.
            get { return (GallerySelectionDialogModel)DataContext; }
        }
        #endregion

        #region Constructors
        #endregion

        #region Overrides
        /// <summary>
        /// Subscribes to data context and property changes, then binds once right away so a model
        /// already present at start is shown without waiting for a change event.
        /// </summary>
        void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    // A cleared data context is ignored, so the widgets keep whatever the previous
                    // model wrote.
                    if (ViewModel == null) return;
                    SetBindingThis(ViewModel);

                    SetContentModels(ViewModel?.ContentModels);
                });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ContentModels):
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                    // Count changes cause no rebinding; the count text is only written in
                    // SetBindingThis.
                    case nameof(ViewModel.Count):
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);

                SetContentModels(ViewModel?.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            // Runs after the base start logic, so the subscriptions are made once that setup has
            // finished.
            OnStart();

            // Instantiate後の初期化

            ScreenSetting.SetDialogScale(this);

            this.Play(SoundEffects.SystemOpenDialog);

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // Maps the gamepad B button to the close button; the handler's lifetime is tied to the
            // dialog's Disposables.
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables,
                () =>
                {
                    Close();
                });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes the count, crystal and title texts and registers a gamepad scroll handler that
        /// opens the detail dialog for the selected row, keeping it with the other per-model
        /// subscriptions in DataContextDisposables.
        /// </summary>
        void SetBindingThis(GallerySelectionDialogModel value)
        {
            _itemCountText.text = value.Count.Format();

            // CrystalCount is only set by the model for the Enemy gallery, so for items and
            // equipment the crystal group is hidden.
            if (value.CrystalCount != null)
            {
                _crystalIconImage.SetItemIcon(ItemCategoryType.Crystal);
                _crystalCountText.text = value.CrystalCount.Format();
                _crystalCountGroup.SetActive(true);
            }
            else
            {
                _crystalCountGroup.SetActive(false);
            }

            // A gallery type outside the three cases leaves the title empty.
            var titleText = string.Empty;
            switch (value.GalleryType)
            {
                case GalleryMasterType.Enemy:
                    titleText = TermDefinition.GallerySelectionDialog.EnemyGallery;
                    break;
                case GalleryMasterType.Item:
                    titleText = TermDefinition.GallerySelectionDialog.ItemGallery;
                    break;
                case GalleryMasterType.Equipment:
                    titleText = TermDefinition.GallerySelectionDialog.EquipmentGallery;
                    break;
            }
            _titleText.text = titleText;
            var gamePad = this.GetDataBagValue<GamePadController>();
            DataContextDisposables.Add(
                new GamePadScroll(gamePad, _scrollRect, index =>
                {
                    // The scroll index looks up the list view's current items, and the cast
                    // expects every row to be a gallery content model.
                    var model = (GallerySelectionContentModelBase)_contentListView.ItemsSource[index];
                    ShowGalleryDetailDialogAsync(model, value.ContentModels);
                }));
        }

        void SetContentModels(GallerySelectionContentModelBase[] value)
        {
            // The array itself becomes the list view's data context, so each element drives one
            // row.
            _contentListView.DataContext = value;

            // 画像クリックでダイアログ
            DataContextDisposables.Add(
                _contentListView.ItemClicked
                    .Subscribe(x =>
                    {
                        // The same array is passed on, so the detail dialog pages through the list
                        // it was opened from.
                        ShowGalleryDetailDialogAsync(x, value);
                    })
            );
        }

        /// <summary>
        /// Starts the dialogs without awaiting them and returns at once. The entry's Index is used
        /// as a position in contentModels, which holds because CreateContentModels numbers entries
        /// by their place in the ordered sequence; the third entry after ordering has Index 2 and
        /// sits at contentModels[2]. Entries that are still locked show an "unacquired" message
        /// instead of details.
        /// </summary>
        void ShowGalleryDetailDialogAsync(GallerySelectionContentModelBase selectionContent, GallerySelectionContentModelBase[] contentModels)
        {
            var index = selectionContent.Index;
            // Anything that is not an enemy entry, meaning items and equipment alike, takes the
            // item detail path, since both galleries build ItemGallerySelectionContentModel.
            if (selectionContent is EnemyGallerySelectionContentModel)
            {
                if (!contentModels[index].IsUnlocked)
                {
                    this.GetDialogGroup().ShowAsync(TermDefinition.GallerySelectionDialog.UnacquiredEnemy).FireAndForget();
                    return;
                }

                // Casting the whole array works because CreateContentModels fills one gallery's
                // array with a single content model class.
                var model =
                    this.GetDataBagValue<DialogModelFactory>()
                        .CreateEnemyGalleryDetail(index, contentModels.Cast<EnemyGallerySelectionContentModel>().ToArray());

                this.GetDialogGroup().ShowAsync<EnemyGalleryDetailDialog, int>(model).FireAndForget();
            }
            else
            {
                if (!contentModels[index].IsUnlocked)
                {
                    this.GetDialogGroup().ShowAsync(TermDefinition.GallerySelectionDialog.UnacquiredItem).FireAndForget();
                    return;
                }

                var model =
                    this.GetDataBagValue<DialogModelFactory>()
                        .CreateItemGalleryDetail(index, contentModels.Cast<ItemGallerySelectionContentModel>().ToArray());

                this.GetDialogGroup().ShowAsync<ItemGalleryDetailDialog, int>(model).FireAndForget();
            }
        }
        #endregion
    }

    /// <summary>
    /// All values are computed in the constructor; the private setters are not used again in this
    /// class.
    /// </summary>
    public class GallerySelectionDialogModel
        : DisposeOnDetachingBindableBase
    {
        #region Fields
        /// <summary>
        /// May be null; the achievement helpers then start from zero counts or a not-acquired
        /// record.
        /// </summary>
        InGame.DungeonAchievementRecorder _dungeonAchievementRecorder;

        GalleryModel _galleryModel;

        MasterRepository _masters;
        #endregion

        #region Properties
        public GallerySelectionContentModelBase[] ContentModels { get; private set; }

        public Fraction<int> Count { get; private set; }

        public Fraction<int> CrystalCount { get; private set; }

        public GalleryMasterType GalleryType { get; private set; }
        #endregion

        #region Constructors
        public GallerySelectionDialogModel(GalleryMasterType type, InGame.DungeonAchievementRecorder dungeonAchievementRecorder, GalleryModel galleryModel, MasterRepository masters)
        {
            _dungeonAchievementRecorder = dungeonAchievementRecorder;
            _galleryModel = galleryModel;
            _masters = masters;

            GalleryType = type;

            // ToArray runs the lazy query once, so the achievement lookups are not repeated on
            // each enumeration.
            ContentModels = CreateContentModels(type).ToArray();

            // Unlocked entries over all entries; with 12 entries of which 5 are unlocked, this is
            // 5/12.
            Count = new Fraction<int>(ContentModels.Where(x => x.IsUnlocked).Count(), ContentModels.Length);

            if (type == GalleryMasterType.Enemy)
            {
                // Only enemies that can drop a crystal count; with 4 such enemies and 1 crystal
                // acquired, this is 1/4.
                var dropCrystalEnemies = ContentModels.OfType<EnemyGallerySelectionContentModel>().Where(x => x.IsDropCrystal).ToArray();
                var acquiredEnemies = dropCrystalEnemies.Count(x => x.IsAcquiredCrystal);
                CrystalCount = new Fraction<int>(acquiredEnemies, dropCrystalEnemies.Length);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Entries are sorted by Order, and the Select index (0, 1, 2 …) becomes each content
        /// model's Index, matching its array position. An unknown type falls through to the Enemy
        /// branch.
        /// </summary>
        IEnumerable<GallerySelectionContentModelBase> CreateContentModels(GalleryMasterType type)
        {
            switch (type)
            {
                default:
                case GalleryMasterType.Enemy:
                    return _masters.Gallery.Items
                            .OfType<GalleryMasterEnemy>()
                            .OrderBy(x => x.Order)
                            .Select((x, index) =>
                            {
                                var enemyAchievement = GetTotalEnemyAchievement(_galleryModel, _dungeonAchievementRecorder, x);
                                return (GallerySelectionContentModelBase)new EnemyGallerySelectionContentModel(index, enemyAchievement);
                            });
                case GalleryMasterType.Item:
                    return _masters.Gallery.Items
                            .OfType<GalleryMasterItem>()
                            .OrderBy(x => x.Order)
                            .Select((x, index) =>
                            {
                                var itemAchievement = GetTotalItemAchievement(_galleryModel, _dungeonAchievementRecorder, x);
                                return (GallerySelectionContentModelBase)new ItemGallerySelectionContentModel(index, itemAchievement);
                            });
                case GalleryMasterType.Equipment:
                    return _masters.Gallery.Items
                            .OfType<GalleryMasterEquipment>()
                            .OrderBy(x => x.Order)
                            .Select((x, index) =>
                            {
                                var itemAchievement = GetTotalItemAchievement(_galleryModel, _dungeonAchievementRecorder, x);
                                return (GallerySelectionContentModelBase)new ItemGallerySelectionContentModel(index, itemAchievement);
                            });
            }
        }
        
        /// <summary>
        /// Adds the stored totals to the recorder's figures; 2 kills recorded plus 5 stored gives
        /// KilledCount 7, and crystal drops are summed the same way.
        /// </summary>
        static GalleryAchievementEnemy GetTotalEnemyAchievement(GalleryModel galleryModel, DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMasterEnemy galleryMaster)
        {
            var recorderAchievement = GetAchievementEnemyFromRecorder(galleryModel, dungeonAchievementRecorder, galleryMaster);
            var total = (GalleryAchievementEnemy)galleryModel.GalleryAchievements.GetItem(galleryMaster.Id.ToIdentity());
            if (total != null)
            {
                recorderAchievement.KilledCount += total.KilledCount;
                recorderAchievement.CrystalDroppedCount += total.CrystalDroppedCount;
            }
            return recorderAchievement;
        }

        /// <summary>
        /// Counts one slot per gallery entry of the type, plus a second slot for each enemy that
        /// can drop a crystal. Example: two enemies, one dropping crystals, give totalCount 3;
        /// killing both and getting one crystal drop gives 3/3.
        /// </summary>
        public static Fraction<int> GetGalleryProgress(MasterRepository masters, GalleryModel galleryModel, InGame.DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMasterType type)
        {
            var totalCount = 0;
            var currentCount = 0;
            foreach (var galleryMaster in masters.Gallery.Items)
            {
                if (galleryMaster.Discriminator == type)
                {
                    totalCount++;
                    switch (type)
                    {
                        default:
                        case GalleryMasterType.Enemy:
                            var enemyMaster = (GalleryMasterEnemy)galleryMaster;
                            // Only the first linked enemy master decides whether the crystal slot
                            // is counted.
                            if (enemyMaster.EnemyMaster.First().IsDropCrystal)
                            {
                                totalCount++;
                            }
                            var achievement = GetTotalEnemyAchievement(galleryModel, dungeonAchievementRecorder, (GalleryMasterEnemy)galleryMaster);
                            // Kills and crystal drops each fill one slot when their merged count
                            // is above zero.
                            if (achievement.KilledCount > 0)
                            {
                                currentCount++;
                            }
                            if (achievement.CrystalDroppedCount > 0)
                            {
                                currentCount++;
                            }
                            break;
                        case GalleryMasterType.Item:
                            var itemAchievement = GetTotalItemAchievement(galleryModel, dungeonAchievementRecorder, (GalleryMasterItem)galleryMaster);
                            if (itemAchievement.IsAcquired)
                            {
                                currentCount++;
                            }
                            break;
                        case GalleryMasterType.Equipment:
                            var equipmentAchievement = GetTotalItemAchievement(galleryModel, dungeonAchievementRecorder, (GalleryMasterEquipment)galleryMaster);
                            if (equipmentAchievement.IsAcquired)
                            {
                                currentCount++;
                            }
                            break;
                    }
                    
                }
            }
            return new Fraction<int>(currentCount, totalCount);
        }

        static GalleryAchievementEnemy GetAchievementEnemyFromRecorder(GalleryModel galleryModel, DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMasterEnemy galleryMaster)
        {
            // With no recorder, a zero-count achievement is created so the stored totals can still
            // be added on top.
            if (dungeonAchievementRecorder == null)
            {
                return galleryModel.CreateGalleryAchievementEnemy(galleryMaster.EnemyMasterId, 0, 0);
            }
            return dungeonAchievementRecorder.GetEnemyAchievement(galleryMaster);
        }

        /// <summary>
        /// Any stored gallery record for the entry marks it acquired, whatever the recorder
        /// reports.
        /// </summary>
        static GalleryAchievementItem GetTotalItemAchievement(GalleryModel galleryModel, DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMaster galleryMaster)
        {
            var recorderAchievement = GetAchievementItemFromRecorder(galleryModel, dungeonAchievementRecorder, galleryMaster);
            var total = (GalleryAchievementItem)galleryModel.GalleryAchievements.GetItem(galleryMaster.Id.ToIdentity());
            if (total != null)
            {
                recorderAchievement.IsAcquired = true;
            }
            return recorderAchievement;
        }

        static GalleryAchievementItem GetAchievementItemFromRecorder(GalleryModel galleryModel, DungeonAchievementRecorder dungeonAchievementRecorder, GalleryMaster galleryMaster)
        {
            if (dungeonAchievementRecorder == null)
            {
                // Starts as not acquired, so only a stored record can unlock the entry.
                return galleryModel.CreateGalleryAchievementItem(galleryMaster, false);
            }
            return dungeonAchievementRecorder.GetItemAchievement(galleryMaster);
        }
        #endregion
    }
}


namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One list cell for an item or equipment entry; a click on its button is passed on through
    /// _Click with the cell as the value.
    /// </summary>
    [DataContextType(typeof(ItemGallerySelectionContentModel))]
    public class ItemGallerySelectionContent
        : CommonView,
        IDataContextType
    {
        #region Published Properties
        [SerializeField]
        CommonButton _contentButton;

        [SerializeField]
        Image _thumbnailImage;

        [SerializeField]
        Text _nameText;

        [SerializeField]
        Text _unknownThumbnailText;
        #endregion

        #region Properties
        Type IDataContextType.DataContextType
        {
            get { return typeof(ItemGallerySelectionContentModel); }
        }

        /// <summary>
        /// Safe DataContext of original type.
        /// </summary>
        /// <exception cref="InvalidCastException"></exception>
        public ItemGallerySelectionContentModel ViewModel
        {
            get { return (ItemGallerySelectionContentModel)DataContext; }
        }
        #endregion

        #region Constructors
        #endregion

        #region Overrides
        void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (ViewModel == null) return;
                    SetBindingThis(ViewModel);
                });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // These property changes cause no rebinding; the cell is only redrawn when its
                    // data context changes or at start.
                    case nameof(ViewModel.ItemAchievement):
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

            // Instantiate後の初期化
            Disposables.Add(_contentButton.Click
                .Subscribe(() =>
                {
                    _Click.OnNext(this);
                }));
        }
        #endregion

        #region Methods
        void SetBindingThis(ItemGallerySelectionContentModel value)
        {
            var master = value.ItemAchievement.ItemMaster;

            // Locked entries are tinted black, which shows the icon as a silhouette.
            _thumbnailImage.color = value.IsUnlocked ? Color.white : Color.black;

            _nameText.text = value.IsUnlocked ? master.Name : "???";

            // For locked entries flagged as hidden, a placeholder text replaces the icon, which is
            // then never loaded.
            var hide = value.ItemAchievement.GalleryMaster.HideIfNotAquired;
            if (hide && !value.IsUnlocked)
            {
                _unknownThumbnailText.gameObject.SetActive(true);
            }
            else
            {
                // Reached for unlocked entries and for locked entries that are not hidden, which
                // show the black-tinted icon.
                _thumbnailImage.SetItemIcon(master);
                _unknownThumbnailText.gameObject.SetActive(false);
            }
        }
        #endregion
    }

    public class ItemGallerySelectionContentModel
        : GallerySelectionContentModelBase
    {
        #region Properties
        public GalleryAchievementItem ItemAchievement { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// IsUnlocked passed to the base is the achievement's IsAcquired flag.
        /// </summary>
        public ItemGallerySelectionContentModel(int index, GalleryAchievementItem itemAchievement)
            : base(index, itemAchievement, itemAchievement.IsAcquired)
        {
            ItemAchievement = itemAchievement;
        }
        #endregion
    }
}
