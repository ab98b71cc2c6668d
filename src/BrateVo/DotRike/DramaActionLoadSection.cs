/*
 * Models the load-section action, an optional duration plus a section identifier string,
 * registered with TypeRepository and exposed by field index. It also receives a MasterRepository.
 * Unlike the branch-section action it has no child objects, so it only keeps the repository in the
 * inherited _masters field.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionLoadSection : DramaAction, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override DramaActionType Discriminator => DramaActionType.LoadSection;
        public string SectionIdentifier { get; set; }

        public DramaActionLoadSection(double? duration = null, string sectionIdentifier = null)
            : base(default(double?))
        {
            Duration = duration;
            SectionIdentifier = sectionIdentifier;
        }

        static DramaActionLoadSection()
        {
            TypeRepository.Register(typeof(DramaActionLoadSection), new MergedChildTypeInfo(typeof(DramaActionLoadSection), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(string), "section_identifier", 1, false)
            }, -1416757297, () => new DramaActionLoadSection(), 21, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return SectionIdentifier;
            }
            return null;
        }

        /// <summary>
        /// The identifier is text, so only index 0 produces a Number; index 1 and unknown indices
        /// return the default.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Duration;
            }
            return new Number();
        }

        /// <summary>
        /// Index 1 takes a string or null; any other object type throws InvalidCastException.
        /// Indices past 1 are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
                case 1: SectionIdentifier = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Duration = (double?)value; break;
            }
        }

        /// <summary>
        /// Nothing is forwarded, because no field holds an object that takes the repository.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

    }
}
