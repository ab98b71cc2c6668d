/*
 * Models the hide-actor action: an optional duration, a PortraitAlignment and an optional
 * ActorAnimation, registered with TypeRepository and accessed by field indices 0 to 2. All three
 * fields are numeric, so the Number accessors carry both enums as their int values, and the
 * animation stays nullable.
 */
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionHideActor : DramaAction, IRecordAccessor, IRecordNumberAccessor
    {
        public override DramaActionType Discriminator => DramaActionType.HideActor;
        public PortraitAlignment Alignment { get; set; }
        public ActorAnimation? Animation { get; set; }

        public DramaActionHideActor(double? duration = null, PortraitAlignment alignment = default(PortraitAlignment), ActorAnimation? animation = null)
            : base(default(double?))
        {
            Duration = duration;
            Alignment = alignment;
            Animation = animation;
        }

        static DramaActionHideActor()
        {
            TypeRepository.Register(typeof(DramaActionHideActor), new MergedChildTypeInfo(typeof(DramaActionHideActor), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(PortraitAlignment), "alignment", 1, true),
                new RecordFieldInfo(typeof(ActorAnimation?), "animation", 2, true)
            }, 588154549, () => new DramaActionHideActor(), 2, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Alignment;
                case 2: return Animation;
            }
            return null;
        }

        /// <summary>
        /// Alignment is returned as its int value and Animation as an int?, which is null when no
        /// animation is set.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return (int)Alignment;
                case 2: return (int?)Animation;
            }
            return new Number();
        }

        /// <summary>
        /// Index 1 needs a boxed PortraitAlignment, because unboxing null into the non-nullable
        /// enum throws. Index 2 accepts null.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Alignment = (PortraitAlignment)value; break;
                case 2: Animation = (ActorAnimation?)value; break;
            }
        }

        /// <summary>
        /// Each enum is restored through its underlying type: int for Alignment and int? for
        /// Animation. Any int value is accepted, even one that no member names.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Alignment = (PortraitAlignment)(int)value; break;
                case 2: Animation = (ActorAnimation?)(int?)value; break;
            }
        }
    }
}
