/*
 * Defines a trap record made of display text, an optional skill, two probability values and an
 * image name. A static constructor registers the eight fields in index order, and the accessors
 * read and write them by index. The two probabilities and the id are the only fields exposed
 * through the number accessors. SkillId gives a non-null way to read the skill's identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public class TrapMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
	{
		/// <summary>
		/// Falls back to SkillType.None when no skill is assigned, so callers need not check Skill
		/// for null.
		/// </summary>
		public SkillType SkillId => Skill != null ? Skill.Id : SkillType.None;

		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Skill Skill { get; set; }
		public int FireProbability { get; set; }
		public int FailureProbability { get; set; }
		public string ImageName { get; set; }
		public string Memo { get; set; }

		/// <summary>
		/// All parameters default, so the registered factory can create an empty trap to be filled
		/// by index.
		/// </summary>
		public TrapMaster(int id = 0, string name = null, string description = null, Skill skill = null, int fireProbability = 0, int failureProbability = 0, string imageName = null, string memo = null)
		{
			Id = id;
			Name = name;
			Description = description;
			Skill = skill;
			FireProbability = fireProbability;
			FailureProbability = failureProbability;
			ImageName = imageName;
			Memo = memo;
		}

		static TrapMaster()
		{
			// The boolean is true for indices 0, 4 and 5, matching the cases in GetNumber and
			// SetNumber; the skill is a nested object with no numeric form.
			TypeRepository.Register(typeof(TrapMaster), new ComplexTypeInfo(typeof(TrapMaster), new[]
			{
				new RecordFieldInfo(typeof(int), "id", 0, true),
				new RecordFieldInfo(typeof(string), "name", 1, false),
				new RecordFieldInfo(typeof(string), "description", 2, false),
				new RecordFieldInfo(typeof(Skill), "skill", 3, false),
				new RecordFieldInfo(typeof(int), "fire_probability", 4, true),
				new RecordFieldInfo(typeof(int), "failure_probability", 5, true),
				new RecordFieldInfo(typeof(string), "image_name", 6, false),
				new RecordFieldInfo(typeof(string), "memo", 7, false),
			}, 2014569335, () => new TrapMaster(), null));
		}

		/// <summary>
		/// Index order here must stay in step with the registration above; unknown indices return
		/// null.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Name;
				case 2: return Description;
				case 3: return Skill;
				case 4: return FireProbability;
				case 5: return FailureProbability;
				case 6: return ImageName;
				case 7: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Any index other than the id and the two probabilities returns the default Number.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 4: return (Number)FireProbability;
				case 5: return (Number)FailureProbability;
				default: return default(Number);
			}
		}

		/// <summary>
		/// Casts throw if the boxed value has the wrong type; the skill is replaced as a whole
		/// object.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Name = (string)value; break;
				case 2: Description = (string)value; break;
				case 3: Skill = (Skill)value; break;
				case 4: FireProbability = (int)value; break;
				case 5: FailureProbability = (int)value; break;
				case 6: ImageName = (string)value; break;
				case 7: Memo = (string)value; break;
			}
		}

		/// <summary>
		/// Only the three numeric fields can be set from a Number; other indices do nothing.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 4: FireProbability = (int)value; break;
				case 5: FailureProbability = (int)value; break;
			}
		}

		Identity IIdentifiable.Id => Id.ToIdentity();
	}
}
