/*
 * Declares the P/Invoke entry points into Board1187.dll that drive one board: tuner frequency and
 * channel, ADC/DAC and AGC levels, demodulator status and equalizer taps, recording, I2C access,
 * calibration and licensing. Every entry point except B1187GetCardIndex takes the card index
 * first, so one process can address several boards through the same static methods. The class
 * holds no state of its own; each call goes straight to the native library. Callback registration,
 * out parameters and raw pointers pass data back from native code, and the callers must manage the
 * buffers and delegate lifetimes described below.
 */
using System.Runtime.InteropServices;

namespace Solvelix.BoardsAndChips.Dtu236A
{
    /// <summary>
    /// Board1187.dll is only loaded when the first of these methods is called, so a missing or
    /// unloadable library surfaces as a DllNotFoundException at that first call rather than at
    /// startup. ExactSpelling makes the runtime look up each name exactly as written, with no A or
    /// W suffix.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// U1 makes the marshaller read a single byte as the result, with zero meaning false and
        /// any other value meaning true. Without it a bool return is read as a 4-byte Win32 BOOL.
        /// The same pattern repeats on most bool returns below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187Initialize([In] int CardIndex);
        /// <summary>
        /// Takes the same card index that was passed to B1187Initialize.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187Uninitialize([In] int CardIndex);
        /// <summary>
        /// The frequency is a 32-bit signed int in hertz, so the largest value it can carry is
        /// 2,147,483,647 Hz, about 2.147 GHz.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1187GetTunerFrequencyHz([In] int CardIndex);
        /// <summary>
        /// The frequency travels as a 32-bit int in hertz, so the same 2,147,483,647 Hz limit
        /// applies to what can be set.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1187SetTunerFrequencyHz([In] int CardIndex, [In] int Frequency);
        /// <summary>
        /// The channel is selected by a band number and a channel number instead of by a frequency.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1187TuneChannel([In] int CardIndex, [In] int lngBand, [In] int lngChannel);
        /// <summary>
        /// Uses the same band and channel pair as B1187TuneChannel and returns an int without
        /// retuning anything here.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1187GetChannelFrequency([In] int CardIndex, [In] int lngBand, [In] int lngChannel);
        /// <summary>
        /// The ADC readings come back as 16-bit shorts, so their range is -32768 to 32767.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetAdcNbRssi([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetAdcWbRssi([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetAdcTemperature([In] int CardIndex);
        /// <summary>
        /// The I4 attribute here sits on an int return, which matches the declared type.
        /// Treat this signature with care when changing it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1187GetIoRfAttenuation([In] int CardIndex);
        /// <summary>
        /// RfAttenuation has no [In], but an int passed by value is only ever copied in, so the
        /// effect is the same.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1187SetIoRfAttenuation([In] int CardIndex, int RfAttenuation);
        /// <summary>
        /// Returns the overall demodulator status as one byte, read through U1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodGetStatus([In] int CardIndex);
        /// <summary>
        /// The raw pointer is passed as is, so the caller must pin a double array (for example with
        /// fixed) that holds at least FfeArrayLength elements. The length is a short, so at most
        /// 32767 elements can be requested.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187DemodGetFFE([In] int CardIndex, [Out] double* FfeArray, [In] short FfeArrayLength);
        /// <summary>
        /// Has the same contract as B1187DemodGetFFE: a pinned double buffer of at least
        /// DfeArrayLength elements, up to 32767.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187DemodGetDFE([In] int CardIndex, [Out] double* DfeArray, [In] short DfeArrayLength);
        /// <summary>
        /// The caller supplies a pinned short buffer with room for SymbolsArrayLength entries, and
        /// the native side writes into it directly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187DemodGetSymbols([In] int CardIndex, [Out] short* SymbolsArray, [In] short SymbolsArrayLength);
        /// <summary>
        /// The four version parts come back through out shorts. The marshaller passes their
        /// addresses and the caller reads them after the call returns.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodGetVersion([In] int CardIndex, out short Microcode, out short Script, out short Config, out short BCM3510);
        /// <summary>
        /// Takes a mode code as a short and a frequency as an int. The bool result reports whether
        /// the request was accepted.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodSetAcquire([In] int CardIndex, [In] short Mode, [In] int frequency);
        /// <summary>
        /// The level is a 16-bit short.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DacSetAGC([In] int CardIndex, [In] short Level);
        /// <summary>
        /// The FileName string is marshalled as an ANSI LPStr, like the other LPStr strings
        /// elsewhere in this class.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodSetProgram([In] int CardIndex, [MarshalAs(UnmanagedType.LPStr)] string FileName);
        /// <summary>
        /// From here through B1187GetDemodStatusNTE, each status flag comes back as its own
        /// single-byte bool, one native call per flag.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusQSR([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusQSE([In] int CardIndex);
        /// <summary>
        /// No MarshalAs is given, so the returned string's encoding follows CharSet.Auto instead of
        /// the explicit LPStr used elsewhere.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern string B1187GetDemodStatusEqMode([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusOLock([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusFLock([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusRLock([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusTI([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusARI([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusFA([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusAQI([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetDemodStatusNTE([In] int CardIndex);
        /// <summary>
        /// The estimated SNR is a raw short, and no scaling is applied here.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusEstSNR([In] int CardIndex);
        /// <summary>
        /// A C# long is 64 bits, so this and the other long returns read a 64-bit value from the
        /// native side.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetDemodStatusTunerFreq([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetDemodStatusSymRate([In] int CardIndex);
        /// <summary>
        /// The offset and error readings in this group are 16-bit shorts, while the frequency and
        /// rate values next to them are longs.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusSymOffset([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusSymError([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetDemodStatusIfFreq([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusIfOffset([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusIfError([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetDemodStatusNtscFilter([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusNtscOffset([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusNtscError([In] int CardIndex);
        /// <summary>
        /// The internal and external AGC levels are read through two separate calls.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusAgcIntLevel([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusAgcExtLevel([In] int CardIndex);
        /// <summary>
        /// The corrected and uncorrected error counts are shorts, so each one ranges from -32768 to
        /// 32767.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusCErrors([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusUErrors([In] int CardIndex);
        /// <summary>
        /// The bit-error and PN23 error counts are 64-bit longs, unlike the short block-error
        /// counts above.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetDemodStatusBErrors([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetDemodStatusPN23Errors([In] int CardIndex);
        /// <summary>
        /// The file name goes to the native side as an ANSI LPStr. lngPackets is a C# long and is
        /// passed as 64 bits.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187ExecuteRecord([In] int CardIndex, [MarshalAs(UnmanagedType.LPStr)] string strFilename, long lngPackets);
        /// <summary>
        /// Returns nothing, so this call gives no way to tell whether a recording was running.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1187ExecuteStop([In] int CardIndex);
        /// <summary>
        /// RecordOn has no MarshalAs, so it is marshalled as a 4-byte Win32 BOOL, not the one-byte
        /// form used for the returns.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1187SetRecordState([In] int CardIndex, bool RecordOn);
        /// <summary>
        /// The recording position is read as a 64-bit long.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1187GetRecordPosition([In] int CardIndex);
        /// <summary>
        /// Returns nothing. The DLL, driver and Xilinx versions all come back through the three out
        /// ints.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1187Versions([In] int CardIndex, out int Dll, out int Driver, out int Xilinx);
        /// <summary>
        /// The wideband and narrowband levels come back as doubles, unlike the short values from
        /// B1187GetLevels.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1187GetWbLevel([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1187GetNbLevel([In] int CardIndex);
        /// <summary>
        /// The serial number comes back through an out long. B1187GetCardIndex takes a serial of
        /// the same type and maps it back to a card index.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetSerialNumber([In] int CardIndex, out long Serial);
        /// <summary>
        /// B1187DemodDisableEq, B1187DemodEnableEq and B1187DemodGetEqEnabled switch the equalizer
        /// off and on and read its state back, each through a one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodDisableEq([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodEnableEq([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodGetEqEnabled([In] int CardIndex);
        /// <summary>
        /// The marshaller creates a native function pointer for the delegate, and that pointer
        /// stays valid only while the delegate object is reachable. The caller must therefore keep
        /// its own reference for as long as the DLL may call back.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187RegisterRecordProgressHandle([In] int CardIndex, [In] Board1187.RecordProgressDelegate handle);
        /// <summary>
        /// Has the same lifetime rule as the record-progress handle: the delegate instance must
        /// stay referenced while it is registered.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187RegisterCommunicationErrorHandle([In] int CardIndex, [In] Board1187.CommunicationErrorDelegate handle);
        /// <summary>
        /// Registers a record-status callback. The delegate must be kept alive by the caller while
        /// it is registered.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187RegisterRecordStatusHandle([In] int CardIndex, [In] Board1187.RecordStatusDelegate handle);
        /// <summary>
        /// The delegate type comes from RFXDevice, not Board1187, but the same lifetime rule
        /// applies to it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187RegisterFrequencyHandle([In] int CardIndex, [In] Solvelix.BoardsAndChips.RFXDevice.FrequencyDelegate handle);
        /// <summary>
        /// Returns a one-byte bool for whether the given card index refers to a board.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DoesExist([In] int CardIndex);
        /// <summary>
        /// The dongle data is passed as an XML string marshalled as ANSI LPStr.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DongleBoard([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string DongleXml);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187IsDongled([In] int CardIndex);
        /// <summary>
        /// The caller provides a pinned short buffer of at least TapsArrayLength elements.
        /// B1187GetRawTaps below uses the same layout.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187GetCorrectedTaps([In] int CardIndex, [Out] short* TapsArray, [In] short TapsArrayLength);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187GetRawTaps([In] int CardIndex, [Out] short* TapsArray, [In] short TapsArrayLength);
        /// <summary>
        /// Both outputs are raw short pointers, so the caller passes the addresses of two shorts
        /// (for example &amp;ifAgc and &amp;rfAgc inside an unsafe block).
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187AdcGetAGC([In] int CardIndex, [Out] short* ifAgc, [Out] short* rfAgc);
        /// <summary>
        /// Sets the RF AGC level as a 16-bit short. B1187DacSetAGC above takes a short level in the
        /// same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DacSetRfAGC([In] int CardIndex, [In] short Level);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetCalibrationMode([In] int CardIndex);
        /// <summary>
        /// Mode has no MarshalAs, so it crosses as a 4-byte BOOL, while the result is read as one
        /// byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187SetCalibrationMode([In] int CardIndex, [In] bool Mode);
        /// <summary>
        /// The RF and IF AGC status values are read as two separate shorts.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusRfAgc([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetDemodStatusIfAgc([In] int CardIndex);
        /// <summary>
        /// The differential decoder state is a uint both when set and when read back through
        /// B1187DemodGetDifferentialDecoder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodSetDifferentialDecoder([In] int CardIndex, [In] uint state);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern uint B1187DemodGetDifferentialDecoder([In] int CardIndex);
        /// <summary>
        /// The interleaver depth is written and read as a uint.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodSetInterleaverDepth([In] int CardIndex, [In] uint depth);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern uint B1187DemodGetInterleaverDepth([In] int CardIndex);
        /// <summary>
        /// Bandwidth is passed by value as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187SetChannelBandwidth([In] int CardIndex, [Out] byte Bandwidth);
        /// <summary>
        /// U1 is applied to a byte return, which matches the declared type. Treat this
        /// signature with care when changing it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern byte B1187GetChannelBandwidth([In] int CardIndex);
        /// <summary>
        /// The symbol rate is passed as a 64-bit long.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187SetDemodSymRate([In] int CardIndex, [In] long Rate);
        /// <summary>
        /// enable is marshalled as a 4-byte BOOL because it has no MarshalAs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187EnableEepromWrite([In] int CardIndex, [In] bool enable);
        /// <summary>
        /// The byte array is handed to native code for the length of the call, and the native side
        /// reads len bytes from it. len must not exceed data.Length, or the read runs past the
        /// array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187WriteIic([In] int CardIndex, [In] byte addr, [In] byte[] data, [In] uint len);
        /// <summary>
        /// data is a raw pointer, so the caller must pin a buffer of at least len bytes for the
        /// native side to fill.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187ReadIic([In] int CardIndex, [In] byte addr, [Out] byte* data, [In] uint len);
        /// <summary>
        /// The acquire mode is a short code, and no frequency is passed with it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187DemodSetAcquireMode([In] int CardIndex, [In] short mode);
        /// <summary>
        /// B1187ReadDemodIfAgc and B1187ReadDemodRfAgc return shorts and take no buffers.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187ReadDemodIfAgc([In] int CardIndex);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187ReadDemodRfAgc([In] int CardIndex);
        /// <summary>
        /// The pilot level comes back as a double.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1187GetPilotLevel([In] int CardIndex);
        /// <summary>
        /// bEnable crosses as a 4-byte BOOL, and the result is read as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187EnableSignalMonitor([In] int CardIndex, [In] bool bEnable);
        /// <summary>
        /// The request is a CSV string marshalled as ANSI LPStr. No return MarshalAs is set, so the
        /// result is read as a 4-byte BOOL.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187SetGenericFunction([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string csvData);
        /// <summary>
        /// The result comes back as the return value, which is marshalled as an ANSI LPStr.
        /// returnBuffer and length are passed in alongside the CSV request.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern string B1187GetGenericFunction([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string csvData, [In, MarshalAs(UnmanagedType.LPStr)] string returnBuffer, [In] int length);
        /// <summary>
        /// This is the only entry point that takes no card index. It maps a 64-bit serial number,
        /// like the one from B1187GetSerialNumber, to a card index.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1187GetCardIndex([In] long Serial);
        /// <summary>
        /// The frequency is a 32-bit int, so it is limited to 2,147,483,647.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187SetMeasurementFrequency([In] int cardIndex, [In] int frequency);
        /// <summary>
        /// The wideband and narrowband levels come back as out shorts, unlike the doubles from
        /// B1187GetWbLevel and B1187GetNbLevel.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetLevels([In] int CardIndex, out short wbLevel, out short nbLevel);
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1187GetAgc([In] int CardIndex);
        /// <summary>
        /// Locking and unlocking are separate entry points, and nothing here ties them together, so
        /// any pairing is up to the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187I2cLock([In] int CardIndex);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187I2cUnlock([In] int CardIndex);
        /// <summary>
        /// Neither parameter carries [In], but both are by-value types, so they are copied in
        /// either way. invert crosses as a 4-byte BOOL.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187InvertMeasurementSpectrum(int CardIndex, bool invert);
        /// <summary>
        /// Returns a byte count for the given tapType. The tap-register calls below take no length,
        /// so this is the shown source for sizing their buffers.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern uint B1187GetTapByteCount([In] int CardIndex, [In] int tapType);
        /// <summary>
        /// No length is passed, so the pinned buffer must hold at least as many bytes as the native
        /// side writes for this tapType.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187GetTapRegisters([In] int CardIndex, [In] int tapType, [In] byte* TapsArray);
        /// <summary>
        /// Reads from the caller's pinned buffer with no length argument, so the buffer must cover
        /// the byte count for this tapType.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1187SetTapRegisters([In] int CardIndex, [In] int tapType, [In] byte* TapsArray);
        /// <summary>
        /// The bit rate is a 32-bit int.
        /// </summary>
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1187GetBitRate([In] int CardIndex);
        /// <summary>
        /// Returns a one-byte bool for the given card.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187Unlicense([In] int CardIndex);
        /// <summary>
        /// The three calibrated levels come back through out doubles, and the bool reports whether
        /// the call succeeded.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187GetCalibratedLevel([In] int cardIndex, out double rfLevel, out double nbLevel, out double pilotLevel);
        /// <summary>
        /// Enable crosses as a 4-byte BOOL. B1187IsStatisticsPollingEnabled reads the polling state
        /// back as a one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187StatisticsPollingEnable([In] int cardIndex, [In] bool Enable);
        [return: MarshalAs(UnmanagedType.U1)]
        [DllImport("Board1187.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1187IsStatisticsPollingEnabled([In] int cardIndex);
    }
}
