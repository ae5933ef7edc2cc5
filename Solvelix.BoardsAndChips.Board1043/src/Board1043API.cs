/*
 * Declares managed P/Invoke entry points into the native Board1043.dll, one static extern per
 * export, with no wrapper logic between caller and native code. Most take a CardIndex selecting
 * the board; B1043GetCardIndex instead takes a serial and returns an Int32 of that same type. The
 * runtime marshals strings, arrays, raw pointers, out values and delegates from each signature's
 * attributes, so argument checks, buffer sizing, pinning and keeping delegates alive fall to
 * callers. Three registration imports hand delegates declared on Board1043 to the native side for
 * progress, status and communication-error callbacks.
 */
using System;
using System.Runtime.InteropServices;

namespace Solvelix.BoardsAndChips
{
	/// <summary>
	/// Declared without an access modifier, so it is internal to its assembly; it holds no state,
	/// and every member is a public static extern bound to Board1043.dll.
	/// </summary>
	class Board1043API
	{
        #region Board Import
        /// <summary>
        /// ExactSpelling = true makes the runtime resolve the entry point only by this exact name,
        /// with no A or W suffix probing, so each method name must match its export. A bool return
        /// with no MarshalAs is read as a 4-byte Win32 BOOL, where any nonzero value becomes true.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043Initialize([In]int CardIndex);

        /// <summary>
        /// Takes the same CardIndex as B1043Initialize; nothing in this class ties the two calls
        /// together, so pairing them is up to the caller.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043Uninitialize([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1043GetTunerFrequencyHz([In]int CardIndex);

        /// <summary>
        /// Frequency is a 32-bit int, so values above 2,147,483,647 Hz cannot be expressed, and the
        /// void return gives the caller no success indication.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043SetTunerFrequencyHz([In]int CardIndex, [In]int Frequency);

        /// <summary>
        /// Band and channel go out as plain ints, and the int result comes back untranslated.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1043TuneChannel([In]int CardIndex, [In]int lngBand, [In]int lngChannel);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern int B1043GetChannelFrequency([In]int CardIndex, [In]int lngBand, [In]int lngChannel);

        /// <summary>
        /// These ADC readers each return a raw 16-bit short; no scaling to physical units is
        /// applied here.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1043GetAdcNbRssi([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1043GetAdcWbRssi([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1043GetAdcTunerAGC([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1043GetAdcFineAGC([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern short B1043GetAdcTemperature([In]int CardIndex);

        /// <summary>
        /// The Io imports below form four getter and setter pairs over single bool flags; a
        /// by-value bool argument is marshalled as a 4-byte BOOL, 1 for true and 0 for false.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetIoRfAttenuation([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043SetIoRfAttenuation([In]int CardIndex, [In]bool RfAttenuation);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetIoExtAGC([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043SetIoExtAGC([In]int CardIndex, [In]bool ExtAGC);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetIo50Ohm([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043SetIo50Ohm([In]int CardIndex, [In]bool Io50Ohm);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetIoLvdsOut([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043SetIoLvdsOut([In]int CardIndex, [In]bool LvdsOut);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodGetStatus1([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodGetStatus2([In]int CardIndex);

        /// <summary>
        /// Declared unsafe, so callers need unsafe code and must pin a buffer, for example with
        /// fixed over an Int16[], passing its element count in FfeArrayLength; the pointer is only
        /// valid while that pin holds. The Int16 length limits one request to 32,767 elements.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1043DemodGetFFE([In]int CardIndex, [Out]Int16* FfeArray, [In]Int16 FfeArrayLength);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1043DemodGetDFE([In]int CardIndex, [Out]Int16* DfeArray, [In]Int16 DfeArrayLength);

        /// <summary>
        /// Same pinned-pointer pattern as B1043DemodGetFFE: the caller owns and sizes the buffer,
        /// and the length argument is all the native side is told about it.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1043DemodGetSymbols([In]int CardIndex, [Out] Int16* SymbolsArray, [In]Int16 SymbolsArrayLength);

        /// <summary>
        /// The four version values come back through out parameters, passed to native code as
        /// pointers to 16-bit locals, so one call returns them all.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodGetVersion([In]int CardIndex, out Int16 Microcode , out Int16 Script, out Int16 Config, out Int16 BCM3510);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodSetAcquire([In]int CardIndex, [In]Int16 Mode);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodSetAutoReAcq([In]int CardIndex, [In]bool AutoReAcq);

        /// <summary>
        /// AutoInvSpec lacks [In], but a by-value bool is only ever copied in, so this marshals the
        /// same as the flags marked [In].
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodSetAutoInvSpec([In]int CardIndex, bool AutoInvSpec);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodSetBertCtl([In]int CardIndex, bool BertCtl);

        /// <summary>
        /// The four flags travel in the order BE, AC, PE, RE; since they share one type, swapped
        /// arguments at a call site still compile.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodSetTristate([In]int CardIndex, bool BE, bool AC, bool PE, bool RE);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DacSetAGC([In]int CardIndex, Int16 Level);

        /// <summary>
        /// With CharSet.Auto and no MarshalAs, FileName is sent as a UTF-16 string on Windows
        /// NT-family systems, unlike the LPStr strings of B1043ExecuteRecord and B1043DongleBoard.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodSetProgram([In]int CardIndex, String FileName);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusQSR([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusQSE([In]int CardIndex);

        /// <summary>
        /// For a string return the marshaller copies the native characters into a new managed
        /// string and then frees the returned pointer with CoTaskMemFree;
        /// B1043GetDemodStatusModeType works the same way.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern string B1043GetDemodStatusEqMode([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusOLock([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusFLock([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusRLock([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusTI([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusARI([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusFA([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusAQI([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetDemodStatusNTE([In]int CardIndex);

