/*
 * Abstract base for gallery achievement records, each tied to one gallery entry through
 * GalleryMasterId. Its registration lists the concrete subtypes GalleryAchievementItem and
 * GalleryAchievementEnemy and passes no factory, as an abstract class cannot be created. Each
 * subtype registers its own columns with a discriminator value. The base stores the
 * MasterRepository handed to SetRepository, and subclasses resolve related masters through the
 * protected MasterRepository property.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 図鑑の達成情報の基底 (図鑑マスタ 1 件に 1 つ)
    /// </summary>
    public abstract class GalleryAchievement : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Returns the enum default here. GalleryAchievementEnemy overrides it with Enemy, the same
        /// value it passes as the discriminator when registering.
        /// </summary>
        public virtual GalleryAchievementType Discriminator => default(GalleryAchievementType);

        /// <summary>
        /// <c>gallery_master</c> テーブルの PK
        /// </summary>
        public int GalleryMasterId { get; set; }

        protected GalleryAchievement(int galleryMasterId = default(int))
        {
            GalleryMasterId = galleryMasterId;
        }

        static GalleryAchievement()
        {
            TypeRepository.Register(typeof(GalleryAchievement), new MergedBaseTypeInfo(typeof(GalleryAchievement), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true) }, 1091455336, new[] { typeof(GalleryAchievementItem), typeof(GalleryAchievementEnemy) }, null));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return GalleryMasterId;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return GalleryMasterId;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: GalleryMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: GalleryMasterId = (int)value; break;
            }
        }
        #endregion

        Identity IIdentifiable.Id => GalleryMasterId.ToIdentity();

        protected MasterRepository _masters;

        /// <summary>
        /// Subclasses read the repository through this property. It stays null until SetRepository
        /// runs, so GalleryMaster and subclass lookups throw NullReferenceException before that.
        /// </summary>
        protected MasterRepository MasterRepository => _masters;

        /// <summary>この達成の図鑑の項目。</summary>
        public GalleryMaster GalleryMaster => MasterRepository.GetGallery(GalleryMasterId);

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }
}
