/*
 * Coroutines for dungeon cutscenes: camera pans, a sweeping camera tour before a boss encounter,
 * and a witch appearance in which the player first walks to a spot near the stairs along a
 * breadth-first shortest path. Every public method returns an IEnumerator to be driven as a
 * coroutine. They chain by yielding each other, so each step starts only after the previous one
 * has finished. The camera helpers move Camera.main in x and y and keep its z. The overloads that
 * take a character aim at its actual position raised by the shared camera Y offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using GeneratedCommon;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public static class DungeonEvent
    {
        /// <summary>
        /// Drama id EncounterBoss plays for a devil boss when isDevilTransformation is false.
        /// </summary>
        public const int DevilDramaId = 1019;

        /// <summary>
        /// Drama id EncounterBoss plays for a devil boss when isDevilTransformation is true.
        /// </summary>
        public const int TransformableDevilDramaId = 2019;

        // =====================================================================
        // カメラ
        // =====================================================================
        public static IEnumerator FocusCamera(CharacterBase target, float time)
        {
            // Adds the same Y offset as MoveCamera(CharacterBase, ...) and StartWitchEvent, so all
            // character-based framing matches.
            Vector3 cameraOffset = new Vector3(0.0f, Utils.GetCameraOffsetY());
            yield return FocusCamera(target.ActualPosition + cameraOffset, time);
        }

        public static IEnumerator FocusCamera(Vector3 target, float time)
        {
            Vector3 src = Camera.main.transform.position;
            // Only x and y are animated and the camera's own z is kept. OutQuad easing starts fast
            // and slows toward dst.
            Vector3 dst = new Vector3(target.x, target.y, src.z);

            // カメラを対象に向けて移動する
            yield return CAction.Ease(EaseType.OutQuad, duration: time, src: src, dst: dst, action: pos =>
            {
                Camera.main.transform.position = pos;
            });
        }

        // SlowかNoneを推奨
        private static IEnumerator MoveCamera(Vector3 target, float time)
        {
            // Linear counterpart of FocusCamera. CAction.Lerp moves at a constant speed, which
            // suits the boss tour, where each duration is proportional to distance.
            Vector3 src = Camera.main.transform.position;
            Vector3 dst = new Vector3(target.x, target.y, src.z);

            // カメラを対象に向けて移動する
            yield return CAction.Lerp(duration: time, src: src, dst: dst, action: pos =>
            {
                Camera.main.transform.position = pos;
            });
        }

        public static IEnumerator MoveCamera(CharacterBase target, float duration)
        {
            Vector3 cameraOffset = new Vector3(0.0f, Utils.GetCameraOffsetY());
            yield return MoveCamera(target.ActualPosition + cameraOffset, duration);
        }

        // =====================================================================
        // 悪魔襲撃
        // =====================================================================
        // - 悪魔と悪魔化した敵の襲撃演出
        public static IEnumerator EncounterBoss(Enemy bossEnemy, bool isDevilTransformation, Func<int, IEnumerator> playEncounterBossDrama, MainSystem sys)
        {
            // Precondition: only a boss enemy may be passed in.
            Assert.IsTrue(bossEnemy.IsBoss);

            // フィールド
            Player player = sys.Player;
            Floor floor = sys.Floor;

            // カメラの向きを変更
            Vector3 originalCameraPosition = Camera.main.transform.position;

            // 移動地点を取得
            // (1)おおよそ上から時計回りで
            Func<Loc, Loc, float> calcDuration = (Loc fm, Loc to) =>
            {
                // 移動距離から所要時間を決める
                Vector3 fmPos = fm.ToPosition();
                Vector3 toPos = to.ToPosition();
                float distance = Vector2.Distance(new Vector2(fmPos.x, fmPos.y), new Vector2(toPos.x, toPos.y));
                // Duration grows linearly with the straight-line distance between cell positions,
                // at 500 units per second. For example, two points 1000 units apart take 2.0 s, so
                // the tour pans at a steady speed.
                return distance / 500.0f; // 経験的に
            };
            int rows = floor.Rows;
            int cols = floor.Cols;
            // Tour waypoints as (row, col), each inset from the floor edges: column 6 and column
            // cols-7, row 14 and row rows-16. Math.Max keeps the lower row at least 14, so on a
            // floor with fewer than 30 rows the lower waypoints land on row 14. For example, with
            // 24 rows, max(14, 8) = 14.
            Loc[] points = new Loc[]
            {
                new Loc(14, 6),
                new Loc(14, cols - 6 - 1),
                new Loc(Math.Max(14, rows - 16), cols - 6 - 1),
                new Loc(Math.Max(14, rows - 16), 6),
                new Loc(14, 6),
            };

            // (1)視点を移動
            yield return new WaitForSeconds(0.7f);
            // The first pan's duration is measured from the player's cell, not from where the
            // camera currently is.
            yield return MoveCamera(points[0].ToPosition(), calcDuration(player.Loc, points[0]));
            yield return new WaitForSeconds(0.4f);
            // prev holds the last point actually visited, so after a skipped duplicate the next
            // duration is still measured from where the camera stopped.
            Loc prev = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                // Skips consecutive equal points, so no zero-length pan or extra pause happens. On
                // a 24-row floor, points 1 and 2 coincide, and so do points 3 and 4.
                if (points[i - 1] == points[i])
                {
                    continue;
                }

                float duration = calcDuration(prev, points[i]);
                yield return MoveCamera(points[i].ToPosition(), duration);
                yield return new WaitForSeconds(0.3f);
                prev = points[i];
            }

            // (4)悪魔エネミーの表示
            //    ・悪魔の場合…悪魔ボス
            //    ・悪魔化した敵の場合…悪魔化した敵
            //    ・本当のボス…敵ボス
            // RushDungeonでは襲撃ドラマを表示しない
            if (!sys.IsBossRushDungeon)
            {
                // The drama starts only after this pan onto the boss completes.
                yield return FocusCamera(bossEnemy, time: 1.1f);
                Func<int> getDramaId = () =>
                {
                    if (bossEnemy.IsDevil)
                    {
                        // A devil uses one of the two shared drama ids. Any other boss uses its
                        // own enemy Id as the drama id, so a non-devil boss with Id 57 plays drama
                        // 57.
                        return isDevilTransformation ? TransformableDevilDramaId : DevilDramaId;
                    }
                    else
                    {
                        return bossEnemy.Id;
                    }
                };
                // The caller's delegate decides how the drama is shown; this method only waits for
                // the coroutine it returns.
                yield return playEncounterBossDrama(getDramaId());
            }

            // 視点戻して終わり
            yield return new WaitForSeconds(0.3f);
            // Returns to the camera position captured before the tour, not to the player.
            yield return FocusCamera(originalCameraPosition, time: 0.8f);
            yield return new WaitForSeconds(0.1f);
            // The UI comes back only after the camera has settled.
            sys.ShowUi();
        }

        #region 移動補助関数

        /// <summary>
        /// Breadth-first queue entry that pairs a cell with its distance from the search origin.
        /// The origin counts as 1, so 0 in the step grid can mean unvisited.
        /// </summary>
        private struct PathNode
        {
            /// <summary>
            /// Calling this() first initializes every field, which lets the constructor assign the
            /// auto-properties.
            /// </summary>
            public PathNode(int step, Loc loc) : this()
            {
                this.Step = step;
                this.Loc = loc;
            }

            public int Step { get; private set; }

            public Loc Loc { get; private set; }
        }

        // 始点から終点への最短経路を幅優先で探索した結果を使い、
        // 終点から始点に向けての最短経路を取得する
        // 終点は含めない
        private static Loc[] CalcShortestPath(Loc src, Loc dst, Floor floor)
        {
            // Bounds test shared by the search and the path trace.
            Func<Loc, bool> isOut = loc => !(0 <= loc.Row && loc.Row < floor.Rows && 0 <= loc.Col && loc.Col < floor.Cols);

            // Step grid: 0 means not reached. Any other value is the distance in cells from dst,
            // with dst itself at 1.
            int[,] steps = new int[floor.Rows, floor.Cols];

            Queue<PathNode> que = new Queue<PathNode>();
            // Searching outward from dst lets the trace below start at src and follow decreasing
            // step values.
            que.Enqueue(new PathNode(step: 1, loc: dst)); // 終点からスタート
            while (que.Count > 0)
            {
                PathNode node = que.Dequeue();

                Loc loc = node.Loc;

                // 到達済み
                if (steps[loc.Row, loc.Col] > 0)
                {
                    continue;
                }

                // Cells are marked when dequeued, not when enqueued, so a cell can sit in the
                // queue more than once. The later copies are dropped by the check above.
                steps[loc.Row, loc.Col] = node.Step; // 到達できたので歩数を刻み付ける

                // 始点に到達
                if (loc == src)
                {
                    // Stopping as soon as src is labeled is enough. By then every cell closer to
                    // dst has already been labeled, which is all the trace needs.
                    break;
                }

                // 四近傍を見る
                foreach (Loc neighbor in loc.Neighbors())
                {
                    // 不正な座標
                    if (isOut(neighbor))
                    {
                        continue;
                    }

                    // 侵入済み
                    if (steps[neighbor.Row, neighbor.Col] > 0)
                    {
                        continue;
                    }

                    // 目的地へ移動可
                    if (floor.CanAdvance(loc, loc.Toward(neighbor), isTurn: false))
                    {
                        // Moves are checked from the labeled cell toward its neighbor with isTurn
                        // false, that is, in the direction pointing away from dst.
                        que.Enqueue(new PathNode(step: node.Step + 1, loc: neighbor));
                    }
                }
            }

            // If src was never reached, its value is 0, the loop below is skipped and the result
            // is just [src]. The same happens when src equals dst, where the value is 1.
            int steps_n = steps[src.Row, src.Col];
            List<Loc> rpath = new List<Loc>()
            {
                src,
            };
            // Each pass appends a neighbor one step closer to dst. Trace: src at step 4 gives src,
            // a step-3 cell, a step-2 cell, then dst itself at step 1. So the returned array runs
            // from src to dst inclusive.
            while (steps_n > 1)
            {
                Loc last = rpath.Last();
                // Takes the first candidate from Forwards8 (given the direction toward dst) that
                // is passable and exactly one step closer. Ties between equally short paths are
                // settled by that enumeration order.
                foreach (Loc forward in last.Forwards8(last.Toward(dst)))
                {
                    if (isOut(forward))
                    {
                        continue;
                    }

                    if (floor.CanAdvance(last, last.Toward(forward), isTurn: false) && steps[forward.Row, forward.Col] == steps_n - 1)
                    {
                        rpath.Add(forward);
                        steps_n--;
                        break;
                    }
                }
            }

            return rpath.ToArray();
        }

        #endregion

        // =====================================================================
        // 魔女登場イベント
        // =====================================================================
        public static IEnumerator StartWitchEvent(bool isDevil, MainSystem sys)
        {
            // 1. フィールド
            Player player = sys.Player;
            // The walk target is three rows from the stairs in the +Row direction.
            Loc playerDestinationLoc = sys.Floor.StairsLoc + new Loc(3, 0);

            // 2. UI非表示
            sys.HideUi();

            // 5. プレイヤー移動準備
            Loc[] path = CalcShortestPath(player.Loc, playerDestinationLoc, sys.Floor);
            // CalcShortestPath always puts src first, so walking starts at index 1. If no path
            // exists, the array holds only src and the player does not move.
            Assert.IsTrue(player.Loc == path[0]);

            for (int i = 1; i < path.Length; i++)
            {
                // Each move is yielded, so the next step starts only after the previous move and
                // its camera follow finish.
                Loc nextLoc = path[i];

                // 4. プレイヤー移動
                yield return CAction.MoveCharacterWithSyncCamera(player, player.Loc, nextLoc, default(CancellationToken));
            }

            player.PlayWalk(Dir.Center, dontRestoreEquipment: false);

            // 3. カメラのフォーカス設定
            Vector3 originalCameraPosition = Camera.main.transform.position;
            // The camera target is one row in the -Row direction from the player, between the
            // player and the witch spawned two rows away, plus the standard Y offset. The position
            // restored at the end is the camera position after the walk.
            Vector3 cameraTargetPosition = (player.Loc + new Loc(-1, 0)).ToPosition() + new Vector3(0.0f, Utils.GetCameraOffsetY());

            yield return new WaitForSeconds(0.5f);
            yield return FocusCamera(cameraTargetPosition, 1.0f);

            // 6. 魔女生成
            SSCharacter witch = SSCharacter.Create(CharacterType.Npc, 3, Global.SpriteStudioView);
            witch.HideShadow();

            // The witch stands two rows in the -Row direction from the player.
            witch.UpdatePosition((player.Loc + new Loc(-2, 0)).ToPosition());

            AudioConsumerExtensions.Play(sys, SoundEffects.EnemyGravityAttack);

            // 魔女登場アニメーション開始
            witch.Play("appear_0", 1);

            // 影表示タイミングを待つ（FrameNoが40になったら表示）
            bool shadowVisible = false;
            // Polls once per frame until the appear animation stops running.
            while (witch.IsAnimarionRunning)
            {
                // The flag makes ShowShadow fire once, on the first frame at or past 40, even if
                // frame 40 itself is skipped.
                if (!shadowVisible && witch.FrameNoNow >= 40)
                {
                    witch.ShowShadow();
                    shadowVisible = true;
                }
                yield return null;
            }

            // 7. 魔女移動アニメーション（待機アニメに切り替え）
            witch.Play("walk_0", 0);

            // 魔女のdialog呼び出し
            yield return new WaitForSeconds(1.2f);
            // For non-devils, 8002 is tried only when NeedsPlayHelp reports 8001 as not needed.
            if (isDevil)
            {
                yield return sys.PlayHelpIf(8000); // 悪魔
            }
            else
            {
                if (sys.NeedsPlayHelp(8001))
                {
                    yield return sys.PlayHelpIf(8001);
                }
                else
                {
                    yield return sys.PlayHelpIf(8002); // それ以外
                }
            }

            // 8. 魔女退場（退場アニメに切り替え）
            witch.Play("exit_0", 1);
            // Both thresholds below use >= with one-shot flags, so each effect fires once even if
            // the exact frame is skipped.
            bool exitSeFired = false;
            while (witch.IsAnimarionRunning)
            {
                int frameNo = witch.FrameNoNow;

                // FrameNoが260以上かつ影が表示中なら消す
                if (shadowVisible && frameNo >= 260)
                {
                    shadowVisible = false;
                    witch.HideShadow();
                }

                // 退場SE（FrameNoが150で再生）
                if (!exitSeFired && frameNo >= 150)
                {
                    exitSeFired = true;
                    AudioConsumerExtensions.Play(sys, SoundEffects.EnemyGravityAttack);
                }

                yield return null;
            }

            // The witch is disposed only after its exit animation has stopped running.
            witch.Dispose();

            // 3. カメラのフォーカス解除（元に戻す）
            yield return FocusCamera(originalCameraPosition, 1.0f);

            // 来訪者表示のため、ミニマップを更新する
            sys.UpdateMinimap();

            // UI表示
            sys.ShowUi();
            yield break;
        }
    }
}
