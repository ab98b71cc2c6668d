/*
 * Holds one item guide master record: its id, a validity flag, an optional display condition, an
 * optional help id and a memo. The static constructor registers the five fields with
 * TypeRepository so records can be built through the factory and filled by index via the
 * accessors. After loading, SetRepository stores the MasterRepository and passes it on to the
 * condition, and HelpMaster resolves HelpId through it on each access.
 */
using WelneLio.Inventories;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// アイテム道しるべマスター
    /// </summary>
    public class ItemGuideMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int Id { get; set; }

        public bool IsValid { get; set; }

        public ItemGuideCondition? Condition { get; set; }

        public int? HelpId { get; set; }

        public string? Memo { get; set; }

        public ItemGuideMaster(int id = default, bool isValid = default, ItemGuideCondition? condition = default, int? helpId = default, string? memo = default)
        {
            Id = id;
            IsValid = isValid;
            Condition = condition;
            HelpId = helpId;
            Memo = memo;
        }

        static ItemGuideMaster()
        {
            // Field indices 0 to 4 here must stay in step with every switch below; the fields
            // flagged true are exactly the ones GetNumber and SetNumber handle.
            TypeRepository.Register(typeof(ItemGuideMaster), new ComplexTypeInfo(typeof(ItemGuideMaster), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(bool), "is_valid", 1, true),
                new RecordFieldInfo(typeof(ItemGuideCondition), "condition", 2, false),
                new RecordFieldInfo(typeof(int?), "help_id", 3, true),
                new RecordFieldInfo(typeof(string), "memo", 4, false)
            }, 968626316, () => new ItemGuideMaster(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return IsValid;
                case 2: return Condition;
                case 3: return HelpId;
                case 4: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only id, is_valid and help_id have a numeric form; condition (2) and memo (4) fall
        /// through to the default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)IsValid;
                case 3: return (Number)HelpId;
                default: return default;
            }
        }

        /// <summary>
        /// Unknown indices are ignored; a null value at index 0 or 1 throws, because it is unboxed
        /// to int or bool.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: IsValid = (bool)value; break;
                case 2: Condition = (ItemGuideCondition)value; break;
                case 3: HelpId = (int?)value; break;
                case 4: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: IsValid = (bool)value; break;
                case 3: HelpId = (int?)value; break;
            }
        }

        /// <summary>
        /// Converts the int Id to the Identity form that IIdentifiable expects.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();
        
        private MasterRepository? MasterRepository => _masters;
        
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // Passes the repository down so the nested condition can resolve masters too; a null
            // condition is skipped.
            Condition?.SetRepository(repository);
        }

        /// <summary>
        /// ヘルプマスター
        /// </summary>
        public HelpMaster? HelpMaster => MasterRepository.GetHelp(HelpId);
    }
}
