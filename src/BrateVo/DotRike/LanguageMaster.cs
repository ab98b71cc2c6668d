/*
 * Holds the master record for a language, pairing a LanguageCode with a display name, and
 * registers it with TypeRepository as a two-field record. Unlike the other masters it takes no
 * repository, and its identity comes from the language code rather than a numeric id.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class LanguageMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public LanguageCode Code {
            get; set;
        }

        public string? Name {
            get; set;
        }
        
        /// <summary>
        /// Defaults to LanguageCode.Undefined, which is what the registered factory produces before
        /// any fields are set.
        /// </summary>
        public LanguageMaster(LanguageCode code = LanguageCode.Undefined, string? name = default)
        {
            Code = code;
            Name = name;
        }

        static LanguageMaster()
        {
            TypeRepository.Register(typeof(LanguageMaster), new ComplexTypeInfo(typeof(LanguageMaster), new[]
            {
                new RecordFieldInfo(typeof(LanguageCode), "code", 0, true),
                new RecordFieldInfo(typeof(string), "name", 1, false)
            }, 62165534, () => new LanguageMaster(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Code;
                case 1: return Name;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)Code;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Code = (LanguageCode)value; break;
                case 1: Name = (string)value; break;
            }
        }

        /// <summary>
        /// Only the code has a numeric form; it is carried as its int value and cast back to the
        /// enum, and any other index is ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            if (index != 0) return;
            Code = (LanguageCode)(int)value;
        }
        
        Identity IIdentifiable.Id => Code.ToIdentity();
    }
}
