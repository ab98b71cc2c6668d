using System;

namespace InGame
{
	/// <summary>空の配列と、何もしない処理。</summary>
	public static class Stubs
	{
		/// <summary>何もしない処理。</summary>
		public static readonly Action Nop = () => { };

		/// <summary>要素のない配列 (型ごとに 1 つ)。</summary>
		public static T[] Empty<T>() => Array.Empty<T>();
	}
}
