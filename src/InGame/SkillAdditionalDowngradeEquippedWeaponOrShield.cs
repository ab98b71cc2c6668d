/*
 * Adds an effect to an enemy's hit that only the Player can receive. Apply runs
 * DowngradeEquippedWeaponOrShield from the base class, passes its result to LogResult, and yields
 * until that coroutine finishes.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>通常攻撃に付く効果: 当たったプレイヤーの武器か盾のどちらかを Value1 だけさびさせる。</summary>
	public class SkillAdditionalDowngradeEquippedWeaponOrShield : SkillDowngradeEquippedItemBase
	{
		public SkillAdditionalDowngradeEquippedWeaponOrShield(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override bool IsAdditional { get { return true; } }

		public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
		{
			var player = target as Player;
			if (player == null)
			{
				yield break;
			}

			yield return DowngradeEquippedWeaponOrShield(player, sys).LogResult(sys);
		}
	}
}
