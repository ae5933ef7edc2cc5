/*
 * Exposes the native functions of Board1049.dll to managed code as static extern methods, one
 * declaration per export, through platform invoke. Calls pass straight to the native library,
 * which the runtime loads on the first call. A missing library or export therefore surfaces as
 * DllNotFoundException or EntryPointNotFoundException at that call, not at startup. The class
 * holds no fields, so card state lives on the native side. Every entry except B1049GetCardIndex
 * selects a card through its leading card index. Nothing here checks arguments, enforces a call
 * order or converts results.
 */
using System;
using System.Runtime.InteropServices;

namespace Solvelix.BoardsAndChips
{
    /// <summary>
    /// The class has no access modifier, so it is internal and only code in this assembly can reach
    /// these imports. Callers of the pointer-taking methods must themselves be in an unsafe
    /// context.
    /// </summary>
    class Board1049API
    {
        /// <summary>
        /// ExactSpelling = true makes the runtime bind only to an export named exactly like the
        /// method, without trying A- or W-suffixed variants. Unless a MarshalAs overrides it, a
        /// bool parameter or return crosses as a 4-byte Win32 BOOL, so the native side reads and
        /// writes 32-bit values here.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049Initialize([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049Uninitialize([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        unsafe public static extern int B1049GetTunerFrequencyHz([In] int CardIndex);

        /// <summary>
        /// Frequency is a signed 32-bit int, so a value above 2,147,483,647 Hz cannot be passed
        /// here or returned by B1049GetTunerFrequencyHz.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1049SetTunerFrequencyHz([In] int CardIndex, [In] int Frequency);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1049TuneChannel([In] int CardIndex, [In] int lngBand, [In] int lngChannel);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1049GetChannelFrequency([In] int CardIndex, [In] int lngBand, [In] int lngChannel);

