/*
 * Zaps a wand from the player's bag; nothing extra runs when the wave animation ends, and the
 * record carries the wand's id.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class ActPlayerUseWand : ActPlayerUseWandBase
    {
        public ActPlayerUseWand(Player player, DungeonItem wandItem, FindFrontResult findResult)
            : base(player, wandItem, findResult)
        {
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            return UseWandInternal(Stubs.Nop, sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, WandItem.Id);
    }
}
