using System;
using System.IO;
using Solvelix.Utils;

namespace Solvelix.BoardsAndChips.RFXCalData.AGC
{
    /// <summary>
    /// One segment of an AGC calibration curve: the AGC readings from LowerBound to UpperBound
    /// and the input levels measured at some of them, fitted by a second order polynomial.
    /// </summary>
    internal class CurveFitPoint
    {
        private PolyFit m_fit = new PolyFit();

        /// <summary>
        /// Field order is the on-disk layout: the two bounds and the tolerance as Int16, the
        /// number of measured points as Int32, then each point as an Int16 AGC reading and a
        /// Single level. The fit needs at least three points.
        /// </summary>
        public CurveFitPoint(BinaryReader br, CalibrationVersionInfo version)
        {
            LowerBound = br.ReadInt16();
            UpperBound = br.ReadInt16();
            RangeTolerance = br.ReadInt16();
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                double agc = br.ReadInt16();
                m_fit.AddXY(agc, br.ReadSingle());
            }
        }

        public int LowerBound { get; set; }

        public int UpperBound { get; set; }

        /// <summary>
        /// How far outside its bounds a reading may fall and still be taken from this segment
        /// rather than extrapolated.
        /// </summary>
        public int RangeTolerance { get; private set; }

        /// <summary>
        /// The input level for an AGC reading, in dBmV.
        /// </summary>
        public double CalculateLevel(double agc)
        {
            return m_fit.Predict(agc);
        }
    }
}
