// Stand-in written for this project: it replaces the outside calculation library CalcMeasurement,
// which can't be had here. This file holds the vector and matrix arithmetic the calculations share.

using System;

namespace CalcMeasurement
{
    /// <summary>
    /// Vectors are double[3], rotations are double[3,3] with the axes of the child frame as
    /// columns. A, B and C are in degrees, R = Rz(A) * Ry(B) * Rx(C).
    /// </summary>
    internal static class Geometry
    {
        private const double DegToRad = Math.PI / 180.0;
        private const double RadToDeg = 180.0 / Math.PI;

        /// <summary>
        /// Below this length of (r11, r21) the frame counts as B = +-90 degrees.
        /// </summary>
        private const double GimbalLimit = 1e-9;

        public static double[,] RotationFromABC(double a, double b, double c)
        {
            double ca = Math.Cos(a * DegToRad), sa = Math.Sin(a * DegToRad);
            double cb = Math.Cos(b * DegToRad), sb = Math.Sin(b * DegToRad);
            double cc = Math.Cos(c * DegToRad), sc = Math.Sin(c * DegToRad);

            double[,] r = new double[3, 3];
            r[0, 0] = ca * cb;
            r[0, 1] = ca * sb * sc - sa * cc;
            r[0, 2] = ca * sb * cc + sa * sc;
            r[1, 0] = sa * cb;
            r[1, 1] = sa * sb * sc + ca * cc;
            r[1, 2] = sa * sb * cc - ca * sc;
            r[2, 0] = -sb;
            r[2, 1] = cb * sc;
            r[2, 2] = cb * cc;
            return r;
        }

        /// <summary>
        /// At B = +-90 degrees only A + C or A - C is defined; then C is 0 and A takes the whole
        /// turn.
        /// </summary>
        public static void ABCFromRotation(double[,] r, out double a, out double b, out double c)
        {
            double cb = Math.Sqrt(r[0, 0] * r[0, 0] + r[1, 0] * r[1, 0]);
            if (cb < GimbalLimit)
            {
                b = (r[2, 0] < 0) ? 90.0 : -90.0;
                a = Math.Atan2(-r[0, 1], r[1, 1]) * RadToDeg;
                c = 0.0;
            }
            else
            {
                b = Math.Atan2(-r[2, 0], cb) * RadToDeg;
                a = Math.Atan2(r[1, 0], r[0, 0]) * RadToDeg;
                c = Math.Atan2(r[2, 1], r[2, 2]) * RadToDeg;
            }
        }

