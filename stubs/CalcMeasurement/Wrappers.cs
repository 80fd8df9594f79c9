// Stand-in written for this project: it replaces the outside calculation library CalcMeasurement,
// which can't be had here. This file holds the frame and point types the plug-in passes around.

using System;
using System.Globalization;

namespace CalcMeasurement
{
    /// <summary>
    /// Coordinate system a controller value is read in. The value is handed to
    /// CFrameWrapper(string, int) as its form; both are not 0, so such a value is read as a full
    /// frame with orientation.
    /// </summary>
    public enum COORDINATESYSTEM
    {
        WCSROOT = 1,
        ROBROOT = 2
    }

    /// <summary>
    /// A point X, Y, Z in mm.
    /// </summary>
    public class PointWrapper
    {
        private double x;
        private double y;
        private double z;

        public PointWrapper()
        {
        }

        public PointWrapper(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double GetX()
        {
            return x;
        }

        public double GetY()
        {
            return y;
        }

        public double GetZ()
        {
            return z;
        }

        internal double[] ToVector()
        {
            return new double[] { x, y, z };
        }

        internal void Set(double[] v)
        {
            x = v[0];
            y = v[1];
            z = v[2];
        }
    }

    /// <summary>
    /// A frame X, Y, Z in mm and A, B, C in degrees, R = Rz(A) * Ry(B) * Rx(C); it maps child
    /// coordinates to parent coordinates, p_parent = R * p_child + (X, Y, Z).
    /// </summary>
    public class FrameWrapper
    {
        private double x;
        private double y;
        private double z;
        private double a;
        private double b;
        private double c;

        public FrameWrapper()
        {
        }

        internal FrameWrapper(double x, double y, double z, double a, double b, double c)
        {
            Set(x, y, z, a, b, c);
        }

        public double GetX()
        {
            return x;
        }

        public double GetY()
        {
            return y;
        }

        public double GetZ()
        {
            return z;
        }

        public double GetA()
        {
            return a;
        }

        public double GetB()
        {
            return b;
        }

        public double GetC()
        {
            return c;
        }

        internal void Set(double x, double y, double z, double a, double b, double c)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.a = a;
            this.b = b;
            this.c = c;
        }

        internal double[] GetPosition()
        {
            return new double[] { x, y, z };
        }

        internal double[,] GetRotation()
        {
            return Geometry.RotationFromABC(a, b, c);
        }

        /// <summary>
        /// Sets the frame from a rotation and a position.
        /// </summary>
        internal void Set(double[,] rotation, double[] position)
        {
            double na, nb, nc;
            Geometry.ABCFromRotation(rotation, out na, out nb, out nc);
            Set(position[0], position[1], position[2], na, nb, nc);
        }
    }

    /// <summary>
    /// A measured frame: six values X, Y, Z, A, B, C in dFrValue and a flag telling whether it
    /// was measured.
    /// </summary>
    public class CFrameWrapper
    {
        public double[] dFrValue = new double[6];

        private bool bMeasured;
        private double dErrorDist;

        /// <summary>
        /// An unmeasured frame of zeros.
        /// </summary>
        public CFrameWrapper()
        {
        }

        public CFrameWrapper(double x, double y, double z, double a, double b, double c)
        {
            dFrValue[0] = x;
            dFrValue[1] = y;
            dFrValue[2] = z;
            dFrValue[3] = a;
            dFrValue[4] = b;
            dFrValue[5] = c;
            bMeasured = true;
        }

        /// <summary>
        /// A measured point from xyz[0..2]; A, B and C are 0.
        /// </summary>
        public CFrameWrapper(double[] xyz)
        {
            dFrValue[0] = xyz[0];
            dFrValue[1] = xyz[1];
            dFrValue[2] = xyz[2];
            bMeasured = true;
        }

