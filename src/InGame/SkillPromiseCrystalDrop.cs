/*
 * A status skill that gives PromiseCrystalDrop through SkillStatusBase's Run, with the rising
 * animation and its sounds. Use, Hit and Apply each first check whether the character that would
 * receive the status is a Player. If it is, they log the not-working message and stop, so a Player
 * never receives it.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillPromiseCrystalDrop : SkillStatusBase
    {
        public SkillPromiseCrystalDrop(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType
        {
            get { return StatusType.PromiseCrystalDrop; }
        }

        protected override IPlayList AppliedSe
        {
            get { return SoundEffects.EffectGoodness2; }
        }

        protected override IEnumerator ApplyingEffect(CharacterBase target)
        {
            return SSEffect.Rise(target);
        }

        protected override IPlayList ApplyingEffectSe
        {
            get { return SoundEffects.EffectStatusRise; }
        }

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            // Use puts the status on the sender, so the Player check is made on the sender here,
            // while Hit and Apply check the target.
            if(sender is Player)
            {
                // プレイヤーの場合、念のため無効にしておく
                yield return LogNotWorking(sys);
                // The yield break stops the coroutine, so Run is never reached after the
                // not-working message.
                yield break;
            }

            yield return Run(sender, sys);
        }

        protected override IEnumerator Status_Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            // 術者自身は対象にできない
            if(target is Player)
            {
                yield return LogNotWorking(sys);
                yield break;
            }

            yield return Run(target, sys);
        }

        protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            // 術者自身は対象にできない
            if(target is Player)
            {
                yield return LogNotWorking(sys);
                yield break;
            }

            yield return Run(target, sys);
        }
    }
}
