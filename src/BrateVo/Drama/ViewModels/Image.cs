using System;

namespace BrateVo.Drama.ViewModels
{
	/// <summary>画像の要素です。Source と Mask は資源のパスです。</summary>
	public class Image : Element
	{
		/// <summary>
		/// Resource path; ElementView reloads the sprite only when it changes.
		/// </summary>
		public Uri Source { get; set; }

		public Uri Mask { get; set; }
	}
}
