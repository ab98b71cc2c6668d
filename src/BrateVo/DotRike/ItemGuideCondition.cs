/*
 * Defines the display condition for an item guide as a polymorphic record: an abstract base with
 * two concrete variants, one matching by item category and one by a list of item master ids. Each
 * type registers its schema with TypeRepository in its static constructor, and the base lists its
 * two children there so the serializer can build the right variant through the registered factory.
 * Fields are read and written by index through the record accessors, and a MasterRepository is
 * injected afterwards through IDependent so the id variant can resolve its masters.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// アイテム道しるべの表示条件
    /// </summary>
    public abstract class ItemGuideCondition : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        
        protected MasterRepository _masters;
        
        public virtual ItemGuideConditionType Discriminator => default;

        /// <summary>
        /// Maps a discriminator to a fresh, empty variant; any value other than MasterId, including
        /// unknown ones, yields a category condition.
        /// </summary>
        public static ItemGuideCondition New(ItemGuideConditionType disc)
        {
            return disc switch
            {
                ItemGuideConditionType.Category => new ItemGuideConditionCategory(),
                ItemGuideConditionType.MasterId => new ItemGuideConditionMasterId(),
                _ => new ItemGuideConditionCategory()
            };
        }

        static ItemGuideCondition()
        {
            // The base registers an empty field array, and its fields live in the two children
            // listed here.
            TypeRepository.Register(typeof(ItemGuideCondition), new MergedBaseTypeInfo(typeof(ItemGuideCondition), new RecordFieldInfo[0], 1383218968, new[] { typeof(ItemGuideConditionCategory), typeof(ItemGuideConditionMasterId) }, null));
        }

        /// <summary>
        /// The base exposes no fields, so every index reads as null or as the default Number, and
        /// writes are ignored.
        /// </summary>
        object IRecordAccessor.Get(int index) => null;

        Number IRecordNumberAccessor.GetNumber(int index) => default;

        void IRecordAccessor.Set(int index, object value)
        {
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }

        protected MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Stores the injected repository in the shared _masters field that MasterRepository and
        /// the subclass lookups read.
        /// </summary>
        void GeneratedCommon.IDependent<BrateVo.DotRike.MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

    }

    /// <summary>
    /// アイテムカテゴリで条件指定
    /// </summary>
    public class ItemGuideConditionCategory : ItemGuideCondition, IRecordAccessor, IRecordNumberAccessor
    {
        public override ItemGuideConditionType Discriminator => ItemGuideConditionType.Category;

        public ItemCategoryType ItemCategory { get; set; }

        public ItemGuideConditionCategory(ItemCategoryType itemCategory = default)
        {
            ItemCategory = itemCategory;
        }

        static ItemGuideConditionCategory()
        {
            // Registers one field, item_category, at index 0; this index must match the switch
            // cases in the accessors below.
            TypeRepository.Register(typeof(ItemGuideConditionCategory), new MergedChildTypeInfo(typeof(ItemGuideConditionCategory), new[]
            {
                new RecordFieldInfo(typeof(ItemCategoryType), "item_category", 0, true)
            }, -1643986508, () => new ItemGuideConditionCategory(), 1, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ItemCategory;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // The enum is carried as its int value and SetNumber reverses the cast, so
                // category 3 becomes Number 3 and comes back as the same member.
                case 0: return (Number)(int)ItemCategory;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            // Any index other than 0 is ignored; value must be a boxed ItemCategoryType, or the
            // cast throws.
            ItemCategory = (ItemCategoryType)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            if (index != 0) return;
            ItemCategory = (ItemCategoryType)(int)value;
        }
    }

    /// <summary>
    /// アイテムマスターで条件指定
    /// </summary>
    public class ItemGuideConditionMasterId : ItemGuideCondition, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override ItemGuideConditionType Discriminator => ItemGuideConditionType.MasterId;

        public int[]? ItemMasterIds { get; set; }

        public ItemGuideConditionMasterId(int[]? itemMasterIds = default)
        {
            ItemMasterIds = itemMasterIds;
        }

        static ItemGuideConditionMasterId()
        {
            // Registers the id array at index 0; unlike item_category it is flagged false, and the
            // number accessors below leave it alone.
            TypeRepository.Register(typeof(ItemGuideConditionMasterId), new MergedChildTypeInfo(typeof(ItemGuideConditionMasterId), new[]
            {
                new RecordFieldInfo(typeof(int[]), "item_master_ids", 0, false)
            }, -229844282, () => new ItemGuideConditionMasterId(), 2, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ItemMasterIds;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index) => default;

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            ItemMasterIds = (int[])value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
        
        /// <summary>
        /// Stores the repository that the ItemMaster property uses to look up each id again on
        /// every enumeration, so this must run before ItemMaster is read.
        /// </summary>
        void GeneratedCommon.IDependent<BrateVo.DotRike.MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// 参照マスター
        /// </summary>
        public IEnumerable<ItemMaster?> ItemMaster => ItemMasterIds.Select(x => MasterRepository.GetItem(x));
    }
}
