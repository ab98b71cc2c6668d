/*
 * Stores a colour as red, green and blue bytes plus an optional alpha byte, and exposes them to
 * the record reflection and serialization layer at indexes 0 to 3 in A, R, G, B order. The static
 * constructor registers that table, and every channel is numeric, so all four switches cover the
 * same four indexes; a new channel needs an entry in the table and in each switch.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// ARGB で定義される色を扱う構造体です。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct Color : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// A null alpha prints as empty text, e.g. "A=, R=255, G=0, B=0".
		/// </summary>
		public override string ToString() => string.Format("A={0}, R={1}, G={2}, B={3}", A, R, G, B);

		public byte? A
		{
			get;
			set;
		}

		public byte R
		{
			get;
			set;
		}

		public byte G
		{
			get;
			set;
		}

		public byte B
		{
			get;
			set;
		}

		/// <summary>
		/// The default alpha is null rather than a byte value, so new Color(r: 255) leaves A null.
		/// </summary>
		public Color(byte? a = default, byte r = default, byte g = default, byte b = default)
		{
			A = a;
			R = r;
			G = g;
			B = b;
		}

		static Color()
		{
			// Each of the four entries has its flag set to true, matching the fact that GetNumber
			// and SetNumber handle every index.
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::GeneratedCommon.CommonTypes.Color), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(global::GeneratedCommon.CommonTypes.Color), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(byte?), "a", 0, true), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(byte), "r", 1, true), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(byte), "g", 2, true), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(byte), "b", 3, true) }, -1029929315, () => new global::GeneratedCommon.CommonTypes.Color(), null));
		}

		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index) => index switch
		{
			0 => A,
			1 => R,
			2 => G,
			3 => B,
			_ => null
		};

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			0 => A,
			1 => R,
			2 => G,
			3 => B,
			_ => default(global::GeneratedCommon.Serialization.Number)
		};

		/// <summary>
		/// Each unboxing cast needs a value boxed as exactly byte; a boxed int throws
		/// InvalidCastException, and null throws for indexes 1 to 3 but is accepted for index 0.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					A = (byte?) value;
					break;
				case 1:
					R = (byte) value;
					break;
				case 2:
					G = (byte) value;
					break;
				case 3:
					B = (byte) value;
					break;
			}
		}

		/// <summary>
		/// Each conversion from Number to byte is the one the Number type defines; unknown indexes
		/// are ignored.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					A = (byte?) value;
					break;
				case 1:
					R = (byte) value;
					break;
				case 2:
					G = (byte) value;
					break;
				case 3:
					B = (byte) value;
					break;
			}
		}
	}
}
