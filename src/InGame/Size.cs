/*
 * Holds a width and height that are set only through the constructor; ToString prints them as (w,
 * h).
 */
namespace InGame
{
	/// <summary>
	/// 画面上の大きさ (幅、高さ)。
	/// </summary>
	public struct Size
	{
		public Size(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public float Width { get; private set; }

		public float Height { get; private set; }

		public override string ToString()
		{
			return string.Format("({0}, {1})", Width, Height);
		}
	}
}
