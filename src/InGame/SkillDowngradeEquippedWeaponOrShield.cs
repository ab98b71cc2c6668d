/*
 * Weakens a Player's weapon or shield through the base class's DowngradeEquippedWeaponOrShield.
 * Use downgrades at once. Apply first plays the enemy's rust sound, skill animation and smoke, and
 * only then reaches the same Run, so a non-Player target still sees the animation but nothing is
 * downgraded.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    // 武器・盾弱体化スキル
    public class SkillDowngradeEquippedWeaponOrShield : SkillDowngradeEquippedItemBase
    {
        public SkillDowngradeEquippedWeaponOrShield(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            var player = target as Player;
            if (player == null)
            {
                yield break;
            }

            var result = DowngradeEquippedWeaponOrShield(player, sys);
            yield return result.LogResult(sys);
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // The sound and skill animation start before any wait, so they begin on the same
            // frame.
            sys.Play(ResourceModel.SoundEffects.EnemyRustSkill);
            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(16);

            // The smoke and the sender's return to walking run side by side, and the downgrade
            // starts only after both have finished.
            yield return sys.Parallel(
                SSEffect.SmokeRust(sender.ActualPosition + new Vector3(0, Utils.Dot2Size(13))),
                RestoreWalk(sender)
            );

            yield return Run(target, sys);
        }

        /// <summary>
        /// Puts a character back into its walk animation after its current WaitAnimation coroutine
        /// completes. It runs in parallel with the smoke so the enemy does not stay frozen in its
        /// skill pose.
        /// </summary>
        IEnumerator RestoreWalk(CharacterBase target)
        {
            yield return target.WaitAnimation(-1);
            target.PlayWalk();
        }
    }
}
