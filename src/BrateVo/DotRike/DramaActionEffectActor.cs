/*
 * Models the effect-actor action: an optional duration, a PortraitAlignment and a
 * DramaActorDisplay, registered with TypeRepository and read or written by field indices 0 to 2.
 * The alignment enum is also exposed as a number through its int value. The actor display is an
 * object, reachable only through the plain accessors. SetRepository passes a MasterRepository on
 * to the actor display when one is present.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionEffectActor : DramaAction, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override DramaActionType Discriminator => DramaActionType.EffectActor;
        public PortraitAlignment Alignment { get; set; }
        public DramaActorDisplay Actor { get; set; }

        public DramaActionEffectActor(double? duration = null, PortraitAlignment alignment = default(PortraitAlignment), DramaActorDisplay actor = null)
            : base(default(double?))
        {
            Duration = duration;
            Alignment = alignment;
            Actor = actor;
        }

        static DramaActionEffectActor()
        {
            TypeRepository.Register(typeof(DramaActionEffectActor), new MergedChildTypeInfo(typeof(DramaActionEffectActor), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(PortraitAlignment), "alignment", 1, true),
                new RecordFieldInfo(typeof(DramaActorDisplay), "actor", 2, false)
            }, -823710915, () => new DramaActionEffectActor(), 3, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Alignment;
                case 2: return Actor;
            }
            return null;
        }

        /// <summary>
        /// Index 1 gives the alignment's underlying int, so an enum member whose value is 2 becomes
        /// Number 2. The actor at index 2 is not numeric and falls through to a default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return (int)Alignment;
            }
            return new Number();
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: Alignment = (PortraitAlignment)value; break;
                case 2: Actor = (DramaActorDisplay)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                // Converts through int before the enum cast, so any int is stored, even one that
                // no PortraitAlignment member names.
                case 1: Alignment = (PortraitAlignment)(int)value; break;
            }
        }

        /// <summary>
        /// Stores the repository, then forwards it to Actor only when Actor is not null.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (this.Actor != null)
            {
                DependentExtensions.SetRepository<MasterRepository>(Actor, repository);
            }
        }

    }
}
