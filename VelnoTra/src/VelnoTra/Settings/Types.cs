/*
 * Defines the enumerations that describe broadcast signal parameters and measurement choices. Each
 * member carries a DescriptionAttribute label, and many enums use the shared UNKNOWN_TYPE sentinel
 * for a value that has not been read. It also holds CalibrationSettings: a list of generator
 * addresses and a per-demodulator map of extra frequencies, which round-trips through
 * XmlSerializer. The parameterless constructor seeds an empty frequency list for every demodulator
 * type except Unknown. Deserialize() builds the settings file path, reads the file if it exists
 * and otherwise falls back to a fresh default object, while Serialize(cs) writes to that same
 * path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

using VelnoTra.Settings.Shared;

namespace VelnoTra.Settings
{
    /// <summary>
    /// Class for holding enumerators and shared constants
    /// </summary>
    public class Types {
        /// <summary>
        /// COFDM test kinds numbered 0–3. Here Mer is 1 and Evm is 2, while HistogramType has Evm =
        /// 1 and Mer = 2, so casting an integer from one enum to the other swaps those two
        /// measurements.
        /// </summary>
        public enum TestTypeCofdm {
            [Description("R.F. Level")]                                     RfLevel    = 0,
            [Description("M.E.R")]                                          Mer        = 1,
            [Description("E.V.M")]                                          Evm        = 2,
            [Description("Margin")]                                         Margin     = 3
        }
        /// <summary>
        /// Only two members, 5 and 6, declared out of numeric order. No member is zero, so
        /// default(SpectrumType) or an unset field holds 0, which matches neither name.
        /// </summary>
        public enum SpectrumType {
            [Description("Narrow-Band Measurement")]                        Narrow     = 6,
            [Description("Channel Measurement")]                            Channel    = 5
        }
        /// <summary>
        /// Stream kinds numbered 0x00–0x04. None sits at zero, so it is also what an unset field of
        /// this type reads as.
        /// </summary>
        public enum StreamType {
            [Description("None")]                                           None       = 0x00,
            [Description("PLP")]                                            PLP        = 0x01,
            [Description("DAB")]                                            DAB        = 0x02,
            [Description("T2-MI")]                                          T2MI       = 0x03,
            [Description("Layer")]                                          Layer      = 0x04
        };
        /// <summary>
        /// Marked [Flags] and each member owns one bit, from 1 up to 1 &lt;&lt; 11 = 2048. Depths
        /// can therefore be combined: ID_204_1 | ID_102_2 = 3, and all twelve together give 4095.
        /// The two numbers in every label multiply to 204, as in 17 × 12 or 6 × 34. When a value
        /// may hold several depths, test one with (value &amp; ID_68_3) != 0 rather than with
        /// equality.
        /// </summary>
        [Flags]
        public enum VsbInterleaverDepth
        { [Description("204,1")]                                            ID_204_1   = 1,
          [Description("102,2")]                                            ID_102_2   = 1 << 1,
          [Description("68,3")]                                             ID_68_3    = 1 << 2,
          [Description("51,4")]                                             ID_51_4    = 1 << 3,
          [Description("34,6")]                                             ID_34_6    = 1 << 4,
          [Description("17,12")]                                            ID_17_12   = 1 << 5,
          [Description("12,17")]                                            ID_12_17   = 1 << 6,
          [Description("6,34")]                                             ID_6_34    = 1 << 7,
          [Description("4,51")]                                             ID_4_51    = 1 << 8,
          [Description("3,68")]                                             ID_3_68    = 1 << 9,
          [Description("2,102")]                                            ID_2_102   = 1 << 10,
          [Description("1,204")]                                            ID_1_204   = 1 << 11,
        };
        
        /// <summary>
        /// Rates 1/2 to 7/8 run 0–4 and Invalid follows at 5, while Auto sits apart at 0xF (15). A
        /// range check such as value &lt;= Div7_8 therefore excludes both Auto and Invalid.
        /// </summary>
        public enum IsdbTCoderate
        { [Description("Auto")]                                             Auto       = 0xF,
          [Description("1/2")]                                              Div1_2     = 0,
          [Description("2/3")]                                              Div2_3     = 1,
          [Description("3/4")]                                              Div3_4     = 2,
          [Description("5/6")]                                              Div5_6     = 3,
          [Description("7/8")]                                              Div7_8     = 4,
          [Description("--")]                                               Invalid    = 5
        };
        /// <summary>
        /// Known sizes run 0–5 and each step doubles the size, so for those members the point count
        /// is 1024 &lt;&lt; value. For example, FftSize8K = 3 gives 1024 &lt;&lt; 3 = 8192.
        /// </summary>
        public enum FftSize
        { [Description("Unknown")]                                          Unknown    = Types.UNKNOWN_TYPE,
          [Description("1K")]                                               FftSize1K  = 0,
          [Description("2K")]                                               FftSize2K  = 1,
          [Description("4K")]                                               FftSize4K  = 2,
          [Description("8K")]                                               FftSize8K  = 3,
          [Description("16K")]                                              FftSize16K = 4,
          [Description("32K")]                                              FftSize32K = 5
        };
        /// <summary>
        /// Guard intervals are packed as n &lt;&lt; 8, so they occupy bits 8–11. For example,
        /// Div1_8 is 3 &lt;&lt; 8 = 0x300.
        /// </summary>
        public enum DvbTGuard
        { [Description("Unknown")]                                          Unknown    = Types.UNKNOWN_TYPE,
          /// <summary>
          /// Auto (0xF0) lies in bits 4–7, outside the Mask field, so Auto &amp; Mask is 0. Unknown
          /// has only bit 31 set, so it also masks to 0.
          /// </summary>
          [Description("Auto")]                                             Auto       = 0xF0,
          /// <summary>
          /// Mask (0xF00) is an extractor rather than a guard interval: value &amp; Mask keeps only
          /// the n &lt;&lt; 8 field. For example, 0x3F0 &amp; 0xF00 = 0x300, which is Div1_8.
          /// </summary>
          [Description("AND Mask")]                                         Mask       = 0xF00,
          [Description("1/32")]                                             Div1_32    = 1 << 8,
          [Description("1/16")]                                             Div1_16    = 2 << 8,
          [Description("1/8")]                                              Div1_8     = 3 << 8,
          [Description("1/4")]                                              Div1_4     = 4 << 8
        };
        /// <summary>
        /// DVB-T2 guard fractions are plain indexes 0–6, in increasing size from 1/128 to 1/4
        /// (19/256 ≈ 0.074 sits between 1/16 and 1/8). Unlike DvbTGuard, no mask or shift is used,
        /// so values of the two enums cannot be compared numerically.
        /// </summary>
        public enum DvbT2Guard
        { [Description("Unknown")]                                          Unknown    = Types.UNKNOWN_TYPE,
          [Description("1/128")]                                            Div1_128   = 0,
          [Description("1/32")]                                             Div1_32    = 1,
          [Description("1/16")]                                             Div1_16    = 2,
          [Description("19/256")]                                           Div19_256  = 3,
          [Description("1/8")]                                              Div1_8     = 4,
          [Description("19/128")]                                           Div19_128  = 5,
          [Description("1/4")]                                              Div1_4     = 6
        };

        /// <summary>
        /// Common sits at 0, which is the default value, so an unset field reads as Common rather
        /// than Unknown.
        /// </summary>
        public enum PlpType
        { [Description("Unknown")]                                          Unknown    = Types.UNKNOWN_TYPE,
          [Description("Common PLP")]                                       Common     = 0,
          [Description("Data PLP Type 1")]                                  Type1      = 1,
          [Description("Data PLP Type 2")]                                  Type2      = 2,
        };
        /// <summary>
        /// There is no Unknown member: codes 0–3 are named and any other number has no name. The
        /// label text is what a display would show, whatever the member is called.
        /// </summary>
        public enum PlpPayloadType
        { [Description("Generic continuous stream")]                                GFPS       = 0,
          [Description("Generic Packetized")]                                       GCS        = 1,
          [Description("Generic Encapsulated")]                                     GSE        = 2,
          [Description("Transport Stream")]                                         TS         = 3,
        };
        /// <summary>
        /// The only PLP enum whose "not specified" member is 0 rather than UNKNOWN_TYPE.
        /// </summary>
        public enum PlpMode
        { [Description("Not specified")]                                            Unknown            = 0,
          [Description("Normal")]                                                   Normal             = 1,
          [Description("High-Efficiency Mode")]                                     HighEfficiencyMode = 2,
          [Description("Reserved for future use")]                                  Reserved           = 3
        };
        /// <summary>
        /// Rates are numbered 0–7. The labels restrict CR_4_5 and CR_5_6 to Base and CR_1_3 and
        /// CR_2_5 to Lite, but nothing in the enum enforces the pairing with a profile.
        /// </summary>
        public enum PlpCodeRate
        { [Description("Unknown")]                                                  Unknown             = Types.UNKNOWN_TYPE,
          [Description("1/2")]                                                      CR_1_2              = 0,
          [Description("3/5")]                                                      CR_3_5              = 1,
          [Description("2/3")]                                                      CR_2_3              = 2,
          [Description("3/4")]                                                      CR_3_4              = 3,
          /// <summary>
          /// Trailing whitespace only; the value 4 continues the 0–7 run unbroken.
          /// </summary>
          [Description("4/5, Base Only")]                                           CR_4_5              = 4,                    
          [Description("5/6, Base Only")]                                           CR_5_6              = 5,
          [Description("1/3, Lite Only")]                                           CR_1_3              = 6,
          [Description("2/5, Lite Only")]                                           CR_2_5              = 7
        };                     
        /// <summary>
        /// The 64K entry is labelled Base only, matching the profile limits marked on the code
        /// rates above.
        /// </summary>
        public enum PlpFecType
        { [Description("Unknown")]                                                  Unknown             = Types.UNKNOWN_TYPE,
          [Description("16K LDPC")]                                                 Ldpc16k             = 0,
          [Description("64K LDPC (Base Only)")]                                     Ldpc64k             = 1 
        };
        /// <summary>
        /// A plain two-state value; an unset field reads as NotActive.
        /// </summary>
        public enum PlpNullPacketDetection
        { [Description("Not Active")]                                               NotActive   = 0,
          [Description("Active")]                                                   Active      = 1
        };

        /// <summary>
        /// Ace and Tr use separate bits, so AceTr equals Ace | Tr = 1 | 2 = 3, as the binary
        /// trailing comments show. The enum lacks [Flags], so the combination has a name only
        /// because AceTr is declared.
        /// </summary>
        public enum Papr
        { [Description("None")]                                                     None       = 0,//0b00000000,
          [Description("ACE")]                                                      Ace        = 1,//0b00000001,
          [Description("TR")]                                                       Tr         = 2,//0b00000010,
          [Description("ACE & TR")]                                                 AceTr      = 3,//0b00000011,
        };
        /// <summary>
        /// Auto is -1, so it stands apart from the two fixed answers.
        /// </summary>
        public enum SpectrumInversion
        { [Description("Auto")]                                                     Auto       = -1,
          /// <summary>
          /// Yes is 0, so default(SpectrumInversion) means Yes, not Auto.
          /// </summary>
          [Description("Yes")]                                                      Yes        = 0,
          [Description("No")]                                                       No         = 1
        };
        /// <summary>
        /// Members are declared from 1/4 down, but their values rise the other way, from Div1_32 =
        /// 0 to Div1_4 = 3.
        /// </summary>
        public enum IsdbTGuard
        { [Description("Unknown")]                                                  Unknown    = Types.UNKNOWN_TYPE,
          /// <summary>
          /// Enum.GetValues returns members sorted by unsigned value, so enumerating yields 1/32
          /// first and Unknown (0x80000000 read as unsigned) last.
          /// </summary>
          [Description("1/4")]                                                      Div1_4     = 3,
          [Description("1/8")]                                                      Div1_8     = 2,
          [Description("1/16")]                                                     Div1_16    = 1,
          [Description("1/32")]                                                     Div1_32    = 0
        };
        /// <summary>
        /// Modulations run 0–4 from BPSK to 256-QAM. An unset field reads as Bpsk, not Unknown.
        /// </summary>
        public enum L1Modulation
        { [Description("Unknown")]                                                  Unknown    = Types.UNKNOWN_TYPE,
          [Description("BPSK")]                                                     Bpsk       = 0,
          [Description("QPSK")]                                                     Qpsk       = 1,
          [Description("16-QAM")]                                                   Qam16      = 2,
          [Description("64-QAM")]                                                   Qam64      = 3,
          [Description("256-QAM")]                                                  Qam256     = 4
        };
        /// <summary>
        /// Only one member, so any value other than 0 has no name.
        /// </summary>
        public enum L1CodeRate
        { [Description("1/2")]                                                      CodeRate_1_2    = 0
        };
        /// <summary>
        /// Same numbering as DvbC2L1FecType and DvbC2PlpFecType, but they are distinct types, so
        /// moving a value between them needs an explicit cast.
        /// </summary>
        public enum L1FecType
        { [Description("16K LDPC")]                                                 Fec_16K_LDPC    = 0,
          [Description("64K LDPC")]                                                 Fec_64K_LDPC    = 1
        };

        /// <summary>
        /// SISO is 0, so an unset field reads as Siso rather than Unknown.
        /// </summary>
        public enum SisoMiso
        { [Description("Unknown")]                                                  Unknown    = Types.UNKNOWN_TYPE,
          [Description("SISO")]                                                     Siso       = 0,
          [Description("MISO")]                                                     Miso       = 1
        };
        /// <summary>
        /// Each value equals its pattern number, 1–8. There is no zero member, so
        /// default(PilotPattern) has no name.
        /// </summary>
        public enum PilotPattern
        { [Description("PP1")]                                                      PP1   = 1,
          [Description("PP2")]                                                      PP2   = 2,
          [Description("PP3")]                                                      PP3   = 3,
          [Description("PP4")]                                                      PP4   = 4,
          [Description("PP5")]                                                      PP5   = 5,
          [Description("PP6")]                                                      PP6   = 6,
          [Description("PP7")]                                                      PP7   = 7,
          [Description("PP8")]                                                      PP8   = 8
        };
        /// <summary>
        /// Disabled is 0, so an unset field means no extended carrier.
        /// </summary>
        public enum BwExt
        { [Description("None")]                                                     Carrier_Disabled    = 0,
          [Description("Extended Carrier Used")]                                    Carrier_Enabled     = 1
        };
        /// <summary>
        /// NotInserted is 0 and is also what an unset field reads as.
        /// </summary>
        public enum Signaling
        { [Description("Unknown")]                                                  Unknown     = Types.UNKNOWN_TYPE,
          [Description("Not Inserted")]                                             NotInserted = 0,
          [Description("Inserted")]                                                 Inserted    = 1
        };
        /// <summary>
        /// The label "None" is attached to Disabled at 0.
        /// </summary>
        public enum Rotation
        { [Description("Unknown")]                                                  Unknown     = Types.UNKNOWN_TYPE,
          [Description("None")]                                                     Disabled    = 0,
          [Description("Rotation in Use")]                                          Enabled     = 1
        };
        /// <summary>
        /// Modes are numbered 1–3, leaving 0 unnamed.
        /// </summary>
        public enum IsdbTSystemMode
        { [Description("Unknown")]                                                  Unknown     = Int32.MinValue,
          [Description("Mode 1")]                                                   MODE1       = 1,
          [Description("Mode 2")]                                                   MODE2       = 2,
          [Description("Mode 3")]                                                   MODE3       = 3
        };
        /// <summary>
        /// System ids run 0–2. An unset field reads as ISDB_T.
        /// </summary>
        public enum IsdbTSystemId
        { [Description("Unknown")]                                                  Unknown     = Types.UNKNOWN_TYPE,
          [Description("ISDB-T")]                                                   ISDB_T       = 0,
          [Description("1-Segment Radio")]                                          RAD1         = 1,
          [Description("3-Segment Radio")]                                          RAD3         = 2
        };
        /// <summary>
        /// Common is 0, so an unset field reads as Common.
        /// </summary>
        public enum DvbC2PlpType
        { [Description("Unknown")]                                                  Unknown     = Types.UNKNOWN_TYPE,
          [Description("Common")]                                                   Common      = 0,
          [Description("Grouped")]                                                  Grouped     = 1,
          [Description("Normal")]                                                   Normal      = 2
        };
        /// <summary>
        /// Uses the same 0–3 payload codes as PlpPayloadType, but adds the Unknown sentinel.
        /// </summary>
        public enum DvbC2PlpPayloadType
        { [Description("Unknown")]                                                  Unknown     = Types.UNKNOWN_TYPE,
          [Description("GFPS")]                                                     GFPS        = 0,
          [Description("GCS")]                                                      GCS         = 1,
          [Description("GSE")]                                                      GSE         = 2,
          [Description("Transport Stream")]                                         TS          = 3
        };
        /// <summary>
        /// A two-state FEC choice; an unset field reads as 16K LDPC.
        /// </summary>
        public enum DvbC2PlpFecType
        { [Description("16K LDPC")]                                                 Fec_16K_LDPC = 0,
          [Description("64K LDPC")]                                                 Fec_64K_LDPC = 1
        };
        public enum DvbC2PlpNullPacketDetection
        { [Description("Not Active")]                                               NotActive = 0,
          [Description("Active")]                                                   Active    = 1
        };
        /// <summary>
        /// Rates start at 1, so 0 has no name. The numbering also differs from PlpCodeRate: 2/3 is
        /// 1 here but 2 there.
        /// </summary>
        public enum DvbC2PlpCodeRate
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("2/3")]                                                      CR_2_3          = 1,
          [Description("3/4")]                                                      CR_3_4          = 2,
          [Description("4/5")]                                                      CR_4_5          = 3,
          [Description("5/6")]                                                      CR_5_6          = 4,
          [Description("8/9")]                                                      CR_8_9          = 5,
          [Description("9/10")]                                                     CR_9_10         = 6
        };
        /// <summary>
        /// Bundled is 1 and NotBundled is 2, so 0 matches neither name and an unset field is
        /// neither state.
        /// </summary>
        public enum DvbC2PlpBundled
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("Bundled")]                                                  Bundled         = 1,
          [Description("Not Bundled")]                                              NotBundled      = 2
        };
        /// <summary>
        /// Type1 is 0, so an unset field reads as Type1.
        /// </summary>
        public enum DvbC2DataSliceType
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("Type 1")]                                                   Type1           = 0,
          [Description("Type 2")]                                                   Type2           = 1
        };
        /// <summary>
        /// As with the bundled flag, the named values start at 1 and 0 is unnamed.
        /// </summary>
        public enum DvbC2DataSliceConfig
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("Fixed")]                                                    Fixed           = 1,
          [Description("Variable")]                                                 Variable        = 2
        };
        /// <summary>
        /// Present is 1 and NotPresent is 2; 0 is unnamed.
        /// </summary>
        public enum DvbC2DataSliceLeftNotch
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("Present")]                                                  Present         = 1,
          [Description("Not Present")]                                              NotPresent      = 2
        };
        /// <summary>
        /// For 1–3 the depth in symbols is 4 &lt;&lt; (value - 1). For example, TiDepth16 = 3 gives
        /// 4 &lt;&lt; 2 = 16, while None = 0 means no interleaving.
        /// </summary>
        public enum DvbC2DataSliceTiDepth
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("None")]                                                     None            = 0,
          [Description("4 OFDM Symbols")]                                           TiDepth4        = 1,
          [Description("8 OFDM Symbols")]                                           TiDepth8        = 2,
          [Description("16 OFDM Symbols")]                                          TiDepth16       = 3
        };
        /// <summary>
        /// Robust is 0 and is what an unset field reads as.
        /// </summary>
        public enum DvbC2DataSliceFecHdrType
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("Robust")]                                                   Robust          = 0,
          [Description("High Efficiency")]                                          HEM             = 1
        };
        /// <summary>
        /// Only two guard fractions, indexed 0 and 1.
        /// </summary>
        public enum DvbC2Guard
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("1/128")]                                                    Div1_128        = 0,
          [Description("1/64")]                                                     Div1_64         = 1
        };
        /// <summary>
        /// Same numbering as L1FecType, but a separate type.
        /// </summary>
        public enum DvbC2L1FecType
        { [Description("16K LDPC")]                                                 Fec_16K_LDPC    = 0,
          [Description("64K LDPC")]                                                 Fec_64K_LDPC    = 1
        };
        /// <summary>
        /// Values 1–7 each multiply the constellation order by 4, so order = 4^(value + 1). For
        /// example, Qam1024 = 4 gives 4^5 = 1024 and Qam65536 = 7 gives 4^8.
        /// </summary>
        public enum DvbC2L1Modulation
        { [Description("Unknown")]                                                  Unknown         = Types.UNKNOWN_TYPE,
          [Description("16-QAM")]                                                   Qam16           = 1,
          [Description("64-QAM")]                                                   Qam64           = 2,
          [Description("256-QAM")]                                                  Qam256          = 3,
          [Description("1024-QAM")]                                                 Qam1024         = 4,
          [Description("4096-QAM")]                                                 Qam4096         = 5,
          [Description("16384-QAM")]                                                Qam16384        = 6,
          [Description("65536-QAM")]                                                Qam65536        = 7
        };

        /// <summary>
        /// OneToOne is 0, so an unset field reads as OneToOne.
        /// </summary>
        public enum TimeInterleaverType
        { [Description("Unknown")]                                                  Unknown     = Types.UNKNOWN_TYPE,
          [Description("One-to-One")]                                               OneToOne    = 0,
          [Description("Multi")]                                                    Multi       = 1
        };
        /// <summary>
        /// There is no Unknown member; an unset field reads as v1_1_1.
        /// </summary>
        public enum T2Version
        { [Description("Version 1.1.1")]                                            v1_1_1      = 0,
          [Description("Version 1.2.1")]                                            v1_2_1      = 1,
          [Description("Version 1.3.1")]                                            v1_3_1      = 2
        };
        /// <summary>
        /// Shares 0 and 1 with Profile for Base and Lite, so casting a T2Profile to Profile keeps
        /// its meaning.
        /// </summary>
        public enum T2Profile
        { [Description("T2 Base")]                                                  Base        = 0,
          [Description("T2 Lite")]                                                  Lite        = 1
        };
        /// <summary>
        /// Adds the Unknown sentinel to the same Base/Lite numbering as T2Profile.
        /// </summary>
        public enum Profile
        { [Description("No Profile")]                                               Unknown     = Types.UNKNOWN_TYPE,
          [Description("Base Profile")]                                             Base        = 0,
          [Description("Lite Profile")]                                             Lite        = 1
        };
        /// <summary>
        /// Thirteen members numbered contiguously from 0 to 12, with no gaps and no Unknown member.
        /// </summary>
        public enum HistogramType
        { [Description("R.F. Level")]                                               RFLevel             = 0,
          [Description("EVM")]                                                      Evm                 = 1,
          [Description("MER")]                                                      Mer                 = 2,
          [Description("Margin")]                                                   Margin              = 3,
          [Description("BER 1")]                                                     Ber1                = 4,
          [Description("BER 2")]                                                     Ber2                = 5,
          [Description("PER")]                                                      Per                 = 6,
          [Description("ErrorSec")]                                                 ErrorSec            = 7,
          [Description("BurstES")]                                                  BurstES             = 8,
          [Description("PN-23")]                                                    PN23                = 9,
          [Description("Pilot Level")]                                              PilotLevel          = 10,
          [Description("Video Carrier Level")]                                      VideoCarrierLevel   = 11,
          [Description("Carrier/Noise Ratio")]                                      CNRatio             = 12
        };
        /// <summary>
        /// Invariant unknown value.
        /// </summary>
        public const int UNKNOWN_TYPE = Int32.MinValue; // -2147483648, 0x80000000
    }


    /// <summary>
    /// Serializable Calibration Settings
    /// </summary>
    [Serializable()]
    [XmlRootAttribute(ElementName = "CalibrationSettings")]
    public class CalibrationSettings
    {
        /// <summary>
        /// A list of generator addresses used for calibration.
        /// </summary>
        [XmlArray(ElementName = "Generators")]
        [XmlArrayItem(ElementName = "Generator")]
        public List<string> Generators { get; set; }

        /// <summary>
        /// A list of additional frequencies per demodulator type.
        /// </summary>
        [XmlElementAttribute(ElementName = "Frequencies")]
        public SerializableDictionary<Types.DemodType, List<double>> AdditionalFrequencies { get; set; }

        // Default constructor to initialize lists
        public CalibrationSettings() {
            // XmlSerializer builds the object through this constructor, so when the Generators
            // element is missing the list stays empty rather than null.
            Generators = new List<string>();

            // Seeded up front so that a fresh or fallback instance already has a key for each
            // demodulator type.
            AdditionalFrequencies = new SerializableDictionary<Types.DemodType, List<double>>();
            // Enum.GetValues returns the members as boxed objects, so each one is cast back before
            // comparing.
            foreach (object o in Enum.GetValues(typeof(Types.DemodType)))
            {
                Types.DemodType type = (Types.DemodType)o;
                // Unknown is skipped, so it never gets a frequency list and looking it up finds no
                // entry.
                if (type != Types.DemodType.Unknown)
                    AdditionalFrequencies.Add(type, new List<double>());
            }
        }

        /// <summary>
        /// Writes to the fixed settings path. StreamWriter(path) creates the file or overwrites an
        /// existing one, and Close flushes it.
        /// </summary>
        public static void Serialize(CalibrationSettings cs)
        {
            // The file name is joined to Paths.Settings with a backslash, the Windows separator.
            // It is the same path that Deserialize() reads.
            TextWriter writer = new StreamWriter(Paths.Settings + @"\CalibrationSettings.xml");
            // Delegates to the writer overload so both overloads share one serializer setup.
            Serialize(cs, writer);
            writer.Close();
        }

        /// <summary>
        /// The caller owns the writer: it is neither flushed nor closed here.
        /// </summary>
        public static void Serialize(CalibrationSettings cs, TextWriter writer)
        {
            // The XmlRoot attribute on the class makes the root element CalibrationSettings.
            XmlSerializer s = new XmlSerializer(typeof(CalibrationSettings));
            s.Serialize(writer, cs);
        }

        /// <summary>
        /// The caller owns the reader and it is not disposed here.
        /// </summary>
        public static CalibrationSettings Deserialize(TextReader reader)
        {
            XmlSerializer s = new XmlSerializer(typeof(CalibrationSettings));
            // XmlSerializer reports malformed or mismatched XML as InvalidOperationException,
            // which is turned into defaults here. Other exception types propagate to the caller.
            try
            {
                // The as cast returns null instead of throwing if the result is not a
                // CalibrationSettings.
                return s.Deserialize(reader) as CalibrationSettings;
            }
            catch (InvalidOperationException)
            {
                // A file that cannot be parsed yields an object in the same state as a first run:
                // no generators and empty frequency lists.
                return new CalibrationSettings();
            }
        }
        /// <summary>
        /// Builds the path, then opens and parses the file if it exists. Errors while building the
        /// path, opening the file or reading it all end in a fresh default object.
        /// </summary>
        public static CalibrationSettings Deserialize()
        {
            // Kept outside the try so the later existence check can see the result.
            FileInfo file = null;
            try
            {
                // The FileInfo constructor throws for invalid or overlong paths; that failure is
                // caught just below.
                file = new FileInfo(Paths.Settings + @"\CalibrationSettings.xml");
            }
            catch
            {
                // A null file makes the existence check below fail, which leads straight to the
                // defaults.
                file = null;
            }

            // A missing file is the normal first-run case: it skips reading and returns defaults
            // without any error.
            if (file != null && file.Exists)
            {
                try
                {
                    // The using block disposes the reader even if deserializing throws.
                    using (StreamReader reader = new StreamReader(file.FullName))
                    {
                        // Parse errors are already turned into defaults inside this call. Any
                        // other failure, such as the file being locked or access being denied,
                        // lands in the empty catch.
                        return CalibrationSettings.Deserialize(reader);
                    }
                }
                catch
                {
                }
            }

            // Reached when the path is invalid, the file is absent or reading it failed.
            return new CalibrationSettings();
        }
    }
}
