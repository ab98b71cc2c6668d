namespace BrateVo.DotRike
{
	/// <summary>
	/// 既読の Tips の分類です。ReadTipsModel はダンジョン ID ごとに既読を記録するので、
	/// ダンジョンに属さない Tips はダンジョン ID に無い値 (0 以下) で記録します。
	/// </summary>
	public static class TipsCategory
	{
		/// <summary>ヘルプ (HelpMaster) から見た Tips。</summary>
		public const int Help = 0;
	}
}
