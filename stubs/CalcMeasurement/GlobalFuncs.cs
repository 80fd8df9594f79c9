// Stand-in written for this project: it replaces the outside calculation library CalcMeasurement,
// which can't be had here. This file holds the calibration calculations.

using System;

namespace CalcMeasurement
{
    /// <summary>
    /// One method per calculation. Point and frame arrays are filled from slot 1 and slot 0 stays
    /// empty, except in CalcNewTFLA3, whose arrays start at 0. Nothing here throws on degenerate
    /// geometry; such input gives NaN, which the callers check.
    /// </summary>
    public class GlobalFuncs
    {
        /// <summary>
        /// Below this ratio of the thinnest to the widest spread the flange origins count as lying
        /// in one plane.
        /// </summary>
        private const double PlaneLimit = 1e-4;

        /// <summary>
        /// A triangle whose smallest angle in degrees is below this never gives a frame, even
        /// with a minimum angle of 0.
        /// </summary>
        private const double LineLimit = 1e-6;

        private double dMaxError = double.NaN;
        private int nSingularity;

        /// <summary>
        /// The largest residual of the last CalcSysFrameBy4KnownPoints in mm.
        /// </summary>
        public double GetMaxError()
        {
            return dMaxError;
        }

        /// <summary>
        /// 1 when the points of the last CalcSysFrameBy4KnownPoints gave no frame, else 0.
        /// </summary>
        public int IsSingularity()
        {
            return nSingularity;
        }

        /// <summary>
        /// Tool point from flange frames[1..] (four poses with the tool point on one fixed
        /// point): the t, in flange coordinates, for which R_i * t + p_i is the same point for all
        /// frames, by least squares. Returns the largest distance of the R_i * t + p_i from their
        /// mean in mm, or -1 (tcp is then NaN) when the flange origins lie in one plane.
        /// </summary>
        public double Calc3DToolBy4FlangeFrames(FrameWrapper[] frames, PointWrapper tcp)
        {
            int n = frames.Length - 1;
            double[][] positions = new double[n][];
            double[][,] rotations = new double[n][,];
            for (int i = 0; i < n; i++)
            {
                positions[i] = frames[i + 1].GetPosition();
                rotations[i] = frames[i + 1].GetRotation();
            }

            if (LieInPlane(positions))
            {
                tcp.Set(new double[] { double.NaN, double.NaN, double.NaN });
                return -1.0;
            }

            // With the common point c eliminated: sum |(R_i - Rm) t + (p_i - pm)|^2 is smallest
            // for M t = -sum (R_i - Rm)^T (p_i - pm), M = sum (R_i - Rm)^T (R_i - Rm).
            double[,] meanRotation = new double[3, 3];
            double[] meanPosition = new double[3];
            for (int i = 0; i < n; i++)
            {
                for (int r = 0; r < 3; r++)
                {
                    meanPosition[r] += positions[i][r] / n;
                    for (int c = 0; c < 3; c++)
                    {
                        meanRotation[r, c] += rotations[i][r, c] / n;
                    }
                }
            }

            double[,] m = new double[3, 3];
            double[] v = new double[3];
            for (int i = 0; i < n; i++)
            {
                double[,] d = new double[3, 3];
                for (int r = 0; r < 3; r++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        d[r, c] = rotations[i][r, c] - meanRotation[r, c];
                    }
                }
                double[,] dt = Geometry.Transpose(d);
                double[,] dtd = Geometry.Multiply(dt, d);
                double[] dtp = Geometry.Multiply(dt, Geometry.Subtract(positions[i], meanPosition));
                for (int r = 0; r < 3; r++)
                {
                    v[r] -= dtp[r];
                    for (int c = 0; c < 3; c++)
                    {
                        m[r, c] += dtd[r, c];
                    }
                }
            }
            double[] t = Geometry.Solve(m, v);
            tcp.Set(t);

            double[][] points = new double[n][];
            double[] meanPoint = new double[3];
            for (int i = 0; i < n; i++)
            {
                points[i] = Geometry.Add(Geometry.Multiply(rotations[i], t), positions[i]);
                meanPoint = Geometry.Add(meanPoint, Geometry.Scale(points[i], 1.0 / n));
            }
            double maxDeviation = 0.0;
            for (int i = 0; i < n; i++)
            {
                double deviation = Geometry.Length(Geometry.Subtract(points[i], meanPoint));
                if (!(deviation <= maxDeviation))
                {
                    maxDeviation = deviation;
                }
            }
            return maxDeviation;
        }

