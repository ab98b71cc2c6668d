/*
 * Converts an optional Id to an Identity, giving the default Identity instead of throwing when no
 * Id is present.
 */
using System;
using System.Collections.Generic;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace WelneLio.Inventories
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public static partial class IdExtensions
	{
		public static global::WelneLio.Inventories.Identity ToIdentity<T>(this global::System.Nullable<global::GeneratedCommon.CommonTypes.Id<T>> id) => id.HasValue ? id.GetValueOrDefault().ToIdentity() : default;
	}
}
