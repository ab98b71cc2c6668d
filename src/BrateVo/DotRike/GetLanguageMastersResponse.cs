using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Response record with one field, Masters, at index 0. It does not implement
    /// IDependent&lt;MasterRepository&gt;, so no repository is stored here or passed to its
    /// elements.
    /// </summary>
    public class GetLanguageMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// tag[Index 0][Dynamic Length Array]
        /// </summary>
        public LanguageMaster[] Masters { get; set; }

        /// <summary>
        /// Constructor of GetLanguageMastersResponse
        /// </summary>
        public GetLanguageMastersResponse(LanguageMaster[] masters = default(LanguageMaster[]))
        {
            // The array is kept by reference, not copied, so later changes the caller makes to it
            // show here.
            Masters = masters;
        }

        /// <summary>
        /// This runs once, before the first instance or static member is used, so the type is
        /// registered only after the class is first touched.
        /// </summary>
        static GetLanguageMastersResponse()
        {
            // Index 0 and the name "masters" must match case 0 in Get and Set. The factory leaves
            // Masters null.
            TypeRepository.Register(
                typeof(GetLanguageMastersResponse),
                new ComplexTypeInfo(
                    typeof(GetLanguageMastersResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(
                            typeof(LanguageMaster[]),
                            "masters",
                            0,
                            false),
                    },
                    1427112627,
                    () => new GetLanguageMastersResponse(),
                    null));
        }

        /// <summary>
        /// Getter for the fields of GetLanguageMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        object IRecordAccessor.Get(
            int index)
        {
            switch(index)
            {
                case 0:
                    return Masters;

            }
            // Any index other than 0 returns null, as does index 0 while Masters is unset.
            return null;
        }

        /// <summary>
        /// Number getter for the fields of GetLanguageMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Number IRecordNumberAccessor.GetNumber(
            int index)
        {
            switch(index)
            {
            }
            // There are no numeric fields, so every index yields a default Number.
            return new Number();
        }

        /// <summary>
        /// Setter for the fields of GetLanguageMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void IRecordAccessor.Set(
            int index,
            object value)
        {
            switch(index)
            {
                case 0:
                    // A null value clears the array. A value of another type throws
                    // InvalidCastException.
                    Masters = (LanguageMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Number setter for the fields of GetLanguageMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void IRecordNumberAccessor.SetNumber(
            int index,
            Number value)
        {
            // There are no numeric fields, so every call is ignored.
            switch(index)
            {
            }
        }

    }
}
