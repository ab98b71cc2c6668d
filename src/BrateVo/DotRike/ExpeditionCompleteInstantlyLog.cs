/*
 * Records a date and a count as a two-field record, with index-based accessors for the
 * serialization layer, registered with TypeRepository in the static constructor. Only Count (index
 * 1) is numeric, so GetNumber and SetNumber handle that index alone, while Get and Set handle
 * both. DateTime is read and written only through the object accessors.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ツアーを即時完了した日時と、その日の回数
    /// </summary>
    public class ExpeditionCompleteInstantlyLog : IRecordAccessor, IRecordNumberAccessor
    {
        public DateTimeOffset DateTime { get; set; }
        public int Count { get; set; }

        public ExpeditionCompleteInstantlyLog(DateTimeOffset dateTime = default(DateTimeOffset), int count = 0)
        {
            DateTime = dateTime;
            Count = count;
        }

        static ExpeditionCompleteInstantlyLog()
        {
            TypeRepository.Register(typeof(ExpeditionCompleteInstantlyLog), new ComplexTypeInfo(typeof(ExpeditionCompleteInstantlyLog), new RecordFieldInfo[] { new RecordFieldInfo(typeof(DateTimeOffset), "date_time", 0, false), new RecordFieldInfo(typeof(int), "count", 1, true) }, 352020598, () => new ExpeditionCompleteInstantlyLog()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return DateTime;
                case 1: return Count;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 1: return Count;
            }
            // Index 0 (DateTime) and any unknown index both end here and return default(Number).
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The value must be a boxed DateTimeOffset; unboxing any other type throws
                // InvalidCastException.
                case 0: DateTime = (DateTimeOffset)value; break;
                case 1: Count = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 1: Count = (int)value; break;
            }
        }
        #endregion
    }
}
