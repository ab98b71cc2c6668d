/*
 * RandomBase turns raw 32-bit outputs into ranged ints and doubles; subclasses only supply
 * NextUInt32 and the state handling. XorshiftRandom keeps four uint words and saves them as 16
 * bytes, so a saved sequence can be resumed exactly. Integer ranges are found by multiplying the
 * 32-bit output by the range size and keeping the top 32 bits.
 */
using System;

namespace WelneLio.Randoms
{
	/// <summary>状態を保存・復元できる決定的な乱数生成器です。</summary>
	public abstract class RandomBase
	{
		/// <summary>次の 32 ビットの値。</summary>
		protected abstract uint NextUInt32();

		/// <summary><see cref="SaveState"/> が書くバイト数。</summary>
		public abstract int StateLength { get; }

		public abstract void SaveState(byte[] destination, int offset = 0);

		public abstract void LoadState(byte[] source);

		/// <summary>0 以上 maxExclusive 未満の値。</summary>
		public int Next(int maxExclusive)
		{
			if (maxExclusive < 0)
				throw new ArgumentOutOfRangeException(nameof(maxExclusive));
			// Example: an output of 0x80000000 with maxExclusive 10 gives (2^31 * 10) >> 32 = 5.
			// maxExclusive 0 always returns 0.
			return (int)((NextUInt32() * (ulong)maxExclusive) >> 32);
		}

		/// <summary>min 以上 maxExclusive 未満の値。</summary>
		public int Next(int min, int maxExclusive)
		{
			if (maxExclusive < min)
				throw new ArgumentOutOfRangeException(nameof(maxExclusive));
			// When min equals maxExclusive, the span is 0 and the result is min.
			return min + (int)((NextUInt32() * (ulong)(uint)(maxExclusive - min)) >> 32);
		}

		/// <summary>0 以上 1 未満の値。</summary>
		public double NextDouble() => NextUInt32() / 4294967296.0;
	}

	/// <summary>xorshift128 の乱数生成器です。状態は 4 つの 32 ビット値 (リトルエンディアン 16 バイト) です。</summary>
	public class XorshiftRandom : RandomBase
	{
		uint _x, _y, _z, _w;

		/// <summary>毎回ちがう種 (時計の下位ビットだけでは、Next(n) の使う上位ビットが数分のあいだ同じになります)。</summary>
		public XorshiftRandom() : this((uint)Guid.NewGuid().GetHashCode())
		{
		}

		/// <summary>
		/// The seed is only XORed into w, so equal seeds repeat the same sequence.
		/// </summary>
		public XorshiftRandom(uint seed)
		{
			_x = 123456789;
			_y = 362436069;
			_z = 521288629;
			_w = 88675123 ^ seed;
		}

		protected override uint NextUInt32()
		{
			var t = _x ^ (_x << 11);
			_x = _y;
			_y = _z;
			_z = _w;
			// Each call shifts the words down one place and writes the new value into _w, which is
			// also what is returned.
			return _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
		}

		public override int StateLength => 16;

		public override void SaveState(byte[] destination, int offset = 0)
		{
			// Writes the words in x, y, z, w order at offsets 0, 4, 8 and 12, which is the order
			// LoadState reads them back.
			Write(destination, offset, _x);
			Write(destination, offset + 4, _y);
			Write(destination, offset + 8, _z);
			Write(destination, offset + 12, _w);
		}

		public override void LoadState(byte[] source)
		{
			// Reads from index 0, so source must hold at least 16 bytes starting there.
			_x = BitConverter.ToUInt32(source, 0);
			_y = BitConverter.ToUInt32(source, 4);
			_z = BitConverter.ToUInt32(source, 8);
			_w = BitConverter.ToUInt32(source, 12);
		}

		static void Write(byte[] destination, int offset, uint value)
		{
			destination[offset] = (byte)value;
			destination[offset + 1] = (byte)(value >> 8);
			destination[offset + 2] = (byte)(value >> 16);
			destination[offset + 3] = (byte)(value >> 24);
		}
	}
}
