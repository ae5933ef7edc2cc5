/*
 * Provides a fixed lookup table of reference numbers, one for each combination of modulation,
 * constellation and code rate. QefKey combines the three settings into one value that serves as
 * the dictionary key, and CofdmQef.RefVals maps each listed combination to a double. A lookup
 * finds a value only when all three fields match an entry exactly. Where a modulation has no
 * separate code rates, such as DvbC and EightVsb, its entries use Coderate.Auto. Where it has no
 * separate constellations, such as EightVsb, they use Constellation.Auto. Any combination not
 * listed has no entry.
 */
using System.Collections.Generic;

using VelnoTra.Settings.Types;

namespace VelnoTra.Devices.Shared
{
    /// <summary>
    /// Has no Equals or GetHashCode override, so the dictionary compares keys with the default
    /// struct equality over all three fields. Two keys built from the same three values find the
    /// same entry. A key that differs in any field, including Auto in place of a specific value,
    /// finds nothing. Because it is a struct, a key is copied when it is passed or stored, so
    /// changing a field of a local key after it was added never changes the stored key.
    /// </summary>
    public struct QefKey
    {
        #region Fields

        /// <summary>
        /// The fields are public and writable so they can be set one at a time. Setting all three
        /// before a lookup matters, because a default key holds each enum's zero value and matches
        /// only an entry with those exact values.
        /// </summary>
        public ModulationType Modulation;
        public Constellation Constellation;
        /// <summary>
        /// For DvbC and EightVsb entries this must be Coderate.Auto. A specific rate, such as DvbC
        /// with QAM64 and Div3_4, finds no entry.
        /// </summary>
        public Coderate CodeRate;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets all three fields, so new QefKey(ModulationType.DvbT, Constellation.QAM16,
        /// Coderate.Div2_3) matches the entry whose value is 11.8.
        /// </summary>
        public QefKey(ModulationType modulation, Constellation constellation, Coderate codeRate)
        {
            Modulation = modulation;
            Constellation = constellation;
            CodeRate = codeRate;
        }
        #endregion
    }


