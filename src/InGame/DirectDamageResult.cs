/*
 * Holds a hit flag and damage fixed in advance; the constructor forces damage to 0 on a miss, so
 * no missed result carries damage.
 */
namespace InGame
{
	/// <summary>
	/// 敵の直接攻撃の結果 (命中とダメージ)。行動を決めたときに乱数で決めておき、リプレイでも同じになるようにします。
	/// </summary>
	public struct DirectDamageResult
	{
		public DirectDamageResult(bool isHit, int damage)
		{
			IsHit = isHit;
			Damage = isHit ? damage : 0;
		}

		public bool IsHit { get; private set; }

		public int Damage { get; private set; }

		public static DirectDamageResult Miss
		{
			get { return new DirectDamageResult(false, 0); }
		}
	}
}