        /// <summary>
        /// A fixed point refPoint (in the flange's parent) in the coordinates of the flange:
        /// t = R^T * (refPoint - p).
        /// </summary>
        public void Calc3DToolByReferencePoint(PointWrapper refPoint, FrameWrapper flange, PointWrapper tcp)
        {
            double[] difference = Geometry.Subtract(refPoint.ToVector(), flange.GetPosition());
            tcp.Set(Geometry.Multiply(Geometry.Transpose(flange.GetRotation()), difference));
        }

        /// <summary>
        /// The frame F with F * known_i = measured_i as nearly as possible (rigid fit by Horn's
        /// quaternion method), for the points in slots 1 and up. The points give no frame (see
        /// IsSingularity) when in one of the two sets no three points form a triangle whose
        /// smallest angle is at least dMinAngle degrees. Returns false then, or when the largest
        /// residual (see GetMaxError) exceeds dMaxErrorAllowed.
        /// </summary>
        public bool CalcSysFrameBy4KnownPoints(PointWrapper[] measured, PointWrapper[] known,
            double dMaxErrorAllowed, FrameWrapper frame, double dMinAngle)
        {
            int n = Math.Min(measured.Length, known.Length) - 1;
            double[][] m = new double[n][];
            double[][] k = new double[n][];
            for (int i = 0; i < n; i++)
            {
                m[i] = measured[i + 1].ToVector();
                k[i] = known[i + 1].ToVector();
            }

            nSingularity = 0;
            dMaxError = double.NaN;
            if (!GiveFrame(m, dMinAngle) || !GiveFrame(k, dMinAngle))
            {
                nSingularity = 1;
                frame.Set(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN);
                return false;
            }

            double[] meanM = new double[3];
            double[] meanK = new double[3];
            for (int i = 0; i < n; i++)
            {
                meanM = Geometry.Add(meanM, Geometry.Scale(m[i], 1.0 / n));
                meanK = Geometry.Add(meanK, Geometry.Scale(k[i], 1.0 / n));
            }

            // s[a, b] = sum of (known - meanK)[a] * (measured - meanM)[b]
            double[,] s = new double[3, 3];
            for (int i = 0; i < n; i++)
            {
                double[] dk = Geometry.Subtract(k[i], meanK);
                double[] dm = Geometry.Subtract(m[i], meanM);
                for (int a = 0; a < 3; a++)
                {
                    for (int b = 0; b < 3; b++)
                    {
                        s[a, b] += dk[a] * dm[b];
                    }
                }
            }

            // The unit quaternion (w, x, y, z) of the best rotation is the eigenvector of the
            // largest eigenvalue of this matrix.
            double[,] h = new double[4, 4];
            h[0, 0] = s[0, 0] + s[1, 1] + s[2, 2];
            h[0, 1] = s[1, 2] - s[2, 1];
            h[0, 2] = s[2, 0] - s[0, 2];
            h[0, 3] = s[0, 1] - s[1, 0];
            h[1, 1] = s[0, 0] - s[1, 1] - s[2, 2];
            h[1, 2] = s[0, 1] + s[1, 0];
            h[1, 3] = s[2, 0] + s[0, 2];
            h[2, 2] = -s[0, 0] + s[1, 1] - s[2, 2];
            h[2, 3] = s[1, 2] + s[2, 1];
            h[3, 3] = -s[0, 0] - s[1, 1] + s[2, 2];
            for (int a = 0; a < 4; a++)
            {
                for (int b = 0; b < a; b++)
                {
                    h[a, b] = h[b, a];
                }
            }

            double[] values;
            double[,] vectors;
            Geometry.SymmetricEigen(h, out values, out vectors);
            int largest = 0;
            for (int i = 1; i < 4; i++)
            {
                if (values[i] > values[largest])
                {
                    largest = i;
                }
            }
            double qw = vectors[0, largest];
            double qx = vectors[1, largest];
            double qy = vectors[2, largest];
            double qz = vectors[3, largest];

            double[,] r = new double[3, 3];
            r[0, 0] = qw * qw + qx * qx - qy * qy - qz * qz;
            r[0, 1] = 2.0 * (qx * qy - qw * qz);
            r[0, 2] = 2.0 * (qx * qz + qw * qy);
            r[1, 0] = 2.0 * (qy * qx + qw * qz);
            r[1, 1] = qw * qw - qx * qx + qy * qy - qz * qz;
            r[1, 2] = 2.0 * (qy * qz - qw * qx);
            r[2, 0] = 2.0 * (qz * qx - qw * qy);
            r[2, 1] = 2.0 * (qz * qy + qw * qx);
            r[2, 2] = qw * qw - qx * qx - qy * qy + qz * qz;
            double[] p = Geometry.Subtract(meanM, Geometry.Multiply(r, meanK));
            frame.Set(r, p);

            dMaxError = 0.0;
            for (int i = 0; i < n; i++)
            {
                double[] fitted = Geometry.Add(Geometry.Multiply(r, k[i]), p);
                double residual = Geometry.Length(Geometry.Subtract(fitted, m[i]));
                if (!(residual <= dMaxError))
                {
                    dMaxError = residual;
                }
            }
            return dMaxError <= dMaxErrorAllowed;
        }

