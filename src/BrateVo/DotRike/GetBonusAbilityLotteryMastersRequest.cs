/*
 * Carries the request for bonus ability lottery masters, which holds a single GetMastersOption at
 * index 0. The static constructor registers it with TypeRepository as a ComplexTypeInfo with no
 * discriminator, along with a factory for an empty request. Get and Set read and write the option
 * through that index, and the number accessor has no fields, so it returns default(Number) and
 * ignores writes.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GetBonusAbilityLotteryMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Null by default from both construction paths.
        /// </summary>
        public GetMastersOption Option { get; set; }



        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GetBonusAbilityLotteryMastersRequest(GetMastersOption option = null)
        {
            Option = option;
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Any other index returns null.
                case 0: return Option;
            }
            return null;
        }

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
                    // Null is accepted, and a value of another type throws InvalidCastException.
                    Option = (GetMastersOption)value;
                    break;
            }
        }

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
        static GetBonusAbilityLotteryMastersRequest()
        {
            // Index 0 here must match Get and Set.
            TypeRepository.Register(typeof(GetBonusAbilityLotteryMastersRequest), new ComplexTypeInfo(typeof(GetBonusAbilityLotteryMastersRequest), new RecordFieldInfo[] { new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false) }, 1394542335, () => new GetBonusAbilityLotteryMastersRequest()));
        }
    }
}
