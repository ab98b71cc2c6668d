/*
 * A player crystal strike on the enemy in front; if the hit leaves the enemy alive and damaged and
 * not Swelling, a Value2 check may also apply HalfSpeed. A miss in reach swings.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class SkillCrystalAttackAndHalfSpeed : SkillBase
	{
		public SkillCrystalAttackAndHalfSpeed(Skill skill, SkillOwner skillOwner)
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
				var oldHp = target.Hp;
				yield return ProcPlayerDirectAttack.Run(player, target, sys);
				// The Hp comparison skips HalfSpeed when the enemy died or took no damage.
				if (target.Hp > 0 && target.Hp != oldHp && !target.IsStatus(StatusType.Swelling) && sys.IsFire(Value2))
				{
					// Value1 becomes the only parameter of the HalfSpeed skill, applied to the
					// enemy.
					var s = new SkillHalfSpeed(new Skill(SkillType.HalfSpeed, new[] { Value1 }), Owner);
					yield return (s.Use(target, sys));
				}
			}
			else
			{
				yield return ProcPlayerSwing.Run(player, sys);
			}
		}
	}
}
