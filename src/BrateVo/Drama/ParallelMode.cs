namespace BrateVo.Drama
{
	/// <summary>並行実行の終わり方です。All はすべての終了を、Any は最初の一つの終了を待ちます (残りは取り消します)。</summary>
	public enum ParallelMode
	{
		/// <summary>
		/// All with no instructions completes at once; Any with none throws.
		/// </summary>
		All,
		Any,
	}
}
