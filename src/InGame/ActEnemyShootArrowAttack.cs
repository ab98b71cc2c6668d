/*
 * Enemy ranged attack. The enemy and its target turn to face each other, the shooting animation
 * plays, and an arrow sprite flies from the enemy toward the target tile. On a hit, the base hit
 * handling runs; on a miss, one arrow item drops onto the target's tile and the miss handling
 * runs. Each branch also waits briefly before returning the enemy to its walk pose. The arrow's
 * target is found again as the first character in front of the enemy, rather than taken from the
 * stored Target.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class ActEnemyShootArrowAttack : ActEnemyAttackBase
    {
        public ActEnemyShootArrowAttack(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damage)
            : base(enemy, target, targetLoc, damage)
        {
        }

        private Vector3 GetArrowInitialPosition()
        {
            // These are per-direction dot offsets of the launch point from the enemy's position.
            // Any direction without a case, such as S, uses the default (-6, -18). The offsets are
            // converted from dot units to world size below.
            Func<Dir, Tuple<int, int>> dirToVec = mdd =>
            {
                switch (mdd)
                {
                    default: return Tuple.Create(-6, -18);

                    case Dir.E: return Tuple.Create(17, -4);

                    case Dir.W: return Tuple.Create(-17, 1);

                    case Dir.SE: return Tuple.Create(10, -16);

                    case Dir.SW: return Tuple.Create(-17, -11);

                    case Dir.N: return Tuple.Create(6, 10);

                    case Dir.NE: return Tuple.Create(18, 9);

                    case Dir.NW: return Tuple.Create(-12, 13);
                }
            };

            var xy = dirToVec(Actor.Dir);
            var x = Utils.Dot2Size(xy.Item1);
            var y = Utils.Dot2Size(xy.Item2);

            return Actor.ActualPosition + new Vector3(x, y);
        }

        private IEnumerator Anim_ShootArrow(Loc targetLoc)
        {
            Actor.PlayAttack();
            // The arrow is spawned only after the attack animation has reached frame 10.
            yield return Actor.WaitAnimation(10);

            var src = GetArrowInitialPosition();
            // The landing point starts as the launch point shifted by the tile difference, with
            // the row difference negated when mapped to world y.
            var delta = targetLoc - Actor.Loc;
            var dst = src
                + new Vector3(delta.Col * Config.ActualMapChipSize,
                              -delta.Row * Config.ActualMapChipSize);

            // The landing point is then pulled back toward the shooter so the arrow stops short of
            // the target tile. The pull-back is 0.8 tile on the same row, depends on direction on
            // the same column, and is 0.6 tile in x and 0.5 tile in y on a diagonal.
            var sign = delta.Sign();
            if (Actor.Loc.Row == targetLoc.Row)
            {
                //横方向
                dst.x -= sign.Col * Config.ActualMapChipSize * 0.8f;
            }
            else if (Actor.Loc.Col == targetLoc.Col)
            {
                dst.y += sign.Row * Config.ActualMapChipSize;

                // The net vertical pull-back is 0.6 tile when the target's row is larger and 0.7
                // tile when it is smaller. For example, delta.Row 3 gives dst.y = src.y - 3 + 1 -
                // 0.4 = src.y - 2.4 tiles.
                if (sign.Row > 0)
                {
                    dst.y -= Config.ActualMapChipSize * 0.4f;
                }
                else
                {
                    dst.y += Config.ActualMapChipSize * 0.3f;
                }
            }
            else
            {
                dst.x -= sign.Col * Config.ActualMapChipSize * 0.6f;
                dst.y += sign.Row * Config.ActualMapChipSize * 0.5f;
            }

            // Only the launch point takes the clamp result; dst is passed in but keeps its
            // computed value.
            src = Utils.ClampInScreen(dst, src);

            yield return CAction.ShootArrow(src, dst, Actor.Dir);
        }

        private IEnumerator WaitShoot(float seconds)
        {
            yield return new WaitForSeconds(seconds);

            Actor.PlayWalk();
        }

        private IEnumerator StartShoot(CharacterBase target, MainSystem sys)
        {
            sys.Play(SoundEffects.EnemyShotArrow);

            yield return this.Anim_ShootArrow(target.Loc);
            // IsHit selects the branch, and the chosen branch runs only after the arrow flight has
            // finished.
            yield return sys.Parallel(IsHit ? this.HitShoot(target, sys) : this.MissShoot(target, sys));
        }

        private IEnumerator HitShoot(CharacterBase target, MainSystem sys)
        {
            yield return sys.Parallel(WaitShoot(0.3f), HitAttack(target, sys));
        }

        private IEnumerator MissShoot(CharacterBase target, MainSystem sys)
        {
            // The dropped arrow uses the dungeon setting's arrow item id and lands before the miss
            // handling starts.
            sys.DropItemToFloor(sys.DungeonSettingMaster.EnemyArrowItemId, 1, target.Loc);
            yield return sys.Parallel(WaitShoot(0.02f), MissAttack(target, true, sys));
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            // Precondition: the stored target still occupies the stored target tile.
            Assert.IsTrue(Target.IsOccupy(TargetLoc));

            // 回転
            Actor.TurnAround(Target);
            // Both characters are turned before the search, because the front-character search
            // uses the enemy's updated direction.
            TurnAroundTargetIfNeeded(Target, Actor, sys);

            var findResult = sys.FindFrontCharacter(Actor.Loc, Actor.Dir);
            Assert.IsNotNull(findResult.Target);

            yield return StartShoot(findResult.Target, sys);
        }
    }
}
