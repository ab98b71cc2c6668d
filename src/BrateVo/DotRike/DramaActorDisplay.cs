/*
 * Holds one actor's display settings as a record that generic code reads and writes by field
 * index: an actor id plus an optional portrait, facial and sprite-effect value. The static
 * constructor registers the field layout with TypeRepository, and the four accessor methods use
 * the same indexes 0 to 3, so the registration and the switches must be kept in step. The Number
 * accessors carry the SpriteEffects enum as a nullable int. SetRepository only stores the
 * MasterRepository, which the private MasterRepository property returns.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Drama;

namespace BrateVo.DotRike
{
    public partial class DramaActorDisplay : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository is called through IDependent.
        /// </summary>
        protected MasterRepository _masters;
        
        /// <summary>
        /// ActorId
        /// </summary>
		public int ActorId { get; set; }
        /// <summary>
        /// PortraitId
        /// </summary>
		public int? PortraitId { get; set; }
        /// <summary>
        /// FacialId
        /// </summary>
		public int? FacialId { get; set; }
        /// <summary>
        /// SpriteEffects
        /// </summary>
		public SpriteEffects? SpriteEffects { get; set; }
		
        /// <summary>
        /// Every parameter is optional, so the parameterless factory registered below produces an
        /// instance with ActorId 0 and the three nullable values null.
        /// </summary>
        public DramaActorDisplay(int actorId = default, int? portraitId = default, int? facialId = default, SpriteEffects? spriteEffects = default)
        {
			ActorId = actorId;
			PortraitId = portraitId;
			FacialId = facialId;
			SpriteEffects = spriteEffects;
        }

		#region Reflectional Behavior
        static DramaActorDisplay()
		{
			// Runs once, before the type is first used; the field names and indexes registered
			// here are the ones the Get and Set switches below answer to.
			TypeRepository.Register(typeof(DramaActorDisplay),
				new ComplexTypeInfo(typeof(DramaActorDisplay),
										  new[] {
										  new RecordFieldInfo(typeof(int), "actor_id", 0, true),
										  new RecordFieldInfo(typeof(int?), "portrait_id", 1, true),
										  new RecordFieldInfo(typeof(int?), "facial_id", 2, true),
										  new RecordFieldInfo(typeof(SpriteEffects?), "sprite_effects", 3, true)
										  },
										  669436550, () => new DramaActorDisplay(), null
							));

		}
		
		object IRecordAccessor.Get(int index)
		{
			// Indexes outside 0 to 3 return null rather than throwing.
			switch (index)
			{
				case 0: return ActorId;
				case 1: return PortraitId;
				case 2: return FacialId;
				case 3: return SpriteEffects;
				default: return null;
			}
		}
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return ActorId;
				case 1: return PortraitId;
				case 2: return FacialId;
				// The enum is converted to its integer value so a Number can hold it, and a null
				// SpriteEffects stays null.
				case 3: return (int?)SpriteEffects;
				default: return default;
			}
		}
		
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Unboxing null into the non-nullable ActorId throws, while the nullable fields
				// accept null; indexes outside 0 to 3 are ignored.
				case 0: ActorId = (int)value; break;
				case 1: PortraitId = (int?)value; break;
				case 2: FacialId = (int?)value; break;
				case 3: SpriteEffects = (SpriteEffects?)value; break;
			}
		}
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: ActorId = (int)value; break;
				case 1: PortraitId = (int?)value; break;
				case 2: FacialId = (int?)value; break;
				// Reverses the GetNumber conversion: the Number goes to int? first and then to the
				// enum, so null stays null.
				case 3: SpriteEffects = (SpriteEffects?)(int?)value; break;
			}
		}
		#endregion

		#region ManyToOneRelation
        MasterRepository MasterRepository => _masters;
        
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
		#endregion
		
    }
}
