/*
 * Carries the request for alias masters, which holds a single GetMastersOption at index 0. The
 * static constructor registers it with TypeRepository as a ComplexTypeInfo with no discriminator,
 * along with a factory for an empty request. Get and Set read and write the option by index, and
 * the number accessor has no fields.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GetAliasMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Null by default, both from the constructor and from the registered factory.
        /// </summary>
        public GetMastersOption Option { get; set; }



        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GetAliasMastersRequest(GetMastersOption option = null)
        {
            Option = option;
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
            }
            return null;
        }

        /// <summary>
        /// The empty switch means every index returns default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    Option = (GetMastersOption)value;
                    break;
            }
        }

        /// <summary>
        /// Nothing is numeric, so every call does nothing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        #endregion


        /// <summary>
        /// A static constructor to set type information. (Automatically set.)
        /// </summary>
        static GetAliasMastersRequest()
        {
            // Index 0 here must match the case in Get and Set.
            TypeRepository.Register(typeof(GetAliasMastersRequest), new ComplexTypeInfo(typeof(GetAliasMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, -769553709, () => new GetAliasMastersRequest()));
        }
    }
}
