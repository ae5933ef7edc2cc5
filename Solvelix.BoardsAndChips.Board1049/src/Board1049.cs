/*
 * Exposes one native card as a remotable device object: most members call a static Board1049API
 * function, keyed by m_CardIndex, while holding one per-instance Mutex, so calls from several
 * clients run one at a time. The mutex is reentrant for the thread that owns it, which lets
 * derived readings nest other locked members, for example Evm reads Mer, which reads IsLocked,
 * which reads DemodStatusFLock and DemodStatusRLock. Demodulator status is fetched as two blocks
 * (status 1 and status 2), and several getters refresh a block only when its last successful read
 * is more than 250 ms old, then read one field from it. Native record, communication-error and
 * frequency callbacks are registered in Initialize and re-raised as .NET events with this object
 * as sender. Initialize or InitializeSerial must run before any other hardware call, because the
 * card index starts at -1.
 */
namespace Solvelix.BoardsAndChips
{
    using Solvelix.BoardsAndChips.RFXDevice;
    using static Solvelix.BoardsAndChips.RFXDevice.Common;
    using Solvelix.Products.VelnoTra.Settings;
    using static Solvelix.Products.VelnoTra.Settings.Types;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Lifetime;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Derives from MarshalByRefObject, so remote clients get a proxy and every call runs on this
    /// one server-side instance. That is why all hardware access is serialized through the shared
    /// mutex rather than per caller.
    /// </summary>
    public class Board1049 : MarshalByRefObject, IVelnoTraDevice
    {
        /// <summary>
        /// Time of the last successful status 1 read. The throttled getters compare it with
        /// DateTime.Now. DemodGetSymbols, GetRawTaps and GetCorrectedTaps also advance it. The
        /// constructor sets tick 0, so the first throttled query always refreshes.
        /// </summary>
        private DateTime lastChannelUpdateforStatus1;
        /// <summary>
        /// Time of the last successful status 2 read. Only GetErrors uses it for throttling. It
        /// starts at tick 0, so the first GetErrors call always reads status 2 from the card.
        /// </summary>
        private DateTime lastChannelUpdateforStatus2;
        /// <summary>
        /// An unnamed Mutex created unowned in the constructor. A thread that already owns it can
        /// call WaitOne again without blocking, but it must call ReleaseMutex once for each
        /// successful WaitOne before another thread can enter.
        /// </summary>
        protected Mutex mutex;
        /// <summary>
        /// Helper used only by the equalizer chart, grid-range and taps-file members near the end.
        /// Those members call it without taking the mutex and without a card index.
        /// </summary>
        private CDtuNew m_DtuFunct = new CDtuNew();
        /// <summary>
        /// Set by Initialize and then passed unchanged to every native call. It stays -1 if
        /// Initialize is never called.
        /// </summary>
        private int m_CardIndex;
        /// <summary>
        /// Throttle period in milliseconds. The checks use a strict greater-than, so a block that
        /// is exactly 250 ms old is still reused and not re-read.
        /// </summary>
        private int channelUpdateInterval = 250;
        /// <summary>
        /// Tick 1 marks "not connected". Disconnect resets to it.
        /// </summary>
        private DateTime lastConnectedTime = new DateTime(1L);
        /// <summary>
        /// Written only by TuneChannel(DemodChannel, AdditionalDeviceSettings). Margin reads it to
        /// pick its threshold. Until a channel is tuned that way it holds the enum's default value,
        /// which Margin resolves through its switch.
        /// </summary>
        private ModulationType modType;
        /// <summary>
        /// Cached equalizer state. It starts true without any hardware call, so the getter reports
        /// true until the setter runs, whatever the card is actually doing.
        /// </summary>
        private bool eqEnabled = true;
        /// <summary>
        /// The three remote settings objects are created once with the instance and handed out by
        /// their properties. SetRemoteDirectory changes the default directory of all three
        /// together.
        /// </summary>
        private ChannelPlan m_RemoteChannelPlan = new ChannelPlan();
        private ChannelPlan m_RemoteSettingsChannelPlan = new ChannelPlan();
        private Profiles m_RemoteProfile = new Profiles();
        /// <summary>
        /// The four private delegates are built in the constructor and registered with native code
        /// in Initialize. Each one forwards to the matching public event through a handler that
        /// checks for subscribers first.
        /// </summary>
        private CommunicationErrorDelegate communicationErrorCallback;
        private RecordProgressDelegate recordProgressCallback;
        private RecordStatusDelegate recordStatusCallback;
        private FrequencyDelegate FrequencyCallback;
        /// <summary>
        /// Public, and invoked by DisconnectClient. The shown code never registers it with native
        /// code.
        /// </summary>
        public FrequencyDelegate DisconnectClientCallback;
        /// <summary>
        /// Plain connection flag with no hardware meaning. It is changed only through IsConnected,
        /// InformOfConnection and Disconnect.
        /// </summary>
        private bool m_IsConnected;
        /// <summary>
        /// Each event is raised on whatever thread invokes the underlying callback delegate, and it
        /// passes this instance as the sender.
        /// </summary>
        public event ComErrorEventHandler ComErrorHandler;
        public event RecordProgressEventHandler RecProgHandler;
        public event RecordStatEventHandler RecStatHandler;
        public event FrequencyEventHandler FrequencyHandler;
        public event FrequencyEventHandler DisconnectClientHandler;

        /// <summary>
        /// Signatures that match the delegates registered with the native record-status,
        /// communication-error and record-progress handles in Initialize.
        /// </summary>
        public delegate void CommunicationErrorDelegate(string ErrorMessage);
        public delegate void RecordProgressDelegate(int Percent);
        public delegate void RecordStatusDelegate(int Message);