    /// <summary>
    /// Only holds data; it has no methods. Callers read from RefVals directly and handle a missing
    /// key themselves.
    /// </summary>
    public static class CofdmQef
    {
        /// <summary>
        /// Built once during type initialisation; a duplicate key in this initializer would make
        /// Add throw when the class is first used. readonly fixes only the reference, and entries
        /// can still be added or changed through it. The indexer throws KeyNotFoundException for an
        /// unlisted key, such as DvbT with QAM256, and TryGetValue returns false. Within each
        /// modulation and constellation, the value never decreases as the listed code rate rises.
        /// For example, DvbT with QPSK goes 3.8, 5.6, 6.6, 7.6, 8.4, and DvbC2 with QAM16 goes
        /// 10.7, 12.8, 12.8, 12.8. The DvbC entries rise by 2.5 for each step from QAM16 (13.5) to
        /// QAM256 (23.5).
        /// </summary>
        public static readonly Dictionary<QefKey, double> RefVals = new Dictionary<QefKey, double>
        {
            { new QefKey(ModulationType.EightVsb, Constellation.Auto, Coderate.Auto),     15.2 },

            { new QefKey(ModulationType.DvbC, Constellation.QAM16, Coderate.Auto),   13.5 },
            { new QefKey(ModulationType.DvbC, Constellation.QAM32, Coderate.Auto),   16.0 },
            { new QefKey(ModulationType.DvbC, Constellation.QAM64, Coderate.Auto),   18.5 },
            { new QefKey(ModulationType.DvbC, Constellation.QAM128, Coderate.Auto),  21.0 },
            { new QefKey(ModulationType.DvbC, Constellation.QAM256, Coderate.Auto),  23.5 },

            { new QefKey(ModulationType.DvbT,   Constellation.QPSK,   Coderate.Div1_2),  3.8 },
            { new QefKey(ModulationType.DvbT,   Constellation.QPSK,   Coderate.Div2_3),  5.6 },
            { new QefKey(ModulationType.DvbT,   Constellation.QPSK,   Coderate.Div3_4),  6.6 },
            { new QefKey(ModulationType.DvbT,   Constellation.QPSK,   Coderate.Div5_6),  7.6 },
            { new QefKey(ModulationType.DvbT,   Constellation.QPSK,   Coderate.Div7_8),  8.4 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM16,  Coderate.Div1_2),  9.5 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM16,  Coderate.Div2_3), 11.8 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM16,  Coderate.Div3_4), 13.3 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM16,  Coderate.Div5_6), 14.3 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM16,  Coderate.Div7_8), 14.7 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM64,  Coderate.Div1_2), 15.2 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM64,  Coderate.Div2_3), 17.4 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM64,  Coderate.Div3_4), 18.9 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM64,  Coderate.Div5_6), 20.3 },
            { new QefKey(ModulationType.DvbT,   Constellation.QAM64,  Coderate.Div7_8), 21.2 },

            { new QefKey(ModulationType.DvbT2,  Constellation.QPSK,   Coderate.Div1_2),  3.5 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QPSK,   Coderate.Div3_5),  4.7 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QPSK,   Coderate.Div2_3),  5.6 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QPSK,   Coderate.Div3_4),  6.6 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QPSK,   Coderate.Div4_5),  7.2 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QPSK,   Coderate.Div5_6),  7.7 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM16,  Coderate.Div1_2),  8.7 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM16,  Coderate.Div3_5), 10.1 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM16,  Coderate.Div2_3), 11.4 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM16,  Coderate.Div3_4), 12.5 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM16,  Coderate.Div4_5), 13.3 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM16,  Coderate.Div5_6), 13.8 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM64,  Coderate.Div1_2), 13.0 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM64,  Coderate.Div3_5), 14.8 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM64,  Coderate.Div2_3), 16.2 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM64,  Coderate.Div3_4), 17.7 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM64,  Coderate.Div4_5), 18.7 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM64,  Coderate.Div5_6), 19.4 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM256, Coderate.Div1_2), 17.0 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM256, Coderate.Div3_5), 19.4 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM256, Coderate.Div2_3), 20.8 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM256, Coderate.Div3_4), 22.9 },
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM256, Coderate.Div4_5), 24.3 },          //non EN300744
            { new QefKey(ModulationType.DvbT2,  Constellation.QAM256, Coderate.Div5_6), 25.1 },

            { new QefKey(ModulationType.DvbC2, Constellation.QAM16, Coderate.Div4_5),    10.7 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM16, Coderate.Div5_6),    12.8 },
            { new QefKey(ModulationType.DvbC2, Constellation.QAM16, Coderate.Div8_9),    12.8 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM16, Coderate.Div9_10),   12.8 },        //non EN302769

            { new QefKey(ModulationType.DvbC2, Constellation.QAM64, Coderate.Div2_3),    13.5 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM64, Coderate.Div4_5),    16.1 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM64, Coderate.Div8_9),    18.5 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM64, Coderate.Div9_10),   18.5 },        //non EN302769

            { new QefKey(ModulationType.DvbC2, Constellation.QAM256, Coderate.Div3_4),   20.0 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM256, Coderate.Div5_6),   22.0 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM256, Coderate.Div8_9),   24.0 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM256, Coderate.Div9_10),  24.0 },        //non EN302769

            { new QefKey(ModulationType.DvbC2, Constellation.QAM1024, Coderate.Div3_4),  24.8 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM1024, Coderate.Div5_6),  27.2 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM1024, Coderate.Div8_9),  29.5 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM1024, Coderate.Div9_10), 29.5 },        //non EN302769

            { new QefKey(ModulationType.DvbC2, Constellation.QAM4096, Coderate.Div4_5),  31.4 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM4096, Coderate.Div5_6),  32.4 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM4096, Coderate.Div8_9),  35.0 },        //non EN302769
            { new QefKey(ModulationType.DvbC2, Constellation.QAM4096, Coderate.Div9_10), 35.0 },        //non EN302769


            { new QefKey(ModulationType.IsdbT,  Constellation.DQPSK,   Coderate.Div1_2),  6.2 },
            { new QefKey(ModulationType.IsdbT,  Constellation.DQPSK,   Coderate.Div2_3),  7.7 },
            { new QefKey(ModulationType.IsdbT,  Constellation.DQPSK,   Coderate.Div3_4),  8.7 },
            { new QefKey(ModulationType.IsdbT,  Constellation.DQPSK,   Coderate.Div5_6),  9.6 },
            { new QefKey(ModulationType.IsdbT,  Constellation.DQPSK,   Coderate.Div7_8), 10.4 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QPSK,    Coderate.Div1_2),  4.9 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QPSK,    Coderate.Div2_3),  6.6 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QPSK,    Coderate.Div3_4),  7.5 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QPSK,    Coderate.Div5_6),  8.5 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QPSK,    Coderate.Div7_8),  9.1 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM16,   Coderate.Div1_2), 11.5 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM16,   Coderate.Div2_3), 13.5 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM16,   Coderate.Div3_4), 14.6 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM16,   Coderate.Div5_6), 15.6 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM16,   Coderate.Div7_8), 16.2 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM64,   Coderate.Div1_2), 16.5 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM64,   Coderate.Div2_3), 18.7 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM64,   Coderate.Div3_4), 20.1 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM64,   Coderate.Div5_6), 21.3 },
            { new QefKey(ModulationType.IsdbT,  Constellation.QAM64,   Coderate.Div7_8), 22.0 },
        };
    }
}
