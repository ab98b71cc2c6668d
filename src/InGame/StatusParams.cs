/*
 * Keeps a copy of an int array. Turns and Bonus read its first two slots and give 0 when a slot is
 * missing. IsPermanent treats turns of 0 or less, or PermanentTurns and above, as lasting, so an
 * empty array is permanent.
 */
using System;

namespace InGame
{
	/// <summary>
	/// 状態異常の値。Values[0] が続くターン数 (65535 以上または 0 以下は、解除されるかフロアを移るまで続く)、
	/// Values[1] が効果量 (アイテムの落ちやすさ、経験値のボーナスなど) です。
	/// </summary>
	public class StatusParams
	{
		/// <summary>この値以上のターン数は解除されるまで続きます。</summary>
		public const int PermanentTurns = 65535;

		public StatusParams(int turns)
			: this(new[] { turns })
		{
		}

		public StatusParams(params int[] values)
		{
			// The array is cloned, so later changes to the caller's array do not affect these
			// values.
			Values = values == null ? new int[0] : (int[])values.Clone();
		}

		public int[] Values { get; private set; }

		/// <summary>続くターン数。</summary>
		public int Turns { get { return Values.Length > 0 ? Values[0] : 0; } }

		/// <summary>効果量。</summary>
		public int Bonus { get { return Values.Length > 1 ? Values[1] : 0; } }

		/// <summary>解除されるまで続くかどうか。</summary>
		public bool IsPermanent { get { return Turns <= 0 || Turns >= PermanentTurns; } }

		public override string ToString()
		{
			return string.Join(",", Array.ConvertAll(Values, e => e.ToString()));
		}
	}
}
