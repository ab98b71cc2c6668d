/*
 * Switches a bomb enemy's fuse animation between active and alert on its SpriteStudio root.
 */
namespace InGame
{
	/// <summary>爆弾系の敵の導火線アニメーションを切り替えます。</summary>
	public static class BlastModeExtensions
	{
		const int Infinity = 0;

		/// <summary>導火線の SpriteStudio ルートで、状態に応じたアニメーション ("active" / "alert") を繰り返し再生します。</summary>
		public static void ChangeBlastMode(this Script_SpriteStudio_Root root, BlastMode blastMode)
		{
			var animation = root.IndexGetAnimation(blastMode == BlastMode.Alert ? "alert" : "active");
			// A negative index from the lookup is clamped to 0, and Infinity (0) is passed as the
			// play count.
			root.AnimationPlay(System.Math.Max(0, animation), Infinity, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
		}
	}
}