        /// <summary>
        /// The status readers from here on return raw Int16 or Int64 values, passed back with no
        /// conversion.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusEstSNR([In]int CardIndex);

        /// <summary>
        /// Int64 corresponds to a native 64-bit integer, not the 32-bit C long used on Windows.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetDemodStatusTunerFreq([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetDemodStatusSymRate([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusSymOffset([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusSymError([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetDemodStatusIfFreq([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusIfOffset([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusIfError([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetDemodStatusNtscFilter([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusNtscOffset([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusNtscError([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusAgcIntLevel([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusAgcExtLevel([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern string B1043GetDemodStatusModeType([In]int CardIndex);

        /// <summary>
        /// The error counters mix widths: C and U counts are Int16 and wrap at 32,767, while B and
        /// PN23 counts are Int64.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusCErrors([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int16 B1043GetDemodStatusUErrors([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetDemodStatusBErrors([In]int CardIndex);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetDemodStatusPN23Errors([In]int CardIndex);

        /// <summary>
        /// MarshalAs LPStr overrides CharSet.Auto for strFilename, converting it to a
        /// null-terminated ANSI string for the call only; characters outside the system code page
        /// may not survive that conversion.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043ExecuteRecord([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string strFilename, Int64 lngPackets);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043ExecuteStop([In]int CardIndex);

        /// <summary>
        /// Void return, so the caller gets no confirmation that the record state changed.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043SetRecordState([In]int CardIndex, bool RecordOn);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043GetRecordPosition([In]int CardIndex);

        /// <summary>
        /// The native side fills the caller's Data array, which must hold at least Length words;
        /// [Out] copies what it wrote back into the managed array.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043FlashRead([In] int CardIndex, [In] Int64 Address, [Out] Int16[] Data, [In] Int64 Length);

        /// <summary>
        /// [In] copies the managed Data into native memory only, and nothing is copied back. Length
        /// is passed separately from Data.Length, so keeping the two consistent is left to the
        /// caller.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int64 B1043FlashWrite([In] int CardIndex, [In] Int64 Address, [In] Int16[] Data, [In] Int64 Length);

        /// <summary>
        /// Takes only the card index, with no address range and no result.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043FlashErase([In] int CardIndex);

        /// <summary>
        /// The three version numbers come back as out ints; the void return carries no status
        /// alongside them.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern void B1043Versions([In] int CardIndex, out int Dll, out int Driver, out int Xilinx);

        /// <summary>
        /// These are the only two imports that return double, and the value arrives unchanged from
        /// the native side.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1043GetChannelLevel([In]int CardIndex);
        
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern double B1043GetNbLevel([In]int CardIndex);
        
        /// <summary>
        /// Time, like Serial below, is an out Int64 written through a pointer, with the bool result
        /// reporting the call's outcome.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetCalTime([In]int CardIndex, out Int64 Time);
        
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043GetSerialNumber([In] int CardIndex, out Int64 Serial);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DemodDisableEq([In] int CardIndex, [In] bool disable);

        /// <summary>
        /// The marshaller builds a native function pointer for the delegate that stays valid only
        /// while the delegate object is reachable, so the caller must hold a reference for as long
        /// as the native side may call back, or the garbage collector can reclaim it.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043RegisterRecordProgressHandle([In]int CardIndex, [In] Board1043.RecordProgressDelegate handle);

        /// <summary>
        /// Same lifetime rule as B1043RegisterRecordProgressHandle applies to this delegate.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043RegisterCommunicationErrorHandle([In]int CardIndex, [In] Board1043.CommunicationErrorDelegate handle);

        /// <summary>
        /// Same lifetime rule applies here; each of the three registration imports takes a
        /// different delegate type declared on Board1043.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043RegisterRecordStatusHandle([In]int CardIndex, [In] Board1043.RecordStatusDelegate handle);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DoesExist([In] int CardIndex);
        
        /// <summary>
        /// DongleXml is marshalled as an ANSI LPStr, like strFilename in B1043ExecuteRecord.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043DongleBoard([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string DongleXml);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern bool B1043IsDongled([In] int CardIndex);

        /// <summary>
        /// Corrected and raw taps follow the same pinned Int16 pointer and length pattern as
        /// B1043DemodGetFFE.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1043GetCorrectedTaps([In]int CardIndex, [Out]Int16* TapsArray, [In]Int16 TapsArrayLength);

        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern unsafe bool B1043GetRawTaps([In]int CardIndex, [Out]Int16* TapsArray, [In]Int16 TapsArrayLength);

        /// <summary>
        /// The one import keyed by an Int64 serial instead of a CardIndex; its Int32 result has the
        /// same type as the CardIndex the other imports take, and Serial has the type
        /// B1043GetSerialNumber writes.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern Int32 B1043GetCardIndex([In] Int64 Serial);

        /// <summary>
        /// MarshalAs U1 reads the return as a single byte, 0 for false and nonzero for true,
        /// instead of the 4-byte BOOL used by the other bool returns; the Enable argument still
        /// goes out as a 4-byte BOOL.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool B1043StatisticsPollingEnable([In] Int32 cardIndex, [In] bool Enable);
        
        /// <summary>
        /// Also reads its return as a one-byte bool; these two are the only imports that name their
        /// card parameter cardIndex and type it Int32.
        /// </summary>
        [DllImport("Board1043.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool B1043IsStatisticsPollingEnabled([In] Int32 cardIndex);
        #endregion

    }
}
