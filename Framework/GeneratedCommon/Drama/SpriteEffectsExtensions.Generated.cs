/*
 * Tests flip flags on an optional SpriteEffects value: a null value counts as no flip, and each
 * test checks only its own bit, so a value with both flags set is true for both tests.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Drama
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public static partial class SpriteEffectsExtensions
	{
		public static bool IsFlipHorizontally(this global::System.Nullable<global::GeneratedCommon.Drama.SpriteEffects> effets) => effets != null && (effets.Value & global::GeneratedCommon.Drama.SpriteEffects.FlipHorizontally) != 0;
		public static bool IsFlipVertically(this global::System.Nullable<global::GeneratedCommon.Drama.SpriteEffects> effets) => effets != null && (effets.Value & global::GeneratedCommon.Drama.SpriteEffects.FlipVertically) != 0;
	}
}
