/*
 * An enemy skill that forces a Player target down a level. The sender's skill animation plays
 * first, then the lowering effect runs alongside the sender's return to walking, and only after
 * both finish is the level reduced. The experience the player loses is added to the sender's exp
 * bonus.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillLevelDown : SkillBase
    {
        public SkillLevelDown(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(SoundEffects.EnemyDemonLevelDown);
            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(12);

            var effect = SSEffect.Lower(target);

            // Both coroutines run together and are awaited together; RestoreWalk switches the
            // sender back to walking once its animation is done.
            yield return sys.Parallel(effect, RestoreWalk(sender));

            var player = target as Player;
            // Non-players and level-1 players are unaffected and get the not-working message
            // instead.
            if (player != null && player.LevelValue > 1)
            {
                var reducedExp = player.ForceLevelDown(sys.MasterGetter.PlayerExpTable, sys.Random);
                sender.IncreaseExpBonus(reducedExp);
                sys.Message(string.Format(
                    TermDefinition.DungeonPage.SkillLevelDownFormat,
                    player.Name, player.LevelValue));
                sys.Play(SoundEffects.EffectSleep);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                yield return LogNotWorking(sys);
            }
        }

        IEnumerator RestoreWalk(CharacterBase target)
        {
            yield return target.WaitAnimation(-1);
            target.PlayWalk();
        }
    }
}
