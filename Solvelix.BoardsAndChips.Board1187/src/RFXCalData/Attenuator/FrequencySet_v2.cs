using System;
using System.IO;
using Solvelix.BoardsAndChips.RFXCalData.AGC;

namespace Solvelix.BoardsAndChips.RFXCalData.Attenuator
{
    /// <summary>
    /// A frequency set as versions 1 and 2 of the calibration store it: the IF and RF AGC curves
    /// of one calibration frequency and the level the input attenuator takes off, without the
    /// curves for a falling AGC that version 3 adds.
    /// </summary>
    internal class FrequencySet_v1
    {
        protected int m_sizeInBytes;
        protected int m_frequency;
        protected double m_attenOffset;
        protected CurveFitPoint[] m_ifPoints;
        protected CurveFitPoint[] m_rfPoints;

        /// <summary>
        /// Field order is the on-disk layout: size, frequency, attenuator offset, then the IF and
        /// the RF curve, each as a count and its segments. An IF count of zero or less leaves the
        /// IF curve unset.
        /// </summary>
        internal bool LoadData(BinaryReader br, CalibrationVersionInfo version)
        {
            m_sizeInBytes = br.ReadInt32();
            m_frequency = br.ReadInt32();
            m_attenOffset = Convert.ToDouble(br.ReadSingle());
            int size = br.ReadInt32();
            if (size > 0)
            {
                m_ifPoints = new CurveFitPoint[size];
                for (int i = 0; i < size; i++)
                {
                    m_ifPoints[i] = new CurveFitPoint(br, version);
                }
            }
            size = br.ReadInt32();
            m_rfPoints = new CurveFitPoint[size];
            for (int i = 0; i < size; i++)
            {
                m_rfPoints[i] = new CurveFitPoint(br, version);
            }
            return true;
        }
    }

    /// <summary>
    /// What every version of a frequency set gives its users.
    /// </summary>
    internal class FrequencySet_v2 : FrequencySet_v1
    {
        /// <summary>
        /// The calibration frequency, in hertz.
        /// </summary>
        public int Frequency
        {
            get { return m_frequency; }
        }
    }
}
