/*
 * Keeps a thread-safe map from each record type to its description: the fields with their names
 * and accessor indices, a hash, and a way to get an accessor for an instance. Get runs a type's
 * static constructor on a miss and then looks again, so a description registered there is found. A
 * merged base description resolves its derived descriptions by discriminator through this same
 * map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Reflection
{
	/// <summary>レコード型の記述を登録し、シリアライザーに引き渡します。</summary>
	/// <remarks>登録は各レコードの静的コンストラクターで行われるため、<see cref="Get"/> はそれを先に走らせます。</remarks>
	public static class TypeRepository
	{
		static readonly ConcurrentDictionary<Type, TypeInfo> _types = new ConcurrentDictionary<Type, TypeInfo>();

		/// <summary>
		/// Registering the same type again replaces the earlier description.
		/// </summary>
		public static void Register(Type type, TypeInfo info) => _types[type] = info;

		/// <summary>型の記述を返します。レコードでなければ null。</summary>
		public static TypeInfo Get(Type type)
		{
			if (_types.TryGetValue(type, out var info))
				return info;
			// The static constructor runs at most once, so a type that never registers returns
			// null on every call.
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			return _types.TryGetValue(type, out info) ? info : null;
		}
	}

	/// <summary>レコードの 1 フィールドの記述です。</summary>
	public sealed class RecordFieldInfo
	{
		public Type Type { get; }
		/// <summary>シリアライズ時の名前 (snake_case)。</summary>
		public string Name { get; }
		/// <summary><see cref="IRecordAccessor"/> に渡すインデックス。</summary>
		public int Index { get; }
		/// <summary><see cref="IRecordNumberAccessor"/> で読み書きする数値フィールドなら true。</summary>
		public bool IsNumber { get; }

		public RecordFieldInfo(Type type, string name, int index, bool @readonly)
		{
			Type = type;
			Name = name;
			Index = index;
			IsNumber = @readonly;
		}
	}

	public abstract class TypeInfo
	{
		public Type Type { get; }
		public RecordFieldInfo[] Fields { get; }
		public int Hash { get; }
		/// <summary>
		/// Optional. When it is null, GetAccessor casts the instance itself to IRecordAccessor,
		/// which throws if the instance doesn't implement it.
		/// </summary>
		readonly Func<object, IRecordAccessor> _accessor;

		protected TypeInfo(Type type, RecordFieldInfo[] fields, int hash, Func<object, IRecordAccessor> accessor)
		{
			Type = type;
			// A null field list becomes empty, so callers can loop over Fields without a null
			// check.
			Fields = fields ?? new RecordFieldInfo[0];
			Hash = hash;
			_accessor = accessor;
		}

		/// <summary>インスタンスのアクセサーを返します。</summary>
		public IRecordAccessor GetAccessor(object instance) => _accessor != null ? _accessor(instance) : (IRecordAccessor)instance;
	}

	/// <summary>普通のレコードの記述です。</summary>
	public class ComplexTypeInfo : TypeInfo
	{
		public Func<object> Factory { get; }

		public ComplexTypeInfo(Type type, RecordFieldInfo[] fields, int hash, Func<object> factory, Func<object, IRecordAccessor> accessor = null)
			: base(type, fields, hash, accessor)
		{
			Factory = factory;
		}
	}

	/// <summary>識別子で派生型を選ぶ多態レコードの基底型の記述です。</summary>
	public class MergedBaseTypeInfo : TypeInfo
	{
		/// <summary>
		/// GetChild scans these in order and returns the first whose registered description is a
		/// MergedChildTypeInfo with the requested discriminator, or null if none matches.
		/// </summary>
		public IReadOnlyList<Type> DerivedTypes { get; }

		public MergedBaseTypeInfo(Type type, RecordFieldInfo[] fields, int hash, IEnumerable<Type> derivedTypes, Func<object, IRecordAccessor> accessor)
			: base(type, fields, hash, accessor)
		{
			DerivedTypes = derivedTypes.ToArray();
		}

		/// <summary>識別子に当たる派生型の記述を返します。</summary>
		public MergedChildTypeInfo GetChild(int discriminator) =>
			DerivedTypes.Select(x => TypeRepository.Get(x) as MergedChildTypeInfo).FirstOrDefault(x => x != null && x.Discriminator == discriminator);
	}

	/// <summary>多態レコードの派生型の記述です。</summary>
	public class MergedChildTypeInfo : ComplexTypeInfo
	{
		/// <summary>
		/// A null discriminator never matches in GetChild, and the serializer writes no type tag
		/// for it.
		/// </summary>
		public int? Discriminator { get; }

		public MergedChildTypeInfo(Type type, RecordFieldInfo[] fields, int hash, Func<object> factory, int? discriminator, Func<object, IRecordAccessor> accessor = null)
			: base(type, fields, hash, factory, accessor)
		{
			Discriminator = discriminator;
		}
	}
}
