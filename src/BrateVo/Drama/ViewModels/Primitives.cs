/*
 * Mutable geometry and color types that animations rewrite in place, a quaternion struct with
 * normalized interpolation, and a Rotation hierarchy that every view turns into a quaternion.
 */
using System;

namespace BrateVo.Drama.ViewModels
{
	/// <summary>位置です。アニメーションは値をその場で書き換えます。</summary>
	public class Point
	{
		public double X { get; set; }
		public double Y { get; set; }

		public Point()
		{
		}

		public Point(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public class Size
	{
		public double Width { get; set; }
		public double Height { get; set; }

		public Size()
		{
		}

		public Size(double width, double height)
		{
			Width = width;
			Height = height;
		}
	}

	public class Scale
	{
		/// <summary>
		/// Defaults to 1, so an unset scale leaves the size unchanged; the parameterless
		/// constructor keeps these defaults.
		/// </summary>
		public double ScaleX { get; set; } = 1;
		public double ScaleY { get; set; } = 1;

		public Scale()
		{
		}

		public Scale(double scaleX, double scaleY)
		{
			ScaleX = scaleX;
			ScaleY = scaleY;
		}
	}

	/// <summary>ARGB の色です。</summary>
	public class Color
	{
		public byte A { get; set; }
		public byte R { get; set; }
		public byte G { get; set; }
		public byte B { get; set; }

		public Color()
		{
		}

		/// <summary>
		/// Alpha comes first, so (255, 0, 0, 0) is opaque black and (0, 0, 0, 0) is fully
		/// transparent.
		/// </summary>
		public Color(byte a, byte r, byte g, byte b)
		{
			A = a;
			R = r;
			G = g;
			B = b;
		}
	}

	/// <summary>回転 (単位四元数) です。</summary>
	public struct Quaternion
	{
		public double X, Y, Z, W;

		public Quaternion(double x, double y, double z, double w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		/// <summary>
		/// A zero vector part with W = 1 is no rotation.
		/// </summary>
		public static Quaternion Identity => new Quaternion(0, 0, 0, 1);

		/// <summary>a から b へ t (0..1) だけ進めた回転 (正規化した線形補間)。</summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			// If the dot product is negative, b is negated so the blend takes the shorter arc; q
			// and -q are the same rotation.
			var sign = a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W < 0 ? -1 : 1;
			var q = new Quaternion(a.X + (sign * b.X - a.X) * t, a.Y + (sign * b.Y - a.Y) * t, a.Z + (sign * b.Z - a.Z) * t, a.W + (sign * b.W - a.W) * t);
			// With unit inputs and a non-negative dot product, n is at least about 0.707, so it
			// never divides by zero. For example, Identity with (0,0,1,0) at t 0.5 gives
			// (0,0,0.5,0.5), which normalizes to (0,0,0.707,0.707), that is 90 degrees about Z.
			var n = Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
			return new Quaternion(q.X / n, q.Y / n, q.Z / n, q.W / n);
		}
	}

	public abstract class Rotation
	{
		public abstract Quaternion ToQuaternion();
	}

	public class RotationQuaternion : Rotation
	{
		/// <summary>
		/// Starts at identity, so a fresh element is unrotated.
		/// </summary>
		public Quaternion Value { get; set; } = Quaternion.Identity;

		public RotationQuaternion()
		{
		}

		public RotationQuaternion(Quaternion value) => Value = value;

		public override Quaternion ToQuaternion() => Value;
	}
}
