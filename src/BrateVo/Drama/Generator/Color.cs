/*
 * Immutable. White and Black build a new instance on each access, and since equality is not
 * overridden, two such instances are not equal.
 */
namespace BrateVo.Drama.Generator
{
	/// <summary>命令に書く ARGB の色です (ビューの色は BrateVo.Drama.ViewModels.Color)。</summary>
	public class Color
	{
		public static Color White => new Color(0xFF, 0xFF, 0xFF, 0xFF);

		public static Color Black => new Color(0xFF, 0, 0, 0);

		public byte A { get; }
		public byte R { get; }
		public byte G { get; }
		public byte B { get; }

		public Color(byte a, byte r, byte g, byte b)
		{
			A = a;
			R = r;
			G = g;
			B = b;
		}
	}
}
