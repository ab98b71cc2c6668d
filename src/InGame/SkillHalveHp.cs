/*
 * Hit halves the target's HP unless the target's GuardHalveHp ability, checked with sys.Random,
 * blocks it; in that case only the resist popup is shown.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillHalveHp : SkillBase
    {
        public SkillHalveHp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender != null && target != null);
            // The guard check comes first, so a resisted hit plays no lowering sound or animation
            // and leaves HP untouched.
            if (target.Guard(AbilityType.GuardHalveHp, sys.Random))
            {
                yield return EffectPopupResist(target, sys);
                yield break;
            }

            sys.Play(SoundEffects.EffectStatusLower);
            yield return SSEffect.Lower(target);
            target.HalveHp();
            sys.Msg.HalveHp(target);
        }
    }
}
