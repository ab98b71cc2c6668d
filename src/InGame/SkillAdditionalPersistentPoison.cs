/*
 * Overrides Status_Apply from SkillPersistentPoison so that every hit calls Run on the target with
 * the flags true and false. IsAdditional marks it as an effect attached to a hit.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 通常攻撃に付く効果: 当たった相手を Value1 ターンの継続毒にする。
	/// 攻撃のたびに起こるので、「すでに継続毒」のメッセージは出しません。
	/// </summary>
	public class SkillAdditionalPersistentPoison : SkillPersistentPoison
	{
		public SkillAdditionalPersistentPoison(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override bool IsAdditional { get { return true; } }

		protected override IEnumerator Status_Apply(CharacterBase sender, CharacterBase target, MainSystem sys)
		{
			return Run(target, true, false, sys);
		}
	}
}
