/*
 * Carries a version string and a url string as a record with positional access, registered with
 * TypeRepository when the type is initialized. Unlike the integer records it has no identity. Both
 * fields may be null, which is the constructor's default.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class ResourceInfo
        : IRecordAccessor, IRecordNumberAccessor
    {
        public String Version { get; set; }
        public String Url { get; set; }

        public ResourceInfo(String version = null, String url = null)
        {
            Version = version;
            Url = url;
        }

        static ResourceInfo()
        {
            TypeRepository.Register(typeof(ResourceInfo), new ComplexTypeInfo(typeof(ResourceInfo), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(String), "version", 0, false),
                new RecordFieldInfo(typeof(String), "url", 1, false),
            }, -1963539851, () => new ResourceInfo(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Version;
                case 1: return Url;
            }
            return null;
        }

        /// <summary>
        /// Neither field is numeric, so every index yields default(Number) and SetNumber below
        /// leaves the instance unchanged. String values travel only through Get and Set.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Version = (String)value; break;
                case 1: Url = (String)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }

}