        /// <summary>
        /// The ADC readers return signed 16-bit values exactly as native code produces them, from
        /// -32768 to 32767, with no scaling applied in this class.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetAdcNbRssi([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetAdcWbRssi([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetAdcTunerAGC([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetAdcFineAGC([In] int CardIndex);
        
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetAdcTemperature([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetIoRfAttenuation([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1049SetIoRfAttenuation([In] int CardIndex, [In] bool RfAttenuation);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodGetStatus1([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodGetStatus2([In] int CardIndex);

        /// <summary>
        /// The caller pins a short buffer, typically with fixed, and passes its element count. The
        /// native side writes through the pointer, so the count must not exceed the buffer's real
        /// size. Because the length is a short, one call covers at most 32767 elements.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        unsafe public static extern bool B1049DemodGetFFE([In] int CardIndex, [Out] short* FfeArray, [In] short FfeArrayLength);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        unsafe public static extern bool B1049DemodGetDFE([In] int CardIndex, [Out] short* DfeArray, [In] short DfeArrayLength);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        unsafe public static extern bool B1049DemodGetSymbols([In] int CardIndex, [Out] short* SymbolsArray, [In] short SymbolsArrayLength);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodGetVersion([In] int CardIndex, out short Microcode, out short Script, out short Config, out short BCM3510);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodSetAcquire([In] int CardIndex, [In] short Mode);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodSetAutoReAcq([In] int CardIndex, [In] bool AutoReAcq);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodSetAutoInvSpec([In] int CardIndex, bool AutoInvSpec);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodSetBertCtl([In] int CardIndex, bool BertCtl);

        /// <summary>
        /// The four flags travel as separate 4-byte BOOL arguments in the order BE, AC, PE, RE. All
        /// four share one type, so swapping two at a call site still compiles.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodSetTristate([In] int CardIndex, bool BE, bool AC, bool PE, bool RE);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DacSetAGC([In] int CardIndex, short Level);

        /// <summary>
        /// FileName has no MarshalAs, so CharSet.Auto decides its encoding: on Windows it crosses
        /// as UTF-16. The recording and dongle calls differ, because they force ANSI through LPStr.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodSetProgram([In] int CardIndex, string FileName);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusQSR([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusQSE([In] int CardIndex);

        /// <summary>
        /// For a string return, the marshaller reads the native character pointer, copies the text
        /// into a managed string and then frees the native buffer with CoTaskMemFree. The same
        /// applies to B1049GetDemodStatusModeType.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern string B1049GetDemodStatusEqMode([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusOLock([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusFLock([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusRLock([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusTI([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusARI([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusFA([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusAQI([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetDemodStatusNTE([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusEstSNR([In] int CardIndex);

        /// <summary>
        /// C# long is always 64-bit. These status readers, like the flash, record-position and
        /// serial methods, therefore read a 64-bit integer from the native function.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetDemodStatusTunerFreq([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetDemodStatusSymRate([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusSymOffset([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusSymError([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetDemodStatusIfFreq([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusIfOffset([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusIfError([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetDemodStatusNtscFilter([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusNtscOffset([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusNtscError([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusAgcIntLevel([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusAgcExtLevel([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern string B1049GetDemodStatusModeType([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusCErrors([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1049GetDemodStatusUErrors([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetDemodStatusBErrors([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetDemodStatusPN23Errors([In] int CardIndex);

        /// <summary>
        /// lngPackets is an Int64, the same type as long. LPStr forces strFilename to an ANSI byte
        /// string regardless of CharSet.Auto, so characters outside the current code page do not
        /// survive the conversion.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049ExecuteRecord([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string strFilename, Int64 lngPackets);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1049ExecuteStop([In] int CardIndex);

        /// <summary>
        /// Like the other bool arguments without MarshalAs, RecordOn crosses as a 4-byte BOOL,
        /// where false is 0 and true is 1.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1049SetRecordState([In] int CardIndex, bool RecordOn);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049GetRecordPosition([In] int CardIndex);

        /// <summary>
        /// The native side fills the caller's Data array of at least Length shorts, and Address and
        /// Length are both 64-bit values.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049FlashRead([In] int CardIndex, [In] long Address, [Out] short[] Data, [In] long Length);

        /// <summary>
        /// The Data array is pinned for the call and, being [In] only, is not copied back. Length
        /// is passed separately from the array, so it must not exceed Data.Length.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern long B1049FlashWrite([In] int CardIndex, [In] long Address, [In] short[] Data, [In] long Length);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1049FlashErase([In] int CardIndex);

        /// <summary>
        /// Each out int is passed as a pointer to the caller's variable, so one native call fills
        /// all three version numbers at once.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1049Versions([In] int CardIndex, out int Dll, out int Driver, out int Xilinx);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1049GetChannelLevel([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1049GetNbLevel([In] int CardIndex);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetCalTime([In] int CardIndex, out long Time);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetSerialNumber([In] int CardIndex, out long Serial);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DemodDisableEq([In] int CardIndex, [In] bool disable);

        /// <summary>
        /// The marshaller turns the delegate into a native function pointer but keeps the delegate
        /// alive only for this call. The caller must hold a reference for as long as native code
        /// may invoke the pointer, or the garbage collector can reclaim it. This holds for all four
        /// Register methods.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049RegisterRecordProgressHandle([In] int CardIndex, [In] Board1049.RecordProgressDelegate handle);

        /// <summary>
        /// The callback type here is declared on RFXDevice, while the other three come from
        /// Board1049. Native code must call each pointer with the signature of its own delegate.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049RegisterFrequencyHandle([In] int CardIndex, [In] RFXDevice.FrequencyDelegate handle);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049RegisterCommunicationErrorHandle([In] int CardIndex, [In] Board1049.CommunicationErrorDelegate handle);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049RegisterRecordStatusHandle([In] int CardIndex, [In] Board1049.RecordStatusDelegate handle);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DoesExist([In] int CardIndex);

        /// <summary>
        /// DongleXml is passed as an ANSI string through LPStr, like strFilename in
        /// B1049ExecuteRecord. The managed text is copied into a temporary native buffer that is
        /// released after the call.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049DongleBoard([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string DongleXml);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049IsDongled([In] int CardIndex);

        /// <summary>
        /// The tap readers use the same pinned-pointer rule as the FFE, DFE and symbol readers: the
        /// buffer must hold at least TapsArrayLength shorts, and one call covers at most 32767.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        unsafe public static extern bool B1049GetCorrectedTaps([In] int CardIndex, [Out] short* TapsArray, [In] short TapsArrayLength);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        unsafe public static extern bool B1049GetRawTaps([In] int CardIndex, [Out] short* TapsArray, [In] short TapsArrayLength);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1049GetEqTime([In] int CardIndex, out long Time);

        /// <summary>
        /// This is the only entry without a card index: it takes a 64-bit serial and returns an
        /// int, the type every other entry takes as its card index.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1049GetCardIndex([In] long Serial);

        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1049GetBitRate([In] int CardIndex);

        /// <summary>
        /// return: MarshalAs U1 reads the result as a single byte, unlike the other bool-returning
        /// entries above, which read 4 bytes. The Enable argument has no such attribute, so it
        /// still crosses as a 4-byte BOOL.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool B1049StatisticsPollingEnable([In] int cardIndex, [In] bool Enable);

        /// <summary>
        /// This entry uses the same 1-byte return as B1049StatisticsPollingEnable. If the attribute
        /// no longer matches the native return width, the managed side reads a wrong result.
        /// </summary>
        [DllImport("Board1049.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool B1049IsStatisticsPollingEnabled([In] int cardIndex);
    }
}
