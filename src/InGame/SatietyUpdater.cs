using System;

namespace InGame
{
	/// <summary>
	/// 満腹度の減り方。1 ターンに 1/<see cref="TurnsPerSatiety"/> ずつ減り、端数は次のターンへ持ち越します。
	/// 端数は中断データに保存されます。
	/// </summary>
	public class SatietyUpdater
	{
		/// <summary>満腹度 1 が減るまでのターン数 (減少率 1.0 のとき)。</summary>
		public const int TurnsPerSatiety = 10;

		/// <summary>端数の単位 (満腹度 1 = この値)。</summary>
		const int Unit = 1000;

		int _fraction;

		public SatietyUpdater()
			: this(0)
		{
		}

		/// <summary>中断データの端数から再開します。</summary>
		public SatietyUpdater(int interruptionData)
		{
			// A negative saved fraction is read as 0.
			_fraction = Math.Max(0, interruptionData);
		}

		/// <summary>1 ターン分の満腹度の減りを返します。rate は減り方の倍率 (特性で小さくなります)。</summary>
		public int Update(float rate)
		{
			// At rate 1.0, delta is 100, giving 1 satiety every 10 turns. At 0.5 it is 50, giving
			// 1 every 20 turns. A negative rate counts as 0.
			var delta = (int)Math.Round((double)Unit * Math.Max(0.0f, rate) / TurnsPerSatiety);
			_fraction += delta;
			var consumption = _fraction / Unit;
			// The remainder below Unit carries into the next turn, and it is the value
			// ToInterruptionData saves.
			_fraction %= Unit;
			return consumption;
		}

		public int ToInterruptionData()
		{
			return _fraction;
		}
	}
}
