/*
 * Turns equalizer taps from a device into an echo figure, chart points and a hex text file.
 * GetEqData stores the taps in normalizedEqTaps, first reducing interleaved real/imaginary pairs
 * to magnitudes for QAM. GetEqChartData calls it and then reads that field, so the field always
 * holds the taps from the latest call. Both methods rate each tap as a percentage of the strongest
 * tap that GetCenter finds.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace VelnoTra.Devices.Shared
{
	public class Dtu
	{
		private short[] normalizedEqTaps;

		/// <summary>
		/// Returns 0 if the center tap is zero. Otherwise each tap becomes a truncated percentage
		/// of the center, the center's square is removed from the sum of squares, and the root is
		/// scaled by a fixed divisor. For example, taps 0,100,10,0 give 10100−10000=100, root 10,
		/// result about 0.45.
		/// </summary>
		public double GetEqData(short[] echoTapsData, int tapsCount, bool isQam)
		{
			double num = 0.0;
			double num2 = 0.0;
			if (isQam)
			{
				this.normalizedEqTaps = new short[tapsCount / 2];
				for (int i = 0; i < this.normalizedEqTaps.Length; i++)
				{
					this.normalizedEqTaps[i] = Dtu.ComplexMagnitude(echoTapsData[i * 2], echoTapsData[i * 2 + 1]);
				}
			}
			else
			{
				// For non-QAM the field refers to the caller's own array rather than a copy.
				this.normalizedEqTaps = echoTapsData;
			}
			int center = Dtu.GetCenter(this.normalizedEqTaps, isQam);
			short num3 = 0;
			if (this.normalizedEqTaps[center] != 0)
			{
				num = (double)this.normalizedEqTaps[center];
				for (int j = 0; j < Math.Min(this.normalizedEqTaps.Length, tapsCount); j++)
				{
					short num4 = Math.Abs(this.normalizedEqTaps[j]);
					short num5 = (short)(num4 / num * 100.0);
					if (j == center)
					{
						num3 = num5;
					}
					num2 += (double)num5 * (double)num5;
				}
				num2 = 100.0 * (Math.Sqrt(num2 - (double)num3 * (double)num3) / 2224.8595);
			}
			return num2;
		}

		private static int GetCenter(short[] echoTaps, bool qam)
		{
			int num;
			if (!qam)
			{
				// For non-QAM only the first Length/2+1 taps are searched, while QAM searches all
				// of them. When taps tie, the earliest index wins.
				num = (short)(echoTaps.Length / 2) + 1;
			}
			else
			{
				num = echoTaps.Length;
			}
			int num2 = 0;
			for (int i = 1; i < num; i++)
			{
				if (Math.Abs(echoTaps[i]) > Math.Abs(echoTaps[num2]))
				{
					num2 = i;
				}
			}
			return num2;
		}

		private static short ComplexMagnitude(short real, short imaginary)
		{
			// Convert.ToInt16 rounds the result and throws OverflowException if it exceeds 32767.
			return Convert.ToInt16(Math.Sqrt(Math.Pow((double)real, 2.0) + Math.Pow((double)imaginary, 2.0)));
		}

		private static double ComplexMagnitude(double real, double imaginary)
		{
			return Math.Sqrt(Math.Pow(real, 2.0) + Math.Pow(imaginary, 2.0));
		}

		public void GetEqChartData(short[] echoTaps, bool isQam, int symbolRate, ref double[,] ChartData, int tapsCount)
		{
			try
			{
				this.GetEqData(echoTaps, tapsCount, isQam);
				int center = Dtu.GetCenter(this.normalizedEqTaps, isQam);
				short num = Math.Abs(this.normalizedEqTaps[center]);
				ChartData = new double[Math.Min(this.normalizedEqTaps.Length, tapsCount), 2];
				for (int i = 0; i < ChartData.Length / 2; i++)
				{
					short num2 = Math.Abs(this.normalizedEqTaps[i]);
					// The X value is the offset from the center divided by the symbol rate in MHz:
					// offset −3 at 5000000 gives −0.6.
					ChartData[i, 0] = (double)(i - center) / ((double)symbolRate / 1000000.0);
					ChartData[i, 1] = 100.0 * ((double)num2 / (double)num);
				}
			}
			catch (Exception ex)
			{
				// A failure is only written to the console, so ChartData may keep its earlier
				// value.
				Console.WriteLine("Error: {0}", ex.Message);
			}
		}

		public void GetEqEchoGridRange(ref int min, ref int max, bool IsQam)
		{
			if (IsQam)
			{
				min = -20;
				max = 26;
				return;
			}
			min = -6;
			max = 45;
		}

		public void CreateTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps, bool IsQam)
		{
			StreamWriter streamWriter = null;
			try
			{
				if (File.Exists(strTapsFileName))
				{
					File.Delete(strTapsFileName);
				}
				// If the file cannot be opened, a message box is shown and the method returns
				// without writing anything.
				streamWriter = File.AppendText(strTapsFileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "RFXDevice", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
				return;
			}
			try
			{
				for (int i = 0; i < echoTaps.Length; i++)
				{
					short num = echoTaps[i];
					streamWriter.Write(string.Format(cultureInfo, "{0:X4}", new object[]
					{
						num
					}));
					// QAM writes each pair on one line, and an odd final value is written alone.
					if (IsQam)
					{
						i++;
						if (i < echoTaps.Length)
						{
							num = echoTaps[i];
							streamWriter.Write(string.Format(cultureInfo, ", {0:X4}", new object[]
							{
								num
							}));
						}
					}
					streamWriter.WriteLine();
					streamWriter.Flush();
				}
			}
			finally
			{
				streamWriter.Close();
			}
		}
	}
}
