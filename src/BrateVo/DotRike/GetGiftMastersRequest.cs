using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Request record with one field, Option, at index 0. There are no numeric fields and no
    /// repository.
    /// </summary>
    public class GetGiftMastersRequest :  IRecordAccessor, IRecordNumberAccessor
    {

        /// <summary>
        /// tag[Index 0]
        /// </summary>
        public GetMastersOption Option { get; set; }

        /// <summary>
        /// Constructor of GetGiftMastersRequest
        /// </summary>
        public GetGiftMastersRequest(GetMastersOption option = default(GetMastersOption))
        {
            Option = option;
        }

        /// <summary>
        /// This runs once, before the first instance or static member is used. Until then the type
        /// is not in TypeRepository.
        /// </summary>
        static GetGiftMastersRequest()
        {
            // Index 0 and the name "option" must stay in step with case 0 in Get and Set. The
            // factory uses the default Option.
            TypeRepository.Register(
                typeof(GetGiftMastersRequest),
                new ComplexTypeInfo(
                    typeof(GetGiftMastersRequest),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(
                            typeof(GetMastersOption),
                            "option",
                            0,
                            false),
                    },
                    1174660425,
                    () => new GetGiftMastersRequest(),
                    null));
        }

        /// <summary>
        /// Getter for the fields of GetGiftMastersRequest.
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
        /// Number getter for the fields of GetGiftMastersRequest.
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
            // There are no numeric fields, so every index gives a default Number.
            return new Number();
        }

        /// <summary>
        /// Setter for the fields of GetGiftMastersRequest.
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
                    // fall through with no effect.
                    Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// Number setter for the fields of GetGiftMastersRequest.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void IRecordNumberAccessor.SetNumber(
            int index,
            Number value)
        {
            // There are no numeric fields, so every call does nothing.
            switch(index)
            {
            }
        }

    }
}
