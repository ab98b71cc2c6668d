/*
 * Enemy act that deals a fixed amount of poison damage to its own enemy. It plays the poison
 * sound, posts the message, and then waits on the special-damage routine with a Poison cause.
 */
using System.Collections;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class ActEnemyPersistentPoison : ActEnemyBase
    {
        private int _damage;

        public ActEnemyPersistentPoison(Enemy enemy, int damage)
            : base(enemy)
        {
            _damage = damage;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            var damageCause = new DamageCause(CauseType.Poison, string.Empty);
            sys.Play(SoundEffects.EffectPersistentPoisonDamage);
            sys.Msg.PersistentPoison(Enemy, _damage);
            yield return Proc.DamageSpecial(Enemy, _damage, damageCause, sys);
        }
    }
}
