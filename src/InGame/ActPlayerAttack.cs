/*
 * Player melee attack on a chosen enemy, which hands the whole sequence to the shared
 * direct-attack routine. The act becomes invalid once the target's HP is zero or below. It is
 * recorded as an Attack with the player's current direction.
 */
using System.Collections;

namespace InGame
{
    public class ActPlayerAttack : ActPlayerBase
    {
        private Enemy _target;

        public ActPlayerAttack(Player player, Enemy target)
            : base(player)
        {
            Assert.IsNotNull(target);
            _target = target;
        }

        public override bool IsInvalid()
        {
            if (_target.Hp <= 0)
            {
                return true;
            }

            return base.IsInvalid();
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            return ProcPlayerDirectAttack.Run(Player, _target, sys);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.Attack, Player.Dir, 0, 0);
        }
    }
}