        /// <summary>
        /// Frame from points[1..3]: origin at point 1, X axis towards point 2, XY plane through
        /// point 3 with point 3 on the +Y side. Returns true when it fails, that is when the angle
        /// of CalcErrorAngle is below dMinAngle (or not a number); the frame is set either way.
        /// </summary>
        public bool CalcFrameFrom3Points(PointWrapper[] points, double dMinAngle, FrameWrapper frame)
        {
            double[] p1 = points[1].ToVector();
            double[] xAxis = Geometry.Normalize(Geometry.Subtract(points[2].ToVector(), p1));
            double[] toP3 = Geometry.Subtract(points[3].ToVector(), p1);
            double[] zAxis = Geometry.Normalize(Geometry.Cross(xAxis, toP3));
            double[] yAxis = Geometry.Cross(zAxis, xAxis);
            frame.Set(Geometry.FromColumns(xAxis, yAxis, zAxis), p1);

            double angle = CalcErrorAngle(points);
            return !(angle >= dMinAngle);
        }

        /// <summary>
        /// Angle in degrees (0 to 90) at point 1 between the line through points 1 and 2 and the
        /// direction to point 3, for points[1..3]; NaN if two points coincide.
        /// </summary>
        public double CalcErrorAngle(PointWrapper[] points)
        {
            double[] p1 = points[1].ToVector();
            double angle = Geometry.Angle(Geometry.Subtract(points[2].ToVector(), p1),
                Geometry.Subtract(points[3].ToVector(), p1));
            return Math.Min(angle, 180.0 - angle);
        }

        /// <summary>
        /// Orientation of a tool from one flange pose (flange in world, $NULLFRAME tool) in which
        /// the tool's working axis (nAxis 'x' or 'z') is held perpendicular.
        ///
        /// Convention: the working axis points against the Z axis of a reference frame, at the
        /// surface it works on. In the reference frame the tool is K = Rx(180) for working axis
        /// Z (X = X, Y = -Y, Z = -Z of the reference) and K = Rx(180) * Ry(-90) for working axis
        /// X (X = -Z, Y = -Y, Z = -X of the reference), Ry(-90) being the turn that makes a Z
        /// tool an X tool.
        /// nMode 1, tool on the flange (ABC world): the reference is the world, so the working
        /// axis points straight down (world -Z) and for 6D the other axes stand along world axes
        /// as above. The result is the tool in flange coordinates, R_flange^T * K; a flange
        /// pointing down (A 0, B 0, C 180) gives A 0, B 0, C 0 for 'z' and A 0, B -90, C 0 for 'x'.
        /// nMode 2, fixed tool: the reference is the flange, so the fixed tool's working axis
        /// points at the flange (flange -Z) and for 6D the other axes stand along flange axes as
        /// above. The result is the fixed tool in world, R_flange * K.
        /// With b5D only the working axis counts and the turn about it is left at 0: for 'x' C is
        /// 0, for 'z' A is 0 (the turn about Z, which is the working axis when B and C are 0).
        /// Only A, B and C are set; X, Y and Z are 0. Another nMode or nAxis gives NaN.
        /// </summary>
        public void CalcOrientByPositioningPerpendicular(FrameWrapper flange, bool b5D, int nMode,
            sbyte nAxis, FrameWrapper orientation)
        {
            double[,] k;
            int axisColumn;
            if (nAxis == (sbyte)'x')
            {
                k = new double[,] { { 0, 0, -1 }, { 0, -1, 0 }, { -1, 0, 0 } };
                axisColumn = 0;
            }
            else if (nAxis == (sbyte)'z')
            {
                k = new double[,] { { 1, 0, 0 }, { 0, -1, 0 }, { 0, 0, -1 } };
                axisColumn = 2;
            }
            else
            {
                orientation.Set(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN);
                return;
            }

            double[,] r;
            if (nMode == 1)
            {
                r = Geometry.Multiply(Geometry.Transpose(flange.GetRotation()), k);
            }
            else if (nMode == 2)
            {
                r = Geometry.Multiply(flange.GetRotation(), k);
            }
            else
            {
                orientation.Set(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN);
                return;
            }

            double a, b, c;
            if (!b5D)
            {
                Geometry.ABCFromRotation(r, out a, out b, out c);
            }
            else
            {
                double[] w = Geometry.Column(r, axisColumn);
                const double radToDeg = 180.0 / Math.PI;
                if (axisColumn == 0)
                {
                    // R * x = (cos A cos B, sin A cos B, -sin B) with C = 0
                    double horizontal = Math.Sqrt(w[0] * w[0] + w[1] * w[1]);
                    a = (horizontal < 1e-9) ? 0.0 : Math.Atan2(w[1], w[0]) * radToDeg;
                    b = Math.Atan2(-w[2], horizontal) * radToDeg;
                    c = 0.0;
                }
                else
                {
                    // R * z = (sin B cos C, -sin C, cos B cos C) with A = 0
                    double inXZ = Math.Sqrt(w[0] * w[0] + w[2] * w[2]);
                    a = 0.0;
                    b = (inXZ < 1e-9) ? 0.0 : Math.Atan2(w[0], w[2]) * radToDeg;
                    c = Math.Atan2(-w[1], inXZ) * radToDeg;
                }
            }
            orientation.Set(0.0, 0.0, 0.0, a, b, c);
        }

