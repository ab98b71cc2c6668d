/*
 * Shared wand sequence: the player swings at attack depth, a charge is spent, and a magic shot
 * flies from the wand tip toward the target or destination tile while the walk pose returns in
 * parallel, after which the wand's Hit runs on the target or the tile. The shot leaves trailing
 * sparkles that keep moving in the same direction and vanish once they pass the hit point. A wand
 * with Value 0 only swings. The onWaveAnimationFinished callback runs after the swing animation
 * has ended and the player is back at the position saved at the start.
 */
using System;
using System.Collections;
using UnityEngine;
using Library_SpriteStudio.Utility;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public abstract class ActPlayerUseWandBase : ActPlayerUseItemBase
    {
        FindFrontResult _findResult;

        protected ActPlayerUseWandBase(Player player, DungeonItem wandItem, FindFrontResult findResult) : base(player)
        {
            Assert.IsTrue(wandItem.IsWand);
            _findResult = findResult;
            WandItem = wandItem;
        }

        protected DungeonItem WandItem { get; private set; }

        private IEnumerator Anim_Swing(Vector3 actorDest)
        {
            // The player is moved to the attack-depth position for the swing; Anim_RestoreWalk
            // moves it back.
            Player.Position = actorDest;
            Player.PlayWand(Player.Dir);
            yield return Player.WaitAnimation(5);
        }

        private IEnumerator Anim_RestoreWalk(Vector3 actorSource, System.Action onWaveAnimationFinished)
        {
            // Waits until Player.IsAnimationRunning reports false, so the callback fires only
            // after the wand animation has ended.
            while (Player.IsAnimationRunning())
            {
                yield return null;
            }
            Player.Position = actorSource;
            Player.PlayWalk();
            onWaveAnimationFinished();
        }

        private IEnumerator TrajectorySubEffect(GameObject gameObject, Vector3 src, Vector3 dst, float duration, Loc delta, Vector3 magicDst)
        {
            var drow = (float)delta.Row;
            var dcol = (float)delta.Col;

            var elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;

                var x = Mathf.Lerp(src.x, dst.x, t);
                var y = Mathf.Lerp(src.y, dst.y, t);
                var z = 0.01f;

                gameObject.transform.position = new Vector3(x, y, z);

                // A sparkle is destroyed early once it passes magicDst on its travel axis:
                // diagonal and vertical moves test y, where Row above zero stops at y at or below
                // magicDst.y; horizontal moves test x.
                if (drow != 0.0f && dcol != 0.0f)
                {
                    var hit = false;
                    if (drow > 0.0f && y <= magicDst.y) hit = true;
                    if (drow < 0.0f && y >= magicDst.y) hit = true;
                    if (hit)
                    {
                        break;
                    }
                }
                else if (drow != 0.0f)
                {
                    var hit = false;
                    if (drow > 0.0f && y <= magicDst.y) hit = true;
                    if (drow < 0.0f && y >= magicDst.y) hit = true;
                    if (hit)
                    {
                        break;
                    }
                }
                else if (dcol != 0.0f)
                {
                    var hit = false;
                    if (dcol > 0.0f && x >= magicDst.x) hit = true;
                    if (dcol < 0.0f && x <= magicDst.x) hit = true;
                    if (hit)
                    {
                        break;
                    }
                }
                yield return null;
            }

            // Reached whether the loop ends by time or by passing the hit point.
            GameObject.Destroy(gameObject);
        }

        private IEnumerator TrajectoryEffect(Loc fm, Loc to, Vector3 src, Vector3 dst, MainSystem sys)
        {
            // The same prefab serves the main shot and every sparkle.
            var res = AssetBundleAssetLoader.Load<GameObject>("SpriteStudio/effect_specials/Prefab/effect_shootingmagic");
            Assert.IsNotNull(res);

            var gameObject = GameObject.Instantiate(res);
            gameObject.transform.SetParent(Global.SpriteStudioView);
            gameObject.transform.localScale = Utils.GetSpriteStudioScale();

            var root = Parts.RootGetChild(gameObject);

            var kirakira_2 = root.IndexGetAnimation("kirakira_2");

            // Shot duration scales with distance: one map chip of distance is 40 dots, which at
            // 2.8 dots per 0.0167 s frame takes about 0.239 s.
            var distance = (float)Math.Sqrt(Utils.Sq(src.x - dst.x) + Utils.Sq(src.y - dst.y));
            var dots = 40 * distance / Config.ActualMapChipSize;
            const float fps = 0.0167f;
            const float SPRITE_SPEED = 2.8f; // dots/frame
            var duration = fps * dots / SPRITE_SPEED;

            var delta = fm.Toward(to).Delta();
            const float SUB_SPEED_RATE = 3; // sub sprite speed/magic move speed
            // Sparkles move at a third of the shot's speed, distance over duration, and each one
            // travels for SUB_DURATION, 30 frames.
            var subSpeed = distance / duration / SUB_SPEED_RATE;
            const float SUB_DURATION = 30 * fps;
            const float INTERVAL_DURATION = 6 * fps;

            var accInterval = 0f;
            var elapsed = 0f;
            var pos = new Vector3(src.x, src.y, 0.0f);
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                accInterval += Time.deltaTime;

                // Every INTERVAL_DURATION, six frames, a sparkle spawns at the shot's current
                // position; subtracting the interval keeps leftover time so spawns stay evenly
                // spaced.
                if (accInterval >= INTERVAL_DURATION)
                {
                    accInterval -= INTERVAL_DURATION;

                    var gameObject2 = GameObject.Instantiate(res);
                    gameObject2.transform.SetParent(Global.SpriteStudioView);
                    gameObject2.transform.localScale = Utils.GetSpriteStudioScale();
                    gameObject2.transform.position = gameObject.transform.position;

                    var root2 = Parts.RootGetChild(gameObject2);
                    root2.AnimationPlay(kirakira_2, 1, -1, 0, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);

                    var magicPos = gameObject.transform.position;
                    // The sparkle's end point carries on in the travel direction by subSpeed times
                    // SUB_DURATION, with y taking -Row as for the shot.
                    var magicNextPos = new Vector3(
                        magicPos.x + delta.Col * subSpeed * SUB_DURATION,
                        magicPos.y + -delta.Row * subSpeed * SUB_DURATION,
                        0f
                    );

                    // 軌道をずらす
                    var disp = Utils.Dot2Size(Utils.TemporaryRandom(11) - 5);
                    // The random displacement is applied across the travel direction: x for
                    // vertical travel, y for horizontal, and along 45 or 135 degrees for
                    // diagonals, perpendicular to a (Col, -Row) travel vector.
                    if (delta.Row != 0 && delta.Col != 0)
                    {
                        if (disp != 0)
                        {
                            var sign = delta.Row * delta.Col > 0 ? 45 : 135;
                            var rad = sign * Mathf.Deg2Rad;
                            var x = disp * Mathf.Cos(rad);
                            var y = disp * Mathf.Sin(rad);
                            magicPos = magicPos + new Vector3(x, y, 0.0f);
                            magicNextPos = magicNextPos + new Vector3(x, y, 0.0f);
                        }
                    }
                    else if (delta.Row != 0)
                    {
                        magicPos.x += disp;
                        magicNextPos.x += disp;
                    }
                    else if (delta.Col != 0)
                    {
                        magicPos.y += disp;
                        magicNextPos.y += disp;
                    }

                    // Sparkles run as separate coroutines and can outlive the main shot; they
                    // receive dst as their stop point.
                    sys.StartCoroutine(TrajectorySubEffect(gameObject2, magicPos, magicNextPos, SUB_DURATION, delta, dst));
                }

                var t = elapsed / duration;

                // The main shot moves in a straight line from src to dst and is destroyed when its
                // time is up.
                pos = Utils.Lerp(src, dst, t, pos.z);
                gameObject.transform.position = pos;
                yield return null;
            }

            GameObject.Destroy(gameObject);
        }

        private Vector3 GetWandEffectOffset(Dir dir)
        {
            var offset = Vector3.zero;

            // Per-direction offset added to both ends of the shot; a direction without a case
            // returns zero.
            switch (dir)
            {
                case Dir.Front:
                    offset.x = Utils.Dot2Size(-8);
                    offset.y = Utils.Dot2Size(-28);
                    break;

                case Dir.Right:
                    offset.x = Utils.Dot2Size(30);
                    offset.y = Utils.Dot2Size(-10);
                    break;

                case Dir.Left:
                    offset.x = Utils.Dot2Size(-32);
                    offset.y = Utils.Dot2Size(-6);
                    break;

                case Dir.FrontRight:
                    offset.x = Utils.Dot2Size(16);
                    offset.y = Utils.Dot2Size(-26);
                    break;

                case Dir.FrontLeft:
                    offset.x = Utils.Dot2Size(-27);
                    offset.y = Utils.Dot2Size(-19);
                    break;

                case Dir.RearRight:
                    offset.x = Utils.Dot2Size(7);
                    offset.y = Utils.Dot2Size(17);
                    break;

                case Dir.RearLeft:
                    offset.x = Utils.Dot2Size(24);
                    offset.y = Utils.Dot2Size(7);
                    break;

                case Dir.Rear:
                    offset.x = Utils.Dot2Size(-16);
                    offset.y = Utils.Dot2Size(13);
                    break;
            }

            return offset;
        }

        private Vector3 GetEffectHitPosition(CharacterBase target, Loc targetLoc)
        {
            // With no target, or a target whose IsQuad is set, the shot aims at the tile's stand
            // position rather than the character's actual position.
            if (target == null || target.IsQuad)
            {
                return targetLoc.ToPosition() + Config.GetCharacterStandPositionOffset();
            }

            return target.ActualPosition;
        }

        protected IEnumerator UseWandInternal(System.Action onWaveAnimationFinished, MainSystem sys)
        {
            var actorSource = Actor.Position;
            // Keeps the current x and y and swaps z for the attack depth from CharacterUtils.
            var actorDest = Utils.SubstituteZ(actorSource, CharacterUtils.GetAttackPositionZ(Actor));

            sys.Msg.UseItem(WandItem);
            sys.Play(SoundEffects.PlayerWaveWand);
            yield return Anim_Swing(actorDest);

            // With Value 0 the wand only swings: no second sound, no decrease and no Hit.
            if (WandItem.Value == 0)
            {
                yield return Anim_RestoreWalk(actorSource, onWaveAnimationFinished);
                yield break;
            }

            sys.Play(SoundEffects.PlayerWand);
            // The true name is taken before DecreaseValue and passed to RevealUnidentifiedItem, so
            // the reveal uses the name from before the charge was spent.
            var itemOldTrueName = WandItem.TrueName;

            WandItem.DecreaseValue(1);

            var target = _findResult.Target;
            var targetLoc = _findResult.DestinationLoc;
            var offset = GetWandEffectOffset(Player.Dir);

            var src = Player.ActualPosition;

            var srcWithOffset = src + offset;
            var dst = GetEffectHitPosition(target, targetLoc);
            var dstWithOffset = dst + offset;
            var delta = Player.Dir.Delta();
            var clampedDst = dstWithOffset;
            // The offset moves both ends so the shot runs parallel from the wand tip. For straight
            // moves the destination coordinate on the travel axis is reset to the unshifted hit
            // point. For diagonals both coordinates pull back along the travel vector by the
            // larger offset component; for example Col 1, Row 1 with offset (0.1, -0.2) gives
            // shift 0.2, lowering x by 0.2 and raising y by 0.2.
            if (delta.Row != 0 && delta.Col != 0)
            {
                var dcol = delta.Col;
                var drow = -delta.Row; // ここだけマイナス 

                // NOTE シフトさせた分だけ補正をかける
                var shift = Math.Max(Math.Abs(dstWithOffset.x - dst.x), Math.Abs(dstWithOffset.y - dst.y));

                clampedDst.x -= shift * dcol;
                clampedDst.y -= shift * drow;
            }
            else if (delta.Row != 0)
            {
                clampedDst.y = dst.y;
            }
            else if (delta.Col != 0)
            {
                clampedDst.x = dst.x;
            }
            clampedDst = Utils.ClampInScreen(srcWithOffset, clampedDst);
            yield return sys.Parallel(
                Anim_RestoreWalk(actorSource, onWaveAnimationFinished),
                TrajectoryEffect(Player.Loc, targetLoc, srcWithOffset, clampedDst, sys)
            );

            // With no target the wand's Hit gets the destination tile; with one, an optional hit
            // effect plays and an unidentified wand is revealed before Hit runs on the target.
            if (target == null)
            {
                yield return WandItem.Hit(Player, targetLoc, sys);
            }
            else
            {
                if (WandItem.ShouldDisplayWandHitEffect)
                {
                    sys.Play(SoundEffects.PlayerMagicalAttack);
                    yield return SSEffect.HitMagic(target.ActualPosition);
                }

                if (WandItem.IsUnidentified)
                {
                    RevealUnidentifiedItem(WandItem, ItemIdentificationState.Identified, itemOldTrueName, sys);
                }

                yield return WandItem.Hit(Player, target, sys);
            }
        }
    }
}
