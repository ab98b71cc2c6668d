/*
 * Turns a degree angle about any axis into a unit quaternion, normalizing the axis by dividing the
 * sine factor by its length.
 */
using System;

namespace BrateVo.Drama.ViewModels
{
	/// <summary>軸 (X, Y, Z) まわりに角度 (度) だけ回す回転です。</summary>
	public class RotationAngleAxis : Rotation
	{
		public double Angle { get; set; }
		public double AxisX { get; set; }
		public double AxisY { get; set; }
		public double AxisZ { get; set; }

		public RotationAngleAxis(double angle, double axisX, double axisY, double axisZ)
		{
			Angle = angle;
			AxisX = axisX;
			AxisY = axisY;
			AxisZ = axisZ;
		}

		public override Quaternion ToQuaternion()
		{
			var length = Math.Sqrt(AxisX * AxisX + AxisY * AxisY + AxisZ * AxisZ);
			// A zero axis would divide by zero, so it is treated as no rotation.
			if (length == 0)
			{
				return Quaternion.Identity;
			}
			// Half the angle in radians: 180 degrees about (0,0,2) gives π/2, s = 1/2, and
			// (0,0,1,0).
			var half = Angle * Math.PI / 360;
			var s = Math.Sin(half) / length;
			return new Quaternion(AxisX * s, AxisY * s, AxisZ * s, Math.Cos(half));
		}
	}
}
