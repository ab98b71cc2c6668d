/*
 * An immutable bounded integer with a label and a change callback, built for debug value editing.
 */
using System;

namespace InGame
{
	/// <summary>最小値と最大値のある値と、その値が変わったときの通知先 (デバッグ用の値の編集)。</summary>
	public struct RangedValue
	{
		public RangedValue(string label, int value, int min, int max, Action<int> onChanged)
		{
			Label = label;
			// Bounds given in reverse are reordered and the value is clamped into them. For
			// example, min 10, max 0 and value 15 give Min 0, Max 10 and Value 10.
			Min = Math.Min(min, max);
			Max = Math.Max(min, max);
			Value = Math.Max(Min, Math.Min(Max, value));
			OnChanged = onChanged;
		}

		/// <summary>値の見出し。</summary>
		public string Label { get; private set; }

		/// <summary>はじめの値 (最小値から最大値までに収めたもの)。</summary>
		public int Value { get; private set; }

		public int Min { get; private set; }

		public int Max { get; private set; }

		/// <summary>値が変わったときの通知先。</summary>
		public Action<int> OnChanged { get; private set; }
	}
}
