/*
 * Use warps the sender and Hit warps the struck target, both through Run. In Run, a successful
 * ImmuneToWarp guard roll shows a resist popup instead of calling sys.Warp.
 */
namespace InGame {

/// <summary>
/// ワープの罠、杖ワープの効果
/// </summary>
public class SkillWarp : SkillBase {

	public SkillWarp(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
		: base(skill, skillOwner) {
	}

	public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		return Run(sender, sys);
	}

	public override System.Collections.IEnumerator Hit(CharacterBase sender,
			CharacterBase target, MainSystem sys) {
		return Run(target, sys);
	}

	System.Collections.IEnumerator Run(CharacterBase target, MainSystem sys) {
		if (target.Guard(BrateVo.DotRike.AbilityType.ImmuneToWarp, sys.Random)) {
			yield return EffectPopupResist(target, sys);
			yield break;
		}
		yield return sys.Warp(target);
	}

}

} // namespace InGame
