/*
 * Wraps an array as a distinct value type whose equality compares array references, not elements,
 * so wrappers around two different arrays with the same contents are unequal.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct Array<T> : ITypeAlias<T[]>, IEquatable<global::GeneratedCommon.CommonTypes.Array<T>>
	{
		readonly T[] _value;

		public T[] Value => _value;
		object ITypeAlias.Value => _value;

		public Array(T[] value)
		{
			_value = value;
		}

		public static explicit operator T[](Array<T> x) => x._value;
		public static explicit operator Array<T>(T[] x) => new(x);
		public static bool operator ==(Array<T> x, Array<T> y) => x._value == y._value;
		public static bool operator !=(Array<T> x, Array<T> y) => x._value != y._value;

		/// <summary>
		/// Object.Equals on an array is reference equality; a default wrapper equals only another
		/// whose array is null.
		/// </summary>
		public bool Equals(Array<T> other) => _value == null ? other._value == null : ((object) _value).Equals(other._value);
		public override bool Equals(object obj) => obj is Array<T> x && (_value == null ? x._value == null : ((object) _value).Equals(x._value));
		/// <summary>
		/// A null array hashes to 0.
		/// </summary>
		public override int GetHashCode() => ((object) _value)?.GetHashCode() ?? 0;
	}
}
