/*
 * Carries the alias master response, which holds a single AliasMaster array at index 0. The static
 * constructor registers it as a ComplexTypeInfo with a factory that leaves Masters null. Get and
 * Set reach the array through that index, and the number accessor has no fields, so it returns
 * defaults and ignores writes.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GetAliasMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Null until it is set, whether by the constructor, by Set at index 0, or directly.
        /// </summary>
        public AliasMaster[] Masters { get; set; }



        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GetAliasMastersResponse(AliasMaster[] masters = null)
        {
            Masters = masters;
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // The array reference itself is returned, with no copy.
                case 0: return Masters;
            }
            return null;
        }

        /// <summary>
        /// Every index falls through to default(Number).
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
                    // A reference cast lets null through, and any non-array value throws
                    // InvalidCastException.
                    Masters = (AliasMaster[])value;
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
        static GetAliasMastersResponse()
        {
            // Index 0 and the "masters" name must stay in step with Get and Set.
            TypeRepository.Register(typeof(GetAliasMastersResponse), new ComplexTypeInfo(typeof(GetAliasMastersResponse), new RecordFieldInfo[] { new RecordFieldInfo(typeof(AliasMaster[]), "masters", 0, false) }, 1455280523, () => new GetAliasMastersResponse()));
        }
    }
}
