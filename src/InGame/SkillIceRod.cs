/*
 * An ice-damage wand skill whose Hit sends a ProcIceball at the target and lets the proc apply
 * damage through a callback. Only Hit is overridden here.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillIceRod : SkillBase
    {
        public SkillIceRod(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
        
        public override bool ShouldDisplayWandHitEffect { get { return false; } }

        protected override SkillDamageAttribute SkillDamageAttribute
        {
            get { return SkillDamageAttribute.Ice; }
        }

        /// <summary>
        /// Each call of the returned callback rolls a fresh value between Value1 and Value2 and
        /// deals it as fixed damage credited to the sender.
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

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            // The sender must be a Player, because the next step casts it to one for the proc.
            Assert.IsTrue(sender is Player);

            var p = new ProcIceball();
            yield return p.Hit((Player)sender, target, MakeProcDamageFunc(sender, sys), sys);
        }
    }
}
