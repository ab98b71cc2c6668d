/*
 * Provides shared combat coroutines. The public damage entry points build a DamageCause and a
 * deep-sleep wake flag, then all run Damage. Damage zeroes hits on a God-status player, lowers HP
 * and plays the damage popup. It then runs DieIf, which finishes a defeated enemy: vanish
 * animation, OnDied, then experience and level data for a player kill or a log message otherwise.
 * Also handles cursing an equipped item, the resist popup and enemy transformation, which removes
 * the enemy and places a new one of another master at the same location and facing.
 */
using System;
using System.Collections;
using System.Linq;
using WelneLio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public static class Proc
	{
		/// <summary>
		/// Enemies never get the flag; any other target gets it only while in DeepSleep and when
		/// the master probability draw succeeds.
		/// </summary>
		private static bool DrawWakeUpDeepSleepProbability(CharacterBase target, MainSystem sys)
		{
			if (target is Enemy)
				return false;
			return target.IsStatus(StatusType.DeepSleep)
				&& sys.IsFire(sys.DungeonSettingMaster.DeepSleepWakeUpProbability);
		}

        public static IEnumerator DirectDamage(Player player, CharacterBase target, int damage, bool isCritical, CauseType causeType, MainSystem sys)
        {
			// The ability only tags the cause with TrapAbsorbed; the damage amount is passed on
			// unchanged here.
			bool isAbsorbed = causeType == CauseType.Trap && player.HasAbility(AbilityType.TrapDamageAbsorbed);
			bool isWakeUpDeepSleep = DrawWakeUpDeepSleepProbability(target, sys);
			var cause = new DamageCause(causeType, player.Name, isAbsorbed ? CauseAttribute.TrapAbsorbed : CauseAttribute.None);
			return Damage(player, target, damage, isCritical, cause, isWakeUpDeepSleep, false, sys);
		}

		public static IEnumerator DirectDamage(Enemy enemy, CharacterBase target, int damage, MainSystem sys)
		{
			var cause = new DamageCause(CauseType.Enemy, enemy.Name);
			var isWakeUpDeepSleep = DrawWakeUpDeepSleepProbability(target, sys);
			return Damage(enemy, target, damage, false, cause, isWakeUpDeepSleep, false, sys);
		}

		public static IEnumerator DamageByItemThrowing(Player player, CharacterBase target, int damage, string itemName, MainSystem sys)
		{
			var cause = new DamageCause(CauseType.PlayerItemThrowing, itemName);
			var isWakeUpDeepSleep = DrawWakeUpDeepSleepProbability(target, sys);
			return Damage(player, target, damage, false, cause, isWakeUpDeepSleep, false, sys);
		}

		public static IEnumerator DamageBySkill(CharacterBase sender, CharacterBase target, int damage, SkillOwner skillOwner, MainSystem sys)
		{
			var cause = skillOwner.ToDamageCause();
			return DamageBySkill(sender, target, damage, cause, false, sys);
		}
		public static IEnumerator DamageBySkill(CharacterBase sender, CharacterBase target, int damage, DamageCause cause, bool isLostExp, MainSystem sys)
		{
			return Damage(sender, target, damage, false, cause, false, isLostExp, sys);
		}

		public static IEnumerator DamageSpecial(CharacterBase target, int damage, DamageCause cause, MainSystem sys)
		{
			// No sender, so a kill through this path takes the sender-null message branch in
			// DieIf.
			return Damage(null, target, damage, false, cause, false, false, sys);
		}

		private static IEnumerator Damage(CharacterBase sender, CharacterBase target, int damage, bool isCritical, DamageCause cause, bool isWakeUpDeepSleep, bool isLostExp, MainSystem sys)
		{
			// Only the player is protected by God status; an enemy with it still takes full
			// damage.
			if (target is Player && target.IsStatus(StatusType.God))
			{
				damage = 0;
			}

			target.DamageHp(damage, cause, sys.Random);

			var damageDir = target.Dir;
			var walkDir = target.Dir;
			// A blind enemy that survives staggers in a random direction, while damageDir stays
			// its current facing.
			if (target is Enemy && target.Hp > 0 && target.IsBlindness)
			{
				walkDir = Dirs.RandomDir(sys.Random);
			}
			yield return target.ActionDamageWithPopup(damage, isCritical, isWakeUpDeepSleep, damageDir, walkDir, sys);
			yield return DieIf(sender, target, isLostExp, sys);
		}

		public static IEnumerator DieIf(CharacterBase attacker, CharacterBase target, bool isLostExp, MainSystem sys)
		{
			// Does nothing unless the target is an enemy with HP at or below 0.
			if (target.Hp <= 0 && target is Enemy)
			{
				var targetEnemy = (Enemy)target;
				var dieCauseType = (attacker is Player) ? DieCauseType.Player : DieCauseType.Others;

				if (!targetEnemy.IsBoss)
				{
					sys.Play(SoundEffects.EnemyDie);

					// 消えるアニメーション
					yield return CAction.DeadEnemy(targetEnemy);
				}

				// OnDied runs after the vanish animation; bosses skip the sound and animation but
				// still die here.
				target.OnDied(dieCauseType, sys);

				if (attacker is Player)
				{
					// 経験値プラス

					// 倒された敵からは経験値を得られない判定
					if (isLostExp)
					{
						sys.Msg.DieEnemy(target, 0);
					}
					else
					{
						// 特性・アイテム・満腹度による経験値アップ
						var exp = AbilityFactor.ExpUp(attacker, target.Exp);

						// 経験値ボーナスの計算
						var expBonus = attacker.ExpBonus;
						// The bonus is a percentage rounded up, e.g. exp 10 with bonus 15 adds
						// ceil(1.5) = 2 for 12 in total.
						if (expBonus > 0)
						{
							exp += (int)Math.Ceiling(exp * expBonus / 100.0);
						}

						sys.Msg.DieEnemy(target, exp);

						var levelMaster = sys.MasterGetter.PlayerExpTable;
						// The table is queried for the total after gain; the first item minus the
						// current level is passed as the level change.
						var expInfo = levelMaster.CalcExpInfo(attacker.Exp + exp);

						attacker.ObtainExp(exp, expInfo.Item1 - attacker.LevelValue, expInfo.Item2, expInfo.Item3, sys.Random);
					}
				}
				else if (attacker == null || attacker is Enemy)
				{
					// An enemy that killed itself gets no message; an attacker that is neither
					// player, enemy nor null gets none either.
					if (!ReferenceEquals(attacker, target))
					{
						if (attacker == null)
						{
							sys.Message(string.Format(TermDefinition.DungeonPage.DefeatPlayerMessageFormat, target.Name));
						}
						else
						{
							sys.Message(string.Format(TermDefinition.DungeonPage.MonsterDefeatMonsterMessageFormat, target.Name));
						}
					}
				}
			}
		}

		public static IEnumerator CurseEquipment(Player player, MainSystem sys)
		{
			// 装備の中から、ランダムに1つ呪われる
			var candidates = (new DungeonItem[] { player.EquippedWeapon, player.EquippedShield, player.EquippedAccessory })
				.CollectNotNull()
				.Where(e => !e.IsCursed)
				.ToArray();

			if (candidates.Length == 0)
			{
				yield break;
			}
			var curseItem = candidates.Choose(sys.Random);
			sys.Message(string.Format(TermDefinition.DungeonPage.GotCursedMessageFormat, curseItem.GetDungeonItemName()));

			sys.Play(SoundEffects.PlayerEquipmentCursed);
			curseItem.SetCurse();
			yield return new WaitForSeconds(1.2f);
		}

		public static IEnumerator EffectPopupResist(CharacterBase target, MainSystem sys, bool isShowLogMessage = true)
		{
			sys.Play(SoundEffects.EffectResist);

			if (isShowLogMessage)
			{
				sys.Message(string.Format(TermDefinition.DungeonPage.Skill_Resist, target.Name));
			}
			yield return EffectAnim.PopupResist(target);
			// A short pause after the popup, on top of whatever time the popup itself takes.
			yield return new WaitForSeconds(0.2f);
		}

		private static IEnumerator TransformEnemyInternal(Enemy sourceEnemy, EnemyMaster targetEnemyMaster, MainSystem sys)
		{
			Assert.IsNotNull(targetEnemyMaster);
			// Bosses and quad enemies are never transformed; no effect or message is shown.
			if (sourceEnemy.IsBoss || sourceEnemy.IsQuad)
			{
				yield break;
			}

			var sourceLoc = sourceEnemy.Loc;
			var sourceDir = sourceEnemy.Dir;
			// The old enemy is removed through the System death cause before its replacement is
			// placed, reusing the saved location and facing.
			sourceEnemy.OnDied(DieCauseType.System, sys);

			sys.PlaceEnemy(targetEnemyMaster.Id, sourceLoc, sourceDir, true);

			sys.Play(SoundEffects.EffectTransformation);
			yield return SSEffect.Smoke(sourceLoc);
		}

		private static IEnumerator TransformEnemyInternal(Enemy sourceEnemy, int targetEnemyMasterId, MainSystem sys)
		{
			var enemyMaster = sys.MasterGetter.FindEnemyMaster(targetEnemyMasterId);
			// An id with no master found ends silently.
			if (enemyMaster != null)
			{
				yield return TransformEnemyInternal(sourceEnemy, enemyMaster, sys);
			}
		}

		public static IEnumerator TryTransformEnemySpecifically(CharacterBase sourceCharacter, int targetEnemyMasterId, MainSystem sys)
		{
			var sourceEnemy = sourceCharacter as Enemy;
			if (sourceEnemy == null)
			{
				yield break;
			}

			// A resist ability check runs first; success shows the resist popup and leaves the
			// enemy unchanged.
			if (sourceEnemy.Guard(AbilityType.TransformationNullification, sys.Random))
			{
				// 特性[しんか抵抗]で回避
				yield return EffectPopupResist(sourceEnemy, sys);
				yield break;
			}

			yield return TransformEnemyInternal(sourceEnemy, targetEnemyMasterId, sys);
		}

		public static IEnumerator TryTransformEnemy(CharacterBase sourceCharacter, EnemyTransformationType enemyTransformationType, MainSystem sys)
		{
			var sourceEnemy = sourceCharacter as Enemy;
			if (sourceEnemy == null)
			{
				yield break;
			}

			if (sourceEnemy.Guard(AbilityType.TransformationNullification, sys.Random))
			{
				// 特性[しんか抵抗]で回避
				yield return EffectPopupResist(sourceEnemy, sys);
				yield break;
			}

			// The enemy's own id is excluded so the transformation always changes its kind;
			// FloorPopupOnly limits the pick to enemies listed for the floor, and a null result
			// leaves the enemy unchanged.
			Predicate<EnemyMaster> isExclude = e => e.Id == sourceEnemy.Id;// 元敵は除外

			var onlyFloorPopup = enemyTransformationType == EnemyTransformationType.FloorPopupOnly;
			var targetEnemyMasterId = sys.PickUpEnemyTransformationId(isExclude, onlyFloorPopup);

			if (targetEnemyMasterId != null)
			{
				yield return TransformEnemyInternal(sourceEnemy, targetEnemyMasterId.Value, sys);
			}
		}
	}
}
