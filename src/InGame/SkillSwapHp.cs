/*
 * On hit, swaps the hit points of sender and target, unless a guard roll blocks it with a resist
 * popup. Otherwise both characters play a two-ring exchange effect and a message is shown. Each
 * side then receives the other's old HP, and a 0.6 second pause follows.
 */
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// HP交換
    /// </summary>
    public class SkillSwapHp : SkillBase
    {
        public SkillSwapHp(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender != null && target != null);

            if (target.Guard(AbilityType.GuardSkillSwapHp, sys.Random))
            {
                yield return EffectPopupResist(target, sys);
                yield break;
            }

            // The using blocks dispose both effects once the sender's front ring finishes, before
            // any HP changes.
            using (var effect1 = new SwapEffect(sender))
            using (var effect2 = new SwapEffect(target))
            {
                effect1.Play();
                effect2.Play();
                sys.Play(ResourceModel.SoundEffects.EffectExchange);
                yield return effect1.WaitAnimation();
            }

            sys.Msg.SwapHp(sender, target);

            // Both values are read before either SwapHp call, so the second call still gets the
            // original HP.
            var senderHp = sender.Hp;
            var targetHp = target.Hp;
            sender.SwapHp(targetHp);
            target.SwapHp(senderHp);

            yield return new WaitForSeconds(0.6f);
        }

        /// <summary>
        /// Pair of exchange effects around one character. The front ring sits at the depth of the
        /// character's own square and the back ring at the depth of the square offset by Loc(-1,
        /// 0), so the character is drawn between them.
        /// </summary>
        private class SwapEffect : System.IDisposable
        {
            private SSEffectObject _front;
            private SSEffectObject _back;

            /// <summary>
            /// Animation numbers that Play passes to each ring.
            /// </summary>
            private const int AnimationNoRingBack = 0;
            private const int AnimationNoRingFront = 1;

            public SwapEffect(CharacterBase character)
            {
                _front = SSEffect.GetExchange(character.ActualPosition);
                _back = SSEffect.GetExchange(character.ActualPosition);

                SetPosition(character);
            }

            public void Dispose()
            {
                _front.Dispose();
                _back.Dispose();
            }

            public void Play()
            {
                _front.Play(AnimationNoRingFront);
                _back.Play(AnimationNoRingBack);
            }

            private void SetPosition(CharacterBase character)
            {
                _front.SetPositionXY(character.ActualPosition);
                _back.SetPositionXY(character.ActualPosition);

                _front.SetPositionZ(character.Loc.ToPosition().z);
                _back.SetPositionZ((character.Loc + new Loc(-1, 0)).ToPosition().z);
            }

            /// <summary>
            /// Only the front ring is waited on.
            /// </summary>
            public IEnumerator WaitAnimation(int frameCount = -1)
            {
                return _front.WaitAnimation(frameCount);
            }
        }
    }
}
