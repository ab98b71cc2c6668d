/*
 * Decides whether one arrow item can be merged into another. Both must be distinct, non-null
 * arrows with the same master id, curse state and bonus ability, and their counts, held in Value,
 * must not add up to more than MaxArrowCount.
 */
namespace InGame
{
	/// <summary>矢のアイテムをまとめるための拡張です。</summary>
	public static class DungeonItemArrowExtensions
	{
		/// <summary>1 つのアイテムにまとめられる矢の本数。</summary>
		public const int MaxArrowCount = 99;

		/// <summary>
		/// arrowItem の矢を item にまとめられるか (どちらも矢で、同じ種類、同じ呪いと追加特性で、合わせて 99 本まで)。
		/// </summary>
		public static bool CanAddArrow(this DungeonItem item, DungeonItem arrowItem)
		{
			if (item == null || arrowItem == null || ReferenceEquals(item, arrowItem))
			{
				return false;
			}
			if (!item.IsArrow || !arrowItem.IsArrow)
			{
				return false;
			}
			if (item.MasterId != arrowItem.MasterId || item.IsCursed != arrowItem.IsCursed)
			{
				return false;
			}
			// The abilities match only when both are absent, or both are present with equal Id and
			// Value. For the count check, 60 + 39 = 99 passes and 60 + 40 fails.
			var ability1 = item.BonusAbility?.Ability;
			var ability2 = arrowItem.BonusAbility?.Ability;
			if ((ability1 == null) != (ability2 == null))
			{
				return false;
			}
			if (ability1 != null && (ability1.Id != ability2.Id || ability1.Value != ability2.Value))
			{
				return false;
			}
			return item.Value + arrowItem.Value <= MaxArrowCount;
		}
	}
}
