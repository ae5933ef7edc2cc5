/*
 * Gathers the enums, constants, file extensions, folder paths and text checks that the settings
 * share, all as static members of one class. Many enum members carry a Description attribute whose
 * text is the name shown for them. Most of the COFDM parameter enums also pair their codes with an
 * Auto member, HardwareDefault, and an Invalid member shown as "--". The three validators at the
 * end keep no state, do not depend on each other, and return false for null or empty text.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace Solvelix.Products.VelnoTra.Settings
{
    /// <summary>
    /// Class for holding enumerators and shared constants
    /// </summary>
    public static class Types {
        /// <summary>
        /// The four device families. Each has its own channel plan, profile and settings
        /// extensions (CPext/AIext/MSext, C2ext/A2ext/M2ext, C3ext/A3ext/M3ext, C4ext/A4ext/M4ext).
        /// </summary>
        public enum DeviceFamily {
            [Description("8VSB/QAM")]                                       EdgeFamily        = 0,
            [Description("COFDM")]                                          Cofdm             = 1,
            [Description("ATSC/QAM-B on LAN")]                              ATSC_QAM_B_ON_LAN = 2,
            [Description("ATSC/QAM-B")]                                     ATSC_QAM_B        = 3,
            /// <summary>
            /// These members take implicit values that continue from ATSC_QAM_B's 3: DSR_107 is 4,
            /// TVM is 5, and DVB_S500, the last, is 15. Inserting a member before any of them
            /// renumbers all that follow.
            /// </summary>
            DSR_107, TVM, Galaxy, QAM_LAB, QAM_FIELD, Eye1, Eyes, EyeQ, QAM, PSIP_COFDM, SU_COFDM, DVB_S500
        }
        /// <summary>
        /// The value of the first five is the index of the device family's file extensions. The
        /// description is the board suffix that the server loads, "Solvelix.BoardsAndChips.Board"
        /// + description.
        /// </summary>
        public enum DemodType {
            [Description("1043")]                                           DTA134     = 0,
            [Description("1049")]                                           DTU234     = 1,
            [Description("1077")]                                           Board1077  = 2,
                                                                            AD1300     = 3,
            /// <summary>
            /// With the suffix "1187", the name built for DTU236A is
            /// Solvelix.BoardsAndChips.Board1187.
            /// </summary>
            [Description("1187")]                                           DTU236A    = 4,
            /// <summary>
            /// From here the values are implicit and continue from DTU236A's 4: DTU235 is 5,
            /// DVB_S500 is 14 and VELNOTRA8X7, the last, is 27. DVB_S500, TVM, Galaxy, QAM_LAB and
            /// QAM_FIELD also name DeviceFamily members but with other values (DVB_S500 is 15
            /// there), so converting between the two enums by number does not keep the name.
            /// </summary>
            DTU235, DTU236, DTU237, DTU281, CHX4200, DMD500, DMD500_V2, DMD1000, DMD2000, DVB_S500, DVB_SAT, DVB_SAT_MC,
            TVM, TVM8, Galaxy, QAM_LAB, QAM_FIELD, RFExpert2Eyes, VelnoTraEye, VelnoTraEyeQ, BELVUE, VELNOTRA8X1, VELNOTRA8X7
        }
        /// <summary>
        /// Members take 0 to 6 in order, so ANTENNA is the value of an unset field of this type.
        /// </summary>
        public enum ChannelBand { ANTENNA, CABLE, CABLE_HRC, CABLE_IRC, DVBT_ANTENNA, DVBT_CABLE, Custom }
        /// <summary>
        /// The tests take 0 to 6, and Count, 7, equals the number of tests before it. Mer and Evm
        /// are 2 and 3 here but 3 and 2 in ThresholdType, so a TestType value cannot be used as a
        /// ThresholdType index as it stands.
        /// </summary>
        public enum TestType {
            [Description("R.F. Level")]                                     RFLevel    = 0,
            [Description("Pilot Level")]                                    PilotLevel = 1,
            [Description("M.E.R")]                                          Mer        = 2,
            [Description("E.V.M")]                                          Evm        = 3,
            [Description("Margin")]                                         Margin     = 4,
            [Description("BER 1")]                                          PreFecBer  = 5,
            [Description("BER 2")]                                          PostFecBer = 6,
            [Description("Count")]                                          Count      = 7
        }
        /// <summary>
        /// The index of each measured value in Thresholds.thresholder.
        /// </summary>
        public enum ThresholdType { ChannelLevel, PilotLevel, Evm, Mer, Margin, PreFec, PostFec, Per, ErrorSec, BurstEs, Pn23, Count }
        public enum SpectrumMode {
            [Description("Channel Spectrum")]                               Channel    = 0,
            [Description("Adjacent Spectrum")]                              Adjacent   = 1,
            [Description("System Spectrum")]                                System     = 2
        }
        /// <summary>
        /// The six measured members match the six before Count in ThresholdType but sit five places
        /// lower: PreFec is 0 here and 5 there, and Pn23 is 5 here and 10 there. Count, 6, equals
        /// the number of members before it.
        /// </summary>
        public enum BerType { PreFec, PostFec, Per, ErrorSec, BurstEs, Pn23, Count }
        public enum LockMode { Unlocked = 0, FrameLock = 1, Locked = 2 }
        /// <summary>
        /// The Description holds the unit as shown, which the member name cannot always spell: pRMS
        /// shows as "%RMS" and dBuV as "dBµV".
        /// </summary>
        public enum LevelMeasurementUnits {
            [Description("Unknown")]                                        Unknown    = 0,
            [Description("dB")]                                             dB         = 1,
            [Description("dBc")]                                            dBc        = 2,
            [Description("dBm")]                                            dBm        = 3,
            [Description("dBmV")]                                           dBmV       = 4,
            [Description("dBµV")]                                           dBuV       = 5,
            [Description("%RMS")]                                           pRMS       = 6
        }
        /// <summary>
        /// Device75Ohm is 0, so it is the value of any unset field of this type.
        /// </summary>
        public enum DeviceOhm { Device75Ohm = 0, Device50Ohm = 1 }
        /// <summary>
        /// Every member has its own description: the descriptions are the names shown in lists and
        /// are turned back into members by DemodModeManager.
        /// </summary>
        public enum ModulationType {
            /// <summary>
            /// Only None has an explicit value, and each later member counts up by one: VSB8 is 1,
            /// QAM64B is 3 and Invalid, the last, is 54. Inserting or removing a member renumbers
            /// every member after it, so a number taken before the change would then name a
            /// different member.
            /// </summary>
            [Description("None")]                                           None       = 0,
            [Description("8VSB")]                                           VSB8,
            [Description("16VSB")]                                          VSB16,
            [Description("QAM-64B")]                                        QAM64B,
            [Description("QAM-256B")]                                       QAM256B,
            [Description("NTSC")]                                           NTSC,
            [Description("COFDM")]                                          COFDM,
            [Description("PAL")]                                            PAL,
            /// <summary>
            /// The DVB-C members are the A variants, so the three 64-QAM members stay apart by
            /// description: QAM64B is "QAM-64B", QAM64A is "DVB-C (64-QAM)" and QAM64 is "64-QAM".
            /// </summary>
            [Description("DVB-C (16-QAM)")]                                 QAM16A,
            [Description("DVB-C (32-QAM)")]                                 QAM32A,
            [Description("DVB-C (64-QAM)")]                                 QAM64A,
            [Description("DVB-C (128-QAM)")]                                QAM128A,
            [Description("DVB-C (256-QAM)")]                                QAM256A,
            [Description("QAM-64C")]                                        QAM64C,
            [Description("QAM-256C")]                                       QAM256C,
            [Description("16-QAM")]                                         QAM16,
            [Description("32-QAM")]                                         QAM32,
            [Description("64-QAM")]                                         QAM64,
            [Description("128-QAM")]                                        QAM128,
            [Description("256-QAM")]                                        QAM256,
            [Description("512-QAM")]                                        QAM512,
            [Description("1024-QAM")]                                       QAM1024,
            [Description("QPSK")]                                           QPSK,
            [Description("BPSK")]                                           BPSK,
            [Description("DQPSK")]                                          DQPSK,
            [Description("8-PSK")]                                          PSK8,
            [Description("16-PSK")]                                         PSK16,
            [Description("DSS")]                                            DSS,
            [Description("Agile DSS")]                                      AgileDSS,
            [Description("Agile DVB-S")]                                    AgileDVBS,
            [Description("DVB-S")]                                          DVBS,
            [Description("DVB-S2")]                                         DVBS2,
            [Description("DVB-S2 (S3)")]                                    DVBS2_S3,
            [Description("Pilot")]                                          Pilot,
            [Description("QAM")]                                            QAM,
            [Description("Annex B")]                                        Annex_B,
            [Description("DOCSIS 3.0")]                                     DOCSIS_3_0,
            [Description("NTSC (Japan)")]                                   NTSCTVJ,
            [Description("NTSC-M")]                                         NTSCTVM,
            [Description("NTSC (USA)")]                                     NTSCTVUSA,
            [Description("16-QAM 8k")]                                      QAM16_8k,
            [Description("QAM 64/128/256 Auto")]                            QAM64_128_256_Auto,
            [Description("QAM 16/64/256 Auto")]                             QAM16_64_256_Auto,
            [Description("QAM 256/64 Bypass")]                              QAM256_64_Bypass,
            [Description("QAM Auto")]                                       eQAMAUTO,
            [Description("WGMBH All")]                                      eWGMBH_ALL,
            [Description("WGMBH PSIP")]                                     eWGMBH_PSIP,
            [Description("OFDM 7 MHz")]                                     OFDM_7MHz,
            [Description("OFDM 8 MHz")]                                     OFDM_8MHz,
            /// <summary>
            /// An identifier cannot start with a digit, hence the leading underscore here and on
            /// the next two members; the Description keeps the plain text, for example "94-QAM".
            /// </summary>
            [Description("64-QAM ISDB-T")]                                  _64QamISDBT,
            [Description("94-QAM")]                                         _94Qam,
            [Description("255-QAM")]                                        _255Qam,
            [Description("Undetermined")]                                   Undetermined,
            [Description("Custom")]                                         Custom,
            [Description("Invalid")]                                        Invalid
        };
        /// <summary>
        /// The value is the channel width in MHz, as DemodChannel.ChannelBandwidth holds it.
        /// </summary>
        public enum Bandwidth {
            /// <summary>
            /// The underscore lets each name begin with the width. Because the value is the width
            /// itself, casting 8 gives _8MHz, while a number such as 5 still casts without error
            /// but matches no member.
            /// </summary>
            [Description("6 MHz")]                                          _6MHz      = 6,
            [Description("7 MHz")]                                          _7MHz      = 7,
            [Description("8 MHz")]                                          _8MHz      = 8
        };
        public enum InterleaverDepth {
            [Description("None")]                                           NoneUndefined = 0,
            [Description("12,17")]                                          ID_12_17      = 1,
            [Description("128,1")]                                          Depth128x1    = 2,
            [Description("Native")]                                         Native        = 3
        };
        /// <summary>
        /// The COFDM transmission parameters below are the codes the board reads and writes as
        /// bytes. HardwareDefault lets the board detect the value; Invalid means none is known.
        /// </summary>
        public enum Hierarchy
        { [Description("Auto")]                                             HardwareDefault = 0xF,
          /// <summary>
          /// HardwareDefault is listed first but has code 0xF. The alpha members are coded 1 to 3,
          /// so Alpha4 is 3: its number is the board code, not the alpha factor.
          /// </summary>
          [Description("None")]                                             None       = 0,
          [Description("Alpha=1")]                                          Alpha1     = 1,
          [Description("Alpha=2")]                                          Alpha2     = 2,
          [Description("Alpha=4")]                                          Alpha4     = 3,
          [Description("--")]                                               Invalid    = 0xFF
        };

        /// <summary>
        /// Unlike the other parameter enums here, Auto is 0xF0 and Invalid is 0x38. The high hex
        /// digit groups the members: 0x0 for BPSK and DQPSK, 0x1 for QPSK, PSK-8 and the two APSK
        /// members, 0x2 for 16- and 32-QAM, and 0x3 for 64- to 256-QAM. A byte of 0xFF therefore
        /// matches no member of this enum.
        /// </summary>
        public enum Constellation
        { [Description("Auto")]                                             HardwareDefault = 0xF0,
          [Description("BPSK")]                                             BPSK       = 0x0,
          [Description("DQPSK")]                                            DQPSK      = 0x1,
          [Description("QPSK")]                                             QPSK       = 0x10,
          [Description("PSK-8")]                                            PSK8       = 0x11,
          [Description("16-APSK")]                                          _16Apsk    = 0x12,
          [Description("32-APSK")]                                          _32Apsk    = 0x13,
          [Description("16-QAM")]                                           QAM16      = 0x20,
          [Description("32-QAM")]                                           QAM32      = 0x21,
          [Description("64-QAM")]                                           QAM64      = 0x30,
          [Description("128-QAM")]                                          QAM128     = 0x31,
          [Description("256-QAM")]                                          QAM256     = 0x32,
          [Description("--")]                                               Invalid    = 0x38
        };
        /// <summary>
        /// The codes skip 3 and 5, with 5/6 at 4 and 7/8 at 6, so a byte of 3 or 5 casts to a
        /// Coderate that matches no named member.
        /// </summary>
        public enum Coderate
        { [Description("Auto")]                                             HardwareDefault = 0xF,
          [Description("1/2")]                                              Rate1_2    = 0,
          [Description("2/3")]                                              Rate2_3    = 1,
          [Description("3/4")]                                              Rate3_4    = 2,
          [Description("5/6")]                                              Rate5_6    = 4,
          [Description("7/8")]                                              Rate7_8    = 6,
          [Description("--")]                                               Invalid    = 0xFF
        };
        /// <summary>
        /// Priority has no HardwareDefault member, and Low, 0, is the value of an unset field.
        /// </summary>
        public enum Priority
        { [Description("Low")]                                              Low        = 0,
          [Description("High")]                                             High       = 1,
          [Description("--")]                                               Invalid    = 0xFF
        };
        /// <summary>
        /// The values are not in size order: 2k is 0, 8k is 1 and 4k is 2.
        /// </summary>
        public enum Fft
        { [Description("Auto")]                                             HardwareDefault = 0xF,
          [Description("2k")]                                               Fft2K      = 0,
          [Description("8k")]                                               Fft8K      = 1,
          [Description("4k")]                                               Fft4K      = 2,
          [Description("--")]                                               Invalid    = 0xFF
        };
        /// <summary>
        /// Among the four fractions the code rises with the guard size, from 1/32 at 0 to 1/4 at 3;
        /// HardwareDefault and Invalid lie above them.
        /// </summary>
        public enum Guard
        { [Description("Auto")]                                             HardwareDefault = 0xF,
          [Description("1/32")]                                             Div1_32    = 0,
          [Description("1/16")]                                             Div1_16    = 1,
          [Description("1/8")]                                              Div1_8     = 2,
          [Description("1/4")]                                              Div1_4     = 3,
          [Description("--")]                                               Invalid    = 0xFF
        };
        public enum Mirror
        { [Description("Auto")]                                             HardwareDefault = 0xF,
          [Description("Normal")]                                           Normal     = 0,
          [Description("Inverted")]                                         Inverted   = 1,
          [Description("--")]                                               Invalid    = 0xFF
        };
        /// <summary>
        /// The broadcast standards of a COFDM channel plan, in the order of the broadcast list.
        /// </summary>
        public enum DvbtModes { Dvbt = 0, Pal = 1 }
        /// <summary>
        /// The values follow the order of the settings screen's list, which shows them by index.
        /// </summary>
        public enum DifferentialDecoder
        { [Description("Off")]                                                      Off         = 0,
          [Description("Normal")]                                                   Normal      = 1,
          [Description("Maximum Likelihood")]                                       MaximumLikelihood = 2,
          [Description("Automatic")]                                                Automatic   = 3
        };
        /// <summary>
        /// The six kinds take 0 to 5, and Invalid, 0xFF, shows as "--" like the COFDM parameters
        /// above.
        /// </summary>
        public enum Classification
        { [Description("Gaussion noise")]                                           Gauss        = 0,
          [Description("Heavy Gaussion noise")]                                     HeavyGauss   = 1,
          [Description("Co-channel")]                                               CoChannel    = 2,
          [Description("Static echo")]                                              Static       = 3,
          [Description("Moving echo")]                                              Moving       = 4,
          [Description("Zero dB echo")]                                             ZerodB       = 5,
          [Description("--")]                                                       Invalid      = 0xFF
        };

        /// <summary>
        /// VelnoTra invariant culture constant.
        /// </summary>
        public static readonly CultureInfo VelnoTraCulture = CultureInfo.InvariantCulture;

        /// <summary>
        /// A const is copied into each calling assembly when that assembly is built, so changing
        /// this text requires rebuilding the assemblies that use it. The text matches the
        /// Description of ModulationType.Custom.
        /// </summary>
        public const string Custom = "Custom";
        
        /// <summary>
        /// RFX file extensions.
        /// </summary>
        public static string CPext = ".cha", C2ext = ".chb", C3ext = ".chc", C4ext = ".chd";
        /// <summary>
        /// These extensions and the paths below are plain static fields, neither const nor
        /// readonly, so code can reassign them at run time and every later reader sees the new
        /// value.
        /// </summary>
        public static string AIext = ".pfl", A2ext = ".pfm", A3ext = ".pfn", A4ext = ".pfo";
        public static string MSext = ".rms", M2ext = ".sms", M3ext = ".tms", M4ext = ".ums";
        public static string RSext = ".rst";
        public static string ILext = ".csv";
        /// <summary>
        /// The IL and AL files share ".csv" and differ only by folder: ILPath is logs\interval\ and
        /// ALPath is logs\alarm\.
        /// </summary>
        public static string ALext = ".csv";
        public static string DAFext = ".xml";
        public static string RCext = ".trp", FWext = ".dld";
        public static string IPext = ".iph";

        /// <summary>
        /// VelnoTra default paths.
        /// </summary>
        public static string TMPath = "xml\\default\\";
        /// <summary>
        /// Each path is relative and ends with a backslash, so a name joins by plain concatenation:
        /// CPPath + "a" + CPext gives xml\plans\a.cha.
        /// </summary>
        public static string CPPath = "xml\\plans\\";
        public static string AIPath = "xml\\profiles\\";
        public static string RSPath = "results\\";
        /// <summary>
        /// MSPath and IPPath are the same folder, xml\, which is the parent of CPPath and AIPath.
        /// </summary>
        public static string MSPath = "xml\\";
        public static string LGPath = "logs\\";
        public static string ALPath = "logs\\alarm\\";
        public static string ILPath = "logs\\interval\\";
        public static string FWPath = "firmware\\";
        public static string IPPath = "xml\\";
        public static string RCPath = "recordings\\";
        /// <summary>
        /// Set once when the class is initialized and readonly, so unlike the paths above it cannot
        /// be reassigned.
        /// </summary>
        public static readonly string APP_PATH = Application.StartupPath;
        /// <summary>
        /// This is a verbatim string, so the backslashes are single: the result is the user's My
        /// Videos folder followed by \VelnoTra Recordings\, ending with a separator like the paths
        /// above.
        /// </summary>
        public static readonly string VIDEO_PATH = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos) + @"\VelnoTra Recordings\";

        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the values at run
        /// time instead of copying them when built.
        /// </summary>
        public static readonly double MEASURE_75OHM = 48.75;
        public static readonly double MEASURE_DBUV = 60.0;

        /// <summary>
        /// Total number of modulation based on VSBQAM1GHZ
        /// </summary>
        public static readonly int VSBQAM1GHZ_MODULATION_COUNT = 11;
        public static readonly int VSBQAM1GHZ_ALARMS_COUNT = 11;
        public static readonly int VSBQAM1GHZ_PROFILE_ALARMS_COUNT = 7;

        /// <summary>
        /// Total number of modulation based on COFDM
        /// </summary>
        public static readonly int COFDM_MODULATION_COUNT = 5;
        public static readonly int COFDM_ALARMS_COUNT = 8;
        public static readonly int COFDM_PROFILE_ALARMS_COUNT = 4;

        /// <summary>
        /// True for a whole number made of digits only, for example "12"; false for "", "-3",
        /// "1.5" or null.
        /// </summary>
        public static bool IsInteger(string text)
        {
            // Each char is checked against the ASCII range '0' to '9', so other Unicode digits
            // that char.IsDigit would accept fail here. Length is not limited and leading zeros
            // pass, so "007" is true, and a true result does not mean the text fits an int:
            // "99999999999" also passes.
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True for text the settings parse as a number with the invariant culture, for example
        /// "-3.5"; false for "", "1,5" or "abc".
        /// </summary>
        public static bool IsNumber(string text)
        {
            // NumberStyles.Float allows surrounding white space, a leading sign, a decimal point
            // and an exponent, but no thousands separator, so " 1e3 " is true and "1,000" is
            // false. The invariant symbols "NaN" and "Infinity" also pass.
            double value;
            return !string.IsNullOrEmpty(text) &&
                double.TryParse(text, NumberStyles.Float, VelnoTraCulture, out value);
        }

        /// <summary>
        /// True for capital letters and digits only, for example "A12".
        /// </summary>
        public static bool IsIntegerString(string text)
        {
            // Only ASCII capitals and digits pass, so "a12" and "A-1" are false, as is an accented
            // capital such as 'É'. Digits alone also pass, so "12" is true here just as in
            // IsInteger.
            if (string.IsNullOrEmpty(text))
                return false;
            foreach (char c in text)
            {
                if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')))
                    return false;
            }
            return true;
        }
    }
}
