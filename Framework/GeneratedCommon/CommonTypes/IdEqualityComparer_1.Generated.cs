/*
 * Compares Id values by their underlying integer and hashes that integer, for use as the comparer
 * of a hashed collection keyed by Id.
 */
using System.Collections.Generic;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct IdEqualityComparer<T> : IEqualityComparer<global::GeneratedCommon.CommonTypes.Id<T>>
	{
		public bool Equals(Id<T> x, Id<T> y) => x.Value == y.Value;
		public int GetHashCode(Id<T> obj) => obj.Value.GetHashCode();
	}
}
