/*
 * Tools collects shared helpers. It picks a culture-based delimiter and uses it to build CSV rows,
 * and it reads Description attributes from enum values, which DemodModeManager uses to map names
 * to modulation types. It also shifts frequencies to and from a PAL carrier by half the bandwidth
 * and 1.25, looks up a fixed QEF table by constellation and code rate, and replaces zero with one.
 */
namespace Solvelix
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Text;

    using Solvelix.Products.VelnoTra.Settings;
    using static Solvelix.Products.VelnoTra.Settings.Types;
    #endregion

    public static class Tools
    {
        /// <summary>
        /// Returns the cultures preferred data seperator.
        ///     
        /// </summary>
        public static string Delimiter
        {
            get
            {
                CultureInfo usa = CultureInfo.CreateSpecificCulture("en-US");
                // Only a culture equal to en-US gets a comma. Every other culture gets a tab,
                // including other English cultures. A new culture object is created on each read.
                return CultureInfo.CurrentUICulture.Equals(usa) ? "," : "\t";
            }
        }

        /// <summary>
        /// Each value is followed by the delimiter, including the last one, and the row ends with
        /// CRLF. For example, in en-US the input ["a", null] gives "a" in quotes, then ",,\r\n".
        /// </summary>
        public static string GenerateCSVRow(params ICollection<string> data)
        {
            StringBuilder b = new StringBuilder();
            string delimiter = Tools.Delimiter;
            foreach (string s in data)
            {
                // A null value writes no quotes, so it leaves an empty field. Quotes inside a
                // non-null value are appended as they are.
                if (s != null)
                {
                    b.Append("\"");
                    b.Append(s);
                    b.Append("\"");
                }
                b.Append(delimiter);
            }
            b.Append("\r\n");

            return b.ToString();
        }

        public static string GetEnumDescription(object value)
        {
            // A null value gives an empty string rather than "Unknown".
            if (value == null)
            {
                return "";
            }
            string val = "";
            try
            {
                // For a value with no field of that name, such as an undefined number cast to the
                // enum, GetField returns null. The next call then throws NullReferenceException,
                // which the catch turns into "Unknown".
                FieldInfo info = value.GetType().GetField(value.ToString());
                System.ComponentModel.DescriptionAttribute[] attrs =
                (System.ComponentModel.DescriptionAttribute[])info.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                // The first Description attribute wins. An enum field with no Description falls
                // back to its plain name.
                val = (attrs.Length > 0) ? attrs[0].Description : value.ToString();
            }
            catch (NullReferenceException)
            {
                // odds are this is a custom freq
                val = "Unknown";
            }
            return val;
        }

        /// <summary>
        /// Converts the given carrier frequency to a corresponding PAL carrier frequency
        /// </summary>
        /// <param name="value">The frequency to convert</param>
        /// <param name="item">A bandwidth item</param>
        /// <returns>The converted frequency</returns>
        public static double ConvertToPalFreq(double value, string item)
        {
            double freqOffset = 0;

            // The string may be either the Description text or the enum name of a bandwidth. A
            // string that matches none of the three leaves the offset at 0.
            if (item == GetEnumDescription(Bandwidth._6MHz) || item == Bandwidth._6MHz.ToString())
            {
                freqOffset = 6; // we shouldnt really ever get this as we should be in 8 or 7mhz mode for OFDM
            }
            else if (item == GetEnumDescription(Bandwidth._7MHz) || item == Bandwidth._7MHz.ToString())
            {
                freqOffset = 7;
            }
            else if (item == GetEnumDescription(Bandwidth._8MHz) || item == Bandwidth._8MHz.ToString())
            {
                freqOffset = 8;
            }

            // Subtracts half the bandwidth and adds 1.25. For example, 474 with 8 MHz gives 474 -
            // 4 + 1.25 = 471.25. With an unmatched bandwidth, the result is simply value + 1.25.
            return value - freqOffset / 2 + 1.25;
        }

        public static double ConvertToPalFreq(double value, Bandwidth item)
        {
            double freqOffset = 0;

            // Any bandwidth other than these three leaves the offset at 0.
            switch (item)
            {
                case Bandwidth._6MHz:
                    freqOffset = 6; // we shouldnt really ever get this as we should be in 8 or 7mhz mode for OFDM
                    break;
                case Bandwidth._7MHz:
                    freqOffset = 7;
                    break;
                case Bandwidth._8MHz:
                    freqOffset = 8;
                    break;
            }

            return value - freqOffset / 2 + 1.25;
        }

        /// <summary>
        /// Converts the given frequency to a standard frquency
        /// </summary>
        /// <param name="value">The frequency to convert</param>
        /// <param name="item">A bandwidth item</param>
        /// <returns>The converted frequency</returns>
        public static double ConvertFromPalFreq(double value, string item)
        {
            double freqOffset = 0;

            if (item == GetEnumDescription(Bandwidth._6MHz) || item == Bandwidth._6MHz.ToString())
            {
                freqOffset = 6; // we shouldnt really ever get this as we should be in 8 or 7mhz mode for OFDM
            }
            else if (item == GetEnumDescription(Bandwidth._7MHz) || item == Bandwidth._7MHz.ToString())
            {
                freqOffset = 7;
            }
            else if (item == GetEnumDescription(Bandwidth._8MHz) || item == Bandwidth._8MHz.ToString())
            {
                freqOffset = 8;
            }

            // Undoes ConvertToPalFreq for the same bandwidth. For example, 471.25 with 8 MHz gives
            // 471.25 + 4 - 1.25 = 474.
            return value + freqOffset / 2 - 1.25;
        }

        /// <summary>
        /// Looks up the constellation first, then the code rate. Null settings, an unlisted
        /// constellation or an unlisted code rate all return 0. Within the table, values rise with
        /// constellation order and with code rate.
        /// </summary>
        public static double GetQefValue(Board1077AdditionalDeviceSettings settings)
        {
            if (settings == null)
            {
                return 0;
            }

            switch (settings.Constellation)
            {
                case Constellation.QPSK:
                    switch (settings.CodeRate)
                    {
                        case Coderate.Rate1_2:
                            return 3.1;
                        case Coderate.Rate2_3:
                            return 4.9;
                        case Coderate.Rate3_4:
                            return 5.9;
                        case Coderate.Rate5_6:
                            return 6.9;
                        case Coderate.Rate7_8:
                            return 7.7;
                        default:
                            return 0;
                    }
                case Constellation.QAM16:
                    switch (settings.CodeRate)
                    {
                        case Coderate.Rate1_2:
                            return 8.8;
                        case Coderate.Rate2_3:
                            return 11.1;
                        case Coderate.Rate3_4:
                            return 12.5;
                        case Coderate.Rate5_6:
                            return 13.5;
                        case Coderate.Rate7_8:
                            return 13.9;
                        default:
                            return 0;
                    }
                case Constellation.QAM64:
                    switch (settings.CodeRate)
                    {
                        case Coderate.Rate1_2:
                            return 14.4;
                        case Coderate.Rate2_3:
                            return 16.5;
                        case Coderate.Rate3_4:
                            return 18.0;
                        case Coderate.Rate5_6:
                            return 19.3;
                        case Coderate.Rate7_8:
                            return 20.1;
                        default:
                            return 0;
                    }
                default:
                    return 0;
            }
        }

        public static int NotZero(int value)
        {
            // Only zero is replaced, by 1. Negative and positive values pass through unchanged.
            return 0 == value ? 1 : value;
        }
    }
}
