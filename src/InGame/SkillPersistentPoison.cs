/*
 * A status skill that inflicts PersistentPoison through SkillStatusBase's Run, with the poison
 * sound and animation. Use poisons the sender itself, while Hit and Apply poison the target. These
 * overrides return Run's enumerator directly instead of wrapping it in their own iterator.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillPersistentPoison : SkillStatusBase
    {
        public SkillPersistentPoison(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.PersistentPoison; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.PlayerMagicalAttack; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.PersistentPoison(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusPoison; }
        }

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
            return Run(target, sys);
        }
    }
}
