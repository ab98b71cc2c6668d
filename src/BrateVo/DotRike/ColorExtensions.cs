/*
 * Parses a hex color string into a Unity Color. The string may have a leading '#' and surrounding
 * spaces.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 色コードの文字列 (ColorConstants の "#rrggbb" や "#rrggbbaa") を Color にします。
	/// </summary>
	public static class ColorExtensions
	{
		public static Color ToColor(this string htmlColor)
		{
			var hex = (htmlColor ?? string.Empty).Trim().TrimStart('#');
			if (hex.Length != 6 && hex.Length != 8)
			{
				throw new FormatException($"色コードではありません: {htmlColor}");
			}
			var r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
			var g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
			var b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
			// Six digits means opaque. For example, "#80ff00" gives r 128/255 ≈ 0.50, g 1, b 0 and
			// a 1. A non-hex digit makes byte.Parse throw FormatException.
			var a = hex.Length == 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}
	}
}
