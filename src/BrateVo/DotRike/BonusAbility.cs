/*
 * Pairs an integer rank with an Ability value as a positional record: corrected_rank at 0 and
 * ability at 1, registered with TypeRepository from the static constructor. Get and Set reach both
 * positions. GetNumber and SetNumber reach only position 0, the field flagged true in the table,
 * so a numeric read at position 1 gives a default Number.
 */
namespace BrateVo.DotRike
{
	public class BonusAbility : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public int CorrectedRank { get; set; }

		public Ability Ability { get; set; }

		/// <summary>
		/// Both arguments are optional so the registered factory can build an empty record that Set
		/// then fills.
		/// </summary>
		public BonusAbility(int correctedRank = default(int), Ability ability = default(Ability))
		{
			CorrectedRank = correctedRank;
			Ability = ability;
		}

		static BonusAbility()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BonusAbility), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BonusAbility), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "corrected_rank", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Ability), "ability", 1, false)
			}, -824235784, () => new BonusAbility(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return CorrectedRank;
				case 1: return Ability;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (GeneratedCommon.Serialization.Number)CorrectedRank;
				// Ability is not read here; position 1 and unknown positions share this default.
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: CorrectedRank = (int)value; break;
				// An unknown index falls through the switch and changes nothing.
				case 1: Ability = (Ability)value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: CorrectedRank = (int)value; break;
			}
		}
	}
}
