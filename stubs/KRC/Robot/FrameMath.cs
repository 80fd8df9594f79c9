// Stands in for the robot controller: the frame arithmetic it applies when a base is set to a
// kinematic function. Written for this project because the real one can't be had here.
using System;
using BelneVel.KRLDom;

namespace BelneVel.KRCModel.Robot
{
	/// <summary>
	/// Frames as KRL has them: X, Y, Z in mm and A, B, C in degrees, A about Z, then B about the
	/// new Y, then C about the new X.
	/// </summary>
	internal static class FrameMath
	{
		private static readonly string[] Names = { "X", "Y", "Z", "A", "B", "C" };

		/// <summary>
		/// The KRL frame operation first:second, the second frame given in the first.
		/// </summary>
		public static StructValue Chain(StructValue first, StructValue second)
		{
			double[] a = Read(first);
			double[] b = Read(second);
			double[,] ra = Rotation(a[3], a[4], a[5]);
			double[,] rb = Rotation(b[3], b[4], b[5]);
			double[] result = new double[6];
			for (int row = 0; row < 3; row++)
			{
				result[row] = a[row];
				for (int k = 0; k < 3; k++)
				{
					result[row] += ra[row, k] * b[k];
				}
			}
			double[,] r = new double[3, 3];
			for (int row = 0; row < 3; row++)
			{
				for (int col = 0; col < 3; col++)
				{
					for (int k = 0; k < 3; k++)
					{
						r[row, col] += ra[row, k] * rb[k, col];
					}
				}
			}
			Angles(r, out result[3], out result[4], out result[5]);
			StructValue frame = (StructValue)first.Clone();
			for (int i = 0; i < 6; i++)
			{
				frame.FindField(Names[i]).Value.Assign(ScalarValue.FromReal(result[i]), Names[i]);
			}
			return frame;
		}

		private static double[] Read(StructValue frame)
		{
			double[] values = new double[6];
			for (int i = 0; i < 6; i++)
			{
				StructField field = frame.FindField(Names[i]);
				ScalarValue value = field == null ? null : field.Value as ScalarValue;
				if (value == null || !value.IsNumber)
				{
					throw KrlErrors.TypeMismatch(frame.TypeName, "FRAME", frame.TypeName);
				}
				values[i] = value.AsDouble;
			}
			return values;
		}

		private static double[,] Rotation(double a, double b, double c)
		{
			double ca = Math.Cos(ToRadians(a)), sa = Math.Sin(ToRadians(a));
			double cb = Math.Cos(ToRadians(b)), sb = Math.Sin(ToRadians(b));
			double cc = Math.Cos(ToRadians(c)), sc = Math.Sin(ToRadians(c));
			return new double[,]
			{
				{ ca * cb, ca * sb * sc - sa * cc, ca * sb * cc + sa * sc },
				{ sa * cb, sa * sb * sc + ca * cc, sa * sb * cc - ca * sc },
				{ -sb, cb * sc, cb * cc }
			};
		}

		private static void Angles(double[,] r, out double a, out double b, out double c)
		{
			double cb = Math.Sqrt(r[0, 0] * r[0, 0] + r[1, 0] * r[1, 0]);
			b = Math.Atan2(-r[2, 0], cb);
			if (cb > 1e-9)
			{
				a = Math.Atan2(r[1, 0], r[0, 0]);
				c = Math.Atan2(r[2, 1], r[2, 2]);
			}
			else
			{
				// B is +/-90 degrees: only A-C (or A+C) is defined, so C is taken as 0.
				a = Math.Atan2(-r[0, 1], r[1, 1]);
				c = 0;
			}
			a = ToDegrees(a);
			b = ToDegrees(b);
			c = ToDegrees(c);
		}

		private static double ToRadians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		private static double ToDegrees(double radians)
		{
			return radians * 180.0 / Math.PI;
		}
	}
}
