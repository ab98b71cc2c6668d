using System;
using System.Globalization;

namespace GeneratedCommon.Serialization
{
	/// <summary>レコードの数値フィールドの値 (なし、整数、浮動小数点数、真偽値) です。</summary>
	public readonly struct Number : IEquatable<Number>
	{
		/// <summary>
		/// Null is the first member, so its value is 0 and default(Number) is a null value.
		/// </summary>
		public enum NumberKind : byte { Null, Integer, Float, Boolean }

		readonly long _integer;
		readonly double _float;

		public NumberKind Kind { get; }
		public bool IsNull => Kind == NumberKind.Null;

		Number(long value) { Kind = NumberKind.Integer; _integer = value; _float = 0; }
		Number(double value) { Kind = NumberKind.Float; _integer = 0; _float = value; }
		Number(bool value) { Kind = NumberKind.Boolean; _integer = value ? 1 : 0; _float = 0; }

		/// <summary>
		/// A float is truncated toward zero (2.9 gives 2). The checked cast throws for NaN and for
		/// values outside the long range. A null value gives 0.
		/// </summary>
		public long ToInt64() => Kind == NumberKind.Float ? checked((long)_float) : _integer;
		/// <summary>
		/// Integer and Boolean values widen to double; a null value gives 0.0.
		/// </summary>
		public double ToDouble() => Kind == NumberKind.Float ? _float : _integer;
		/// <summary>
		/// A float counts as true when it is nonzero; a null value gives false.
		/// </summary>
		public bool ToBoolean() => Kind == NumberKind.Float ? _float != 0 : _integer != 0;

		public static implicit operator Number(int value) => new Number(value);
		public static implicit operator Number(int? value) => value.HasValue ? new Number(value.Value) : default;
		public static implicit operator Number(long value) => new Number(value);
		public static implicit operator Number(long? value) => value.HasValue ? new Number(value.Value) : default;
		public static implicit operator Number(byte value) => new Number(value);
		public static implicit operator Number(byte? value) => value.HasValue ? new Number(value.Value) : default;
		public static implicit operator Number(bool value) => new Number(value);
		public static implicit operator Number(bool? value) => value.HasValue ? new Number(value.Value) : default;
		public static implicit operator Number(double value) => new Number(value);
		public static implicit operator Number(double? value) => value.HasValue ? new Number(value.Value) : default;
		/// <summary>
		/// A float widens to double, so 0.1f is stored as 0.10000000149011612.
		/// </summary>
		public static implicit operator Number(float value) => new Number(value);
		public static implicit operator Number(float? value) => value.HasValue ? new Number(value.Value) : default;

		/// <summary>
		/// This conversion is implicit but can still throw, for example for Integer 3000000000 or
		/// Float 1e10. A null value gives 0 and does not throw.
		/// </summary>
		public static implicit operator int(Number value) => checked((int)value.ToInt64());
		public static implicit operator int?(Number value) => value.IsNull ? null : checked((int)value.ToInt64());
		public static implicit operator bool(Number value) => value.ToBoolean();
		public static explicit operator bool?(Number value) => value.IsNull ? null : value.ToBoolean();
		public static explicit operator long(Number value) => value.ToInt64();
		public static explicit operator long?(Number value) => value.IsNull ? null : value.ToInt64();
		/// <summary>
		/// The checked narrowing throws for values such as 256 or -1.
		/// </summary>
		public static explicit operator byte(Number value) => checked((byte)value.ToInt64());
		public static explicit operator byte?(Number value) => value.IsNull ? null : checked((byte)value.ToInt64());
		public static explicit operator double(Number value) => value.ToDouble();
		public static explicit operator double?(Number value) => value.IsNull ? null : value.ToDouble();
		/// <summary>
		/// Narrowing to float is unchecked, so a double beyond the float range becomes infinity.
		/// </summary>
		public static explicit operator float(Number value) => (float)value.ToDouble();
		public static explicit operator float?(Number value) => value.IsNull ? null : (float)value.ToDouble();

		/// <summary>
		/// The kinds must match, so Integer 1, Float 1.0 and Boolean true are all unequal.
		/// double.Equals treats NaN as equal to NaN.
		/// </summary>
		public bool Equals(Number other) => Kind == other.Kind && _integer == other._integer && _float.Equals(other._float);
		public override bool Equals(object obj) => obj is Number x && Equals(x);
		public override int GetHashCode() => (int)Kind ^ _integer.GetHashCode() ^ _float.GetHashCode();

		/// <summary>
		/// "R" writes a float so that it parses back to the same double. Booleans are written as
		/// lowercase true or false.
		/// </summary>
		public override string ToString() => Kind switch
		{
			NumberKind.Null => "null",
			NumberKind.Integer => _integer.ToString(CultureInfo.InvariantCulture),
			NumberKind.Float => _float.ToString("R", CultureInfo.InvariantCulture),
			_ => ToBoolean() ? "true" : "false",
		};
	}
}
