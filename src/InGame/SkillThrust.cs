/*
 * Enemy attack that knocks the player back. After an attack animation, the player slides away from
 * the enemy up to ThrustRange squares, stopping short of any character in the way. Location,
 * visibility and room state are then updated, and damage is dealt, shared with any character
 * struck. A trip skill, a queued trap act and an enemy action interrupt may follow.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 騎士団長：突き飛ばし＋ダメージ
    /// </summary>
    public class SkillThrust : SkillBase
    {
        /// <summary>
        /// Speed in position units per second: the slide duration is distance divided by this.
        /// </summary>
        public const int ThrustSpeed = 1200; // 突き飛ばされる速度

        public SkillThrust(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        private int ThrustRange => Value1; // 突き飛ばす間隔

        private int InvolvedDamageDefault => Value2; // 攻撃に関わったものが受けるダメージ

        private bool IsTrip => Value3 == 1; // つまづきが発生するかどうか

        /// <summary>
        /// Clamped so that zero or negative Value4 gives 1.
        /// </summary>
        private int ItemDropRange => Math.Max(1, Value4); // アイテムがドロップする範囲

        private int CalcInvolvedDamage(CharacterBase target)
        {
            // 金属系のキャラが受けるダメージは軽減する
            return Utils.IsMetalBody(target) ? 1 : InvolvedDamageDefault;
        }

        /// <summary>
        /// Plays the hurt sound and computes the player's damage with the normal enemy-to-player
        /// formula before branching.
        /// </summary>
        private IEnumerator Damage(Enemy senderEnemy, Player targetPlayer, FindFrontResult findResult, MainSystem sys)
        {
            sys.Play(ResourceModel.SoundEffects.PlayerDamage);

            var damage = DamageCalculator.CalcPlayerDamage(senderEnemy, targetPlayer, sys.Random);

            // When a character was struck, both take damage in parallel: the player by the normal
            // formula, the other by CalcInvolvedDamage.
            if (findResult.Target != null)
            {
                var involvedDamage = CalcInvolvedDamage(findResult.Target);
                sys.Msg.Damage(targetPlayer, damage);
                sys.Msg.Damage(findResult.Target, involvedDamage);

                var cause = new DamageCause(CauseType.Enemy, senderEnemy.Name);
                yield return sys.Parallel(
                    Proc.DamageSpecial(targetPlayer, damage, cause, sys),
                    Proc.DamageSpecial(findResult.Target, involvedDamage, cause, sys));
            }
            else
            {
                sys.Msg.Damage(targetPlayer, damage);
                yield return Proc.DamageSpecial(targetPlayer, damage, new DamageCause(CauseType.Enemy, senderEnemy.Name), sys);
            }
        }

        public override IEnumerator Apply(Enemy senderEnemy, CharacterBase target, MainSystem sys)
        {
            // 対象はプレイヤーのみ
            var targetPlayer = target as Player;
            if (targetPlayer == null)
            {
                yield break;
            }

            senderEnemy.TurnAround(targetPlayer);
            sys.Play(ResourceModel.SoundEffects.EnemyAttackSwing);

            if (senderEnemy.IsGeneralKnight)
            {
                yield return CharacterUtils.SkillAttackAnimation(senderEnemy, targetPlayer, sys);
            }
            else
            {
                yield return CharacterUtils.DirectAttackAnimation(senderEnemy, targetPlayer, sys);
            }

            // The thrust and the sender's walk restore run together.
            yield return sys.Parallel(
                StartThrust(senderEnemy, targetPlayer, sys),
                CharacterUtils.RestoreWalk(senderEnemy)
            );
        }

        private IEnumerator StartThrust(Enemy senderEnemy, Player targetPlayer, MainSystem sys)
        {
            // Room before moving, compared later to decide whether room entry hooks fire.
            var prevRoom = sys.FindRoom(targetPlayer.Loc);

            // Depth is captured once and kept fixed during the slide.
            var targetPlayerPositionZ = targetPlayer.PositionZ;
            targetPlayer.TurnAround(senderEnemy);
            targetPlayer.PlayDamage(targetPlayer.Dir);

            // 突き飛ばし先の決定
            var findResult = sys.FindFrontCharacter(targetPlayer.Loc, targetPlayer.Dir.Opposite(), ThrustRange);
            Loc srcLoc = targetPlayer.Loc;
            // With nothing found, the player lands on DestinationLoc; otherwise it lands one
            // square short, on PrevDestinationLoc.
            Loc dstLoc = findResult.Type == FindFrontResult.TargetFind.None ? findResult.DestinationLoc : findResult.PrevDestinationLoc;
            Vector3 srcPos = srcLoc.ToPosition();
            Vector3 dstPos = dstLoc.ToPosition();

            // 吹き飛ばし先に敵がいる場合、視覚的に追突したように見せる
            if (findResult.Type != FindFrontResult.TargetFind.None)
            {
                // Pushes the visual end point 0.55 of a map chip further along the push direction
                // so the player visibly bumps what stopped it; the row delta is negated for y.
                var delta = DirExtensions.Delta(senderEnemy.Toward(targetPlayer));
                dstPos += new Vector3(delta.Col * Config.ActualMapChipSize * 0.55f, -delta.Row * Config.ActualMapChipSize * 0.55f);
            }

            // 迷宮開始位置から移動を開始した場合はスポットライトの座標更新が必要
            var isInitialPassage = sys.IsPassageCell(targetPlayer.Loc);

            // Distance uses only x and y.
            var distance = Vector2.Distance(new Vector2(srcPos.x, srcPos.y), new Vector2(dstPos.x, dstPos.y));
            // For example, a 480-unit slide takes 480 / 1200 = 0.4 seconds, and a zero distance
            // skips the loop.
            float duration = distance / ThrustSpeed;
            float elapsed = 0;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float t = elapsed / duration; // 比率
                var pos = Utils.Lerp(srcPos, dstPos, t, targetPlayerPositionZ);
                targetPlayer.Position = pos;
                targetPlayer.SyncCameraPosition();
                // 迷宮開始位置から移動を開始した場合はスポットライトを消去するため座標更新
                if (isInitialPassage)
                {
                    sys.UpdatePassageSpotlightPosition(targetPlayer.Position);
                }

                // One step per frame until the elapsed time reaches the duration.
                yield return null;
            }

            yield return new WaitForSeconds(0.06f);

            // Restores the sleep pose if the player is asleep, else walking.
            if (targetPlayer.IsStatus(StatusType.Sleep))
            {
                targetPlayer.PlaySleep();
            }
            else
            {
                targetPlayer.PlayWalk();
            }

            // The logical square changes only after the visual slide ends.
            targetPlayer.UpdateLoc(dstLoc);
            // 迷宮開始位置から移動を開始した場合はスポットライトが正しい座標へ移動する
            if (isInitialPassage)
            {
                sys.UpdatePassageSpotlightPosition(targetPlayer.Position);
            }

            sys.UpdateSpot(dstLoc);
            sys.UpdateEnemyVisible();

            var room = sys.FindRoom(dstLoc);
            if (room != null && prevRoom != room)
            {
                sys.OnRoomEntering(room, dstLoc);
                sys.OnRoomEntered(room, dstLoc);
            }

            yield return Damage(senderEnemy, targetPlayer, findResult, sys);
            // A player killed by the damage gets no trip, trap act or enemy interrupt.
            if (targetPlayer.Hp <= 0)
            {
                yield break;
            }

            // 突き飛ばし「つまづき」
            if (IsTrip)
            {
                // A Trip skill is built on the spot with ItemDropRange as its only value and this
                // skill's owner.
                var skillTrip = SkillFactory.Create(
                    new Skill(SkillType.Trip, new[] { ItemDropRange }),
                    Owner);

                // Unless the slide hit a wall, the player turns around before tripping; afterwards
                // it faces the enemy again.
                if (!findResult.IsWallCollided)
                {
                    targetPlayer.UpdateDir(targetPlayer.Dir.Opposite());
                }

                sys.Play(ResourceModel.SoundEffects.PlayerTrip);
                yield return skillTrip.Use(targetPlayer, sys);
                targetPlayer.TurnAround(senderEnemy);
                targetPlayer.PlayWalk();
            }

            // 突き飛ばし先にトラップがある
            var fieldTrap = sys.FindFieldTrap(dstLoc);
            if (fieldTrap != null)
            {
                // プレイヤーはトラップを踏まないので追加アクションを登録する
                var act = new ActPlayerFireTrap(targetPlayer, fieldTrap);
                // Queued as a separate act rather than run here.
                sys.AddAct(act);
            }

            // 詳細な行動条件は不明なので安全に割り込んでおく
            // 突き飛ばし終了後の到達地点を見てみると、敵行動を挟むのが不自然に見える場合がある
            sys.PassiveEnemyActionIf();
        }
    }
}
