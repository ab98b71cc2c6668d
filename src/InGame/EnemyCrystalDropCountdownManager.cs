/*
 * Decides whether a defeated crystal-carrying enemy drops a crystal by combining a random roll
 * with a pity countdown kept in Counter. Decide is the only step that advances the countdown. Any
 * drop, rolled or forced, clears Counter back to null, so the next miss starts a fresh count.
 */
using System;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// 敵のクリスタルドロップの救済カウンター。クリスタルを落とす敵を倒しても落ちなかった回数を数え、
	/// 落ちる見込みの回数（100 / 確率）の PityFactor 倍に達したら確率にかかわらず落とします。
	/// Counter は救済までの残り回数で、null のときは数えていません（直前に落ちた、またはまだ倒していない）。
	/// </summary>
	public class EnemyCrystalDropCountdownManager
	{
		/// <summary>救済までの回数は、落ちる見込みの回数のこの倍</summary>
		public const int PityFactor = 2;

		public EnemyCrystalDropCountdownManager()
			: this(null)
		{
		}

		/// <summary>中断データから再開します。</summary>
		public EnemyCrystalDropCountdownManager(int? counter)
		{
			Counter = counter;
		}

		/// <summary>救済までの残りの回数</summary>
		public int? Counter { get; private set; }

		/// <summary>
		/// クリスタルを落とす敵を倒したときに呼びます。確率 probabilityPercent (%) で抽選し、
		/// 救済を含めてクリスタルを落とすかを返します。
		/// </summary>
		public bool Decide(int probabilityPercent, RandomBase random)
		{
			// Zero or negative never drops and leaves Counter untouched, which also keeps
			// GetCountdownCount from dividing by zero.
			if (probabilityPercent <= 0)
				return false;

			if (Utils.IsFire(probabilityPercent, random))
			{
				Reset();
				return true;
			}

			// Example: at 30% the count is ceil(100/30)*2 = 8, so the first miss stores 7 and the
			// eighth miss in a row reaches 0 and forces a drop.
			var counter = (Counter ?? GetCountdownCount(probabilityPercent)) - 1;
			if (counter <= 0)
			{
				Reset();
				return true;
			}

			Counter = counter;
			return false;
		}

		/// <summary>クリスタルが落ちたので数え直します。</summary>
		public void Reset()
		{
			Counter = null;
		}

		public static int GetCountdownCount(int probabilityPercent)
		{
			if (probabilityPercent >= 100)
				return 1;
			return (int)Math.Ceiling(100.0 / probabilityPercent) * PityFactor;
		}
	}
}
