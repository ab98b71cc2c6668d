/*
 * Adds an effect to an enemy's hit. Apply ignores any target that is not the Player; otherwise it
 * yields Proc.CurseEquipment, so the attack waits until that step finishes.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>通常攻撃に付く効果: 当たったプレイヤーの装備 (呪われていないもの) を一つ呪う。</summary>
	public class SkillAdditionalCurseEquipment : SkillBase
	{
		public SkillAdditionalCurseEquipment(Skill skill, SkillOwner skillOwner)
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

			yield return Proc.CurseEquipment(player, sys);
		}
	}
}
