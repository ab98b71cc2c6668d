/*
 * Carries the bonus ability lottery master response, which holds a single
 * BonusAbilityLotteryMaster array at index 0. The static constructor registers the type as a
 * ComplexTypeInfo whose factory builds an instance with Masters null. Get and Set reach the array
 * by that index. The number accessor has no fields, so every read gives default(Number) and every
 * write is dropped.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GetBonusAbilityLotteryMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Stays null until it is assigned by the constructor, by Set, or directly.
        /// </summary>
        public BonusAbilityLotteryMaster[] Masters { get; set; }



        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GetBonusAbilityLotteryMastersResponse(BonusAbilityLotteryMaster[] masters = null)
        {
            Masters = masters;
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // The array is returned by reference, so changes to its elements show up in this
                // response.
                case 0: return Masters;
            }
            return null;
        }

        /// <summary>
        /// The empty switch sends every index to default(Number).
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
                    // A reference cast allows null, and any other type throws
                    // InvalidCastException.
                    Masters = (BonusAbilityLotteryMaster[])value;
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
        static GetBonusAbilityLotteryMastersResponse()
        {
            // The field name "masters" and index 0 must stay in step with the accessor switches.
            TypeRepository.Register(typeof(GetBonusAbilityLotteryMastersResponse), new ComplexTypeInfo(typeof(GetBonusAbilityLotteryMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(BonusAbilityLotteryMaster[]), "masters", 0, false) }, -25255157, () => new GetBonusAbilityLotteryMastersResponse()));
        }
    }
}
