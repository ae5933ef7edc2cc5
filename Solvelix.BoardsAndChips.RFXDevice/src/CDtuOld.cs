/*
 * Computes echo power, chart points and hex taps files from equalizer taps at fixed array
 * positions. In QAM mode GetEqData writes 124 percent magnitudes back over the start of the
 * caller's array, and GetEqChartData then charts them from that same array. In VSB mode GetEqData
 * fills the EqTapsData field, which GetEqChartData charts instead. CreateTapsFile hands off to a
 * QAM or VSB writer that outputs raw taps.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    public class CDtuOld
    {
        /// <summary>
        /// Scaled VSB taps at indices 0 to 495, kept from the last GetEqData call whose center tap
        /// was nonzero.
        /// </summary>
        private double[] EqTapsData = new double[512];

        
        
        /// <summary>
        /// Gets the echo power of the equalizer taps.
        /// </summary>
        /// <param name="echoTapsData">The echo taps.</param>
        /// <param name="isQam">if set to <c>true</c> [is qam].</param>
        /// <returns>Echo power</returns>
        public double GetEqData(short[] echoTapsData, bool isQam)
        {
            double EqPower = 0.0;
            double eqEchoPower = 0.0;
            if (isQam)
            {
                // The reference pair at 59 and 51 is row 3, column 3 of the first block read below
                // (3*16+3+8 and 3*16+3).
                EqPower = ComplexMagnitude(echoTapsData[59], echoTapsData[51]);

                if (EqPower != 0.0)
                {
                    EqPower = 100.0 / EqPower;
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            // Entry i*4+j (0 to 15) is replaced by the rounded percent magnitude
                            // of entries i*16+j+8 and i*16+j. The write index never passes an
                            // index still to be read, so each pair is read before it is replaced.
                            echoTapsData[i * 4 + j] = Convert.ToInt16((ComplexMagnitude(echoTapsData[i * 16 + j + 8], echoTapsData[i * 16 + j]) * EqPower));
                            // The reference entry at row 3, column 3 is stored but left out of the
                            // power sum.
                            if (i != 3 || j != 3)
                            {
                                eqEchoPower += Math.Pow(echoTapsData[i * 4 + j], 2.0);
                            }
                        }
                    }

                    // Phase data in Odd TaPs
                    for (int i = 0; i < 18; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            // 108 quarter-scaled values go to entries 16 to 123, taken from pairs
                            // 12 apart starting at 64; the highest index read is 489.
                            echoTapsData[i * 6 + j + 16] = Convert.ToInt16(ComplexMagnitude(echoTapsData[i * 24 + j + 64], echoTapsData[i * 24 + j + 12 + 64]) * EqPower / 4);
                            eqEchoPower += Math.Pow(echoTapsData[i * 6 + j + 16], 2.0);
                        }
                    }
                }

                // The sum holds 123 terms, 15 from the first block (the reference entry is left
                // out) and 108 from the second, and is divided by that count. A zero reference
                // gives 0.
                eqEchoPower = Math.Sqrt(eqEchoPower / 123);
            }
            else
            {
                // VSB leaves the caller's array unchanged; a zero center tap leaves EqTapsData
                // untouched and returns 0.
                int center = GetCenter(echoTapsData, isQam);
                if (echoTapsData[center] != 0)
                {
                    // Taps before the center get four times the scale of the rest. A center of 400
                    // gives 0.0625, so a tap of 80 maps to 20 before the center and to 5 from it
                    // on.
                    EqPower = 100.0 / echoTapsData[center] / 4;
                    for (int i = 0; i < center; i++)
                    {
                        EqTapsData[i] = Math.Abs(Math.Abs(echoTapsData[i] * EqPower)) * 4;
                        eqEchoPower += EqTapsData[i] * EqTapsData[i];
                    }
                    // Reads through index 495, so the input needs at least 496 entries.
                    for (int i = center; i < 496; i++)
                    {
                        EqTapsData[i] = Math.Abs(echoTapsData[i] * EqPower);
                        eqEchoPower += EqTapsData[i] * EqTapsData[i];
                    }
                    // The square of entry 63 is removed before the root; the constant is the same
                    // one CDtuNew uses.
                    eqEchoPower = 100 * (Math.Sqrt(eqEchoPower - (EqTapsData[63] * EqTapsData[63])) / 2224.8595);
                }
            }
            return eqEchoPower;
        }

        private static short ComplexMagnitude(short real, short imaginary)
        {
            return Convert.ToInt16(Math.Sqrt(Math.Pow(real, 2.0) + Math.Pow(imaginary, 2.0)));
        }

        private static double ComplexMagnitude(double real, double imaginary)
        {
            return Math.Sqrt(Math.Pow(real, 2.0) + Math.Pow(imaginary, 2.0));
        }

        /// <summary>
        /// Calls GetEqData first because both branches chart its output. QAM gives 124 rows with x
        /// counted from entry 15, the reference. symbolRate is divided by 1,000,000 in integer
        /// arithmetic, so 6,000,000 gives a divisor of 12 and entry 39 gets x = 2. Exceptions are
        /// dropped.
        /// </summary>
        public void GetEqChartData(short[] echoTaps, bool isQam, int symbolRate, ref short[,] ChartData)
        {
            try
            {
                GetEqData(echoTaps, isQam);
                if (isQam)
                {
                    //array 124x 2
                    ChartData = new short[124, 2];
                    for (int i = 0; i < ChartData.Length / 2; i++)
                    {
                        // X axis points
                        ChartData[i, 0] = (short)((short)(i - 15) / (symbolRate / 1000000 * 2.0));
                        // Y axis points
                        ChartData[i, 1] = echoTaps[i];
                    }
                }
                else
                {
                    // VSB x is the distance from the center divided by a fixed constant, and y is
                    // the EqTapsData value; both are truncated to short.
                    int center = GetCenter(echoTaps, isQam);

                    //array 496x 2
                    ChartData = new short[496, 2];
                    for (int i = 0; i < ChartData.Length / 2; i++)
                    {
                        ChartData[i, 0] = (short)((i - center) / 10.762);
                        ChartData[i, 1] = (short)EqTapsData[i];
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same search as in CDtuNew: the largest absolute tap, first on ties, up to index Length/2
        /// for VSB and over the whole array for QAM.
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

        public void GetEqEchoGridRange(ref int min, ref int max)
        {
            // One fixed range serves both modes.
            min = -6;
            max = 40;
        }

        public void CreateTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps, bool IsQam)
        {
            if (IsQam)
            {
                CreateQamTapsFile(strTapsFileName, cultureInfo, echoTaps);
            }
            else
            {
                CreateVsbTapsFile(strTapsFileName, cultureInfo, echoTaps);
            }
        }

        private void CreateQamTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps)
        {
            // The delete sits outside the try, so a failure there reaches the caller rather than
            // the message box.
            if (File.Exists(strTapsFileName))
            {
                File.Delete(strTapsFileName);
            }
            StreamWriter sw = null;
            try
            {
                sw = File.AppendText(strTapsFileName);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, "RFXDevice", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            try
            {
                // Phase data in 16 TaPs
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        // Writes 16 lines of raw pairs in the order GetEqData reads them, each
                        // value as four hex digits of its 16-bit form. Once GetEqData has run on
                        // the same array with a nonzero reference, these positions hold its
                        // results instead.
                        sw.WriteLine(string.Format(cultureInfo, "{0:X4}, {1:X4}", echoTaps[i * 16 + j + 8], echoTaps[i * 16 + j]));
                    }
                }

                // Phase data in Odd TaPs
                for (int i = 0; i < 18; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        // Writes 108 more lines with values divided by 4 in integer arithmetic,
                        // truncating toward zero (-7 gives -1, written FFFF).
                        sw.WriteLine(string.Format(cultureInfo, "{0:X4}, {1:X4}", (short)(echoTaps[i * 24 + j + 64] / 4), (short)(echoTaps[i * 24 + j + 12 + 64] / 4)));
                    }
                }
            }
            finally
            {
                sw.Close();
            }
        }


        private void CreateVsbTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps)
        {

            if (File.Exists(strTapsFileName))
            {
                File.Delete(strTapsFileName);
            }
            StreamWriter sw = null;
            try
            {
                sw = File.AppendText(strTapsFileName);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, "RFXDevice", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return;
            }


            try
            {
                for (int i = 0; i < 64; i++)
                {
                    short real;
                    real = echoTaps[i];
                    sw.WriteLine(string.Format(cultureInfo, "{0:X4}", real));
                    sw.Flush();
                }
                // Entries 0 to 63 are written as is, and later ones up to 495 are divided by 4.0
                // and truncated; the input needs at least 64 entries.
                for (int i = 64; i < Math.Min(496, echoTaps.Length); i++)
                {
                    short real = (short)(echoTaps[i] / 4.0);
                    sw.WriteLine(string.Format(cultureInfo, "{0:X4}", real));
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
