/*
 * Either property can be null; the views then draw a clear color and no image.
 */
using System;

namespace BrateVo.Drama.ViewModels
{
	/// <summary>背景です。色 (初めは透明、null なら無し)、画像 (資源のパス)、画像の不透明度を持ちます。</summary>
	public class Background
	{
		public Color Color { get; set; } = new Color(0, 0, 0, 0);

		public Uri Image { get; set; }

		public double Opacity { get; set; } = 1;
	}
}
