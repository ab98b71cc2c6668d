namespace BrateVo.Drama
{
	/// <summary>揺れの効果です。Distance だけ Duration ミリ秒揺らします。</summary>
	public class Shake : Effect
	{
		public double Distance { get; set; }

		/// <summary>
		/// Length of the shake in milliseconds.
		/// </summary>
		public int Duration { get; set; }
	}
}
