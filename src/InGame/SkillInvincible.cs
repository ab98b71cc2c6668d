/*
 * A status skill that grants Invincible through SkillStatusBase's Run, supplying the status kind,
 * the sound played on success and the invincibility animation with its sound. Only Status_Use is
 * overridden, so the status always lands on the sender itself.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillInvincible : SkillStatusBase
    {
        public SkillInvincible(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.Invincible; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectGoodness2; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Invincible(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusInvincible; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
        }
    }
}
