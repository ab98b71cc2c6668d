/*
 * Holds the storehouse setting record: a default capacity, an extension amount, and an array of
 * product ids. The repository resolves those ids into ProductMaster objects. The static
 * constructor registers the type under GameSettingMasterType.Storehouse with indexes 0 to 3, and
 * the accessor switches use those same indexes. The number accessor skips index 2 because it is an
 * array. SetRepository must run before ExtendStorehouseCapacityProductMaster is read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterStorehouse : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Storehouse;
         /// <summary>
         /// At index 1, this is numeric and handled by both accessors.
         /// </summary>
         public int DefaultStorehouseCapacity { get; set; }

         /// <summary>
         /// At index 2, this is the only field that the number accessor does not handle.
         /// </summary>
         public int[] ExtendStorehouseCapacityProductMasterIds { get; set; }

         /// <summary>
         /// At index 3, this is placed after the id array, so its index is not adjacent to
         /// DefaultStorehouseCapacity.
         /// </summary>
         public int ExtendStorehouseCapacity { get; set; }

        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GameSettingMasterStorehouse(int id = 0, int defaultStorehouseCapacity = 0, int[] extendStorehouseCapacityProductMasterIds = null, int extendStorehouseCapacity = 0)
            : base(0)
        {
            this.Id = id;
            DefaultStorehouseCapacity = defaultStorehouseCapacity;
            ExtendStorehouseCapacityProductMasterIds = extendStorehouseCapacityProductMasterIds;
            ExtendStorehouseCapacity = extendStorehouseCapacity;
        }


        /// <summary>
        /// A static constructor to set type information. (Automatically set.)
        /// </summary>
        static GameSettingMasterStorehouse()
        {
            // The true/false flags follow the field types: the three ints are true and the int
            // array is false. Reordering entries means updating every switch below. The factory
            // gives all zeros and a null id array.
            TypeRepository.Register(typeof(GameSettingMasterStorehouse), new MergedChildTypeInfo(typeof(GameSettingMasterStorehouse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "default_storehouse_capacity", 1, true), new RecordFieldInfo(typeof(int[]), "extend_storehouse_capacity_product_master_ids", 2, false), new RecordFieldInfo(typeof(int), "extend_storehouse_capacity", 3, true) }, -953950403, () => new GameSettingMasterStorehouse(), (int)GameSettingMasterType.Storehouse));
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return DefaultStorehouseCapacity;
                case 2: return ExtendStorehouseCapacityProductMasterIds;
                case 3: return ExtendStorehouseCapacity;
            }
            return null;
        }

        /// <summary>
        /// Index 2 falls through to default(Number), the same as any unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return DefaultStorehouseCapacity;
                case 3: return ExtendStorehouseCapacity;
            }
            return default(Number);
        }

        /// <summary>
        /// Each int case unboxes directly and throws on null or a non-int value. Unknown indexes do
        /// nothing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 1:
                    DefaultStorehouseCapacity = (int)value;
                    break;
                case 2:
                    ExtendStorehouseCapacityProductMasterIds = (int[])value;
                    break;
                case 3:
                    ExtendStorehouseCapacity = (int)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 1:
                    DefaultStorehouseCapacity = (int)value;
                    break;
                case 3:
                    ExtendStorehouseCapacity = (int)value;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Unlike the expedition record, nothing is passed on here, because the ids are plain
        /// integers.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Select is deferred, so GetProduct runs for each id every time the result is enumerated.
        /// A null id array makes this getter throw ArgumentNullException.
        /// </summary>
        public IEnumerable<ProductMaster> ExtendStorehouseCapacityProductMaster
        {
            get
            {
                return ExtendStorehouseCapacityProductMasterIds.Select(x => this.MasterRepository.GetProduct(x));
            }
        }

    }
}
