/*
 * Wraps a single integer id as a one-field record, registered with TypeRepository and readable or
 * writable by index through both the object accessors and the Number accessors.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ポートレートの表情
    /// </summary>
    public class FacialType : IRecordAccessor, IRecordNumberAccessor
    {
        public int Id { get; set; }

        public FacialType(int id = default(int))
        {
            Id = id;
        }

        static FacialType()
        {
            // The id field is flagged true, like every field the Number accessors handle in these
            // record types.
            TypeRepository.Register(typeof(FacialType), new ComplexTypeInfo(typeof(FacialType), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true) }, -373406304, () => new FacialType()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
            }
            // Any index other than 0 returns null here, and Set and SetNumber ignore such indices
            // without error.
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
    }
}
