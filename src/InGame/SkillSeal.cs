/*
 * Seal status skill built on SkillStatusBase. It supplies the Seal status type, its two sound
 * effects and the seal visual. Use is routed to the sender, while Hit and Apply are routed to the
 * target, all through the base Run, which does the checks and applies the status.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// 封印
    /// </summary>
    public class SkillSeal : SkillStatusBase
    {
        public SkillSeal(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType => StatusType.Seal;

        protected override IPlayList AppliedSe => ResourceModel.SoundEffects.EffectBadness;

        /// <summary>
        /// Run plays this just before applying the status, and skips it when a trap owns the skill.
        /// </summary>
        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Seal(target);
        }

        protected override IPlayList ApplyingEffectSe => ResourceModel.SoundEffects.EffectStatusSeal;

        /// <summary>
        /// Use seals the user itself, unlike Hit and Apply, which seal the target.
        /// </summary>
        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Run(target, sys);
        }
    }
}