        /// <summary>
        /// Performs no hardware access. It only wires the callback delegates and resets state, so
        /// it is cheap to construct even when no card is present.
        /// </summary>
        public Board1049()
        {
            this.communicationErrorCallback = new CommunicationErrorDelegate(this.CommunicationErrorCallbackHandler);
            this.recordProgressCallback = new RecordProgressDelegate(this.RecordProgressCallbackHandler);
            this.recordStatusCallback = new RecordStatusDelegate(this.RecordErrorCallbackHandler);
            this.FrequencyCallback = new FrequencyDelegate(this.FrequencyCallbackHandler);
            this.DisconnectClientCallback = new FrequencyDelegate(this.DisconnectClientCallbackHandler);
            this.m_CardIndex = -1;
            this.lastChannelUpdateforStatus1 = new DateTime(0L);
            this.lastChannelUpdateforStatus2 = new DateTime(0L);
            this.mutex = new Mutex();
        }

        /// <summary>
        /// The null check means a native error report is dropped quietly when nothing is
        /// subscribed, rather than throwing inside the callback.
        /// </summary>
        private void CommunicationErrorCallbackHandler(string ErrorMessage)
        {
            if (this.ComErrorHandler != null)
            {
                this.ComErrorHandler(this, new ComErrorEventArgs(ErrorMessage));
            }
        }

        /// <summary>
        /// The percent value is passed through unchanged. No range check is applied here.
        /// </summary>
        private void RecordProgressCallbackHandler(int Percent)
        {
            if (this.RecProgHandler != null)
            {
                this.RecProgHandler(this, new RecordProgressEventArgs(Percent));
            }
        }

        /// <summary>
        /// Takes the native record-status callback. The integer message code is wrapped as it is in
        /// RecordStatEventArgs.
        /// </summary>
        private void RecordErrorCallbackHandler(int Message)
        {
            if (this.RecStatHandler != null)
            {
                this.RecStatHandler(this, new RecordStatEventArgs(Message));
            }
        }

        /// <summary>
        /// All five native values are forwarded in the same order to FrequencyEventArgs, with no
        /// conversion.
        /// </summary>
        private void FrequencyCallbackHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (this.FrequencyHandler != null)
            {
                this.FrequencyHandler(this, new FrequencyEventArgs(frequency, modulationType, param0, param1, param2));
            }
        }

