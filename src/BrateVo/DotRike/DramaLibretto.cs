/*
 * Holds a libretto as an indexed record: an optional character id plus an array of DramaSection.
 * Only the character id is numeric, so the Number accessors handle index 0 and give default for,
 * or ignore, index 1. SetRepository stores the MasterRepository and hands it down to the sections.
 * The CharacterMaster property looks the character up through that stored repository, so
 * SetRepository has to run first.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class DramaLibretto : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        
        /// <summary>
        /// CharacterMasterId
        /// </summary>
		public int? CharacterMasterId { get; set; }
        /// <summary>
        /// Sections
        /// </summary>
		public DramaSection[] Sections { get; set; }
		
        public DramaLibretto(int? characterMasterId = default, DramaSection[] sections = default)
        {
			CharacterMasterId = characterMasterId;
			Sections = sections;
        }

		#region Reflectional Behavior
        static DramaLibretto()
		{
			TypeRepository.Register(typeof(DramaLibretto),
				new ComplexTypeInfo(typeof(DramaLibretto),
										  new[] {
										  new RecordFieldInfo(typeof(int?), "character_master_id", 0, true),
										  new RecordFieldInfo(typeof(DramaSection[]), "sections", 1, false)
										  },
										  792644922, () => new DramaLibretto(), null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return CharacterMasterId;
				case 1: return Sections;
				default: return null;
			}
		}
		/// <summary>
		/// Sections has no numeric form, so index 1 falls to default along with any unknown index.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return CharacterMasterId;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: CharacterMasterId = (int?)value; break;
				case 1: Sections = (DramaSection[])value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: CharacterMasterId = (int?)value; break;
			}
		}
		#endregion

		#region ManyToOneRelation
        MasterRepository MasterRepository => _masters;
        
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Skipped when Sections is null; otherwise the same repository is passed on to the
			// sections array.
			Sections?.SetRepository(repository);
		}
		#endregion
		
        /// <summary>
        /// Looked up again on each access through the repository stored by SetRepository; a null
        /// CharacterMasterId is passed on to GetCharacter unchanged.
        /// </summary>
        public CharacterMaster CharacterMaster => this.MasterRepository.GetCharacter(CharacterMasterId);
    }
}
