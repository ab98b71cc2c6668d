/*
 * Unity coroutine helpers that animate character, object and camera positions, sprite alpha and
 * custom values over time. Most of them loop while elapsed is at most the duration: they apply a
 * value at factor elapsed/duration, add Time.deltaTime and yield one frame, then set the end value
 * so the last state matches the target. The helpers build on each other: the Loc-based Move calls
 * Lerp, EaseFade drives Run, and DeadEnemy ends with the float Lerp. A few effects (the enemy
 * shake, the arrow, the screen quake) use fixed offsets or speeds tied to the map chip size or to
 * world units.
 */
using System.Collections;
using System.Threading;
using UnityEngine;
using BrateVo.DotRike;

namespace InGame
{
    public static class CAction
    {
        public static IEnumerator Run(float duration, System.Action<float> action)
        {
            var elapsed = 0.0f;

            // The first call sees elapsed 0. Once elapsed passes the duration the loop stops, and
            // there is no final call at exactly the duration.
            while (elapsed <= duration)
            {
                action(elapsed);
                elapsed += Time.deltaTime;
                yield return null;
            }
        }

        public static IEnumerator Move(GameObject target, Loc fm, Loc to)
        {
            var src = fm.ToPosition();
            var dst = to.ToPosition();

            // The duration is distance divided by speed in world units per second. For example, a
            // straight step of 1125 units at 1125 takes 1 second. Diagonal steps use the faster
            // 1350.
            var speed = fm.IsDiagonal(to) ? 1350.0f : 1125.0f;
            var duration = Vector3.Distance(src, dst) / speed;
            yield return Lerp(duration, src, dst, pos => target.transform.position = pos);
            target.transform.position = dst;
        }

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="obj"> 対象オブジェクト </param>
        /// <param name="duration"> 移動にかかる時間 </param>
        /// <param name="src"> 移動元 </param>
        /// <param name="dst"> 移動先 </param>
        public static IEnumerator Move(GameObject obj, float duration, Vector3 src, Vector3 dst)
        {
            yield return Lerp(duration, src, dst, p => obj.transform.position = p);
        }

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="character"> 対象キャラ </param>
        /// <param name="duration"> 移動にかかる時間 </param>
        /// <param name="dst"> 移動先 </param>
        public static IEnumerator Move(CharacterBase character, float duration, Vector3 dst)
        {
            var src = character.Position;
            
            // The destination's z is passed to Utils.Lerp on every frame, and the final assignment
            // snaps to dst.
            var z = dst.z;
            var elapsed = 0.0f;

            while (elapsed <= duration)
            {
                var t = elapsed / duration;
                character.Position = Utils.Lerp(src, dst, t, z);
                elapsed += Time.deltaTime;
                yield return null;
            }

            character.Position = dst;
        }

        public static IEnumerator MoveCharacterWithSyncCamera(CharacterBase target, Loc fm, Loc to, CancellationToken ct = default(CancellationToken))
        {
            var player = target as Player;
            target.PlayWalk(fm.Toward(to), false);

            var src = fm.ToPosition();
            var dst = to.ToPosition();

            var z = target.PositionZ;
            var elapsed = 0.0f;
            // The larger axis distance is used at 290 units per second, so a diagonal step takes
            // as long as a straight one. For example, dx 145 and dy 145 give 0.5 seconds.
            var duration = Mathf.Max(Mathf.Abs(dst.x - src.x), Mathf.Abs(dst.y - src.y)) / 290.0f;
            // elapsed is increased before it is used, so the first frame already moves and t can
            // exceed 1 on the last frame. Cancellation ends the loop early.
            while (elapsed < duration && !ct.IsCancellationRequested)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;
                target.Position = Utils.Lerp(src, dst, t, z);

                // カメラの位置を合わせる
                if (player != null)
                {
                    player.SyncCameraPosition();
                }

                yield return null;
            }

            // This runs after the loop whether or not it was cancelled, so the logical location
            // always ends at to and z is restored to its starting value.
            target.UpdateLoc(to);
            target.SetPositionZ(z);
        }

