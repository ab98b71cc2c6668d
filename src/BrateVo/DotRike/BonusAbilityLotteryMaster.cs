/*
 * Groups lottery tables under one ItemCategoryType and exposes them as a positional record, with
 * type at 0 and lottery_tables at 1. The enum field is the only numeric one, so GetNumber and
 * SetNumber convert it through int in both directions. The table array passes through Get and Set
 * as an object. The category value also supplies the inventory identity.
 */
namespace BrateVo.DotRike
{
	public class BonusAbilityLotteryMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable
	{
		public ItemCategoryType Type { get; set; }

		public BonusAbilityLotteryTable[] LotteryTables { get; set; }

		public BonusAbilityLotteryMaster(ItemCategoryType type = default(ItemCategoryType), BonusAbilityLotteryTable[] lotteryTables = default(BonusAbilityLotteryTable[]))
		{
			Type = type;
			LotteryTables = lotteryTables;
		}

		static BonusAbilityLotteryMaster()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BonusAbilityLotteryMaster), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BonusAbilityLotteryMaster), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(ItemCategoryType), "type", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(BonusAbilityLotteryTable[]), "lottery_tables", 1, false)
			}, 751581509, () => new BonusAbilityLotteryMaster(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Type;
				case 1: return LotteryTables;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				// The enum goes through int before becoming a Number; a member with underlying
				// value 3 comes out as Number 3.
				case 0: return (GeneratedCommon.Serialization.Number)(int)Type;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Type = (ItemCategoryType)value; break;
				case 1: LotteryTables = (BonusAbilityLotteryTable[])value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				// This is the reverse path: Number to int, then int to the enum. An int with no
				// named member is still stored, since C# enum casts do not check range.
				case 0: Type = (ItemCategoryType)(int)value; break;
			}
		}

		/// <summary>
		/// Built from the enum Type rather than an int, through ToIdentityExtensions.
		/// </summary>
		WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id =>
			WelneLio.Inventories.ToIdentityExtensions.ToIdentity(this.Type)
		;
	}
}
