/*
 * Thief enemy skill. It takes up to 300 gold from the target and stores that amount on the sender
 * as a gold dungeon item. It then switches the sender to running away and warps it.
 */
using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 金盗み(シーフモンスター)
    /// </summary>
    public class SkillStealGold : SkillBase
    {
        public SkillStealGold(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Capped at 300: a target holding 120 loses 120, and one holding 1000 loses 300.
            var gold = Math.Min(300, target.Gold.Value);
            target.Gold.Value -= gold;

            var itemMaster = sys.Masters.Items.FirstOrDefault(x => x.Type == ItemCategoryType.Gold);
            // With no gold item master, the gold is still taken but nothing is stored on the
            // sender.
            if (itemMaster != null)
            {
                var dungeonItem = DungeonItemFactory.CreateWithValue(itemMaster, gold, null,
                    sys.DungeonItemIdentificationFlags);
                sender.SetStolenItem(dungeonItem);
            }

            sys.Message(TermDefinition.DungeonPage.SkillStealGold);
            sender.ChangeStrategy(StrategyType.RunAway);
            yield return sys.Warp(sender);
        }

        public override bool IsValidApply(Player player, Loc playerNextLoc)
        {
            // Only offered when the player holds some gold.
            return player.Gold.Value > 0;
        }
    }
}
