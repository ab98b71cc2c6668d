/*
 * Gives an int a type tag, so ids tied to different associated types need an explicit cast to mix,
 * while keeping integer arithmetic, equality and hashing. TAssociated is used by no member; it
 * only separates the types, so Id<A> and Id<B> with the same number are unequal through object
 * Equals, because the boxed value fails the type test.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// ID を指し示す型変換です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct Id<TAssociated> : ITypeAlias<int>, IEquatable<global::GeneratedCommon.CommonTypes.Id<TAssociated>>
	{
		readonly int _value;
		/// <summary>
		/// Prints only the number, without the type.
		/// </summary>
		public override string ToString() => _value.ToString();
		public global::WelneLio.Inventories.Identity ToIdentity() => new(_value);
		/// <summary>
		/// Adds to the raw integer; overflow follows the build's checked setting and wraps when
		/// unchecked.
		/// </summary>
		public static global::GeneratedCommon.CommonTypes.Id<TAssociated> operator +(global::GeneratedCommon.CommonTypes.Id<TAssociated> id, int x) => new(id.Value + x);
		public static global::GeneratedCommon.CommonTypes.Id<TAssociated> operator -(global::GeneratedCommon.CommonTypes.Id<TAssociated> id, int x) => new(id.Value - x);
		/// <summary>
		/// ++ and -- reuse + and -, so incrementing Id 5 gives Id 6.
		/// </summary>
		public static global::GeneratedCommon.CommonTypes.Id<TAssociated> operator ++(global::GeneratedCommon.CommonTypes.Id<TAssociated> id) => id + 1;
		public static global::GeneratedCommon.CommonTypes.Id<TAssociated> operator --(global::GeneratedCommon.CommonTypes.Id<TAssociated> id) => id - 1;

		public int Value => _value;
		object global::GeneratedCommon.ITypeAlias.Value => _value;

		public Id(int value)
		{
			_value = value;
		}

		/// <summary>
		/// Both conversions are explicit: an int needs a cast to become an Id, and an Id needs one
		/// to become an int.
		/// </summary>
		public static explicit operator int(global::GeneratedCommon.CommonTypes.Id<TAssociated> x) => x._value;
		public static explicit operator global::GeneratedCommon.CommonTypes.Id<TAssociated>(int x) => new(x);
		public static bool operator ==(global::GeneratedCommon.CommonTypes.Id<TAssociated> x, global::GeneratedCommon.CommonTypes.Id<TAssociated> y) => x._value == y._value;
		public static bool operator !=(global::GeneratedCommon.CommonTypes.Id<TAssociated> x, global::GeneratedCommon.CommonTypes.Id<TAssociated> y) => x._value != y._value;

		public bool Equals(global::GeneratedCommon.CommonTypes.Id<TAssociated> other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is global::GeneratedCommon.CommonTypes.Id<TAssociated> x && _value.Equals(x._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