        /// <summary>
        /// Corrects the linear track's $ET1_TFLA3 (tfla3, in and out) so that the measured
        /// direction of travel maps onto the track axis, Z of ERSYSROOT * TA1KR.
        ///
        /// robRootC[i] is $ROBROOT_C in world and tcp[i] the reference tool's TCP in measBase
        /// ($BASE of the measurement, $NULLFRAME here) at track position i, the TCP touching the
        /// same fixed point every time; the arrays start at 0. The point in robot root
        /// coordinates is q_i = robRootC[i]^-1 * measBase * tcp[i]. The travel s_i along the axis
        /// comes from the robot root origins. With RR = ERSYSROOT * TA1KR * Trans(0,0,E1) * TFLA3
        /// the robot root moves along u = R_TFLA3^T * Z per unit of E1, so the fixed point moves by
        /// -u; u is fitted to the q_i by least squares. The smallest rotation Q turning
        /// R_TFLA3 * u onto Z gives the new orientation Q * R_TFLA3; X, Y and Z of tfla3 stay, as
        /// the measurement does not show them, nor the turn about the track axis.
        /// adjustment receives TFLA3_old^-1 * TFLA3_new (a pure rotation). toolData is not needed,
        /// as the poses are TCP poses already. Returns the angle of Q in degrees; NaN (with NaN
        /// frames) when the track did not move or the point did not move in the robot root.
        /// </summary>
        public double CalcNewTFLA3(FrameWrapper[] robRootC, FrameWrapper[] tcp, FrameWrapper measBase,
            FrameWrapper toolData, FrameWrapper ersysroot, FrameWrapper ta1kr, FrameWrapper tfla3,
            FrameWrapper adjustment)
        {
            int n = Math.Min(robRootC.Length, tcp.Length);
            double[,] trackRotation = Geometry.Multiply(ersysroot.GetRotation(), ta1kr.GetRotation());
            double[] trackAxis = Geometry.Column(trackRotation, 2);
            double[,] baseRotation = measBase.GetRotation();
            double[] basePosition = measBase.GetPosition();

            double[] s = new double[n];
            double[][] q = new double[n][];
            double meanS = 0.0;
            double[] meanQ = new double[3];
            for (int i = 0; i < n; i++)
            {
                double[] rootPosition = robRootC[i].GetPosition();
                double[] world = Geometry.Add(Geometry.Multiply(baseRotation, tcp[i].GetPosition()), basePosition);
                q[i] = Geometry.Multiply(Geometry.Transpose(robRootC[i].GetRotation()),
                    Geometry.Subtract(world, rootPosition));
                s[i] = Geometry.Dot(trackAxis, rootPosition);
                meanS += s[i] / n;
                meanQ = Geometry.Add(meanQ, Geometry.Scale(q[i], 1.0 / n));
            }

            double sumSS = 0.0;
            double[] sumSQ = new double[3];
            for (int i = 0; i < n; i++)
            {
                double ds = s[i] - meanS;
                sumSS += ds * ds;
                sumSQ = Geometry.Add(sumSQ, Geometry.Scale(Geometry.Subtract(q[i], meanQ), ds));
            }
            double[] u = Geometry.Normalize(Geometry.Scale(sumSQ, -1.0 / sumSS));

            double[,] oldRotation = tfla3.GetRotation();
            double[] inCarriage = Geometry.Multiply(oldRotation, u);
            double[] zAxis = new double[] { 0.0, 0.0, 1.0 };
            double angle = Geometry.Angle(inCarriage, zAxis);
            double[,] correction = Geometry.RotationBetween(inCarriage, zAxis);
            double[,] newRotation = Geometry.Multiply(correction, oldRotation);

            tfla3.Set(newRotation, tfla3.GetPosition());
            adjustment.Set(Geometry.Multiply(Geometry.Transpose(oldRotation), newRotation), new double[3]);
            return angle;
        }

