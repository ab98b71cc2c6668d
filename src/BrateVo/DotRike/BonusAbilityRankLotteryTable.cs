/*
 * Groups rank lottery items under an integer max_floor, with max_floor at 0 and items at 1.
 * Registration in the static constructor fixes that layout. Get and Set handle both positions, and
 * the numeric accessors handle only max_floor, the one field flagged true.
 */
namespace BrateVo.DotRike
{
	public class BonusAbilityRankLotteryTable : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public int MaxFloor { get; set; }

		public BonusAbilityRankLotteryItem[] Items { get; set; }

		/// <summary>
		/// Omitted arguments leave MaxFloor at 0 and Items null, which is the state the registered
		/// factory produces.
		/// </summary>
		public BonusAbilityRankLotteryTable(int maxFloor = default(int), BonusAbilityRankLotteryItem[] items = default(BonusAbilityRankLotteryItem[]))
		{
			MaxFloor = maxFloor;
			Items = items;
		}

		static BonusAbilityRankLotteryTable()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BonusAbilityRankLotteryTable), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BonusAbilityRankLotteryTable), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "max_floor", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "items", 1, false)
			}, 1341166933, () => new BonusAbilityRankLotteryTable(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return MaxFloor;
				case 1: return Items;
				// Any index other than 0 or 1 returns null.
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (GeneratedCommon.Serialization.Number)MaxFloor;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: MaxFloor = (int)value; break;
				// The cast throws if value is an array of any other element type, including an
				// object array holding such items.
				case 1: Items = (BonusAbilityRankLotteryItem[])value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: MaxFloor = (int)value; break;
			}
		}
	}
}
