/*
 * Holds the position, facing, hit points, max hit points and status array that the player and
 * enemy entries of interruption data share, and exposes them to the serializer by field index. The
 * static constructor registers the index-to-name layout with TypeRepository. The Get/Set and
 * GetNumber/SetNumber switches must use those same indices. The master repository arrives later
 * through SetRepository and is kept for subclasses.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 中断データのキャラクター共通部分
    /// </summary>
    public abstract class CharacterInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// EnemyInterruptionData overrides this with the same value it passes to its
        /// MergedChildTypeInfo registration.
        /// </summary>
        public virtual CharacterInterruptionDataType Discriminator => default(CharacterInterruptionDataType);

        public int Loc { get; set; }
        public Dir Dir { get; set; }
        public int Hp { get; set; }
        public int MaxHp { get; set; }
        public int[] StatusData { get; set; }

        protected CharacterInterruptionData(int loc, Dir dir, int hp, int maxHp, int[] statusData)
        {
            Loc = loc;
            Dir = dir;
            Hp = hp;
            MaxHp = maxHp;
            StatusData = statusData;
        }

        /// <summary>
        /// Runs once, before the type is first used. It names both child types, and it passes no
        /// factory because the class is abstract.
        /// </summary>
        static CharacterInterruptionData()
        {
            TypeRepository.Register(typeof(CharacterInterruptionData), new MergedBaseTypeInfo(typeof(CharacterInterruptionData), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "loc", 0, true), new RecordFieldInfo(typeof(Dir), "dir", 1, true), new RecordFieldInfo(typeof(int), "hp", 2, true), new RecordFieldInfo(typeof(int), "max_hp", 3, true), new RecordFieldInfo(typeof(int[]), "status_data", 4, false) }, -1646709995, new[] { typeof(PlayerInterruptionData), typeof(EnemyInterruptionData) }, null));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Loc;
                case 1: return Dir;
                case 2: return Hp;
                case 3: return MaxHp;
                case 4: return StatusData;
            }
            return null;
        }

        /// <summary>
        /// Only numeric fields are served here, and Dir goes out as its int value. Index 4, the int
        /// array, falls through to default(Number) like any unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Loc;
                case 1: return (int)Dir;
                case 2: return Hp;
                case 3: return MaxHp;
            }
            return default(Number);
        }

        /// <summary>
        /// The casts unbox, so value must be boxed with the field's exact type, for example an int
        /// for hp and not a long. A null for an int field throws. An unknown index is ignored.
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
            }
        }
        #endregion

        /// <summary>
        /// Stays null until SetRepository runs.
        /// </summary>
        protected MasterRepository _masters;

        protected MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }
}