        public static IEnumerator MoveWithEase(CharacterBase player, float duration, Vector3 pos, EaseType easeType)
        {
            var src = player.Position;
            // z is fixed to the target's. x and y are eased separately from the starting position.
            var v = new Vector3(0, 0, pos.z);

            var elapsed = 0.0f;

            while (elapsed <= duration)
            {
                var t = elapsed / duration;
                v.x = UTween.Ease(easeType, src.x, pos.x, t);
                v.y = UTween.Ease(easeType, src.y, pos.y, t);
                player.Position = v;
                elapsed += Time.deltaTime;
                yield return null;
            }

            player.Position = pos;
        }

        public static IEnumerator EaseFade(GameObject obj, EaseType easeType, float fm, float to, float duration)
        {
            var renderer = obj.GetComponent<SpriteRenderer>();
            // Color is a struct, so each change is written back to renderer.color before it takes
            // effect.
            var cc = renderer.color;
            cc.a = fm;
            renderer.color = cc;
            yield return Run(duration, elapsed =>
            {
                var a = elapsed / duration;
                cc.a = UTween.Ease(easeType, fm, to, a);
                renderer.color = cc;
            });

            cc.a = to;
            renderer.color = cc;
        }

        /// <summary>
        /// Ease移動
        /// </summary>
        /// <param name="easeType"> Easeの種類 </param>
        /// <param name="duration"> 移動にかかる時間 </param>
        /// <param name="src"> 移動元 </param>
        /// <param name="dst"> 移動先 </param>
        public static IEnumerator Ease(EaseType easeType, float duration, Vector3 src, Vector3 dst, System.Action<Vector3> action)
        {
            // v starts at zero, so z stays 0 during the loop, and only the final call passes dst
            // with its own z.
            var v = Vector3.zero;
            var elapsed = 0.0f;

            while (elapsed <= duration)
            {
                var t = elapsed / duration;
                v.x = UTween.Ease(easeType, src.x, dst.x, t);
                v.y = UTween.Ease(easeType, src.y, dst.y, t);
                action(v);
                elapsed += Time.deltaTime;
                yield return null;
            }

            action(dst);
        }

        /// <summary>
        /// Ease移動
        /// </summary>
        /// <param name="easeType"> Easeの種類 </param>
        /// <param name="duration"> 移動にかかる時間 </param>
        /// <param name="src"> 移動元 </param>
        /// <param name="dst"> 移動先 </param>
        public static IEnumerator Ease(EaseType easeType, float duration, float src, float dst, System.Action<float> action)
        {
            var elapsed = 0.0f;

            while (elapsed <= duration)
            {
                var t = elapsed / duration;
				var x = UTween.Ease(easeType, src, dst, t);
                action(x);
                elapsed += Time.deltaTime;
                yield return null;
            }

            action(dst);
        }

        /// <summary>
        /// Lerp移動
        /// </summary>
        /// <param name="duration"> 移動にかかる時間 </param>
        /// <param name="src"> 移動元 </param>
        /// <param name="dst"> 移動先 </param>
        public static IEnumerator Lerp(float duration, Vector3 src, Vector3 dst, System.Action<Vector3> action)
        {
            // The previous result's z is fed back to Utils.Lerp, starting from 0.
            var v = Vector3.zero;
            var elapsed = 0.0f;

            while (elapsed <= duration)
            {
                v = Utils.Lerp(src, dst, elapsed / duration, v.z);
                action(v);
                elapsed += Time.deltaTime;
                yield return null;
            }

            action(dst);
        }

        public static IEnumerator Lerp(float duration, float fm, float to, System.Action<float> action, CancellationToken ct = default(CancellationToken))
        {
            var elapsed = 0.0f;

            while (elapsed <= duration)
            {
                action(Mathf.Lerp(fm, to, elapsed / duration));
                elapsed += Time.deltaTime;
                yield return null;
            }
            action(to);
        }

