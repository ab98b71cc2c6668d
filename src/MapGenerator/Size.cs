namespace MapGenerator
{
	/// <summary>
	/// マップの大きさ (幅 = 列数、高さ = 行数)。
	/// </summary>
	public struct Size
	{
		public Size(int width, int height)
		{
			Width = width;
			Height = height;
		}

		/// <summary>
		/// A struct: Scale.Width = n will not compile; assign a new Size.
		/// </summary>
		public int Width { get; set; }

		public int Height { get; set; }
	}
}
