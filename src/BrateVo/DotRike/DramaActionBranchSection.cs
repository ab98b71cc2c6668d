/*
 * Models a branch-section action that holds an optional duration and an array of BranchItem,
 * registered with TypeRepository so it can be built and filled by field index. Besides the usual
 * index accessors, it accepts a MasterRepository and hands it down to every item in Items. The
 * items therefore reach the same repository as this action.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class DramaActionBranchSection : DramaAction, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override DramaActionType Discriminator => DramaActionType.BranchSection;
        public BranchItem[] Items { get; set; }

        public DramaActionBranchSection(double? duration = null, BranchItem[] items = null)
            : base(default(double?))
        {
            Duration = duration;
            Items = items;
        }

        static DramaActionBranchSection()
        {
            TypeRepository.Register(typeof(DramaActionBranchSection), new MergedChildTypeInfo(typeof(DramaActionBranchSection), new RecordFieldInfo[]{
                new RecordFieldInfo(typeof(double?), "duration", 0, true),
                new RecordFieldInfo(typeof(BranchItem[]), "items", 1, false)
            }, -1831321265, () => new DramaActionBranchSection(), 22, null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Duration;
                case 1: return Items;
            }
            return null;
        }

        /// <summary>
        /// Items is not numeric, so only index 0 answers; every other index returns a default
        /// Number.
        /// </summary>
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
                case 1: Items = (BranchItem[])value; break;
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
        /// Stores the repository in the inherited _masters field, then forwards it to the items. A
        /// null Items array is skipped, so an array assigned later through Set or the property gets
        /// the repository only if this is called again.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (this.Items != null)
            {
                DependentExtensions.SetRepository<BranchItem, MasterRepository>(this.Items, repository);
            }
        }

    }
}
