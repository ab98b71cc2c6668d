/*
 * Attributes for serializable types. One marks a class, one marks a member and carries an Order,
 * and one can be repeated on a polymorphic base class to name each derived type.
 */
using System;

namespace GeneratedCommon.Serialization
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DataContractAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class DataMemberAttribute : Attribute
	{
		public int Order { get; set; }
	}

	/// <summary>多態レコードの派生型を示します。</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class PolymorphicBaseTypeAttribute : Attribute
	{
		public Type DerivedType { get; }
		public PolymorphicBaseTypeAttribute(Type derivedType) => DerivedType = derivedType;
	}
}
