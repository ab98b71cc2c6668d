/*
 * A front attack that always hits. The public overloads all feed one private core with isAlwaysHit
 * set to true, and differ only in crits and damage factor. When no enemy is in reach, the player
 * swings instead.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class SkillCrystalAttackFront : SkillBase
	{
		public SkillCrystalAttackFront(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);

			// Value1 is a percentage: 150 gives a 1.5 damage factor.
			var damageFactor = Value1 / 100f;
			yield return PlayerAlwaysHitAttack((Player)sender, damageFactor, sys);
		}

		public static IEnumerator PlayerAlwaysHitAttack(Player player, MainSystem sys)
		{
			yield return PlayerAlwaysHitAttack(player, true, false, 1, sys);
		}

		public static IEnumerator PlayerAlwaysHitAttack(Player player, float damageFactor, MainSystem sys)
		{
			yield return PlayerAlwaysHitAttack(player, true, false, damageFactor, sys);
		}

		public static IEnumerator PlayerAlwaysHitAttack(Player player, bool isAlwaysCritical, MainSystem sys)
		{
			yield return PlayerAlwaysHitAttack(player, true, isAlwaysCritical, 1, sys);
		}

		/// <summary>
		/// Shared core: it attacks the enemy in front when one is in reach, and swings otherwise.
		/// </summary>
		private static IEnumerator PlayerAlwaysHitAttack(Player player, bool isAlwaysHit, bool isAlwaysCritical, float damageFactor, MainSystem sys)
		{
			var target = sys.FindEnemy(player.Front());
			if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
			{
				yield return ProcPlayerDirectAttack.Run(player, target, isAlwaysHit, isAlwaysCritical, damageFactor, sys);
			}
			else
			{
				yield return ProcPlayerSwing.Run(player, sys);
			}
		}
	}
}
