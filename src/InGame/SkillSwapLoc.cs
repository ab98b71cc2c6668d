/*
 * Position swap skill. A guard roll can block it with a resist popup, and a sender that is not the
 * player does nothing. Four-square targets go to SwapQuad. Otherwise the player trades squares
 * with the target under a warp effect, then visibility and room entry are refreshed.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 位置交換
    /// </summary>
    public partial class SkillSwapLoc : SkillBase
    {
        public SkillSwapLoc(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Same two-ring layout as the HP swap effect, using the replacement effect: the front ring
        /// sits at the character's own depth and the back ring at the depth of Loc(-1, 0) from it.
        /// </summary>
        private class WarpEffect : System.IDisposable
        {
            private SSEffectObject _front;
            private SSEffectObject _back;

            private const int AnimationNoRingBack = 0;
            private const int AnimationNoRingFront = 1;

            public WarpEffect(CharacterBase character)
            {
                _front = SSEffect.GetReplacement(character.ActualPosition);
                _back = SSEffect.GetReplacement(character.ActualPosition);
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

            public void SetPosition(CharacterBase character)
            {
                _front.SetPositionXY(character.ActualPosition);
                _back.SetPositionXY(character.ActualPosition);

                _front.SetPositionZ(character.Loc.ToPosition().z);
                _back.SetPositionZ((character.Loc + new Loc(-1, 0)).ToPosition().z);
            }

            public IEnumerator WaitAnimation(int frameCount = -1)
            {
                return _front.WaitAnimation(frameCount);
            }
        }

        /// <summary>
        /// Returns the smallest row gap and the smallest column gap from the player to any square
        /// of the quad, each found independently. For quad squares with rows 2 and 3 and columns 7
        /// and 8, a player at row 5, column 5 gives (2, 2).
        /// </summary>
        private Tuple<int, int> DistanceQuad(CharacterBase player, CharacterBase quadEnemy)
        {
            var playerLoc = player.Loc;

            var minRow = int.MaxValue;
            var minCol = int.MaxValue;

            foreach (var quadLoc in quadEnemy.Loc.Quad())
            {
                minRow = Math.Min(minRow, Math.Abs(playerLoc.Row - quadLoc.Row));
                minCol = Math.Min(minCol, Math.Abs(playerLoc.Col - quadLoc.Col));
            }

            return new Tuple<int, int>(minRow, minCol);
        }

        private IEnumerator Swap(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender is Player && !target.IsQuad);

            using (var effect1 = new WarpEffect(sender))
            using (var effect2 = new WarpEffect(target))
            {
                effect1.Play();
                effect2.Play();
                sys.Play(ResourceModel.SoundEffects.EffectReplacement);
                // Squares are swapped 30 frames into the effect, and the rest of the animation
                // plays out afterwards.
                yield return effect1.WaitAnimation(30);

                // Both locations are read before either update, so each side gets the other's old
                // square.
                var senderLoc = sender.Loc;
                var targetLoc = target.Loc;

                // 位置交換
                sender.UpdateLoc(targetLoc);
                target.UpdateLoc(senderLoc);

                // senderLoc is the player's square before the swap, so this is the room being
                // left.
                var prevRoom = sys.FindRoom(senderLoc);
                var player = sender;
                sys.UpdateSpot(player.Loc);
                sys.UpdateEnemyVisible();
                var room = sys.FindRoom(player.Loc);
                // Room entry hooks fire only when the player lands in a room different from the
                // one it left; landing outside any room fires nothing.
                if (room != null && prevRoom != room)
                {
                    sys.OnRoomEntering(room, player.Loc);
                    sys.OnRoomEntered(room, player.Loc);
                }

                yield return effect1.WaitAnimation();
            }
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            Assert.IsTrue(sender != null && target != null);

            if (target.Guard(AbilityType.GuardSkillSwapLoc, sys.Random))
            {
                yield return EffectPopupResist(target, sys);
                yield break;
            }

            // Only a player sender can swap; any other sender does nothing after the guard check.
            if (!(sender is Player))
            {
                yield break;
            }

            if (target.IsQuad)
            {
                yield return SwapQuad(sender, target, sys);
                yield break;
            }

            yield return Swap(sender, target, sys);
        }
    }
}
