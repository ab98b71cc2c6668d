namespace InGame
{
	/// <summary>デバッグメニューで変える表示と速度の設定。</summary>
	public static class DebugConfig
	{
		/// <summary>横に見えるマス目の数 (1～30)。</summary>
		public static int ViewCols { get; set; } = 8;

		/// <summary>カメラの縦のずれ (ドット、0 で画面中央)。</summary>
		public static int CameraOffsetY { get; set; }

		/// <summary>歩行スピードの補正 (-22 速い ～ 22 遅い)。</summary>
		public static int WalkSpeedCorrection { get; set; }

		/// <summary>スローモーション (1～100、100 で等速)。</summary>
		public static int SlowMotion { get; set; } = 100;
	}
}
