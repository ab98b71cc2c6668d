/*
 * Turns attacker and defender stats into whole-number damage for melee, arrow, crystal-arrow and
 * thrown-equipment hits. Each public entry point builds an offense value and takes the target's
 * Defense. The offense is a player formula for players and the raw Offense stat for other actors.
 * Both go to the shared core CalcDamage, which shrinks offense exponentially by defense, draws a
 * random value inside a configured percentage band and applies a status multiplier. Melee entry
 * points then apply ability multipliers, enemy-killer for player hits and protector for enemy
 * hits, plus critical scaling. Every path floors its result at 1.
 */
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame {
	public static class DamageCalculator {

		/// <summary>
		/// Starts at 1.0, multiplies by 1.3 when the attacker is confused and by 0.7 when the
		/// target is charmed; both together give 0.91.
		/// </summary>
		static float CalcDamageFactor(CharacterBase actor, CharacterBase target) {
			var damageFactor = 1.0f;
			if (actor.IsStatus(StatusType.Confusion)) {
				damageFactor *= 1.3f;
			}
			if (target.IsStatus(StatusType.Charm)) {
				damageFactor *= 0.7f;
			}

			return damageFactor;
		}

		/// <summary>
		/// Adds 7% of AttackBaseValue per point of Offense + Power above 6; e.g. base 10, Offense
		/// 4, Power 8 gives 10 + 10 * 6 * 0.07 = 14.2. Sums below 6 lower it, and the result is
		/// clamped at 0.
		/// </summary>
		static float CalcPlayerDirectAttackOffense(Player player) {
			var d = player.AttackBaseValue + player.AttackBaseValue * (player.Offense + player.Power - 6) * 0.07f;
			return System.Math.Max(0, d);
		}

		/// <summary>
		/// Ignores Offense and Power and adds 0.9 per arrow strength point to the base; e.g. base
		/// 10 and strength 5 give 14.5.
		/// </summary>
		static float CalcPlayerLongDistanceOffense(Player player, int arrowStrength) {
			var d = player.AttackBaseValue + arrowStrength * 0.9f;
			return System.Math.Max(0, d);
		}

		/// <summary>
		/// Same 7%-per-point shape as the direct attack, but the item's Strength plus Value and the
		/// AttackStatusUp sum replace Offense. A null sum counts as 0 and a negative one is raised
		/// to 0. The clamped result gets a further ×1.1.
		/// </summary>
		static float CalcPlayerEquipmentThrowOffense(Player player, DungeonItem equipItem) {
			Assert.IsTrue(equipItem.IsWeapon || equipItem.IsShield);
			var itemStrength = equipItem.Strength + equipItem.Value;
			var passiveAttackStatusValue1 = player.GetAbilitySumValue(AbilityType.AttackStatusUp) ?? 0;
			var passiveAttackStatusValue = System.Math.Max(0, passiveAttackStatusValue1);
			var offense = player.AttackBaseValue + player.AttackBaseValue * (itemStrength + passiveAttackStatusValue + player.Power - 6) * 0.07f;
			return 1.1f * System.Math.Max(0, offense);
		}

		/// <summary>
		/// Each defense point keeps 93.8% of offense, so offense 20 at defense 10 gives about 20 *
		/// 0.527 ≈ 10.5. That value is scaled by the configured min and max percentages, and max is
		/// raised to min if smaller so the range never inverts. Both bounds are truncated to int,
		/// with +1 added to the upper one. After the status factor the result is floored at 1, so
		/// even zero offense deals 1.
		/// </summary>
		static int CalcDamage(float offense, float defense, float damageFactor, RandomBase random) {
			var halfDamage = offense * System.Math.Pow(0.938f, defense);
			var min = halfDamage * Config.DamageMinCoefficient / 100;
			var max = System.Math.Max(min, halfDamage * Config.DamageMaxCoefficient / 100);
			var damage = random.Next((int)min, (int)max + 1);
			return System.Math.Max(1, (int)(damageFactor * damage));
		}

		static int CalcDamage(CharacterBase actor, CharacterBase target, bool isCritical, RandomBase random) {
			// Players use the stat formula; any other actor uses its Offense stat directly.
			var offense = actor is Player p ? CalcPlayerDirectAttackOffense(p) : actor.Offense;
			float defense;
			if (isCritical) {
				// クリティカル判定時は対象の防御力を1/5にする（ダメージが上がる）
				defense = target.Defense / 5f;
			} else {
				// 通常攻撃時は対象の防御力をそのまま使う
				defense = target.Defense;
			}
			return CalcDamage(offense, defense, CalcDamageFactor(actor, target), random);
		}

		/// <summary>
		/// プレイヤーの敵に与えるダメージを計算する
		/// 特効やダメージ倍率、クリティカルによる補正も行う
		/// </summary>
		/// <param name="random">乱数</param>
		public static int CalcEnemyDamage(Player player, Enemy enemy, bool isCritical, int criticalDamageCoefficient, float damageFactor, RandomBase random) {
			// The core damage is already floored at 1. It then passes through the enemy-killer
			// ability for this enemy type and the caller's damageFactor.
			var damage = CalcDamage(player, enemy, isCritical, random);

			// 特効
			var d = AbilityFactor.EnemyKiller(player, damage, enemy.Type) * damageFactor;
			if (isCritical) {
				// A criticalDamageCoefficient of 150 multiplies by 1.5; this stacks with the
				// reduced defense already used inside CalcDamage.
				d *= criticalDamageCoefficient / 100.0f;
			}
			// Flooring again keeps a small damageFactor or coefficient from yielding 0.
			return System.Math.Max(1, (int)d);
		}

		public static int CalcEnemyArrowDamage(Player player, DungeonItem arrowItem, CharacterBase enemy, RandomBase random) {
			Assert.IsTrue(arrowItem.IsArrow);

			// Only the arrow's Strength feeds offense; no critical hit or ability multiplier
			// applies on this path.
			var offense = CalcPlayerLongDistanceOffense(player, arrowItem.Strength);
			var defense = enemy.Defense;
			return CalcDamage(offense, defense, CalcDamageFactor(player, enemy), random);
		}

		public static int CalcEnemyCrystalArrowDamage(Player player, int arrowStrength, CharacterBase enemy, RandomBase random) {
			// Same calculation as the arrow path, but the strength is passed as a number, so no
			// item is needed.
			var offense = CalcPlayerLongDistanceOffense(player, arrowStrength);
			var defense = enemy.Defense;
			return CalcDamage(offense, defense, CalcDamageFactor(player, enemy), random);
		}

		public static int CalcEnemyEquipItemHitDamage(Player player, DungeonItem equipItem, CharacterBase enemy, RandomBase random) {
			Assert.IsTrue(equipItem.IsWeapon || equipItem.IsShield);
			// The item must be a weapon or shield, checked here and again inside the offense
			// calculation.
			var offense = CalcPlayerEquipmentThrowOffense(player, equipItem);
			var defense = enemy.Defense;
			return CalcDamage(offense, defense, CalcDamageFactor(player, enemy), random);
		}

		/// <summary>
		/// 敵のプレイヤーに与えるダメージを計算する
		/// 防御特性によるダメージの減算も行う
		/// </summary>
		public static int CalcPlayerDamage(Enemy enemy, CharacterBase player, RandomBase random) {
			// Enemy attacks are never critical here.
			var damage = CalcDamage(enemy, player, false, random);

			// 防御特性
			var ret = AbilityFactor.EnemyProtector(player, damage, enemy.Type);
			return System.Math.Max(1, ret);
		}

		/// <summary>
		/// 敵 -> 敵のダメージ計算
		/// </summary>
		public static int CalcEnemyDamageFromEnemy(Enemy enemy, CharacterBase targetEnemy, RandomBase random) {
			// No ability adjustment applies between enemies; only the core calculation with the
			// status factor.
			var ret = CalcDamage(enemy, targetEnemy, false, random);
			return ret;
		}
	}
}
