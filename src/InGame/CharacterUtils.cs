/*
 * Shared coroutines for attack animations. The DirectAttackAnimation overloads and
 * SkillAttackAnimation stop at the hit frame so the caller can apply damage at that moment.
 * RestoreWalk then lets the animation finish and returns to walking. Miss, CrystalAttackFront3 and
 * SwingingDownFistWithEffect build on these and run the parts after the hit in parallel through
 * sys.Parallel.
 */
using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using WelneLio.Audio;

namespace InGame
{
	/// <summary>キャラクタの攻撃の動き (振りかぶって当たる瞬間まで、歩きに戻す、空振り) の共通処理。</summary>
	public static class CharacterUtils
	{
		/// <summary>プレイヤーの攻撃のアニメーションで、武器が当たるフレーム。</summary>
		public const int PlayerAttackHitFrameNo = 8;

		/// <summary>敵のスキルのアニメーションで、技が出るフレーム。</summary>
		public const int EnemySkillHitFrameNo = 20;

		/// <summary>攻撃中のキャラクタの奥行き (相手より手前に見えるように少し前)。</summary>
		public static float GetAttackPositionZ(CharacterBase character)
		{
			// Subtracts the SSCharacter threshold from the character's z.
			return character.PositionZ - SSCharacter.GetThresholdZ();
		}

		/// <summary>アニメーションが終わるのを待って、歩きに戻します。</summary>
		public static IEnumerator RestoreWalk(CharacterBase character)
		{
			// Polls once per frame, so an animation that never ends keeps this waiting.
			while (character.IsAnimationRunning())
			{
				yield return null;
			}
			character.PlayWalk();
		}

		/// <summary>プレイヤーが向いている方へ武器を振り、当たる瞬間まで待ちます (残りは <see cref="RestoreWalk"/>)。</summary>
		public static IEnumerator DirectAttackAnimation(Player player, MainSystem sys)
		{
			player.PlayAttack(player.Dir);
			// Returns at frame 8 while the swing is still playing.
			yield return player.WaitAnimation(PlayerAttackHitFrameNo);
		}

		/// <summary>敵が target に向いて通常攻撃をし (構えのある敵は構えてから)、当たる瞬間まで待ちます。</summary>
		public static IEnumerator DirectAttackAnimation(Enemy enemy, CharacterBase target, MainSystem sys)
		{
			enemy.TurnAround(target);
			if (enemy.AttackMotionType == EnemyAttackMotionType.Kamae)
			{
				yield return enemy.PlayOneShotKamae();
			}
			enemy.PlaySlashAttack();
			// The hit frame comes from the enemy's animation parameters, unlike the fixed frame
			// used for the player.
			yield return enemy.WaitAnimation(enemy.AnimParams.AttackHitStartFrameNo);
		}

		/// <summary>敵が target に向いてスキルの動きをし、技が出る瞬間まで待ちます。</summary>
		public static IEnumerator SkillAttackAnimation(Enemy enemy, CharacterBase target, MainSystem sys)
		{
			enemy.TurnAround(target);
			enemy.PlaySkill(enemy.Dir);
			yield return enemy.WaitAnimation(EnemySkillHitFrameNo);
		}

		/// <summary>プレイヤーの攻撃が外れた: 振って、「ミス」を出して、歩きに戻します。</summary>
		public static IEnumerator Miss(Player player, Enemy target, MainSystem sys)
		{
			sys.Play(SoundEffects.PlayerWeaponSwing);
			yield return DirectAttackAnimation(player, sys);
			sys.Play(SoundEffects.PlayerAttackMiss);
			// The popup and the return to walking run together after the hit frame.
			yield return sys.Parallel(EffectAnim.PopupMiss(target), RestoreWalk(player));
		}

		/// <summary>
		/// 結晶の 3 方向斬り: 正面と左右斜め前の 3 マスに斬撃のエフェクトを出し、procs (同じ順の 3 マスのダメージ処理) を同時に行います。
		/// </summary>
		public static IEnumerator CrystalAttackFront3(Player player, IEnumerator[] procs, int effectType, MainSystem sys)
		{
			sys.Play(SoundEffects.CrystalAttackFront1_3);
			yield return DirectAttackAnimation(player, sys);

			// The order is one step anticlockwise, front, then one step clockwise; procs must
			// follow the same order.
			var dirs = new[] { player.Dir.Anticlockwise(1), player.Dir, player.Dir.Clockwise(1) };
			var effects = dirs
				.Select(dir => SSEffect.GetCrystalHardSlash(player.Loc.Forward(dir).ToPosition() + Config.GetCharacterStandPositionOffset(), effectType))
				.ToArray();
			try
			{
				foreach (var effect in effects)
				{
					effect.Play();
				}
				// Waits for every effect, every proc and the return to walking together.
				yield return sys.Parallel(effects.Select(e => e.WaitAnimation()).Concat(procs).Concat(new[] { RestoreWalk(player) }).ToArray());
			}
			finally
			{
				// The finally block disposes the effects when the iterator completes or is
				// disposed early.
				foreach (var effect in effects)
				{
					effect.Dispose();
				}
			}
		}

		/// <summary>拳を振り下ろし、正面のマスに createEffect のエフェクトを出して damageProc を行います。</summary>
		public static IEnumerator SwingingDownFistWithEffect(Player player, IEnumerator damageProc, Func<Vector3, SSEffectObject> createEffect, IPlayList se, MainSystem sys)
		{
			sys.Play(se);
			yield return DirectAttackAnimation(player, sys);

			// The using block disposes the effect after the parallel wait ends.
			using (var effect = createEffect(player.Front().ToPosition() + Config.GetCharacterStandPositionOffset()))
			{
				effect.Play();
				yield return sys.Parallel(effect.WaitAnimation(), damageProc, RestoreWalk(player));
			}
		}
	}
}
