/*
 * Pairs two integers, value and probability, as a positional record. Both fields are flagged true,
 * so this is the lottery record whose numeric accessors cover every position: GetNumber and
 * SetNumber handle 0 and 1 just as Get and Set do.
 */
namespace BrateVo.DotRike
{
	public class BonusAbilityRankLotteryItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public int Value { get; set; }

		public int Probability { get; set; }

		public BonusAbilityRankLotteryItem(int value = default(int), int probability = default(int))
		{
			Value = value;
			Probability = probability;
		}

		static BonusAbilityRankLotteryItem()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BonusAbilityRankLotteryItem), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BonusAbilityRankLotteryItem), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "value", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "probability", 1, true)
			}, -2066421945, () => new BonusAbilityRankLotteryItem(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Value;
				case 1: return Probability;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				// For example, an item built with value 2 and probability 40 gives Number 2 here
				// and Number 40 for index 1; index 2 gives a default Number.
				case 0: return (GeneratedCommon.Serialization.Number)Value;
				case 1: return (GeneratedCommon.Serialization.Number)Probability;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Set and SetNumber write the same properties, so either path can fill a freshly
				// built item.
				case 0: Value = (int)value; break;
				case 1: Probability = (int)value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// Number is brought back with an explicit int cast, and no range check is made
				// here.
				case 0: Value = (int)value; break;
				case 1: Probability = (int)value; break;
			}
		}
	}
}
