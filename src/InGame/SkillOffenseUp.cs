/*
 * A status skill that applies OffenseUp to the sender on Use through SkillStatusBase's Run, with
 * the rising animation and its sounds. Hit and Apply are not overridden here.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillOffenseUp : SkillStatusBase
    {
        public SkillOffenseUp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.OffenseUp; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectGoodness2; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Rise(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusRise; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            yield return Run(sender, sys);
            // An extra half-second pause after Run finishes, before control goes back to the
            // caller.
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }
    }
}
