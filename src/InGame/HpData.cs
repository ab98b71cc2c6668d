/*
 * Value type that pairs current and max HP and compares them field by field.
 */
using System;

namespace InGame
{
	/// <summary>HP と最大 HP の組 (値は変わりません)。</summary>
	public struct HpData : IEquatable<HpData>
	{
		public HpData(int hp, int maxHp)
		{
			Hp = hp;
			MaxHp = maxHp;
		}

		public int Hp { get; private set; }

		public int MaxHp { get; private set; }

		public bool Equals(HpData other)
		{
			return Hp == other.Hp && MaxHp == other.MaxHp;
		}

		public override bool Equals(object obj)
		{
			return obj is HpData other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Example: 10/20 hashes to 10*397 ^ 20 = 3970 ^ 20 = 3990, and ToString gives "10/20".
			return Hp * 397 ^ MaxHp;
		}

		public static bool operator ==(HpData a, HpData b) { return a.Equals(b); }

		public static bool operator !=(HpData a, HpData b) { return !a.Equals(b); }

		public override string ToString()
		{
			return string.Format("{0}/{1}", Hp, MaxHp);
		}
	}
}
