/*
 * Pairs a typed Id with an integer value and exposes both to the record reflection and
 * serialization layer at indexes 0 and 1, both with numeric forms. It also implements the
 * inventory identity interface, giving the pair an Identity built from its Id. Each closed generic
 * type runs its own static constructor, so registration happens once per TAssociated.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// ID構造体です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct IdValue<TAssociated> : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::WelneLio.Inventories.IIdentifiable
	{
		/// <summary>
		/// Accepts a raw int id, casts it to Id&lt;TAssociated&gt; and chains to the main
		/// constructor.
		/// </summary>
		public IdValue(int id, int value)
			: this((global::GeneratedCommon.CommonTypes.Id<TAssociated>) id, value)
		{
		}

		public global::GeneratedCommon.CommonTypes.Id<TAssociated> Id
		{
			get;
			set;
		}

		public int Value
		{
			get;
			set;
		}

		public IdValue(global::GeneratedCommon.CommonTypes.Id<TAssociated> id = default, int value = default)
		{
			Id = id;
			Value = value;
		}

		static IdValue()
		{
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::GeneratedCommon.CommonTypes.IdValue<TAssociated>), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(global::GeneratedCommon.CommonTypes.IdValue<TAssociated>), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::GeneratedCommon.CommonTypes.Id<TAssociated>), "id", 0, true), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "value", 1, true) }, 59536375, () => new global::GeneratedCommon.CommonTypes.IdValue<TAssociated>(), null));
		}

		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return Id;
				case 1:
					return Value;
				default:
					return null;
			}
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0:
					// The Id goes out as its raw integer and SetNumber casts it back the same way,
					// so the numeric form carries no type tag.
					return (int) Id;
				case 1:
					return Value;
				default:
					return default;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					// The boxed value must be an Id of the same TAssociated; a boxed int throws
					// InvalidCastException.
					Id = (global::GeneratedCommon.CommonTypes.Id<TAssociated>) value;
					break;
				case 1:
					Value = (int) value;
					break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					Id = (global::GeneratedCommon.CommonTypes.Id<TAssociated>) (int) value;
					break;
				case 1:
					Value = (int) value;
					break;
			}
		}

		/// <summary>
		/// Exposes the Id to the inventory interface as an Identity built from its integer.
		/// </summary>
		global::WelneLio.Inventories.Identity global::WelneLio.Inventories.IIdentifiable.Id => Id.Value.ToIdentity();
	}
}
