/*
 * Wraps a plain double multiplier with no fixed denominator, so 1.5 means one and a half times;
 * multiplying by a double returns a double, and two ratios multiply into a Ratio.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 比率を扱う構造体です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct Ratio : ITypeAlias<double>, IEquatable<global::GeneratedCommon.CommonTypes.Ratio>
	{
		readonly double _value;

		public static double operator *(double x, Ratio y) => x * y._value;
		public static double operator *(Ratio x, double y) => y * x._value;
		public static Ratio operator *(Ratio x, Ratio y) => new(x._value * y._value);

		public double Value => _value;
		object ITypeAlias.Value => _value;

		public Ratio(double value)
		{
			_value = value;
		}

		public static explicit operator double(Ratio x) => x._value;
		public static explicit operator Ratio(double x) => new(x);
		/// <summary>
		/// == compares the doubles directly, so two NaN values are unequal by == while Equals
		/// treats them as equal.
		/// </summary>
		public static bool operator ==(Ratio x, Ratio y) => x._value == y._value;
		public static bool operator !=(Ratio x, Ratio y) => x._value != y._value;

		public bool Equals(Ratio other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Ratio x && _value.Equals(x._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
