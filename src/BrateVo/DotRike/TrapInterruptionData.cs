/*
 * Represents one trap in interruption data: its trap id, location and whether it has been
 * discovered. The static constructor registers the type with TypeRepository, describing its three
 * fields at indices 0 to 2 and giving a factory for a default instance. The accessor methods read
 * and write the same properties by those indices, either boxed or as Number.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 中断データの罠
    /// </summary>
    public class TrapInterruptionData : IRecordAccessor, IRecordNumberAccessor
    {
        public int TrapId { get; set; }
        public int Loc { get; set; }
        public bool IsDiscovered { get; set; }

        /// <summary>
        /// Defaults of 0, 0 and false are what the registered factory produces through its
        /// parameterless call.
        /// </summary>
        public TrapInterruptionData(int trapId = 0, int loc = 0, bool isDiscovered = false)
        {
            TrapId = trapId;
            Loc = loc;
            IsDiscovered = isDiscovered;
        }

        static TrapInterruptionData()
        {
            // Runs once, the first time the type is used, so the type is registered before any
            // instance exists.
            TypeRepository.Register(typeof(TrapInterruptionData), new ComplexTypeInfo(typeof(TrapInterruptionData), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "trap_id", 0, true), new RecordFieldInfo(typeof(int), "loc", 1, true), new RecordFieldInfo(typeof(bool), "is_discovered", 2, true) }, 65766573, () => new TrapInterruptionData()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return TrapId;
                case 1: return Loc;
                case 2: return IsDiscovered;
            }
            // Indices outside 0 to 2 return null, and the setters ignore them.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return TrapId;
                case 1: return Loc;
                case 2: return IsDiscovered;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Plain unboxing casts: indices 0 and 1 need a boxed int and index 2 a boxed bool,
                // or an InvalidCastException is thrown.
                case 0: TrapId = (int)value; break;
                case 1: Loc = (int)value; break;
                case 2: IsDiscovered = (bool)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Uses Number's explicit conversions to int and bool.
                case 0: TrapId = (int)value; break;
                case 1: Loc = (int)value; break;
                case 2: IsDiscovered = (bool)value; break;
            }
        }
        #endregion
    }
}
