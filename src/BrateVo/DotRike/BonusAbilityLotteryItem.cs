/*
 * Pairs an Ability with an integer probability as a positional record. Unlike most records here,
 * the numeric field comes second: ability sits at 0 and probability at 1. Only position 1 is
 * flagged true, so GetNumber and SetNumber answer for index 1 and treat 0 as unknown.
 */
namespace BrateVo.DotRike
{
	public class BonusAbilityLotteryItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public Ability Ability { get; set; }

		public int Probability { get; set; }

		public BonusAbilityLotteryItem(Ability ability = default(Ability), int probability = default(int))
		{
			Ability = ability;
			Probability = probability;
		}

		static BonusAbilityLotteryItem()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BonusAbilityLotteryItem), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BonusAbilityLotteryItem), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Ability), "ability", 0, false),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "probability", 1, true)
			}, 1687736510, () => new BonusAbilityLotteryItem(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Ability;
				case 1: return Probability;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				// Index 0 holds the Ability, which has no numeric path, so asking for it returns a
				// default Number. For example, GetNumber(1) on an item built with probability 25
				// yields Number 25.
				case 1: return (GeneratedCommon.Serialization.Number)Probability;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Ability = (Ability)value; break;
				case 1: Probability = (int)value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// Keep these cases aligned with the flags and positions in the static table;
				// moving the field means changing both.
				case 1: Probability = (int)value; break;
			}
		}
	}
}
