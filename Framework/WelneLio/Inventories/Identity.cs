/*
 * Identity is an equatable identifier holding either a number or a string key, plus a flag that
 * distinguishes real values from the empty default. Enum values are stored by their numeric value.
 * Extension methods convert ints, nullable ints, longs and strings.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
	/// <summary>インベントリの要素を一意に識別する値 (整数または文字列) です。既定値は「識別子なし」を表します。</summary>
	public readonly struct Identity : IEquatable<Identity>
	{
		readonly long _number;
		readonly string _key;
		readonly bool _hasValue;

		public Identity(long id)
		{
			_number = id;
			_key = null;
			_hasValue = true;
		}

		/// <summary>列挙値 (数値) の識別子。</summary>
		public Identity(Enum value) : this(Convert.ToInt64(value))
		{
		}

		public Identity(string key)
		{
			_number = 0;
			_key = key;
			// A null key produces an Identity equal to default, because number, key and flag all
			// match the default value.
			_hasValue = key != null;
		}

		public bool HasValue => _hasValue;

		/// <summary>
		/// Number 0 and default differ only in the flag, so ToIdentity(0) never equals the empty
		/// identity.
		/// </summary>
		public bool Equals(Identity other) => _hasValue == other._hasValue && _number == other._number && _key == other._key;
		public override bool Equals(object obj) => obj is Identity x && Equals(x);
		public override int GetHashCode() => _key?.GetHashCode() ?? _number.GetHashCode();
		public static bool operator ==(Identity x, Identity y) => x.Equals(y);
		public static bool operator !=(Identity x, Identity y) => !x.Equals(y);
		public override string ToString() => !_hasValue ? "(none)" : _key ?? _number.ToString();
	}

	/// <summary><see cref="Identity"/> で識別される要素です。</summary>
	public interface IIdentifiable
	{
		Identity Id { get; }
	}

	/// <summary>識別子で引ける要素の集まりです。</summary>
	public interface IInventory<T>
	{
		/// <summary>識別子に当たる要素。なければ既定値。</summary>
		T GetItem(Identity id);
		IEnumerable<T> Items { get; }
	}

	public static class IdentityExtensions
	{
		public static Identity ToIdentity(this int id) => new Identity(id);
		public static Identity ToIdentity(this int? id) => id.HasValue ? new Identity(id.Value) : default;
		public static Identity ToIdentity(this long id) => new Identity(id);
		public static Identity ToIdentity(this string id) => new Identity(id);
	}
}
