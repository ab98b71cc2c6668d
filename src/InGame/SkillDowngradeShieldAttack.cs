/*
 * Enemy attack that builds a DowngradeEquippedShield Skill carrying this skill's Value1 and hands
 * Apply to a new SkillDowngradeEquippedShield with the same owner.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    // 盾弱体化攻撃
    public class SkillDowngradeShieldAttack : SkillBase
    {
        public SkillDowngradeShieldAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Only Value1 is copied into the new Skill's parameter array.
            var skill = new Skill(SkillType.DowngradeEquippedShield, new int[] { this.Value1 });
            yield return new SkillDowngradeEquippedShield(skill, this.Owner).Apply(sender, target, sys);
        }
    }
}
