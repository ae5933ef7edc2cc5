/*
 * Reduces equalizer taps to an echo-power figure, chart points and a hex text file. GetEqData
 * turns QAM input (interleaved real and imaginary values) into magnitudes, or takes VSB input as
 * is. It stores the result in normalizedEqTaps and scales every tap against the strongest one,
 * which GetCenter finds. GetEqChartData reads that stored array, so it calls GetEqData first.
 * CreateTapsFile works from the raw taps only.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    public class CDtuNew
    {
        /// <summary>
        /// Result of the last GetEqData call: a new magnitude array for QAM, the caller's own array
        /// for VSB.
        /// </summary>
        private short[] normalizedEqTaps;

        /// <summary>
        /// Gets the echo power of the equalizer taps.
        /// </summary>
        /// <param name="echoTapsData">The echo taps.</param>
        /// <param name="tapsCount">The number of taps to use.</param>
        /// <param name="isQam">if set to <c>true</c> [is qam].</param>
        /// <returns>Echo power</returns>
        public double GetEqData(short[] echoTapsData, int tapsCount, bool isQam)
        {
            double EqPower = 0.0;
            double eqEchoPower = 0.0;
            short centerTap = 0;

            if (isQam)
            {
                // Convert complex taps into magnitude taps
                normalizedEqTaps = new short[tapsCount / 2];
                // Element k comes from input entries 2k and 2k+1, so an odd tapsCount drops the
                // last entry.
                for (int i = 0; i < normalizedEqTaps.Length; i++)
                {
                    normalizedEqTaps[i] = ComplexMagnitude(echoTapsData[i * 2], echoTapsData[i * 2 + 1]);
                }
            }
            else
            {
                normalizedEqTaps = echoTapsData;
            }

            int center = GetCenter(normalizedEqTaps, isQam);
            // A zero reference tap skips the scaling, and the method returns 0.
            if (normalizedEqTaps[center] != 0)
            {
                EqPower = normalizedEqTaps[center];

                for (int i = 0; i < Math.Min(normalizedEqTaps.Length, tapsCount); i++)
                {
                    // Each tap becomes a truncated percent of the reference: with a reference of
                    // 200, a tap of -50 gives 25.
                    short d = Math.Abs(normalizedEqTaps[i]);

                    // Ci is the calculated echo taps, Co is the center tap
                    // 100 * (echo/center) = 100 * (Ci/Co)
                    short normalized = (short)(100.0 * ((double)d / EqPower));

                    if (i == center)
                    {
                        // The reference's own term, which is 100 or -100, is kept so it can be
                        // subtracted from the sum below.
                        centerTap = normalized;
                    }

                    eqEchoPower += (double)normalized * (double)normalized;
                }

                // take the Sqrt of the sum without the Center^2 and scale the result
                eqEchoPower = 100.0 * (Math.Sqrt(eqEchoPower - (double)centerTap * (double)centerTap) / 2224.8595);
            }
            return eqEchoPower;
        }

        /// <summary>
        /// Returns the index of the largest absolute tap, keeping the first one on ties. VSB
        /// searches only indices 0 to Length/2 (0 to 5 for 10 entries); QAM searches the whole
        /// array.
        /// </summary>
        private static int GetCenter(short[] echoTaps, bool qam)
        {
            int lastIndex;
            if (qam == false)
            {
                lastIndex = (short)((echoTaps.Length / 2)) + 1;
            }
            else
            {
                lastIndex = echoTaps.Length;
            }
            
            int center = 0;
            // Start From 1
            for (int i = 1; i < lastIndex; i++)
            {
                if (Math.Abs(echoTaps[i]) > Math.Abs(echoTaps[center]))
                {
                    center = i;
                }
            }
           return center;
        }


        /// <summary>
        /// Convert.ToInt16 rounds to nearest with ties to even; a magnitude above 32767, as from
        /// (-32768, -32768), throws OverflowException.
        /// </summary>
        private static short ComplexMagnitude(short real, short imaginary)
        {
            return Convert.ToInt16(Math.Sqrt(Math.Pow(real, 2.0) + Math.Pow(imaginary, 2.0)));
        }

        private static double ComplexMagnitude(double real, double imaginary)
        {
            return Math.Sqrt(Math.Pow(real, 2.0) + Math.Pow(imaginary, 2.0));
        }

        /// <summary>
        /// Builds one row per tap that GetEqData used. Column 0 is the distance from the reference
        /// tap divided by symbolRate in millions (10 taps at 5,000,000 give 2). Column 1 is the
        /// absolute tap in percent of the reference. Exceptions are dropped, leaving ChartData as
        /// far as it was filled.
        /// </summary>
        public void GetEqChartData(short[] echoTaps, bool isQam, int symbolRate, ref double[,] ChartData, int tapsCount)
        {
            try
            {
                GetEqData(echoTaps, tapsCount, isQam);

                int center = GetCenter(normalizedEqTaps, isQam);
                // A zero reference yields NaN or infinity in column 1, since that division is done
                // in double.
                short normalizationFactor = Math.Abs(normalizedEqTaps[center]);

                {
                    ChartData = new double[(Math.Min(normalizedEqTaps.Length, tapsCount)), 2];

                    for (int i = 0; i < ChartData.Length / 2; i++)
                    {
                        short absoluteValue = Math.Abs(normalizedEqTaps[i]);

                        ChartData[i, 0] = ((i - center) / (symbolRate / 1000000.0));
                        ChartData[i, 1] = 100.0 * ((double)absoluteValue / (double)normalizationFactor);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fixed echo-chart axis limits, one pair per mode.
        /// </summary>
        public void GetEqEchoGridRange(ref int min, ref int max, bool IsQam)
        {
            if (IsQam)
            {
                // Qam
                min = -20;
                max = 26;
            }
            else
            {
                // Vsb
                min = -6;
                max = 45;
            }
        }

        public void CreateTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps, bool IsQam)
        {
            StreamWriter sw = null;

            try
            {
                // Deleting and then calling AppendText gives a fresh file; if either step fails,
                // the message is shown and nothing is written.
                if (File.Exists(strTapsFileName))
                {
                    File.Delete(strTapsFileName);
                }
                sw = File.AppendText(strTapsFileName);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, "RFXDevice", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }


            try
            {
                // Each value is written as four hex digits of its 16-bit form, so -1 gives FFFF.
                // QAM puts a real, imaginary pair on each line, and an odd final entry stands
                // alone.
                for (int i = 0; i < echoTaps.Length; i++)
                {
                    short real, imaginary;
                    real = echoTaps[i];

                    sw.Write(string.Format(cultureInfo, "{0:X4}", real));

                  if (IsQam)
                  {
                      i++;

                      if (i < echoTaps.Length)
                      {
                          imaginary = echoTaps[i];
                          sw.Write(string.Format(cultureInfo, ", {0:X4}", imaginary));
                      }
                  }

                    sw.WriteLine();
                    sw.Flush();
                }
            }
            finally
            {
                sw.Close();
            }
        }
    }
}
