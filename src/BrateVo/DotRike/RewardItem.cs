/*
 * Pairs an item master id with an amount, exposed by position for serialization like the other
 * records. It resolves that id to an ItemMaster through a MasterRepository that arrives via
 * IDependent. SetRepository must run before ItemMaster is read, while the serialization accessors
 * never touch the repository.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class RewardItem
        : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public Int32 ItemMasterId { get; set; }
        public Int32 Value { get; set; }

        public RewardItem(Int32 itemMasterId = 0, Int32 value = 0)
        {
            ItemMasterId = itemMasterId;
            Value = value;
        }

        static RewardItem()
        {
            TypeRepository.Register(typeof(RewardItem), new ComplexTypeInfo(typeof(RewardItem), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(Int32), "item_master_id", 0, true),
                new RecordFieldInfo(typeof(Int32), "value", 1, true),
            }, 982535901, () => new RewardItem(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ItemMasterId;
                case 1: return Value;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)ItemMasterId;
                case 1: return (Number)Value;
            }
            return default(Number);
        }

        /// <summary>
        /// Both fields must arrive as boxed Int32. Indices other than 0 and 1 are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: ItemMasterId = (Int32)value; break;
                case 1: Value = (Int32)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: ItemMasterId = (int)value; break;
                case 1: Value = (int)value; break;
            }
        }

        /// <summary>
        /// This field is null until SetRepository runs, and reading ItemMaster before then throws
        /// NullReferenceException.
        /// </summary>
        protected MasterRepository _masters;
        MasterRepository MasterRepository { get { return _masters; } }
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }


        /// <summary>
        /// Each read passes the current ItemMasterId to GetItem. Changing ItemMasterId through Set
        /// or SetNumber therefore changes what this returns.
        /// </summary>
        public ItemMaster ItemMaster { get { return this.MasterRepository.GetItem(this.ItemMasterId); } }
    }

}
