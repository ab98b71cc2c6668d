/*
 * For each character the in-room base class hands to Apply, builds a Blindness skill from this
 * skill's values and owner and uses it on that character.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame {

///<summary>
///スキル効果が適用する事ができるキャラクターがダンジョン内の部屋にいる場合は暗闇状態にする。
///</summary>
public class SkillBlindnessInRoom : SkillApplyInRoom {

    public SkillBlindnessInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

    override protected IEnumerator Apply(CharacterBase target, MainSystem sys) {
        // The new skill takes this skill's Values, so it reads the same effect values.
        var status = new SkillBlindness(new Skill(SkillType.Blind, Values), Owner);
        yield return status.Use(target, sys);
    }
}

} /* namespace InGame */
