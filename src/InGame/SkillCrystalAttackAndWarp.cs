/*
 * The player attacks the enemy in front, or swings when there is none in reach, and then warps in
 * both cases.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class SkillCrystalAttackAndWarp : SkillBase
	{
		public SkillCrystalAttackAndWarp(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);
			var player = (Player)sender;
			var target = sys.FindEnemy(sender.Front());
			if (target != null && player.IsReachAttack(player.Dir, sys.Floor))
			{
				yield return ProcPlayerDirectAttack.Run(player, target, sys);
			}
			else
			{
				yield return ProcPlayerSwing.Run(player, sys);
			}

			// The warp runs after either branch, so a swing at nothing still moves the player.
			yield return sys.Warp(sender);
		}
	}
}
