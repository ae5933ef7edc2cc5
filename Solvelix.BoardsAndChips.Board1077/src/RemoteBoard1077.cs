/*
 * Exposes the demodulator's symbol, FFE, DFE, corrected-tap and raw-tap readouts as text for the
 * remote device interface. Each wrapper fills a short array through the inherited getter for the
 * requested length. It then packs the array into bytes, two per value with the high byte first,
 * and returns those bytes as Base64.
 */
using System;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.BoardsAndChips
{
    public class RemoteBoard1077 : Board1077, IRemoteVelnoTraDevice
    {
        #region Demod Wrappers
        public string DemodGetSymbolsEncoded(short SymbolsArrayLength)
        {
            short[] tmp = new short[SymbolsArrayLength];
            DemodGetSymbols(out tmp, SymbolsArrayLength);
            return Convert.ToBase64String(ShortArrayToByteArray(tmp));
        }

        /// <summary>
        /// The FFE, DFE and tap readings are packed the same way as the symbols.
        /// </summary>
        public string DemodGetFFEEncoded(short FfeArrayLength)
        {
            short[] tmp;
            DemodGetFFE(out tmp, FfeArrayLength);
            return Convert.ToBase64String(ShortArrayToByteArray(tmp));
        }

        public string DemodGetDFEEncoded(short DfeArrayLength)
        {
            short[] tmp;
            DemodGetDFE(out tmp, DfeArrayLength);
            return Convert.ToBase64String(ShortArrayToByteArray(tmp));
        }

        public string DemodGetCorrectedTapsEncoded(short TapsArrayLength)
        {
            short[] tmp;
            GetCorrectedTaps(out tmp, TapsArrayLength);
            return Convert.ToBase64String(ShortArrayToByteArray(tmp));
        }

        public string DemodGetRawTapsEncoded(short TapsArrayLength)
        {
            short[] tmp;
            GetRawTaps(out tmp, TapsArrayLength);
            return Convert.ToBase64String(ShortArrayToByteArray(tmp));
        }

        private byte[] ShortArrayToByteArray(short[] inArray)
        {
            int outIndex = 0;
            // Each short takes two bytes, so 3 values give 6 bytes, and an empty array yields an
            // empty Base64 string.
            byte[] outArray = new byte[inArray.Length * 2];

            foreach (short s in inArray)
            {
                // Casting to ushort first keeps negative values within 0..65535, so both masked
                // bytes fit Convert.ToByte; for example, -2 is 0xFFFE and is written as 0xFF, then
                // 0xFE.
                outArray[outIndex] = Convert.ToByte(((ushort)s & 0xFF00) >> 8);
                outArray[outIndex + 1] = Convert.ToByte((ushort)s & 0xFF);
                outIndex += 2;
            }

            return outArray;
        }
        #endregion
    }
}
