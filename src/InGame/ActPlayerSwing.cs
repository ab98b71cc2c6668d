/*
 * Player swing act that hands the whole animation and effect to ProcPlayerSwing.Run and opts out
 * of saving interruption data.
 */
using System.Collections;

namespace InGame
{
    public class ActPlayerSwing : ActPlayerBase
    {
        public ActPlayerSwing(Player player) : base(player) { }

        public override bool ShouldSaveInterruptionData => false;

        protected override IEnumerator Run(MainSystem sys)
        {
            yield return ProcPlayerSwing.Run(Player, sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.Swing, Player.Dir);
    }
}
