namespace GeneratedCommon.Drama {
	/// <summary>ポートレイトの水平方向の配置を表します。</summary>
	public enum PortraitAlignment {
		/// <summary>右に配置されます。</summary>
		Right,
		
		/// <summary>左に配置されます。</summary>
		Left,
		
		/// <summary>中央に配置されます。</summary>
		Center
	}
}
