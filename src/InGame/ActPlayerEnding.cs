/*
 * Ending sequence run as a player act. Three NPCs are spawned around the player and walk toward it
 * from opposite sides as the black mask's alpha changes. A drama scene, a short player walk and a
 * joy pose follow, and then the mask changes the other way before a second drama and the credits.
 * The whole script runs inside the main system's ending runner with a cancellation token, and the
 * ending is marked as read when that runner's task completes. Nothing is added to the act record.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class ActPlayerEnding : ActPlayerBase
    {
        private CharacterBase _blue;
        private CharacterBase _pink;
        private CharacterBase _queen;

        private GameObject _mask;
        private CancellationToken _ct;

        public ActPlayerEnding(Player player, CancellationToken ct)
            : base(player)
        {
            _ct = ct;

            // A black sprite on the map layer, scaled by 100, serves as a large mask whose alpha
            // FadeIn and FadeOut animate.
            _mask = UnityUtils.Create(BundlePath.GetBlack40x40(), LayerManager.GetLayer("Map Layer"));
            _mask.ScaleBy(100.0f);
        }

        public ActUpdateResultType ResultType
        {
            get
            {
                return ActUpdateResultType.EndingFinished;
            }
        }

        private CharacterBase CreateNpc(int imageId, MainSystem sys)
        {
            // Every NPC uses the first enemy record as its enemy data and differs only by image
            // id, so the enemy list must not be empty. Each NPC starts at Loc.Zero until it is
            // placed.
            var enemyMaster = sys.Masters.Enemys.First();
            return NpcFactory.Create(imageId, string.Empty, Loc.Zero, enemyMaster, sys.Masters.DungeonSettingMaster);
        }

        private CharacterBase CreatePink(MainSystem sys)
        {
            return CreateNpc(0, sys);
        }

        private CharacterBase CreateBlue(MainSystem sys)
        {
            return CreateNpc(1, sys);
        }

        private CharacterBase CreateQueen(MainSystem sys)
        {
            return CreateNpc(2, sys);
        }

        private IEnumerator Wait(float seconds, CancellationToken ct)
        {
            // Converts seconds to whole milliseconds (0.7 s becomes 700 ms) and yields a delay
            // task that is tied to the token.
            yield return Task.Delay(new TimeSpan(0, 0, 0, 0, (int)(seconds * 1000)), ct);
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            // SetEndingRead is chained with Then, so it runs after the ending task rather than
            // inside the script.
            yield return sys.EndingAsync(
                ct => RunIterator(sys, ct),
                _ct
            ).Then(_ =>
            {
                sys.SetEndingRead();
            });
        }

        IEnumerator RunIterator(MainSystem sys, CancellationToken ct)
        {
            _blue = CreateBlue(sys);
            _pink = CreatePink(sys);
            _queen = CreateQueen(sys);
            // The NPCs start 5, 6 and -5 tiles away along one axis. The later 4-tile moves leave
            // them at 1, 2 and -1 tiles from the player.
            _pink.UpdateLoc(Player.Loc + new Loc(0, 5));
            _blue.UpdateLoc(Player.Loc + new Loc(0, 6));
            _queen.UpdateLoc(Player.Loc + new Loc(0, -5));

            sys.Play(Musics.BgmTitle);

            yield return FadeIn(ct);
            yield return Wait(0.1f, ct);

            yield return sys.Parallel(MoveBy(_pink, new Loc(0, -4), ct), MoveBy(_blue, new Loc(0, -4), ct), MoveBy(_queen, new Loc(0, 4), ct));
            yield return Wait(0.7f, ct);

            _pink.PlayWalk(Dir.S, false);
            _blue.PlayWalk(Dir.S, false);
            _queen.PlayWalk(Dir.S, false);

            yield return Wait(1.0f, ct);

            yield return sys.PlayEndingDrama(100, ct);

            yield return MoveBy(Player, new Loc(2, 0), ct);
            yield return Wait(0.3f, ct);

            Player.PlayJoy0();

            yield return Wait(2.0f, ct);

            yield return FadeOut(ct);
            yield return Wait(1.0f, ct);

            yield return sys.PlayEndingDrama(1000, ct);

            yield return sys.PlayCredit(ct);

            yield return Wait(0.3f, ct);

            // The NPCs are disposed at the end of the script, after the credits.
            _blue.Dispose();
            _pink.Dispose();
            _queen.Dispose();
        }

        private IEnumerator FadeOut(CancellationToken ct)
        {
            // This is the same lerp as FadeIn with the two alpha values swapped, so the mask
            // changes the opposite way.
            yield return CAction.Lerp(0.9f, 0.0f, 1.0f,
                a => _mask.SetAlpha(a),
                ct
            );
        }

        private IEnumerator FadeIn(CancellationToken ct)
        {
            yield return CAction.Lerp(0.9f, 1.0f, 0.0f,
                a => _mask.SetAlpha(a),
                ct
            );
        }

        private IEnumerator MoveBy(CharacterBase target, Loc delta, CancellationToken ct)
        {
            return Move(target, target.Loc, target.Loc + delta, ct);
        }

        private IEnumerator Move(CharacterBase target, Loc fm, Loc to, CancellationToken ct)
        {
            // The character faces the direction from fm toward to before it starts moving.
            target.PlayWalk(fm.Toward(to));

            var src = fm.ToPosition();
            var dst = to.ToPosition();

            var z = Player.PositionZ;

            var elapsed = 0.0f;
            // The duration keeps the speed at 290 world units per second along the longer axis;
            // for example, a 580-unit move lasts 2 s.
            var duration = (Mathf.Max(Mathf.Abs(dst.x - src.x), Mathf.Abs(dst.y - src.y))) / 290.0f;
            while (elapsed < duration && !ct.IsCancellationRequested)
            {
                // Cancelling the act's own token exits without updating the tile. Cancelling the
                // passed token only ends the loop, so the tile is still set to the destination.
                if (_ct.IsCancellationRequested)
                {
                    yield break;
                }

                elapsed += Time.deltaTime;
                // t can pass 1 on the last frame, and the loop ends right after that.
                var t = elapsed / duration;

                target.Position = Utils.Lerp(src, dst, t, z);

                if (target is Player)
                {
                    // The camera follows only when the moving character is the player.
                    Player.SyncCameraPosition();
                }

                yield return null;
            }

            target.UpdateLoc(to);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }
    }
}
