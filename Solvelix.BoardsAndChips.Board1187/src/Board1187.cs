/*
 * Drives one native board chosen by card index, exposing tuning, demodulator status, levels,
 * equalizer data, recording and licensing through IVelnoTraDevice. Apart from the card lookup in
 * InitializeSerial, each native call is made while holding one Mutex. A Mutex can be re-entered by
 * its owning thread, so composite members such as TuneChannel, IsLocked and RfChannelLevel hold it
 * while calling other locked members. Initialize must come first: it starts the board, registers
 * the native callbacks that the private handlers turn into events, and reads the EEPROM
 * calibration into frequency sets, which RfChannelLevel later picks by nearest frequency.
 * Status-based readings go through RefreshStatus, which re-reads the demodulator at most once per
 * 250 ms.
 */
namespace Solvelix.BoardsAndChips
{
    using Solvelix.BoardsAndChips.Dtu236A;
    using Solvelix.BoardsAndChips.RFXDevice;
    using static Solvelix.BoardsAndChips.RFXDevice.Common;
    using Solvelix.Products.VelnoTra.Settings;
    using static Solvelix.Products.VelnoTra.Settings.Types;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;

    /// <summary>
    /// The DTU-236A (ATSC/QAM-B) board over Board1187.dll. The channel level comes from the
    /// calibration the board keeps in its EEPROMs: one FrequencySet per calibration frequency
    /// turns the demodulator's AGC readings into dBmV.
    /// </summary>
    public class Board1187 : MarshalByRefObject, IVelnoTraDevice
    {
        /// <summary>
        /// The calibration sits in three EEPROMs on the board's I2C bus, 256 bytes each, read as
        /// one stream from offset 0x80: three version bytes, the calibration time as Int64
        /// seconds since 1970, the number of frequency sets as Int32, then the sets.
        /// </summary>
        private static readonly byte[] CalibrationEeproms = { 0xA8, 0xAA, 0xAE };
        /// <summary>
        /// Each EEPROM is read whole into its own 256-byte slice, so EEPROM i starts at i × 256 in
        /// the combined 768-byte buffer.
        /// </summary>
        private const int EepromSize = 256;
        /// <summary>
        /// Offset into the combined buffer: the calibration stream starts 128 bytes into the first
        /// EEPROM and can run on into the other two, 640 bytes in all.
        /// </summary>
        private const int CalibrationOffset = 0x80;
        /// <summary>
        /// The native equalizer calls give taps as doubles; they travel as 16-bit values, 1.0
        /// becoming 8192.
        /// </summary>
        private const double TapScale = 8192.0;

        /// <summary>
        /// Time of the last successful status read, shared by every status member through
        /// RefreshStatus; tick 0 makes the first status query always read the board.
        /// </summary>
        private DateTime lastChannelUpdate;
        /// <summary>
        /// Single lock for all native calls on this card. Its owning thread may take it again, but
        /// each WaitOne needs a matching ReleaseMutex on that same thread before another thread can
        /// enter.
        /// </summary>
        protected Mutex mutex;
        private CDtuNew m_DtuFunct = new CDtuNew();
        /// <summary>
        /// Holds -1 from the constructor until Initialize stores the caller's index.
        /// </summary>
        private int m_CardIndex;
        /// <summary>
        /// Maximum age, in milliseconds, of a status read before RefreshStatus reads the board
        /// again.
        /// </summary>
        private int channelUpdateInterval = 250;
        private DateTime lastConnectedTime = new DateTime(1L);
        /// <summary>
        /// The modulation last set by TuneChannel or accepted by SetModulationType; Margin picks
        /// its threshold from it.
        /// </summary>
        private ModulationType modType;
        private CalibrationVersionInfo calibrationVersion;
        private DateTime calibrationDate = new DateTime(0L);
        /// <summary>
        /// Stays empty until LoadCalibration succeeds, so GetFrequencySet returns null before then.
        /// </summary>
        private FrequencySet[] frequencySets = new FrequencySet[0];
        private ChannelPlan m_RemoteChannelPlan = new ChannelPlan();
        private ChannelPlan m_RemoteSettingsChannelPlan = new ChannelPlan();
        private Profiles m_RemoteProfile = new Profiles();
        /// <summary>
        /// The delegates given to the native library live in fields, so they stay reachable as long
        /// as this object does. Each one wraps a handler that raises the matching public event.
        /// </summary>
        private CommunicationErrorDelegate communicationErrorCallback;
        private RecordProgressDelegate recordProgressCallback;
        private RecordStatusDelegate recordStatusCallback;
        private FrequencyDelegate FrequencyCallback;
        /// <summary>
        /// Public delegate called by DisconnectClient; unlike the other four it is never registered
        /// with the native library.
        /// </summary>
        public FrequencyDelegate DisconnectClientCallback;
        private bool m_IsConnected;
        public event ComErrorEventHandler ComErrorHandler;
        public event RecordProgressEventHandler RecProgHandler;
        public event RecordStatEventHandler RecStatHandler;
        public event FrequencyEventHandler FrequencyHandler;
        public event FrequencyEventHandler DisconnectClientHandler;

