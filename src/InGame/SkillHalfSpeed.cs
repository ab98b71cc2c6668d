/*
 * A status skill that gives HalfSpeed. It supplies only the status kind, the sound played on
 * success and the lowering animation with its sound, and SkillStatusBase's Run does the applying.
 * Use puts the status on the sender itself, while Hit and Apply put it on the target.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillHalfSpeed : SkillStatusBase
    {
        public SkillHalfSpeed(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.HalfSpeed; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectBadness; }
        }

        /// <summary>
        /// Plays SSEffect.Lower, the same lowering animation that SkillHalveHp and SkillLevelDown
        /// use.
        /// </summary>
        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Lower(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusLower; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Run(target, sys);
        }

        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return Run(target, sys);
        }
    }
}
