/*
 * Serializable carrier and SNR pair, returned by GetSnr.
 */
using System;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    [Serializable()]
    public struct SnrMeasurement
    {
        public double carrier;
        public double snr;
    }
}
