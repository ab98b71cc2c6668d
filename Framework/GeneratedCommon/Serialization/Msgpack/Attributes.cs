/*
 * Attributes that give a property its numeric message index and mark a class for message-format
 * generation.
 */
using System;

namespace GeneratedCommon.Serialization.Msgpack
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class MsgIdAttribute : Attribute
	{
		public int Index { get; }
		public MsgIdAttribute(int index) => Index = index;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class MsgFormatGenerationAttribute : Attribute
	{
	}
}