        private void DisconnectClientCallbackHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (this.DisconnectClientHandler != null)
            {
                // The incoming arguments are ignored, and listeners always receive an all-zero
                // event.
                this.DisconnectClientHandler(this, new FrequencyEventArgs(0, 0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Only raises DisconnectClientHandler through the local delegate. It touches no hardware,
        /// and it changes neither IsConnected nor the card state.
        /// </summary>
        public void DisconnectClient()
        {
            this.DisconnectClientCallback(0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Returns the runtime type of the server object, so a client holding a proxy can learn the
        /// concrete class behind it.
        /// </summary>
        public Type RemoteType()
        {
            return this.GetType();
        }

        /// <summary>
        /// Fixed tuning limits that are never queried from the card. TunerMinimum below is the
        /// matching lower bound.
        /// </summary>
        public double TunerMaximum
        {
            get
            {
                return 865.0;
            }
        }

        public double TunerMinimum
        {
            get
            {
                return 53.0;
            }
        }

        /// <summary>
        /// Returning null gives this remoted object an infinite lease, so it is not collected while
        /// clients hold proxies.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// The serial-to-index lookup runs before and outside the mutex, and its result is not
        /// checked before Initialize uses it.
        /// </summary>
        public bool InitializeSerial(long serialNumber)
        {
            // The card index from the serial lookup is narrowed to short before Initialize is
            // called.
            short cardIndex = (short) Board1049API.B1049GetCardIndex(serialNumber);
            return this.Initialize(cardIndex);
        }

        /// <summary>
        /// Native callback registration runs whether or not B1049Initialize returns true. The
        /// DoesExist result is discarded, and the call only touches the card before initialization.
        /// </summary>
        public bool Initialize(short cardIndex)
        {
            // The index is stored before the mutex is taken. Every later call uses this index.
            this.m_CardIndex = cardIndex;
            this.mutex.WaitOne();
            Board1049API.B1049DoesExist(cardIndex);
            bool flag = Board1049API.B1049Initialize(this.m_CardIndex);
            // Callback delegates are stored in fields, so they stay referenced for as long as this
            // object lives while native code holds them.
            Board1049API.B1049RegisterRecordStatusHandle(this.m_CardIndex, this.recordStatusCallback);
            Board1049API.B1049RegisterCommunicationErrorHandle(this.m_CardIndex, this.communicationErrorCallback);
            Board1049API.B1049RegisterRecordProgressHandle(this.m_CardIndex, this.recordProgressCallback);
            Board1049API.B1049RegisterFrequencyHandle(this.m_CardIndex, this.FrequencyCallback);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Only the native uninitialize is called. The card index, the cached timestamps and
        /// eqEnabled stay as they are.
        /// </summary>
        public bool Uninitialize()
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049Uninitialize(this.m_CardIndex);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Frequency in Hz as an int. TuneChannel(DemodChannel, ...) calls the setter while it
        /// already holds the mutex, which works because of reentrancy.
        /// </summary>
        public int TunerFrequencyHz
        {
            get
            {
                this.mutex.WaitOne();
                int num = Board1049API.B1049GetTunerFrequencyHz(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
            set
            {
                this.mutex.WaitOne();
                Board1049API.B1049SetTunerFrequencyHz(this.m_CardIndex, value);
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Tunes by band and channel number through native code. Unlike the DemodChannel overload,
        /// it does not update modType or start acquisition.
        /// </summary>
        public int TuneChannel(int Band, int Channel)
        {
            this.mutex.WaitOne();
            int num = Board1049API.B1049TuneChannel(this.m_CardIndex, Band, Channel);
            this.mutex.ReleaseMutex();
            return num;
        }

        /// <summary>
        /// Only looks up the frequency for a band and channel. The tuner is not moved.
        /// </summary>
        public int GetChannelFrequency(int lngBand, int lngChannel)
        {
            this.mutex.WaitOne();
            int num = Board1049API.B1049GetChannelFrequency(this.m_CardIndex, lngBand, lngChannel);
            this.mutex.ReleaseMutex();
            return num;
        }

        /// <summary>
        /// The outputs are widened from the native short and long counters into the double and long
        /// out parameters. If the last status 2 read was, for example, 100 ms ago, no refresh
        /// happens and the counters come from that earlier block.
        /// </summary>
        public bool GetErrors(out double param1, out double param2, out long param3)
        {
            this.mutex.WaitOne();
            // Error counters come from the status 2 block, which is refreshed at most once per
            // channelUpdateInterval. The return value is always false, whatever is read.
            TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus2);
            try
            {
                if (span.TotalMilliseconds > this.channelUpdateInterval)
                {
                    this.DemodGetStatus2();
                }
                // The error counts are read while the mutex is still held, so another thread
                // cannot refresh status 2 between these three reads.
                param1 = Board1049API.B1049GetDemodStatusCErrors(this.m_CardIndex);
                param2 = Board1049API.B1049GetDemodStatusUErrors(this.m_CardIndex);
                param3 = Board1049API.B1049GetDemodStatusBErrors(this.m_CardIndex);
            }
            finally
            {
                this.mutex.ReleaseMutex();
            }
            return false;
        }

        /// <summary>
        /// The ADC readings in this group (narrowband RSSI, wideband RSSI, the two AGC values and
        /// temperature) are read directly on each call. None of them triggers the status 1
        /// throttle.
        /// </summary>
        public short AdcNbRssi
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetAdcNbRssi(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcWbRssi
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetAdcWbRssi(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcTunerAGC
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetAdcTunerAGC(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcFineAGC
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetAdcFineAGC(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short AdcTemperature
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetAdcTemperature(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// Both directions go straight to native code. No state is cached in this class.
        /// </summary>
        public bool IoRfAttenuation
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetIoRfAttenuation(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
            set
            {
                this.mutex.WaitOne();
                Board1049API.B1049SetIoRfAttenuation(this.m_CardIndex, value);
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns a fixed false, and the setter discards the value.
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
        /// This is the refresh that the throttled getters call while they already hold the mutex,
        /// so here the mutex is taken a second time by the same thread.
        /// </summary>
        public bool DemodGetStatus1()
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodGetStatus1(this.m_CardIndex);
            // The timestamp advances only on a successful read, so a failed read leaves the cache
            // stale and the next query tries again.
            if (flag)
            {
                this.lastChannelUpdateforStatus1 = DateTime.Now;
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Refresh for the status 2 block. GetErrors calls it when the cached block is too old.
        /// </summary>
        public bool DemodGetStatus2()
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodGetStatus2(this.m_CardIndex);
            if (flag)
            {
                this.lastChannelUpdateforStatus2 = DateTime.Now;
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool GetTapRegisters(int tapType, ref byte[] TapsArray)
        {
            throw new NotImplementedException();
        }

        public uint GetTapByteCount(int tapType)
        {
            throw new NotImplementedException();
        }

        public bool DemodGetFFE(out short[] FfeArray, short FfeArrayLength)
        {
            // The buffer is allocated at the requested length and pinned, so native code writes
            // straight into it. It must not be used outside the fixed block. On failure the caller
            // gets an empty array rather than partial data.
            FfeArray = new short[FfeArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = FfeArray)
                {
                    flag = Board1049API.B1049DemodGetFFE(this.m_CardIndex, numRef, FfeArrayLength);
                }
            }
            if (!flag)
            {
                FfeArray = new short[0];
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Same contract as DemodGetFFE. Because the length is a short, a negative value makes the
        /// array allocation throw OverflowException before the mutex is taken.
        /// </summary>
        public bool DemodGetDFE(out short[] DfeArray, short DfeArrayLength)
        {
            DfeArray = new short[DfeArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = DfeArray)
                {
                    flag = Board1049API.B1049DemodGetDFE(this.m_CardIndex, numRef, DfeArrayLength);
                }
            }
            if (!flag)
            {
                DfeArray = new short[0];
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Same allocate, pin and read pattern as DemodGetFFE, but with the status 1 timestamp side
        /// effect described below.
        /// </summary>
        public bool DemodGetSymbols(out short[] SymbolsArray, short SymbolsArrayLength)
        {
            SymbolsArray = new short[SymbolsArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = SymbolsArray)
                {
                    flag = Board1049API.B1049DemodGetSymbols(this.m_CardIndex, numRef, SymbolsArrayLength);
                }
            }
            // A successful symbol read also counts as a status 1 refresh for the 250 ms throttle.
            if (flag)
            {
                this.lastChannelUpdateforStatus1 = DateTime.Now;
            }
            else
            {
                SymbolsArray = new short[0];
            }
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// All four version values come from native code through out parameters. The flag reports
        /// whether the read succeeded.
        /// </summary>
        public bool DemodGetVersion(out short Microcode, out short Script, out short Config, out short BCM3510)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodGetVersion(this.m_CardIndex, out Microcode, out Script, out Config, out BCM3510);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// Called by TuneChannel with the modulation enum cast to short. It does not touch the
        /// status timestamps, so a cached status 1 block can be up to 250 ms old right after
        /// acquisition starts.
        /// </summary>
        public bool DemodSetAcquire(short Mode)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodSetAcquire(this.m_CardIndex, Mode);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// The EqEnabled setter also calls this, passing the same boolean it stores in eqEnabled.
        /// </summary>
        public bool DemodSetAutoReAcq(bool AutoReAcq)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodSetAutoReAcq(this.m_CardIndex, AutoReAcq);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool DemodSetAutoInvSpec(bool AutoInvSpec)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodSetAutoInvSpec(this.m_CardIndex, AutoInvSpec);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool DemodSetBertCtl(bool BertCtl)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodSetBertCtl(this.m_CardIndex, BertCtl);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// The four tristate flags are passed to native code in the order given.
        /// </summary>
        public bool DemodSetTristate(bool BE, bool AC, bool PE, bool RE)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodSetTristate(this.m_CardIndex, BE, AC, PE, RE);
            this.mutex.ReleaseMutex();
            return flag;
        }

        public bool DacSetAGC(short Level)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DacSetAGC(this.m_CardIndex, Level);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// The file name is handed to native code as given. No path check or existence check
        /// happens here.
        /// </summary>
        public bool DemodSetProgram(string Filename)
        {
            this.mutex.WaitOne();
            bool flag = Board1049API.B1049DemodSetProgram(this.m_CardIndex, Filename);
            this.mutex.ReleaseMutex();
            return flag;
        }

        /// <summary>
        /// The int returned is the tuner frequency read back in Hz, not a status code.
        /// </summary>
        public int TuneChannel(DemodChannel channel, AdditionalDeviceSettings settings)
        {
            this.mutex.WaitOne();
            // A null channel leaves the tuner unchanged, and the current frequency is still
            // returned.
            if (channel != null)
            {
                // Frequency is set before acquisition, so the demodulator acquires on the new
                // frequency. modType is stored for use by Margin.
                this.TunerFrequencyHz = channel.Frequency;
                this.DemodSetAcquire((short)channel.ModulationType);
                this.modType = channel.ModulationType;
            }
            this.mutex.ReleaseMutex();
            // This read happens after the mutex is released, in a separate locked call, so the
            // returned frequency may reflect a retune by another thread.
            return this.TunerFrequencyHz;
        }

        /// <summary>
        /// This getter and the other status getters that lack a timestamp check read the native
        /// status field without asking for a fresh status 1 block first.
        /// </summary>
        public bool DemodStatusQSR
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusQSR(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusQSE
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusQSE(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        /// <summary>
        /// Returns the native string as it is. It is read without the status 1 throttle.
        /// </summary>
        public string DemodStatusEqMode
        {
            get
            {
                this.mutex.WaitOne();
                string str = Board1049API.B1049GetDemodStatusEqMode(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return str;
            }
        }

        public bool DemodStatusOLock
        {
            get
            {
                bool flag;
                // The age is measured before the mutex is acquired, so a wait on the mutex can
                // make a refresh happen later than intended.
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                // Status 1 is re-read from the hardware only when the cached block is older than
                // channelUpdateInterval (250 ms). Otherwise the lock flag comes from the last
                // snapshot.
                if (span.TotalMilliseconds > this.channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                }
                flag = Board1049API.B1049GetDemodStatusOLock(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        /// <summary>
        /// Same throttled pattern as DemodStatusOLock. IsLocked reads it first to decide on frame
        /// lock.
        /// </summary>
        public bool DemodStatusFLock
        {
            get
            {
                bool flag;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                if (span.TotalMilliseconds > this.channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                }
                flag = Board1049API.B1049GetDemodStatusFLock(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        /// <summary>
        /// Also throttled. IsLocked reads it only after FLock is true, and a true result upgrades
        /// the mode to Locked.
        /// </summary>
        public bool DemodStatusRLock
        {
            get
            {
                bool flag;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                if (span.TotalMilliseconds > this.channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                }
                flag = Board1049API.B1049GetDemodStatusRLock(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusTI
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusTI(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusARI
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusARI(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusFA
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusFA(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusAQI
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusAQI(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        public bool DemodStatusNTE
        {
            get
            {
                this.mutex.WaitOne();
                bool flag = Board1049API.B1049GetDemodStatusNTE(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return flag;
            }
        }

        /// <summary>
        /// Raw estimate without scaling. Mer divides it by 256 and then corrects it.
        /// </summary>
        public short DemodStatusEstSNR
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusEstSNR(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public long DemodStatusTunerFreq
        {
            get
            {
                this.mutex.WaitOne();
                long num = Board1049API.B1049GetDemodStatusTunerFreq(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// Status 1 is refreshed through the throttle inside try/finally, so the mutex is released
        /// even if the native read throws. The setter discards its value.
        /// </summary>
        public long SymbolRate
        {
            get
            {
                long num = 0L;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                try
                {
                    if (span.TotalMilliseconds > this.channelUpdateInterval)
                    {
                        this.DemodGetStatus1();
                    }
                    num = Board1049API.B1049GetDemodStatusSymRate(this.m_CardIndex);
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return num;
            }
            set
            {
            }
        }

        public short DemodStatusSymOffset
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusSymOffset(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusSymError
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusSymError(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public long DemodStatusIfFreq
        {
            get
            {
                this.mutex.WaitOne();
                long num = Board1049API.B1049GetDemodStatusIfFreq(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusIfOffset
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusIfOffset(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusIfError
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusIfError(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public long DemodStatusNtscFilter
        {
            get
            {
                this.mutex.WaitOne();
                long num = Board1049API.B1049GetDemodStatusNtscFilter(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusNtscOffset
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusNtscOffset(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusNtscError
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusNtscError(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusAgcIntLevel
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusAgcIntLevel(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusAgcExtLevel
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusAgcExtLevel(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public string DemodStatusModeType
        {
            get
            {
                this.mutex.WaitOne();
                string str = Board1049API.B1049GetDemodStatusModeType(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return str;
            }
        }

        /// <summary>
        /// CErrors, UErrors and BErrors are the same counters GetErrors returns, but these
        /// properties read them without refreshing status 2 first.
        /// </summary>
        public short DemodStatusCErrors
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusCErrors(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public short DemodStatusUErrors
        {
            get
            {
                this.mutex.WaitOne();
                short num = Board1049API.B1049GetDemodStatusUErrors(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        public long DemodStatusBErrors
        {
            get
            {
                this.mutex.WaitOne();
                long num = Board1049API.B1049GetDemodStatusBErrors(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// Read directly with no status refresh, like the other counters.
        /// </summary>
        public long DemodStatusPN23Errors
        {
            get
            {
                this.mutex.WaitOne();
                long num = Board1049API.B1049GetDemodStatusPN23Errors(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public AdditionalDeviceSettings DeviceSettings
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// A FileName without a directory part resolves against the current working directory, and
        /// that directory already exists. For a path such as D:\rec\a.ts, D:\rec is created first
        /// if it is missing.
        /// </summary>
        public bool ExecuteRecord(string FileName, long lngPackets)
        {
            bool flag = false;
            this.mutex.WaitOne();
            try
            {
                // Targets beginning with "UDP" are not treated as file paths, so no directory is
                // created for them.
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
                flag = false;
            }
            finally
            {
                // The record call is in finally, so recording starts even if directory creation
                // failed. Its result overwrites the flag set in the catch block.
                try
                {
                    flag = Board1049API.B1049ExecuteRecord(this.m_CardIndex, FileName, lngPackets);
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
            }
            return flag;
        }

        /// <summary>
        /// Passes the stop request to native code. No local record state is kept in this class.
        /// </summary>
        public void ExecuteStop()
        {
            this.mutex.WaitOne();
            Board1049API.B1049ExecuteStop(this.m_CardIndex);
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// The on/off state goes only to native code, and nothing here reads it back.
        /// </summary>
        public void SetRecordState(bool RecordOn)
        {
            this.mutex.WaitOne();
            Board1049API.B1049SetRecordState(this.m_CardIndex, RecordOn);
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// Returns the native position value unchanged.
        /// </summary>
        public long RecordPosition()
        {
            this.mutex.WaitOne();
            long num = Board1049API.B1049GetRecordPosition(this.m_CardIndex);
            this.mutex.ReleaseMutex();
            return num;
        }

        /// <summary>
        /// Data is allocated with Length elements inside the locked section and filled by native
        /// code. The long result comes from native code unchanged.
        /// </summary>
        public long FlashRead(long Address, out short[] Data, long Length)
        {
            this.mutex.WaitOne();
            Data = new short[Length];
            long num = Board1049API.B1049FlashRead(this.m_CardIndex, Address, Data, Length);
            this.mutex.ReleaseMutex();
            return num;
        }

        /// <summary>
        /// Data is passed by ref but never replaced here. The native call gets the caller's array
        /// and Length as they are.
        /// </summary>
        public long FlashWrite(long Address, ref short[] Data, long Length)
        {
            this.mutex.WaitOne();
            long num = Board1049API.B1049FlashWrite(this.m_CardIndex, Address, Data, Length);
            this.mutex.ReleaseMutex();
            return num;
        }

        public void FlashErase()
        {
            this.mutex.WaitOne();
            Board1049API.B1049FlashErase(this.m_CardIndex);
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// All three version numbers come from one native call through out parameters.
        /// </summary>
        public void BoardVersions(out int DllVersion, out int DriverVersion, out int other)
        {
            this.mutex.WaitOne();
            Board1049API.B1049Versions(this.m_CardIndex, out DllVersion, out DriverVersion, out other);
            this.mutex.ReleaseMutex();
        }

        /// <summary>
        /// Returns a fixed name string that is not read from the card.
        /// </summary>
        public string DeviceName
        {
            get
            {
                return "DTU-234";
            }
        }

        /// <summary>
        /// The serial number comes back through an out parameter. The native call's return value is
        /// not inspected.
        /// </summary>
        public long DeviceSerial
        {
            get
            {
                this.mutex.WaitOne();
                long num;
                Board1049API.B1049GetSerialNumber(this.m_CardIndex, out num);
                this.mutex.ReleaseMutex();
                return num;
            }
        }

        /// <summary>
        /// A calibration time of 0 seconds maps to 1 January 1970, which is still a successful
        /// read, unlike the failure result of tick 0.
        /// </summary>
        public DateTime DeviceCalDate
        {
            get
            {
                this.mutex.WaitOne();
                long num;
                DateTime time;
                if (Board1049API.B1049GetCalTime(this.m_CardIndex, out num))
                {
                    // The stored value is seconds since 1 January 1970. Example:
                    // 86400 gives 2 January 1970. It is cast to int, so it must fit in 32 bits.
                    time = new DateTime(1970, 1, 1).Add(new TimeSpan(0, 0, (int) num));
                }
                else
                {
                    // A failed read is reported as DateTime tick 0, not as an exception.
                    time = new DateTime(0L);
                }
                this.mutex.ReleaseMutex();
                return time;
            }
        }

        /// <summary>
        /// The getter returns only the cached field, without taking the mutex or querying the card.
        /// </summary>
        public bool EqEnabled
        {
            get
            {
                return this.eqEnabled;
            }
            // This holds the mutex while DemodSetAutoReAcq and the DemodDisableEq setter each take
            // it again. That is three levels of ownership on one thread.
            set
            {
                this.mutex.WaitOne();
                // Auto reacquisition follows the equalizer setting, and the equalizer-disable flag
                // is its inverse. The cached eqEnabled changes only after both hardware calls.
                this.DemodSetAutoReAcq(value);
                this.DemodDisableEq = !value;
                this.eqEnabled = value;
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads the channel level directly, with no status refresh. The try/finally releases the
        /// mutex if the native call throws.
        /// </summary>
        public double RfChannelLevel
        {
            get
            {
                double num = 0.0;
                this.mutex.WaitOne();
                try
                {
                    num = Board1049API.B1049GetChannelLevel(this.m_CardIndex);
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return num;
            }
        }

        public double RfPilotLevel
        {
            get
            {
                this.mutex.WaitOne();
                double channelLevel = Board1049API.B1049GetChannelLevel(this.m_CardIndex);
                double nbLevel = Board1049API.B1049GetNbLevel(this.m_CardIndex);
                // The pilot level is reported as the narrowband level minus the channel level, so
                // it is relative rather than absolute. Example: NB -10, channel -5 gives -5.
                double pilotLevel = nbLevel - channelLevel;
                this.mutex.ReleaseMutex();
                return pilotLevel;
            }
        }

        /// <summary>
        /// The result falls as MER rises. Each 20 dB of MER cuts EVM by a factor of ten.
        /// </summary>
        public double Evm
        {
            get
            {
                double num = 0.0;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                // Mer below takes the same mutex again and may also refresh status 1. This is
                // reentrant on the owning thread.
                this.mutex.WaitOne();
                try
                {
                    if (span.TotalMilliseconds > this.channelUpdateInterval)
                    {
                        this.DemodGetStatus1();
                    }
                    // EVM in percent derived from Mer: 65.47 * 10^(-MER/20) * sqrt(2). Example:
                    // MER 30 dB gives 65.47 * 0.03162 * 1.4142, about 2.93. An unlocked channel
                    // has Mer 0, which gives about 92.6.
                    num = 65.47 * Math.Pow(10.0, -(this.Mer / 20.0)) * Math.Sqrt(2.0);
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return num;
            }
        }

        /// <summary>
        /// Both the raw SNR read and IsLocked take the mutex again inside this locked section.
        /// </summary>
        public double Mer
        {
            get
            {
                double demodStatusEstSNR = 0.0;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                try
                {
                    if (span.TotalMilliseconds > this.channelUpdateInterval)
                    {
                        this.DemodGetStatus1();
                    }
                    // The raw SNR estimate is scaled by 256, so a raw 7680 reads as 30.0 dB before
                    // the correction below.
                    demodStatusEstSNR = this.DemodStatusEstSNR / 256.0;
                    // Linear correction about 15 dB. Example: 30.0 becomes 30.0 + 15.0 / 3.5,
                    // about 34.29. At exactly 15.0 the value is unchanged, and below 15 it is
                    // lowered.
                    demodStatusEstSNR = demodStatusEstSNR + ((demodStatusEstSNR - 15.0) / 3.5);
                    // Reports 0 unless both FEC lock and the second lock flag are set, so a partly
                    // locked channel never shows a stale or invalid MER.
                    if (this.IsLocked != LockMode.Locked)
                    {
                        demodStatusEstSNR = 0.0;
                    }
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return demodStatusEstSNR;
            }
        }

        /// <summary>
        /// Mer refreshes status 1 again only if its own age check fails. Because this method just
        /// refreshed the block, the nested check normally finds it fresh.
        /// </summary>
        public double Margin
        {
            get
            {
                double margin = 0.0;
                double threshold = 0.0;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                try
                {
                    if (span.TotalMilliseconds > this.channelUpdateInterval)
                    {
                        this.DemodGetStatus1();
                    }
                    // Threshold in dB subtracted from MER per modulation. Any modulation not
                    // listed falls back to the QAM64 threshold of 15.2.
                    switch (this.modType)
                    {
                        case ModulationType.QAM64B:
                            threshold = 15.2;
                            break;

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
                    // Example: MER 34.29 on QAM256 gives a margin of 34.29 - 18.5 = 15.79. When
                    // unlocked, Mer is 0, so the margin is negative (for example -18.5).
                    margin = this.Mer - threshold;
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return margin;
            }
        }

        /// <summary>
        /// If DemodStatusFLock is false, RLock is never read, so an unlocked query costs one native
        /// status read at most.
        /// </summary>
        public LockMode IsLocked
        {
            get
            {
                // FEC lock alone gives LockMode.FrameLock. Locked also needs the second lock flag, and
                // that flag is only read after FLock is true.
                LockMode lockMode = LockMode.Unlocked;
                this.mutex.WaitOne();
                try
                {
                    // DemodStatusFLock and DemodStatusRLock take the same mutex again. This works
                    // because a Mutex is reentrant for the thread that owns it.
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

        /// <summary>
        /// Write-only. EqEnabled drives it with the inverse of its value.
        /// </summary>
        public bool DemodDisableEq
        {
            set
            {
                this.mutex.WaitOne();
                Board1049API.B1049DemodDisableEq(this.m_CardIndex, value);
                this.mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// This is the only member that waits with a timeout. All others wait on the mutex without
        /// a limit.
        /// </summary>
        public bool DoesExist()
        {
            bool deviceExists = false;
            // Existence check waits at most 5 s for the mutex and returns false on timeout rather
            // than blocking forever.
            if (this.mutex.WaitOne(5000))
            {
                deviceExists = Board1049API.B1049DoesExist(this.m_CardIndex);
                this.mutex.ReleaseMutex();
            }
            return deviceExists;
        }

        /// <summary>
        /// Returns a fixed true.
        /// </summary>
        public bool CanRecord
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reports the four-part version of the assembly that contains this class, in the form
        /// major.minor.build.revision, not a version read from the card.
        /// </summary>
        public string Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// An empty array gives an empty string. Each element adds exactly one char, so the string
        /// length equals the array length.
        /// </summary>
        private string ds(byte[] ba)
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte num in ba)
            {
                // Each byte is mapped directly to the char with the same code, so only single-byte
                // values round-trip.
                builder.Append((char)num);
            }
            return builder.ToString();
        }

        // Find out if we've already been dongled
        public bool IsDongled
        {
            get
            {
                bool isDongled = false;
                this.mutex.WaitOne();
                isDongled = Board1049API.B1049IsDongled(this.m_CardIndex);
                this.mutex.ReleaseMutex();
                return isDongled;
            }
        }

        // perform the dongle process on the device
        public bool DongleBoard(string dongleXml)
        {
            bool dongleSuccess = false;
            this.mutex.WaitOne();
            try
            {
                // call the dongle function
                dongleSuccess = Board1049API.B1049DongleBoard(this.m_CardIndex, dongleXml);
            }
            catch (Exception ex)
            {
                Exception ex2 = ex;
                // This loop only walks to the end of the inner exception chain. The failure is
                // swallowed and reported as false.
                while (ex2 != null)
                {
                    ex2 = ex2.InnerException;
                }
            }
            this.mutex.ReleaseMutex();
            return dongleSuccess;
        }

        /// <summary>
        /// The out-array contract is the same as in DemodGetFFE: a full buffer on success, an empty
        /// array on failure.
        /// </summary>
        public bool GetRawTaps(out short[] tapsArray, short tapsArrayLength)
        {
            tapsArray = new short[tapsArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = tapsArray)
                {
                    flag = Board1049API.B1049GetRawTaps(this.m_CardIndex, numRef, tapsArrayLength);
                }
            }
            // The mutex is released before lastChannelUpdateforStatus1 is written, so that
            // timestamp update is not serialized with other threads.
            this.mutex.ReleaseMutex();
            if (flag)
            {
                this.lastChannelUpdateforStatus1 = DateTime.Now;
            }
            else
            {
                tapsArray = new short[0];
            }
            return flag;
        }

        /// <summary>
        /// Same pattern as GetRawTaps, using the native corrected-tap read, and it also advances
        /// the status 1 timestamp on success.
        /// </summary>
        public bool GetCorrectedTaps(out short[] tapsArray, short tapsArrayLength)
        {
            tapsArray = new short[tapsArrayLength];
            this.mutex.WaitOne();
            bool flag;
            unsafe
            {
                fixed (short* numRef = tapsArray)
                {
                    flag = Board1049API.B1049GetCorrectedTaps(this.m_CardIndex, numRef, tapsArrayLength);
                }
            }
            this.mutex.ReleaseMutex();
            if (flag)
            {
                this.lastChannelUpdateforStatus1 = DateTime.Now;
            }
            else
            {
                tapsArray = new short[0];
            }
            return flag;
        }

        /// <summary>
        /// Records the time and sets the flag. No hardware call is made and the mutex is not taken.
        /// </summary>
        public void InformOfConnection()
        {
            this.lastConnectedTime = DateTime.Now;
            this.IsConnected = true;
        }

        /// <summary>
        /// Only resets the connection bookkeeping. The card stays initialized, and callbacks remain
        /// registered.
        /// </summary>
        public void Disconnect()
        {
            this.lastConnectedTime = new DateTime(1L);
            this.IsConnected = false;
        }

        /// <summary>
        /// Same conversion as DeviceCalDate. Seconds since 1970 are cast to int, and a failed read
        /// gives tick 0.
        /// </summary>
        public DateTime DeviceEqDate
        {
            get
            {
                this.mutex.WaitOne();
                long num;
                DateTime time;
                if (Board1049API.B1049GetEqTime(this.m_CardIndex, out num))
                {
                    time = new DateTime(1970, 1, 1).Add(new TimeSpan(0, 0, (int) num));
                }
                else
                {
                    time = new DateTime(0L);
                }
                this.mutex.ReleaseMutex();
                return time;
            }
        }

        /// <summary>
        /// Throttled like the lock getters. The same narrowband level also feeds RfPilotLevel, but
        /// that property reads it without a refresh.
        /// </summary>
        public double RfNbLevel
        {
            get
            {
                double nbLevel = 0.0;
                TimeSpan span = DateTime.Now.Subtract(this.lastChannelUpdateforStatus1);
                this.mutex.WaitOne();
                try
                {
                    if (span.TotalMilliseconds > this.channelUpdateInterval)
                    {
                        this.DemodGetStatus1();
                    }
                    nbLevel = Board1049API.B1049GetNbLevel(this.m_CardIndex);
                }
                finally
                {
                    this.mutex.ReleaseMutex();
                }
                return nbLevel;
            }
        }

        /// <summary>
        /// Returns false and leaves the three ref arguments as the caller passed them.
        /// GetSweepLevels below does the same with its two.
        /// </summary>
        public bool GetLevels(ref double rfLevel, ref double nbLevel, ref double pilotLevel)
        {
            return false;
        }

        public bool GetSweepLevels(ref double rfLevel, ref double nbLevel)
        {
            return false;
        }

        /// <summary>
        /// Plain field access with no locking and no hardware query.
        /// </summary>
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

        /// <summary>
        /// Fixed model value, not read from the card.
        /// </summary>
        public Solvelix.Products.VelnoTra.Settings.Types.DemodType DeviceModel
        {
            get
            {
                return DemodType.DTU234;
            }
        }

        public SnrMeasurement GetSnr()
        {
            throw new NotImplementedException();
        }

        public void EnableReadings(bool bEnable)
        {
        }

        public int TuneChannel(int frequency, ModulationType modType, int bandwidth)
        {
            return 0;
        }

        public bool EnableSignalMonitor(bool bEnable)
        {
            return false;
        }

        /// <summary>
        /// Returns one of two fixed tap counts, chosen only by isQam.
        /// </summary>
        private int GetTapsNum(bool isQam)
        {
            if (isQam)
            {
                return 0x170;
            }
            return 0x210;
        }

        public double GetEqData(short[] echoTaps, bool isQam)
        {
            // 496 is passed as the tap count for both QAM and non-QAM, regardless of GetTapsNum.
            return this.m_DtuFunct.GetEqData(echoTaps, 496, isQam);
        }

        /// <summary>
        /// Fills the caller's array through the helper, also with a fixed tap count of 496.
        /// </summary>
        public void GetEqEchoChartData(short[] echoTaps, bool isQam, int symbolRate, ref double[,] array)
        {
            this.m_DtuFunct.GetEqChartData(echoTaps, isQam, symbolRate, ref array, 496);
        }

        /// <summary>
        /// Pure pass-through to the helper. No card access is involved, so no mutex is taken.
        /// </summary>
        public void GetEqEchoGridRange(ref int min, ref int max, bool IsQam)
        {
            this.m_DtuFunct.GetEqEchoGridRange(ref min, ref max, IsQam);
        }

        /// <summary>
        /// Delegates file creation entirely to the helper, which receives the given culture for
        /// formatting.
        /// </summary>
        public void CreateTapsFile(string strTapsFileName, CultureInfo cultureInfo, short[] echoTaps, bool IsQam)
        {
            this.m_DtuFunct.CreateTapsFile(strTapsFileName, cultureInfo, echoTaps, IsQam);
        }

        /// <summary>
        /// Returns QAM64B whatever arguments are passed. The modType field used by Margin is not
        /// changed.
        /// </summary>
        public ModulationType SetModulationType(ModulationType modType, int bandwidth)
        {
            return ModulationType.QAM64B;
        }

        public float GetMerTest()
        {
            return 0f;
        }

        public bool SetGenericFunction(string csvData)
        {
            return false;
        }

        /// <summary>
        /// Returns an empty string and ignores all three arguments.
        /// </summary>
        public string GetGenericFunction(string csvData, string returnBuffer, int length)
        {
            return "";
        }

        public bool GetDemodStatus()
        {
            return false;
        }

        public int IoRfAttenuationEx
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public DifferentialDecoder DifferentialDecoder
        {
            get
            {
                return DifferentialDecoder.Off;
            }
            set
            {
            }
        }

        public InterleaverDepth InterleaverDepth
        {
            get
            {
                return InterleaverDepth.Depth128x1;
            }
            set
            {
            }
        }

        public byte ChannelBandwidth
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public bool SetMeasurementFrequency(int frequency)
        {
            return false;
        }

        public bool InvertMeasurementSpectrum(bool invert)
        {
            return false;
        }

        /// <summary>
        /// This and pid below return fixed integers and do not query the card.
        /// </summary>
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
                return 0x222;
            }
        }

        /// <summary>
        /// Each call returns the same instance that was created with this object, so changes made
        /// through it persist.
        /// </summary>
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
        /// The same directory string is assigned to all three remote settings objects, in the order
        /// profile, channel plan, settings channel plan.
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

            // Bit rate is read only when fully locked, otherwise it is 0. The IsLocked check and
            // this read are separate locked sections.
            if (this.IsLocked == LockMode.Locked)
            {
                this.mutex.WaitOne();
                bitRate = Board1049API.B1049GetBitRate(this.m_CardIndex);
                this.mutex.ReleaseMutex();
            }
            return bitRate;
        }

        public bool Unlicense()
        {
            return false;
        }

        public void SetFreezeAttenuation(bool freeze)
        {

        }

        /// <summary>
        /// Passes the enable flag to native code and returns its success result.
        /// </summary>
        public bool StatisticsPollingEnable(bool Enable)
        {
            bool success = false;

            this.mutex.WaitOne();
            success = Board1049API.B1049StatisticsPollingEnable(this.m_CardIndex, Enable);
            this.mutex.ReleaseMutex();

            return success;
        }

        /// <summary>
        /// Reads the polling state from native code under the mutex. Nothing is cached locally.
        /// </summary>
        public bool IsStatisticsPollingEnabled()
        {
            bool success = false;

            this.mutex.WaitOne();
            success = Board1049API.B1049IsStatisticsPollingEnabled(this.m_CardIndex);
            this.mutex.ReleaseMutex();

            return success;
        }
    }
}