        /// <summary>
        /// A taught position pos (in world, in and out) after $ET1_TFLA3 changed from tfla3Old to
        /// tfla3New, keeping the robot's physical pose: pos := RR_new * RR_old^-1 * pos, with
        /// RR = ersysroot * ta1kr * e1Shift * TFLA3 and e1Shift = Trans(0, 0, E1) of the point.
        /// </summary>
        public void CalcNewPos(FrameWrapper ersysroot, FrameWrapper ta1kr, FrameWrapper tfla3Old,
            FrameWrapper e1Shift, FrameWrapper tfla3New, FrameWrapper pos)
        {
            double[,] rOld, rNew;
            double[] pOld, pNew;
            RobotRoot(ersysroot, ta1kr, e1Shift, tfla3Old, out rOld, out pOld);
            RobotRoot(ersysroot, ta1kr, e1Shift, tfla3New, out rNew, out pNew);

            // pose in robot root coordinates: RR_old^-1 * pos
            double[,] rOldT = Geometry.Transpose(rOld);
            double[,] rInRoot = Geometry.Multiply(rOldT, pos.GetRotation());
            double[] pInRoot = Geometry.Multiply(rOldT, Geometry.Subtract(pos.GetPosition(), pOld));

            pos.Set(Geometry.Multiply(rNew, rInRoot), Geometry.Add(Geometry.Multiply(rNew, pInRoot), pNew));
        }

        /// <summary>
        /// RR = ersysroot * ta1kr * e1Shift * tfla3 as rotation and position.
        /// </summary>
        private static void RobotRoot(FrameWrapper ersysroot, FrameWrapper ta1kr, FrameWrapper e1Shift,
            FrameWrapper tfla3, out double[,] rotation, out double[] position)
        {
            rotation = new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
            position = new double[3];
            foreach (FrameWrapper frame in new FrameWrapper[] { ersysroot, ta1kr, e1Shift, tfla3 })
            {
                position = Geometry.Add(Geometry.Multiply(rotation, frame.GetPosition()), position);
                rotation = Geometry.Multiply(rotation, frame.GetRotation());
            }
        }

        /// <summary>
        /// True when the points lie in one plane: their thinnest spread is below PlaneLimit times
        /// their widest.
        /// </summary>
        private static bool LieInPlane(double[][] points)
        {
            int n = points.Length;
            double[] mean = new double[3];
            for (int i = 0; i < n; i++)
            {
                mean = Geometry.Add(mean, Geometry.Scale(points[i], 1.0 / n));
            }
            double[,] spread = new double[3, 3];
            for (int i = 0; i < n; i++)
            {
                double[] d = Geometry.Subtract(points[i], mean);
                for (int r = 0; r < 3; r++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        spread[r, c] += d[r] * d[c];
                    }
                }
            }
            double[] values;
            double[,] vectors;
            Geometry.SymmetricEigen(spread, out values, out vectors);
            double smallest = Math.Min(values[0], Math.Min(values[1], values[2]));
            double largest = Math.Max(values[0], Math.Max(values[1], values[2]));
            return Math.Sqrt(Math.Max(smallest, 0.0)) <= PlaneLimit * Math.Sqrt(largest);
        }

        /// <summary>
        /// True when some three of the points form a triangle whose smallest angle is at least
        /// dMinAngle degrees (and at least LineLimit).
        /// </summary>
        private static bool GiveFrame(double[][] points, double dMinAngle)
        {
            double limit = Math.Max(dMinAngle, LineLimit);
            for (int i = 0; i < points.Length; i++)
            {
                for (int j = i + 1; j < points.Length; j++)
                {
                    for (int k = j + 1; k < points.Length; k++)
                    {
                        double a1 = Geometry.Angle(Geometry.Subtract(points[j], points[i]), Geometry.Subtract(points[k], points[i]));
                        double a2 = Geometry.Angle(Geometry.Subtract(points[i], points[j]), Geometry.Subtract(points[k], points[j]));
                        double a3 = 180.0 - a1 - a2;
                        if (Math.Min(a1, Math.Min(a2, a3)) >= limit)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