        /// <summary>
        /// Reads a controller value such as "{E6POS: X 1.5, Y 2, Z 3, A 0, B 90, C 0, S 6, T 27}",
        /// "{FRAME: X ...}" or "{X 1,Y 2,Z 3}" in the invariant culture; keys are not case
        /// sensitive, keys other than X, Y, Z, A, B, C are ignored and a missing A, B or C counts
        /// as 0. Form 0 keeps only X, Y and Z (a point without orientation), any other form the
        /// whole frame. Malformed text throws a FormatException.
        /// </summary>
        public CFrameWrapper(string strValue, int nForm)
        {
            double[] values = Parse(strValue);
            int count = (nForm == 0) ? 3 : 6;
            for (int i = 0; i < count; i++)
            {
                dFrValue[i] = values[i];
            }
            bMeasured = true;
        }

        /// <summary>
        /// Sets all values to 0 and marks the frame as not measured.
        /// </summary>
        public void ResetCFrame()
        {
            for (int i = 0; i < 6; i++)
            {
                dFrValue[i] = 0.0;
            }
            bMeasured = false;
        }

        /// <summary>
        /// Copies the values and the measured flag of another frame.
        /// </summary>
        public void SetNewFrame(CFrameWrapper frame)
        {
            for (int i = 0; i < 6; i++)
            {
                dFrValue[i] = frame.dFrValue[i];
            }
            bMeasured = frame.bMeasured;
        }

        public bool IsValid()
        {
            return bMeasured;
        }

        /// <summary>
        /// True when the XYZ distance to the other frame is at least dMinDist; the distance is
        /// kept for GetErrorDist.
        /// </summary>
        public bool MinDist(CFrameWrapper frame, double dMinDist)
        {
            double dx = dFrValue[0] - frame.dFrValue[0];
            double dy = dFrValue[1] - frame.dFrValue[1];
            double dz = dFrValue[2] - frame.dFrValue[2];
            dErrorDist = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            return dErrorDist >= dMinDist;
        }

        /// <summary>
        /// The distance found by the last MinDist.
        /// </summary>
        public double GetErrorDist()
        {
            return dErrorDist;
        }

        public FrameWrapper GetFrameWrapper()
        {
            return new FrameWrapper(dFrValue[0], dFrValue[1], dFrValue[2], dFrValue[3], dFrValue[4], dFrValue[5]);
        }

        public PointWrapper GetPointWrapper()
        {
            return new PointWrapper(dFrValue[0], dFrValue[1], dFrValue[2]);
        }

        private static double[] Parse(string strValue)
        {
            if (strValue == null)
            {
                throw new FormatException("No value to read.");
            }
            string text = strValue.Trim();
            if (text.Length < 2 || text[0] != '{' || text[text.Length - 1] != '}')
            {
                throw new FormatException("A frame value must be enclosed in braces: " + strValue);
            }
            text = text.Substring(1, text.Length - 2);

            // A structure name such as "E6POS:" may come before the components.
            int colon = text.IndexOf(':');
            if (colon >= 0)
            {
                text = text.Substring(colon + 1);
            }

            string[] keys = new string[] { "X", "Y", "Z", "A", "B", "C" };
            double[] values = new double[6];
            bool[] found = new bool[6];

            foreach (string item in text.Split(','))
            {
                string component = item.Trim();
                int space = component.IndexOfAny(new char[] { ' ', '\t' });
                if (space <= 0)
                {
                    throw new FormatException("A component needs a name and a value: " + strValue);
                }
                string key = component.Substring(0, space).ToUpperInvariant();
                string number = component.Substring(space + 1).Trim();

                int index = Array.IndexOf(keys, key);
                if (index < 0)
                {
                    continue;
                }
                double value;
                if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    throw new FormatException("Not a number for " + key + ": " + strValue);
                }
                values[index] = value;
                found[index] = true;
            }

            if (!found[0] || !found[1] || !found[2])
            {
                throw new FormatException("X, Y and Z are needed: " + strValue);
            }
            return values;
        }
    }
}
