namespace BrateVo.Drama
{
	/// <summary>フェードの効果です。Duration ミリ秒で不透明度を Opacity にします。</summary>
	public class Fade : Effect
	{
		/// <summary>
		/// Opacity is the target value, usually between 0 and 1.
		/// </summary>
		public double Opacity { get; set; }

		/// <summary>
		/// Duration is in milliseconds, like every other timing here.
		/// </summary>
		public int Duration { get; set; }
	}
}
