using System;

namespace Solvelix.BoardsAndChips
{
    /// <summary>
    /// This class holds 3 pieces of version info. The overall file version
    /// (which is in the file header of the calibration file), the calibration
    /// version and the version of the specific structure itself. Changes
    /// to some parts of the file do not always coincide with the overall file
    /// version.
    /// </summary>
    internal class CalibrationVersionInfo
    {
        /// <summary>
        /// create one of these objects from the 3 bytes we'll read in near the front 
        /// of the file
        /// </summary>
        /// <param name="versionInfo"></param>
        public CalibrationVersionInfo(byte[] versionInfo)
        {
            // The three bytes are, in order, calibration, frequency set and curve fit version; any
            // other length is rejected rather than read partially.
            if (versionInfo.Length != 3)
            {
                throw new System.ArgumentException("Calibration version must be exactly three bytes");
            }

            m_calVerssion = versionInfo[0];
            m_freqSetVersion = versionInfo[1];
            m_curveFitVersion = versionInfo[2];
        }

        private byte m_calVerssion;
        public byte CalibrationVersion
        {
            get { return m_calVerssion; }
        }

        private byte m_freqSetVersion;
        public byte FrequencySetVersion
        {
            get { return m_freqSetVersion; }
        }

        private byte m_curveFitVersion;
        public byte CurveFitVersion
        {
            get { return m_curveFitVersion; }
        }

    }
}