        public static double[,] Multiply(double[,] m1, double[,] m2)
        {
            double[,] m = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m[i, j] = m1[i, 0] * m2[0, j] + m1[i, 1] * m2[1, j] + m1[i, 2] * m2[2, j];
                }
            }
            return m;
        }

        public static double[] Multiply(double[,] m, double[] v)
        {
            return new double[] {
                m[0, 0] * v[0] + m[0, 1] * v[1] + m[0, 2] * v[2],
                m[1, 0] * v[0] + m[1, 1] * v[1] + m[1, 2] * v[2],
                m[2, 0] * v[0] + m[2, 1] * v[1] + m[2, 2] * v[2] };
        }

        public static double[,] Transpose(double[,] m)
        {
            double[,] t = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    t[i, j] = m[j, i];
                }
            }
            return t;
        }

        public static double[] Add(double[] v1, double[] v2)
        {
            return new double[] { v1[0] + v2[0], v1[1] + v2[1], v1[2] + v2[2] };
        }

        public static double[] Subtract(double[] v1, double[] v2)
        {
            return new double[] { v1[0] - v2[0], v1[1] - v2[1], v1[2] - v2[2] };
        }

        public static double[] Scale(double[] v, double f)
        {
            return new double[] { v[0] * f, v[1] * f, v[2] * f };
        }

        public static double Dot(double[] v1, double[] v2)
        {
            return v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2];
        }

        public static double[] Cross(double[] v1, double[] v2)
        {
            return new double[] {
                v1[1] * v2[2] - v1[2] * v2[1],
                v1[2] * v2[0] - v1[0] * v2[2],
                v1[0] * v2[1] - v1[1] * v2[0] };
        }

        public static double Length(double[] v)
        {
            return Math.Sqrt(Dot(v, v));
        }

        /// <summary>
        /// A zero vector gives NaN.
        /// </summary>
        public static double[] Normalize(double[] v)
        {
            double len = Length(v);
            if (len == 0.0)
            {
                return new double[] { double.NaN, double.NaN, double.NaN };
            }
            return Scale(v, 1.0 / len);
        }

        /// <summary>
        /// Angle between two vectors in degrees, 0 to 180; NaN if one of them is zero.
        /// </summary>
        public static double Angle(double[] v1, double[] v2)
        {
            double[] cross = Cross(v1, v2);
            double lengths = Length(v1) * Length(v2);
            if (lengths == 0.0)
            {
                return double.NaN;
            }
            return Math.Atan2(Length(cross), Dot(v1, v2)) * RadToDeg;
        }

        /// <summary>
        /// Rotation whose columns are the given axes.
        /// </summary>
        public static double[,] FromColumns(double[] x, double[] y, double[] z)
        {
            double[,] r = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                r[i, 0] = x[i];
                r[i, 1] = y[i];
                r[i, 2] = z[i];
            }
            return r;
        }

        public static double[] Column(double[,] m, int j)
        {
            return new double[] { m[0, j], m[1, j], m[2, j] };
        }

        /// <summary>
        /// Rotation of the unit vector 'from' onto the unit vector 'to' about their common normal
        /// (Rodrigues). Opposite vectors give NaN, as no single axis is defined.
        /// </summary>
        public static double[,] RotationBetween(double[] from, double[] to)
        {
            double[] axis = Cross(from, to);
            double s = Length(axis);
            double c = Dot(from, to);
            double[,] r = new double[3, 3];
            if (s == 0.0)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (c > 0)
                        {
                            r[i, j] = (i == j) ? 1.0 : 0.0;
                        }
                        else
                        {
                            r[i, j] = double.NaN;
                        }
                    }
                }
                return r;
            }
            double[] k = Scale(axis, 1.0 / s);
            double t = 1.0 - c;
            r[0, 0] = c + k[0] * k[0] * t;
            r[0, 1] = k[0] * k[1] * t - k[2] * s;
            r[0, 2] = k[0] * k[2] * t + k[1] * s;
            r[1, 0] = k[1] * k[0] * t + k[2] * s;
            r[1, 1] = c + k[1] * k[1] * t;
            r[1, 2] = k[1] * k[2] * t - k[0] * s;
            r[2, 0] = k[2] * k[0] * t - k[1] * s;
            r[2, 1] = k[2] * k[1] * t + k[0] * s;
            r[2, 2] = c + k[2] * k[2] * t;
            return r;
        }

        /// <summary>
        /// Solves m * x = v by Cramer's rule; a singular m gives infinite or NaN values.
        /// </summary>
        public static double[] Solve(double[,] m, double[] v)
        {
            double det = Determinant(m);
            double[] x = new double[3];
            for (int j = 0; j < 3; j++)
            {
                double[,] mj = (double[,])m.Clone();
                for (int i = 0; i < 3; i++)
                {
                    mj[i, j] = v[i];
                }
                x[j] = Determinant(mj) / det;
            }
            return x;
        }

        public static double Determinant(double[,] m)
        {
            return m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                 - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                 + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
        }

        /// <summary>
        /// Eigenvalues and eigenvectors of a symmetric n x n matrix by cyclic Jacobi rotations.
        /// The eigenvector of values[k] is column k of vectors. NaN input gives NaN output.
        /// </summary>
        public static void SymmetricEigen(double[,] matrix, out double[] values, out double[,] vectors)
        {
            int n = matrix.GetLength(0);
            double[,] a = (double[,])matrix.Clone();
            double[,] v = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                v[i, i] = 1.0;
            }

            for (int sweep = 0; sweep < 100; sweep++)
            {
                double off = 0.0;
                double diag = 0.0;
                for (int p = 0; p < n; p++)
                {
                    diag += a[p, p] * a[p, p];
                    for (int q = p + 1; q < n; q++)
                    {
                        off += a[p, q] * a[p, q];
                    }
                }
                if (!(off > 1e-30 * diag))
                {
                    break;
                }

                for (int p = 0; p < n - 1; p++)
                {
                    for (int q = p + 1; q < n; q++)
                    {
                        if (a[p, q] == 0.0)
                        {
                            continue;
                        }
                        double theta = (a[q, q] - a[p, p]) / (2.0 * a[p, q]);
                        double t = ((theta < 0.0) ? -1.0 : 1.0) / (Math.Abs(theta) + Math.Sqrt(theta * theta + 1.0));
                        double c = 1.0 / Math.Sqrt(t * t + 1.0);
                        double s = t * c;

                        for (int k = 0; k < n; k++)
                        {
                            double akp = a[k, p];
                            double akq = a[k, q];
                            a[k, p] = c * akp - s * akq;
                            a[k, q] = s * akp + c * akq;
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double apk = a[p, k];
                            double aqk = a[q, k];
                            a[p, k] = c * apk - s * aqk;
                            a[q, k] = s * apk + c * aqk;
                        }
                        for (int k = 0; k < n; k++)
                        {
                            double vkp = v[k, p];
                            double vkq = v[k, q];
                            v[k, p] = c * vkp - s * vkq;
                            v[k, q] = s * vkp + c * vkq;
                        }
                    }
                }
            }

            values = new double[n];
            for (int i = 0; i < n; i++)
            {
                values[i] = a[i, i];
            }
            vectors = v;
        }
    }
}