        /// <summary>
        /// Signatures the native library calls back with: an error text, a progress value and a
        /// status code.
        /// </summary>
        public delegate void CommunicationErrorDelegate(string ErrorMessage);
        public delegate void RecordProgressDelegate(int Percent);
        public delegate void RecordStatusDelegate(int Message);

        public Board1187()
        {
            // Only builds the delegates and the lock; no native call happens until Initialize or
            // InitializeSerial.
            this.communicationErrorCallback = new CommunicationErrorDelegate(this.CommunicationErrorCallbackHandler);
            this.recordProgressCallback = new RecordProgressDelegate(this.RecordProgressCallbackHandler);
            this.recordStatusCallback = new RecordStatusDelegate(this.RecordErrorCallbackHandler);
            this.FrequencyCallback = new FrequencyDelegate(this.FrequencyCallbackHandler);
            this.DisconnectClientCallback = new FrequencyDelegate(this.DisconnectClientCallbackHandler);
            this.m_CardIndex = -1;
            this.lastChannelUpdate = new DateTime(0L);
            this.mutex = new Mutex();
        }

        /// <summary>
        /// Runs on whatever thread the native library calls back on; with no subscriber the message
        /// is dropped.
        /// </summary>
        private void CommunicationErrorCallbackHandler(string ErrorMessage)
        {
            if (this.ComErrorHandler != null)
            {
                this.ComErrorHandler(this, new ComErrorEventArgs(ErrorMessage));
            }
        }

        private void RecordProgressCallbackHandler(int Percent)
        {
            if (this.RecProgHandler != null)
            {
                this.RecProgHandler(this, new RecordProgressEventArgs(Percent));
            }
        }

        private void RecordErrorCallbackHandler(int Message)
        {
            if (this.RecStatHandler != null)
            {
                this.RecStatHandler(this, new RecordStatEventArgs(Message));
            }
        }

        private void FrequencyCallbackHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (this.FrequencyHandler != null)
            {
                this.FrequencyHandler(this, new FrequencyEventArgs(frequency, modulationType, param0, param1, param2));
            }
        }

