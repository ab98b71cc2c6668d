/*
 * Enemy entry of interruption data: the shared character fields plus the enemy master ID. It
 * registers as a child of the merged CharacterInterruptionData layout, tagged with the same
 * discriminator value that its Discriminator property returns. It re-implements the accessors so
 * they cover index 5 as well as the base indices 0 to 4.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 中断データの敵
    /// </summary>
    public class EnemyInterruptionData : CharacterInterruptionData, IRecordAccessor, IRecordNumberAccessor
    {
        public override CharacterInterruptionDataType Discriminator => CharacterInterruptionDataType.EnemyInterruptionData;

        public int EnemyMasterId { get; set; }

        /// <summary>
        /// The base constructor receives fixed values, and the body then assigns every property
        /// from the parameters, so only the parameters matter. The defaults let the registered
        /// factory call new EnemyInterruptionData().
        /// </summary>
        public EnemyInterruptionData(int loc = default(int), Dir dir = default(Dir), int hp = default(int), int maxHp = default(int), int[] statusData = default(int[]), int enemyMasterId = default(int))
            : base(0, Dir.N, 0, 0, null)
        {
            Loc = loc;
            Dir = dir;
            Hp = hp;
            MaxHp = maxHp;
            StatusData = statusData;
            EnemyMasterId = enemyMasterId;
        }

        static EnemyInterruptionData()
        {
            TypeRepository.Register(typeof(EnemyInterruptionData), new MergedChildTypeInfo(typeof(EnemyInterruptionData), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "loc", 0, true), new RecordFieldInfo(typeof(Dir), "dir", 1, true), new RecordFieldInfo(typeof(int), "hp", 2, true), new RecordFieldInfo(typeof(int), "max_hp", 3, true), new RecordFieldInfo(typeof(int[]), "status_data", 4, false), new RecordFieldInfo(typeof(int), "enemy_master_id", 5, true) }, -1109129479, () => new EnemyInterruptionData(), (int)CharacterInterruptionDataType.EnemyInterruptionData));
        }

        #region IRecordAccessor Impl

        /// <summary>
        /// Because this class lists the interfaces again, its own explicit implementations replace
        /// the base's for this type. Calls through IRecordAccessor therefore reach these switches
        /// and see index 5.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Loc;
                case 1: return Dir;
                case 2: return Hp;
                case 3: return MaxHp;
                case 4: return StatusData;
                case 5: return EnemyMasterId;
            }
            return null;
        }

        /// <summary>
        /// Index 4, the status array, is not numeric and returns default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Loc;
                case 1: return (int)Dir;
                case 2: return Hp;
                case 3: return MaxHp;
                case 5: return EnemyMasterId;
            }
            return default(Number);
        }

        /// <summary>
        /// The casts unbox, so a value of the wrong type throws InvalidCastException, and a null
        /// for an int field throws NullReferenceException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Loc = (int)value; break;
                case 1: Dir = (Dir)value; break;
                case 2: Hp = (int)value; break;
                case 3: MaxHp = (int)value; break;
                case 4: StatusData = (int[])value; break;
                case 5: EnemyMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Loc = (int)value; break;
                case 1: Dir = (Dir)(int)value; break;
                case 2: Hp = (int)value; break;
                case 3: MaxHp = (int)value; break;
                case 5: EnemyMasterId = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// Resolved on each read through the base's _masters, which stays null until SetRepository
        /// runs.
        /// </summary>
        public EnemyMaster EnemyMaster => _masters.GetEnemy(EnemyMasterId);
    }
}
