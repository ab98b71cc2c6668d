/*
 * Holds a dungeon master id and a required count for an unlock condition, and lets the record
 * serializer read and write them by field index. The static constructor registers the type once
 * with TypeRepository. It names field 0 dungeon_master_id and field 1 count, so the switch cases
 * in Get, GetNumber, Set and SetNumber must use those same indexes. The DungeonMaster property
 * resolves the id through MasterRepository.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ダンジョンを指定回数クリアすると解禁
    /// </summary>
    public class UnlockConditionDungeon : UnlockCondition, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Must equal the discriminator int passed in the static registration below.
        /// </summary>
        public override UnlockConditionType Discriminator => UnlockConditionType.Dungeon;

        public int DungeonMasterId { get; set; }
        public int Count { get; set; }

        public UnlockConditionDungeon(int dungeonMasterId = default(int), int count = default(int))
            : base()
        {
            DungeonMasterId = dungeonMasterId;
            Count = count;
        }

        static UnlockConditionDungeon()
        {
            TypeRepository.Register(typeof(UnlockConditionDungeon), new MergedChildTypeInfo(typeof(UnlockConditionDungeon), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "dungeon_master_id", 0, true), new RecordFieldInfo(typeof(int), "count", 1, true) }, 1251094486, () => new UnlockConditionDungeon(), (int)UnlockConditionType.Dungeon));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return DungeonMasterId;
                case 1: return Count;
            }
            // Any index other than 0 or 1 returns null instead of throwing.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return DungeonMasterId;
                case 1: return Count;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing cast: a value that is not a boxed int throws InvalidCastException, and
                // unknown indexes are ignored.
                case 0: DungeonMasterId = (int)value; break;
                case 1: Count = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: DungeonMasterId = (int)value; break;
                case 1: Count = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// Looked up on every access; nothing is cached.
        /// </summary>
        public DungeonMaster DungeonMaster => MasterRepository.GetDungeon(DungeonMasterId);
    }
}
