/*
 * Holds a gallery reward as a two-field record: a count and a gift master id. It looks up the
 * matching gift row through a repository supplied after construction. The static constructor
 * registers the layout with TypeRepository as a ComplexTypeInfo. The accessor methods map ordinal
 * 0 to Count and 1 to GiftMasterId to match that layout. SetRepository fills _masters, which the
 * private MasterRepository property returns for the GiftMaster lookup.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GalleryReward : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository is called; being protected, it is also reachable from derived
        /// types.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// 報酬の数
        /// </summary>
        public Int32 Count { get; set; }
        /// <summary>
        /// <c>gift_master</c> テーブルの PK
        /// </summary>
        public Int32 GiftMasterId { get; set; }

        /// <summary>
        /// 図鑑報酬
        /// </summary>
        /// <param name="count">報酬の数</param>
        /// <param name="giftMasterId"><c>gift_master</c> テーブルの PK</param>
        public GalleryReward(Int32 count = default(Int32), Int32 giftMasterId = default(Int32))
        {
            Count = count;
            GiftMasterId = giftMasterId;
        }

        static GalleryReward()
        {
            // Registered as a ComplexTypeInfo with no discriminator value, unlike the
            // MergedChildTypeInfo records. The factory yields an instance with Count 0 and
            // GiftMasterId 0.
            TypeRepository.Register(typeof(GalleryReward), new ComplexTypeInfo(typeof(GalleryReward), new[] { new RecordFieldInfo(typeof(Int32), "count", 0, true), new RecordFieldInfo(typeof(Int32), "gift_master_id", 1, true) }, -142198659, () => new GalleryReward()));
        }

        #region private MasterRepository MasterRepository

        /// <summary>
        /// Returns null until SetRepository has stored a repository.
        /// </summary>
        private MasterRepository MasterRepository => _masters;
        #endregion

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return Count;
                case 1:
                    return GiftMasterId;
            }

            // Indexes outside 0 and 1 give null here, just as GetNumber gives default(Number) in
            // that case.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return Count;
                case 1:
                    return GiftMasterId;
            }

            return default(Number);
        }

        void IRecordAccessor.Set(Int32 index, object value)
        {
            switch (index)
            {
                case 0:
                    // A null or non-Int32 value makes the unboxing cast throw. An out-of-range
                    // index leaves the record unchanged.
                    Count = (Int32)value;
                    break;
                case 1:
                    GiftMasterId = (Int32)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
        {
            switch (index)
            {
                case 0:
                    Count = (Int32)value;
                    break;
                case 1:
                    GiftMasterId = (Int32)value;
                    break;
            }
        }
        #endregion

        #region IDependent<MasterRepository> Impl

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// <c>gift_master</c> テーブルのレコードを返します。
        /// </summary>
        public DotRike.GiftMaster GiftMaster => MasterRepository.GetGift(GiftMasterId);
        #endregion
    }
}
