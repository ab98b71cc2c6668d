/*
 * Formats integers with comma separators whatever the culture (1234567 gives "1,234,567") and
 * wraps text in Unity rich-text color tags.
 */
using System.Globalization;

namespace WelneLio
{
	public static class TextExtensions
	{
		/// <summary>3 桁ごとに区切った文字列 ("1,234")。</summary>
		public static string ToSeparateString(this int value) => value.ToString("#,0", CultureInfo.InvariantCulture);
		public static string ToSeparateString(this long value) => value.ToString("#,0", CultureInfo.InvariantCulture);

		/// <summary>リッチテキストで色を付けた文字列 ("&lt;color=#RRGGBB&gt;text&lt;/color&gt;")。</summary>
		public static string ToRichText(this string text, string color) => $"<color={color}>{text}</color>";
	}
}
