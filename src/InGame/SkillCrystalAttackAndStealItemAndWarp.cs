/*
 * Player-only skill that hands off to StealItemAndWarp with true as its flag.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class SkillCrystalAttackAndStealItemAndWarp : SkillBase
	{
		public SkillCrystalAttackAndStealItemAndWarp(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);

			yield return SkillCrystalStealItemAndWarp.StealItemAndWarp((Player)sender, true, sys);
		}
	}
}