        public static IEnumerator DeadEnemy(Enemy targetEnemy)
        {
            // 震えて消える
            var dis = Config.ActualMapChipSize / 18.0f;
            var pos = targetEnemy.Loc.ToPosition();
            var org = pos.x;

            // The offsets make a shake that shrinks, in steps of the map chip size divided by 18,
            // and ends at the original x. The 11 steps, each held at least 0.015 seconds, take
            // about 0.165 seconds.
            var offsets = new float[]
            {
                dis, dis * 2, 0, -dis * 2, 0, dis / 2, 0, -dis / 2, 0, dis / 4, 0
            };

            for (int i = 0; i < offsets.Length; i++)
            {
                pos.x = org + offsets[i];
                targetEnemy.Position = pos;
                yield return new WaitForSeconds(0.015f);
            }

            yield return new WaitForSeconds(0.2f);

            // After a 0.2-second pause, alpha goes from 1 to 0 over 0.24 seconds.
            yield return Lerp(0.24f, 1, 0, a => targetEnemy.SetAlpha(a));
        }

        /// <summary>
        /// 矢が飛ぶ
        /// </summary>
        /// <param name="src"> 移動元 </param>
        /// <param name="dst"> 移動先 </param>
        public static IEnumerator ShootArrow(Vector3 src, Vector3 dst, Dir arrowDir, int arrowImageId = 1)
        {
            // 飛ぶアローを作る
            var arrow = UnityUtils.Create(BundlePath.GetArrow(arrowImageId), null);
            // A new arrow object is created for each shot, set to half scale and rotated to face
            // the shot direction.
            arrow.transform.position = src;
            arrow.ScaleBy(0.5f);
            arrow.transform.Rotate(UnityUtils.GetArrowImageRotationAngle(arrowDir));

            var speed = 1100.0f;
            // At 1100 units per second, a 550-unit flight takes 0.5 seconds.
            var duration = Vector3.Distance(src, dst) / speed;
            var pos = src;
            var elapsed = 0.0f;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                var t = elapsed / duration;
                pos = Utils.Lerp(src, dst, t, pos.z);
                arrow.transform.position = pos;
                yield return null;
            }

            // The arrow is destroyed once the flight loop ends.
            Object.Destroy(arrow);
            yield break;
        }

        public static IEnumerator QuakeScreen(float duration)
        {
            float dis = Config.ActualMapChipSize / 25;

            // Diagonal offsets alternate with the rest position. Each row is held for a
            // 0.016-second wait.
            var swings = new float[,]
            {
                { -dis, dis },
                { 0, 0 },
                { dis, -dis },
                { 0, 0 },
                { dis, dis },
                { 0, 0 },
                { -dis, -dis }
            };

            var elapsed = 0.0f;
            var transform = Camera.main.transform;
            var src = transform.position;
            // elapsed grows by Time.deltaTime once per offset step, not by the wait length. The
            // check inside the loop lets the sequence stop partway through.
            while (elapsed < duration)
            {
                for (int i = 0; i < swings.GetLength(0); i++)
                {
                    if (elapsed >= duration)
                    {
                        break;
                    }

                    transform.position = new Vector3(src.x + swings[i, 0], src.y + swings[i, 1], src.z);
                    yield return new WaitForSeconds(0.016f);
                    elapsed += Time.deltaTime;
                }
            }

            // The camera returns to where it started when the quake began.
            transform.position = src;
            yield break;
        }

        public static IEnumerator Warp(CharacterBase target)
        {
            // 目標の高さ0.5秒で到達
            var elapsed = 0.0f;
            var srcPosition = target.Position;
            while (elapsed <= 0.5f)
            {
                // The target rises one view height over 0.5 seconds with InCubic easing, so it
                // starts slowly and speeds up. z is forced to 0, and no position is set after the
                // loop.
                var y = UTween.Ease(EaseType.InCubic, srcPosition.y, srcPosition.y + Config.ViewHeight, elapsed / 0.5f);
                target.Position = new Vector3(srcPosition.x, y, 0);
                elapsed += Time.deltaTime;
                yield return null;
            }
        }
    }
}
