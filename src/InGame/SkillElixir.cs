/*
 * Cures a fixed set of negative statuses and, for a Player, restores Power. Use works on the user
 * and Hit works on the character hit. Run first checks whether anything would change; if nothing
 * would, it reports that the skill had no effect and stops. Otherwise it plays the cure sound and
 * heal effect, then restores Power and removes each listed status, with a message for each change
 * made.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    // 状態異常回復
    public class SkillElixir : SkillBase
    {
        public SkillElixir(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Returns a new array on each call. The pre-check and the removal loop both read this
        /// list, so a status added here is checked and cleared alike.
        /// </summary>
        private StatusType[] GetRemovalNegativeStatuses()
        {
            return new[]
            {
                StatusType.Confusion, StatusType.Blindness, StatusType.Poison, StatusType.PersistentPoison,
                StatusType.Faint, StatusType.Deepsleep, StatusType.Exhausted, StatusType.Ghost
            };
        }

        /// <summary>
        /// True when the target is a Player with Power below MaxPower, or when it has any listed
        /// status. For example, a Player at Power 3 of 8 with no statuses still returns true.
        /// </summary>
        private bool ExistsRemovalStatuses(CharacterBase target)
        {
            if (target is Player)
            {
                if (target.Power < target.MaxPower)
                {
                    return true;
                }
            }

            foreach (var status in GetRemovalNegativeStatuses())
            {
                if (target.IsStatus(status))
                {
                    // 回復対象であり状態異常を保有している
                    return true;
                }
            }

            return false;
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            if (!ExistsRemovalStatuses(target))
            {
                // 回復して効果があるものが無かったら警告メッセージ出して終了
                yield return LogNotWorking(sys);
                yield break;
            }

            // The sound and heal effect play once, before any individual change, even if only
            // Power is restored.
            sys.Play(SoundEffects.EffectCure);
            yield return SSEffect.Heal(target);

            var player = target as Player;
            if (player != null)
            {
                // The Power message appears only when RecoverPower reports a change.
                var powerRecovered = player.RecoverPower();
                if (powerRecovered)
                {
                    sys.Message(TermDefinition.DungeonPage.SkillElixir);
                }
            }

            // Each listed status is removed on its own, with one message per status actually
            // removed; a target with Poison and Blindness gets two messages.
            foreach (var status in GetRemovalNegativeStatuses())
            {
                var wasRemoved = target.RemoveStatus(status);
                if (wasRemoved)
                {
                    sys.Msg.RecoverStatus(status);
                }
            }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
