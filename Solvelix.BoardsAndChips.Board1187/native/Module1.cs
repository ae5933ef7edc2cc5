/*
 * Implements, as static methods over raw pointers, the native helpers of a board module: tuner,
 * demodulator, channel, I2C, output and recording objects are read and written at fixed byte
 * offsets, and the native entry points they call are declared at the top. Every stored pointer is
 * read and written as a 32-bit int, so all offsets and casts here assume a 32-bit process. Hw
 * methods reach a demodulator and a channel through pointers at offsets 12 and 8 and an input
 * channel embedded at offset 24, and the demodulator and channel wrap multi-step I2C work in the
 * communicator's critical section. The rest brings the module up and down:
 * LanguageSupportInitialize counts the domain and keeps a failure message in a GC handle,
 * DomainUnload and Cleanup undo that count, and _atexit_helper appends exit functions to an
 * encoded, growable list under a Monitor lock that InitializeLock must create first.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Solvelix;
using Dtapi;

/// <summary>
/// This module describes global variables and functions of the board module.
/// </summary>
partial class Module1
    {
        #region Global variables from cpp files

        /// <summary>
        /// Set to 1 by the first DomainUnload call that gets through its Interlocked.Exchange;
        /// later calls find 1 and do nothing. FixedAddressValueType keeps each of these statics at
        /// one address, so native code may hold pointers to them.
        /// </summary>
        [FixedAddressValueType]
        internal static int uninitialized;

        [FixedAddressValueType]
        internal static Progress.State initializedVtables;

        [FixedAddressValueType]
        internal static bool isDefaultDomain;

        [FixedAddressValueType]
        internal static Progress.State initializedNative;

        /// <summary>
        /// DomainUnload does nothing while this is 0; ResetInitialized puts it back to 0.
        /// </summary>
        [FixedAddressValueType]
        internal static int initialized;

        [FixedAddressValueType]
        internal static Progress.State initializedPerProcess;

        [FixedAddressValueType]
        internal static Progress.State initializedPerAppDomain;

        /// <summary>
        /// _initatexit_app_domain sets this to 32 together with a 128-byte block, room for 32
        /// four-byte entries, whose encoded begin and end are the two fields below.
        /// </summary>
        [FixedAddressValueType]
        internal static uint __exit_list_size_app_domain;

        /// <summary>
        /// Held in EncodePointer form; it has to go through DecodePointer before use, as
        /// _atexit_helper does with the list it is given.
        /// </summary>
        [FixedAddressValueType]
        internal static unsafe delegate*<void>* __onexitbegin_app_domain;

        [FixedAddressValueType]
        internal static unsafe delegate*<void>* __onexitend_app_domain;

        /// <summary>
        /// GetLockHandle returns null while this is null and otherwise rebuilds a GCHandle from it;
        /// SetLockObject clears it before handing a new object to apl.
        /// </summary>
        [FixedAddressValueType]
        internal static unsafe void* lockHandle;

        /// <summary>
        /// Number of InitializeLock calls not yet matched by FinalizeLock. AddLockRef restarts it
        /// at 0 whenever it creates a new lock object, and RemoveLockRef calls apn when it drops
        /// back to 0.
        /// </summary>
        [FixedAddressValueType]
        internal static int lockRefCount;
        #endregion

        #region P/Invoke

        /// <summary>
        /// Paired with EncodePointer below: exit-list pointers are kept encoded and decoded before
        /// each read, so a raw pointer must never be written into those fields.
        /// </summary>
        [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer"), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical, SuppressUnmanagedCodeSecurity]
        public static unsafe extern void* DecodePointer(void* Ptr);

        [DllImport("MSVCR100.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="_encoded_null"), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical, SuppressUnmanagedCodeSecurity]
        public static unsafe extern void* _encoded_null();

        [DllImport("KERNEL32.dll", EntryPoint="EncodePointer"), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical, SuppressUnmanagedCodeSecurity]
        public static unsafe extern void* EncodePointer(void* Ptr);

        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void ThrowOutOfRange(sbyte* message);
        /// <summary>
        /// AppInitInstance calls this for its effects and discards the result.
        /// </summary>
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int WinAppInitInstance(CWinApp* app);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void WinAppDestruct(CWinApp* app);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe CWinApp* WinAppConstruct(CWinApp* app, sbyte* appName);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void ThrowLengthError(sbyte* message);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int rethrow);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern int __CxxQueryExceptionSize();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* frameInfo);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);
        /// <summary>
        /// Allocation used by CreateTuner and OutputFactoryConstruct; each caller tests for null
        /// before constructing in place and frees the block with delete if the constructor throws.
        /// </summary>
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void* @new(uint size);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe std.exception* ExceptionConstruct(std.exception* exception, std.exception* other);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
        /// <summary>
        /// VectorMoveRange relies on memmove accepting overlapping source and destination ranges.
        /// </summary>
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void* memmove(void* destination, void* source, uint count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void DeleteArray(void* memory);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void delete(void* memory);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void ExceptionDestruct(std.exception* exception);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe std.exception* ExceptionConstruct(std.exception* exception, sbyte** message);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void ContainerOrphanAll(std._Container_base0* container);
        /// <summary>
        /// The Hal entry points take the native board object as their first argument; their bool
        /// results and bool arguments travel as one byte, as the U1 marshalling attributes state.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalOpen(CBoard1187Hal* hal, [MarshalAs(UnmanagedType.U1)] bool useBackup);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe void* HalAllocate(uint size);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern void Sleep(uint milliseconds);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalClose(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalIsLockedBackup(CBoard1187Hal* hal, [MarshalAs(UnmanagedType.U1)] bool useRefLock);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalGetBoardFrequency(CBoard1187Hal* hal, double* frequency, double* minFrequency, double* maxFrequency);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte* HalGetBoardRevision(CBoard1187Hal* hal, sbyte* revision, sbyte* buffer, int size);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalLoadFile(CBoard1187Hal* hal, sbyte* fileName);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe double HalGetRssi(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe short HalGetSerialNumber(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe short HalGetTunerType(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalGetTuningFailed(CBoard1187Hal* hal, short* type, short* state);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe double HalGetWbLevel(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe double HalGetFec(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe short HalIsOperational(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalIsBoardPresent(CBoard1187Hal* hal, short type);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetLnbPower(CBoard1187Hal* hal, short value);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalIsSupportingFec(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetOutputMode(CBoard1187Hal* hal, short mode, int value);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetPllMute(CBoard1187Hal* hal, [MarshalAs(UnmanagedType.U1)] bool mute);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetFrequency(CBoard1187Hal* hal, int frequency);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int HalGetNumChannels(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe short HalGetBoardType(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int HalReadRegister(CBoard1187Hal* hal, int address, int value);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int HalWriteRegister(CBoard1187Hal* hal, int address, int value);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetSymbolRate(CBoard1187Hal* hal, int rate);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetPowerControl(CBoard1187Hal* hal, [MarshalAs(UnmanagedType.U1)] bool enable);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool HalSetModulation(CBoard1187Hal* hal, int modulation);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int HalGetModulation(CBoard1187Hal* hal);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int HalSetFrequencyHz(CBoard1187Hal* hal, long frequency);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe CBoard1187Hal* HalConstruct(CBoard1187Hal* hal);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void MaintainStateDestruct(AFX_MAINTAIN_STATE2* state);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe AFX_MODULE_STATE* AfxGetStaticModuleState();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe AFX_MAINTAIN_STATE2* MaintainStateConstruct(AFX_MAINTAIN_STATE2* state, AFX_MODULE_STATE* moduleState);
        /// <summary>
        /// The Dt calls return a uint status; wherever the methods below check it, 0 means success.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtI2cUnlock(DtInpChannel* channel);
        /// <summary>
        /// Both I2C lock paths below, HwI2cLock and I2cLock, pass -1 as the timeout.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtI2cLock(DtInpChannel* channel, int timeout);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtI2cRead(DtInpChannel* channel, int address, sbyte* buffer, int length);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtI2cWrite(DtInpChannel* channel, int address, sbyte* buffer, int length);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void CStringDestruct(ATL.bd* text);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringConstruct(ATL.bd* text);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtEnableInput(DtInpChannel* channel, [MarshalAs(UnmanagedType.U1)] bool enable);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtGetStatistic(DtInpChannel* channel, int id, DtStatistic* statistic);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtStatisticSetId(DtStatistic* statistic, int id);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe DtStatistic* DtStatisticConstruct(DtStatistic* statistic);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe void DtStatisticDestruct(DtStatistic* statistic);
        /// <summary>
        /// HwSetFrequency passes -1 as the port.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtSetTunerFrequency(DtInpChannel* channel, long frequency, int port);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtGetTunerFrequency(DtInpChannel* channel, long* frequency, int port);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtReset(DtInpChannel* channel, int mode);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtRegisterCallback(DtInpChannel* channel, IDtDemodEvent* handler, long events);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtAttachToPort(DtInpChannel* channel, DtDevice* device, int port, [MarshalAs(UnmanagedType.U1)] bool exclusive, [MarshalAs(UnmanagedType.U1)] bool probe);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe _iobuf* __iob_func();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int atoi(sbyte* text);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern int isalpha(int character);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte* NewCharArray(uint size);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtScanDevices(int maxCount, int* count, DtDeviceDesc* descriptions, [MarshalAs(UnmanagedType.U1)] bool includeNonFunctional, int type);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe void DtDeviceDestruct(DtDevice* device);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe DtDevice* DtDeviceConstruct(DtDevice* device);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe void DtInpChannelDestruct(DtInpChannel* channel);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe DtInpChannel* DtInpChannelConstruct(DtInpChannel* channel);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte* StringGetBuffer(ATL.bj* text);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte* asctime(tm* time);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe tm* _localtime64(long* time);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe long _time64(long* time);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section);
        /// <summary>
        /// Used with the critical section stored at byte offset 4 of a CI2cCommGarleRio. A Windows
        /// critical section may be re-entered by the thread that owns it, so I2cLock can nest
        /// inside I2cEnter on one thread.
        /// </summary>
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section);
        /// <summary>
        /// Called once per communicator in I2cConstruct and paired with DeleteCriticalSection in
        /// I2cDestruct.
        /// </summary>
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* section);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int CloseHandle(void* handle);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void* CreateFileA(sbyte* fileName, uint access, uint shareMode, _SECURITY_ATTRIBUTES* security, uint creation, uint flags, void* templateFile);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern unsafe bool IosGood(std.ios_base* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int IosFlags(std.ios_base* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe long IosWidth(std.ios_base* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe long IosWidth(std.ios_base* stream, long width);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void IosSetState(std.ac* stream, int state, [MarshalAs(UnmanagedType.U1)] bool reraise);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe std.ab* IosRdbuf(std.ac* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe std.ad* OstreamFlush(std.ad* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int StreambufPutc(std.ab* buffer, sbyte character);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe std.ad* IosTie(std.ac* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void OstreamOsfx(std.ad* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe long StreambufPutn(std.ab* buffer, sbyte* text, long count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte IosFill(std.ac* stream);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool UncaughtException();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int strncpy_s(sbyte* destination, uint size, sbyte* source, uint count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringAssign(ATL.bd* text, ATL.bd* other);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int CreateDirectoryA(sbyte* path, _SECURITY_ATTRIBUTES* security);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte* StringGetString(ATL.bj* text);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int StringGetLength(ATL.bj* text);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringConstruct(ATL.bd* text, sbyte* value);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int WriteFile(void* file, void* buffer, uint count, uint* written, _OVERLAPPED* overlapped);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int ResetEvent(void* handle);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int SetEvent(void* handle);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void* CreateEventA(_SECURITY_ATTRIBUTES* security, int manualReset, int initialState, sbyte* name);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int GetExitCodeThread(void* thread, uint* exitCode);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint WaitForSingleObject(void* handle, uint milliseconds);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtSetDemodControl(DtInpChannel* channel, int modType, int parameter0, int parameter1, int parameter2);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtRead(DtInpChannel* channel, sbyte* buffer, int count, int timeout);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtGetFifoLoad(DtInpChannel* channel, int* load);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtGetFlags(DtInpChannel* channel, int* flags);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtSetRxControl(DtInpChannel* channel, int control);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe uint DtClearFifo(DtInpChannel* channel);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int strncmp(sbyte* first, sbyte* second, uint count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int CStringFind(ATL.bd* text, sbyte character);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringLeft(ATL.bd* text, ATL.bd* result, int count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern uint GetLastError();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe sbyte* StringGetData(ATL.bj* text);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int CStringFindFrom(ATL.bd* text, sbyte character, int start);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringMid(ATL.bd* text, ATL.bd* result, int start, int count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringRight(ATL.bd* text, ATL.bd* result, int count);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int AsyncSocketSendTo(CAsyncSocket* socket, void* buffer, int length, uint port, sbyte* address, int flags);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe void StringReleaseBuffer(ATL.bj* text, int length);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe CSocket* SocketConstruct(CSocket* socket);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int AfxMessageBox(sbyte* text, uint type, uint helpId);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int AfxSocketInit(WSAData* data);
        /// <summary>
        /// CSocketCreate supplies a fixed event mask of 63 for the events argument.
        /// </summary>
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int AsyncSocketCreate(CAsyncSocket* socket, uint port, int socketType, int events, sbyte* address);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe ATL.bd* CStringAssign(ATL.bd* text, sbyte* value);
        /// <summary>
        /// Reason 1 is process attach and 0 process detach, as PostDllMain's constructor and
        /// destructor pass them.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int InternalDllMain(HINSTANCE__* instance, uint reason, void* reserved);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern int AfxIsModuleDll();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe int RawDllMain(HINSTANCE__* instance, uint reason, void* reserved);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern unsafe void* _getFiberPtrId();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern void _amsg_exit(int code);
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.PreserveSig|MethodImplOptions.Unmanaged)]
        internal static extern void __security_init_cookie();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern void _cexit();
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* pointers);
        [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged)]
        internal static extern void terminate();

        #endregion

        #region methods
        /// <summary>
        /// Forwards to WinAppDestruct by reinterpreting the app pointer as its CWinApp base, which
        /// holds only while that base starts at offset 0 of CBoard1187App.
        /// </summary>
        internal static unsafe void AppDestruct(CBoard1187App* app)
        {
            WinAppDestruct((CWinApp*)app);
        }

        /// <summary>
        /// Calls WinAppInitInstance for its effects and returns 1 whatever that call returns.
        /// </summary>
        internal static unsafe int AppInitInstance(CBoard1187App* app)
        {
            WinAppInitInstance((CWinApp*)app);
            return 1;
        }
        /// <summary>
        /// A fixed idle delay of 5000 for every app; the app pointer is not read.
        /// </summary>
        internal static unsafe uint AppGetIdleDelay(CWinApp* app)
        {
            return 5000u;
        }

        internal static unsafe void* AppGetDefaultPointer(CWinApp* app)
        {
            return null;
        }

        internal static unsafe uint AppGetDefaultValue(CWinApp* app)
        {
            return 0u;
        }

        /// <summary>
        /// The six GetAppFlag methods read the same 32-bit word at byte offset 172 and mask one
        /// bit, returning the bit's own value rather than 1: if the word is 40, GetAppFlag32
        /// returns 32, GetAppFlag8 returns 8 and the other four return 0.
        /// </summary>
        internal static unsafe int GetAppFlag32(CWinApp* app)
        {
            return *(int*)((nint)app + 172) & 32;
        }

        internal static unsafe int GetAppFlag16(CWinApp* app)
        {
            return *(int*)((nint)app + 172) & 16;
        }

        internal static unsafe int GetAppFlag8(CWinApp* app)
        {
            return *(int*)((nint)app + 172) & 8;
        }

        internal static unsafe int GetAppFlag4(CWinApp* app)
        {
            return *(int*)((nint)app + 172) & 4;
        }

        internal static unsafe int GetAppFlag2(CWinApp* app)
        {
            return *(int*)((nint)app + 172) & 2;
        }

        internal static unsafe int GetAppFlag1(CWinApp* app)
        {
            return *(int*)((nint)app + 172) & 1;
        }

        /// <summary>
        /// Dump, AssertValid and Serialize are empty, so these objects write nothing, check nothing
        /// and store nothing.
        /// </summary>
        internal static unsafe void ObjectDump(CObject* obj, CDumpContext* dc)
        {
        }

        internal static unsafe void ObjectAssertValid(CObject* obj)
        {
        }

        internal static unsafe void ObjectSerialize(CObject* obj, CArchive* ar)
        {
        }

        /// <summary>
        /// Zeroes the three 32-bit words at offsets 0, 4 and 8; ParamListCount reads the first two
        /// as begin and end, so all zero is an empty list with count 0.
        /// </summary>
        internal static unsafe bu* ParamListConstruct(bu* list)
        {
            *(int*)list = 0;
            *(int*)((nint)list + 4) = 0;
            *(int*)((nint)list + 8) = 0;
            return list;
        }

        /// <summary>
        /// Subtraction binds tighter than the shift, so this is (end - begin) &gt;&gt; 2, the
        /// number of four-byte entries: begin 1000 and end 1012 give 12 &gt;&gt; 2 = 3.
        /// </summary>
        internal static unsafe int ParamListCount(bu* list)
        {
            return *(int*)((nint)list + 4) - *(int*)list >> 2;
        }

        /// <summary>
        /// Returns the vector to the all-zero empty state. Storage is orphaned and freed only when
        /// the begin word is nonzero, so calling this on an already tidy vector just writes the
        /// zeros again.
        /// </summary>
        internal static unsafe void VectorTidy(std.bv* vector)
        {
            if (*(int*)vector != 0)
            {
                ContainerOrphanAll((std._Container_base0*)vector);
                // The begin word is the start of the heap block, so the whole storage goes back in
                // one delete.
                delete((void*)*(int*)vector);
            }
            *(int*)vector = 0;
            *(int*)((nint)vector + 4) = 0;
            *(int*)((nint)vector + 8) = 0;
        }

        /// <summary>
        /// The count argument is ignored; the block is released with delete alone.
        /// </summary>
        internal static unsafe void AllocatorDeallocate(std.bw* allocator, sbyte** _Ptr, uint count)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Frees nothing. VectorPushBack calls it for a slot inside the vector's own storage, which
        /// must not be released on its own when copying into it fails.
        /// </summary>
        internal static unsafe void delete(void* memory, void* place)
        {
        }

        /// <summary>
        /// Clears the first word, the parameter-list pointer, so ParserDestruct on a parser that
        /// never parsed a line does not call yc.
        /// </summary>
        internal static unsafe CParser* ParserConstruct(CParser* parser)
        {
            *(int*)parser = 0;
            return parser;
        }

        internal static unsafe void ParserDestruct(CParser* parser)
        {
            // The same first word that ParserParseLine writes; yc is called only when it is
            // nonzero.
            uint paramList = (uint)(*(int*)parser);
            if (paramList != 0u)
            {
                yc(paramList);
            }
        }

        /// <summary>
        /// The list pointer is stored in the parser's first word before yi runs, so both yi and
        /// ParserDestruct find it there; this method keeps the pointer, not a copy of the list.
        /// </summary>
        internal static unsafe void ParserParseLine(CParser* parser, bu* pParamList, sbyte* strline)
        {
            *(int*)parser = (int)pParamList;
            yi(parser, strline);
        }

        /// <summary>
        /// Returns the index of the first searchString at or after pos, or -1. The length is
        /// recounted on every pass. Example: "a,b" with pos 0 and ',' gives 1; pos 2 gives -1. pos
        /// is taken as unsigned, so a negative pos becomes a huge position and gives -1 at once.
        /// </summary>
        internal static unsafe int ParserFindForward(CParser* parser, sbyte* strline, int pos, sbyte searchString)
        {
            uint position = (uint)pos;
            sbyte first = *strline;
            while (true)
            {
                sbyte* end = strline;
                // An empty string skips the scan and has length 0, so every pos returns -1.
                if (first != 0)
                {
                    do
                    {
                        end++;
                    } while (*end != 0);
                }
                int length = (int)(end - strline);
                if (position >= (uint)length)
                {
                    return -1;
                }
                if (strline[(int)position] == searchString)
                {
                    return (int)position;
                }
                position = position + 1u;
            }
        }

        /// <summary>
        /// Scans from the last character down to pos inclusive and returns the first match met, the
        /// rightmost one: "a,b,c" with pos 0 and ',' gives 3; with pos 4 it gives -1 because index
        /// 3 is below pos.
        /// </summary>
        internal static unsafe int ParserFindBackward(CParser* parser, sbyte* strline, int pos, sbyte searchString)
        {
            sbyte* end = strline;
            if (*strline != 0)
            {
                do
                {
                    end++;
                } while (*end != 0);
            }
            for (int position = (int)(end - strline - 1); position >= pos; position--)
            {
                if (strline[position] == searchString)
                {
                    return position;
                }
            }
            return -1;
        }

        /// <summary>
        /// Copies strline[start, end) into sParam, dropping leading spaces and trimming trailing
        /// ones. A space at index 0 of strline is kept, because the index == 0 test lets it start
        /// the copy. Example: "  ab  " with start 1 and end 6 skips index 1, copies "ab  " and
        /// trims it to "ab". sParam needs end - start + 1 bytes.
        /// </summary>
        internal static unsafe sbyte* ParserExtractParam(CParser* parser, sbyte* strline, int start, int end, sbyte* sParam)
        {
            int length = 0;
            bool started = false;

            for (int index = start; index < end; index++)
            {
                sbyte character = strline[index];
                // Once started is set, spaces are copied too, so an inner space as in "a b"
                // survives the trim below.
                if (character != 32 || started || index == 0)
                {
                    sParam[length] = character;
                    // Writing a terminator after every character keeps sParam a terminated string
                    // for the length scan that follows.
                    sParam[length + 1] = 0;
                    length = length + 1;
                    started = true;
                }
            }

            sbyte* tail = sParam;
            if (*sParam != 0)
            {
                do
                {
                    tail++;
                } while (*tail != 0);
            }
            int last = (int)(tail - sParam - 1);
            // Trailing spaces become terminators from the end backward, stopping at the first
            // non-space or before index 0.
            while (last >= 0 && sParam[last] == 32)
            {
                sParam[last] = 0;
                last = last - 1;
            }
            return sParam;
        }

        /// <summary>
        /// Appends one four-byte pointer to a vector laid out as begin at offset 0, end at 4 and
        /// capacity end at 8. When _Val lies inside [begin, end) its value is re-read after yo from
        /// begin plus a saved index; otherwise it is read straight from _Val.
        /// </summary>
        internal static unsafe void VectorPushBack(std.bv* vector, sbyte** _Val)
        {
            uint last = (uint)(*(int*)((nint)vector + 4));
            // Tests begin <= _Val < end with two negated comparisons on unsigned addresses; end is
            // sampled before yo can run.
            bool inside = !((nuint)(nint)_Val >= last) && !((uint)(*(int*)vector) > (nuint)(nint)_Val);
            if (inside)
            {
                // Index in elements, taken while begin still holds its value from before yo: _Val
                // at begin + 8 gives index 2.
                nint index = (nint)_Val - *(int*)vector >> 2;
                // yo is called only when end has reached the capacity end at offset 8.
                if ((int)last == *(int*)((nint)vector + 8))
                {
                    yo(vector, 1u);
                }
                // The source is rebuilt from the begin word as it stands after yo, not from _Val.
                sbyte** source = (sbyte**)(index * 4 + *(int*)vector);
                sbyte** target = (sbyte**)*(int*)((nint)vector + 4);
                bool constructed = false;
                try
                {
                    if (target != null)
                    {
                        *(int*)target = *(int*)source;
                    }
                    constructed = true;
                }
                finally
                {
                    // If the copy threw, the slot goes to the two-argument delete, which releases
                    // nothing, and the exception carries on.
                    if (!constructed)
                    {
                        delete((void*)target, (void*)target);
                    }
                }
                *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
            }
            else
            {
                if ((int)last == *(int*)((nint)vector + 8))
                {
                    yo(vector, 1u);
                }
                void* target = (void*)*(int*)((nint)vector + 4);
                bool constructed = false;
                try
                {
                    if (target != null)
                    {
                        *(int*)target = *(int*)_Val;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(target, target);
                    }
                }
                *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 4;
            }
        }

        /// <summary>
        /// Moves the pointers [_First, _Last) to _Ptr with memmove, so the ranges may overlap, and
        /// returns the slot after the last moved one: three elements give 12 bytes and a result of
        /// _Ptr + 12 bytes, that is _Ptr + 3.
        /// </summary>
        internal static unsafe sbyte** VectorMoveRange(std.bv* vector, sbyte** _First, sbyte** _Last, sbyte** _Ptr)
        {
            uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
            return (sbyte**)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
        }

        /// <summary>
        /// Stores the communicator at offset 520 and 0 at 524, then two tuners of the same type
        /// built by CreateTuner at I2C addresses 99, kept at offset 512, and 96, kept at 516.
        /// Either slot may hold null when CreateTuner returns null, which DualTunerIsValid reports.
        /// </summary>
        internal static unsafe CDualTuner* DualTunerConstruct(CDualTuner* dualTuner, II2cCommunicator* i2c, TunerType tunerType)
        {
            *(int*)((nint)dualTuner + 520) = (int)i2c;
            *(int*)((nint)dualTuner + 524) = 0;
            *(int*)((nint)dualTuner + 512) = (int)CreateTuner(i2c, 99, tunerType);
            *(int*)((nint)dualTuner + 516) = (int)CreateTuner((II2cCommunicator*)*(int*)((nint)dualTuner + 520), 96, tunerType);
            // yu is called only after the communicator and both tuner slots are filled.
            yu(dualTuner);
            return dualTuner;
        }
        /// <summary>
        /// True only when both slots hold a tuner; the other DualTuner methods read the slots
        /// without testing them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerIsValid(CDualTuner* dualTuner)
        {
            if (*(int*)((nint)dualTuner + 512) != 0 && *(int*)((nint)dualTuner + 516) != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Methods ending in 2 use the tuner at offset 516 and those ending in 1 the tuner at 512;
        /// each returns the helper's result unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerGetRfInputLevel2(CDualTuner* dualTuner, float* pRfInputLevel)
        {
            return zb(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 516), pRfInputLevel);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerGetRfInputLevel1(CDualTuner* dualTuner, float* pRfInputLevel)
        {
            return zb(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 512), pRfInputLevel);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerGetLockStatus2(CDualTuner* dualTuner, bool* pRfLock, bool* pRefLock)
        {
            return ze(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 516), pRfLock, pRefLock);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerGetLockStatus1(CDualTuner* dualTuner, bool* pRfLock, bool* pRefLock)
        {
            return ze(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 512), pRfLock, pRefLock);
        }

        /// <summary>
        /// Both results are stored before they are combined, so the second tuner is tested even
        /// when the first fails; the answer is true only when both pass.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerRunTest(CDualTuner* dualTuner, int test)
        {
            bool firstPassed = zf(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 512), test);
            bool secondPassed = zf(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 516), test);
            return firstPassed && secondPassed;
        }

        /// <summary>
        /// zg is called on both tuners even when the first call returns false; the answer is true
        /// only when both succeed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerInitialize(CDualTuner* dualTuner)
        {
            bool firstReady = zg(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 512));
            bool secondReady = zg(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 516));
            return firstReady && secondReady;
        }

        /// <summary>
        /// Touches only the tuner at offset 512; DualTunerInitializeSecond covers the one at 516.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerInitializeFirst(CDualTuner* dualTuner)
        {
            return zg(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 512));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DualTunerInitializeSecond(CDualTuner* dualTuner)
        {
            return zg(dualTuner, (CTuner*)*(int*)((nint)dualTuner + 516));
        }

        /// <summary>
        /// Narrows B1187GetWbLevel's result to int and then to short, which keeps only the low 16
        /// bits: 70000 would become 4464.
        /// </summary>
        internal static short B1187GetAdcWbRssi(int cardIndex)
        {
            return (short)(int)B1187GetWbLevel(cardIndex);
        }

        /// <summary>
        /// Returns false without writing ifAgc or rfAgc, so they keep whatever the caller put
        /// there.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool B1187AdcGetAGC(int cardIndex, short* ifAgc, short* rfAgc)
        {
            return false;
        }

        internal static int _AfxInitManaged()
        {
            return 0;
        }

        /// <summary>
        /// Frequency change notices are accepted and dropped.
        /// </summary>
        internal static unsafe void EventHandlerOnFrequencyChanged(CDtapiEventHandler* handler, long OldFreqHz, long newFreqHz)
        {
        }

        /// <summary>
        /// Adds zp to the exit list through _atexit_m; the return value is not checked.
        /// </summary>
        internal static unsafe void RegisterGlobalsCleanup()
        {
            _atexit_m((delegate*<void>)(&zp));
        }

        /// <summary>
        /// Returns the first index whose serial number is 0, the free marker that
        /// RemoveMissingCards writes: [5, 0, 7] gives 1. A full list, or a maxCardCount of 0 or
        /// less, gives -1.
        /// </summary>
        internal static unsafe int FindFreeCardSlot(long* serialNumberList, int maxCardCount)
        {
            for (int index = 0; index < maxCardCount; index++)
            {
                if (serialNumberList[index] == 0L)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets to 0 every nonzero slot whose serial number matches no scanned device and reports
        /// whether any slot was cleared. With deviceCount 0 every nonzero slot is cleared.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool RemoveMissingCards(DtDeviceDesc* pDeviceDesc, int deviceCount, long* serialNumberList, int maxCardCount)
        {
            bool removed = false;

            for (int card = 0; card < maxCardCount; card++)
            {
                bool found = false;
                if (0 < deviceCount)
                {
                    long serialNumber = serialNumberList[card];
                    // Each description's serial number is read as a 64-bit value at byte offset 8,
                    // and descriptions are 160 bytes apart, so device k's serial sits at byte 8 +
                    // 160 * k; for k = 2 that is byte 328.
                    DtDeviceDesc* description = (DtDeviceDesc*)((nint)pDeviceDesc + 8);
                    for (int device = 0; device < deviceCount; device++)
                    {
                        if (serialNumber == *(long*)description)
                        {
                            found = true;
                            break;
                        }
                        description = (DtDeviceDesc*)((nint)description + 160);
                    }
                }
                // The nonzero test keeps a slot that was already free from setting removed.
                if (serialNumberList[card] != 0L && !found)
                {
                    serialNumberList[card] = 0L;
                    removed = true;
                }
            }
            return removed;
        }

        /// <summary>
        /// The record object pointer lives at offset 832 of the hardware object; the recording
        /// methods below all reach it through that word.
        /// </summary>
        internal static unsafe int HwGetRecordState(CHwDtapi236a* hw)
        {
            return RecordGetState((CRecordProcess*)*(int*)((nint)hw + 832));
        }

        internal static unsafe void HwSetRecordMode(CHwDtapi236a* hw, short mode)
        {
            RecordSetMode((CRecordProcess*)*(int*)((nint)hw + 832), mode);
        }

        /// <summary>
        /// Forwards the file name and packet count to anh on the record object at offset 832 and
        /// returns its answer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwStartRecording(CHwDtapi236a* hw, sbyte* fileName, int packets)
        {
            return anh((CRecordProcess*)*(int*)((nint)hw + 832), fileName, packets);
        }

        /// <summary>
        /// A value inside the inclusive bounds at offsets 632 and 636 goes to DtSetTunerFrequency
        /// on the input channel embedded at offset 24; only on status 0 is it stored at offset 624,
        /// so a failed call keeps the previous stored frequency.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetFrequency(CHwDtapi236a* hw, int newValue)
        {
            if (newValue >= *(int*)((nint)hw + 632) && newValue <= *(int*)((nint)hw + 636))
            {
                if (DtSetTunerFrequency((DtInpChannel*)((nint)hw + 24), newValue, -1) == 0u)
                {
                    *(int*)((nint)hw + 624) = newValue;
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a flag byte on the hardware object itself at offset 836, not on the record object
        /// at 832; any nonzero byte counts as recording.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwIsRecording(CHwDtapi236a* hw)
        {
            return *(byte*)((nint)hw + 836) != 0;
        }

        /// <summary>
        /// RecordStop only clears a byte, so this returns without waiting for recording to finish.
        /// </summary>
        internal static unsafe void HwStopRecording(CHwDtapi236a* hw)
        {
            RecordStop((CRecordProcess*)*(int*)((nint)hw + 832));
        }

        /// <summary>
        /// The Hw I2C methods pass the address of the input channel embedded at offset 24, whereas
        /// the demod and channel calls dereference the pointers at 12 and 8; status 0 maps to true.
        /// None of them takes the communicator's critical section.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwI2cWrite(CHwDtapi236a* hw, byte address, byte* data, uint length)
        {
            return DtI2cWrite((DtInpChannel*)((nint)hw + 24), address, (sbyte*)data, (int)length) == 0u;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwI2cRead(CHwDtapi236a* hw, byte address, byte* data, uint length)
        {
            return DtI2cRead((DtInpChannel*)((nint)hw + 24), address, (sbyte*)data, (int)length) == 0u;
        }

        /// <summary>
        /// Waits with timeout -1, the same as I2cLock.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwI2cLock(CHwDtapi236a* hw)
        {
            return DtI2cLock((DtInpChannel*)((nint)hw + 24), -1) == 0u;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwI2cUnlock(CHwDtapi236a* hw)
        {
            return DtI2cUnlock((DtInpChannel*)((nint)hw + 24)) == 0u;
        }

        /// <summary>
        /// Maps bandwidth 6, 7 and 8 to the codes 2, 3 and 4 stored at offset 628, so 7 stores 3.
        /// Any other value returns false and leaves the stored code as it was.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetBandwidth(CHwDtapi236a* hw, byte bandwidth)
        {
            switch (bandwidth)
            {
                case 6:
                    *(int*)((nint)hw + 628) = 2;
                    return true;
                case 7:
                    *(int*)((nint)hw + 628) = 3;
                    return true;
                case 8:
                    *(int*)((nint)hw + 628) = 4;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The demod methods below reach the demod through the pointer at offset 12 and return its
        /// helper's result unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetDemodState(CHwDtapi236a* hw, uint state)
        {
            return akd((CDemod*)*(int*)((nint)hw + 12), state);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetInterleaveDepth(CHwDtapi236a* hw, uint depth)
        {
            return ake((CDemod*)*(int*)((nint)hw + 12), depth);
        }

        /// <summary>
        /// The channel copy at offset 20, which ChannelStart later sends, is written before the
        /// demod checks the range; the returned value is the demod's answer alone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetSymbolRate(CHwDtapi236a* hw, int rate)
        {
            ChannelSetSymbolRate((CDtuChannel*)*(int*)((nint)hw + 8), rate);
            return DemodSetSymbolRate((CDemod*)*(int*)((nint)hw + 12), rate);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwAcquire(CHwDtapi236a* hw)
        {
            return aka((CDemod*)*(int*)((nint)hw + 12));
        }

        /// <summary>
        /// DFE taps are DemodGetTaps device 1 and FFE taps device 0. DemodGetTaps as shown returns
        /// 0 on every path, so both of these report true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwGetDfeTaps(CHwDtapi236a* hw, double* dfeArray, short dfeArrayLen)
        {
            return DemodGetTaps((CDemod*)*(int*)((nint)hw + 12), 1, dfeArrayLen, dfeArray) == 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwGetFfeTaps(CHwDtapi236a* hw, double* ffeArray, short ffeArrayLen)
        {
            return DemodGetTaps((CDemod*)*(int*)((nint)hw + 12), 0, ffeArrayLen, ffeArray) == 0;
        }

        /// <summary>
        /// HwGetITaps and HwGetTaps make the same akh call with the same arguments.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwGetITaps(CHwDtapi236a* hw, short* Itaps, uint len)
        {
            return akh((CDemod*)*(int*)((nint)hw + 12), Itaps, len);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwGetSymbols(CHwDtapi236a* hw, short* pSymbols, short len)
        {
            return akg((CDemod*)*(int*)((nint)hw + 12), pSymbols, len);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwEnableEqualizer(CHwDtapi236a* hw, [MarshalAs(UnmanagedType.U1)] bool bEnable)
        {
            return alc((CDemod*)*(int*)((nint)hw + 12), bEnable);
        }

        /// <summary>
        /// Returns false and ignores enable, as HwSetAutoDetect below also does.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetSpectrumInversion(CHwDtapi236a* hw, [MarshalAs(UnmanagedType.U1)] bool enable)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwSetAutoDetect(CHwDtapi236a* hw, [MarshalAs(UnmanagedType.U1)] bool enable)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwGetVersions(CHwDtapi236a* hw, ushort* pChipVer, byte* pApVer, byte* pScrVer, byte* pCfgVer)
        {
            return ajz((CDemod*)*(int*)((nint)hw + 12), pChipVer, pApVer, pScrVer, pCfgVer);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwResetDemod(CHwDtapi236a* hw)
        {
            return alf((CDemod*)*(int*)((nint)hw + 12));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwStartDemod(CHwDtapi236a* hw)
        {
            return alg((CDemod*)*(int*)((nint)hw + 12));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwStopDemod(CHwDtapi236a* hw)
        {
            return ale((CDemod*)*(int*)((nint)hw + 12));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwGetTaps(CHwDtapi236a* hw, short* pTaps, uint len)
        {
            return akh((CDemod*)*(int*)((nint)hw + 12), pTaps, len);
        }

        /// <summary>
        /// Sizes come from DemodGetMemorySize: 768 bytes for device 0, 1056 for devices 1 and 2, 0
        /// for any other; buffers for HwReadMemory and HwWriteMemory should be sized from it.
        /// </summary>
        internal static unsafe int HwGetMemorySize(CHwDtapi236a* hw, int nDevice)
        {
            return DemodGetMemorySize((CDemod*)*(int*)((nint)hw + 12), nDevice);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwReadMemory(CHwDtapi236a* hw, int nDevice, byte* data)
        {
            return DemodReadMemory((CDemod*)*(int*)((nint)hw + 12), nDevice, data);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HwWriteMemory(CHwDtapi236a* hw, int nDevice, byte* data)
        {
            return alk((CDemod*)*(int*)((nint)hw + 12), nDevice, data);
        }

        /// <summary>
        /// The communicator keeps the input channel pointer in its first word and a critical
        /// section at offset 4. The section is initialized here and must exist before any I2cLock
        /// or I2cEnter, and I2cDestruct deletes it, so it must run after the last of them.
        /// </summary>
        internal static unsafe CI2cCommGarleRio* I2cConstruct(CI2cCommGarleRio* comm, DtInpChannel* pTsIn)
        {
            *(int*)comm = (int)pTsIn;
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((nint)comm + 4));
            return comm;
        }

        internal static unsafe void I2cDestruct(CI2cCommGarleRio* comm)
        {
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((nint)comm + 4));
        }

        /// <summary>
        /// Plain reads and writes take no lock; a sequence that must stay together is wrapped in
        /// I2cLock and I2cUnlock or in I2cEnter and I2cLeave by the caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool I2cWrite(CI2cCommGarleRio* comm, byte address, byte* data, uint length)
        {
            return DtI2cWrite((DtInpChannel*)*(int*)comm, address, (sbyte*)data, (int)length) == 0u;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool I2cRead(CI2cCommGarleRio* comm, byte address, byte* data, uint length)
        {
            return DtI2cRead((DtInpChannel*)*(int*)comm, address, (sbyte*)data, (int)length) == 0u;
        }

        /// <summary>
        /// Takes the hardware lock first and then enters the critical section even when DtI2cLock
        /// fails, so a false result must still be matched by I2cUnlock to leave the section.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool I2cLock(CI2cCommGarleRio* comm)
        {
            uint result = DtI2cLock((DtInpChannel*)*(int*)comm, -1);
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)comm + 4));
            return result == 0u;
        }

        /// <summary>
        /// Releases in the reverse order of I2cLock and leaves the section whatever DtI2cUnlock
        /// returns.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool I2cUnlock(CI2cCommGarleRio* comm)
        {
            uint result = DtI2cUnlock((DtInpChannel*)*(int*)comm);
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)comm + 4));
            return result == 0u;
        }

        /// <summary>
        /// Serializes threads of this process on the critical section without the hardware lock;
        /// DemodGetTaps, DemodReadMemory, DemodWriteMemoryBanks, ChannelStart and ChannelStop use
        /// this pair.
        /// </summary>
        internal static unsafe void I2cEnter(CI2cCommGarleRio* comm)
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)comm + 4));
        }

        internal static unsafe void I2cLeave(CI2cCommGarleRio* comm)
        {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)comm + 4));
        }

        /// <summary>
        /// Accepts modes 1, 2, 16 and 17 and stores them at offset 12; any other mode, such as 0 or
        /// 3, returns false and keeps the old mode.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl201SetMode(CMxl201RF* tuner, uint mode)
        {
            switch (mode)
            {
                case 1u:
                case 2u:
                case 16u:
                case 17u:
                    *(int*)((nint)tuner + 12) = (int)mode;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts only the listed crystal values in hertz and stores the hertz value at offset 20;
        /// 27,000,000 is in the Mxl5007 list but not in this one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl201SetXtalFrequency(CMxl201RF* tuner, uint xtalFrequency)
        {
            switch (xtalFrequency)
            {
                case 16000000u:
                case 20000000u:
                case 20250000u:
                case 20480000u:
                case 24000000u:
                case 25000000u:
                case 25140000u:
                case 28800000u:
                case 32000000u:
                case 40000000u:
                case 44000000u:
                case 48000000u:
                case 49381100u:
                    *(int*)((nint)tuner + 20) = (int)xtalFrequency;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Test 1 runs adp, 2 runs adq and 3 runs adr; any other number returns false without
        /// touching the tuner.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl201RunTest(CMxl201RF* tuner, int test)
        {
            if (test == 1)
            {
                return adp(tuner);
            }

            if (test == 2)
            {
                return adq(tuner);
            }

            if (test == 3)
            {
                return adr(tuner);
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl201Initialize(CMxl201RF* tuner)
        {
            return adj(tuner);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl201SetFrequency(CMxl201RF* tuner, uint frequency)
        {
            return ady(tuner, frequency);
        }

        /// <summary>
        /// A fixed range of 44,000,000 to 1,002,000,000, not read from the tuner; the Mxl5005 and
        /// Mxl5007 ranges stop at 885,000,000.
        /// </summary>
        internal static unsafe uint Mxl201GetMinFrequency(CMxl201RF* tuner)
        {
            return 44000000u;
        }

        internal static unsafe uint Mxl201GetMaxFrequency(CMxl201RF* tuner)
        {
            return 1002000000u;
        }

        internal static unsafe void BoolStructNoop(std._Bool_struct* value)
        {
        }

        /// <summary>
        /// The base tuner methods here each return false and leave their output argument unwritten.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TunerRunTest(CTuner* tuner, int test)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TunerGetRfLock(CTuner* tuner, bool* isLock)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TunerGetRefLock(CTuner* tuner, bool* isLock)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TunerGetRfInputLevel(CTuner* tuner, float* RF_Input_Level)
        {
            return false;
        }

        internal static unsafe uint Mxl5005GetMinFrequency(CMxl5005S* tuner)
        {
            return 44000000u;
        }

        internal static unsafe uint Mxl5005GetMaxFrequency(CMxl5005S* tuner)
        {
            return 885000000u;
        }

        /// <summary>
        /// Takes the crystal in MHz. The unsigned subtraction wraps values under 12 to huge
        /// numbers, so one comparison selects 12 to 16: 14 gives 3, while 11 and 17 give 0.
        /// </summary>
        internal static byte Mxl5005GetXtalCode(uint fxtal)
        {
            if (fxtal - 12u <= 4u)
            {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// From the IF in hertz at offset 44, the IF mode at 48 and the bandwidth at 40, writes
        /// three doubles to offsets 56, 64 and 72. Mode 1 with IF 36,150,000 and bandwidth 8 gives
        /// 36.15 - 4 = 32.15, 4 + 6 = 10 and 36.15 - 8 + 0.5 = 28.65. An unknown mode returns false
        /// and leaves the three values as they were.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5005ComputeIfSettings(CMxl5005S* tuner)
        {
            double ifMhz = (uint)(*(int*)((nint)tuner + 44)) / 1e+06;
            switch (*(int*)((nint)tuner + 48))
            {
                // Mode 0 ignores the bandwidth: IF 36,150,000 gives 35.75, 6.4 and 34.4.
                case 0:
                    *(double*)((nint)tuner + 56) = ifMhz - 0.4;
                    *(double*)((nint)tuner + 64) = 6.4;
                    *(double*)((nint)tuner + 72) = ifMhz - 1.75;
                    return true;
                case 1:
                    double halfBandwidth;
                    switch ((uint)(*(int*)((nint)tuner + 40)))
                    {
                        case 6:
                            halfBandwidth = 3d;
                            break;
                        case 7:
                            halfBandwidth = 3.5;
                            break;
                        case 8:
                            halfBandwidth = 4d;
                            break;
                        // A bandwidth other than 6, 7 or 8 uses half width 0, giving the IF, 6 and
                        // the IF plus 0.5.
                        default:
                            halfBandwidth = 0d;
                            break;
                    }
                    *(double*)((nint)tuner + 56) = ifMhz - halfBandwidth;
                    *(double*)((nint)tuner + 64) = halfBandwidth + 6d;
                    *(double*)((nint)tuner + 72) = ifMhz - halfBandwidth * 2d + 0.5;
                    return true;
                // Mode 2 keeps the IF itself and a fixed 6, the value that selects reference 360
                // in the divider methods.
                case 2:
                    *(double*)((nint)tuner + 56) = ifMhz;
                    *(double*)((nint)tuner + 64) = 6d;
                    *(double*)((nint)tuner + 72) = ifMhz - 1.75;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Recomputes the IF settings, picks 352 or 360 from the value at offset 64 within 0.01 (0
        /// otherwise) and divides by factor * xtal &gt;&gt; 1 with the crystal in MHz. With crystal
        /// 16 and a value of 6: factor 2, divisor 16, 360 / 16 = 22.5, so the integer part is 22,
        /// then kept to 7 bits.
        /// </summary>
        internal static unsafe byte Mxl5005GetDividerInteger(CMxl5005S* tuner)
        {
            Mxl5005ComputeIfSettings(tuner);

            double reference;
            if (Math.Abs(*(double*)((nint)tuner + 64) - 44d) < 0.01)
            {
                reference = 352d;
            }
            else if (Math.Abs(*(double*)((nint)tuner + 64) - 6d) < 0.01)
            {
                reference = 360d;
            }
            else
            {
                reference = 0d;
            }
            uint xtal = (uint)(*(int*)((nint)tuner + 20));
            byte factor;
            // Crystal bands in MHz: 12 to 16 gives factor 2, above 16 up to 32 gives 1, anything
            // else 0. The same ladder appears in the fraction and program methods and has to stay
            // the same in all three.
            if (xtal >= 12u && xtal <= 16u)
            {
                factor = 2;
            }
            else if (xtal > 16u && xtal <= 32u)
            {
                factor = 1;
            }
            else
            {
                factor = 0;
            }
            // The shift applies to the whole product, so 2 * 16 >> 1 is 16; the & 255 & 127 leaves
            // the low 7 bits.
            return (byte)((uint)(reference / (factor * xtal >> 1)) & 255u & 127u);
        }

        /// <summary>
        /// Same quotient as the integer method; e1, the integer part, is subtracted and the
        /// remainder scaled by 65536 into 16 bits: 22.5 - 22 = 0.5 gives 32768.
        /// </summary>
        internal static unsafe ushort Mxl5005GetDividerFraction(CMxl5005S* tuner, byte e1)
        {
            Mxl5005ComputeIfSettings(tuner);

            double reference;
            if (Math.Abs(*(double*)((nint)tuner + 64) - 44d) < 0.01)
            {
                reference = 352d;
            }
            else if (Math.Abs(*(double*)((nint)tuner + 64) - 6d) < 0.01)
            {
                reference = 360d;
            }
            else
            {
                reference = 0d;
            }
            uint xtal = (uint)(*(int*)((nint)tuner + 20));
            byte factor;
            if (xtal >= 12u && xtal <= 16u)
            {
                factor = 2;
            }
            else if (xtal > 16u && xtal <= 32u)
            {
                factor = 1;
            }
            else
            {
                factor = 0;
            }
            return (ushort)((uint)((reference / (factor * xtal >> 1) - (uint)e1) * 65536d) & 65535u);
        }

        /// <summary>
        /// Writes the divider and its control bytes to registers 11, 12, 13, 43 and 44 through ael.
        /// The &amp;&amp; chain stops at the first failed write, leaving the later registers
        /// untouched, and then returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5005ProgramDivider(CMxl5005S* tuner)
        {
            byte modeValue = 0;
            byte integerPart = Mxl5005GetDividerInteger(tuner);
            ushort fraction = Mxl5005GetDividerFraction(tuner, integerPart);
            byte integerValue = (byte)(integerPart & 127u);
            // A fraction of 32768 splits into high byte 128 and low byte 0.
            byte fractionHigh = (byte)((uint)fraction >> 8);
            byte fractionLow = (byte)fraction;
            uint xtal = (uint)(*(int*)((nint)tuner + 20));
            byte factor;
            if (xtal >= 12u && xtal <= 16u)
            {
                factor = 2;
            }
            else if (xtal > 16u && xtal <= 32u)
            {
                factor = 1;
            }
            else
            {
                factor = 0;
            }
            // Bit 0 is (factor - 1) & 1 and bit 1 is always set: factor 2 gives 3 and factor 1
            // gives 2; for factor 0 the unsigned subtraction wraps to an odd value, giving 3.
            byte control = (byte)(factor - 1u & 1u | 2u);
            int ifMode = *(int*)((nint)tuner + 48);
            if (ifMode == 1 || ifMode == 2)
            {
                // IF modes 1 and 2 add 56 to the control, turning 3 into 59, and write 32 instead
                // of 0 to register 44.
                control = (byte)(control | 56u);
                modeValue = 32;
            }
            return ael(tuner, 11, integerValue) && ael(tuner, 12, fractionHigh) && ael(tuner, 13, fractionLow) && ael(tuner, 43, control) && ael(tuner, 44, modeValue);
        }

        /// <summary>
        /// Five fixed register and value pairs in this order; the first failed ael call ends the
        /// sequence and returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5005WriteInitRegisters(CMxl5005S* tuner)
        {
            return ael(tuner, 166, 157) && ael(tuner, 167, 1) && ael(tuner, 168, 210) && ael(tuner, 134, 4) && ael(tuner, 77, 19);
        }

        /// <summary>
        /// The IF at offset 44 in hertz, converted to MHz and lowered by 0.75: 36,150,000 gives
        /// about 35.4.
        /// </summary>
        internal static unsafe float Mxl5005GetIfFrequencyMhz(CMxl5005S* tuner)
        {
            float ifMhz = (float)((float)(uint)(*(int*)((nint)tuner + 44)) / 1e+06) - 0.75f;
            return ifMhz;
        }

        /// <summary>
        /// Divides fxtal by its own value rounded up to a whole number, worked out through a double
        /// and an int.
        /// </summary>
        internal static float XtalRatio(uint fxtal)
        {
            double value = fxtal;
            int ceiling = (int)value;
            if (value > ceiling)
            {
                ceiling = ceiling + 1;
            }
            return (float)fxtal / (float)ceiling;
        }

        /// <summary>
        /// Combines afk of the value at offset 72, the IF in MHz less 0.75 and the crystal ratio
        /// computed as in XtalRatio into (1 - (product - 1200) / 600) * 32 + 8 and keeps the low 6
        /// bits. A product of 1200 gives 40 and a product of 1800 gives 8.
        /// </summary>
        internal static unsafe byte Mxl5005GetCalibrationCode(CMxl5005S* tuner)
        {
            float ifMhz = (float)((float)(uint)(*(int*)((nint)tuner + 44)) / 1e+06) - 0.75f;
            uint xtal = (uint)(*(int*)((nint)tuner + 20));
            double xtalValue = xtal;
            int ceiling = (int)xtalValue;
            if (xtalValue > ceiling)
            {
                ceiling = ceiling + 1;
            }
            float ratio = (float)xtal / (float)ceiling;
            return (byte)((uint)((1d - ((float)((double)(uint)afk(*(double*)((nint)tuner + 72)) * (double)ifMhz * ratio) - 1200d) / 600d) * 32d + 8d) & 255u & 63u);
        }

        /// <summary>
        /// Returns 1 outside 300,000,001 to 900,000,000 and 0 inside; the unsigned subtraction
        /// folds both bounds into one test, since 300,000,000 wraps to 4,294,967,295.
        /// </summary>
        internal static byte IsOutsideMidBand(int channel)
        {
            if ((uint)(channel - 300000001) > 599999999u)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 40,000,000 to 100,000,000 gives band 1, up to 200,000,000 band 2 and up to 900,000,000
        /// band 3; anything below 40,000,000 or above 900,000,000 gives 0. Each later lower bound
        /// is exclusive, so 100,000,000 is band 1.
        /// </summary>
        internal static byte GetFilterBand(int channel)
        {
            if (channel >= 40000000 && channel <= 100000000)
            {
                return 1;
            }
            if (channel > 100000000 && channel <= 200000000)
            {
                return 2;
            }
            if (channel > 200000000 && channel <= 900000000)
            {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// Inside 800,000,001 to 900,000,000 returns 10, elsewhere 1; IsHighBand uses the same test
        /// to return 1 or 0.
        /// </summary>
        internal static byte GetHighBandGain(int channel)
        {
            if ((uint)(channel - 800000001) > 99999999u)
            {
                return 1;
            }
            return 10;
        }

        internal static byte IsHighBand(int channel)
        {
            if ((uint)(channel - 800000001) > 99999999u)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Scales by 1,000,000 and truncates: 150.0 becomes 150,000,000 and band 2. Results of
        /// 67,000,000 or less give 0, up to 400,000,000 give 3 and above that give 7.
        /// </summary>
        internal static byte GetIqCalBand(double iqCalRf)
        {
            int frequency = (int)(iqCalRf * 1e+06);
            if (frequency > 67000000 && frequency <= 200000000)
            {
                return 2;
            }
            if (frequency > 200000000 && frequency <= 400000000)
            {
                return 3;
            }
            if (frequency > 400000000)
            {
                return 7;
            }
            return 0;
        }

        /// <summary>
        /// 650,000,001 to 900,000,000 gives 2; 300,000,001 to 650,000,000 gives 1; everything else,
        /// including values above 900,000,000, gives 3. For 500,000,000 the first test fails, the
        /// second range check holds and the result is 1.
        /// </summary>
        internal static byte GetVcoBand(int channel)
        {
            if ((uint)(channel - 650000001) <= 249999999u)
            {
                return 2;
            }
            if ((uint)(channel - 300000001) > 349999999u)
            {
                return 3;
            }
            return 1;
        }

        /// <summary>
        /// 0 for 56,000,001 to 300,000,000 and for 450,000,001 to 900,000,000; 1 elsewhere,
        /// including the gap from 300,000,001 to 450,000,000.
        /// </summary>
        internal static byte GetTrackingFilterSelect(int channel)
        {
            if (channel > 56000000 && channel <= 300000000 || (uint)(channel - 450000001) <= 449999999u)
            {
                return 0;
            }
            return 1;
        }

        internal static unsafe byte Mxl5005GetDefaultAgc(CMxl5005S* tuner)
        {
            return 255;
        }

        /// <summary>
        /// Accepts 1, 2 and 16 and stores them at offset 12; 0 fails the first test. The Mxl5007
        /// version below also accepts 0.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5005SetMode(CMxl5005S* tuner, uint mode)
        {
            if (mode > 0u)
            {
                if (mode <= 2u || mode == 16u)
                {
                    *(int*)((nint)tuner + 12) = (int)mode;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts only 16,000,000 and stores it as 16, in MHz, because the divider methods compare
        /// the crystal with 12, 16 and 32; the Mxl201 and Mxl5007 versions keep hertz at the same
        /// offset.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5005SetXtalFrequency(CMxl5005S* tuner, uint xtalFrequency)
        {
            if (xtalFrequency != 16000000u)
            {
                return false;
            }

            *(int*)((nint)tuner + 20) = 16;
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5005SetFrequency(CMxl5005S* tuner, uint frequency)
        {
            return aga(tuner, (int)frequency);
        }

        /// <summary>
        /// Starts from the empty inline state, capacity 15 at offset 20, length 0 at 16 and a
        /// terminator in the first byte, then passes the source and its counted length to agi. The
        /// length is counted up to the first zero byte, so the source must be terminated.
        /// </summary>
        internal static unsafe std.aa* StringConstruct(std.aa* text, sbyte* _Ptr)
        {
            *(int*)((nint)text + 20) = 15;
            *(int*)((nint)text + 16) = 0;
            *(sbyte*)text = 0;
            sbyte* end = _Ptr;
            if (*_Ptr != 0)
            {
                do
                {
                    end++;
                } while (*end != 0);
            }
            int length = (int)(end - _Ptr);
            agi(text, _Ptr, (uint)length);
            return text;
        }

        /// <summary>
        /// A capacity of 16 or more means the first word is a heap pointer, which is freed; 15 or
        /// less means the characters sit inline. Either way the string ends empty and inline, so a
        /// second call frees nothing.
        /// </summary>
        internal static unsafe void StringTidy(std.aa* text)
        {
            if (16u <= (uint)(*(int*)((nint)text + 20)))
            {
                delete((void*)*(int*)text);
            }
            *(int*)((nint)text + 20) = 15;
            *(int*)((nint)text + 16) = 0;
            *(sbyte*)text = 0;
        }

        /// <summary>
        /// True when _Ptr lies in [data, data + length), where data is the heap block or the inline
        /// buffer picked by the same capacity rule as StringTidy. With length 5, data + 4 is inside
        /// and data + 5, the terminator, is not; null is never inside.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool StringContainsPointer(std.aa* text, sbyte* _Ptr)
        {
            if (_Ptr != null)
            {
                uint capacity = (uint)(*(int*)((nint)text + 20));
                sbyte* data = 16u <= capacity ? (sbyte*)*(int*)text : (sbyte*)text;

                if ((nuint)(nint)_Ptr >= (nuint)(nint)data)
                {
                    if ((nuint)(*(int*)((nint)text + 16) + (nint)data) > (nuint)(nint)_Ptr)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static unsafe uint Mxl5007GetMinFrequency(CMxl5007T* tuner)
        {
            return 44000000u;
        }

        internal static unsafe uint Mxl5007GetMaxFrequency(CMxl5007T* tuner)
        {
            return 885000000u;
        }

        /// <summary>
        /// Reading mode as int turns values of 2,147,483,648 and above negative so they fail the
        /// first test; 0, 1, 2 and 16 are stored at offset 12.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5007SetMode(CMxl5007T* tuner, uint mode)
        {
            if ((int)mode >= 0)
            {
                if ((int)mode <= 2 || mode == 16u)
                {
                    *(int*)((nint)tuner + 12) = (int)mode;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Mxl201 list plus 27,000,000, stored in hertz at offset 20.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5007SetXtalFrequency(CMxl5007T* tuner, uint xtalFrequency)
        {
            switch (xtalFrequency)
            {
                case 16000000u:
                case 20000000u:
                case 20250000u:
                case 20480000u:
                case 24000000u:
                case 25000000u:
                case 25140000u:
                case 27000000u:
                case 28800000u:
                case 32000000u:
                case 40000000u:
                case 44000000u:
                case 48000000u:
                case 49381100u:
                    *(int*)((nint)tuner + 20) = (int)xtalFrequency;
                    return true;
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5007Initialize(CMxl5007T* tuner)
        {
            return aha(tuner);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Mxl5007SetFrequency(CMxl5007T* tuner, uint frequency)
        {
            return ahb(tuner, frequency);
        }

        internal static unsafe void PsocDestruct(CPsocDevice* device)
        {
        }

        /// <summary>
        /// The ready flag is the byte at offset 9; PsocGetAddress returns the byte at offset 8,
        /// zero-extended to int.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool PsocIsReady(CPsocDevice* device)
        {
            return *(byte*)((nint)device + 9) != 0;
        }

        internal static unsafe int PsocGetAddress(CPsocDevice* device)
        {
            return *(byte*)((nint)device + 8);
        }

        /// <summary>
        /// Adds ajh to the exit list through _atexit_m without checking the result.
        /// </summary>
        internal static unsafe void RegisterTunerGlobalsCleanup()
        {
            _atexit_m((delegate*<void>)(&ajh));
        }

        internal static unsafe byte TunerGetStatus(CTuner* tuner)
        {
            return 0;
        }

        /// <summary>
        /// Switches the flag at offset 28 between 0 and 1 and returns true only when it changed:
        /// with 0 stored, true stores 1 and returns true, and a second true returns false. A stored
        /// value other than 0 or 1 is left alone and gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TunerSetSpectrumInversion(CTuner* tuner, [MarshalAs(UnmanagedType.U1)] bool invert)
        {
            bool changed = false;
            uint inversion = (uint)(*(int*)((nint)tuner + 28));
            if (inversion == 0u && invert)
            {
                *(int*)((nint)tuner + 28) = 1;
                changed = true;
            }
            else if (inversion == 1u && !invert)
            {
                *(int*)((nint)tuner + 28) = 0;
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Stores one of the listed IF values in hertz at offset 24; anything else returns false
        /// and keeps the old value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TunerSetIfFrequency(CTuner* tuner, uint ifFrequency)
        {
            switch (ifFrequency)
            {
                case 4000000u:
                case 4500000u:
                case 4570000u:
                case 5000000u:
                case 5380000u:
                case 6000000u:
                case 6280000u:
                case 9191500u:
                case 35250000u:
                case 36150000u:
                case 44000000u:
                    *(int*)((nint)tuner + 24) = (int)ifFrequency;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Walks a table of byte pairs, register number then value, ending at the pair 0, 0. Every
        /// entry with number num, not only the first, becomes (old &amp; ~mask) | val: old 240,
        /// mask 15, val 5 gives 245. Bits of val outside mask are set too, and a pair of 0 with a
        /// nonzero value does not end the walk.
        /// </summary>
        internal static unsafe void TunerApplyRegisterMask(CTuner* tuner, IRVType* pIrv, byte num, byte mask, byte val)
        {
            // entry points at the value byte of a pair, so the register number is read one byte
            // back.
            byte* entry = (byte*)pIrv + 1;
            while (true)
            {
                byte number = *(entry - 1);
                if (number == 0 && *entry == 0)
                {
                    break;
                }
                if (number == num)
                {
                    *entry = (byte)(~mask & *entry | val);
                }
                entry += 2;
            }
        }

        /// <summary>
        /// Allocates 80, 48 or 56 bytes for MXL5005S, MXL5007T or MXL201RF and constructs the tuner
        /// in place for address addr. A null allocation gives null; if the constructor throws, the
        /// finally block frees the block and the exception carries on. Any other tuner type gives
        /// null.
        /// </summary>
        internal static unsafe CTuner* CreateTuner(II2cCommunicator* i2c, byte addr, TunerType tunerType)
        {
            switch (tunerType)
            {
                case TunerType.TunerType_MXL5005S:
                    {
                        CMxl5005S* memory = (CMxl5005S*)@new(80u);
                        bool constructed = false;
                        CMxl5005S* tuner;
                        try
                        {
                            tuner = memory != null ? aei(memory, i2c, addr) : null;
                            constructed = true;
                        }
                        finally
                        {
                            if (!constructed)
                            {
                                delete((void*)memory);
                            }
                        }
                        return (CTuner*)tuner;
                    }
                case TunerType.TunerType_MXL5007T:
                    {
                        CMxl5007T* memory = (CMxl5007T*)@new(48u);
                        bool constructed = false;
                        CMxl5007T* tuner;
                        try
                        {
                            tuner = memory != null ? agw(memory, i2c, addr) : null;
                            constructed = true;
                        }
                        finally
                        {
                            if (!constructed)
                            {
                                delete((void*)memory);
                            }
                        }
                        return (CTuner*)tuner;
                    }
                case TunerType.TunerType_MXL201RF:
                    {
                        CMxl201RF* memory = (CMxl201RF*)@new(56u);
                        bool constructed = false;
                        CMxl201RF* tuner;
                        try
                        {
                            tuner = memory != null ? ade(memory, i2c, addr) : null;
                            constructed = true;
                        }
                        finally
                        {
                            if (!constructed)
                            {
                                delete((void*)memory);
                            }
                        }
                        return (CTuner*)tuner;
                    }
            }
            return null;
        }

        /// <summary>
        /// Every revision maps to MXL201RF; boardRevision is not read.
        /// </summary>
        internal static TunerType GetTunerTypeForRevision(uint boardRevision)
        {
            return TunerType.TunerType_MXL201RF;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DemodSetAcquireMode(CDemod* demod, AcquireMode_e mode)
        {
            return false;
        }

        /// <summary>
        /// Stores the pointer at offset 24 without checking it.
        /// </summary>
        internal static unsafe void DemodSetInputChannel(CDemod* demod, DtInpChannel* pTsIn)
        {
            *(int*)((nint)demod + 24) = (int)pTsIn;
        }

        /// <summary>
        /// The unsigned subtraction accepts 1,000,000 to 7,000,000 in one test: 7,000,000 passes,
        /// while 7,000,001 and 999,999 fail, the latter by wrapping to a huge value. A rejected
        /// rate leaves offset 16 unchanged.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DemodSetSymbolRate(CDemod* demod, int rate)
        {
            if ((uint)(rate - 1000000) <= 6000000u)
            {
                *(int*)((nint)demod + 16) = rate;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Holds the communicator's critical section, found through the pointer at offset 20,
        /// around the read, so another thread using I2cEnter on it waits. Devices 0, 1 and 2 each
        /// use a fixed address, scale and size; any other device reads nothing. Every path returns
        /// 0.
        /// </summary>
        internal static unsafe int DemodGetTaps(CDemod* demod, int nDevice, int lLength, double* pdblData)
        {
            I2cEnter((CI2cCommGarleRio*)*(int*)((nint)demod + 20));

            switch (nDevice)
            {
                case 0:
                    akk(demod, 24576, lLength, 2048d, 192, pdblData);
                    break;
                case 1:
                    akk(demod, 26624, lLength, 8192d, 264, pdblData);
                    break;
                case 2:
                    akk(demod, 29696, lLength, 2048d, 264, pdblData);
                    break;
            }
            I2cLeave((CI2cCommGarleRio*)*(int*)((nint)demod + 20));
            return 0;
        }

        /// <summary>
        /// Thread entry that runs akx on the demod passed as pthis and returns null.
        /// </summary>
        internal static unsafe void* DemodThreadProc(void* pthis)
        {
            akx((CDemod*)pthis);
            return null;
        }

        /// <summary>
        /// These sizes match the byte counts that DemodReadMemory and DemodWriteMemoryBanks pass to
        /// alj and alk for each device.
        /// </summary>
        internal static unsafe int DemodGetMemorySize(CDemod* demod, int nDevice)
        {
            switch (nDevice)
            {
                case 0:
                    return 768;
                case 1:
                    return 1056;
                case 2:
                    return 1056;
            }
            return 0;
        }

        /// <summary>
        /// data must hold DemodGetMemorySize(nDevice) bytes. An unknown device returns false after
        /// entering and leaving the critical section.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DemodReadMemory(CDemod* demod, int nDevice, byte* data)
        {
            bool result = false;

            I2cEnter((CI2cCommGarleRio*)*(int*)((nint)demod + 20));
            switch (nDevice)
            {
                case 0:
                    result = alj(demod, (ushort)24576, data, 768);
                    break;
                case 1:
                    result = alj(demod, (ushort)26624, data, 1056);
                    break;
                case 2:
                    result = alj(demod, (ushort)29696, data, 1056);
                    break;
            }
            I2cLeave((CI2cCommGarleRio*)*(int*)((nint)demod + 20));
            return result;
        }

        /// <summary>
        /// Writes three banks from the demod's own buffers, which lie back to back: 1056 bytes from
        /// offset 32 end at 1088, 1056 from 1088 end at 2144, and 768 from 2144 end at 2912. Device
        /// 0's bank is written first and device 2's last.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool DemodWriteMemoryBanks(CDemod* demod)
        {
            I2cEnter((CI2cCommGarleRio*)*(int*)((nint)demod + 20));

            alk(demod, (ushort)24576, (byte*)((nint)demod + 2144), 768);
            alk(demod, (ushort)26624, (byte*)((nint)demod + 1088), 1056);
            // Only this last write's result is returned; the results of the first two are not
            // checked.
            bool result = alk(demod, (ushort)29696, (byte*)((nint)demod + 32), 1056);
            I2cLeave((CI2cCommGarleRio*)*(int*)((nint)demod + 20));
            return result;
        }

        /// <summary>
        /// Drops the low bit, reads the remaining 15 bits as two's complement with sign bit 14 and
        /// divides by dblScale, so results run from -16384 / dblScale to 16383 / dblScale. An input
        /// of 4 becomes 2 and gives 2 / dblScale.
        /// </summary>
        internal static unsafe double DemodConvertSample(CDemod* demod, ushort shortValue, double dblScale)
        {
            shortValue = (ushort)((uint)shortValue >> 1);
            double result;

            if ((ushort)(shortValue & 16384) != 0)
            {
                // For 65534: after the shift 32767, OR with 32768 gives 65535, and the complement
                // plus one cut to 16 bits is 1, so the result is -1 / dblScale.
                result = 0d - (ushort)(~(shortValue | 32768) + 1) / dblScale;
            }
            else
            {
                result = (uint)shortValue / dblScale;
            }
            return result;
        }

        internal static unsafe void GarleRioDemodDestruct(CDemodGarleRio* demod)
        {
            ajw((CDemod*)demod);
        }

        /// <summary>
        /// The mode is stored at offset 4 before alp runs, so it changes even when alp returns
        /// false; alp also gets the mode narrowed to short and the value at offset 16.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool GarleRioDemodSetAcquireMode(CDemodGarleRio* demod, AcquireMode_e mode)
        {
            *(int*)((nint)demod + 4) = (int)mode;
            return alp(demod, (short)mode, *(int*)((nint)demod + 16));
        }

        /// <summary>
        /// Returns false whatever the demod's state.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool GarleRioDemodIsLocked(CDemodGarleRio* demod)
        {
            return false;
        }

        /// <summary>
        /// Layout: device at offset 0, input channel at 4, communicator at 8; the modulation at 12
        /// and the rate at 20 that ChannelStart sends are not set here.
        /// </summary>
        internal static unsafe CDtuChannel* ChannelConstruct(CDtuChannel* channel, DtDevice* pDtDevice, DtInpChannel* pTsIn, CI2cCommGarleRio* pI2c)
        {
            *(int*)((nint)channel + 8) = (int)pI2c;
            *(int*)((nint)channel + 4) = (int)pTsIn;
            *(int*)channel = (int)pDtDevice;
            return channel;
        }

        internal static unsafe void ChannelDestruct(CDtuChannel* channel)
        {
        }

        /// <summary>
        /// Runs aly under the critical section, programs demodulation outside it, then clears the
        /// FIFO and enables reception under it again, and finally sleeps 2000 ms on the calling
        /// thread. Only the DtSetRxControl status decides the result; the aly, DtSetDemodControl
        /// and DtClearFifo results are ignored.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ChannelStart(CDtuChannel* channel)
        {
            I2cEnter((CI2cCommGarleRio*)*(int*)((nint)channel + 8));
            aly(channel, true);
            I2cLeave((CI2cCommGarleRio*)*(int*)((nint)channel + 8));

            int modulation = *(int*)((nint)channel + 12);
            // Modulation 10 sends -1 in place of the stored rate at offset 20; every other
            // modulation sends the rate written by ChannelSetSymbolRate. The value at offset 16 is
            // sent in both cases.
            if (modulation != 10)
            {
                DtSetDemodControl((DtInpChannel*)*(int*)((nint)channel + 4), modulation, *(int*)((nint)channel + 16), -1, *(int*)((nint)channel + 20));
            }
            else
            {
                DtSetDemodControl((DtInpChannel*)*(int*)((nint)channel + 4), 10, *(int*)((nint)channel + 16), -1, -1);
            }

            I2cEnter((CI2cCommGarleRio*)*(int*)((nint)channel + 8));
            DtClearFifo((DtInpChannel*)*(int*)((nint)channel + 4));
            uint result = DtSetRxControl((DtInpChannel*)*(int*)((nint)channel + 4), 1);

            I2cLeave((CI2cCommGarleRio*)*(int*)((nint)channel + 8));
            // The sleep comes after I2cLeave, so other threads can use the communicator during the
            // wait.
            Sleep(2000u);
            return result == 0u;
        }

        /// <summary>
        /// Turns reception off before alz runs, both inside the critical section; the result is
        /// alz's status, with 0 as success.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool ChannelStop(CDtuChannel* channel)
        {
            I2cEnter((CI2cCommGarleRio*)*(int*)((nint)channel + 8));
            DtSetRxControl((DtInpChannel*)*(int*)((nint)channel + 4), 0);
            uint result = alz(channel);
            I2cLeave((CI2cCommGarleRio*)*(int*)((nint)channel + 8));
            return result == 0u;
        }

        /// <summary>
        /// Only records the rate at offset 20 for the next ChannelStart; nothing goes to the device
        /// here.
        /// </summary>
        internal static unsafe void ChannelSetSymbolRate(CDtuChannel* channel, int rate)
        {
            *(int*)((nint)channel + 20) = rate;
        }

        /// <summary>
        /// The base output device reports not ready.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool OutputDeviceIsReady(COutputDevice* device)
        {
            return false;
        }

        /// <summary>
        /// Creates the file device, 32 bytes, at offset 0 and the socket device, 276 bytes, at
        /// offset 4 with the same allocate, construct and free-on-throw steps as CreateTuner. A
        /// null allocation stores a null slot, and if the socket constructor throws, the file
        /// device already stored stays in its slot.
        /// </summary>
        internal static unsafe COutputDeviceFactory* OutputFactoryConstruct(COutputDeviceFactory* factory)
        {
            COutputDeviceFile* fileMemory = (COutputDeviceFile*)@new(32u);
            bool fileConstructed = false;
            COutputDeviceFile* fileDevice;
            try
            {
                fileDevice = fileMemory != null ? ami(fileMemory) : null;
                fileConstructed = true;
            }
            finally
            {
                if (!fileConstructed)
                {
                    delete((void*)fileMemory);
                }
            }
            *(int*)factory = (int)fileDevice;

            COutputDeviceSocket* socketMemory = (COutputDeviceSocket*)@new(276u);
            bool socketConstructed = false;
            COutputDeviceSocket* socketDevice;
            try
            {
                socketDevice = socketMemory != null ? amq(socketMemory) : null;
                socketConstructed = true;
            }
            finally
            {
                if (!socketConstructed)
                {
                    delete((void*)socketMemory);
                }
            }
            *(int*)((nint)factory + 4) = (int)socketDevice;
            return factory;
        }

        /// <summary>
        /// Compares the 64-bit values at offsets 16 and 24 as unsigned, so the file is full once
        /// the first reaches the second, and a limit of 0 is full from the start.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool OutputFileIsFull(COutputDeviceFile* device)
        {
            if ((ulong)(*(long*)((nint)device + 16)) >= (ulong)(*(long*)((nint)device + 24)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// uint.MaxValue, stored as -1, marks no open handle, the same bits as INVALID_HANDLE_VALUE
        /// in a 32-bit process. Resetting it after CloseHandle makes a second call do nothing; the
        /// result is true in every case.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool OutputFileClose(COutputDeviceFile* device)
        {
            uint handle = (uint)(*(int*)((nint)device + 12));
            if (handle != uint.MaxValue)
            {
                CloseHandle((void*)handle);
                *(int*)((nint)device + 12) = -1;
            }
            return true;
        }


        /// <summary>
        /// Passes the fixed event mask 63 to AsyncSocketCreate along with the port, type and
        /// address.
        /// </summary>
        internal static unsafe int CSocketCreate(CSocket* socket, uint nSocketPort, int nSocketType, sbyte* lpszSocketAddress)
        {
            return AsyncSocketCreate((CAsyncSocket*)socket, nSocketPort, nSocketType, 63, lpszSocketAddress);
        }

        /// <summary>
        /// Does nothing when the socket pointer at offset 12 is zero. Otherwise sends the buffer to
        /// the address text at offset 16 and the port at 272, then steps the counter at offset 8,
        /// which wraps from 100 to 0: 99 becomes 100 and 100 becomes 0.
        /// </summary>
        internal static unsafe void OutputSocketWrite(COutputDeviceSocket* device, sbyte* recBuff, int length)
        {
            uint socket = (uint)(*(int*)((nint)device + 12));
            if (socket != 0u)
            {
                AsyncSocketSendTo((CAsyncSocket*)socket, (void*)recBuff, length, (uint)(*(int*)((nint)device + 272)), (sbyte*)((nint)device + 16), 0);
                *(int*)((nint)device + 8) = *(int*)((nint)device + 8) + 1;
                if (*(int*)((nint)device + 8) == 101)
                {
                    *(int*)((nint)device + 8) = 0;
                }
            }
        }

        internal static unsafe void OperatorDelete(void* memory)
        {
            delete(memory);
        }

        internal static unsafe void* OperatorNew(uint nSize)
        {
            return @new(nSize);
        }

        /// <summary>
        /// The record object's channel pointer is at offset 24; state and mode go through alu and
        /// alv on that channel.
        /// </summary>
        internal static unsafe int RecordGetState(CRecordProcess* record)
        {
            return alu((CDtuChannel*)*(int*)((nint)record + 24));
        }

        internal static unsafe void RecordSetMode(CRecordProcess* record, short mode)
        {
            alv((CDtuChannel*)*(int*)((nint)record + 24), mode);
        }

        /// <summary>
        /// Clears the byte at offset 44 and returns at once.
        /// </summary>
        internal static unsafe void RecordStop(CRecordProcess* record)
        {
            *(sbyte*)((nint)record + 44) = 0;
        }

        /// <summary>
        /// Thread entry that runs ank on the record object passed as pParam and exits with 0.
        /// </summary>
        internal static unsafe uint RecordThreadProc(void* pParam)
        {
            ank((CRecordProcess*)pParam);
            return 0u;
        }

        /// <summary>
        /// Saves the AfxIsModuleDll result at offset 0 and the instance handle at 4, and sends
        /// process attach, reason 1, to InternalDllMain only when that result is nonzero; the
        /// destructor uses the same saved flag and handle to send detach, reason 0.
        /// </summary>
        internal static unsafe PostDllMain* PostDllMainConstruct(PostDllMain* self)
        {
            *(int*)self = 0;
            *(int*)self = AfxIsModuleDll();
            HINSTANCE__* instance = AfxGetInstanceHandleHelper();
            *(int*)((nint)self + 4) = (int)instance;
            if (*(int*)self != 0)
            {
                InternalDllMain(instance, 1u, null);
            }
            return self;
        }

        internal static unsafe void PostDllMainDestruct(PostDllMain* self)
        {
            if (*(int*)self != 0)
            {
                InternalDllMain((HINSTANCE__*)*(int*)((nint)self + 4), 0u, null);
            }
        }

        /// <summary>
        /// Sends reason 1 to RawDllMain with a null instance; self is returned untouched.
        /// </summary>
        internal static unsafe PostRawDllMain* PostRawDllMainConstruct(PostRawDllMain* self)
        {
            RawDllMain(null, 1u, null);
            return self;
        }

        /// <summary>
        /// Sends attach and registers PostRawDllMainTerminate with _atexit_m, so the matching
        /// detach runs at exit.
        /// </summary>
        internal static unsafe void PostRawDllMainInitialize()
        {
            RawDllMain(null, 1u, null);
            _atexit_m((delegate*<void>)(&PostRawDllMainTerminate));
        }

        internal static unsafe void PostRawDllMainTerminate()
        {
            RawDllMain(null, 0u, null);
        }

        /// <summary>
        /// True when __native_dllmain_reason is uint.MaxValue or __native_vcclrit_reason is not;
        /// otherwise false while the dllmain reason is 1 or 0 and true for any other reason, such
        /// as 2.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool NativeStartupAllowed()
        {
            if (__native_dllmain_reason == uint.MaxValue)
            {
                return true;
            }
            if (__native_vcclrit_reason != uint.MaxValue)
            {
                return true;
            }
            return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
        }

        /// <summary>
        /// Wraps both exceptions in one ModuleLoadExceptionHandlerException; Cleanup uses it when
        /// undoing a failed load throws again.
        /// </summary>
        internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
        {
            throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
        }

        internal static void ThrowModuleLoadException(string errorMessage)
        {
            throw new ModuleLoadException(errorMessage);
        }

        internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
        {
            throw new ModuleLoadException(errorMessage, innerException);
        }

        /// <summary>
        /// Hands the handler to ModuleUninitializer; InitializeUninitializer uses it to attach
        /// DomainUnload.
        /// </summary>
        internal static void RegisterModuleUninitializer(EventHandler handler)
        {
            ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
        }

        /// <summary>
        /// Reads the native GUID layout field by field: a 32-bit value at offset 0, 16-bit values
        /// at 4 and 6 and single bytes at 8 to 15.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe Guid ToGuid(_GUID* guid)
        {
            Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
            return result;
        }

        /// <summary>
        /// Ignores cookie and returns 0.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe int KeepAliveCallback(void* cookie)
        {
            GC.KeepAlive(int.MaxValue);
            return 0;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true when aod() holds and wg is false, or
        /// when aoe() holds, wi is false and the native startup state is still uninitialized.
        /// </summary>
        [SecuritySafeCritical]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsNativeInitializationPending()
        {
            return aod() && !wg || aoe() && !wi && __native_startup_state == __enative_startup_state.__uninitialized;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool GetNativeInitialized()
        {
            return wh;
        }

        /// <summary>
        /// The Reset methods put each flag back to 0, false or IDLE; after ResetInitialized,
        /// DomainUnload does nothing until initialized is set again.
        /// </summary>
        internal static void ResetInitialized()
        {
            initialized = 0;
        }

        internal static void ResetUninitialized()
        {
            uninitialized = 0;
        }

        internal static void ResetIsDefaultDomain()
        {
            isDefaultDomain = false;
        }

        internal static void ResetInitializedPerProcess()
        {
            initializedPerProcess = Progress.State.IDLE;
        }

        internal static void ResetInitializedNative()
        {
            initializedNative = Progress.State.IDLE;
        }

        internal static void ResetInitializedPerAppDomain()
        {
            initializedPerAppDomain = Progress.State.IDLE;
        }

        internal static void ResetInitializedVtables()
        {
            initializedVtables = Progress.State.IDLE;
        }

        /// <summary>
        /// Sets the failure message before calling aoh, so if aoh throws, a GcRootGet on the same
        /// root returns the message naming this step.
        /// </summary>
        [SecurityCritical]
        internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* support)
        {
            GcRootSet((fp*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
            aoh();
        }

        /// <summary>
        /// Records its own failure message before registering DomainUnload for module unload, so a
        /// failure here is reported with that message.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void InitializeUninitializer(LanguageSupport* support)
        {
            GcRootSet((fp*)support, "The C++ module failed to load during registration for the unload events.\n");
            RegisterModuleUninitializer(new EventHandler(DomainUnload));
        }

        /// <summary>
        /// Runs _app_exit_callback; DomainUnload and Cleanup call it once on their path before
        /// checking for the last domain.
        /// </summary>
        [SecurityCritical]
        internal static void UninitializeAppDomain()
        {
            _app_exit_callback();
        }

        /// <summary>
        /// Runs _exit_callback and clears wg and wi; only when wm is set does it also run _cexit,
        /// put native startup back to uninitialized and clear wm. It returns 0 in all cases.
        /// </summary>
        [SecurityCritical]
        internal static unsafe int UninitializeDefaultDomain(void* cookie)
        {
            _exit_callback();
            wg = false;
            if (wm)
            {
                _cexit();
                __native_startup_state = __enative_startup_state.__uninitialized;
                wm = false;
            }
            wi = false;
            return 0;
        }

        /// <summary>
        /// Does nothing while initialized is 0. The exchange sets uninitialized to 1 and lets
        /// through only the call that found 0, so repeated unload events tear down once. The call
        /// that passes runs UninitializeAppDomain, and aoy runs only when the decrement brings wj
        /// to 0.
        /// </summary>
        [SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod]
        internal static void DomainUnload(object source, EventArgs arguments)
        {
            if (initialized != 0)
            {
                if (Interlocked.Exchange(ref uninitialized, 1) == 0)
                {
                    // wj is decremented before UninitializeAppDomain and the comparison kept, so
                    // aoy still runs after the callback whatever the callback does to wj.
                    bool lastDomain = Interlocked.Decrement(ref wj) == 0;
                    UninitializeAppDomain();
                    if (lastDomain)
                    {
                        aoy();
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the increment made in LanguageSupportInitialize with the same decrement and
        /// callback steps as DomainUnload, without the uninitialized guard. Any exception here,
        /// managed or not, is rethrown as a nested load exception that also carries innerException,
        /// so the first failure is not lost.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static unsafe void Cleanup(LanguageSupport* support, Exception innerException)
        {
            try
            {
                bool lastDomain = Interlocked.Decrement(ref wj) == 0;
                UninitializeAppDomain();
                if (lastDomain)
                {
                    aoy();
                }
            }
            catch (Exception nestedException)
            {
                ThrowNestedModuleLoadException(innerException, nestedException);
            }
            catch
            {
                ThrowNestedModuleLoadException(innerException, null);
            }
        }

        /// <summary>
        /// Allocates the GC handle that GcRootSet and GcRootGet use on this support object;
        /// LanguageSupportDestruct frees it.
        /// </summary>
        [SecurityCritical]
        internal static unsafe LanguageSupport* LanguageSupportConstruct(LanguageSupport* support)
        {
            GcRootConstruct((fp*)support);
            return support;
        }

        [SecurityCritical]
        internal static unsafe void LanguageSupportDestruct(LanguageSupport* support)
        {
            GcRootDestruct((fp*)support);
        }

        /// <summary>
        /// The default message is set first, the counter is raised next, then aov runs. On failure
        /// Cleanup runs only if the increment happened, and the load exception uses whatever
        /// message the root holds at that moment, so a later GcRootSet replaces the default.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static unsafe void LanguageSupportInitialize(LanguageSupport* support)
        {
            bool counted = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                GcRootSet((fp*)support, "The C++ module failed to load.\n");
                RuntimeHelpers.PrepareConstrainedRegions();
                // The empty try with the increment in its finally, inside a constrained region,
                // keeps a thread abort from landing between the increment and setting counted.
                try
                {
                }
                finally
                {
                    Interlocked.Increment(ref wj);
                    counted = true;
                }
                aov(support);
            }
            catch (Exception exception)
            {
                if (counted) { Cleanup(support, exception); }
                // GcRootGet returns the latest message stored in the root, not necessarily the
                // default set above.
                ThrowModuleLoadException(GcRootGet((fp*)support), exception);
            }
            catch
            {
                if (counted) { Cleanup(support, null); }
                ThrowModuleLoadException(GcRootGet((fp*)support), (Exception)null);
            }
        }

        /// <summary>
        /// Allocates a normal GCHandle with no target and stores its IntPtr, cut to 32 bits, in the
        /// first word of root. GcRootDestruct frees it and writes 0, so a second destruct finds 0
        /// and GCHandle.FromIntPtr throws.
        /// </summary>
        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe fp* GcRootConstruct(fp* root)
        {
            IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
            *(int*)root = (int)handle.ToPointer();
            return root;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void GcRootDestruct(fp* root)
        {
            IntPtr pointer = new IntPtr(*(int*)root);
            GCHandle handle = GCHandle.FromIntPtr(pointer);
            handle.Free();
            *(int*)root = 0;
        }


        /// <summary>
        /// Replaces the handle's target; the previous string is no longer held by the handle.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe fp* GcRootSet(fp* root, string value)
        {
            IntPtr pointer = new IntPtr(*(int*)root);
            GCHandle handle = GCHandle.FromIntPtr(pointer);
            handle.Target = value;
            return root;
        }

        /// <summary>
        /// The target is cast to string, so a non-string target throws InvalidCastException and a
        /// null target returns null.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe string GcRootGet(fp* root)
        {
            IntPtr pointer = new IntPtr(*(int*)root);
            GCHandle handle = (GCHandle)pointer;
            return (string)handle.Target;
        }

        /// <summary>
        /// Returns null while lockHandle is null; otherwise the GCHandle rebuilt from the raw
        /// pointer, boxed.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe ValueType GetLockHandle()
        {
            if (lockHandle != null)
            {
                IntPtr pointer = new IntPtr(lockHandle);
                return (ValueType)GCHandle.FromIntPtr(pointer);
            }
            return null;
        }

        /// <summary>
        /// lockHandle is cleared before apl receives the new object.
        /// </summary>
        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void SetLockObject(object value)
        {
            lockHandle = null;
            apl(value);
        }

        /// <summary>
        /// apm() returning non-null is the only test the lock methods below use.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsLockInitialized()
        {
            return apm() != null;
        }

        /// <summary>
        /// When no lock exists, creates a fresh object and restarts the count at 0, then counts
        /// this reference, so the first call leaves the count at 1. The count is a plain field
        /// changed without Interlocked.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static void AddLockRef()
        {
            if (!IsLockInitialized())
            {
                SetLockObject(new object());
                lockRefCount = 0;
            }
            lockRefCount = lockRefCount + 1;
        }

        /// <summary>
        /// Each call lowers the count by one; apn runs when it reaches 0.
        /// </summary>
        [SecurityCritical, DebuggerStepThrough]
        internal static void RemoveLockRef()
        {
            lockRefCount = lockRefCount - 1;
            if (lockRefCount == 0)
            {
                apn();
            }
        }

        /// <summary>
        /// Monitor.Enter on the object from apm(); callers check IsLockInitialized first, as
        /// TryAcquireLock does, and release with ReleaseLock on the same thread, since Monitor.Exit
        /// from another thread throws.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static void AcquireLock()
        {
            Monitor.Enter(apm());
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static void ReleaseLock()
        {
            Monitor.Exit(apm());
        }

        /// <summary>
        /// Returns false without waiting when no lock exists; otherwise blocks until the monitor is
        /// held and returns true.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool TryAcquireLock()
        {
            bool acquired = false;
            if (IsLockInitialized())
            {
                AcquireLock();
                acquired = true;
            }
            return acquired;
        }

        /// <summary>
        /// Releases only while IsLockInitialized is true, mirroring TryAcquireLock.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool TryReleaseLock()
        {
            bool released = false;
            if (IsLockInitialized())
            {
                ReleaseLock();
                released = true;
            }
            return released;
        }

        /// <summary>
        /// Each call adds one reference, which FinalizeLock removes again.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool InitializeLock()
        {
            AddLockRef();
            return IsLockInitialized();
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static void FinalizeLock()
        {
            RemoveLockRef();
        }

        /// <summary>
        /// Appends func to an exit list kept as encoded begin and end pointers plus a capacity in
        /// entries, all passed by address. Returns 0 when func was stored and -1 when func is null,
        /// no lock exists or memory could not be had; the lock is released in finally either way.
        /// </summary>
        [SecurityCritical]
        internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
        {
            if (func == null)
            {
                return -1;
            }

            delegate*<void> registered = null;
            if (TryAcquireLock())
            {
                try
                {
                    try
                    {
                        // Pointers are decoded here and encoded again before being written back,
                        // so the stored fields stay in encoded form.
                        delegate*<void>* begin = (delegate*<void>*)DecodePointer((void*)*(int*)__ponexitbegin_e);
                        delegate*<void>* end = (delegate*<void>*)DecodePointer((void*)*(int*)__ponexitend_e);
                        // usedBytes divided by 4 is the number of stored entries.
                        int usedBytes = (int)((nint)end - (nint)begin);
                        // Grows when the list is full: with capacity 32 and 32 entries, 31 < 32
                        // holds; with 31 entries, 31 < 31 does not.
                        if ((uint)(*(int*)__pexit_list_size - 1) < ((uint)usedBytes >> 2))
                        {
                            try
                            {
                                // The block grows by its current size up to 2048 bytes: 32
                                // entries, 128 bytes, become 256 bytes and capacity 64. From 512
                                // entries on, each growth adds 512 entries, 2048 bytes.
                                uint currentBytes = (uint)(*(int*)__pexit_list_size * 4);
                                uint growBytes = currentBytes < 2048u ? currentBytes : 2048u;
                                IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr((void*)begin), new IntPtr((int)(currentBytes + growBytes)));
                                // end is rebuilt from the new block plus usedBytes, because
                                // ReAllocHGlobal may move the block.
                                end = (delegate*<void>*)((nint)grown.ToPointer() + usedBytes);
                                begin = (delegate*<void>*)grown.ToPointer();
                                uint currentSize = (uint)(*(int*)__pexit_list_size);
                                uint growSize = 512u < currentSize ? 512u : currentSize;
                                *(int*)__pexit_list_size = (int)(currentSize + growSize);
                            }
                            catch (OutOfMemoryException)
                            {
                                // If the larger block cannot be had, a second attempt asks for
                                // only four more entries, 16 bytes; if that also throws, the outer
                                // catch leaves registered null and the method returns -1.
                                IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr((void*)begin), new IntPtr(*(int*)__pexit_list_size * 4 + 16));
                                // end is moved by the distance the block moved, which keeps the
                                // same offset as before.
                                end = (delegate*<void>*)((nint)grown.ToPointer() - (nint)begin + (nint)end);
                                begin = (delegate*<void>*)grown.ToPointer();
                                *(int*)__pexit_list_size = *(int*)__pexit_list_size + 4;
                            }
                        }
                        *(int*)end = (int)(void*)func;
                        end = (delegate*<void>*)((nint)end + 4);
                        // registered is set only after func is stored, so the check below sees
                        // success only for a completed append.
                        registered = func;
                        *(int*)__ponexitbegin_e = (int)EncodePointer((void*)begin);
                        *(int*)__ponexitend_e = (int)EncodePointer((void*)end);
                    }
                    catch (OutOfMemoryException)
                    {
                    }
                }
                finally
                {
                    TryReleaseLock();
                }
                if (registered != null)
                {
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// When InitializeLock succeeds, allocates 128 bytes, room for 32 four-byte entries, stores
        /// the encoded pointer in both wr and ws and puts 32 in wq, then returns 1; otherwise
        /// returns 0.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe int _initatexit_m()
        {
            int result = 0;

            if (InitializeLock())
            {
                IntPtr memory = Marshal.AllocHGlobal((int)((uint)(4 * 32)));
                wr = (delegate*<void>*)EncodePointer(memory.ToPointer());
                ws = wr;
                wq = 32u;
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// The same setup for the app-domain fields: begin and end both hold the encoded 128-byte
        /// block and the capacity is 32. It returns 1 even when InitializeLock fails, unlike
        /// _initatexit_m.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe int _initatexit_app_domain()
        {
            if (InitializeLock())
            {
                IntPtr memory = Marshal.AllocHGlobal((int)((uint)(4 * 32)));
                __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(memory.ToPointer());
                __onexitend_app_domain = __onexitbegin_app_domain;
                __exit_list_size_app_domain = 32u;
            }
            return 1;
        }

        /// <summary>
        /// Uses the type ThisModule to find the module that holds this code.
        /// </summary>
        [DebuggerStepThrough]
        internal static ModuleHandle GetThisModuleHandle()
        {
            return typeof(ThisModule).Module.ModuleHandle;
        }

        /// <summary>
        /// Treats the pointer value as a 32-bit metadata token, resolves it in this module only and
        /// returns the method's native entry point.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
        {
            ModuleHandle module = GetThisModuleHandle();
            RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
            IntPtr pointer = method.GetFunctionPointer();
            return (delegate*<void*>)pointer.ToPointer();
        }
        #endregion
    }
