/*
 * A text element view-model. ElementView copies its text, color, font size and margins onto a
 * child Text, and its Background onto the backing image.
 */
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.ViewModels
{
	/// <summary>文章の要素です。IsTyping は文章を流している間 true です。</summary>
	public class Message : Element
	{
		public string Text { get; set; } = "";

		/// <summary>
		/// The arguments are A, R, G, B, so the default is opaque black.
		/// </summary>
		public Color TextColor { get; set; } = new Color(255, 0, 0, 0);

		public bool IsTyping { get; set; }

		public int FontSize { get; set; }

		public Thickness Margin { get; set; } = new Thickness(0, 0, 0, 0);

		public HorizontalAlignment HorizontalTextAlignment { get; set; }

		public VerticalAlignment VerticalTextAlignment { get; set; }

		public Background Background { get; set; } = new Background();
	}
}
