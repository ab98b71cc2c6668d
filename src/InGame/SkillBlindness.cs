/*
 * Blindness status skill that gives SkillStatusBase its status type, sounds and visual effect.
 * Both Use and Hit end in Run, called with the character who should be blinded.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame {

/// <summary>
/// 暗闇状態にする。
/// </summary>
public class SkillBlindness : SkillStatusBase {

    public SkillBlindness(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

    protected override StatusType StatusType {
        get { return StatusType.Blindness; }
    }

    protected override IPlayList AppliedSe {
        get { return SoundEffects.EffectBadness; }
    }

    protected override IEnumerator ApplyingEffect(CharacterBase target) {
        return SSEffect.Blindness(target);
    }

    protected override IPlayList ApplyingEffectSe {
        get { return SoundEffects.EffectStatusBlindness; }
    }

    protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys) {
        yield return Run(sender, sys);
    }

    /// <summary>
    /// Passes the target in the sender slot, so Run acts on the character that was hit, not on the
    /// attacker.
    /// </summary>
    protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys) {
        return Status_Use(target, sys);
    }
}

} /* namespace InGame */
