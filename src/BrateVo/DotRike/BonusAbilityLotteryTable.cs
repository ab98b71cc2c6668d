/*
 * Holds one rank and the lottery items listed under it, as a positional record with rank at 0 and
 * items at 1. The static constructor registers this layout. Get and Set address both positions,
 * while the numeric accessors address only the rank. BonusAbilityLotteryMaster nests these tables,
 * which nest BonusAbilityLotteryItem records, and each level is read through the same index-based
 * interface.
 */
namespace BrateVo.DotRike
{
	public class BonusAbilityLotteryTable : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public int Rank { get; set; }

		public BonusAbilityLotteryItem[] Items { get; set; }

		/// <summary>
		/// When omitted, items defaults to null, not an empty array.
		/// </summary>
		public BonusAbilityLotteryTable(int rank = default(int), BonusAbilityLotteryItem[] items = default(BonusAbilityLotteryItem[]))
		{
			Rank = rank;
			Items = items;
		}

		static BonusAbilityLotteryTable()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BonusAbilityLotteryTable), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BonusAbilityLotteryTable), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "rank", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityLotteryItem[]), "items", 1, false)
			}, 1236537327, () => new BonusAbilityLotteryTable(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Rank;
				// Returns the stored array reference itself, so changes to its elements show in
				// this record.
				case 1: return Items;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (GeneratedCommon.Serialization.Number)Rank;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Rank = (int)value; break;
				case 1: Items = (BonusAbilityLotteryItem[])value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: Rank = (int)value; break;
			}
		}
	}
}
