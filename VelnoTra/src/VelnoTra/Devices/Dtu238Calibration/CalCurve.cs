using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using VelnoTra.Devices.Shared;
using Solvelix.Utils;

namespace VelnoTra.Devices.Dtu238Calibration
{
    /// <summary>
    /// Represents a calibration curve.
    /// </summary>
    public class CalCurve
    {
        /// <summary>
        /// Specifies the latest version supported by this class.
        /// </summary>
        public const byte CLASS_VERSION = 1;

        /// <summary>
        /// Coefficients in ascending order: index 0 is a, 1 is b, 2 is c of rssi = a + b*p + c*p^2,
        /// where p is power.
        /// </summary>
        private List<double> m_coefficients;
        private short m_highLimit;
        private short m_lowLimit;
        private byte m_version;
        private bool m_positive;

        /// <summary>
        /// Constructor
        /// </summary>
        public CalCurve()
        {
            m_coefficients = new List<double>();
            m_version = CLASS_VERSION;
        }

        /// <summary>
        /// Gets the number of coefficients for the curve.
        /// </summary>
        public int Count
        {
            get
            {
                return m_coefficients.Count;
            }
        }

        /// <summary>
        /// Gets or sets the version for this object.
        /// </summary>
        public byte Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        /// <summary>
        /// Gets the number of bytes required to serialize the object.
        /// </summary>
        public int Size
        {
            get
            {
                // Matches Write: version byte, count, low and high limits as three shorts, the
                // sign flag as one bool byte, then each coefficient as a 4-byte float. Three
                // coefficients give 3*2 + 1 + 1 + 3*4 = 20 bytes.
                return 3 * sizeof(short) + sizeof(byte) + sizeof(bool) + Count * sizeof(float);
            }
        }

        /// <summary>
        /// Get or sets the coefficients used to map RSSI to Power.
        /// </summary>
        public IEnumerable<double> Coefficients
        {
            get
            {
                return m_coefficients;
            }
            set
            {
                m_coefficients = new List<double>(value);
            }
        }