        /// <summary>
        /// The callback's arguments are ignored, so subscribers always receive a FrequencyEventArgs
        /// of all zeros.
        /// </summary>
        private void DisconnectClientCallbackHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (this.DisconnectClientHandler != null)
            {
                this.DisconnectClientHandler(this, new FrequencyEventArgs(0, 0, 0, 0, 0));
            }
        }

        public void DisconnectClient()
        {
            // Goes through the public field, so a caller that reassigns DisconnectClientCallback
            // changes what this does.
            this.DisconnectClientCallback(0, 0, 0, 0, 0);
        }

        public Type RemoteType()
        {
            return this.GetType();
        }

        /// <summary>
        /// Fixed range reported to callers; nothing in this class checks tuning requests against
        /// it.
        /// </summary>
        public double TunerMaximum
        {
            get
            {
                return 1002.0;
            }
        }

        public double TunerMinimum
        {
            get
            {
                return 44.0;
            }
        }

        /// <summary>
        /// Under .NET Remoting a null lease means the object never expires, so a remote proxy keeps
        /// working however long it sits idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public bool InitializeSerial(long serialNumber)
        {
            // The native library maps the serial number to a card index, and the result is
            // narrowed to short before Initialize runs.
            short cardIndex = (short) NativeMethods.B1187GetCardIndex(serialNumber);
            return this.Initialize(cardIndex);
        }

        /// <summary>
        /// The board is usable only with its calibration, so Initialize fails when the EEPROMs
        /// cannot be read.
        /// </summary>
        public bool Initialize(short cardIndex)
        {
            // The index is stored before the native call, so even after a failed Initialize later
            // calls still target this card.
            this.m_CardIndex = cardIndex;
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187Initialize(this.m_CardIndex);
            // Callbacks are registered only after the native initialize succeeds. A calibration
            // read failure then makes the result false even though the board itself is
            // initialized.
            if (flag)
            {
                NativeMethods.B1187RegisterRecordStatusHandle(this.m_CardIndex, this.recordStatusCallback);
                NativeMethods.B1187RegisterCommunicationErrorHandle(this.m_CardIndex, this.communicationErrorCallback);
                NativeMethods.B1187RegisterRecordProgressHandle(this.m_CardIndex, this.recordProgressCallback);
                NativeMethods.B1187RegisterFrequencyHandle(this.m_CardIndex, this.FrequencyCallback);
                flag = this.LoadCalibration();
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool Uninitialize()
        {
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187Uninitialize(this.m_CardIndex);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Reads the calibration from the EEPROMs: each one from word address 0, which is written
        /// before the read.
        /// </summary>
        private bool LoadCalibration()
        {
            // Three EEPROMs back to back: 3 × 256 = 768 bytes.
            byte[] eeproms = new byte[CalibrationEeproms.Length * EepromSize];
            // The bus lock is taken once for all three EEPROMs and released in the finally block.
            // If taking it fails, the method returns before the try, so no unlock is attempted.
            bool read = NativeMethods.B1187I2cLock(this.m_CardIndex);
            if (!read)
            {
                return false;
            }
            try
            {
                // The loop stops at the first failed transfer, which leaves read false and the
                // later slices zero.
                for (int i = 0; read && i < CalibrationEeproms.Length; i++)
                {
                    // Writing the single byte 0 sets the EEPROM's word address, so the read that
                    // follows starts at its first byte.
                    read = NativeMethods.B1187WriteIic(this.m_CardIndex, CalibrationEeproms[i], new byte[] { 0 }, 1);
                    unsafe
                    {
                        // Pinning hands the native read a pointer into slice i of the shared
                        // buffer. The read is skipped when the address write failed.
                        fixed (byte* data = &eeproms[i * EepromSize])
                        {
                            read = read && NativeMethods.B1187ReadIic(this.m_CardIndex, CalibrationEeproms[i], data, EepromSize);
                        }
                    }
                }
            }
            finally
            {
                NativeMethods.B1187I2cUnlock(this.m_CardIndex);
            }
            if (read)
            {
                // The stream covers bytes 128 to 767, so the header and the sets are parsed as one
                // sequence across EEPROM boundaries; BinaryReader reads integers little-endian.
                BinaryReader br = new BinaryReader(new MemoryStream(eeproms, CalibrationOffset, eeproms.Length - CalibrationOffset));
                this.calibrationVersion = new CalibrationVersionInfo(br.ReadBytes(3));
                // The Int64 is added to the 1970 epoch as seconds; a value that takes the DateTime
                // out of range makes AddSeconds throw ArgumentOutOfRangeException.
                this.calibrationDate = new DateTime(1970, 1, 1).AddSeconds(br.ReadInt64());
                // The header count sizes the array directly; a negative count throws when the
                // array is created.
                this.frequencySets = new FrequencySet[br.ReadInt32()];
                for (int i = 0; i < this.frequencySets.Length; i++)
                {
                    // Every set reads from the same reader in turn, so the sets must be parsed in
                    // stream order; each receives the header's version.
                    this.frequencySets[i] = new FrequencySet(br, this.calibrationVersion);
                }
            }
            return read;
        }

        /// <summary>
        /// The frequency set calibrated nearest to the frequency, or null without calibration.
        /// </summary>
        private FrequencySet GetFrequencySet(int frequency)
        {
            // Linear scan for the smallest absolute distance. An empty calibration gives null.
            FrequencySet nearest = null;
            foreach (FrequencySet set in this.frequencySets)
            {
                // The differences are taken as long so values near the int limits cannot overflow.
                // Because the comparison is strict, ties keep the earlier set: with sets at 100
                // and 200 and a frequency of 150, the 100 set is returned.
                if (nearest == null || Math.Abs((long)set.Frequency - frequency) < Math.Abs((long)nearest.Frequency - frequency))
                {
                    nearest = set;
                }
            }
            return nearest;
        }

        public int TunerFrequencyHz
        {
            get
            {
                this.mutex.WaitOne();
                int num = NativeMethods.B1187GetTunerFrequencyHz(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
            set
            {
                this.mutex.WaitOne();
                NativeMethods.B1187SetTunerFrequencyHz(this.m_CardIndex, value);
                this.mutex.ReleaseMutex();
            }
        }

        public bool GetErrors(out double param1, out double param2, out long param3)
        {
            this.mutex.WaitOne();
            try
            {
                // A single refresh serves all three counters. The finally block releases the lock
                // even if a native call throws.
                this.RefreshStatus();
                param1 = NativeMethods.B1187GetDemodStatusCErrors(this.m_CardIndex);
                param2 = NativeMethods.B1187GetDemodStatusUErrors(this.m_CardIndex);
                param3 = NativeMethods.B1187GetDemodStatusBErrors(this.m_CardIndex);
            }
            finally
            {
                this.mutex.ReleaseMutex();
            }
            return false;
        }

        /// <summary>
        /// Read directly from the native library, without the status refresh the AGC properties
        /// use.
        /// </summary>
        public short AdcNbRssi
        {
            get
            {
                this.mutex.WaitOne();
                short num = NativeMethods.B1187GetAdcNbRssi(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcWbRssi
        {
            get
            {
                this.mutex.WaitOne();
                short num = NativeMethods.B1187GetAdcWbRssi(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// The tuner's AGC is the demodulator's RF AGC, the fine AGC its IF AGC.
        /// </summary>
        public short AdcTunerAGC
        {
            get
            {
                this.mutex.WaitOne();
                this.RefreshStatus();
                short num = NativeMethods.B1187GetDemodStatusRfAgc(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcFineAGC
        {
            get
            {
                this.mutex.WaitOne();
                this.RefreshStatus();
                short num = NativeMethods.B1187GetDemodStatusIfAgc(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcTemperature
        {
            get
            {
                this.mutex.WaitOne();
                short num = NativeMethods.B1187GetAdcTemperature(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public bool IoRfAttenuation
        {
            get
            {
                // Any nonzero native value reads as true; setting true writes 1 and setting false
                // writes 0.
                return this.IoRfAttenuationEx != 0;
            }
            set
            {
                this.IoRfAttenuationEx = value ? 1 : 0;
            }
        }

        public int IoRfAttenuationEx
        {
            get
            {
                this.mutex.WaitOne();
                int num = NativeMethods.B1187GetIoRfAttenuation(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
            set
            {
                this.mutex.WaitOne();
                NativeMethods.B1187SetIoRfAttenuation(this.m_CardIndex, value);
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Always reads false, and setting it has no effect.
        /// </summary>
        public bool Io50Ohm
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Public, so a caller can force a status read, which restarts the 250 ms window
        /// RefreshStatus measures.
        /// </summary>
        public bool GetDemodStatus()
        {
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187DemodGetStatus(this.m_CardIndex);
            // The timestamp advances only on a successful read, so a failed read is tried again
            // at the next query.
            if (flag)
            {
                this.lastChannelUpdate = DateTime.Now;
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Reads the status again when the last read is older than channelUpdateInterval. The
        /// caller holds the mutex.
        /// </summary>
        private void RefreshStatus()
        {
            // For example, after a read at 0 ms, queries at 100 and 200 ms use the cached status
            // and a query at 300 ms reads again. The nested GetDemodStatus takes the Mutex a
            // second time, which is allowed because this thread already owns it.
            if (DateTime.Now.Subtract(this.lastChannelUpdate).TotalMilliseconds > this.channelUpdateInterval)
            {
                this.GetDemodStatus();
            }
        }

        public bool GetTapRegisters(int tapType, ref byte[] TapsArray)
        {
            this.mutex.WaitOne();
            // The native byte count sizes the buffer. A count of 0 leaves an empty array and
            // returns false without calling GetTapRegisters.
            TapsArray = new byte[NativeMethods.B1187GetTapByteCount(this.m_CardIndex, tapType)];
            bool flag = false;
            if (TapsArray.Length > 0)
            {
                unsafe
                {
                    // Pinning keeps the array in place while the native code writes through the
                    // pointer.
                    fixed (byte* numRef = TapsArray)
                    {
                        flag = NativeMethods.B1187GetTapRegisters(this.m_CardIndex, tapType, numRef);
                    }
                }
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        public uint GetTapByteCount(int tapType)
        {
            this.mutex.WaitOne();
            uint count = NativeMethods.B1187GetTapByteCount(this.m_CardIndex, tapType);
            this.mutex.ReleaseMutex();
            return count;
        }

        public bool DemodGetFFE(out short[] FfeArray, short FfeArrayLength)
        {
            // The native call fills doubles. The buffer is allocated before the lock is taken, and
            // scaling to shorts happens after it is released.
            double[] taps = new double[FfeArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (double* numRef = taps)
                {
                    flag = NativeMethods.B1187DemodGetFFE(this.m_CardIndex, numRef, FfeArrayLength);
                }
            }
            this.mutex.ReleaseMutex();
            // On failure the caller gets an empty array rather than scaled zeros.
            FfeArray = flag ? ScaleTaps(taps) : new short[0];
            return flag;
        }

        public bool DemodGetDFE(out short[] DfeArray, short DfeArrayLength)
        {
            double[] taps = new double[DfeArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (double* numRef = taps)
                {
                    flag = NativeMethods.B1187DemodGetDFE(this.m_CardIndex, numRef, DfeArrayLength);
                }
            }
            this.mutex.ReleaseMutex();
            DfeArray = flag ? ScaleTaps(taps) : new short[0];
            return flag;
        }

        private static short[] ScaleTaps(double[] taps)
        {
            short[] values = new short[taps.Length];
            for (int i = 0; i < taps.Length; i++)
            {
                // Each tap is multiplied by 8192, rounded and clamped to the short range: 0.5
                // gives 4096, -1.0 gives -8192, and 5.0 (40960) becomes 32767. Math.Round sends
                // halves to the even neighbour, so a product of 2.5 becomes 2.
                values[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(taps[i] * TapScale)));
            }
            return values;
        }

        public bool DemodGetSymbols(out short[] SymbolsArray, short SymbolsArrayLength)
        {
            // The native call writes up to SymbolsArrayLength values into the pinned array. On
            // failure the array is replaced by an empty one before the lock is released.
            SymbolsArray = new short[SymbolsArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = SymbolsArray)
                {
                    flag = NativeMethods.B1187DemodGetSymbols(this.m_CardIndex, numRef, SymbolsArrayLength);
                }
            }
            if (!flag)
            {
                SymbolsArray = new short[0];
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// The acquire mode is the ModulationType value; the frequency goes with it.
        /// </summary>
        public bool DemodSetAcquire(short Mode, int frequency)
        {
            this.mutex.WaitOne();
            // Tunes and starts acquisition in one native call, unlike SetModulationType, which
            // changes only the mode.
            bool flag = NativeMethods.B1187DemodSetAcquire(this.m_CardIndex, Mode, frequency);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool DacSetAGC(short Level)
        {
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187DacSetAGC(this.m_CardIndex, Level);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public int TuneChannel(DemodChannel channel, AdditionalDeviceSettings settings)
        {
            if (channel == null)
            {
                // A null channel tunes nothing and just reports the current tuner frequency.
                return this.TunerFrequencyHz;
            }
            return this.TuneChannel(channel.Frequency, channel.ModulationType, channel.ChannelBandwidth);
        }

        public int TuneChannel(int frequency, ModulationType modType, int bandwidth)
        {
            // The lock is held across the bandwidth, frequency and acquire steps so no other
            // thread's call on this card lands between them. The nested property setters re-enter
            // the same Mutex.
            this.mutex.WaitOne();
            this.ChannelBandwidth = (byte)bandwidth;
            this.TunerFrequencyHz = frequency;
            this.DemodSetAcquire((short)modType, frequency);
            // Recorded after the acquire whatever its result, so Margin follows the requested
            // modulation.
            this.modType = modType;
            this.mutex.ReleaseMutex();
            // Read back from the tuner after the lock is released, so the value is what the tuner
            // reports rather than the requested frequency.
            return this.TunerFrequencyHz;
        }

        /// <summary>
        /// Sets the demodulator's mode and bandwidth without retuning. Invalid is returned when
        /// the demodulator refuses the mode.
        /// </summary>
        public ModulationType SetModulationType(ModulationType modType, int bandwidth)
        {
            this.mutex.WaitOne();
            // The bandwidth is written even when the demodulator refuses the mode; only modType is
            // left unchanged in that case.
            this.ChannelBandwidth = (byte)bandwidth;
            bool flag = NativeMethods.B1187DemodSetAcquireMode(this.m_CardIndex, (short)modType);
            if (flag)
            {
                this.modType = modType;
            }
            this.mutex.ReleaseMutex();
            return flag ? modType : ModulationType.Invalid;
        }

        public bool DemodStatusFLock
        {
            get
            {
                this.mutex.WaitOne();
                // The status properties share the cached status, so however many of them are
                // queried there is at most one native status read per 250 ms.
                this.RefreshStatus();
                bool flag = NativeMethods.B1187GetDemodStatusFLock(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusRLock
        {
            get
            {
                this.mutex.WaitOne();
                this.RefreshStatus();
                bool flag = NativeMethods.B1187GetDemodStatusRLock(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public short DemodStatusEstSNR
        {
            get
            {
                this.mutex.WaitOne();
                this.RefreshStatus();
                short num = NativeMethods.B1187GetDemodStatusEstSNR(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public long SymbolRate
        {
            get
            {
                this.mutex.WaitOne();
                this.RefreshStatus();
                long num = NativeMethods.B1187GetDemodStatusSymRate(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
            // Setting has no effect; the rate is only ever read from the demodulator status.
            set
            {
            }
        }

        public AdditionalDeviceSettings DeviceSettings
        {
            get
            {
                return null;
            }
        }

        public bool ExecuteRecord(string FileName, long lngPackets)
        {
            bool flag = false;
            this.mutex.WaitOne();
            try
            {
                // Names starting with UDP skip the directory step. For file names, the parent
                // directory is created when it is missing.
                if (!FileName.StartsWith("UDP"))
                {
                    FileInfo info = new FileInfo(FileName);
                    if (!info.Directory.Exists)
                    {
                        Directory.CreateDirectory(info.Directory.ToString());
                    }
                }
            }
            catch (Exception)
            {
                // A failure while creating the directory is swallowed. The native record still
                // starts from the finally block, and its result is what gets returned.
                flag = false;
            }
            finally
            {
                try
                {
                    flag = NativeMethods.B1187ExecuteRecord(this.m_CardIndex, FileName, lngPackets);
                }
                finally
                {
                    // Released even if the native record call throws.
                    this.mutex.ReleaseMutex();
                }
            }
            return flag;
        }

        public void ExecuteStop()
        {
            this.mutex.WaitOne();
            NativeMethods.B1187ExecuteStop(this.m_CardIndex);
            this.mutex.ReleaseMutex();
        }

        public void BoardVersions(out int DllVersion, out int DriverVersion, out int other)
        {
            this.mutex.WaitOne();
            NativeMethods.B1187Versions(this.m_CardIndex, out DllVersion, out DriverVersion, out other);
            this.mutex.ReleaseMutex();
        }

        public string DeviceName
        {
            get
            {
                return "DTU-236A";
            }
        }

        public long DeviceSerial
        {
            get
            {
                this.mutex.WaitOne();
                long num;
                NativeMethods.B1187GetSerialNumber(this.m_CardIndex, out num);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// The date in the calibration header; DateTime tick 0 before a calibration is read.
        /// </summary>
        public DateTime DeviceCalDate
        {
            get
            {
                return this.calibrationDate;
            }
        }

        public bool EqEnabled
        {
            get
            {
                this.mutex.WaitOne();
                // Enabling and disabling are separate native calls, chosen by the value.
                bool flag = NativeMethods.B1187DemodGetEqEnabled(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
            set
            {
                this.mutex.WaitOne();
                if (value)
                {
                    NativeMethods.B1187DemodEnableEq(this.m_CardIndex);
                }
                else
                {
                    NativeMethods.B1187DemodDisableEq(this.m_CardIndex);
                }
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// The level from the calibration of the frequency set nearest the tuner: the RF and IF
        /// AGC readings through its curves, plus the attenuator offset when the attenuator is in.
        /// </summary>
        public double RfChannelLevel
        {
            get
            {
                // One refresh covers both AGC readings. TunerFrequencyHz and IoRfAttenuation
                // re-enter the Mutex inside the held lock.
                double level = 0.0;
                this.mutex.WaitOne();
                try
                {
                    this.RefreshStatus();
                    short ifAgc = NativeMethods.B1187GetDemodStatusIfAgc(this.m_CardIndex);
                    short rfAgc = NativeMethods.B1187GetDemodStatusRfAgc(this.m_CardIndex);
                    // The set nearest the current tuner frequency converts the two AGC values; no
                    // blending between neighbouring sets happens here.
                    level = this.GetFrequencySet(this.TunerFrequencyHz).GetRfLevel(ifAgc, rfAgc, this.IoRfAttenuation);
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return level;
            }
        }

        public double RfPilotLevel
        {
            get
            {
                this.mutex.WaitOne();
                // A native reading; unlike RfChannelLevel, it does not use the EEPROM frequency
                // sets.
                double level = NativeMethods.B1187GetPilotLevel(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return level;
            }
        }

        public double RfNbLevel
        {
            get
            {
                this.mutex.WaitOne();
                double level = NativeMethods.B1187GetNbLevel(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return level;
            }
        }

        /// <summary>
        /// The levels the board calibrates itself at the measurement frequency.
        /// </summary>
        public bool GetLevels(ref double rfLevel, ref double nbLevel, ref double pilotLevel)
        {
            this.mutex.WaitOne();
            double rf, nb, pilot;
            // The ref arguments change only on success, so after a failure the caller keeps its
            // previous values.
            bool flag = NativeMethods.B1187GetCalibratedLevel(this.m_CardIndex, out rf, out nb, out pilot);
            if (flag)
            {
                rfLevel = rf;
                nbLevel = nb;
                pilotLevel = pilot;
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// The wideband and narrowband levels at the measurement frequency, one step of a sweep.
        /// </summary>
        public bool GetSweepLevels(ref double rfLevel, ref double nbLevel)
        {
            this.mutex.WaitOne();
            rfLevel = NativeMethods.B1187GetWbLevel(this.m_CardIndex);
            nbLevel = NativeMethods.B1187GetNbLevel(this.m_CardIndex);
            this.mutex.ReleaseMutex();
            // Returns true in every case; both readings are taken under one lock, so no other call
            // on this card runs between them.
            return true;
        }

        /// <summary>
        /// Example: a MER of 35 dB gives 65.47 × 10^-1.75 × 1.414 ≈ 1.65 %. When unlocked, Mer is 0
        /// and the result is 65.47 × 1.414 ≈ 92.6.
        /// </summary>
        public double Evm
        {
            get
            {
                // EVM in percent derived from Mer, as on the 1049: 65.47 * 10^(-MER/20) * sqrt(2).
                return 65.47 * Math.Pow(10.0, -this.Mer / 20.0) * Math.Sqrt(2.0);
            }
        }

        /// <summary>
        /// The demodulator's SNR estimate, in 1/256 dB; 0 unless fully locked.
        /// </summary>
        public double Mer
        {
            get
            {
                double mer = 0.0;
                this.mutex.WaitOne();
                try
                {
                    // Locked requires both frame lock and Reed-Solomon lock. Within 250 ms of the
                    // refresh IsLocked just made, the SNR read reuses that status. An estimate of
                    // 8960 gives 35.0 dB.
                    if (this.IsLocked == LockMode.Locked)
                    {
                        mer = this.DemodStatusEstSNR / 256.0;
                    }
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return mer;
            }
        }

        /// <summary>
        /// Example: QAM256 at a MER of 35 dB gives 16.5. The 15.2 default also applies before
        /// TuneChannel or SetModulationType has set modType. An unlocked board has a MER of 0, so
        /// its margin is always negative.
        /// </summary>
        public double Margin
        {
            get
            {
                double threshold;
                // Threshold in dB subtracted from MER per modulation, as on the 1049.
                switch (this.modType)
                {
                    case ModulationType.QAM256:
                    case ModulationType.QAM256B:
                        threshold = 18.5;
                        break;

                    case ModulationType.QAM1024:
                        threshold = 23.5;
                        break;

                    default:
                        threshold = 15.2;
                        break;
                }
                return this.Mer - threshold;
            }
        }

        public LockMode IsLocked
        {
            get
            {
                // FEC lock alone gives FrameLock; Locked also needs the Reed-Solomon lock.
                LockMode lockMode = LockMode.Unlocked;
                this.mutex.WaitOne();
                try
                {
                    // RLock is queried only once FLock is set; both reads share one refreshed
                    // status.
                    if (this.DemodStatusFLock)
                    {
                        lockMode = LockMode.FrameLock;
                        if (this.DemodStatusRLock)
                        {
                            lockMode = LockMode.Locked;
                        }
                    }
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return lockMode;
            }
        }

        public bool DoesExist()
        {
            bool deviceExists = false;
            // Waits at most 5000 ms for the lock. If another call holds it longer, the board is
            // reported absent without asking the native library.
            if (this.mutex.WaitOne(5000))
            {
                deviceExists = NativeMethods.B1187DoesExist(this.m_CardIndex);
                this.mutex.ReleaseMutex();
            }
            return deviceExists;
        }

        public bool CanRecord
        {
            get
            {
                return true;
            }
        }

        public string Version
        {
            get
            {
                // The version of the assembly that contains this class, not of the native DLL or
                // driver, which BoardVersions reports.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public bool IsDongled
        {
            get
            {
                this.mutex.WaitOne();
                bool isDongled = NativeMethods.B1187IsDongled(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return isDongled;
            }
        }

        public bool DongleBoard(string dongleXml)
        {
            this.mutex.WaitOne();
            bool dongleSuccess = NativeMethods.B1187DongleBoard(this.m_CardIndex, dongleXml);
            this.mutex.ReleaseMutex();
            return dongleSuccess;
        }

        public bool Unlicense()
        {
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187Unlicense(this.m_CardIndex);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool GetRawTaps(out short[] tapsArray, short tapsArrayLength)
        {
            // Unlike DemodGetFFE, these taps come from the native call as shorts with no scaling;
            // an empty array signals failure.
            tapsArray = new short[tapsArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = tapsArray)
                {
                    flag = NativeMethods.B1187GetRawTaps(this.m_CardIndex, numRef, tapsArrayLength);
                }
            }
            this.mutex.ReleaseMutex();
            if (!flag)
            {
                tapsArray = new short[0];
            }
            return flag;
        }

        public bool GetCorrectedTaps(out short[] tapsArray, short tapsArrayLength)
        {
            // Same handling as GetRawTaps: native shorts passed through unchanged, or an empty
            // array when the call fails.
            tapsArray = new short[tapsArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = tapsArray)
                {
                    flag = NativeMethods.B1187GetCorrectedTaps(this.m_CardIndex, numRef, tapsArrayLength);
                }
            }
            this.mutex.ReleaseMutex();
            if (!flag)
            {
                tapsArray = new short[0];
            }
            return flag;
        }

        public void InformOfConnection()
        {
            // Only updates the local flag and timestamp; nothing is sent to the board.
            this.lastConnectedTime = DateTime.Now;
            this.IsConnected = true;
        }

        public void Disconnect()
        {
            // Resets the timestamp to tick 1, the value the field starts with.
            this.lastConnectedTime = new DateTime(1L);
            this.IsConnected = false;
        }

        public bool IsConnected
        {
            get
            {
                return this.m_IsConnected;
            }
            set
            {
                this.m_IsConnected = value;
            }
        }

        public DemodType DeviceModel
        {
            get
            {
                return DemodType.DTU236A;
            }
        }

        /// <summary>
        /// The demodulator's SNR estimate, in the same 1/256 dB units Mer reads. The board has one
        /// carrier, so carrier stays 0.
        /// </summary>
        public SnrMeasurement GetSnr()
        {
            SnrMeasurement snrMeasurement = new SnrMeasurement();
            // Unlike Mer, this does not check lock, so an unlocked board still reports whatever
            // estimate the cached status holds.
            snrMeasurement.snr = this.DemodStatusEstSNR / 256.0;
            return snrMeasurement;
        }

        /// <summary>
        /// Has no effect on this board.
        /// </summary>
        public void EnableReadings(bool bEnable)
        {
        }

        public bool EnableSignalMonitor(bool bEnable)
        {
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187EnableSignalMonitor(this.m_CardIndex, bEnable);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public double GetEqData(short[] echoTaps, bool isQam)
        {
            // The echo analysis runs in the CDtuNew helper with a fixed 496. The board is not
            // touched, so no lock is taken; the same holds for the three equalizer helpers below.
            return this.m_DtuFunct.GetEqData(echoTaps, 496, isQam);
        }

        public void GetEqEchoChartData(short[] echoTaps, bool isQam, int symbolRate, ref double[,] array)
        {
            this.m_DtuFunct.GetEqChartData(echoTaps, isQam, symbolRate, ref array, 496);
        }

        public void GetEqEchoGridRange(ref int min, ref int max, bool IsQam)
        {
            this.m_DtuFunct.GetEqEchoGridRange(ref min, ref max, IsQam);
        }

        public void CreateTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps, bool IsQam)
        {
            this.m_DtuFunct.CreateTapsFile(strTapsFileName, cultureInfo, echoTaps, IsQam);
        }

        /// <summary>
        /// Fixed results: this board offers no MER test and no generic functions.
        /// </summary>
        public float GetMerTest()
        {
            return 0f;
        }

        public bool SetGenericFunction(string csvData)
        {
            return false;
        }

        public string GetGenericFunction(string csvData, string returnBuffer, int length)
        {
            return "";
        }

        public DifferentialDecoder DifferentialDecoder
        {
            get
            {
                this.mutex.WaitOne();
                uint state = NativeMethods.B1187DemodGetDifferentialDecoder(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                // The native value is cast straight to the enum, so a value with no named member
                // still comes through as that number.
                return (DifferentialDecoder)state;
            }
            set
            {
                this.mutex.WaitOne();
                NativeMethods.B1187DemodSetDifferentialDecoder(this.m_CardIndex, (uint)value);
                this.mutex.ReleaseMutex();
            }
        }

        public InterleaverDepth InterleaverDepth
        {
            get
            {
                this.mutex.WaitOne();
                uint depth = NativeMethods.B1187DemodGetInterleaverDepth(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return (InterleaverDepth)depth;
            }
            set
            {
                this.mutex.WaitOne();
                NativeMethods.B1187DemodSetInterleaverDepth(this.m_CardIndex, (uint)value);
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// The channel width in MHz, as DemodChannel.ChannelBandwidth holds it.
        /// </summary>
        public byte ChannelBandwidth
        {
            get
            {
                this.mutex.WaitOne();
                byte bandwidth = NativeMethods.B1187GetChannelBandwidth(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return bandwidth;
            }
            set
            {
                this.mutex.WaitOne();
                NativeMethods.B1187SetChannelBandwidth(this.m_CardIndex, value);
                this.mutex.ReleaseMutex();
            }
        }

        public bool SetMeasurementFrequency(int frequency)
        {
            this.mutex.WaitOne();
            // Sets the frequency that GetLevels and GetSweepLevels measure at, separately from the
            // tuner frequency.
            bool flag = NativeMethods.B1187SetMeasurementFrequency(this.m_CardIndex, frequency);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool InvertMeasurementSpectrum(bool invert)
        {
            this.mutex.WaitOne();
            bool flag = NativeMethods.B1187InvertMeasurementSpectrum(this.m_CardIndex, invert);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public int vid
        {
            get
            {
                return 0x1297;
            }
        }

        public int pid
        {
            get
            {
                return 0x224;
            }
        }

        public ChannelPlan remoteChannelPlan
        {
            get { return this.m_RemoteChannelPlan; }
        }

        public ChannelPlan remoteSettingsChannelPlan
        {
            get { return this.m_RemoteSettingsChannelPlan; }
        }

        public Profiles remoteProfile
        {
            get { return this.m_RemoteProfile; }
        }

        /// <summary>
        /// One directory goes to the profile and to both channel plans, so all three share the same
        /// DefaultDir.
        /// </summary>
        public void SetRemoteDirectory(string dir)
        {
            this.m_RemoteProfile.DefaultDir = dir;
            this.m_RemoteChannelPlan.DefaultDir = dir;
            this.m_RemoteSettingsChannelPlan.DefaultDir = dir;
        }

        public int GetBitrate()
        {
            int bitRate = 0;
            // Bit rate is read only when fully locked, otherwise it is 0.
            if (this.IsLocked == LockMode.Locked)
            {
                this.mutex.WaitOne();
                bitRate = NativeMethods.B1187GetBitRate(this.m_CardIndex);
                this.mutex.ReleaseMutex();
            }
            return bitRate;
        }

        /// <summary>
        /// Has no effect on this board.
        /// </summary>
        public void SetFreezeAttenuation(bool freeze)
        {
        }

        public bool StatisticsPollingEnable(bool Enable)
        {
            this.mutex.WaitOne();
            bool success = NativeMethods.B1187StatisticsPollingEnable(this.m_CardIndex, Enable);
            this.mutex.ReleaseMutex();
            return success;
        }

        public bool IsStatisticsPollingEnabled()
        {
            this.mutex.WaitOne();
            bool success = NativeMethods.B1187IsStatisticsPollingEnabled(this.m_CardIndex);
            this.mutex.ReleaseMutex();
            return success;
        }
    }
}
