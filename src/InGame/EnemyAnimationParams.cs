/*
 * Immutable holder for the three hit frame numbers an enemy animation uses; the values are set
 * once in the constructor and are read-only afterwards.
 */
namespace InGame
{
	/// <summary>敵のアニメーションで、攻撃・スキル・射撃が当たる (効果を出す) フレームの番号。</summary>
	public class EnemyAnimationParams
	{
		/// <summary>
		/// Arguments map one-to-one to the properties, in attack, skill, shoot order.
		/// </summary>
		public EnemyAnimationParams(int attackHitStartFrameNo, int skillHitStartFrameNo, int shootHitStartFrameNo)
		{
			AttackHitStartFrameNo = attackHitStartFrameNo;
			SkillHitStartFrameNo = skillHitStartFrameNo;
			ShootHitStartFrameNo = shootHitStartFrameNo;
		}

		/// <summary>斬りつけが当たるフレーム。</summary>
		public int AttackHitStartFrameNo { get; private set; }

		/// <summary>スキルの効果を出すフレーム。</summary>
		public int SkillHitStartFrameNo { get; private set; }

		/// <summary>矢を放つフレーム。</summary>
		public int ShootHitStartFrameNo { get; private set; }
	}
}
