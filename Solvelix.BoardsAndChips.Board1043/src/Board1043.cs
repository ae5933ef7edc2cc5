using System;
using System.Reflection;
using System.IO;
using System.Threading;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra;
using Settings = Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.BoardsAndChips
{
    /// <summary>
    /// Class encapsulates 1043 board API
    /// </summary>
    public class Board1043 : MarshalByRefObject, IVelnoTraDevice
    {
        /// <summary>
        /// Every board call below runs between mutex.WaitOne and ReleaseMutex on this one mutex, so
        /// calls from local code and remote clients reach the board one at a time for this
        /// instance. A Mutex is owned by the thread that took it and is re-entrant on that thread,
        /// which is what lets TuneChannel, IsLocked and the status getters call other locked
        /// members while already holding it.
        /// </summary>
        protected System.Threading.Mutex mutex;
        private int m_CardIndex;
        private CommunicationErrorDelegate communicationErrorCallback;
        private RecordProgressDelegate recordProgressCallback;
        private RecordStatusDelegate recordStatusCallback;
        /// <summary>
        /// Invoked directly by DisconnectClient with no null check; the constructor assigns it.
        /// </summary>
        public FrequencyDelegate DisconnectClientCallback;
        private double lastEstSnr;
        /// <summary>
        /// One tick is the "not connected" marker; Disconnect resets the field to this same value.
        /// </summary>
        private System.DateTime lastConnectedTime = new System.DateTime(1L);
        /// <summary>
        /// Evm, Mer and Margin compare against this field, but nothing in this class ever updates
        /// it. It starts at tick 0, as Board1049's status times do, so they read the board from
        /// the first call.
        /// </summary>
        private System.DateTime lastEstSnrTime = new System.DateTime(0L);

        #region Public Events

        public event ComErrorEventHandler ComErrorHandler;
        public event RecordProgressEventHandler RecProgHandler;
        public event RecordStatEventHandler RecStatHandler;
        public event FrequencyEventHandler FrequencyHandler;
        public event FrequencyEventHandler DisconnectClientHandler;

        /// <summary>
        /// These delegate instances are handed to the native layer in Initialize and kept in
        /// fields, so the garbage collector cannot collect them while the board may still call back
        /// through them.
        /// </summary>
        public delegate void CommunicationErrorDelegate(string ErrorMessage);
        public delegate void RecordProgressDelegate(int Percent);
        public delegate void RecordStatusDelegate(int Message);

        #endregion

        #region Private Methods

        /// <summary>
        /// Turns a native frequency callback into FrequencyHandler events; nothing happens if no
        /// subscriber is attached.
        /// </summary>
        private void FrequencyCallbackHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (this.FrequencyHandler != null)
            {
                this.FrequencyHandler(this, new RFXDevice.Common.FrequencyEventArgs(frequency, modulationType, param0, param1, param2));
            }
        }

        private void CommunicationErrorCallbackHandler(string ErrorMessage)
        {
            if (this.ComErrorHandler != null)
            {
                this.ComErrorHandler(this, new RFXDevice.Common.ComErrorEventArgs(ErrorMessage));
            }
        }

        private void RecordProgressCallbackHandler(int Percent)
        {
            if (this.RecProgHandler != null)
            {
                this.RecProgHandler(this, new RFXDevice.Common.RecordProgressEventArgs(Percent));
            }
        }
        /// <summary>
        /// The five callback arguments are ignored, and subscribers always receive all zeros.
        /// </summary>
        private void DisconnectClientCallbackHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (this.DisconnectClientHandler != null)
            {
                this.DisconnectClientHandler(this, new RFXDevice.Common.FrequencyEventArgs(0, 0, 0, 0, 0));
            }
        }
        /// <summary>
        /// Raises disconnect through the public delegate field, not through the event.
        /// </summary>
        public void DisconnectClient()
        {
            this.DisconnectClientCallback(0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Unlike the other callback handlers, this one catches exceptions thrown by RecStatHandler
        /// subscribers, so a failing subscriber does not propagate into the native callback. Each
        /// exception in the inner chain is written to the console.
        /// </summary>
        private void RecordErrorCallbackHandler(int Message)
        {
            if (this.RecStatHandler != null)
            {
                try
                {
                    this.RecStatHandler(this, new RFXDevice.Common.RecordStatEventArgs(Message));
                }
                catch (Exception ex)
                {
                    // Walks the InnerException chain so that wrapped causes are printed along with
                    // the outer exception.
                    for (Exception tempException = ex; tempException != null; tempException = tempException.InnerException)
                    {
                        System.Console.WriteLine(tempException.ToString());
                    }
                }
            }
        }

        public Type RemoteType()
        {
            return this.GetType();
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// A fixed constant that is not read from the board.
        /// </summary>
        public double TunerMaximum
        {
            get
            {
                return 865;
            }
        }

        /// <summary>
        /// A fixed constant that is not read from the board.
        /// </summary>
        public double TunerMinimum
        {
            get
            {
                return 53;
            }
        }

        /// <summary>InitializeLifetimeService creates a non-expiring lease that can move across appdomain boundaries</summary>
        public override object InitializeLifetimeService()
        {
            // Returning null gives this remoted object an infinite lease, so it stays alive for as
            // long as the hosting appdomain runs.
            return null;
        }
        #endregion
        /// <summary>
        /// Creates an instance of the Board1043 class.
        /// </summary>
        public Board1043()
        {
            // The delegates are created once here and stored in fields so that the same live
            // instances are registered in Initialize.
            communicationErrorCallback = new CommunicationErrorDelegate(CommunicationErrorCallbackHandler);
            recordProgressCallback = new RecordProgressDelegate(RecordProgressCallbackHandler);
            recordStatusCallback = new RecordStatusDelegate(RecordErrorCallbackHandler);
            DisconnectClientCallback = new FrequencyDelegate(DisconnectClientCallbackHandler);
            // -1 marks "no card selected" until Initialize or InitializeSerial runs; board calls
            // made before then pass -1 to the native layer.
            m_CardIndex = -1;
            mutex = new System.Threading.Mutex();
        }

        /// <summary>Initialize given specific serial number.</summary>
        public bool InitializeSerial(long serialNumber)
        {
            short cardIndex;
            // The native index is narrowed to short. Whatever value comes back, including any
            // not-found value, goes straight to Initialize without being checked.
            cardIndex = (short)Board1043API.B1043GetCardIndex(serialNumber);
            return this.Initialize(cardIndex);
        }

        /// <summary>
        /// Call the 1043 initialization function.
        /// </summary>
        /// <returns>true if success, otherwise false</returns>
        public bool Initialize(short cardIndex)
        {
            // The index is stored before the lock is taken, and it stays set even if
            // B1043Initialize fails.
            m_CardIndex = cardIndex;
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043Initialize(m_CardIndex);
            // The callbacks are registered whatever B1043Initialize returned.
            Board1043API.B1043RegisterRecordStatusHandle(m_CardIndex, recordStatusCallback);
            Board1043API.B1043RegisterCommunicationErrorHandle(m_CardIndex, communicationErrorCallback);
            Board1043API.B1043RegisterRecordProgressHandle(m_CardIndex, recordProgressCallback);
            mutex.ReleaseMutex();

            return functionReturnValue;
        }

        /// <summary>
        /// Call the 1043 uninitialization function.
        /// </summary>
        /// <returns>true if success, otherwise false</returns>
        public bool Uninitialize()
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043Uninitialize(m_CardIndex);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Gets or sets the frequency of the tuner in hertz.
        /// </summary>
        public int TunerFrequencyHz
        {
            get
            {
                mutex.WaitOne();
                int functionReturnValue = Board1043API.B1043GetTunerFrequencyHz(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
            set
            {
                mutex.WaitOne();
                Board1043API.B1043SetTunerFrequencyHz(m_CardIndex, value);
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sets the tuner to a new RF channel.
        /// </summary>
        /// <param name="Band">The band number (0-1, 0 = 6MHz channels, 1 = 8MHz channels).</param>
        /// <param name="Channel">The RF channel to tuned to.</param>
        /// <returns>The updated frequency in hertz</returns>
        public int TuneChannel(int Band, int Channel)
        {
            mutex.WaitOne();
            System.Int32 functionReturnValue = Board1043API.B1043TuneChannel(m_CardIndex, Band, Channel);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Gets the frequency in hertz of the passed channel.
        /// </summary>
        /// <param name="Band">The band number (0-1, 0 = 6MHz channels, 1 = 8MHz channels).</param>
        /// <param name="Channel">An RF channel.</param>
        /// <returns>The channel frequency.</returns>
        public int GetChannelFrequency(int lngBand, int lngChannel)
        {
            mutex.WaitOne();
            System.Int32 functionReturnValue = Board1043API.B1043GetChannelFrequency(m_CardIndex, lngBand, lngChannel);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Gets the last channel update time
        /// </summary>
        private DateTime lastChannelUpdate;

        /// <summary>
        /// Gets the last update time of status set 2 (the error counts).
        /// </summary>
        private DateTime lastStatus2Update;

        /// <summary>
        /// Sets an interval that the status information will be polled from the device.
        /// </summary>
        private int channelUpdateInterval = 250;

        /// <summary>
        /// Retrieves and calculates the current error rates in errors per second.
        /// </summary>
        /// <param name="param1">Total corrected errors per second.</param>
        /// <param name="param2">Total uncorrected error per second.</param>
        /// <param name="param3">Total bit errors per second.</param>
        /// <returns>always false</returns>
        public bool GetErrors(out double param1, out double param2, out long param3)
        {
            // Never set to anything else, so this method always returns false. The out values are
            // the only result.
            bool functionReturnValue = false;
            mutex.WaitOne();
            // The cache age is measured before the lock is taken, so a thread that waited for the
            // lock can still refresh the status again.
            TimeSpan DiffTime = DateTime.Now.Subtract(this.lastStatus2Update);
            try
            {
                // get latest demod errors
                if (DiffTime.TotalMilliseconds > channelUpdateInterval)
                {
                    // This refreshes status set 2, on its own 250 ms window: lock polling through
                    // status set 1 does not hold it back.
                    this.DemodGetStatus2();
                }
                // calculate demod errors
                param1 = Board1043API.B1043GetDemodStatusCErrors(m_CardIndex);
                param2 = Board1043API.B1043GetDemodStatusUErrors(m_CardIndex);
                // The error counts are read even when no refresh happened, so they can be up to
                // the interval old. This method converts nothing to per-second values.
                param3 = Board1043API.B1043GetDemodStatusBErrors(m_CardIndex);
            }
            finally
            {
                // The finally block releases the mutex even if a native call throws. Most other
                // members here do not guard their release this way.
                mutex.ReleaseMutex();
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Retrieves a diagnostic measurement from an internal analog-to-digital converter that measures the power level of the narrow band.
        /// </summary>
        public short AdcNbRssi
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetAdcNbRssi(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Retrieves a diagnostic measurement from an internal analog-to-digital converter that measures the power level of the wideband.
        /// </summary>
        public short AdcWbRssi
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetAdcWbRssi(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Retrieves a diagnostic measurement of the tuners AGC (automatic gain controller).
        /// </summary>
        public short AdcTunerAGC
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetAdcTunerAGC(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Retrieves a diagnostic measurement from an internal analog-to-digital converter that measures the fine AGC level.
        /// </summary>
        public short AdcFineAGC
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetAdcFineAGC(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Retrieves a diagnostic measurement from an internal analog-to-digital converter that measures the board temperature.
        /// </summary>
        public short AdcTemperature
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetAdcTemperature(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Gets or sets whether 20dB or 0dB of RF attenuation is on.
        /// </summary>
        /// <remarks>true for 20dB of attenuation, false for 0dB of attenuation.</remarks>
        public bool IoRfAttenuation
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetIoRfAttenuation(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
            set
            {
                mutex.WaitOne();
                Board1043API.B1043SetIoRfAttenuation(m_CardIndex, value);
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets or sets whether the external analog automatic gain control is on.
        /// </summary>
        /// <remarks>true for AGC on, false for AGC off.</remarks>
        public bool IoExtAGC
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetIoExtAGC(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
            set
            {
                mutex.WaitOne();
                Board1043API.B1043SetIoExtAGC(m_CardIndex, value);
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets or sets whether the termination is 50 or 75 ohms.
        /// </summary>
        /// <remarks>true for 50ohm termination, false for 75ohm termination</remarks>
        public bool Io50Ohm
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetIo50Ohm(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
            set
            {
                mutex.WaitOne();
                Board1043API.B1043SetIo50Ohm(m_CardIndex, value);
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets or sets whether the LVDS output is enabled.
        /// </summary>
        /// <remarks>true for LVDS output enabled, false for LVDS output disabled.</remarks>
        public bool IoLvdsOut
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetIoLvdsOut(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
            set
            {
                mutex.WaitOne();
                Board1043API.B1043SetIoLvdsOut(m_CardIndex, value);
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets the 1st set of demodulator status.
        /// </summary>
        public bool DemodGetStatus1()
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodGetStatus1(m_CardIndex);
            mutex.ReleaseMutex();
            lastChannelUpdate = DateTime.Now;
            return functionReturnValue;
        }

        /// <summary>
        /// Gets the 2nd set of demodulator status.
        /// </summary>
        public bool DemodGetStatus2()
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodGetStatus2(m_CardIndex);
            mutex.ReleaseMutex();
            lastStatus2Update = DateTime.Now;
            return functionReturnValue;
        }

        /// <summary>
        /// This board's driver has no tap register calls, as on Board1049.
        /// </summary>
        public bool GetTapRegisters(int tapType, ref byte[] TapsArray)
        {
            throw new NotImplementedException();
        }

        public uint GetTapByteCount(int tapType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the frequency domain equalizer settings (also known as the input taps).
        /// </summary>
        /// <param name="FfeArray">An integer array that will contain the FFE.</param>
        /// <param name="FfeArrayLength">16</param>
        public bool DemodGetFFE(out short[] FfeArray, short FfeArrayLength)
        {
            // The buffer is allocated with the length the caller asks for, and that same length is
            // passed to the native call. The caller-facing documentation gives 16 for this call.
            FfeArray = new short[FfeArrayLength];
            mutex.WaitOne();
            System.Boolean functionReturnValue;
            unsafe
            {
                // Pins the managed array so the native call can write straight into it. The
                // pointer is valid only inside this fixed statement.
                fixed (short* ptr = FfeArray)
                    functionReturnValue = Board1043API.B1043DemodGetFFE(m_CardIndex, ptr, FfeArrayLength);
            }
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Gets the decision feedback equalizer settings (also known as the output taps).
        /// </summary>
        /// <param name="DfeArray">An integer array that will contain the DFE.</param>
        /// <param name="DfeArrayLength">24</param>
        /// <returns>false on failure</returns>
        public bool DemodGetDFE(out short[] DfeArray, short DfeArrayLength)
        {
            // The documentation gives 24 as the length for DFE taps.
            DfeArray = new short[DfeArrayLength];
            mutex.WaitOne();
            System.Boolean functionReturnValue;
            unsafe
            {
                fixed (short* ptr = DfeArray)
                    functionReturnValue = Board1043API.B1043DemodGetDFE(m_CardIndex, ptr, DfeArrayLength);
            }
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Gets equalized constellation.
        /// </summary>
        /// <param name="SymbolsArray">An integer array that will contain the symbol data.</param>
        /// <param name="SymbolsArrayLength">256, 4 bytes per symbol (2 x 16 bit = Real,Img)</param>
        /// <returns>false on failure</returns>
        public bool DemodGetSymbols(out short[] SymbolsArray, short SymbolsArrayLength)
        {
            // The length counts 16-bit values. Each symbol is a real and imaginary pair, as
            // described in the comment above.
            SymbolsArray = new short[SymbolsArrayLength];
            mutex.WaitOne();
            System.Boolean functionReturnValue;
            unsafe
            {
                fixed (short* ptr = SymbolsArray)
                    functionReturnValue = Board1043API.B1043DemodGetSymbols(m_CardIndex, ptr, SymbolsArrayLength);
            }
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Gets the microcode, script, and config versions.
        /// </summary>
        /// <param name="Microcode">The demod microcode</param>
        /// <param name="Script">The demod script</param>
        /// <param name="Config">The demod config</param>
        /// <param name="BCM3510">The demod version</param>
        public bool DemodGetVersion(out short Microcode, out short Script, out short Config, out short BCM3510)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodGetVersion(m_CardIndex, out Microcode, out Script, out Config, out BCM3510);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Sets the demodulator to acquire the selected signal type.
        /// </summary>
        /// <param name="Mode">Any of the following constants: BCM3510_MODE_NONE, BCM3510_MODE_8VSB, BCM3510_MODE_16QAM, BCM3510_MODE_16QAMA, BCM3510_MODE_16QAMB, BCM3510_MODE_32QAM, BCM3510_MODE_64QAM, BCM3510_MODE_64QAMA, BCM3510_MODE_64QAMB, BCM3510_MODE_128QAM, BCM3510_MODE_256QAM, BCM3510_MODE_256QAMA, BCM3510_MODE_256QAMB, BCM3510_MODE_QPSK, BCM3510_MODE_BPSK.</param>
        public bool DemodSetAcquire(short Mode)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodSetAcquire(m_CardIndex, Mode);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Sets whether the system attempts to reacquire the proper signal mode upon loss of lock.
        /// </summary>
        /// <param name="AutoReAcq">true or false.</param>
        public bool DemodSetAutoReAcq(bool AutoReAcq)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodSetAutoReAcq(m_CardIndex, AutoReAcq);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Sets whether the system attempts to correct a swapped spectrum on signal acquisition.
        /// </summary>
        /// <param name="AutoInvSpec">true or false.</param>
        public bool DemodSetAutoInvSpec(bool AutoInvSpec)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodSetAutoInvSpec(m_CardIndex, AutoInvSpec);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Sets whether the system should use BERT, instead of FEC, Reed-Solomon error detection on QAM.
        /// </summary>
        /// <param name="BertCtl">true or false.</param>
        public bool DemodSetBertCtl(bool BertCtl)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodSetBertCtl(m_CardIndex, BertCtl);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Sets whether certain data bus lines should be on tri-state.
        /// </summary>
        /// <param name="BE">true or false for tri-state enable on BitError.</param>
        /// <param name="AC">true or false for tri-state enable on AgcControl</param>
        /// <param name="PE">true or false for tri-state enable on ParityError.</param>
        /// <param name="RE">true or false for tri-state enable on ReedError.</param>
        public bool DemodSetTristate(bool BE, bool AC, bool PE, bool RE)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodSetTristate(m_CardIndex, BE, AC, PE, RE);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Sets the output level for the AGC.
        /// </summary>
        /// <param name="Level">8 bit level between 0 and 255.C.</param>
        public bool DacSetAGC(short Level)
        {
            // The documented range is 0–255, but this wrapper does not clamp or check the value.
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DacSetAGC(m_CardIndex, Level);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Program the demodulator chip 3510 with a provided file.
        /// </summary>
        /// <param name="Filename">file name</param>
        public bool DemodSetProgram(string Filename)
        {
            mutex.WaitOne();
            System.Boolean functionReturnValue = Board1043API.B1043DemodSetProgram(m_CardIndex, Filename);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }


        /// <summary>
        /// The lock is taken here and then taken again by TunerFrequencyHz and DemodSetAcquire,
        /// which works because the Mutex is re-entrant on the same thread. The settings argument is
        /// never used.
        /// </summary>
        public int TuneChannel(Solvelix.Products.VelnoTra.Settings.DemodChannel channel, Solvelix.Products.VelnoTra.Settings.AdditionalDeviceSettings settings)
        {
            mutex.WaitOne();
            // A null channel skips tuning, and the method just returns the current frequency.
            if (channel != null)
            {
                this.TunerFrequencyHz = channel.Frequency;
                // Narrowing the enum to short assumes that the ModulationType values are the codes
                // DemodSetAcquire expects.
                this.DemodSetAcquire((short)channel.ModulationType);
            }

            mutex.ReleaseMutex();
            // Read back after the release, so a concurrent tune could change the frequency before
            // this read.
            return this.TunerFrequencyHz;
        }

        public bool DemodStatusQSR
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusQSR(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusQSE
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusQSE(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public string DemodStatusEqMode
        {
            get
            {
                mutex.WaitOne();
                System.String functionReturnValue = Board1043API.B1043GetDemodStatusEqMode(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusOLock
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusOLock(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Refreshes status set 1 at most once per 250 ms before reading the frame-lock flag.
        /// DemodGetStatus1 stamps lastChannelUpdate.
        /// </summary>
        public bool DemodStatusFLock
        {
            get
            {
                bool functionReturnValue;
                TimeSpan DiffTime = DateTime.Now.Subtract(this.lastChannelUpdate);
                mutex.WaitOne();
                if (DiffTime.TotalMilliseconds > channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                }
                functionReturnValue = Board1043API.B1043GetDemodStatusFLock(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Uses the same throttled refresh as DemodStatusFLock. Together they give IsLocked its
        /// frame-lock and Reed-Solomon-lock results.
        /// </summary>
        public bool DemodStatusRLock
        {
            get
            {
                bool functionReturnValue;
                TimeSpan DiffTime = System.DateTime.Now.Subtract(this.lastChannelUpdate);
                mutex.WaitOne();
                if (DiffTime.TotalMilliseconds > channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                }
                functionReturnValue = Board1043API.B1043GetDemodStatusRLock(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusTI
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusTI(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusARI
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusARI(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusFA
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusFA(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusAQI
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusAQI(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public bool DemodStatusNTE
        {
            get
            {
                mutex.WaitOne();
                System.Boolean functionReturnValue = Board1043API.B1043GetDemodStatusNTE(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusEstSNR
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusEstSNR(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public long DemodStatusTunerFreq
        {
            get
            {
                mutex.WaitOne();
                System.Int64 functionReturnValue = Board1043API.B1043GetDemodStatusTunerFreq(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public long DemodStatusSymRate
        {
            get
            {
                mutex.WaitOne();
                System.Int64 functionReturnValue = Board1043API.B1043GetDemodStatusSymRate(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// The setter does nothing; the symbol rate comes only from the demodulator status.
        /// </summary>
        public long SymbolRate
        {
            get
            {
                System.Int64 SymbolRate = 0;
                TimeSpan DiffTime = System.DateTime.Now.Subtract(lastChannelUpdate);
                mutex.WaitOne();
                try
                {
                    if (DiffTime.TotalMilliseconds > channelUpdateInterval)
                    {
                        this.DemodGetStatus1();
                    }
                    SymbolRate = Board1043API.B1043GetDemodStatusSymRate(m_CardIndex);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
                return SymbolRate;
            }
            set
            {
            }
        }

        public short DemodStatusSymOffset
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusSymOffset(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusSymError
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusSymError(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public long DemodStatusIfFreq
        {
            get
            {
                mutex.WaitOne();
                System.Int64 functionReturnValue = Board1043API.B1043GetDemodStatusIfFreq(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusIfOffset
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusIfOffset(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusIfError
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusIfError(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public long DemodStatusNtscFilter
        {
            get
            {
                mutex.WaitOne();
                System.Int64 functionReturnValue = Board1043API.B1043GetDemodStatusNtscFilter(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusNtscOffset
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusNtscOffset(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusNtscError
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusNtscError(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusAgcIntLevel
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusAgcIntLevel(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusAgcExtLevel
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusAgcExtLevel(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public string DemodStatusModeType
        {
            get
            {
                mutex.WaitOne();
                System.String functionReturnValue = Board1043API.B1043GetDemodStatusModeType(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusCErrors
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusCErrors(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public short DemodStatusUErrors
        {
            get
            {
                mutex.WaitOne();
                System.Int16 functionReturnValue = Board1043API.B1043GetDemodStatusUErrors(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public long DemodStatusBErrors
        {
            get
            {
                mutex.WaitOne();
                System.Int64 functionReturnValue = Board1043API.B1043GetDemodStatusBErrors(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        public long DemodStatusPN23Errors
        {
            get
            {
                mutex.WaitOne();
                System.Int64 functionReturnValue = Board1043API.B1043GetDemodStatusPN23Errors(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Always null, so callers must handle a missing settings object.
        /// </summary>
        public Solvelix.Products.VelnoTra.Settings.AdditionalDeviceSettings DeviceSettings
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Begins recording and receiving from the RF input.
        /// </summary>
        /// <param name="FileName">the file where we wish to record too</param>
        /// <param name="lngPackets">bitrate for completion of the record function</param>
        /// <returns>true if success, otherwise false</returns>
        public bool ExecuteRecord(string FileName, long lngPackets)
        {
            // Creates the target directory if it is missing. Recording is then attempted in the
            // finally block, which runs whether or not directory creation succeeded.
            bool functionReturnValue = false;
            mutex.WaitOne();
            try
            {
                FileInfo fInfo = new FileInfo(FileName);
                if (!fInfo.Directory.Exists)
                {
                    Directory.CreateDirectory(fInfo.Directory.ToString());
                }
            }
            catch (Exception)
            {
                // Any directory failure (missing, a file in the way, no access, invalid name).
                // This false is always overwritten by the finally block, so a directory failure
                // does not, by itself, make the method return false.
                functionReturnValue = false;
            }
            finally
            {
                try
                {
                    functionReturnValue = Board1043API.B1043ExecuteRecord(m_CardIndex, FileName, lngPackets);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Stops the function execution async call thread from sending data.
        /// </summary>
        public void ExecuteStop()
        {
            mutex.WaitOne();
            Board1043API.B1043ExecuteStop(m_CardIndex);
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Sets the recording state and start recording from the current
        /// data that is being streamed.
        /// </summary>
        /// <param name="RecordOn"></param>
        public void SetRecordState(bool RecordOn)
        {
            mutex.WaitOne();
            Board1043API.B1043SetRecordState(m_CardIndex, RecordOn);
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Returns how much data is left to be recorded.
        /// </summary>
        public long RecordPosition()
        {
            mutex.WaitOne();
            System.Int64 functionReturnValue = Board1043API.B1043GetRecordPosition(m_CardIndex);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Reads data from the on-board flash memory.
        /// </summary>
        /// <param name="Address">The FPGA FLASH address location.</param>
        /// <param name="Data">Returned data at the read location.</param>
        /// <param name="Length">How much data to read (in words, 2 bytes per word)</param>
        public long FlashRead(long Address, out short[] Data, long Length)
        {
            mutex.WaitOne();
            // The native layer fills the Data array. Length counts 16-bit words, so 2 bytes per
            // word.
            Data = new short[Length];
            System.Int64 functionReturnValue = Board1043API.B1043FlashRead(m_CardIndex, Address, Data, Length);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Writes data from the on-board flash memory.
        /// </summary>
        /// <param name="Address">The FPGA FLASH address location where the code will be written (must be in 128k byte increments.</param>
        /// <param name="Data">Returned data at the write location.</param>
        /// <param name="Length">How much data to write (in words, 2 bytes per word)</param>
        public long FlashWrite(long Address, ref short[] Data, long Length)
        {
            mutex.WaitOne();
            // The documentation requires the address to be on a 128 KB boundary. This wrapper does
            // not check it.
            System.Int64 functionReturnValue = Board1043API.B1043FlashWrite(m_CardIndex, Address, Data, Length);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Erases all of the data located within a specified sector of the on-board flash memory.
        /// </summary>
        public void FlashErase()
        {
            mutex.WaitOne();
            Board1043API.B1043FlashErase(m_CardIndex);
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Retrieves three version numbers.
        /// </summary>
        /// <param name="DllVersion">the version of the 1043 DLL.</param>
        /// <param name="DriverVersion">version of the 1043 driver.</param>
        /// <param name="XilinxVersion">version of the firmware</param>
        public void BoardVersions(out int DllVersion, out int DriverVersion, out int XilinxVersion)
        {
            mutex.WaitOne();
            Board1043API.B1043Versions(m_CardIndex, out DllVersion, out DriverVersion, out XilinxVersion);
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        public string DeviceName
        {
            get
            {
                // A fixed name that is not read from the board.
                return "DTA-134";
            }
        }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        public long DeviceSerial
        {
            get
            {
                mutex.WaitOne();
                // Defaults to 0 and stays 0 if the native call leaves it unset. The native result
                // is ignored.
                long functionReturnValue = 0;
                Board1043API.B1043GetSerialNumber(m_CardIndex, out functionReturnValue);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Gets the calibration date.
        /// </summary>
        public System.DateTime DeviceCalDate
        {
            get
            {
                mutex.WaitOne();
                System.DateTime functionReturnValue;
                long calTime;
                System.Boolean getCalTimeSuccess = Board1043API.B1043GetCalTime(m_CardIndex, out calTime);
                if (getCalTimeSuccess)
                {
                    // calTime is taken as Unix seconds. The cast to int keeps this within the
                    // 32-bit range, so for example 86400 gives 1970-01-02.
                    functionReturnValue = new System.DateTime(1970, 1, 1).Add(new System.TimeSpan(0, 0, (int)calTime));
                }
                else
                {
                    // On failure, default(DateTime) is returned, which is 0001-01-01.
                    functionReturnValue = new System.DateTime();
                }
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// save the state of the equalization option from the UI
        /// </summary>
        private bool eqEnabled = true;

        /// <summary>
        /// Gets or sets whether the demodulator should attempt equalization.
        /// </summary>
        public bool EqEnabled
        {
            get
            {
                return eqEnabled;
            }
            set
            {
                // Turning equalization on also turns auto-reacquire on, and turning it off also
                // turns auto-reacquire off. The disable flag is the inverse of value.
                this.DemodSetAutoReAcq(value);
                this.DemodDisableEq = !value;
                // This is only a cached copy of what was last set. The getter never queries the
                // board.
                eqEnabled = value;
            }
        }

        /// <summary>
        /// Returns the RF Level
        /// </summary>
        public double RfChannelLevel
        {
            get
            {
                double functionReturnValue = 0;
                mutex.WaitOne();
                try
                {
                    functionReturnValue = Board1043API.B1043GetChannelLevel(m_CardIndex);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Returns the pilot level
        /// </summary>
        public double RfPilotLevel
        {
            get
            {

                mutex.WaitOne();
                // Both levels are read under one lock, so they come from the same moment. For
                // example, a narrowband level of -10 and a channel level of -4 give a pilot level
                // of -6.
                double measuredChannelLevel = Board1043API.B1043GetChannelLevel(m_CardIndex);
                double measuredNbLevel = Board1043API.B1043GetNbLevel(m_CardIndex);
                double retPilotLevel = measuredNbLevel - measuredChannelLevel;
                mutex.ReleaseMutex();
                return retPilotLevel;
            }
        }

        /// <summary>
        /// this device can record
        /// </summary>
        public bool CanRecord
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// retrieves the version string including the major, minor and release version
        /// </summary>
        public string Version
        {
            get
            {
                // Reports the version of this wrapper assembly, not the board or driver versions.
                Version ver = Assembly.GetExecutingAssembly().GetName().Version;
                return ver.ToString();
            }
        }

        /// <summary>
        /// retrieves the Evm value.
        /// </summary>
        public double Evm
        {
            get
            {
                // Because lastEstSnrTime is never updated, this branch runs on every call.
                TimeSpan diffTime = DateTime.Now.Subtract(lastEstSnrTime);
                if (diffTime.TotalMilliseconds > channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                    // The raw SNR is in 1/256 dB units; for example, 5120 / 256 gives 20 dB.
                    lastEstSnr = DemodStatusEstSNR / 256.0;
                }
                // The dB value is converted to a linear factor and scaled. For example, 20 dB
                // gives 65.47 × 0.1 × 1.414, which is about 9.26.
                return 65.47 * Math.Pow(10, (-lastEstSnr / 20)) * Math.Sqrt(2);
            }
        }

        /// <summary>
        /// retrieves the MER value.
        /// </summary>
        public double Mer
        {
            get
            {

                TimeSpan diffTime = System.DateTime.Now.Subtract(lastEstSnrTime);
                if (diffTime.TotalMilliseconds > channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                    lastEstSnr = DemodStatusEstSNR / 256.0;
                    // A linear correction is applied to the SNR: 24 dB becomes 24 + 9/3 = 27.
                    // Values below 15 are lowered; for example, 12 becomes 11.
                    lastEstSnr = lastEstSnr + (lastEstSnr - 15) / 3;
                }
                // lastEstSnr is shared with Evm and Margin. When no refresh happens, Evm can end
                // up reading the value that Mer has already corrected.
                return lastEstSnr;
            }
        }

        /// <summary>
        /// Margin read from SNR.
        /// </summary>
        public double Margin
        {
            get
            {
                TimeSpan diffTime = System.DateTime.Now.Subtract(lastEstSnrTime);
                if (diffTime.TotalMilliseconds > channelUpdateInterval)
                {
                    this.DemodGetStatus1();
                    // This writes the uncorrected SNR into lastEstSnr, and then Mer refreshes and
                    // corrects it again. The margin is the corrected value minus 15.2; for
                    // example, 27 gives 11.8.
                    lastEstSnr = DemodStatusEstSNR / 256.0;
                }
                return Mer - 15.2;
            }
        }

        /// <summary>
        /// return wether we are locked or not.
        /// </summary>
        public Solvelix.Products.VelnoTra.Settings.Types.LockMode IsLocked
        {

            get
            {
                Solvelix.Products.VelnoTra.Settings.Types.LockMode retVal = Settings.Types.LockMode.Unlocked;
                // The lock is held across both status reads, so the frame-lock and RS-lock flags
                // come from a single refresh and not from two separate ones.
                mutex.WaitOne();
                try
                {
                    // RsLock is reported only when frame lock is also present. RS lock on its own
                    // reads as None.
                    if (DemodStatusFLock)
                    {
                        retVal = Settings.Types.LockMode.FrameLock;
                        if (DemodStatusRLock)
                        {
                            retVal = Settings.Types.LockMode.Locked;
                        }
                    }
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
                return retVal;
            }
        }

        public bool DemodDisableEq
        {
            set
            {
                mutex.WaitOne();
                Board1043API.B1043DemodDisableEq(m_CardIndex, value);
                mutex.ReleaseMutex();

            }
        }

        /// <summary>
        /// DoesExist checks whether the board is present.
        /// </summary>
        public bool DoesExist()
        {

            bool retVal = false;
            // Unlike the other members, this waits at most 5 s for the lock. If the wait times
            // out, it reports the board as absent rather than blocking.
            if (mutex.WaitOne(5000))
            {
                retVal = Board1043API.B1043DoesExist(m_CardIndex);
                mutex.ReleaseMutex();
            }

            return retVal;

        }

        public bool IsDongled
        {
            get
            {
                return Board1043API.B1043IsDongled(m_CardIndex);
            }
        }

        public bool DongleBoard(string dongleXml)
        {
            return Board1043API.B1043DongleBoard(m_CardIndex, dongleXml);
        }

        public bool GetRawTaps(out short[] tapsArray, short tapsArrayLength)
        {
            tapsArray = new short[tapsArrayLength];
            mutex.WaitOne();
            System.Boolean functionReturnValue;
            unsafe
            {
                fixed (short* ptr = tapsArray)
                    functionReturnValue = Board1043API.B1043GetRawTaps(m_CardIndex, ptr, tapsArrayLength);
            }
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        public bool GetCorrectedTaps(out short[] tapsArray, short tapsArrayLength)
        {
            tapsArray = new short[tapsArrayLength];
            mutex.WaitOne();
            System.Boolean functionReturnValue;
            unsafe
            {
                fixed (short* ptr = tapsArray)
                    functionReturnValue = Board1043API.B1043GetCorrectedTaps(m_CardIndex, ptr, tapsArrayLength);
            }
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        ///  set the last connected time so we can not allow other then that client.
        /// </summary>
        public void InformOfConnection()
        {
            // Only the timestamp is set here. Nothing in this class compares it against other
            // clients.
            lastConnectedTime = System.DateTime.Now;
            this.IsConnected = true;
        }

        public void Disconnect()
        {
            //set the connected time to 0 so that we can recieve another connection
            lastConnectedTime = new DateTime(1);
            this.IsConnected = false;
        }

        public System.DateTime DeviceEqDate
        {
            get
            {
                // Always DateTime tick 0; this board gives no equalizer date.
                System.DateTime functionReturnValue = new System.DateTime(0);				// default return value
                return functionReturnValue;
            }
        }

        public double RfNbLevel
        {
            get
            {
                mutex.WaitOne();
                double functionReturnValue = Board1043API.B1043GetNbLevel(m_CardIndex);
                mutex.ReleaseMutex();
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Not supported: the ref arguments are left unchanged and the result is always false.
        /// </summary>
        public bool GetLevels(ref double rfLevel, ref double nbLevel, ref double pilotLevel)
        {
            return false;
        }

        public bool GetSweepLevels(ref double rfLevel, ref double nbLevel)
        {
            return false;
        }

        private bool m_IsConnected = false;
        public bool IsConnected
        {
            set
            {
                m_IsConnected = value;
            }
            get
            {
                return m_IsConnected;
            }
        }

        public Solvelix.Products.VelnoTra.Settings.Types.DemodType DeviceModel
        {
            get
            {
                return Solvelix.Products.VelnoTra.Settings.Types.DemodType.DTA134;
            }
        }

        public void EnableReadings(bool bEnable)
        {
        }

        /// <summary>
        /// Reads the demodulator's SNR estimate, in the same 1/256 dB units Evm reads. The board
        /// has one carrier, so carrier stays 0.
        /// </summary>
        public SnrMeasurement GetSnr()
        {
            SnrMeasurement snrMeasurement = new SnrMeasurement();
            this.DemodGetStatus1();
            snrMeasurement.snr = DemodStatusEstSNR / 256.0;
            return snrMeasurement;
        }

        /// <summary>
        /// Not supported: this overload does not tune and always returns 0.
        /// </summary>
        public int TuneChannel(int frequency, Solvelix.Products.VelnoTra.Settings.Types.ModulationType modType, int bandwidth)
        {
            return 0;

        }

        public bool EnableSignalMonitor(bool bEnable)
        {
            return false;
        }

        private int GetTapsNum(bool isQam)
        {
            return 0;
        }

        public double GetEqData(short[] echoTaps, bool isQam)
        {
            return 0;
        }

        public void GetEqEchoChartData(short[] echoTaps, bool isQam, int symbolRate, ref double[,] array)
        {
        }

        public void GetEqEchoGridRange(ref int min, ref int max, bool IsQam)
        {
        }

        public void CreateTapsFile(string strTapsFileName, System.Globalization.CultureInfo cultureInfo, short[] echoTaps, bool IsQam)
        {
        }

        public Solvelix.Products.VelnoTra.Settings.Types.ModulationType SetModulationType(Solvelix.Products.VelnoTra.Settings.Types.ModulationType modType, int bandwidth)
        {
            return Settings.Types.ModulationType.VSB8;
        }

        public float GetMerTest()
        {
            return 0;
        }

        public System.Boolean SetGenericFunction(string csvData)
        {
            return false;
        }

        public string GetGenericFunction(string csvData, string returnBuffer, int length)
        {
            return "";
        }

        public bool GetDemodStatus()
        {
            return false;
        }

        public System.Int32 IoRfAttenuationEx
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public Solvelix.Products.VelnoTra.Settings.Types.DifferentialDecoder DifferentialDecoder
        {
            get
            {
                return Solvelix.Products.VelnoTra.Settings.Types.DifferentialDecoder.Off;
            }
            set
            {
            }
        }

        public Solvelix.Products.VelnoTra.Settings.Types.InterleaverDepth InterleaverDepth
        {
            get
            {
                return Settings.Types.InterleaverDepth.NoneUndefined;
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

        public int vid
        {
            get
            {
                // Fixed USB vendor ID, reported as a constant and not read from the device.
                return 0x1297;
            }
        }

        public int pid
        {
            get
            {
                // Fixed USB product ID, reported as a constant.
                return 0x0224;
            }
        }

        private Solvelix.Products.VelnoTra.Settings.ChannelPlan m_RemoteChannelPlan = new Settings.ChannelPlan();
        public Solvelix.Products.VelnoTra.Settings.ChannelPlan remoteChannelPlan
        {
            get
            {
                return m_RemoteChannelPlan;
            }
        }

        private Solvelix.Products.VelnoTra.Settings.ChannelPlan m_RemoteSettingsChannelPlan = new Settings.ChannelPlan();
        public Solvelix.Products.VelnoTra.Settings.ChannelPlan remoteSettingsChannelPlan
        {
            get
            {
                return m_RemoteSettingsChannelPlan;
            }
        }

        private Solvelix.Products.VelnoTra.Settings.Profiles m_RemoteProfile = new Settings.Profiles();
        public Solvelix.Products.VelnoTra.Settings.Profiles remoteProfile
        {
            get
            {
                return m_RemoteProfile;
            }
        }

        /// <summary>
        /// All three remote settings objects are pointed at the same directory so that they stay
        /// consistent.
        /// </summary>
        public void SetRemoteDirectory(string dir)
        {
            this.m_RemoteProfile.DefaultDir = dir;
            this.m_RemoteChannelPlan.DefaultDir = dir;
            this.m_RemoteSettingsChannelPlan.DefaultDir = dir;
        }

        public int GetBitrate()
        {
            return 0;
        }

        public bool Unlicense()
        {
            return false;
        }

        public void SetFreezeAttenuation(bool freeze)
        {
        }

        /// <summary>
        /// Turns statistics polling on or off.  This is primarily used for board-level control.
        /// </summary>
        public bool StatisticsPollingEnable(bool Enable)
        {
            bool functionReturnValue = false;
            mutex.WaitOne();
            // Board-level switch for statistics polling. Its result does not affect the 250 ms
            // status cache in this class.
            functionReturnValue = Board1043API.B1043StatisticsPollingEnable(this.m_CardIndex, Enable);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

        /// <summary>
        /// Returns whether polling is turned on or off.  This is primarily used for board-level control.
        /// </summary>
        public bool IsStatisticsPollingEnabled()
        {
            bool functionReturnValue = false;
            mutex.WaitOne();
            functionReturnValue = Board1043API.B1043IsStatisticsPollingEnabled(this.m_CardIndex);
            mutex.ReleaseMutex();
            return functionReturnValue;
        }

    }

}
