/*
 * Builds the bottom-floor stairs. Create loads the stairs asset at the given position with its Z
 * replaced by StairsZ, and the constructor starts animation 0 looping at once.
 */
using UnityEngine;

namespace InGame
{
	/// <summary>最下層の出口 (階段) の SpriteStudio オブジェクト。</summary>
	public class SSStairs : SpriteStudioObject
	{
		/// <summary>出口は床の上、キャラクターと影より奥に置きます。</summary>
		const float StairsZ = 0.99995f;

		/// <summary>
		/// Passed to AnimationPlay as the play count for an endless loop.
		/// </summary>
		const int Infinity = 0;

		SSStairs(GameObject gameObject)
			: base(gameObject)
		{
			Root.AnimationPlay(0, Infinity, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
		}

		public static SSStairs Create(Vector3 position)
		{
			var gameObject = Utils.CreateSpriteStudioGameObject(Global.SpriteStudioView, BundlePath.GetStairsInBottomFloor(), Utils.SubstituteZ(position, StairsZ));
			return new SSStairs(gameObject);
		}
	}
}
