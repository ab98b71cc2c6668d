/*
 * Downcasts an unlock condition to its paid form, giving null when it is null or not marked paid.
 */
namespace BrateVo.DotRike
{
	public static class UnlockConditionExtensions
	{
		public static UnlockConditionPaid GetUnlockConditionPaid(this UnlockCondition unlockCondition)
		{
			return unlockCondition != null && unlockCondition.Discriminator == UnlockConditionType.Paid
				? (UnlockConditionPaid)unlockCondition
				: null;
		}
	}
}
