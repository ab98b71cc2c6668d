/*
 * Holds one section of a libretto: an identifier, a memo, an array of DramaAction and a DramaTalk,
 * all reference-typed and exposed as indexes 0 to 3. Because no field is numeric, GetNumber
 * returns default for every index and SetNumber does nothing. SetRepository keeps the
 * MasterRepository and forwards it to Actions and TalkActor, passing it on to the objects inside
 * the section.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class DramaSection : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs.
        /// </summary>
        protected MasterRepository _masters;
        
        /// <summary>
        /// Identifier
        /// </summary>
		public string Identifier { get; set; }
        /// <summary>
        /// Memo
        /// </summary>
		public string Memo { get; set; }
        /// <summary>
        /// Actions
        /// </summary>
		public DramaAction[] Actions { get; set; }
        /// <summary>
        /// TalkActor
        /// </summary>
		public DramaTalk TalkActor { get; set; }
		
        public DramaSection(string identifier = default, string memo = default, DramaAction[] actions = default, DramaTalk talkActor = default)
        {
			Identifier = identifier;
			Memo = memo;
			Actions = actions;
			TalkActor = talkActor;
        }

		#region Reflectional Behavior
        static DramaSection()
		{
			// Each field is registered with the flag set to false, as are the other
			// reference-typed fields in this namespace.
			TypeRepository.Register(typeof(DramaSection),
				new ComplexTypeInfo(typeof(DramaSection),
										  new[] {
										  new RecordFieldInfo(typeof(string), "identifier", 0, false),
										  new RecordFieldInfo(typeof(string), "memo", 1, false),
										  new RecordFieldInfo(typeof(DramaAction[]), "actions", 2, false),
										  new RecordFieldInfo(typeof(DramaTalk), "talk_actor", 3, false)
										  },
										  693674949, () => new DramaSection(), null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Identifier;
				case 1: return Memo;
				case 2: return Actions;
				case 3: return TalkActor;
				default: return null;
			}
		}
		/// <summary>
		/// Kept so the type still satisfies IRecordNumberAccessor; every index gives default.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Identifier = (string)value; break;
				case 1: Memo = (string)value; break;
				case 2: Actions = (DramaAction[])value; break;
				// A value of the wrong type makes these casts throw InvalidCastException; all four
				// fields accept null.
				case 3: TalkActor = (DramaTalk)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
			}
		}
		#endregion

		#region ManyToOneRelation
        MasterRepository MasterRepository => _masters;
        
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Both forwards are skipped when their target is null, so a section with no actions or
			// talk still stores the repository.
			Actions?.SetRepository(repository);
			TalkActor?.SetRepository(repository);
		}
		#endregion
		
    }
}
