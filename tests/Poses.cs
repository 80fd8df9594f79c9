using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Pose math of the tests. A frame is {X, Y, Z, A, B, C} (mm, degrees) mapping child to parent,
	/// R = Rz(A) * Ry(B) * Rx(C), as on the controller.
	/// </summary>
	internal static class Poses
	{
		/// <summary>R = Rz(a) * Ry(b) * Rx(c), degrees.</summary>
		public static double[,] Rot(double a, double b, double c)
		{
			double d = Math.PI / 180, ca = Math.Cos(a * d), sa = Math.Sin(a * d), cb = Math.Cos(b * d),
				sb = Math.Sin(b * d), cc = Math.Cos(c * d), sc = Math.Sin(c * d);
			return new[,] { { ca * cb, ca * sb * sc - sa * cc, ca * sb * cc + sa * sc },
				{ sa * cb, sa * sb * sc + ca * cc, sa * sb * cc - ca * sc }, { -sb, cb * sc, cb * cc } };
		}

		public static double[,] Rot(double[] f)
		{
			return Rot(f[3], f[4], f[5]);
		}

		public static double[,] Mul(double[,] p, double[,] q)
		{
			double[,] m = new double[3, 3];
			for (int i = 0; i < 9; i++)
				m[i / 3, i % 3] = p[i / 3, 0] * q[0, i % 3] + p[i / 3, 1] * q[1, i % 3] + p[i / 3, 2] * q[2, i % 3];
			return m;
		}

		/// <summary>r * v, v's first three values.</summary>
		public static double[] Mul(double[,] r, double[] v)
		{
			return Enumerable.Range(0, 3).Select(i => r[i, 0] * v[0] + r[i, 1] * v[1] + r[i, 2] * v[2]).ToArray();
		}

		public static double[,] Transpose(double[,] r)
		{
			double[,] m = new double[3, 3];
			for (int i = 0; i < 9; i++)
				m[i / 3, i % 3] = r[i % 3, i / 3];
			return m;
		}

		/// <summary>A, B, C of a rotation (B not +-90).</summary>
		public static double[] Abc(double[,] r)
		{
			double d = 180 / Math.PI;
			return new[] { Math.Atan2(r[1, 0], r[0, 0]) * d, Math.Atan2(-r[2, 0], Math.Sqrt(r[0, 0] * r[0, 0] + r[1, 0] * r[1, 0])) * d,
				Math.Atan2(r[2, 1], r[2, 2]) * d };
		}

		/// <summary>The point p given in frame f, in f's parent: R * p + (X, Y, Z).</summary>
		public static double[] Apply(double[] f, double[] p)
		{
			double[] rp = Mul(Rot(f), p);
			return new[] { f[0] + rp[0], f[1] + rp[1], f[2] + rp[2] };
		}

		/// <summary>f * g</summary>
		public static double[] Mul(double[] f, double[] g)
		{
			return Apply(f, g).Concat(Abc(Mul(Rot(f), Rot(g)))).ToArray();
		}

		public static double[] Inv(double[] f)
		{
			double[,] t = Transpose(Rot(f));
			return Mul(t, f).Select(v => -v).Concat(Abc(t)).ToArray();
		}

		/// <summary>The flange pose with orientation abc that puts the tool point (flange coordinates) on the world point.</summary>
		public static double[] Flange(double[] tool, double[] world, params double[] abc)
		{
			double[] rt = Mul(Rot(abc[0], abc[1], abc[2]), tool);
			return new[] { world[0] - rt[0], world[1] - rt[1], world[2] - rt[2], abc[0], abc[1], abc[2] };
		}

		/// <summary>The frame as a KRL literal: {X 1,Y 2,Z 3,A 0,B 90,C 0}.</summary>
		public static string Krl(params double[] v)
		{
			return string.Format(CultureInfo.InvariantCulture, "{{X {0},Y {1},Z {2},A {3},B {4},C {5}}}", v[0], v[1], v[2], v[3], v[4], v[5]);
		}

		/// <summary>The controller's frame variable name is expected, to 1e-3 in each member.</summary>
		public static void AssertFrame(double[] expected, string name, Harness h)
		{
			string[] keys = { "X", "Y", "Z", "A", "B", "C" };
			for (int i = 0; i < 6; i++)
				Assert.True(Math.Abs(expected[i] - h.Double(name + "." + keys[i])) < 1e-3, name + " = " + h.Get(name) + ", expected " + Krl(expected));
		}
	}
}
