/*
 * Enemy skill that removes a random stealable item from the target, reports the theft, and stores
 * the item on the sender. It then switches the sender to running away and warps it off.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// アイテム盗み(置き引き)
    /// </summary>
    public class SkillStealItem : SkillBase
    {
        public SkillStealItem(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var item = target.TakeAwayRandomStealableItem(sys.Random);
            sys.Msg.Steal(target, item);
            sender.SetStolenItem(item);
            sender.ChangeStrategy(StrategyType.RunAway);
            yield return sys.Warp(sender);
        }

        public override bool IsValidApply(Player player, Loc playerNextLoc)
        {
            // Only valid while the player holds something stealable.
            return player.ExistsStealableItem();
        }
    }
}
