/*
 * Stores a percentage as a double in hundredths and scales numbers by it; unlike PerMillion and
 * Permyriad, the value is a double, so fractions are kept and nothing is truncated.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 100を分母とする百分率を扱う構造体です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct Percentage : ITypeAlias<double>, IEquatable<global::GeneratedCommon.CommonTypes.Percentage>
	{
		const int Denominator = 100;

		public static readonly Percentage Unit = new(100);

		readonly double _value;

		public static double operator *(int x, Percentage y) => x * y._value / (double) Denominator;
		public static double operator *(double x, Percentage y) => x * y._value / Denominator;
		public static double operator *(Percentage x, int y) => y * x._value / (double) Denominator;
		public static double operator *(Percentage x, double y) => y * x._value / Denominator;
		/// <summary>
		/// Divides once by 100 to stay in percent, e.g. 50 × 20 gives 1000 / 100 = 10, since 0.5 ×
		/// 0.2 = 0.1.
		/// </summary>
		public static Percentage operator *(Percentage x, Percentage y) => new(x._value * y._value / Denominator);

		/// <summary>
		/// Value is a double, so the division by the int constant is floating-point: 25 gives 0.25.
		/// </summary>
		public double Quotient => Value / Denominator;
		public double Value => _value;
		object ITypeAlias.Value => _value;

		public Percentage(double value)
		{
			_value = value;
		}

		public static explicit operator double(Percentage x) => x._value;
		public static explicit operator Percentage(double x) => new(x);
		/// <summary>
		/// == compares the doubles directly, so two NaN values are unequal by == yet equal by
		/// Equals.
		/// </summary>
		public static bool operator ==(Percentage x, Percentage y) => x._value == y._value;
		public static bool operator !=(Percentage x, Percentage y) => x._value != y._value;

		public bool Equals(Percentage other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Percentage x && _value.Equals(x._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
