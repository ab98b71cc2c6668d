/*
 * A pair of current and maximum satiety with value equality. The constructor clamps both values,
 * and Equals, ==, != and GetHashCode all compare the same two fields.
 */
using System;

namespace InGame
{
	/// <summary>満腹度と最大満腹度の組 (値は変わりません)。満腹度は 0 から最大満腹度までに収めます。</summary>
	public struct SatietyData : IEquatable<SatietyData>
	{
		public SatietyData(int satiety, int maxSatiety)
		{
			// Worked examples: (150, 100) gives 100/100, (-5, 100) gives 0/100, and (10, -3) gives
			// max 0, so satiety becomes 0.
			MaxSatiety = Math.Max(0, maxSatiety);
			Satiety = Math.Max(0, Math.Min(satiety, MaxSatiety));
		}

		public int Satiety { get; private set; }

		public int MaxSatiety { get; private set; }

		public bool Equals(SatietyData other)
		{
			return Satiety == other.Satiety && MaxSatiety == other.MaxSatiety;
		}

		public override bool Equals(object obj)
		{
			return obj is SatietyData other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Multiplying by 397 before the XOR keeps pairs such as 3/5 and 5/3 from hashing
			// alike.
			return Satiety * 397 ^ MaxSatiety;
		}

		public static bool operator ==(SatietyData a, SatietyData b) { return a.Equals(b); }

		public static bool operator !=(SatietyData a, SatietyData b) { return !a.Equals(b); }

		public override string ToString()
		{
			return string.Format("{0}/{1}", Satiety, MaxSatiety);
		}
	}
}
