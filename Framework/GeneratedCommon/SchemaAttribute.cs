/*
 * Marker attribute for classes. It has no members, so only its presence carries meaning.
 */
using System;

namespace GeneratedCommon
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SchemaAttribute : Attribute
	{
	}
}
