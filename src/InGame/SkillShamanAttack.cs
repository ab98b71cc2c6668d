/*
 * Thunder-attribute enemy attack. It plays a swing and waits on the sender's animation with 5. The
 * lightning effect on the target then runs side by side with restoring the sender's walk. Last, it
 * deals a random damage drawn between Value1 and Value2.
 */
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// シャーマン：攻撃
    /// </summary>
    public class SkillShamanAttack : SkillBase
    {
        protected override SkillDamageAttribute SkillDamageAttribute => SkillDamageAttribute.Thunder;

        public SkillShamanAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(ResourceModel.SoundEffects.EnemyAttackSwing);
            sender.PlayAttack();
            yield return sender.WaitAnimation(5);
            sys.Play(ResourceModel.SoundEffects.EffectLightning);
            // Both coroutines go through sys.Parallel before the damage step.
            yield return sys.Parallel(
                SSEffect.Lightning(target.ActualPosition),
                RestoreWalk(sender));

            var damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(target, damage, sender, sys);

            // Walk is set again after the damage, whatever state RestoreWalk left.
            sender.PlayWalk();
        }

        /// <summary>
        /// Waits for the character's current animation to end, then switches it back to walking.
        /// </summary>
        private IEnumerator RestoreWalk(CharacterBase target)
        {
            yield return target.WaitAnimation();
            target.PlayWalk();
        }
    }
}
