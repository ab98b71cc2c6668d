/*
 * Holds one fixed floor as an integer id plus six text columns (map, enemy, item, trap and tips
 * data, and a memo). It has index-based accessors and a TypeRepository registration for the
 * serialization layer. Only the id is numeric, so GetNumber and SetNumber handle index 0 alone,
 * while Get and Set cover indices 0 to 6. IIdentifiable exposes the same id converted with
 * ToIdentity. FloorSettingMaster reaches these records by passing its FixedFloorId to
 * GetFixedFloor.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 固定フロアのデータ (各層の CSV)
    /// </summary>
    public class FixedFloorMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }
        public string MapData { get; set; }
        public string EnemyData { get; set; }
        public string ItemData { get; set; }
        public string TrapData { get; set; }
        public string TipsData { get; set; }
        public string Memo { get; set; }

        public FixedFloorMaster(int id = default(int), string mapData = default(string), string enemyData = default(string), string itemData = default(string), string trapData = default(string), string tipsData = default(string), string memo = default(string))
        {
            Id = id;
            MapData = mapData;
            EnemyData = enemyData;
            ItemData = itemData;
            TrapData = trapData;
            TipsData = tipsData;
            Memo = memo;
        }

        static FixedFloorMaster()
        {
            // Every string column is flagged false and the id is flagged true, which matches the
            // indices the Number accessors accept.
            TypeRepository.Register(typeof(FixedFloorMaster), new ComplexTypeInfo(typeof(FixedFloorMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(string), "map_data", 1, false), new RecordFieldInfo(typeof(string), "enemy_data", 2, false), new RecordFieldInfo(typeof(string), "item_data", 3, false), new RecordFieldInfo(typeof(string), "trap_data", 4, false), new RecordFieldInfo(typeof(string), "tips_data", 5, false), new RecordFieldInfo(typeof(string), "memo", 6, false) }, -620685057, () => new FixedFloorMaster()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return MapData;
                case 2: return EnemyData;
                case 3: return ItemData;
                case 4: return TrapData;
                case 5: return TipsData;
                case 6: return Memo;
            }
            // Indices outside 0 to 6 return null, and a caller cannot tell that apart from a
            // column whose string is null.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                // The string cast accepts null, so passing null clears a column.
                case 1: MapData = (string)value; break;
                case 2: EnemyData = (string)value; break;
                case 3: ItemData = (string)value; break;
                case 4: TrapData = (string)value; break;
                case 5: TipsData = (string)value; break;
                case 6: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// This reads the current Id on each access, so changing Id through Set or SetNumber
        /// changes the identity as well.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
