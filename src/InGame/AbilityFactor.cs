/*
 * Static damage and experience adjustments. Each damage method looks up the ability type paired
 * with the enemy type and scales the damage by the actor's summed percent. A missing ability
 * counts as 0 percent.
 */
using System;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 特性 (アビリティ) によるダメージと経験値の補正。種族特効 (～キラー) と種族防御 (～プロテクター) は
	/// 種族ごとに対になった特性で、値は % です (キラー 50 でダメージ 1.5 倍、プロテクター 50 で半分)。
	/// </summary>
	public static class AbilityFactor
	{
		/// <summary>種族特効の特性を持つプレイヤーが、その種族の敵に与えるダメージ。</summary>
		public static float EnemyKiller(Player player, int damage, EnemyType enemyType)
		{
			var killer = Ability.GetEnemyKillerAbilityType(enemyType);
			// An enemy type with no paired killer ability leaves the damage unchanged.
			if (!killer.HasValue)
			{
				return damage;
			}
			var percent = player.GetAbilitySumValue(killer.Value) ?? 0;
			// Clamped at zero: percent 50 on 20 damage gives 30.0, and percent -150 gives 0. The
			// result is an unrounded float.
			return damage * Math.Max(0, 100 + percent) / 100.0f;
		}

		/// <summary>種族防御の特性を持つキャラクターが、その種族の敵から受けるダメージ。</summary>
		public static int EnemyProtector(CharacterBase target, int damage, EnemyType enemyType)
		{
			var protector = Ability.GetEnemyProtectorAbilityType(enemyType);
			if (!protector.HasValue)
			{
				return damage;
			}
			var percent = target.GetAbilitySumValue(protector.Value) ?? 0;
			// Percent 30 on 25 damage gives 25 × 70 / 100 = 17.5, which truncates to 17; any
			// percent of 100 or more gives 0.
			return (int)(damage * Math.Max(0, 100 - percent) / 100.0f);
		}

		/// <summary>
		/// 敵を倒して得る経験値。経験値を増やす特性の種類はないので、状態による補正 (<see cref="CharacterBase.ExpBonus"/>)
		/// は呼び出し側で加えます。
		/// </summary>
		public static int ExpUp(CharacterBase character, int exp)
		{
			// Only clamps negatives to zero; the character is not consulted.
			return Math.Max(0, exp);
		}
	}
}
