/*
 * Eyewash skill built on SkillStatusBase. It supplies the InBlind status, the eye-wash sound, a
 * rise effect with its own sound, and a Status_Use that runs the base Run on the user.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    // 暗黒回復
    public class SkillEyewash : SkillStatusBase
    {
        public SkillEyewash(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.InBlind; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectEyeWash; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Rise(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusRise; }
        }

        /// <summary>
        /// Use on this skill always targets the sender, through the base class's Run.
        /// </summary>
        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
        }
    }
}
