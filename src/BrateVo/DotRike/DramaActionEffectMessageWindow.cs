/*
 * Models the message-window effect action, which pairs an optional duration with a DramaEffect and
 * exposes both by field index after registering its layout with TypeRepository. Its fields and
 * accessors match the effect-display action; only the discriminator and the registration values
 * differ.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionEffectMessageWindow : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator => DramaActionType.EffectMessageWindow;
        public DramaEffect Effect { get; set; }

        public DramaActionEffectMessageWindow(double? duration = null, DramaEffect effect = null)
            : base(default(double?))
        {
            Duration = duration;
            Effect = effect;
        }

        static DramaActionEffectMessageWindow()
        {
            TypeRepository.Register(typeof(DramaActionEffectMessageWindow), new MergedChildTypeInfo(typeof(DramaActionEffectMessageWindow), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(DramaEffect), "effect", 1, false)
            }, 1291445058, () => new DramaActionEffectMessageWindow(), 6, null));
        }

        /// <summary>
        /// Index 0 returns the boxed duration, or null when it is unset. A null result therefore
        /// cannot tell an unset duration apart from an unknown index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Effect;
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

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Effect = (DramaEffect)value; break;
            }
        }

        /// <summary>
        /// Only Duration can be set numerically; a Number given for index 1 is ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
            }
        }
    }
}
