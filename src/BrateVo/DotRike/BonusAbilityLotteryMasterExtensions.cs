/*
 * Draws a random bonus ability for an item from the lottery tables kept for its item category.
 * LotteryAbility first adds a percent-weighted rank offset to the item's rank. It then picks an
 * ability from that rank's table, with the rank capped at the highest table rank and weights out
 * of 10000. RedrawAbility rerolls until it gets a different ability, or the same ability with a
 * higher value. If the table can never give such a result, it returns the old ability at the
 * capped rank.
 */
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;

namespace BrateVo.DotRike
{
  public static class BonusAbilityLotteryMasterExtensions
  {
    public static BonusAbility LotteryAbility(this MasterRepository repository, BonusAbilityRankLotteryItem[] bonusAbilityRankLotteryItems, ItemMaster itemMaster, RandomBase random)
    {
      var bonusAbilityLotteryMaster = repository.GetBonusAbilityLottery(itemMaster.Type);

      // An item category with no lottery gets no bonus ability.
      if (bonusAbilityLotteryMaster == null)
        return null;

      // アイテムの開発ランクの値を設定
      var rank = itemMaster.Rank + GetRandomValue(bonusAbilityRankLotteryItems, random);

      // This can still return null if no table matches the rank, or if the table's weights sum to
      // less than 10000 and the roll lands past them.
      return GetRandomAbility(bonusAbilityLotteryMaster, rank, random);
    }

    public static BonusAbility RedrawAbility(this MasterRepository repository, int rank, Ability oldAbility, ItemMaster itemMaster, RandomBase random)
    {
      var bonusAbilityLotteryMaster = repository.GetBonusAbilityLottery(itemMaster.Type);

      if (bonusAbilityLotteryMaster == null)
        return null;

      // 引き直しても今より良い能力が出ない表なら、今の能力のまま
      var maxRank = bonusAbilityLotteryMaster.LotteryTables.Max(x => x.Rank);
      // The rank is capped the same way GetRandomAbility caps it, so this check looks at the same
      // table the loop below draws from.
      var table = bonusAbilityLotteryMaster.LotteryTables.FirstOrDefault(x => x.Rank == System.Math.Min(rank, maxRank));
      // Without this guard the loop below could spin forever, because no draw would be accepted.
      // Example: the old ability is id A with value 3, and every positive-probability entry is A
      // with value 3 or less, so the old ability is returned.
      if (table == null || !table.Items.Any(x => x.Probability > 0 && (x.Ability.Id != oldAbility.Id || x.Ability.Value > oldAbility.Value)))
        return new BonusAbility(System.Math.Min(rank, maxRank), oldAbility);

      while (true)
      {
        var newAbility = GetRandomAbility(bonusAbilityLotteryMaster, rank, random);

        // A draw that misses every weight comes back null and is retried, not returned.
        if (newAbility == null)
          continue;

        // 再抽選時は、同じ能力の場合は新しい方の値が大きいものでないと再抽選
        if (newAbility.Ability.Id == oldAbility.Id && newAbility.Ability.Value <= oldAbility.Value)
          continue;

        return newAbility;
      }
    }

    private static int GetRandomValue(IEnumerable<BonusAbilityRankLotteryItem> BonusAbilityRankLotteryItems, RandomBase random)
    {
      // Probabilities here are percentages, added up in order and compared with the roll. Example:
      // weights 50, 30 and 20 with values 0, 1 and 2; a roll of 65 passes 50, falls under 80, and
      // returns 1.
      var r = random.Next(100); // 0～99

      var current = 0;
      foreach (var bonusAbilityRankLotteryItem in BonusAbilityRankLotteryItems)
      {
        current += bonusAbilityRankLotteryItem.Probability;
        if (r < current)
          return bonusAbilityRankLotteryItem.Value;
      }

      // If the percentages sum to less than 100 and the roll lands past them, the rank offset is
      // 0.
      return 0;
    }

    private static BonusAbility GetRandomAbility(this BonusAbilityLotteryMaster lotteryMaster, int rank, RandomBase random)
    {
      // Max throws if LotteryTables is empty, so a lottery master must have at least one table.
      var maxRank = lotteryMaster.LotteryTables.Max(x => x.Rank);
      // 抽選値を最大アイテムレベルを上限とする！
      if (rank > maxRank)
        rank = maxRank;

      var bonusAbilityLotteryTable = lotteryMaster.LotteryTables.FirstOrDefault(x => x.Rank == rank);
      if (bonusAbilityLotteryTable == null)
        return null;

      // Weights are in units of 1/10000. Example: items weighted 2500 and 7500; a roll of 3000
      // misses the first total (2500) and falls under the second (10000), so the second item is
      // chosen.
      var r = random.Next(10000); // 0～9999

      var current = 0;
      foreach (var bonusAbilityLotteryItem in bonusAbilityLotteryTable.Items)
      {
        current += bonusAbilityLotteryItem.Probability;
        if (r < current)
          return new BonusAbility(rank, bonusAbilityLotteryItem.Ability);
      }

      return null;
    }
  }
}
