using System;

namespace InGame
{
	/// <summary>
	/// HP の自然回復。毎ターン最大 HP の 1/healingSetting ずつ回復し (healingSetting ターンで全快)、
	/// 端数は次のターンへ持ち越します。端数は中断データに保存されます。
	/// </summary>
	public class HpNaturalHealingUpdater
	{
		int _maxHp;
		readonly int _healingSetting;

		public HpNaturalHealingUpdater(int maxHp, int healingSetting, int initialFraction)
		{
			_maxHp = Math.Max(0, maxHp);
			// Clamped to 1 so the division and remainder below never divide by zero.
			_healingSetting = Math.Max(1, healingSetting);
			HpFraction = Math.Max(0, initialFraction);
		}

		/// <summary>回復の端数 (最大 HP × ターン数の余り)。</summary>
		public int HpFraction { get; private set; }

		/// <summary>1 ターン分の回復量を返します。</summary>
		public int NextTurn()
		{
			// Example: max HP 100 and setting 30 heal 3, 3, 4 over three turns with fraction 10,
			// 20, 0, so 100 over 30 turns.
			var total = HpFraction + _maxHp;
			HpFraction = total % _healingSetting;
			return total / _healingSetting;
		}

		public void UpdateMaxHp(int maxHp)
		{
			_maxHp = Math.Max(0, maxHp);
		}
	}
}
