/*
 * Stores a fraction as an integer count of millionths and scales numbers by it: multiplying by an
 * int or double returns a double, and multiplying two PerMillion values gives a PerMillion.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 1,000,000を分母とする単位をマネージする構造体です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct PerMillion : ITypeAlias<int>, IEquatable<global::GeneratedCommon.CommonTypes.PerMillion>
	{
		const int Denominator = 1000000;

		public static readonly PerMillion Unit = new(1000000);

		readonly int _value;

		/// <summary>
		/// The int is widened to long before multiplying so the product cannot overflow, e.g. 3 ×
		/// 250000 gives 750000 / 1000000 = 0.75.
		/// </summary>
		public static double operator *(int x, PerMillion y) => (long) x * y._value / (double) Denominator;
		public static double operator *(double x, PerMillion y) => x * y._value / Denominator;
		public static double operator *(PerMillion x, int y) => (long) y * x._value / (double) Denominator;
		public static double operator *(PerMillion x, double y) => y * x._value / Denominator;
		/// <summary>
		/// Uses long for the product and then truncates toward zero: 500000 × 500000 gives
		/// 250000000000 / 1000000 = 250000, a quarter.
		/// </summary>
		public static PerMillion operator *(PerMillion x, PerMillion y) => new((int) ((long) x._value * y._value / Denominator));

		public double Quotient => Value / (double) Denominator;
		public int Value => _value;
		object ITypeAlias.Value => _value;

		public PerMillion(int value)
		{
			_value = value;
		}

		public static explicit operator int(PerMillion x) => x._value;
		public static explicit operator PerMillion(int x) => new(x);
		public static bool operator ==(PerMillion x, PerMillion y) => x._value == y._value;
		public static bool operator !=(PerMillion x, PerMillion y) => x._value != y._value;

		public bool Equals(PerMillion other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is PerMillion x && _value.Equals(x._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
