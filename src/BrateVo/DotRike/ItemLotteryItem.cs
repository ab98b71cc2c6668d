/*
 * Holds one entry in an item lottery, pairing an item master id with an integer probability. Both
 * fields are registered as numeric at indices 0 and 1, and they can be read or written either as
 * objects or as Numbers. The injected MasterRepository lets ItemMaster resolve the id on each
 * access.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class ItemLotteryItem : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int ItemMasterId { get; set;}
        public int Probability { get; set; }

        /// <summary>
        /// The parameterless form used by the registered factory leaves both fields at zero until
        /// the accessors fill them.
        /// </summary>
        public ItemLotteryItem(int itemMasterId = default, int probability = default)
        {
            ItemMasterId = itemMasterId;
            Probability = probability;
        }

        static ItemLotteryItem()
        {
            TypeRepository.Register(typeof(ItemLotteryItem), new ComplexTypeInfo(typeof(ItemLotteryItem), new[]
            {
                new RecordFieldInfo(typeof(int), "item_master_id", 0, true),
                new RecordFieldInfo(typeof(int), "probability", 1, true)
            }, 2103823744, () => new ItemLotteryItem(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ItemMasterId;
                case 1: return Probability;
                default: return null;
            }
        }

        /// <summary>
        /// Both fields are plain ints, so the number accessors cover the same indices as Get and
        /// Set.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)ItemMasterId;
                case 1: return (Number)Probability;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: ItemMasterId = (int)value; break;
                case 1: Probability = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: ItemMasterId = (int)value; break;
                case 1: Probability = (int)value; break;
            }
        }
        
        private MasterRepository? MasterRepository => _masters;
        
        /// <summary>
        /// Stores the repository that ItemMaster looks up through, so this must run before
        /// ItemMaster is read.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// 元になったアイテムマスター
        /// </summary>
        public ItemMaster ItemMaster => MasterRepository.GetItem(ItemMasterId);
    }
}
