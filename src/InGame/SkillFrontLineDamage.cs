/*
 * A fire-damage skill that hands its damage step to a ProcFireball. Use fires the fireball along
 * the sender's facing, and Hit applies it to a given target. Both build the same damage callback
 * and pass it to the proc. Both paths cast the sender to Player, so the sender has to be one.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillFrontLineDamage : SkillBase
    {
        public SkillFrontLineDamage(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) {}
        public override bool ShouldDisplayWandHitEffect { get { return false; } }

        protected override SkillDamageAttribute SkillDamageAttribute
        {
            get { return SkillDamageAttribute.Fire; }
        }

        /// <summary>
        /// Builds the per-target callback that the proc invokes. The damage is rolled inside the
        /// callback, so each invocation draws a fresh value between Value1 and Value2 from
        /// sys.Random. That value is dealt as fixed damage credited to the sender.
        /// </summary>
        Func<CharacterBase, IEnumerator> MakeProcDamageFunc(CharacterBase sender, MainSystem sys)
        {
            Func<CharacterBase, IEnumerator> f = aTarget =>
            {
                var damageValue = RandomRangeDamage(Value1, Value2, sys.Random);
                return DamageFixed(aTarget, damageValue, sender, sys, true);
            };

            return f;
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var p = new ProcFireball();
            return p.Shoot((Player)sender, sender.Dir, MakeProcDamageFunc(sender, sys), sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            var p = new ProcFireball();
            return p.Hit((Player)sender, target, MakeProcDamageFunc(sender, sys), sys);
        }
    }
}
