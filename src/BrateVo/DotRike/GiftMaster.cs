/*
 * Holds one gift master record: an ID, a name, reward items, an optional expiry, guide info and a
 * memo. It is registered with TypeRepository as a complex type with a parameterless factory.
 * Fields are read and written by index through IRecordAccessor, while only the ID is exposed as
 * Number. SetRepository stores the repository and passes it on to the items and the guide info.
 */
using System;
using WelneLio.Inventories;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
    /// <summary>
    /// プレゼントマスタ
    /// </summary>
    public class GiftMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {
        /// <summary>
        /// Registers the six-field layout. Only id is flagged true, which matches GetNumber and
        /// SetNumber handling index 0 alone.
        /// </summary>
        static GiftMaster()
        {
            RecordFieldInfo[] recordFieldInfos =
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(string), "name", 1, false),
                new RecordFieldInfo(typeof(RewardItem[]), "items", 2, false),
                new RecordFieldInfo(typeof(DateTimeOffset?), "expired_date_internal", 3, false),
                new RecordFieldInfo(typeof(GiftGuideInfo), "gift_guide_info", 4, false),
                new RecordFieldInfo(typeof(string), "memo", 5, false),
            };

            TypeRepository.Register(typeof(GiftMaster),
                new ComplexTypeInfo(typeof(GiftMaster), recordFieldInfos, 1420978928, () => new GiftMaster(), null));
        }

        /// <summary>
        /// Unknown indices give null. Index 3 returns the raw nullable expiry, not the ExpiredDate
        /// fallback.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Name;
                case 2: return this.Items;
                case 3: return this.ExpiredDateInternal;
                case 4: return this.GiftGuideInfo;
                case 5: return this.Memo;
            }
            return null;
        }

        /// <summary>
        /// Only the ID converts to Number; every other index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
            }
            return default(Number);
        }

        /// <summary>
        /// Casts follow the registered types, so index 3 accepts null and a mismatched type throws
        /// InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Name = (string)value; break;
                case 2: this.Items = (RewardItem[])value; break;
                case 3: this.ExpiredDateInternal = (DateTimeOffset?)value; break;
                case 4: this.GiftGuideInfo = (GiftGuideInfo)value; break;
                case 5: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = value; break;
            }
        }

        /// <summary>
        /// Null until SetRepository is called.
        /// </summary>
        protected MasterRepository _masters;

        // ------------------------------------------------
        // -- 有効期限.
        // ------------------------------------------------
        public DateTimeOffset ExpiredDate => this.ExpiredDateInternal ?? DateTimeOffset.MaxValue;

        // ------------------------------------------------
        // -- ID.
        // ------------------------------------------------
        public int Id { get; set; }

        // ------------------------------------------------
        // -- プレゼント名.
        // ------------------------------------------------
        public string Name { get; set; }

        // ------------------------------------------------
        // -- 交換アイテム.
        // ------------------------------------------------
        public RewardItem[] Items { get; set; }

        // ------------------------------------------------
        // -- 有効期限.
        // ------------------------------------------------
        internal DateTimeOffset? ExpiredDateInternal { get; set; }

        // ------------------------------------------------
        // -- 詳細情報.
        // ------------------------------------------------
        public GiftGuideInfo GiftGuideInfo { get; set; }

        // ------------------------------------------------
        // -- メモ. 
        // ------------------------------------------------
        public string Memo { get; set; }

        // ------------------------------------------------
        // -- コンストラクタ.
        // ------------------------------------------------
        public GiftMaster(
            int id = 0,
            string name = null,
            RewardItem[] items = null,
            DateTimeOffset? expiredDateInternal = null,
            GiftGuideInfo giftGuideInfo = null,
            string memo = null)
        {
            // ExpiredDateInternal is null by default, so ExpiredDate reports
            // DateTimeOffset.MaxValue, which no real timestamp can exceed.
            this.Id = id;
            this.Name = name;
            this.Items = items;
            this.ExpiredDateInternal = expiredDateInternal;
            this.GiftGuideInfo = giftGuideInfo;
            this.Memo = memo;
        }
        Identity IIdentifiable.Id => this.Id.ToIdentity();
        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Stores the repository first, then forwards it to whatever Items and GiftGuideInfo hold
        /// at this moment, skipping each one that is null. Values assigned to them after this call
        /// do not receive the repository.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Items != null) this.Items.SetRepository(repository);
            if (this.GiftGuideInfo != null) GiftGuideInfo.SetRepository(repository);
        }
    }
}
