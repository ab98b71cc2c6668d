/*
 * Enemy melee attack. The enemy and its target turn to face each other, and an optional Kamae
 * wind-up motion plays. The swing and the attack movement then run in parallel. The hit or miss
 * handling starts at the enemy's configured hit frame, together with a wait that puts the sprite
 * back on its tile.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class ActEnemySlashAttack : ActEnemyAttackBase
    {
        public ActEnemySlashAttack(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damage)
            : base(enemy, target, targetLoc, damage)
        {
        }

        private IEnumerator WaitAttack()
        {
            yield return Actor.WaitAnimation();
            // Once the animation has ended, the sprite is placed back at its tile's exact position
            // before the walk pose resumes.
            Actor.Position = Actor.Loc.ToPosition();

            Actor.PlayWalk();
        }

        private IEnumerator StartAttack(MainSystem sys)
        {
            sys.Play(SoundEffects.EnemyAttackSwing);

            Actor.PlaySlashAttack();
            yield return Actor.WaitAnimation(this.Enemy.AnimParams.AttackHitStartFrameNo);

            yield return
                sys.Parallel(
                    IsHit ? HitAttack(Target, sys) : MissAttack(Target, false, sys),
                    WaitAttack());
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            // 回転
            Actor.TurnAround(Target);
            TurnAroundTargetIfNeeded(Target, Actor, sys);

            // モーション
            if (this.Enemy.AttackMotionType == EnemyAttackMotionType.Kamae)
            {
                yield return Actor.PlayOneShotKamae();
            }

            yield return
                sys.Parallel(
                    StartAttack(sys),
                    StartMoveOnAttack());
        }
    }
}
