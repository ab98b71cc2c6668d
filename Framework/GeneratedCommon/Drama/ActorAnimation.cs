namespace GeneratedCommon.Drama {
	/// <summary>役者のアニメーションを表します。</summary>
	public enum ActorAnimation {
		/// <summary>なし。</summary>
		None,

		/// <summary>消える。</summary>
		Fade,

		/// <summary>移動して出入りする。</summary>
		Slide
	}
}
