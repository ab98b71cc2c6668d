/*
 * Holds a single field, the product master id, for an unlock condition and exposes it by index to
 * the record serializer. The static constructor registers index 0 under the name
 * product_master_id, which matches the one case in each accessor switch. Every other index reads
 * as null or default and writes nothing. ProductMaster resolves the id through MasterRepository on
 * each access.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 購入すると解禁
    /// </summary>
    public class UnlockConditionPaid : UnlockCondition, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Must match the discriminator int given at registration.
        /// </summary>
        public override UnlockConditionType Discriminator => UnlockConditionType.Paid;

        public int ProductMasterId { get; set; }

        public UnlockConditionPaid(int productMasterId = default(int))
            : base()
        {
            ProductMasterId = productMasterId;
        }

        static UnlockConditionPaid()
        {
            TypeRepository.Register(typeof(UnlockConditionPaid), new MergedChildTypeInfo(typeof(UnlockConditionPaid), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "product_master_id", 0, true) }, 1616715424, () => new UnlockConditionPaid(), (int)UnlockConditionType.Paid));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ProductMasterId;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return ProductMasterId;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing cast; a non-int value throws InvalidCastException.
                case 0: ProductMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: ProductMasterId = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// Not cached; each read queries MasterRepository.
        /// </summary>
        public ProductMaster ProductMaster => MasterRepository.GetProduct(ProductMasterId);
    }
}
