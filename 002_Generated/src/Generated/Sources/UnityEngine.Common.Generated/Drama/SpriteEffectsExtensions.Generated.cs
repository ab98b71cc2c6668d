using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;
using SolarFramework;

namespace GeneratedCommon.Drama
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public static partial class SpriteEffectsExtensions
	{
		public static bool IsFlipHorizontally(this global::System.Nullable<global::UnityEngine.SpriteEffects> effets) => effets != null && (effets.Value & global::UnityEngine.SpriteEffects.FlipHorizontally) != 0;
		public static bool IsFlipVertically(this global::System.Nullable<global::UnityEngine.SpriteEffects> effets) => effets != null && (effets.Value & global::UnityEngine.SpriteEffects.FlipVertically) != 0;
	}
}
