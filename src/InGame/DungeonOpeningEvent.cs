/*
 * Scripted opening cutscene: a blue fairy NPC approaches the player, two opening dramas play and
 * the player eats, all inside one cancellable coroutine. RunEventAsync hands that coroutine to
 * MainSystem.OpeningAsync with the token given at construction. On cancellation it restores the
 * player's facing and walk animation. The fairy is released by the coroutine's using block, which
 * runs when the iterator finishes or is disposed.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class DungeonOpeningEvent
    {
        private Player _player;
        private CancellationToken _ct;

        public DungeonOpeningEvent(Player player, CancellationToken ct)
        {
            _player = player;
            _ct = ct;
        }

        private CharacterBase CreateNpc(int imageId, MainSystem sys)
        {
            // The first enemy master serves as a template, with an empty name and Loc.Zero; the
            // image id is the only argument that differs between the Create helpers.
            var enemyMaster = sys.Masters.Enemys.First();
            return NpcFactory.Create(imageId, string.Empty, Loc.Zero, enemyMaster, sys.Masters.DungeonSettingMaster);
        }

        private CharacterBase CreateBlueFairy(MainSystem sys)
        {
            return this.CreateNpc(1, sys);
        }

        private CharacterBase CreatePinkFairy(MainSystem sys)
        {
            return this.CreateNpc(0, sys);
        }

        private CharacterBase CreateQueen(MainSystem sys)
        {
            return this.CreateNpc(2, sys);
        }

        private CharacterBase CreateWitch(MainSystem sys)
        {
            return this.CreateNpc(3, sys);
        }

        private System.Collections.IEnumerator Wait(float seconds, CancellationToken ct)
        {
            // Converts seconds to whole milliseconds, truncating, so 0.3 s becomes 300 ms. The
            // delay is cancelled through ct.
            yield return Task.Delay(new System.TimeSpan(0, 0, 0, 0, (int)(seconds * 1000.0f)), ct);
        }

        private System.Collections.IEnumerator MoveBy(CharacterBase target, Loc delta, CancellationToken ct)
        {
            // Moves the target from its current Loc by delta, with the camera following.
            return CAction.MoveCharacterWithSyncCamera(target, target.Loc, target.Loc + delta, ct);
        }

        public Task RunEventAsync(MainSystem sys)
        {
            // とりあえずMainSystemのコレをそのまま使ってしまいます
            return sys.OpeningAsync(ct => this.RunEventIterator(sys, ct), this._ct)

                // スキップ前に戻す
                .Then(t =>
                {
                    // Only cancellation triggers this reset. A normal run already sets Dir.Center
                    // and PlayWalk in step 6.
                    if (t.IsCanceled) // IsCompleted && IsCanceled
                    {
                        _player.UpdateDir(Dir.Center);
                        _player.PlayWalk(); ;
                    }
                });
        }

        private System.Collections.IEnumerator RunEventIterator(MainSystem sys, CancellationToken ct)
        {
            // 1. 青いフェアリー生成
            using (CharacterBase ble = this.CreateBlueFairy(sys))
            {
                // 2-1. プレイヤと青いフェアリーとの間に一定の距離が開くまで時間の経過待ち
                yield return Wait(2.0f, ct);

                // 2-2.青いフェアリーを移動させる
                ble.UpdateLoc(_player.Loc + new Loc(-5, 0));
                // Starting five rows in the -Row direction from the player and moving four rows
                // ends the fairy one row short of the player's cell.
                yield return MoveBy(ble, new Loc(4, 0), ct);

                // 2-3. 待つ
                yield return Wait(1.0f, ct);

                // 3. 青いフェアリーのドラマ
                yield return sys.PlayOpeningDrama(20, ct);

                // 3-2. 待つ
                yield return Wait(1.0f, ct);

                // 4. 食べる
                AudioConsumerExtensions.Play(sys, SoundEffects.PlayerEating);
                // The eat action runs to completion before the next wait starts.
                yield return _player.ActionEat(Dir.Right);

                // 5. 待つ
                yield return Wait(1.0f, ct);

                // 6. プレイヤの向きを元に戻して歩く
                _player.UpdateDir(Dir.Center);
                _player.PlayWalk();

                // 6-2. ドラマ
                yield return sys.PlayOpeningDrama(21, ct);

                // The fairy's depth is set just past the player's z, so their draw order is fixed
                // when the one-row move below puts the fairy on the player's cell.
                float plaZ = _player.PositionZ;
                ble.SetPositionZ(plaZ + 0.1f);

                // 9. 青ちゃんが少し後退する
                yield return Wait(0.3f, ct);
                yield return MoveBy(ble, new Loc(1, 0), ct);

                yield return Wait(1.0f, ct);
            }
        }
    }
}
