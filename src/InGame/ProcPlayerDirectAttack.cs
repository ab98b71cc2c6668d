/*
 * Runs the player's plain attack as coroutines. Run draws the hit, then plays the swing sound and
 * attack animation, then runs the damage step alongside restoring the walk pose.
 * RunNoAttackAnimation does the target check, the hit draw, the critical draw, the damage
 * calculation, then sound and message, and finally applies the damage. Puzzle dungeons skip the
 * hit draw.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>プレイヤーの通常攻撃 (命中判定、クリティカル、ダメージ、攻撃の動き)。</summary>
	public static class ProcPlayerDirectAttack
	{
		/// <summary>クリティカルになる確率 (%)。</summary>
		public const int CriticalProbability = 5;

		/// <summary>クリティカルのダメージ倍率 (%)。</summary>
		public const int CriticalDamageCoefficient = 150;

		/// <summary>通常攻撃: 命中判定をして、当たれば武器を振ってダメージを与え、外れれば空振りして「ミス」を出します。</summary>
		public static IEnumerator Run(Player player, Enemy target, MainSystem sys)
		{
			// Defaults: the hit is drawn normally, a critical only happens by chance, and damage
			// is not scaled.
			return Run(player, target, false, false, 1f, sys);
		}

		/// <summary>通常攻撃 (必中、必ずクリティカル、ダメージ倍率を指定)。</summary>
		public static IEnumerator Run(Player player, Enemy target, bool isAlwaysHit, bool isAlwaysCritical, float damageFactor, MainSystem sys)
		{
			if (!IsHit(player, isAlwaysHit, sys))
			{
				yield return CharacterUtils.Miss(player, target, sys);
				yield break;
			}

			sys.Play(SoundEffects.PlayerWeaponSwing);
			yield return CharacterUtils.DirectAttackAnimation(player, sys);
			// Run has already decided the hit, so isAlwaysHit is passed as true to avoid drawing
			// twice. No pre-hit action is passed.
			yield return sys.Parallel(
				RunNoAttackAnimation(player, target, true, isAlwaysCritical, damageFactor, null, sys),
				CharacterUtils.RestoreWalk(player));
		}

		/// <summary>攻撃の動きなしで、必中のダメージだけを与えます (結晶の技)。preActionOnHit は当たったときにダメージの前に呼びます。</summary>
		public static IEnumerator RunNoAttackAnimation(Player player, Enemy target, float damageFactor, Action<Enemy> preActionOnHit, MainSystem sys)
		{
			return RunNoAttackAnimation(player, target, true, false, damageFactor, preActionOnHit, sys);
		}

		/// <summary>攻撃の動きなしで、命中判定をしてダメージを与えます。外れれば「ミス」を出します。</summary>
		public static IEnumerator RunNoAttackAnimation(Player player, Enemy target, bool isAlwaysHit, bool isAlwaysCritical, float damageFactor, Action<Enemy> preActionOnHit, MainSystem sys)
		{
			// If the target is missing or already at zero HP, the coroutine ends with no sound,
			// popup or message.
			if (target == null || target.Hp <= 0)
			{
				yield break;
			}

			if (!IsHit(player, isAlwaysHit, sys))
			{
				sys.Play(SoundEffects.PlayerAttackMiss);
				yield return EffectAnim.PopupMiss(target);
				yield break;
			}

			// A critical is drawn with sys.IsFire at CriticalProbability unless it is forced. The
			// calculator receives CriticalDamageCoefficient as the critical multiplier in percent.
			var isCritical = isAlwaysCritical || sys.IsFire(CriticalProbability);
			var damage = DamageCalculator.CalcEnemyDamage(player, target, isCritical, CriticalDamageCoefficient, damageFactor, sys.Random);
			// This runs after the damage is computed but before the sound, the message and the
			// damage itself.
			preActionOnHit?.Invoke(target);
			sys.PlaySeDamage(target, isCritical);
			sys.Msg.Damage(target, damage);
			yield return Proc.DirectDamage(player, target, damage, isCritical, CauseType.PlayerDirectAttack, sys);
		}

		/// <summary>通常攻撃が当たるかを percent (%) で引きます。</summary>
		public static bool DrawAttackHitProbability(Player player, int percent, RandomBase random)
		{
			// The player argument is not used in the draw; only percent and random decide the
			// result.
			return Utils.IsFire(percent, random);
		}

		static bool IsHit(Player player, bool isAlwaysHit, MainSystem sys)
		{
			// Forced hits and puzzle dungeons never consume a random draw here.
			if (isAlwaysHit || sys.IsPuzzleDungeon)
			{
				return true;
			}
			return DrawAttackHitProbability(player, sys.DungeonSettingMaster.PlayerAttackHitProbability, sys.Random);
		}
	}
}
