using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Response record with one field, Masters, at index 0. Unlike the other master responses it
    /// does not implement IDependent&lt;MasterRepository&gt;, so it keeps no repository and passes
    /// none to its elements.
    /// </summary>
    public class GetItemMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// tag[Index 0][Dynamic Length Array]
        /// </summary>
        public ItemMaster[] Masters { get; set; }

        /// <summary>
        /// Constructor of GetItemMastersResponse
        /// </summary>
        public GetItemMastersResponse(ItemMaster[] masters = default(ItemMaster[]))
        {
            // The array is kept by reference, not copied, so later changes the caller makes to it
            // show here.
            Masters = masters;
        }

        /// <summary>
        /// This runs once, before the first instance or static member is used, so the type is
        /// registered only after the class is first touched.
        /// </summary>
        static GetItemMastersResponse()
        {
            // Index 0 and the name "masters" must match case 0 in Get and Set. The factory leaves
            // Masters null.
            TypeRepository.Register(
                typeof(GetItemMastersResponse),
                new ComplexTypeInfo(
                    typeof(GetItemMastersResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(
                            typeof(ItemMaster[]),
                            "masters",
                            0,
                            false),
                    },
                    -932340633,
                    () => new GetItemMastersResponse(),
                    null));
        }

        /// <summary>
        /// Getter for the fields of GetItemMastersResponse.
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
            // Any index other than 0 returns null, and so does index 0 while Masters is unset.
            return null;
        }

        /// <summary>
        /// Number getter for the fields of GetItemMastersResponse.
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
        /// Setter for the fields of GetItemMastersResponse.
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
                    Masters = (ItemMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Number setter for the fields of GetItemMastersResponse.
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
