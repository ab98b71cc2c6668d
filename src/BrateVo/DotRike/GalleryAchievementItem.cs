/*
 * Describes one item entry of a gallery achievement as a three-field record: gallery master id,
 * item master id and acquired flag. It can also look up the item's master row on demand. The
 * static constructor registers the field layout and a factory with TypeRepository. The four
 * accessor methods read and write fields by the same ordinals, 0 to 2, used in that registration.
 * SetRepository stores the given repository in the inherited _masters field for later lookups.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GalleryAchievementItem : GalleryAchievement, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Same enum value as the last argument of the registration below, so instances and the
        /// registered child type carry one discriminator.
        /// </summary>
        public override GalleryAchievementType Discriminator => GalleryAchievementType.Item;

        /// <summary>
        /// <c>item_master</c> テーブルの PK
        /// </summary>
        public Int32 ItemMasterId { get; set; }
        /// <summary>
        /// 取得済みフラグ
        /// </summary>
        public Boolean IsAcquired { get; set; }

        /// <summary>
        /// 図鑑のアイテム情報
        /// </summary>
        /// <param name="itemMasterId"><c>item_master</c> テーブルの PK</param>
        /// <param name="isAcquired">取得済みフラグ</param>
        public GalleryAchievementItem(Int32 galleryMasterId = default(Int32), Int32 itemMasterId = default(Int32), Boolean isAcquired = default(Boolean))
            : base(default(Int32))
        {
            // The base constructor receives 0, and GalleryMasterId is assigned after it, so the
            // record holds the argument rather than the base value.
            GalleryMasterId = galleryMasterId;
            ItemMasterId = itemMasterId;
            IsAcquired = isAcquired;
        }

        static GalleryAchievementItem()
        {
            // Runs once, before the type is first used. Each RecordFieldInfo pairs a column name
            // with the ordinal that Get, Set, GetNumber and SetNumber switch on. The factory
            // builds an instance holding 0, 0 and false.
            TypeRepository.Register(typeof(GalleryAchievementItem), new MergedChildTypeInfo(typeof(GalleryAchievementItem), new[] { new RecordFieldInfo(typeof(Int32), "gallery_master_id", 0, true), new RecordFieldInfo(typeof(Int32), "item_master_id", 1, true), new RecordFieldInfo(typeof(Boolean), "is_acquired", 2, true) }, -1670851147, () => new GalleryAchievementItem(), (int)GalleryAchievementType.Item));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return GalleryMasterId;
                case 1:
                    return ItemMasterId;
                case 2:
                    return IsAcquired;
            }

            // Any index other than 0 to 2 yields null rather than throwing.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return GalleryMasterId;
                case 1:
                    return ItemMasterId;
                case 2:
                    return IsAcquired;
            }

            return default(Number);
        }

        void IRecordAccessor.Set(Int32 index, object value)
        {
            switch (index)
            {
                case 0:
                    // Unboxing needs the exact type, so a null or a boxed long throws instead of
                    // converting. Unknown indexes are ignored without error.
                    GalleryMasterId = (Int32)value;
                    break;
                case 1:
                    ItemMasterId = (Int32)value;
                    break;
                case 2:
                    IsAcquired = (Boolean)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
        {
            switch (index)
            {
                case 0:
                    GalleryMasterId = (Int32)value;
                    break;
                case 1:
                    ItemMasterId = (Int32)value;
                    break;
                case 2:
                    IsAcquired = (Boolean)value;
                    break;
            }
        }
        #endregion

        #region IDependent<MasterRepository> Impl

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            // Only stores the reference. ItemMaster repeats its lookup on every read, so a
            // repository set later is picked up.
            _masters = repository;
        }

        /// <summary>
        /// <c>item_master</c> テーブルのレコードを返します
        /// </summary>
        public DotRike.ItemMaster ItemMaster => MasterRepository.GetItem(ItemMasterId);
        #endregion
    }
}
