/*
 * Pairs a top and a bottom value of any IConvertible type; ToProgress divides them as doubles, so
 * a zero bottom gives infinity or NaN.
 */
using System;

namespace WelneLio.Common
{
	/// <summary>分数 (進み具合など) です。</summary>
	public sealed class Fraction<T> where T : IConvertible
	{
		public T Top { get; }
		public T Bottom { get; }

		public Fraction(T top, T bottom)
		{
			Top = top;
			Bottom = bottom;
		}

		/// <summary>Top / Bottom。</summary>
		public double ToProgress() => Top.ToDouble(null) / Bottom.ToDouble(null);
	}
}
