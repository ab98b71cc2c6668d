/*
 * Stores a fraction as an integer count of ten-thousandths, scales numbers by it, and builds one
 * from a numerator and denominator through the Division overloads.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 10,000を分母とする万分率を扱う構造体です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct Permyriad : ITypeAlias<int>, IEquatable<global::GeneratedCommon.CommonTypes.Permyriad>
	{
		const int Denominator = 10000;

		public static readonly Permyriad Unit = new(10000);

		readonly int _value;

		/// <summary>
		/// Widens to long before multiplying, e.g. 200 × 2500 gives 500000 / 10000 = 50.0.
		/// </summary>
		public static double operator *(int x, Permyriad y) => (long) x * y._value / (double) Denominator;
		public static double operator *(double x, Permyriad y) => x * y._value / Denominator;
		public static double operator *(Permyriad x, int y) => (long) y * x._value / (double) Denominator;
		public static double operator *(Permyriad x, double y) => y * x._value / Denominator;
		/// <summary>
		/// Truncates the result, e.g. 3333 × 3333 gives 11108889 / 10000 = 1110.
		/// </summary>
		public static Permyriad operator *(Permyriad x, Permyriad y) => new((int) ((long) x._value * y._value / Denominator));

		/// <summary>
		/// Integer division truncates toward zero, e.g. 1 of 3 gives 10000 / 3 = 3333; a zero
		/// denominator throws DivideByZeroException in the int and long overloads.
		/// </summary>
		public static Permyriad Division(int numerator, int denominator) => new((int) ((long) numerator * Denominator / denominator));
		public static Permyriad Division(long numerator, long denominator) => new((int) (numerator * Denominator / denominator));
		/// <summary>
		/// The float and double overloads also drop the fraction in the int cast, e.g. 2 of 3 gives
		/// 6666.67, stored as 6666.
		/// </summary>
		public static Permyriad Division(float numerator, float denominator) => new((int) (numerator * Denominator / denominator));
		public static Permyriad Division(double numerator, double denominator) => new((int) (numerator * Denominator / denominator));

		public double Quotient => Value / (double) Denominator;
		public int Value => _value;
		object ITypeAlias.Value => _value;

		public Permyriad(int value)
		{
			_value = value;
		}

		public static explicit operator int(Permyriad x) => x._value;
		public static explicit operator Permyriad(int x) => new(x);
		public static bool operator ==(Permyriad x, Permyriad y) => x._value == y._value;
		public static bool operator !=(Permyriad x, Permyriad y) => x._value != y._value;

		public bool Equals(Permyriad other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Permyriad x && _value.Equals(x._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
