/*
 * Weakens the equipped weapon of a Player by calling the base class's DowngradeEquippedWeapon,
 * then yields the result's LogResult coroutine. Use aims it at the user and Apply aims it at the
 * enemy's target; for a character that is not a Player, both end at once.
 */
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    // 武器弱体化スキル
    public class SkillDowngradeEquippedWeapon : SkillDowngradeEquippedItemBase
    {
        public SkillDowngradeEquippedWeapon(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            var player = target as Player;
            // Only a Player goes through the downgrade, so a non-Player target ends the coroutine
            // with no message and no change.
            if (player == null)
            {
                yield break;
            }

            var result = DowngradeEquippedWeapon(player, sys);
            // The logging coroutine is yielded so the caller resumes only after the outcome has
            // been reported.
            yield return result.LogResult(sys);
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
