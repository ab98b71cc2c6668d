/*
 * Confusion plugs into SkillStatusBase by giving its status type, sounds and effect; Use applies
 * it to the sender, and Hit and Apply apply it to the target.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
	public class SkillConfusion : SkillStatusBase
	{
		public SkillConfusion(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		protected override StatusType StatusType { get { return StatusType.Confusion; } }

		protected override IPlayList AppliedSe { get { return SoundEffects.EffectBadness; } }

		protected override IEnumerator ApplyingEffect(CharacterBase target) { return SSEffect.Confusion(target); }

		protected override IPlayList ApplyingEffectSe { get { return SoundEffects.EffectStatusConfusion; } }

		protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
		{
			// Calls Run at once and returns its routine; Status_Apply instead wraps it, so Run
			// only starts when the caller enumerates.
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
