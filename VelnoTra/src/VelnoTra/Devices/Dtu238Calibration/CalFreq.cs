using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace VelnoTra.Devices.Dtu238Calibration
{
    public class CalFreq
    {
        /// <summary>
        /// Specifies the version number supported by this class.
        /// </summary>
        public const byte CLASS_VERSION = 0;

        private List<CalCurve> m_curves;
        private double m_frequency;
        private byte m_version;
        private CalFreq m_previous;
        private CalFreq m_next;

        /// <summary>
        /// Constructor
        /// </summary>
        public CalFreq()
        {
            m_curves = new List<CalCurve>();
            m_frequency = 0.0;
            m_version = CLASS_VERSION;
            m_previous = null;
            m_next = null;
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
        /// Gets the curves.
        /// </summary>
        public List<CalCurve> Curves
        {
            get
            {
                return m_curves;
            }
        }

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        public double Frequency
        {
            get
            {
                return m_frequency;
            }
            set
            {
                m_frequency = value;
            }
        }

        /// <summary>
        /// Gets the number of curves the object has.
        /// </summary>
        public int Count
        {
            get
            {
                return m_curves.Count;
            }
        }

        /// <summary>
        /// Gets the size of the object, when serialized.
        /// </summary>
        public int Size
        {
            get
            {
                // Header: a 2-byte curve count, a version byte and a 4-byte frequency, plus each
                // curve's own size.
                int size = sizeof(short) + sizeof(byte) + sizeof(float);
                foreach (CalCurve curve in m_curves)
                {
                    size += curve.Size;
                }
                return size;
            }
        }

        /// <summary>
        /// Gets The lowest valid curve limit.
        /// </summary>
        public short LowLimit
        {
            get
            {
                // With no curves this stays at short.MaxValue; HighLimit likewise stays at
                // short.MinValue.
                short lowestLimit = short.MaxValue;
                foreach (CalCurve curve in m_curves)
                {
                    lowestLimit = Math.Min(curve.LowLimit, lowestLimit);
                }
                return lowestLimit;
            }
        }

        /// <summary>
        /// Gets the lowest valid RSSI limit.
        /// </summary>
        public double LowLevel
        {
            get
            {
                // LowLimit is a power in dBm but is passed to Calculate as an rssi.
                return Calculate(LowLimit);
            }
        }

        /// <summary>
        /// Gets The highest valid curve limit.
        /// </summary>
        public short HighLimit
        {
            get
            {
                short highestLimit = short.MinValue;
                foreach (CalCurve curve in m_curves)
                {
                    highestLimit = Math.Max(curve.HighLimit, highestLimit);
                }
                return highestLimit;
            }
        }

        /// <summary>
        /// Gets the highest valid RSSI limit.
        /// </summary>
        public double HighLevel
        {
            get
            {
                return Calculate(HighLimit);
            }
        }

        /// <summary>
        /// Gets or sets a pointer to the previous freq object in the list
        /// </summary>
        public CalFreq Previous
        {
            get
            {
                return m_previous;
            }
            set
            {
                m_previous = value;
            }
        }

        /// <summary>
        /// Gets or sets a pointer to the next freq object in the list
        /// </summary>
        public CalFreq Next
        {
            get
            {
                return m_next;
            }
            set
            {
                m_next = value;
            }
        }

        /// <summary>
        /// Calculates a power in dBm from a given RSSI using a calibration curve.
        /// </summary>
        /// <param name="rssi">An RSSI value.</param>
        /// <returns>A calculated value.</returns>
        public double Calculate(double rssi)
        {
            // The first curve whose limits contain the input wins, so list order decides overlaps.
            CalCurve curve = m_curves.Find(c => c.HighLimit >= rssi && c.LowLimit <= rssi);
            if (curve == null)
            {
                List<CalCurve> curves = new List<CalCurve>();
                foreach (CalCurve tempCurve in m_curves)
                {
                    if (true == tempCurve.IsValid(rssi))
                        curves.Add(tempCurve);
                }
                // If no curve has a real root, the first curve is used anyway; this throws when
                // there are no curves.
                if (curves.Count <= 0)
                {
                    return this.m_curves.First().Calculate(rssi);
                }
                else
                {
                    // Among valid curves, the one whose nearer limit lies closest to the input is
                    // used; ties keep the earlier curve.
                    int index = 0;
                    double minVal = double.MaxValue;
                    for (int i = 0; i < curves.Count; i++)
                    {
                        double tempVal = Math.Abs(curves[i].LowLimit - rssi);
                        double tempVal2 = Math.Abs(curves[i].HighLimit - rssi);
                        double min = Math.Min(tempVal, tempVal2);
                        if (min < minVal)
                        {
                            index = i;
                            minVal = Math.Min(tempVal, tempVal2);
                        }
                    }
                    return curves[index].Calculate(rssi);
                }
            }
            return curve.Calculate(rssi);
        }

        /// <summary>
        /// Gets a string representation of the object.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            // The two commas scale by a million, so 915000000 prints as "915.0 MHz".
            return string.Format("{0:0,,.0} MHz", this.m_frequency);
        }

        /// <summary>
        /// Writes this object to a BinaryWriter stream.
        /// </summary>
        /// <param name="writer">A BinaryWriter stream</param>
        /// <param name="freq">A calibration frequency object.</param>
        internal static void Write(BinaryWriter writer, CalFreq freq)
        {
            writer.Write(freq.m_version);
            // The order of version, count, frequency and then curves must match Read and Size; the
            // frequency is narrowed to a float.
            writer.Write((short)freq.m_curves.Count);
            writer.Write((float)freq.m_frequency);
            foreach (CalCurve curve in freq.m_curves)
            {
                writer.Write(curve);
            }
        }

        /// <summary>
        /// Reads one of these objects from a BinaryReader stream
        /// </summary>
        /// <param name="reader">A BinaryReader stream</param>
        /// <returns>A calibration frequency object.</returns>
        public static CalFreq Read(BinaryReader reader)
        {
            CalFreq freq = new CalFreq();
            // Previous and Next are not serialized and stay null after Read.
            freq.Version = reader.ReadByte();
            if (freq.m_version > CLASS_VERSION)
                throw new Exception(string.Format("The data version ({0}) is greater than the class version ({1}).", freq.Version, CLASS_VERSION));
            int count = reader.ReadInt16();
            freq.Frequency = reader.ReadSingle();
            for (int index = 0; index < count; index++)
            {
                freq.Curves.Add(reader.ReadDtu238CalCurve());
            }
            return freq;
        }
    }

    public static class CalFreqExtensions
    {
        public static void Write(this BinaryWriter me, CalFreq value)
        {
            CalFreq.Write(me, value);
        }
        public static CalFreq ReadDtu238CalFreq(this BinaryReader me)
        {
            return CalFreq.Read(me);
        }
    }
}
