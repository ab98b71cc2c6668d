/*
 * An enemy skill in which the sender replaces itself with a different enemy. After its skill
 * animation, a smoke effect plays in parallel with Transformation. Transformation picks a new
 * enemy id, removes the sender through OnDied with a System cause, and places the new enemy at the
 * sender's Loc facing the same way.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRaccoonTransformation : SkillBase
    {
        public SkillRaccoonTransformation(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        IEnumerator Transformation(Enemy raccoon, MainSystem sys)
        {
            yield return raccoon.WaitAnimation(16);

            // A filter passed to the picker, where returning true excludes that master from the
            // pick.
            Predicate<EnemyMaster> isExclude = e =>
            {
                // 自分自身を除く
                if (e.Id == raccoon.Id)
                    return true;
                // 似通った似姿はいらない
                if (e.ImageId == 42 || e.ImageId == 43)
                    return true;
                return false;
            };
            var toEnemyId = sys.PickUpEnemyTransformationId(isExclude);
            // When no candidate remains, the raccoon stays as it is and no sound plays. Otherwise
            // the old enemy is removed before the new one is placed on its tile.
            if (toEnemyId.HasValue)
            {
                raccoon.OnDied(DieCauseType.System, sys);
                sys.PlaceEnemy(toEnemyId.Value, raccoon.Loc, raccoon.Dir, false);
                sys.Play(SoundEffects.EffectTransformation);
            }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(6);

            yield return sys.Parallel(
                SSEffect.Smoke(sender.ActualPosition),
                Transformation(sender, sys));
        }
    }
}
