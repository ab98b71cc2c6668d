/*
 * Models the exit action, which carries nothing but the optional duration inherited from
 * DramaAction. The static constructor registers a one-field layout with TypeRepository. Each
 * accessor handles only index 0; for any other index, reads return null or a default Number and
 * writes are ignored.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionExit : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator => DramaActionType.Exit;

        /// <summary>
        /// The base receives null and Duration is then set here, so new DramaActionExit() leaves
        /// the duration null.
        /// </summary>
        public DramaActionExit(double? duration = null)
            : base(default(double?))
        {
            Duration = duration;
        }

        static DramaActionExit()
        {
            TypeRepository.Register(typeof(DramaActionExit), new MergedChildTypeInfo(typeof(DramaActionExit), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true)
            }, 98556923, () => new DramaActionExit(), 20, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
            }
            return new Number();
        }

        /// <summary>
        /// A boxed value that is neither a double nor null throws InvalidCastException on the
        /// unboxing cast.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
            }
        }
    }
}