        /// <summary>
        /// Gets or sets the powers in dBm at which this calibration curve is valid.
        /// </summary>
        public short HighLimit
        {
            get
            {
                return m_highLimit;
            }
            set
            {
                m_highLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the powers in dBm at which this calibration curve is valid.
        /// </summary>
        public short LowLimit
        {
            get
            {
                return m_lowLimit;
            }
            set
            {
                m_lowLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets whether Polynomial fit needs to use the positive of negative solution.
        /// </summary>
        public bool IsPositive
        {
            get
            {
                return m_positive;
            }
            set
            {
                m_positive = value;
            }
        }

        /// <summary>
        /// Sets the calibration curve to fit values provided by a poly fit.
        /// </summary>
        /// <param name="fit"></param>
        public void SetToFit(PolyFit fit)
        {
            // Coefficients must exist before they are copied, so an unsolved fit is solved here.
            if (fit.Solved == false)
                fit.Solve();

            m_coefficients.Clear();
            m_coefficients.AddRange(fit.Coefficients);
            // Here the fit's Y values are powers, so the limits are in dBm; the casts to short
            // truncate fractional powers.
            m_lowLimit = (short)fit.YValues.Min();
            m_highLimit = (short)fit.YValues.Max();
            // Both roots are tried at the first Y value, and the sign whose result lands closer to
            // the first X value is kept.
            m_positive = false;
            double val1 = Calculate(fit.YValues.First());
            m_positive = true;
            double val2 = Calculate(fit.YValues.First());
            if (Math.Abs(val2 - fit.XValues.First()) < Math.Abs(val1 - fit.XValues.First()))
            {
                m_positive = true;
            }
            else
            {
                m_positive = false;
            }
        }

        /// <summary>
        /// Calculates a value from a given RSSI using the calibration curve.
        /// </summary>
        /// <param name="rssi">An RSSI value.</param>
        /// <returns>A calculated value.</returns>
        public double Calculate(double rssi)
        {
            //calculates a value from the polynomial fit
            double result = 0;

            // Requires at least three coefficients; fewer throws ArgumentOutOfRangeException, and
            // any beyond the third are ignored.
            double c = m_coefficients[2];
            double b = m_coefficients[1];
            double a = m_coefficients[0];

            // Inverts rssi = a + b*p + c*p^2 for p. For a=1, b=2, c=1 and rssi=4: descr = 4*1*3 +
            // 4 = 16, giving p = (-2 + 4) / 2 = 1 or (-2 - 4) / 2 = -3.
            double descr = 4 * c * (rssi - a) + Math.Pow(b, 2.0);

            // With c zero the curve is linear, so the root formula would divide by zero; if b is
            // also zero this returns infinity or NaN.
            if (c == 0)
            {
                return (rssi - a) / b;
            }

            // A negative discriminant is clamped so Sqrt does not give NaN; the result is then the
            // vertex -b/(2c). IsValid reports such inputs as invalid.
            if (descr < 0)
            {
                descr = 0.0;
            }
            if (m_positive == true)
            {
                result = (-b + Math.Sqrt(descr)) / (2 * c);
            }
            else
            {
                result = (-b - Math.Sqrt(descr)) / (2 * c);
            }
            return result;
        }

        /// <summary>
        /// Tells whether a calculated value from a given RSSI using the calibration curve is valid.
        /// </summary>
        /// <param name="rssi">An RSSI value.</param>
        /// <returns>true if valid, false if invalid</returns>
        public bool IsValid(double rssi)
        {
            double c = m_coefficients[2];
            double b = m_coefficients[1];
            double a = m_coefficients[0];

            // Same discriminant as Calculate: valid means a real root exists, or the curve is
            // linear.
            double descr = 4 * c * (rssi - a) + Math.Pow(b, 2.0);

            if (c == 0)
            {
                return true;
            }
            if (descr >= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a string representation of the object.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return string.Join(", ", m_coefficients.ToArray());
        }

        /// <summary>
        /// Writes this object to a BinaryWriter stream.
        /// </summary>
        /// <param name="writer">A BinaryWriter stream</param>
        /// <param name="curve">The curve to serialize</param>
        internal static void Write(BinaryWriter writer, CalCurve curve)
        {
            // Field order here is the on-disk format; Read and Size must stay in step with it.
            writer.Write(curve.m_version);
            writer.Write((short)curve.Count);
            writer.Write(curve.m_lowLimit);
            writer.Write(curve.m_highLimit);
            writer.Write(curve.m_positive);
            foreach (double coefficient in curve.m_coefficients)
            {
                // Coefficients are stored as single precision, so a round trip loses precision.
                writer.Write((float)coefficient);
            }
        }

        /// <summary>
        /// Reads one of these objects from a BinaryReader stream
        /// </summary>
        /// <param name="reader">A BinaryReader stream</param>
        /// <returns>A calibration curve object.</returns>
        internal static CalCurve Read(BinaryReader reader)
        {
            CalCurve curve = new CalCurve();
            curve.m_version = reader.ReadByte();
            // Data newer than this class cannot be read, so loading stops with an exception.
            if (curve.Version > CLASS_VERSION)
                throw new Exception(string.Format("The data version ({0}) is greater than the class version ({1}).", curve.Version, CLASS_VERSION));
            // Version 0 data is a plain polynomial from rssi to power; it is read in the old
            // layout and refitted to the current form.
            if (curve.Version < 1)
            {
                CalCurve_v0 oldCurve = CalCurve_v0.Read(curve.Version, reader);
                short lowLimit = oldCurve.LowLimit;
                short highLimit = oldCurve.HighLimit;
                PolyFit fit = new PolyFit();
                // Samples 11 points from lowLimit to highLimit in tenth steps, with X as rssi and
                // Y as power, the order the inversion expects.
                for (int step = 0; step <= 10; step++)
                {
                    double power = lowLimit + step * (highLimit - lowLimit) / 10.0;
                    fit.AddXY(oldCurve.Calculate(power), power);
                }
                fit.Solve();
                curve.m_lowLimit = lowLimit;
                curve.m_highLimit = highLimit;
                curve.m_coefficients.AddRange(fit.Coefficients);
                // Picks the root sign whose result at highLimit is closer to the old curve's value
                // there.
                curve.m_positive = true;
                double val1 = curve.Calculate(highLimit);
                curve.m_positive = false;
                double val2 = curve.Calculate(highLimit);
                double val3 = oldCurve.Calculate(highLimit);
                if (Math.Abs(val3 - val1) < Math.Abs(val3 - val2))
                {
                    curve.m_positive = true;
                }
                else
                {
                    curve.m_positive = false;
                }

                curve.m_version = CLASS_VERSION;
                return curve;
            }
            // Only version 1 data reaches this point; the layout matches Write.
            int numberOfCoefficients = reader.ReadInt16();
            curve.m_lowLimit = reader.ReadInt16();
            curve.m_highLimit = reader.ReadInt16();
            curve.m_positive = reader.ReadBoolean();
            for (int index = 0; index < numberOfCoefficients; index++)
            {
                curve.m_coefficients.Add(reader.ReadSingle());
            }
            return curve;
        }
    }

    /// <summary>
    /// Represents a calibration curve.
    /// </summary>
    public class CalCurve_v0
    {
        /// <summary>
        /// Specifies the latest version supported by this class.
        /// </summary>
        public const byte CLASS_VERSION = 0;

        private List<double> m_coefficients;
        private short m_highLimit;
        private short m_lowLimit;
        private byte m_version;

        /// <summary>
        /// Constructor
        /// </summary>
        public CalCurve_v0()
        {
            m_coefficients = new List<double>();
            m_version = CLASS_VERSION;
        }

        /// <summary>
        /// Gets the number of coefficients for the curve.
        /// </summary>
        public int Count
        {
            get
            {
                return m_coefficients.Count;
            }
        }

        /// <summary>
        /// Gets or sets the version for this object.
        /// </summary>
        public byte Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }

        /// <summary>
        /// Gets the number of bytes required to serialize the object.
        /// </summary>
        public int Size
        {
            get
            {
                return 3 * sizeof(short) + sizeof(byte) + Count * sizeof(float);
            }
        }

        /// <summary>
        /// Get or sets the coefficients used to map RSSI to Power.
        /// </summary>
        public IEnumerable<double> Coefficients
        {
            get
            {
                return m_coefficients;
            }
            set
            {
                m_coefficients = new List<double>(value);
            }
        }

        /// <summary>
        /// Gets or sets the powers in dBm at which this calibration curve is valid.
        /// </summary>
        public short HighLimit
        {
            get
            {
                return m_highLimit;
            }
            set
            {
                m_highLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the powers in dBm at which this calibration curve is valid.
        /// </summary>
        public short LowLimit
        {
            get
            {
                return m_lowLimit;
            }
            set
            {
                m_lowLimit = value;
            }
        }

        /// <summary>
        /// Sets the calibration curve to fit values provided by a poly fit.
        /// </summary>
        /// <param name="fit"></param>
        public void SetToFit(PolyFit fit)
        {
            if (fit.Solved == false)
                fit.Solve();

            m_coefficients.Clear();
            m_coefficients.AddRange(fit.Coefficients);
            // Unlike CalCurve, limits come from the X values here.
            m_lowLimit = (short)fit.XValues.Min();
            m_highLimit = (short)fit.XValues.Max();
        }

        /// <summary>
        /// Calculates a value from a given RSSI using the calibration curve.
        /// </summary>
        /// <param name="rssi">An RSSI value.</param>
        /// <returns>A calculated value.</returns>
        public double Calculate(double rssi)
        {
            //calculates a value from the polynomial fit
            double result = 0;
            // Plain polynomial: the coefficient at index i multiplies rssi to the power i.
            for (int index = 0; index < m_coefficients.Count; index++)
            {
                //originally a*(x^0) + bx + c(x^2) + ...
                //so we should make a+b(x^1) + c(x^2) + ...
                //therefore, the X exponent below is index - not 0, 1, 2, ...
                result += m_coefficients[index] * Math.Pow(rssi, index);
            }

            return result;
        }

        /// <summary>
        /// Gets a string representation of the object.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return string.Join(", ", m_coefficients.ToArray());
        }

        /// <summary>
        /// Writes this object to a BinaryWriter stream.
        /// </summary>
        /// <param name="writer">A BinaryWriter stream</param>
        /// <param name="curve">The curve to serialize</param>
        internal static void Write(BinaryWriter writer, CalCurve_v0 curve)
        {
            writer.Write(curve.m_version);
            writer.Write((short)curve.Count);
            writer.Write(curve.m_lowLimit);
            writer.Write(curve.m_highLimit);
            foreach (double coefficient in curve.m_coefficients)
            {
                writer.Write((float)coefficient);
            }
        }

        /// <summary>
        /// Reads one of these objects from a BinaryReader stream
        /// </summary>
        /// <param name="version">The version of the curve to read.</param>
        /// <param name="reader">A BinaryReader stream</param>
        /// <returns>A calibration curve object.</returns>
        internal static CalCurve_v0 Read(byte version, BinaryReader reader)
        {
            CalCurve_v0 curve = new CalCurve_v0();
            curve.m_version = version;
            if (curve.Version > CLASS_VERSION)
                throw new Exception(string.Format("The data version ({0}) is greater than the class version ({1}).", curve.Version, CLASS_VERSION));
            // The version byte has already been consumed by the caller, which passes it in.
            int numberOfCoefficients = reader.ReadInt16();
            curve.m_lowLimit = reader.ReadInt16();
            curve.m_highLimit = reader.ReadInt16();
            for (int index = 0; index < numberOfCoefficients; index++)
            {
                curve.m_coefficients.Add(reader.ReadSingle());
            }
            return curve;
        }
    }

    public static class CalCurveExtensions
    {
        public static void Write(this BinaryWriter me, CalCurve value)
        {
            CalCurve.Write(me, value);
        }
        public static CalCurve ReadDtu238CalCurve(this BinaryReader me)
        {
            return CalCurve.Read(me);
        }
    }
}
