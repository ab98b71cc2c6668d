/*
 * Holds one trap-placement record: a setting id, a trap id, a probability and a memo, keyed by Id.
 * The static constructor registers the five columns with TypeRepository, and the explicit
 * accessors read and write the same columns by index. Once SetRepository has stored a
 * MasterRepository, TrapMaster resolves TrapId against it on every access.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// フロアに配置する罠
    /// </summary>
    public class FloorTrapMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        public int Id { get; set; }
        public int SettingId { get; set; }
        public int TrapId { get; set; }
        public int Probability { get; set; }
        public string Memo { get; set; }

        /// <summary>
        /// All parameters are optional, so the registered factory builds a record with every int at
        /// 0 and Memo null.
        /// </summary>
        public FloorTrapMaster(int id = default(int), int settingId = default(int), int trapId = default(int), int probability = default(int), string memo = default(string))
        {
            Id = id;
            SettingId = settingId;
            TrapId = trapId;
            Probability = probability;
            Memo = memo;
        }

        static FloorTrapMaster()
        {
            // Column indices here must match the case numbers in all four accessors. The flag is
            // true for the int columns and false for memo.
            TypeRepository.Register(typeof(FloorTrapMaster), new ComplexTypeInfo(typeof(FloorTrapMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "setting_id", 1, true), new RecordFieldInfo(typeof(int), "trap_id", 2, true), new RecordFieldInfo(typeof(int), "probability", 3, true), new RecordFieldInfo(typeof(string), "memo", 4, false) }, 1226121056, () => new FloorTrapMaster()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return SettingId;
                case 2: return TrapId;
                case 3: return Probability;
                case 4: return Memo;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return SettingId;
                case 2: return TrapId;
                case 3: return Probability;
            }
            // Memo at index 4 is not numeric, so it falls through with unknown indices to
            // default(Number).
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing throws InvalidCastException for a boxed non-int and
                // NullReferenceException for null. Unknown indices change nothing.
                case 0: Id = (int)value; break;
                case 1: SettingId = (int)value; break;
                case 2: TrapId = (int)value; break;
                case 3: Probability = (int)value; break;
                case 4: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: SettingId = (int)value; break;
                case 2: TrapId = (int)value; break;
                case 3: Probability = (int)value; break;
            }
        }
        #endregion

        Identity IIdentifiable.Id => Id.ToIdentity();

        private MasterRepository _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Throws NullReferenceException if SetRepository has not run, since _masters is still
        /// null.
        /// </summary>
        public TrapMaster TrapMaster => _masters.GetTrap(TrapId);
    }
}
