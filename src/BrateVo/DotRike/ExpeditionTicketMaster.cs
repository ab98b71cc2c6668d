/*
 * Describes a ticket product with three fields: a product master id, a ticket count and a sales
 * text. It has index-based accessors and a TypeRepository registration used by the serialization
 * layer. The string at index 2 is reachable only through Get and Set, while the two ints also go
 * through the Number accessors. Once SetRepository has supplied the master repository, the
 * ProductMaster property looks up the product by its id.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ツアーチケットの販売情報
    /// </summary>
    public class ExpeditionTicketMaster : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public int ProductMasterId { get; set; }
        /// <summary>
        /// チケット枚数
        /// </summary>
        public int Value { get; set; }
        public string SalesCopy { get; set; }

        public ExpeditionTicketMaster(int productMasterId = default(int), int value = default(int), string salesCopy = default(string))
        {
            ProductMasterId = productMasterId;
            Value = value;
            SalesCopy = salesCopy;
        }

        static ExpeditionTicketMaster()
        {
            // Only sales_copy carries a false flag, and it is the one field missing from GetNumber
            // and SetNumber.
            TypeRepository.Register(typeof(ExpeditionTicketMaster), new ComplexTypeInfo(typeof(ExpeditionTicketMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "product_master_id", 0, true), new RecordFieldInfo(typeof(int), "value", 1, true), new RecordFieldInfo(typeof(string), "sales_copy", 2, false) }, -1171529172, () => new ExpeditionTicketMaster()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ProductMasterId;
                case 1: return Value;
                case 2: return SalesCopy;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return ProductMasterId;
                case 1: return Value;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Set unboxes with an int cast, so each value must be a boxed int. A boxed long,
                // for example, throws InvalidCastException.
                case 0: ProductMasterId = (int)value; break;
                case 1: Value = (int)value; break;
                case 2: SalesCopy = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: ProductMasterId = (int)value; break;
                case 1: Value = (int)value; break;
            }
        }
        #endregion

        private MasterRepository _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// The product is looked up anew on each read. Reading this before SetRepository throws
        /// NullReferenceException.
        /// </summary>
        public ProductMaster ProductMaster => _masters.GetProduct(ProductMasterId);
    }
}
