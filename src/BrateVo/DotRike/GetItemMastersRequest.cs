using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Request record with one field, Option, at index 0. It has no numeric fields and holds no
    /// repository.
    /// </summary>
    public class GetItemMastersRequest :  IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// tag[Index 0]
        /// </summary>
        public GetMastersOption Option { get; set; }

        /// <summary>
        /// Constructor of GetItemMastersRequest
        /// </summary>
        public GetItemMastersRequest(GetMastersOption option = default(GetMastersOption))
        {
            Option = option;
        }

        /// <summary>
        /// This runs once, before the first instance or static member is used, so the type is
        /// registered only after the class is first touched.
        /// </summary>
        static GetItemMastersRequest()
        {
            // Index 0 and the name "option" must match case 0 in Get and Set. The factory leaves
            // Option at its default.
            TypeRepository.Register(
                typeof(GetItemMastersRequest),
                new ComplexTypeInfo(
                    typeof(GetItemMastersRequest),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(
                            typeof(GetMastersOption),
                            "option",
                            0,
                            false),
                    },
                    1853592918,
                    () => new GetItemMastersRequest(),
                    null));
        }

        /// <summary>
        /// Getter for the fields of GetItemMastersRequest.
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
                    return Option;

            }
            // Any index other than 0 returns null.
            return null;
        }

        /// <summary>
        /// Number getter for the fields of GetItemMastersRequest.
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
        /// Setter for the fields of GetItemMastersRequest.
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
                    // A value of another type throws InvalidCastException. Indexes other than 0
                    // are ignored.
                    Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// Number setter for the fields of GetItemMastersRequest.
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
