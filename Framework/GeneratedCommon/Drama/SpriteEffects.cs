using System;

namespace GeneratedCommon.Drama {
	/// <summary>イメージの反転の向きを表します。</summary>
	[Flags]
	public enum SpriteEffects {
		/// <summary>水平方向に反転します。</summary>
		FlipHorizontally = 1,
		
		/// <summary>垂直方向に反転します。</summary>
		FlipVertically = 2
	}
}
