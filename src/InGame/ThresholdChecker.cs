namespace InGame
{
	/// <summary>値が最大値の何 % 以下かを調べます (HP や満腹度の警告)。</summary>
	public class ThresholdChecker
	{
		readonly int _percent;

		public ThresholdChecker(int percent)
		{
			_percent = percent;
		}

		/// <summary>value が max の閾値 (%) 以下なら true。</summary>
		public bool EqualOrLessThan(int value, int max)
		{
			// Computed in long so that value * 100 cannot overflow int. Example: 20 of 100 with
			// 20% gives 2000 <= 2000, which is true.
			return (long)value * 100 <= (long)max * _percent;
		}
	}
}
