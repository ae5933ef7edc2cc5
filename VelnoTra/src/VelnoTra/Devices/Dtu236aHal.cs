/*
 * Drives one DTU-236A receiver through the DTAPI channel m_TsIn: it attaches by card index or
 * serial number, sets the demodulator IF, and builds the PSoC helper and the dual tuner on the
 * shared I2C wrapper. After that it exposes tuning, level readings, recording, demodulator status
 * and an EEPROM licence block. The licence block is written, cleared and checked with raw I2C
 * transfers. Scan type 6 runs a separate spectrum scan on a worker thread. For each frequency step
 * the worker closes a loop over attenuator and AGC until the narrowband RSSI falls in a target
 * window, then reports a level in tenths of dBmV. Initialize must succeed before any call that
 * touches m_PsocDevice or m_Tuner, because only SetUpCard creates them. Multi-transfer I2C
 * sequences are bracketed by I2cLock/I2cUnlock, and m_ThreadLock, m_Go and m_Signal coordinate the
 * scan worker with StartSpectrum and StopSpectrum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using DTAPINET;
using VelnoTra.Devices.Calibration.Dtu236a;
using VelnoTra.Devices.Shared;
using VelnoTra.Devices.Shared.Demod;
using VelnoTra.Devices.Shared.Record;
using VelnoTra.Devices.Shared.Tuners;
using VelnoTra.Settings.Types;


namespace VelnoTra.Devices
{
    /// <summary>
    /// This class implements the communication to the demodulator and the tuner on
    /// a DTU-236A.
    /// </summary>
    public class Dtu236aHal
    {
        #region Constants

        private const DemodType DEMOD_TYPE = DemodType.DTU_236A;

        /// <summary>
        /// I2C bus addresses of EEPROM devices; DongleBoard, Unlicense, IsDongled and IsDongledTemp
        /// all read and write through the first address.
        /// </summary>
        private const byte IIC_ADDR_ADDR_EEPROM_1 = 0xA8;
        private const byte IIC_ADDR_ADDR_EEPROM_2 = 0xAA;
        private const byte IIC_ADDR_ADDR_EEPROM_3 = 0xAE;

        private const Int32 CARRIER_OFFSET = 1750000;

        /// <summary>
        /// Size of the m_SerialNumbers slot table; a slot's position is the card index that
        /// DoesExist and GetCardIndex report.
        /// </summary>
        private const Int32 MAX_CARDS = 6;
        /// <summary>
        /// Passed to the demodulator's SetIf in SetUpCard before the tuner is created.
        /// </summary>
        private const UInt32 IF_CENTER_FREQ = 6000000;		//OFDM Demod IF requirement (6MHz)
        /// <summary>
        /// When the first byte of the licence block equals this flag, the block holds UTF-8 serial
        /// text from byte 1 onward and expiry bytes at the indices below; any other first byte
        /// selects the UTF-16 layout starting at byte 0.
        /// </summary>
        private const Int32 TEMP_FLAG = 165;//Decimal = 0xA5
        /// <summary>
        /// Offsets of the expiry day, month and year bytes inside the 20-byte licence block; the
        /// year byte is added to CENTURY, so a year byte of 5 gives year 2005.
        /// </summary>
        private const Int32 DAY_INDEX = 11;
        private const Int32 MONTH_INDEX = 12;
        private const Int32 YEAR_INDEX = 13;
        private const Int32 CENTURY = 2000;
        #endregion Constants

        #region Member attributes
        /// <summary>
        /// Serialises AttachToPort, so a detach followed by an attach cannot interleave with
        /// another attach.
        /// </summary>
        private Object m_Lock = new Object();
        /// <summary>
        /// Auto-reset gate the scan worker waits on before doing anything; StartSpectrum sets it
        /// after m_Signal is Work, and StopSpectrum sets it when asking the worker to quit.
        /// </summary>
        private EventWaitHandle m_Go = new AutoResetEvent(false);
        /// <summary>
        /// Guards m_Signal between the scan worker, StartSpectrum and StopSpectrum.
        /// </summary>
        private readonly object m_ThreadLock = new object();
        
        /// <summary>
        /// Created only in SetUpCard, so GetWbLevel, GetNbLevel, EnableEepromWrite,
        /// SetIoRfAttenuation and the scan all need a successful Initialize first.
        /// </summary>
        private PsocDevice m_PsocDevice;

        /// <summary>
        /// Created at most once by InitializeTuner; a non-null value makes later InitializeTuner
        /// calls return false.
        /// </summary>
        private DualTuner m_Tuner;

        /// <summary>
        /// Result of the most recent IsDongled check.
        /// </summary>
        private Boolean m_Dongled;

        /// <summary>
        /// Digits of the VPD "EC" field as a number, filled in by FinishInit.
        /// </summary>
        private UInt32 m_BoardRevision;
        /// <summary>
        /// Fixed-length table of MAX_CARDS device serials; 0 marks a free slot, and a serial keeps
        /// its slot for as long as the device stays listed.
        /// </summary>
        private List<Int64> m_SerialNumbers;

        /// <summary>
        /// Recording engine built on m_DtuChannel; the Record region only forwards calls to it.
        /// </summary>
        public RecordProcess m_Record;
        private DtuChannel m_DtuChannel;
        public Demod m_Demod;

        public DtDevice m_DtDevice;
        /// <summary>
        /// Main input channel; demodulator access, I2C transfers, statistics, tuner frequency and
        /// the DTAPI spectrum scan all go through it once AttachToPort has attached it.
        /// </summary>
        private DtInpChannel m_TsIn;
        /// <summary>
        /// Second channel object, handed by reference to DtuChannel for recording.
        /// </summary>
        private DtInpChannel m_TsInExclusive;
        /// <summary>
        /// I2C wrapper over m_TsIn, shared by the demodulator, PSoC device, tuner and DtuChannel.
        /// </summary>
        public I2cCommDecTec m_I2c;

        /// <summary>
        /// Tuning range in Hz; HwSetTunerFrequencyHz does not tune outside it, and
        /// GetTunerFrequencyHz falls back to the lower bound.
        /// </summary>
        public int m_MinFrequency;

        public int m_MaxFrequency;

        /// <summary>
        /// Cached tuner frequency in Hz; 0 means not yet known, which makes GetTunerFrequencyHz
        /// query the channel.
        /// </summary>
        public int m_Frequency;

        /// <summary>
        /// Stored by DemodSetAcquire; SetFrequencyDependentOverrides uses it to choose the 6 MHz or
        /// 8 MHz shift table.
        /// </summary>
        public Bandwidth m_Bandwidth;

        /// <summary>
        /// Type number passed to AttachToType; it matches what GetTypeNumber returns for DTU_236A.
        /// </summary>
        public Int32 m_DtuType;

        private DeviceTypes.CommunicationErrorCallback m_CommunicationErrorCallback;
        /// <summary>
        /// Event source registered as the channel's demodulator callback by
        /// RegisterDemodEventsFunction.
        /// </summary>
        private DemodEvents m_demodEvents;
        /// <summary>
        /// Worker that runs StartSpectrumThread for scan type 6; StopSpectrum checks it to decide
        /// between stopping the worker and cancelling a DTAPI scan.
        /// </summary>
        private Thread startSpectrumThread;
        /// <summary>
        /// Work while a custom scan may continue; the worker reads it each loop pass, and it also
        /// decides whether the final event says completed or interrupted.
        /// </summary>
        private processSignal_t m_Signal;

        #region Spectrum Variables
        private enum processSignal_t : int
        {
            Quit = 0,//Done
            Work = 1//Keep going
        }
        /// <summary>
        /// True only while the scan worker holds the I2C lock, so StopSpectrum knows to release it
        /// after aborting the worker.
        /// </summary>
        private Boolean m_I2cLocked;
        /// <summary>
        /// Current attenuator setting during the scan, kept between 0 and 31 by the control loop;
        /// GetNarrowBandLevel adds it back onto each dBm reading.
        /// </summary>
        private Double m_attenuation;
        /// <summary>
        /// Holds the inverted-IF reading at one frequency until the natural-IF reading at the same
        /// frequency is taken and both are merged into one event.
        /// </summary>
        private class RFMeasurement
        {
            public DTAPI_RESULT dtResult;
            public long frequency;
            public long tunedFrequency;
            public double dbm;
        }
        /// <summary>
        /// One calibration point that maps a raw narrowband RSSI count to a level in dBm.
        /// </summary>
        public struct DbmRssiPair
        {
            public DbmRssiPair(double dbm, double rssi)
            {
                Dbm = dbm;
                Rssi = rssi;
            }

            public double Dbm;
            public double Rssi;
        }
        
        /// <summary>
        /// Calibration table used when the AGC DAC reads back 60; rows run from strongest to
        /// weakest, with RSSI falling as dBm falls, which the linear search in ConvertRssiToDbm
        /// depends on.
        /// </summary>
        private DbmRssiPair[] dbmRssi60T2 =
		{
			new DbmRssiPair((double)(  -21.0), (double)( -1451.0)),
			new DbmRssiPair((double)(  -22.0), (double)( -1475.0)),
			new DbmRssiPair((double)(  -23.0), (double)( -1500.0)),
			new DbmRssiPair((double)(  -24.0), (double)( -1540.0)),
			new DbmRssiPair((double)(  -25.0), (double)( -1593.0)),
			new DbmRssiPair((double)(  -26.0), (double)( -1652.0)),
			new DbmRssiPair((double)(  -27.0), (double)( -1753.0)),
			new DbmRssiPair((double)(  -28.0), (double)( -1826.0)),
			new DbmRssiPair((double)(  -29.0), (double)( -1888.0)),
			new DbmRssiPair((double)(  -30.0), (double)( -1942.0)),
			new DbmRssiPair((double)(  -31.0), (double)( -2013.0)),
			new DbmRssiPair((double)(  -32.0), (double)( -2091.0)),
			new DbmRssiPair((double)(  -33.0), (double)( -2155.0)),
			new DbmRssiPair((double)(  -34.0), (double)( -2212.0)),
			new DbmRssiPair((double)(  -35.0), (double)( -2280.0)),
			new DbmRssiPair((double)(  -36.0), (double)( -2350.0)),
			new DbmRssiPair((double)(  -37.0), (double)( -2415.0)),
			new DbmRssiPair((double)(  -38.0), (double)( -2480.0)),
			new DbmRssiPair((double)(  -39.0), (double)( -2540.0)),
			new DbmRssiPair((double)(  -40.0), (double)( -2606.0)),
			new DbmRssiPair((double)(  -41.0), (double)( -2668.0)),
			new DbmRssiPair((double)(  -42.0), (double)( -2733.0)),
			new DbmRssiPair((double)(  -43.0), (double)( -2792.0)),
			new DbmRssiPair((double)(  -44.0), (double)( -2850.0)),
			new DbmRssiPair((double)(  -45.0), (double)( -2912.0)),
			new DbmRssiPair((double)(  -46.0), (double)( -2980.0)),
			new DbmRssiPair((double)(  -47.0), (double)( -3030.0)),
			new DbmRssiPair((double)(  -48.0), (double)( -3090.0)),
			new DbmRssiPair((double)(  -49.0), (double)( -3149.0)),
			new DbmRssiPair((double)(  -50.0), (double)( -3200.0)),
			new DbmRssiPair((double)(  -51.0), (double)( -3251.0)),
			new DbmRssiPair((double)(  -52.0), (double)( -3300.0)),
			new DbmRssiPair((double)(  -53.0), (double)( -3344.0)),
			new DbmRssiPair((double)(  -54.0), (double)( -3382.0)),
			new DbmRssiPair((double)(  -55.0), (double)( -3420.0)),
			new DbmRssiPair((double)(  -56.0), (double)( -3450.0)),
			new DbmRssiPair((double)(  -57.0), (double)( -3480.0)),
			new DbmRssiPair((double)(  -58.0), (double)( -3506.0)),
			new DbmRssiPair((double)(  -59.0), (double)( -3526.0)),
			new DbmRssiPair((double)(  -60.0), (double)( -3542.0)),
			new DbmRssiPair((double)(  -61.0), (double)( -3557.0))
		};
        /// <summary>
        /// Table for AGC 90; it covers a band about 20 dB weaker than the AGC 60 table, and keeps
        /// the same descending order.
        /// </summary>
        private DbmRssiPair[] dbmRssi90T2 =
		{
            new DbmRssiPair((double)(  -41.0), (double)( -1516.0)),
            new DbmRssiPair((double)(  -42.0), (double)( -1535.0)),
            new DbmRssiPair((double)(  -43.0), (double)( -1590.0)),
            new DbmRssiPair((double)(  -44.0), (double)( -1648.0)),
            new DbmRssiPair((double)(  -45.0), (double)( -1705.0)),
            new DbmRssiPair((double)(  -46.0), (double)( -1784.0)),
            new DbmRssiPair((double)(  -47.0), (double)( -1860.0)),
            new DbmRssiPair((double)(  -48.0), (double)( -1940.0)),
            new DbmRssiPair((double)(  -49.0), (double)( -2002.0)),
            new DbmRssiPair((double)(  -50.0), (double)( -2072.0)),
            new DbmRssiPair((double)(  -51.0), (double)( -2137.0)),
            new DbmRssiPair((double)(  -52.0), (double)( -2205.0)),
            new DbmRssiPair((double)(  -53.0), (double)( -2275.0)),
            new DbmRssiPair((double)(  -54.0), (double)( -2335.0)),
            new DbmRssiPair((double)(  -55.0), (double)( -2400.0)),
            new DbmRssiPair((double)(  -56.0), (double)( -2465.0)),
            new DbmRssiPair((double)(  -57.0), (double)( -2530.0)),
            new DbmRssiPair((double)(  -58.0), (double)( -2590.0)),
            new DbmRssiPair((double)(  -59.0), (double)( -2650.0)),
            new DbmRssiPair((double)(  -60.0), (double)( -2711.0)),
            new DbmRssiPair((double)(  -61.0), (double)( -2780.0)),
            new DbmRssiPair((double)(  -62.0), (double)( -2848.0)),
            new DbmRssiPair((double)(  -63.0), (double)( -2906.0)),
            new DbmRssiPair((double)(  -64.0), (double)( -2965.0)),
            new DbmRssiPair((double)(  -65.0), (double)( -3025.0)),
            new DbmRssiPair((double)(  -66.0), (double)( -3086.0)),
            new DbmRssiPair((double)(  -67.0), (double)( -3145.0)),
            new DbmRssiPair((double)(  -68.0), (double)( -3200.0)),
            new DbmRssiPair((double)(  -69.0), (double)( -3250.0)),
            new DbmRssiPair((double)(  -70.0), (double)( -3298.0)),
            new DbmRssiPair((double)(  -71.0), (double)( -3342.0)),
            new DbmRssiPair((double)(  -72.0), (double)( -3385.0)),
            new DbmRssiPair((double)(  -73.0), (double)( -3422.0)),
            new DbmRssiPair((double)(  -74.0), (double)( -3451.0)),
            new DbmRssiPair((double)(  -75.0), (double)( -3477.0)),
            new DbmRssiPair((double)(  -76.0), (double)( -3505.0)),
            new DbmRssiPair((double)(  -77.0), (double)( -3524.0)),
            new DbmRssiPair((double)(  -78.0), (double)( -3541.0)),
            new DbmRssiPair((double)(  -79.0), (double)( -3556.0)),
            new DbmRssiPair((double)(  -80.0), (double)( -3567.0)),
            new DbmRssiPair((double)(  -81.0), (double)( -3580.0))
		};
        /// <summary>
        /// Table for AGC 112, the weakest-signal range; the scan starts on this AGC and moves
        /// toward 90 and 60 when the signal is too strong even at full attenuation.
        /// </summary>
        private DbmRssiPair[] dbmRssi112T2 =
		{
            new DbmRssiPair((double)(  -56.0), (double)( -1537.0)),
            new DbmRssiPair((double)(  -57.0), (double)( -1578.0)),
            new DbmRssiPair((double)(  -58.0), (double)( -1623.0)),
            new DbmRssiPair((double)(  -59.0), (double)( -1679.0)),
            new DbmRssiPair((double)(  -60.0), (double)( -1742.0)),
            new DbmRssiPair((double)(  -61.0), (double)( -1815.0)),
            new DbmRssiPair((double)(  -62.0), (double)( -1886.0)),
            new DbmRssiPair((double)(  -63.0), (double)( -1952.0)),
            new DbmRssiPair((double)(  -64.0), (double)( -2017.0)),
            new DbmRssiPair((double)(  -65.0), (double)( -2088.0)),
            new DbmRssiPair((double)(  -66.0), (double)( -2162.0)),
            new DbmRssiPair((double)(  -67.0), (double)( -2231.0)),
            new DbmRssiPair((double)(  -68.0), (double)( -2298.0)),
            new DbmRssiPair((double)(  -69.0), (double)( -2365.0)),
            new DbmRssiPair((double)(  -70.0), (double)( -2431.0)),
            new DbmRssiPair((double)(  -71.0), (double)( -2492.0)),
            new DbmRssiPair((double)(  -72.0), (double)( -2558.0)),
            new DbmRssiPair((double)(  -73.0), (double)( -2618.0)),
            new DbmRssiPair((double)(  -74.0), (double)( -2673.0)),
            new DbmRssiPair((double)(  -75.0), (double)( -2734.0)),
            new DbmRssiPair((double)(  -76.0), (double)( -2794.0)),
            new DbmRssiPair((double)(  -77.0), (double)( -2858.0)),
            new DbmRssiPair((double)(  -78.0), (double)( -2909.0)),
            new DbmRssiPair((double)(  -79.0), (double)( -2938.0)),
            new DbmRssiPair((double)(  -80.0), (double)( -3027.0)),
            new DbmRssiPair((double)(  -81.0), (double)( -3085.0)),
            new DbmRssiPair((double)(  -82.0), (double)( -3145.0)),
            new DbmRssiPair((double)(  -83.0), (double)( -3200.0)),
            new DbmRssiPair((double)(  -84.0), (double)( -3250.0)),
            new DbmRssiPair((double)(  -85.0), (double)( -3298.0)),
            new DbmRssiPair((double)(  -86.0), (double)( -3342.0))
		};
        #endregion

        #endregion Member attributes

        #region Constructor / destructor

        /// <summary>
        /// Only builds the object graph and touches no hardware; m_TsIn must exist before the I2C
        /// wrapper, demodulator and DtuChannel that are built on it, and the tuner and PSoC device
        /// are left for SetUpCard.
        /// </summary>
        public Dtu236aHal(Dtu236a dtu236a)
        {
            // Pre-filling MAX_CARDS zero slots lets GetSerialNumberList and DoesExist index the
            // list directly by card index.
            this.m_SerialNumbers = new List<Int64>();
            for (Int32 i = 0; i < MAX_CARDS; i++)
            {
                this.m_SerialNumbers.Add(0);
            }

            this.m_BoardRevision = 0;

            // Tuning range from 44 MHz to 1002 MHz.
            this.m_MinFrequency = 44000000;
            this.m_MaxFrequency = 1002000000;
            this.m_DtuType = 236;
            this.m_DtDevice = new DtDevice();
            this.m_CommunicationErrorCallback = null;

            //Channels
            this.m_TsIn = new DtInpChannel();
            this.m_TsInExclusive = new DtInpChannel();

            //Messages to Iq
            this.m_I2c = new I2cCommDecTec(this.m_TsIn);

            // The demodulator talks over m_I2c and also gets the raw channel for its own DTAPI
            // calls.
            this.m_Demod = new DemodGarleRio(this.m_I2c);
            this.m_Demod.SetDtapiChannel(this.m_TsIn);

            // DtuChannel receives the device and the exclusive channel by reference, so it works
            // on the same objects this class holds.
            this.m_DtuChannel = new DtuChannel(dtu236a, ref this.m_DtDevice, ref this.m_TsInExclusive, this.m_I2c);
            this.m_Record = new RecordProcess(ref this.m_DtuChannel);
            this.m_Frequency = 0;

            this.m_demodEvents = new DemodEvents(DemodType.DTU_236A);
        }

        #endregion Constructor / destructor

        #region Public methods
        
        /// <summary>
        /// FinishInit runs only if attaching by card index succeeded, because &amp;&amp;
        /// short-circuits.
        /// </summary>
        public Boolean Initialize(Int32 cardIndex)
        {
            return this.InitializeCard(cardIndex) && this.FinishInit();
        }

        /// <summary>
        /// Same sequence as the card-index overload, but the device is located by its serial
        /// number.
        /// </summary>
        public Boolean Initialize(Int64 serialNumber)
        {         
            return this.InitializeSerial(serialNumber) && this.FinishInit();
        }
        
        /// <summary>
        /// A failed board revision read is only logged inside GetBoardRevision and does not stop
        /// set-up; only the SetUpCard result decides success.
        /// </summary>
        private Boolean FinishInit()
        {
            this.GetBoardRevision(ref this.m_BoardRevision);

            Boolean result = this.SetUpCard();
            if (!result)
            {
                Console.WriteLine("Dtu236aHal.SetUpCard failed in Dtu236aHal.FinishInit with result: {0}.", result);
            }

            return result;
        }


        /// <summary>
        /// Steps run in a fixed order: demodulator IF, then the PSoC device with its error handler,
        /// then the tuner. An early failure returns before the later objects exist.
        /// </summary>
        private Boolean SetUpCard()
        {
            Boolean result;

            UInt32 ifCenterFrequency = IF_CENTER_FREQ;

            result = this.m_Demod.SetIf(ifCenterFrequency);
            if (!result)
            {
                Console.WriteLine("Demod.SetIf failed in Dtu236aHal.SetUpCard with result: {0}.", result);
                return result;
            }

            // Errors from the PSoC device are routed into FireCommunicationError and so reach any
            // callback set by RegisterCommunicationErrorHandle.
            this.m_PsocDevice = new PsocDevice(this.m_I2c);
            this.m_PsocDevice.RegisterErrorHandler(this.FireCommunicationError);

            result = this.InitializeTuner();
            if (!result)
            {
                Console.WriteLine("Dtu236aHal.InitializeTuner failed in Dtu236aHal.SetUpCard with result: {0}.", result);
                return result;
            }
            Console.WriteLine("Tuner Initialized.");

            return true;

        }

        /// <summary>
        /// Creates the dual tuner once and reports whether it finished its own initialisation;
        /// because a tuner already exists, a second FinishInit on the same instance returns false
        /// here.
        /// </summary>
        private Boolean InitializeTuner()
        {
            if (this.m_Tuner != null)
            {
                return false;
            }

            TunerType_e tunerType = TunerType_e.MxL201Rf;

            this.m_Tuner = new DualTuner(this.m_I2c, tunerType);

            if (this.m_Tuner != null)
            {
                this.m_Tuner.RegisterErrorHandler(this.FireCommunicationError);
                return this.m_Tuner.IsTunerInitialized();
            }
            return false;
        }

        /// <summary>
        /// Returns false until InitializeTuner has run, even though the actual tuning goes through
        /// the channel.
        /// </summary>
        public Boolean SetTunerFrequencyHz(Int32 newFrequency)
        {
            Boolean result = false;
            if (this.m_Tuner != null)
            {
                result = this.HwSetTunerFrequencyHz(newFrequency);
            }

            return result;
        }


        /// <summary>
        /// Selects which IF spectrum orientation the measurement tuner uses, holding the DTAPI I2C
        /// lock around the tuner access; returns false before the tuner exists.
        /// </summary>
        public Boolean InvertMeasurementSpectrum(Boolean invert)
        {
            Boolean result = false;
            this.I2cLock();
            if (this.m_Tuner != null)
            {
                result = this.m_Tuner.InvertMeasurementSpectrum(invert);
            }

            this.I2cUnlock();

            return result;
        }
        /// <summary>
        /// Tunes the measurement path of the dual tuner, not the receive path; the scan worker
        /// calls this for every pass at every frequency.
        /// </summary>
        public Boolean SetMeasurementFrequency(Int32 frequency)
        {
            Boolean result = false;
            this.I2cLock();
            if (this.m_Tuner != null)
            {
                result = this.m_Tuner.SetMeasurementFrequency(frequency);
            }

            this.I2cUnlock();

            return result;
        }

        /// <summary>
        /// The bandwidth is stored before SetFrequencyDependentOverrides runs, because that method
        /// selects its shift table from it. The record mode is set even when acquisition fails.
        /// With syncTuneOnly the tuner frequency is left alone, but the overrides are still
        /// applied. The tuning result itself is not part of the return value.
        /// </summary>
        public Boolean DemodSetAcquire(ModulationType mode, Bandwidth bandwidth, Int32 frequency, Boolean syncTuneOnly)
        {
            Boolean result = this.m_Demod.SetAcquire(mode, syncTuneOnly);

            this.m_Bandwidth = bandwidth;

            this.SetRecMode(mode);

            if (result)
            {
                if (!syncTuneOnly)
                {
                    this.SetTunerFrequencyHz(frequency);
                }
                this.SetFrequencyDependentOverrides(frequency);
            }

            return result;
        }

        /// <summary>
        /// Expects an XmlSerializer document for a byte array. It accepts the licence block only
        /// when the device serial's text is found inside it, then writes the block to the start of
        /// the first EEPROM. The write happens under the I2C lock, with write protection lifted for
        /// its duration.
        /// </summary>
        public Boolean DongleBoard(String xml)
        {
            Int64 serial = 0;
            this.GetSerialNumber(ref serial);
            byte[] serials;
            byte[] masks = { 0x00, 0x00, 0x00, 0x00 };
            Boolean ret = true;
            XmlSerializer ser = new XmlSerializer(typeof(Byte[]));
            StringReader reader = new StringReader(xml);
            Byte[] serialData = ((Byte[])ser.Deserialize(reader));

            // With the flag byte, the serial is compared as UTF-8 text starting at byte 1 (byte 0
            // is the flag). Otherwise it is compared as UTF-16 text from byte 0, so serial 1234 is
            // 4 bytes in the first case and 8 bytes in the second.
            if (serialData[0] == TEMP_FLAG)
            {
                UTF8Encoding encoding = new System.Text.UTF8Encoding();
                serials = encoding.GetBytes("0");                
                Byte[] serialDataText = encoding.GetBytes(serial.ToString());
                Byte[] modData = (Byte[])serialData.Clone();
                // Each byte is XORed with a four-byte repeating mask chosen by index modulo 4
                // before the comparison; the same transform appears in IsDongled.
                for (Int32 i = 0; i < modData.Length; i++)
                {
                    modData[i] ^= masks[i%4];
                }

                for (Int32 i = 0; i < serialDataText.Length; i++)
                {
                    if (serialDataText[i] != modData[i + 1])
                    {
                        ret = false;
                        break;
                    }
                }
            }
            else
            {
                System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
                serials = encoding.GetBytes("0");
                Byte[] serialDataText = encoding.GetBytes(serial.ToString());
                Byte[] modData = (Byte[])serialData.Clone();
                for (Int32 i = 0; i < modData.Length; i++)
                {
                    modData[i] ^= masks[i % 4];
                }

                for (Int32 i = 0; i < serialDataText.Length; i++)
                {
                    if (serialDataText[i] != modData[i])
                    {
                        ret = false;
                        break;
                    }
                }
            }

            if (!ret)
            {
                ret = true;
                for (int i = 0; i < serials.Length; i++)
                {
                    ret = false;
                    break;
                }
            }

            // The I2C lock is taken before write protection is lifted and is held until protection
            // is restored, so no other transfer can reach the EEPROM in between.
            if (ret)
            {
                Boolean result = false;
                // Write serials
                this.I2cLock();
                result = this.EnableEepromWrite(true);
                if (!result)
                {
                    this.FireCommunicationError("Board1187Hal::DongleBoard", "Unable to disableEEPROM write protection");
                    this.I2cUnlock();
                    return false;
                }

                // Two leading offset bytes plus at most 23 licence bytes; a 20-byte licence is
                // written as 22 bytes starting at EEPROM offset 0.
                Byte[] buffer = new Byte[25];
                if (serialData.Length > buffer.Length)
                {
                    this.I2cUnlock();
                    return false;
                }
                buffer[0] = 0x00;
                buffer[1] = 0x00;
                for (int i = 2; i < serialData.Length + 2; ++i)
                {
                    buffer[i] = serialData[i-2];
                }
                
                List<Byte> data = buffer.ToList();
                // Only the offset bytes and the licence bytes are sent; the unused tail of the
                // 25-byte buffer is not written.
                result = this.WriteIic(IIC_ADDR_ADDR_EEPROM_1, data, (serialData.Length+2));
                buffer = data.ToArray();
                if (!result)
                {
                    this.I2cUnlock();
                    return false;
                }

                // Write protection is restored before the lock is released; a failure here is
                // reported as an error and makes the method return false.
                result = this.EnableEepromWrite(false);

                this.I2cUnlock();
                if (!result)
                {
                    this.FireCommunicationError("Board1187Hal::DongleBoard", "Unable to Write to the IoDevice");
                    return false;
                }
            }
            return ret;

        }

        /// <summary>
        /// Writes zero bytes over the licence area. The first two bytes of each transfer are the
        /// EEPROM offset, and the other 20 are data. The method returns true whatever the I2C calls
        /// report.
        /// </summary>
        public Boolean Unlicense()
        {       
            List<Byte> buffer = new List<Byte> { 0x00, 0x00, 0x00, 0x00, 
                                                 0x00, 0x00, 0x00, 0x00, 
                                                 0x00, 0x00, 0x00, 0x00, 
                                                 0x00, 0x00, 0x00, 0x00, 
                                                 0x00, 0x00, 0x00, 0x00, 
                                                 0x00, 0x00 };
            this.I2cLock();
            this.EnableEepromWrite(true);
            this.WriteIic(Convert.ToInt32(IIC_ADDR_ADDR_EEPROM_1), buffer, buffer.Count);
            // Changing only the offset bytes to 0x00, 0x80 repeats the same 20 zero bytes at a
            // second EEPROM location.
            buffer[0] = 0x00;
            buffer[1] = 0x80;
            this.WriteIic(Convert.ToInt32(IIC_ADDR_ADDR_EEPROM_1), buffer, buffer.Count);
            this.EnableEepromWrite(false);
            this.I2cUnlock();

            return true;
        }

        /// <summary>
        /// Writes a zero offset to the first EEPROM, then reads 20 bytes from there. It decides
        /// whether the block carries this device's serial and stores the result in m_Dongled. The
        /// I2C lock covers both transfers, so the read starts at the offset just written.
        /// </summary>
        public Boolean IsDongled()
        {
            List<Byte> serialData = new List<Byte>();
            this.I2cLock();
            List<Byte> offset = new List<Byte> { 0x00, 0x00 };
            WriteIic(IIC_ADDR_ADDR_EEPROM_1, offset, offset.Count);
            ReadIic(IIC_ADDR_ADDR_EEPROM_1, ref serialData, 20);
            this.I2cUnlock();

            // ReadIic always returns exactly the requested 20 entries, so this buffer and the
            // loops below work over 20 bytes.
            Byte[] demodulatedData = new byte[serialData.Count()];
            Byte[] masks = { 0x00, 0x00, 0x00, 0x00 };
            Int64 serial = 0;

            this.GetSerialNumber(ref serial);
            this.m_Dongled = true;
            
            if (serialData[0] == TEMP_FLAG)
            {
                UTF8Encoding encoding = new System.Text.UTF8Encoding();
                Byte[] serialDataText = encoding.GetBytes(serial.ToString());                

                for (int i = 0; i < serialData.Count(); i++)
                {
                    demodulatedData[i] = Convert.ToByte(serialData[i] ^ masks[i % 4]);                    
                }
                for (int i = 0; i < serialDataText.Count(); i++)
                {
                    if (serialDataText[i] != demodulatedData[i + 1])
                    {
                        this.m_Dongled = false;
                        break;
                    }
                }

                // Only a block that already matched the serial has its expiry checked. The expiry
                // is built at midnight of the stored day and compared with the current time, so
                // the licence already counts as expired during its expiry day.
                if (m_Dongled)
                {
                    int date = demodulatedData[DAY_INDEX];
                    int month = demodulatedData[MONTH_INDEX];
                    int year = demodulatedData[YEAR_INDEX] + CENTURY;
                    DateTime date1 = new DateTime(year, month, date);
                    if (date1 < System.DateTime.Now)
                    {
                        this.m_Dongled = false;
                    }
                }
            }
            else
            {
                // Blocks without the flag byte compare UTF-16 serial text from byte 0 and carry no
                // expiry.
                System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
                Byte[] serialDataText = encoding.GetBytes(serial.ToString());

                for (int i = 0; i < serialData.Count(); i++)
                {
                    demodulatedData[i] = Convert.ToByte(serialData[i] ^ masks[i % 4]);
                }
                for (int i = 0; i < serialDataText.Count(); i++)
                {
                    if (serialDataText[i] != demodulatedData[i])
                    {
                        this.m_Dongled = false;
                        break;
                    }
                }
            }

            return this.m_Dongled;
        }

        /// <summary>
        /// Reports only whether the licence block has the time-limited flag in its first byte; it
        /// checks neither the serial nor the expiry.
        /// </summary>
        public Boolean IsDongledTemp()
        {
            Boolean isDongled = false;
            this.I2cLock();
            List<Byte> offset = new List<Byte> { 0x00, 0x00 };
            List<Byte> serialData = new List<Byte>();
            WriteIic(IIC_ADDR_ADDR_EEPROM_1, offset, offset.Count);
            ReadIic(IIC_ADDR_ADDR_EEPROM_1, ref serialData, 20);
            this.I2cUnlock();

            if (serialData[0] == TEMP_FLAG)
            {
                isDongled = true;
            }

            return isDongled;
        }



       #region Frequency Tables

        /// <summary>
        /// Maps a channel number to a frequency in Hz as base + (channel − base channel) × 6 MHz,
        /// using the segment the channel falls in; channels above 134 are clamped to 134. Example:
        /// channel 10 lies in the segment starting at channel 7 with base 177 MHz, giving 195 MHz,
        /// and channel 100 gives 651 MHz.
        /// </summary>
        private Int64 GetFreqFcc(Int64 channel)
        {
            Int32 baseFrequency = 0;
            Int32 baseChannel = 0;

            if (channel < 5)
            {
                baseFrequency = 57000000;
            }
            else if (channel > 134)
            {
                channel = 134;
            }
            if (channel < 5)
            {
                baseFrequency = 57 * 1000 * 1000;
                baseChannel = 2;
            }
            else if (channel < 7)
            {
                baseFrequency = 79 * 1000 * 1000;
                baseChannel = 5;
            }
            else if (channel < 14)
            {
                baseFrequency = 177 * 1000 * 1000;
                baseChannel = 7;
            }
            else if (channel < 17)
            {
                baseFrequency = 123 * 1000 * 1000;
                baseChannel = 14;
            }
            else if (channel < 23)
            {
                baseFrequency = 141 * 1000 * 1000;
                baseChannel = 17;
            }
            else if (channel < 25)
            {
                baseFrequency = 219 * 1000 * 1000;
                baseChannel = 23;
            }
            else if (channel < 95)
            {
                baseFrequency = 231 * 1000 * 1000;
                baseChannel = 25;
            }
            else if (channel < 100)
            {
                baseFrequency = 231 * 1000 * 1000;
                baseChannel = 95;
            }
            else
            {
                baseFrequency = 651 * 1000 * 1000;
                baseChannel = 100;
            }

            return (((channel - baseChannel) * 6 * 1000 * 1000) + baseFrequency);
        }

        /// <summary>
        /// Same 6 MHz segment scheme, but channels are clamped to 1..134 and every base ends in 770
        /// kHz. Example: channel 1 gives 73.77 MHz, and channel 10 gives (10 − 8) × 6 + 181.77 =
        /// 193.77 MHz.
        /// </summary>
        private Int64 GetFreqHrc(Int64 channel)
        {
            Int32 baseFrequency = 0;
            Int32 baseChannel = 0;

            if (channel < 1)
            {
                channel = 1;
            }
            else if (channel > 134)
            {
                channel = 134;
            }
            if (channel < 2)
            {
                baseFrequency = 73770000;
                baseChannel = 1;
            }
            else if (channel < 5)
            {
                baseFrequency = 55770000;
                baseChannel = 2;
            }
            else if (channel < 7)
            {
                baseFrequency = 79770000;
                baseChannel = 5;
            }
            else if (channel < 8)
            {
                baseFrequency = 175770000;
                baseChannel = 7;
            }
            else if (channel < 14)
            {
                baseFrequency = 181770000;
                baseChannel = 8;
            }
            else if (channel < 23)
            {
                baseFrequency = 121770000;
                baseChannel = 14;
            }
            else if (channel < 95)
            {
                baseFrequency = 217770000;
                baseChannel = 23;
            }
            else if (channel < 100)
            {
                baseFrequency = 91770000;
                baseChannel = 95;
            }
            else
            {
                baseFrequency = 649770000;
                baseChannel = 100;
            }

            return (((channel - baseChannel) * 6 * 1000 * 1000) + baseFrequency);
        }

        /// <summary>
        /// Channels are clamped to 2..69. Channels from 14 upward count from 473 MHz, so channel 14
        /// is 473 MHz and channel 69 is 473 + 55 × 6 = 803 MHz.
        /// </summary>
        private Int64 GetFreqAir(Int64 channel)
        {
            Int64 baseFrequency = 0;
            Int32 baseChannel = 0;

            if (channel < 2)
            {
                channel = 2;
            }
            else if (channel > 69)
            {
                channel = 69;
            }
            if (channel < 5)
            {
                baseFrequency = 57 * 1000 * 1000;
                baseChannel = 2;
            }
            else if (channel < 7)
            {
                baseFrequency = 79 * 1000 * 1000;
                baseChannel = 5;
            }
            else if (channel < 14)
            {
                baseFrequency = 177 * 1000 * 1000;
                baseChannel = 7;
            }
            else
            {
                baseFrequency = 473 * 1000 * 1000;
                baseChannel = 14;
            }

            return (((channel - baseChannel) * 6 * 1000 * 1000) + baseFrequency);
        }

        /// <summary>
        /// Channels are clamped to 1..134 and use their own segment bases. Example: channel 47
        /// gives 365 MHz, and channel 50 gives (50 − 48) × 6 + 369 = 381 MHz.
        /// </summary>
        private Int64 GetFreqIrc(Int64 channel)
        {
            Int64 baseFrequency = 0;
            Int32 baseChannel = 0;

            if (channel < 1)
            {
                channel = 1;
            }
            else if (channel > 134)
            {
                channel = 134;
            }
            if (channel < 2)
            {
                baseFrequency = 75000000;
                baseChannel = 1;
            }
            else if (channel < 5)
            {
                baseFrequency = 57000000;
                baseChannel = 2;
            }
            else if (channel < 7)
            {
                baseFrequency = 81000000;
                baseChannel = 5;
            }
            else if (channel < 14)
            {
                baseFrequency = 19275000;
                baseChannel = 7;
            }
            else if (channel < 17)
            {
                baseFrequency = 123000000;
                baseChannel = 14;
            }
            else if (channel < 23)
            {
                baseFrequency = 141000000;
                baseChannel = 17;
            }
            else if (channel < 25)
            {
                baseFrequency = 219000000;
                baseChannel = 23;
            }
            else if (channel < 47)
            {
                baseFrequency = 231000000;
                baseChannel = 25;
            }
            else if (channel < 48)
            {
                baseFrequency = 365000000;
                baseChannel = 47;
            }
            else if (channel < 95)
            {
                baseFrequency = 369000000;
                baseChannel = 48;
            }
            else if (channel < 100)
            {
                baseFrequency = 93000000;
                baseChannel = 95;
            }
            else
            {
                baseFrequency = 651000000;
                baseChannel = 100;
            }

            return (((channel - baseChannel) * 6 * 1000 * 1000) + baseFrequency);
        }

        #endregion Frequency tables.

        /// <summary>
        /// Asks the channel for total RF power and narrowband RF level in one statistics call. Both
        /// values come in tenths of dBmV; -1 and values of 2000 or more are rejected. When both are
        /// valid, rfLevel gets the total in dBm and pilotLevel gets narrowband minus total.
        /// Example: raw values 350 and 300 mean 35.0 and 30.0 dBmV before conversion. The call is
        /// retried up to 40 times, 250 ms apart, which is about 10 s at worst.
        /// </summary>
        public void GetCalibratedLevel(ref double pilotLevel, ref double rfLevel)
        {
            DTAPI_RESULT result = 0;
            DtStatistic[] stats = new DtStatistic[2] { new DtStatistic((int) DtStatistic.DtTypes.DT_STAT_RX_MON_RF_POW), new DtStatistic((int)DtStatistic.DtTypes.DT_STAT_RX_MON_RF_NB) };
            Int32 retry = 0;
            double pilotLeveldBmV = 0;
            pilotLevel = 0;
            // Default result used when no try succeeds: rfLevel is −50 dBmV converted to dBm, and
            // pilotLevel stays 0. A total reading that was valid on an earlier try stays in
            // rfLevel.
            Level level = new Level(-50, LevelMeasurementUnits.dBmV);
            rfLevel = level.Get(LevelMeasurementUnits.dBm);
            do
            {
                retry++;
                result = this.m_TsIn.GetStatistics(stats.Length, stats);

                Int32 goodCount = 0;

                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    if (stats[0].m_Result == DTAPI_RESULT.DTAPI_OK && stats[0].m_ValueInt != -1 && stats[0].m_ValueInt < 2000)
                    {
                        Level rfLeveldBmV = new Level((double)stats[0].m_ValueInt / 10, LevelMeasurementUnits.dBmV);
                        rfLevel = rfLeveldBmV.Get(LevelMeasurementUnits.dBm);
                        goodCount++;
                    }

                    if (stats[1].m_Result == DTAPI_RESULT.DTAPI_OK && stats[1].m_ValueInt != -1 && stats[1].m_ValueInt < 2000)
                    {
                        Level pilotLevelNbdBmV = new Level((double)stats[1].m_ValueInt / 10, LevelMeasurementUnits.dBmV);
                        pilotLeveldBmV = pilotLevelNbdBmV.Get(LevelMeasurementUnits.dBm);
                        goodCount++;
                    }

                    // Both statistics must be valid on the same try; a try with only one valid
                    // value still retries.
                    if (goodCount == 2)
                    {
                        pilotLevel = (pilotLeveldBmV - rfLevel);
                        return;
                    }
                }

                System.Threading.Thread.Sleep(250);
            } while (retry < 40);
        }

        /// <summary>
        /// Reads only the narrowband statistic, with the same rules: value in tenths of dBmV, -1 or
        /// 2000 and above rejected, up to 40 tries 250 ms apart. If every try fails, it returns −53
        /// dBmV converted to dBm.
        /// </summary>
        public double GetRfNbLevel()
        {
            DTAPI_RESULT result = 0;
            
            Level levelStart = new Level(-53, LevelMeasurementUnits.dBmV);
            
            Int32 retry = 0;
            do
            {
                retry++;

                int value = 0;
                result = this.m_TsIn.GetStatistics((int) DtStatistic.DtTypes.DT_STAT_RX_MON_RF_NB, ref value);
                if (result == DTAPI_RESULT.DTAPI_OK && value != -1 && value < 2000)
                {
                    Level levelTune = new Level((double)value / 10, LevelMeasurementUnits.dBmV);

                    return levelTune.Get(LevelMeasurementUnits.dBm);
                }
                System.Threading.Thread.Sleep(250);
            } while (retry < 40);

            return levelStart.Get(LevelMeasurementUnits.dBm);
        }

        /// <summary>
        /// Returns the raw wideband RSSI count from the PSoC device, not a level in dBm; the read
        /// happens under the wrapper's own I2C lock.
        /// </summary>
        public Double GetWbLevel()
        {
            Int16 wbData = 0,
                  nbData = 0;
            this.m_I2c.Lock();
            this.m_PsocDevice.GetRssiData(ref wbData, ref nbData);
            this.m_I2c.Unlock();
            return ((Double)wbData);        
        }

        /// <summary>
        /// Returns the raw narrowband RSSI count; a count from the right calibration table can be
        /// turned into dBm with ConvertRssiToDbm.
        /// </summary>
        public Double GetNbLevel()
        {
            Int16 wbData = 0,
                  nbData = 0;
            this.m_I2c.Lock();
            this.m_PsocDevice.GetRssiData(ref wbData, ref nbData);
            this.m_I2c.Unlock();
            return ((Double)nbData);

        }

        /// <summary>
        /// Switches the EEPROM write protection through the PSoC device under the wrapper lock; a
        /// failure is reported through FireCommunicationError and returned to the caller.
        /// </summary>
        private Boolean EnableEepromWrite(Boolean enable)
        {
            this.m_I2c.Lock();
            Boolean result = this.m_PsocDevice.EnableEepromWrite(enable);

            if (!result)
            {
                this.FireCommunicationError("Board1187Hal::EnableEepromWrite: Error enabling EEPROM write");
            }
            this.m_I2c.Unlock();
            return result;
        }

        /// <summary>
        /// The value is cast to Byte, so only 0 to 255 reach the PSoC device unchanged.
        /// </summary>
        public Boolean SetIoRfAttenuation(Int32 value)
        {
            this.m_I2c.Lock();
            Boolean result = this.m_PsocDevice.SetIoRfAttenuation((Byte)value);

            if (!result)
            {
                this.FireCommunicationError("Board1187Hal::SetIoRfAttenuation: Error setting attenuation");
            }
            this.m_I2c.Unlock();
            return result;
        }

        /// <summary>
        /// Rescans the connected devices first, so the answer reflects the current bus; cardIndex
        /// must lie in 0..MAX_CARDS−1 or the list indexer throws.
        /// </summary>
        public Boolean DoesExist(Int32 cardIndex)
        {
            // Check if Card is still there
            this.GetSerialNumberList(this.m_SerialNumbers, this.GetTypeNumber(DemodType.DTU_236A), MAX_CARDS);
            if (this.m_SerialNumbers[cardIndex] != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rescans, then returns the slot that holds serialNumber as the card index, or −1 if no
        /// slot holds it.
        /// </summary>
        public Int16 GetCardIndex(Int64 serialNumber)
        {
            this.GetSerialNumberList(this.m_SerialNumbers, this.GetTypeNumber(DemodType.DTU_236A), MAX_CARDS);
            foreach (Int64 serial in this.m_SerialNumbers)
            {
                if (serial == serialNumber)
                {
                    return (Int16)this.m_SerialNumbers.IndexOf(serial);
                }
            }
            return -1;
        }

        /// <summary>
        /// Maps the demodulator type to the device type number used when filtering the scan
        /// results; any other type gives 0, which no scanned device is expected to match.
        /// </summary>
        private Int32 GetTypeNumber(DemodType demodType)
        {
            switch (demodType)
            {
                case DemodType.DTU_236A:
                    return 236;
            }
            return 0;
        }

        /// <summary>
        /// Find and attach to a card at card index (usually zero).
        /// </summary>
        /// <returns></returns>
        private Boolean InitializeCard(Int32 cardIndex)
        {
            DTAPI_RESULT result;
            result = this.m_DtDevice.AttachToType(this.m_DtuType, cardIndex);
            if (result == DTAPI_RESULT.DTAPI_OK)
            {
                // The input port is attached non-exclusively, and the demodulator is initialised
                // only after the port is attached, because it works through m_TsIn.
                result = this.AttachToPort(false);
                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    this.m_Demod.Initialize();
                    this.m_Demod.EnableSignalMonitor(true);
                    return true;
                }
                else
                {
                    Console.WriteLine("Dtu236aHal.AttachToPort failed in Dtu236aHal.InitializeCard with result: {0}.", result);
                }
            }
            else
            {
                Console.WriteLine("DtDevice.AttachToType failed in Dtu236aHal.InitializeCard with result: {0}.", result);
            }
            return false;
        }

        private Boolean InitializeSerial(Int64 serialNumber)
        {
            DTAPI_RESULT result;
            // Attaches by serial number instead of type and index. If the port attach fails, the
            // device is detached again, so a later attempt starts from a detached device.
            result = this.m_DtDevice.AttachToSerial(serialNumber);
            if (result == DTAPI_RESULT.DTAPI_OK)
            {
                result = this.AttachToPort(false);
                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    this.m_Demod.Initialize();
                    this.m_Demod.EnableSignalMonitor(true);
                    return true;
                }
                else
                {
                    Console.Out.WriteLine(String.Format("HwDtapi.Initialize.AttachToPort Error: {0}, {1}", result, result.ToString()));
                    this.m_DtDevice.Detach();
                }
            }
            else
            {
                Console.Out.WriteLine(String.Format("HwDtapi.Initialize.AttachToSerial Error: {0}, {1}", result, result.ToString()));
            }

            return false;
        }
       #region Record

        public Int32 GetBitRate()
        {
            return this.m_Record.GetBitRate();
        }

        /// <summary>
        /// Called by DemodSetAcquire on every acquire, so the recorder always follows the most
        /// recently requested modulation.
        /// </summary>
        private void SetRecMode(ModulationType mode)
        {
            this.m_Record.SetRecMode(mode);
        }

        public Boolean ExecuteRecord(String fileName, Int64 packets)
        {
            // The packet count is narrowed to Int32 for the recorder.
            return this.m_Record.ExecuteRecord(fileName, (Int32)packets);
        }


        public void ExecuteStop()
        {
            this.m_Record.ExecuteStop();
        }

        public void RegisterRecordProgressHandle(DeviceTypes.RecordProgressDelegate registerHandle)
        {
            this.m_Record.RegisterRecordProgressHandle(registerHandle);
        }

        public void RegisterRecordStatusHandle(DeviceTypes.RecordStatusDelegate registerHandle)
        {
            this.m_Record.RegisterRecordStatusHandle(registerHandle);
        }

        /// <summary>
        /// Registers the event source as the channel's demodulator callback and adds the handler to
        /// OnTuningChange; each call adds one more subscription, so registering the same handler
        /// twice makes it run twice per event.
        /// </summary>
        public void RegisterDemodEventsFunction(DeviceTypes.TuningParamsEventHandler registerHandle)
        {

            m_TsIn.RegisterDemodCallback(m_demodEvents);
            m_demodEvents.OnTuningChange += registerHandle.Invoke;
        }

        #endregion Record

        /// <summary>
        /// Under m_Lock, detaches any existing channel first and then attaches port 1 of the
        /// device. An attach failure is logged, reported to the recorder as status 4 and sent to
        /// the communication-error callback. The DTAPI result is returned either way.
        /// </summary>
        private DTAPI_RESULT AttachToPort(Boolean exclusive)
        {            
            DTAPI_RESULT result;
            lock (this.m_Lock)
            {
                result = this.DetachChannel();
                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    result = this.m_TsIn.AttachToPort(this.m_DtDevice, 1, exclusive);
                    if (result != DTAPI_RESULT.DTAPI_OK)
                    {
                        Console.WriteLine("DtInpChannel.AttachToPort failed in Dtu236aHal.AttachToPort with result: {0}. ", result);
                        this.m_Record.FireRecordStatus(4, "");
                        this.FireCommunicationError("AttachToPort: RegisterDemodCallback", DtGlobal.DtapiResult2Str(result));
                    }
                }
                else
                {
                    Console.WriteLine("Dtu236aHal.DetachChannel failed in Dtu236aHal.AttachToPort with result: {0}. ", result);
                }
            }

            return result;
        }

        /// <summary>
        /// Detaches the channel, then the device if attached; exceptions are only logged, and the
        /// method always returns true.
        /// </summary>
        public Boolean Uninitialize()
        {
            try
            {
                this.DetachChannel();

                if (m_DtDevice.IsAttached())
                    this.m_DtDevice.Detach();
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("Error: {0}", ex));
            }

            return true;
        }

        /// <summary>
        /// serial is assigned from the descriptor even when GetDescriptor fails, so callers must
        /// check the return value before trusting it.
        /// </summary>
        public Boolean GetSerialNumber(ref Int64 serial)
        {
            DtDeviceDesc deviceDesc = new DtDeviceDesc();
            DTAPI_RESULT result = this.m_DtDevice.GetDescriptor(ref deviceDesc);
            serial = deviceDesc.m_Serial;
            return (result == DTAPI_RESULT.DTAPI_OK);
        }

        /// <summary>
        /// Runs the scan built into the DTAPI channel; its progress arrives through ProgessFunc
        /// directly from the library.
        /// </summary>
        public DTAPI_RESULT StartSpectrumPrevious(DtInpChannel.DtSpsProgressFunc ProgessFunc, Int32 ScanType, Int64 FreqHzSteps, Int64 StartFreqHz, Int64 EndFreqHz)
        {
            return this.m_TsIn.SpectrumScan(ProgessFunc, ScanType, FreqHzSteps, StartFreqHz, EndFreqHz);
        }

        /// <summary>
        /// Fails with DTAPI_E_NOT_ATTACHED when the channel is not attached. Otherwise it stops any
        /// running scan first. Scan type 6 goes to the worker thread and every other type to the
        /// DTAPI scan. For type 6 the thread starts blocked on m_Go; m_Signal is set to Work before
        /// the gate opens, so the worker's first check sees Work. DTAPI_OK here only means the
        /// worker was started.
        /// </summary>
        public DTAPI_RESULT StartSpectrum(DtInpChannel.DtSpsProgressFunc ProgessFunc, Int32 ScanType, Int64 FreqHzSteps, Int64 StartFreqHz, Int64 EndFreqHz, CalibrationMethods readings)
        {
            DTAPI_RESULT result;

            if (!this.m_TsIn.IsAttached())
            {
                return DTAPI_RESULT.DTAPI_E_NOT_ATTACHED;
            }
            this.StopSpectrum();

            if (ScanType == 6)
            {
                startSpectrumThread = new Thread(() => StartSpectrumThread(ProgessFunc, ScanType, FreqHzSteps, StartFreqHz, EndFreqHz, readings));
                startSpectrumThread.Start();
                lock (m_ThreadLock)
                {
                    m_Signal = processSignal_t.Work;
                }
                this.m_Go.Set();
                result = DTAPI_RESULT.DTAPI_OK;
            }
            else
            {
                result = this.StartSpectrumPrevious(ProgessFunc, ScanType, FreqHzSteps, StartFreqHz, EndFreqHz);
            }
            
            return result;            
        }
        /// <summary>
        /// Runs the custom scan, making two passes per frequency step, first on the inverted IF and
        /// then on the natural IF. Each pass adjusts attenuator and AGC until the narrowband RSSI
        /// count lies between −2400 and −1800, then converts it to dBm. After the natural pass it
        /// sends one SPS_READ event with both passes merged, in tenths of dBmV. At the end it
        /// restores AGC, attenuator and tuner frequency, and sends SPS_COMPLETED or
        /// SPS_INTERRUPTED.
        /// </summary>
        public void StartSpectrumThread(DtInpChannel.DtSpsProgressFunc ProgressFunc, Int32 ScanType, Int64 FreqHzSteps, Int64 StartFreqHz, Int64 EndFreqHz, CalibrationMethods readings)
        {
            // Blocks until StartSpectrum or StopSpectrum sets the gate; if the channel has been
            // detached by then, the worker returns without sending any event.
            this.m_Go.WaitOne();
            if (!this.m_TsIn.IsAttached())
            {
                return;
            }

           
            // Get the tuning frequency
            Int64 prevFreq = 0;

            // The current tuning frequency is saved so it can be restored at Completion. If it
            // cannot be read, the midpoint of the scan range is used instead: a 50 MHz to 850 MHz
            // scan restores to 450 MHz.
            if (this.m_TsIn.GetTunerFrequency(ref prevFreq, 0) != DTAPI_RESULT.DTAPI_OK)
            { 
                prevFreq = (StartFreqHz + EndFreqHz)/2;
            }

            DTAPI_RESULT result;
            // Statistics polling is switched off for the whole scan; every exit after this point
            // switches it back on.
            result = this.m_TsIn.StatisticsPollingEnable(false);

            // The I2C lock is held for the entire scan and released only at Completion;
            // m_I2cLocked tells StopSpectrum whether an aborted worker still holds it.
            Boolean success = this.I2cLock();

            if (!success)
            {
                this.m_TsIn.StatisticsPollingEnable(true);
                return;
            }

            this.m_I2cLocked = true;
            // The AGC value read at the start is written back at Completion.
            Byte initialAgc = readings.Dac1;
            // The three AGC DAC values that have calibration tables in ConvertRssiToDbm. Index 0
            // (112) covers the weakest signals, and each step up the array handles stronger ones.
            Byte[] agcs = { 112, 90, 60 };
            int agcIndex = 0;
            Byte dacNow = SetAGC(agcs[agcIndex], readings);

            m_attenuation = 0;
            Double lastAttenuation = 0;
            readings.SetAttenuator(m_attenuation);
            Thread.Sleep(50);
            Double lowerLimit, upperLimit;
            Int16 wnb;
            Double prevWnb = 0;
            Double dbm = 0;
            Int32 progressiveFrequency = 0;
            // Last attenuation and AGC index for each pass, indexed by the pass's enum value, so
            // each pass at a new frequency starts from the settings it ended with at the previous
            // one.
            Double[] lastAttenautions = { m_attenuation, m_attenuation };
            Int32[] lastAgcs = { agcIndex, agcIndex };
            // Configures the measurement tuner for the scan: non-relockable mode, 44 MHz IF,
            // inverted spectrum, then init.
            Boolean cool = this.m_Tuner.m_TunerMeasure.SetMode((UInt32)MxL201RfReceivingMode_e.MxL_NON_RELOCKABLE_MODE);
            cool = this.m_Tuner.m_TunerMeasure.SetIfFrequency(44000000);
            cool = this.m_Tuner.m_TunerMeasure.InvertSpectrum(true);
            cool = this.m_Tuner.m_TunerMeasure.Init();
            RFMeasurement normalMeasurement = null;
            // FreqHzSteps must be positive for the loop to advance; frequencies are handled as
            // Int32 Hz, which covers the 44 to 1002 MHz tuning range.
            for (Int32 frequency = (Int32)StartFreqHz; frequency <= EndFreqHz; frequency += (Int32)FreqHzSteps)
            {
                for (MxL201RfIfSpectrum_e compile = MxL201RfIfSpectrum_e.MxL_INVERT_IF; compile >= MxL201RfIfSpectrum_e.MxL_NATURAL_IF; compile--)
                {
                    Int32 spectrumFrequency = 0;
                    result = DTAPI_RESULT.DTAPI_OK;
                    // The inverted pass tunes 2.7 MHz above the step frequency and the natural
                    // pass 2.65 MHz below it, so a 500 MHz step measures at 502.7 MHz and then at
                    // 497.35 MHz.
                    if (compile == MxL201RfIfSpectrum_e.MxL_INVERT_IF)
                    {
                        cool = this.InvertMeasurementSpectrum(true);
                        spectrumFrequency = frequency + 2700000;
                    }
                    else
                    {
                        cool = this.InvertMeasurementSpectrum(false);
                        spectrumFrequency = (Int32)(frequency - 5350000.0 + 2700000.0);
                    }
                    // The AGC is rewritten only when this pass's remembered index differs, so the
                    // SetAGC delays are avoided when nothing changes.
                    if (agcIndex != lastAgcs[(int)compile])
                    {
                        agcIndex = lastAgcs[(int)compile];
                        dacNow = SetAGC(agcs[agcIndex], readings);
                    }
                    // The attenuator is rewritten only when it differs from this pass's remembered
                    // value, followed by a 50 ms settle.
                    if (m_attenuation != lastAttenautions[(int)compile])
                    {
                        m_attenuation = lastAttenautions[(int)compile];
                        readings.SetAttenuator(m_attenuation);

                        Thread.Sleep(50);
                    }

                    lastAttenuation = m_attenuation;                    

                    // If the measurement tuner rejects the frequency, the pass is recorded with
                    // DTAPI_E_VOLTAGE_OUT_OF_RANGE and no level loop runs.
                    if (this.SetMeasurementFrequency(spectrumFrequency))
                    {
                        Thread.Sleep(50);

                        

                        // Search bounds start just outside the attenuator range 0..31, so the
                        // first steps in either direction are never limited by them.
                        lowerLimit = -1;
                        upperLimit = 32;
                        wnb = 0;
                        prevWnb = 0;

                        // Set when the step is replaced by a midpoint between bounds; the loop
                        // then takes exactly one more reading at that midpoint and stops.
                        Boolean lastRetry = false;
                        while (true)
                        {
                            
                            // Checked once per loop pass under m_ThreadLock; a quit request jumps
                            // straight to Completion and remembers the frequency that was reached.
                            lock (m_ThreadLock)
                            {
                                if (m_Signal == processSignal_t.Quit)
                                {
                                    progressiveFrequency = frequency;
                                    goto Completion;
                                }
                            }

                            // wnb gets the raw narrowband count and prevWnb the compensated dBm
                            // for the current AGC and attenuation; a failed read, including an AGC
                            // value with no table, ends this pass with DTAPI_E_UNEXPECTED.
                            Boolean result1 = this.GetNarrowBandLevel(spectrumFrequency, dacNow, out wnb, out prevWnb);

                            if (!result1)
                            {
                                result = DTAPI_RESULT.DTAPI_E_UNEXPECTED;
                                break;
                            }
                            if (lastRetry)
                            {
                                break;
                            }

                            // After an attenuation change, the compensated dBm should barely move.
                            // If it rose by more than 4 dB after attenuation was lowered, or fell
                            // by more than 4 dB after it was raised, the loop steps back to the
                            // previous AGC value with attenuation 5 and restarts the search.
                            if (lastAttenuation != m_attenuation)
                            {
                                if (((m_attenuation < lastAttenuation) && (prevWnb - dbm > 4))
                                    || (((m_attenuation > lastAttenuation)) && (prevWnb - dbm < -4))) // Check skip factor
                                {
                                    if (agcIndex > 0)
                                    {
                                        lowerLimit = -1;
                                        upperLimit = 32;
                                        agcIndex--;
                                        dacNow = SetAGC(agcs[agcIndex], readings);
                                        m_attenuation = 5;
                                        lastAttenuation = 5;
                                        readings.SetAttenuator(m_attenuation);
                                        Thread.Sleep(50);

                                        continue;
                                    }
                                }
                            }

                            // The target window for the raw count; a reading inside it ends the
                            // pass with that reading.
                            if ((wnb >= -2400) && (wnb <= -1800))
                            {
                                break;
                            }

                            Double attenuation = 0.0;
                            // A count above −1800 means the signal is too strong, so attenuation
                            // goes up. At 31 the loop moves to the next AGC value with attenuation
                            // 15, and at the last AGC value it ends the pass with the current
                            // reading. Step size follows the count: above −1500 adds 4, above
                            // −1575 adds 3, above −1650 adds 2, otherwise 1, capped at 31.
                            // Example: −1600 at attenuation 10 gives 12.
                            if (wnb > -1800)    // Get Lower Signal Level
                            {
                                if (m_attenuation >= 31)
                                {
                                    if (agcIndex < agcs.Count() - 1)
                                    {
                                        lowerLimit = -1;
                                        upperLimit = 32;
                                        agcIndex++;
                                        dacNow = SetAGC(agcs[agcIndex], readings);
                                        m_attenuation = 15;
                                        lastAttenuation = 15;
                                        readings.SetAttenuator(m_attenuation);
                                        Thread.Sleep(50);
                                        continue;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                if (wnb > -1500)
                                {
                                    attenuation = m_attenuation + 4;
                                }
                                else if (wnb > -1575)
                                {
                                    attenuation = m_attenuation + 3;
                                }
                                else if (wnb > -1650)
                                {
                                    attenuation = m_attenuation + 2;
                                }
                                else
                                {
                                    attenuation = m_attenuation + 1;
                                }
                                if (attenuation > 31)
                                {
                                    attenuation = 31;
                                }
                            }
                            else  // Get Higher Signal Level
                            {
                                // A count below −2400 means the signal is too weak, so attenuation
                                // goes down by 2 below −2900 and by 1 otherwise, with a floor of
                                // 0. At 0 with AGC index 0 the new value equals the old one, and
                                // the branch below ends the pass.
                                if ((m_attenuation <= 0) && (agcIndex > 0))
                                {
                                    lowerLimit = -1;
                                    upperLimit = 32;
                                    agcIndex--;
                                    dacNow = SetAGC(agcs[agcIndex], readings);
                                    m_attenuation = 5;
                                    lastAttenuation = 5;
                                    readings.SetAttenuator(m_attenuation);
                                    Thread.Sleep(50);
                                    continue;
                                }
                                if (wnb < -2900)
                                {
                                    attenuation = m_attenuation - 2;
                                }
                                else
                                {
                                    attenuation = m_attenuation - 1;
                                }
                                if (attenuation < 0)
                                {
                                    attenuation = 0;
                                }
                            }
                            // Bounds narrow like a bisection: a rise sets lowerLimit and a fall
                            // sets upperLimit. A step that would reach the opposite bound is
                            // replaced by the midpoint and marked as the last retry. Math.Round
                            // rounds halves to even: from 10 toward upperLimit 13, (10 + 13) / 2 =
                            // 11.5 becomes 12.
                            if (attenuation > m_attenuation)
                            {
                                lowerLimit = m_attenuation;
                                if (attenuation >= upperLimit)
                                {
                                    attenuation = Math.Round((m_attenuation + upperLimit) / 2);
                                    lastRetry = true;
                                }							
                            } else if (attenuation < m_attenuation)
                            {
                                upperLimit = m_attenuation;
                                if (attenuation <= lowerLimit)
                                {
                                    attenuation = Math.Round((m_attenuation + lowerLimit) / 2);
                                    lastRetry = true;
                                }
                            } else 
                            {
                                break;
                            }

                            // The previous attenuation and dBm are saved before the new
                            // attenuation is applied, because the skip check above compares
                            // against them on the next pass.
                            lastAttenuation = m_attenuation;
                            dbm = prevWnb;
                            m_attenuation = attenuation;
                            
                            readings.SetAttenuator(m_attenuation);
                            Thread.Sleep(50);

                        }      
                    }
                    else
                    {
                        result = DTAPI_RESULT.DTAPI_E_VOLTAGE_OUT_OF_RANGE;
                    }
                    
                    // Whatever the pass ended with is kept for the same pass at the next
                    // frequency.
                    lastAttenautions[(int)compile] = m_attenuation;
                    lastAgcs[(int)compile] = agcIndex;                   

                    // The inverted pass only stores its reading; the event is sent after the
                    // natural pass, so every SPS_READ carries both passes for one frequency.
                    if (compile == MxL201RfIfSpectrum_e.MxL_INVERT_IF)
                    {
                        normalMeasurement = new RFMeasurement();
                        normalMeasurement.frequency = frequency;
                        normalMeasurement.tunedFrequency = spectrumFrequency;
                        normalMeasurement.dtResult = result;
                        normalMeasurement.dbm = prevWnb;                          
                    }
                    else
                    {
                        DtSpsProgress readEvent = new DtSpsProgress();
                        readEvent.m_ProgressEvent = DtSpsProgress.SpsEvent.SPS_READ;
                        readEvent.m_DtRfLevel.m_FreqHz = frequency;
                        // Both passes failed: the event carries the natural pass's error and level
                        // −1.
                        if (result != DTAPI_RESULT.DTAPI_OK && normalMeasurement.dtResult != DTAPI_RESULT.DTAPI_OK)
                        {
                            readEvent.m_Result = result;
                            readEvent.m_DtRfLevel.m_RfLevel = -1;
                        }
                        else
                        {
                            // When only one pass succeeded, its dBm is reported together with a
                            // DTAPI_OK result.
                            if (result != DTAPI_RESULT.DTAPI_OK)
                            {
                                readEvent.m_Result = normalMeasurement.dtResult;
                                Level measuredLevel = new Level(normalMeasurement.dbm, LevelMeasurementUnits.dBm);

                                readEvent.m_DtRfLevel.m_RfLevel = (int)(measuredLevel.Get(LevelMeasurementUnits.dBmV) * 10);
                            }
                            else if (normalMeasurement.dtResult != DTAPI_RESULT.DTAPI_OK)
                            {
                                readEvent.m_Result = result;
                                Level measuredLevel = new Level(prevWnb, LevelMeasurementUnits.dBm);

                                readEvent.m_DtRfLevel.m_RfLevel = (int)(measuredLevel.Get(LevelMeasurementUnits.dBmV) * 10);
                            }
                            else
                            {
                                readEvent.m_Result = result;
                                Double nbRssi = 0;

                                // Both passes succeeded: readings within 2 dB are averaged,
                                // otherwise the lower one is used. Example: −60.5 and −61.5 give
                                // −61.0, while −60 and −65 give −65. The level is converted to
                                // dBmV, multiplied by 10 and truncated toward zero by the int
                                // cast.
                                if (Math.Abs(prevWnb - normalMeasurement.dbm) < 2)
                                {
                                    nbRssi = (prevWnb + normalMeasurement.dbm) / 2;
                                }
                                else
                                {
                                    nbRssi = Math.Min(prevWnb, normalMeasurement.dbm);
                                }
                                Level measuredLevel = new Level(nbRssi, LevelMeasurementUnits.dBm);

                                readEvent.m_DtRfLevel.m_RfLevel = (int)(measuredLevel.Get(LevelMeasurementUnits.dBmV) * 10);
                            }
                        }
                        ProgressFunc(readEvent);
                    }
                    
                }
            }
// Both normal completion and a quit request end here. The sequence restores inversion, the saved
// AGC, zero attenuation, the measurement frequency and the channel tuning, and only then releases
// the I2C lock.
Completion:          
            this.InvertMeasurementSpectrum(true);
            SetAGC(initialAgc, readings);
            readings.SetAttenuator(0);
            Thread.Sleep(50);
            this.SetMeasurementFrequency((Int32) prevFreq);
            Thread.Sleep(100);
            result = this.m_TsIn.SetTunerFrequency(prevFreq);
            this.I2cUnlock();
            this.m_I2cLocked = false;

            DtSpsProgress progressEvent = new DtSpsProgress();
            progressEvent.m_DtRfLevel.m_RfLevel = -1;
            // m_Signal still Work means the loop ran to EndFreqHz. Quit gives SPS_INTERRUPTED at
            // the frequency reached, with DTAPI_E_I2C as the result.
            if (this.m_Signal == processSignal_t.Work)
            {
                progressEvent.m_DtRfLevel.m_FreqHz = EndFreqHz;
                progressEvent.m_ProgressEvent = DtSpsProgress.SpsEvent.SPS_COMPLETED;
                progressEvent.m_Result = DTAPI_RESULT.DTAPI_OK;
            }
            else
            {
                progressEvent.m_DtRfLevel.m_FreqHz = progressiveFrequency;
                progressEvent.m_ProgressEvent = DtSpsProgress.SpsEvent.SPS_INTERRUPTED;
                progressEvent.m_Result = DTAPI_RESULT.DTAPI_E_I2C;
            }
            // Polling is switched back on before the final event, so the callback sees a channel
            // that is fully restored.
            result = this.m_TsIn.StatisticsPollingEnable(true);
            ProgressFunc(progressEvent);
        }

        /// <summary>
        /// Writes the AGC value, then checks the read-back DAC1 up to five times, 50 ms apart, and
        /// makes up to two such attempts, about 600 ms at worst. It returns the requested value
        /// once the read-back matches, otherwise the last read-back. The caller uses that value to
        /// pick a calibration table, so a read-back other than 60, 90 or 112 makes the next level
        /// read fail.
        /// </summary>
        private Byte SetAGC(Byte agc, CalibrationMethods readings)
        {

            int retry = 0;
            while (retry < 2)
            {
                retry++;
                readings.SetAGC(agc);
                Thread.Sleep(50);
                int innnerRetry = 0;
                while (innnerRetry < 5)
                {
                    innnerRetry++;
                    if (agc == readings.Dac1)
                    {
                        return agc;
                    }
                    Thread.Sleep(50);
                }
            }
            return readings.Dac1;

        }


        /// <summary>
        /// Reads RSSI from the PSoC device up to four times, 200 ms apart, and returns false after
        /// four failures with narrowdbm 0. It does no locking of its own, because the scan worker
        /// already holds the I2C lock.
        /// </summary>
        public Boolean GetNarrowBandLevel(Int32 frequency, Byte dac, out Int16 narrowRssi, out Double narrowdbm)
        {
            narrowRssi = 0;
            narrowdbm = 0;
            Int32 retry = 0;
            Int16 wideRssi;
            do
            {
                wideRssi = 0;

                if (this.m_PsocDevice.GetRssiData(ref wideRssi, ref narrowRssi))
                {
                    break;
                }
                retry++;

                if (retry >= 4)
                    return false;

                Thread.Sleep(200);
            } while (true);
            // The table result is compensated for attenuation and reduced by 13. Example: −40 dBm
            // from the table at attenuation 10 gives −40 + 10 − 13 = −43. A table failure still
            // applies the same offsets to −100 and returns false.
            Boolean success = this.ConvertRssiToDbm(narrowRssi, dac, out narrowdbm);
            narrowdbm += this.m_attenuation;
            narrowdbm -= 13;
            return success;
        }


        /// <summary>
        /// When the scan worker is alive, it sets Quit under m_ThreadLock and also opens m_Go in
        /// case the worker is still waiting at the gate, then waits up to 1 s for it to finish. If
        /// the lock cannot be taken within 500 ms, or the join times out, the worker is aborted and
        /// the I2C lock and polling it held are released here. With no live worker, it cancels a
        /// DTAPI scan instead.
        /// </summary>
        public DTAPI_RESULT StopSpectrum()
        {
            if (startSpectrumThread != null && startSpectrumThread.IsAlive)
            {
                Boolean success = Monitor.TryEnter(m_ThreadLock, 500);
                if (success)
                {
                    try
                    {
                        m_Signal = processSignal_t.Quit;
                        this.m_Go.Set();

                    }
                    finally
                    {
                        Monitor.Exit(m_ThreadLock);
                    }
                }
                else
                {
                    startSpectrumThread.Abort();
                    if (this.m_I2cLocked)
                    {
                        this.I2cUnlock();
                        this.m_TsIn.StatisticsPollingEnable(true);
                    }
                    return DTAPI_RESULT.DTAPI_OK;
                }
                success = startSpectrumThread.Join(1000);
                if (!success)
                {
                    startSpectrumThread.Abort();
                    if (this.m_I2cLocked)
                    {
                        this.I2cUnlock();
                    }
                    this.m_TsIn.StatisticsPollingEnable(true);
                }
            }
            else
            {
                return StopSpectrumPrevious();
            }

            return DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// A scan that reports it was already cancelled also counts as a successful stop.
        /// </summary>
        public DTAPI_RESULT StopSpectrumPrevious()
        {
            DTAPI_RESULT result = this.m_TsIn.CancelSpectrumScan();
            if (result == DTAPI_RESULT.DTAPI_OK || result == DTAPI_RESULT.DTAPI_E_CANCELED)
            {
                return DTAPI_RESULT.DTAPI_OK;
            }
            return result;
        }

        /// <summary>
        /// The AGC value picks the table, and any value other than 60, 90 or 112 returns false with
        /// dbm −100. The search takes the first row whose RSSI is below the reading; at the first
        /// row the result is that row's dBm, and later rows combine the two neighbouring rows.
        /// Readings at or below every row give the table's weakest dBm. Example with AGC 60: −1400
        /// gives −21 dBm and −3600 gives −61 dBm.
        /// </summary>
        private Boolean ConvertRssiToDbm(Int16 rssi, Int32 agc, out Double dbm)
        {			
			dbm = -100;
			DbmRssiPair[] dbmRssi;
			switch(agc)
			{
				case 60:
					dbmRssi = this.dbmRssi60T2;
					break;
				case 90:
					dbmRssi = this.dbmRssi90T2; break;
				case 112:
					dbmRssi = this.dbmRssi112T2; break;
				default:
					return false;
			}				

			for(Int32 index = 0; index < dbmRssi.Count(); index++)
			{
				if(rssi > dbmRssi[index].Rssi)
				{
					if(index == 0)
					{
						dbm = dbmRssi[index].Dbm;
						return true;
					}
					dbm = dbmRssi[index -1].Dbm + (rssi - dbmRssi[index -1].Rssi)/(dbmRssi[index].Rssi - dbmRssi[index -1].Rssi)/(dbmRssi[index].Dbm - dbmRssi[index -1].Dbm);
					
					return true;
				}
			}
            dbm = dbmRssi[dbmRssi.Count()-1].Dbm;
			return true;            
		}


        /// <summary>
        /// Places the device firmware version in the top byte of the result, so version 5 becomes
        /// 0x05000000.
        /// </summary>
        public void Versions(out Int32 firmware)
        {
            Int32 deviceFirmware = 0;
            this.m_DtDevice.GetFirmwareVersion(ref deviceFirmware);

            firmware = ((deviceFirmware) << 24);
        }

        /// <summary>
        /// Reads the VPD "EC" field and keeps only its decimal digits, so "A2-01" becomes 201.
        /// </summary>
        private Boolean GetBoardRevision(ref UInt32 boardRevision)
        {
            String value = "";
            DTAPI_RESULT result = this.m_DtDevice.VpdRead("EC", ref value);
            if (result == DTAPI_RESULT.DTAPI_OK)
            {
                String s = value;
                boardRevision = Convert.ToUInt32(System.Text.RegularExpressions.Regex.Replace(s, "[^\\d]", ""));
            }
            else
            {
                Console.WriteLine("DtDevice.VpdRead failed in Dtu236aHal.GetBoardRevision with result: {0}. ", result);
            }
            return (result == DTAPI_RESULT.DTAPI_OK);
        }

        /// <summary>
        /// The demodulator callback is unregistered before the channel is detached; the detach
        /// result is what is returned, and a channel that is not attached counts as success.
        /// </summary>
        private DTAPI_RESULT DetachChannel()
        {
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;
            if (m_TsIn.IsAttached())
            {
                result = this.m_TsIn.RegisterDemodCallback(null, -1);
                result = this.m_TsIn.Detach((Int32)DtChannel.DtChannelType.INP_CHANNEL);
            }
            return result;
        }

        /// <summary>
        /// Queries the channel only while the cache is 0. A reading outside the tuning range,
        /// including a failed read that leaves 0, caches m_MinFrequency, so every later call
        /// returns 44 MHz until HwSetTunerFrequencyHz stores a real value.
        /// </summary>
        public Int32 GetTunerFrequencyHz()
        {
            if (this.m_Frequency == 0)
            {
                Int64 freq = 0;
                this.m_TsIn.GetTunerFrequency(ref freq);
                if (freq < this.m_MinFrequency || freq > this.m_MaxFrequency)
                {
                    this.m_Frequency = m_MinFrequency;
                }
                else
                {
                    this.m_Frequency = (Int32)freq;
                }
            }
            return this.m_Frequency;
        }

        /// <summary>
        /// Only a successful channel tune updates the m_Frequency cache. Frequencies outside
        /// m_MinFrequency..m_MaxFrequency leave the tuner and the cache untouched and return true.
        /// </summary>
        private Boolean HwSetTunerFrequencyHz(Int32 frequency)
        {
            if (frequency <= this.m_MaxFrequency && frequency >= this.m_MinFrequency)
            {
                DTAPI_RESULT result = this.m_TsIn.SetTunerFrequency(frequency);
                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    this.m_Frequency = frequency;
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Acts only when the receive tuner is an Mxl201Rft, and needs m_Tuner, so it must run
        /// after Initialize. Register 95 is cleared first. With a 24 MHz crystal, the 6 MHz or 8
        /// MHz table is searched for an exact frequency match. A match takes a calibrated level
        /// reading, which can take up to about 10 s, then writes that row's values to registers 94
        /// and 95. Register 16 is always set to 0x01, followed by a 30 ms wait.
        /// </summary>
        private void SetFrequencyDependentOverrides(Int32 frequency)
        {
            if (this.m_Tuner.GetReceiverTuner is Mxl201Rft)
            {
                this.I2cLock();
                ((Mxl201Rft)this.m_Tuner.GetReceiverTuner).SetRegister(95, 0);
                this.I2cUnlock();
                if (((Mxl201Rft)this.m_Tuner.GetReceiverTuner).GetXtalFrequency() == 24000000u)
                {
					UInt32 index = 0;
					Double movingAverage = 0;
					Double rfClError = 0;
                    if (this.m_Bandwidth == VelnoTra.Settings.Types.Bandwidth.Mhz6)
					{
						// The shift tables end at a row whose frequency is 0, so a frequency
						// missing from the table leaves registers 94 and 95 at their earlier
						// values.
						for(; Constants.SHIFT_LUT6[index].ChFreqHz != 0; index++)
						{
							if((Int64) Constants.SHIFT_LUT6[index].ChFreqHz == frequency)
							{
								this.GetCalibratedLevel(ref movingAverage, ref rfClError);
								this.I2cLock();
								((Mxl201Rft)this.m_Tuner.GetReceiverTuner).SetRegister(94,
                                    Constants.SHIFT_LUT6[index].Reg1Val);
                                ((Mxl201Rft)this.m_Tuner.GetReceiverTuner).SetRegister(95,
                                    Constants.SHIFT_LUT6[index].Reg2Val);
								this.I2cUnlock();
								break;
							}
						}
					}
                    else if (this.m_Bandwidth == VelnoTra.Settings.Types.Bandwidth.Mhz8)
					{
                        for (; Constants.SHIFT_LUT8[index].ChFreqHz != 0; index++)
						{
							if((Int64) Constants.SHIFT_LUT8[index].ChFreqHz == frequency)
							{
								this.GetCalibratedLevel(ref movingAverage, ref rfClError);
								this.I2cLock();
                                ((Mxl201Rft)this.m_Tuner.GetReceiverTuner).SetRegister(94,
                                    Constants.SHIFT_LUT8[index].Reg1Val);
                                ((Mxl201Rft)this.m_Tuner.GetReceiverTuner).SetRegister(95,
                                    Constants.SHIFT_LUT8[index].Reg2Val);
                                this.I2cUnlock();
                                break;
							}
						}
					}
                }
                
                this.I2cLock();
                ((Mxl201Rft)this.m_Tuner.GetReceiverTuner).SetRegister(16, 0x01);
                this.I2cUnlock();
                System.Threading.Thread.Sleep(30);
            }
        }

        /// <summary>
        /// Stored here for errors raised by this class and by the PSoC device and tuner, which
        /// SetUpCard wired to FireCommunicationError; the demodulator gets the same callback
        /// directly.
        /// </summary>
        public void RegisterCommunicationErrorHandle(DeviceTypes.CommunicationErrorCallback registerHandle)
        {
            this.m_CommunicationErrorCallback = registerHandle;
            this.m_Demod.RegisterCommunicationErrorHandle(registerHandle);
        }

        #region IIC Lock
        /// <summary>
        /// Sends length bytes from the list to the given I2C address through the channel; the
        /// caller must hold the I2C lock when the transfer is part of a sequence.
        /// </summary>
        public Boolean WriteIic(Int32 address, List<Byte> data, Int32 length)
        {
            Boolean result;

            result = (this.m_TsIn.I2CWrite(address, data.ToArray(), length) == DTAPI_RESULT.DTAPI_OK);

            return result;
        }

        /// <summary>
        /// data is always replaced by a new list of exactly length bytes, even when the read fails,
        /// so callers can index it without checking its size.
        /// </summary>
        public Boolean ReadIic(Int32 address, ref List<Byte> data, Int32 length)
        {
            Boolean result;
            Byte[] buffer = new Byte[length];
            for (Int32 i = 0; i < length; i++)
            {
                if (data.Count >= length + 1)
                {
                    buffer[i] = data[i];
                }
                else
                {
                    buffer[i] = 0x00;
                }
            }
            result = (this.m_TsIn.I2CRead(address, buffer, length) == DTAPI_RESULT.DTAPI_OK);
            data = buffer.ToList();
            
            return result;
        }


        /// <summary>
        /// Resets the demodulator chip through the channel rather than through the I2C wrapper.
        /// </summary>
        public Boolean ResetDemod()
        {
            DTAPI_RESULT result = this.m_TsIn.Reset((Int32)Demod.DemodResetTypes.DTAPI_DEMOD_RESET_CHIP);
            return (result == DTAPI_RESULT.DTAPI_OK);
        }

        /// <summary>
        /// Returns the modulation type from the channel's demodulator parameters, or −1 if they
        /// cannot be read.
        /// </summary>
        public Int32 GetDemodModulation()
        {
            Int32 modulation = -1;
            DtDemodPars demodPars = new DtDemodPars();
            if (this.m_TsIn.GetDemodControl(demodPars) == DTAPI_RESULT.DTAPI_OK)
            {
                modulation = demodPars.GetModType();
            }
            return modulation;
        }

        /// <summary>
        /// DTAPI-level I2C lock on m_TsIn; each I2cLock must be paired with I2cUnlock, as in the
        /// EEPROM sequences and the scan worker.
        /// </summary>
        public Boolean I2cLock()
        {            
            return (this.m_TsIn.I2CLock(-1) == DTAPI_RESULT.DTAPI_OK);
        }


        public Boolean I2cUnlock()
        {
            return (this.m_TsIn.I2CUnlock() == DTAPI_RESULT.DTAPI_OK);
        }

        #endregion

        #region Helper Methods
        /// <summary>
        /// Joins the source name and message, sends the result to the registered callback if there
        /// is one, and logs it to the console.
        /// </summary>
        private void FireCommunicationError(String name, String errorMessage)
        {
            String str = "";

            str = name + ": " + errorMessage;

            if (this.m_CommunicationErrorCallback != null)
            {
                m_CommunicationErrorCallback(str);
            }

            Console.Out.WriteLine(str);
        }

        /// <summary>
        /// Single-message form used by EEPROM and attenuator errors and registered with the PSoC
        /// device and tuner; it logs before calling the callback.
        /// </summary>
        private void FireCommunicationError(String message)
        {
            Console.Out.WriteLine(message);
            
            if (this.m_CommunicationErrorCallback != null)
            {
                m_CommunicationErrorCallback(message);
            }
            
        }


        /// <summary>
        /// The first scan has room for one descriptor and is used to learn the device count; the
        /// second fills a right-sized array. New serials of the requested type go into the first
        /// free slot and are dropped when every slot is taken. Slots whose device no longer appears
        /// are then cleared. Returns true if any slot is occupied. Example: slots [A, B, 0, …] with
        /// A unplugged and C added become [C, B, 0, …].
        /// </summary>
        private Boolean GetSerialNumberList(List<Int64> serialNumberList, Int32 dtuType, Int32 maxCardCount)
        {
            Int32 deviceIndex = 0;
            Int32 deviceCount = 0;

            DtDeviceDesc[] deviceDescList = new DtDeviceDesc[1];
            DtDeviceDesc deviceDesc = new DtDeviceDesc();

            DtGlobal.DtapiDeviceScan(1, ref deviceCount, deviceDescList);
            if (deviceCount > 0)
            {
                deviceDescList = new DtDeviceDesc[deviceCount];
                DtGlobal.DtapiDeviceScan(deviceCount, ref deviceCount, deviceDescList);

                for (Int32 i = 0; i < deviceCount; i++)
                {
                    if (deviceDescList[i].m_TypeNumber == dtuType && (!this.CheckForDuplicateSerial(serialNumberList, deviceDescList[i].m_Serial, maxCardCount)))
                    {
                        deviceIndex = this.GetFirstFreeDeviceIndex(serialNumberList, maxCardCount);
                        if (deviceIndex != -1)
                        {
                            serialNumberList[deviceIndex] = deviceDescList[i].m_Serial;
                        }
                    }
                }
                // Remove all serial numbers which are not listed anymore in the device list.
                this.DeleteRemovedDevice(deviceDescList, deviceCount, serialNumberList, maxCardCount);
                return this.CheckForDevice(serialNumberList, maxCardCount);
            }

            return false;
        }


        /// <summary>
        /// Returns the index of the first zero slot, or −1 when every slot is occupied.
        /// </summary>
        private Int32 GetFirstFreeDeviceIndex(List<Int64> serialNumberList, Int32 maxCardCount)
        {
            foreach (Int64 device in serialNumberList)
            {
                if (device == 0x00)
                {
                    return serialNumberList.IndexOf(device);
                }
            }
            return -1;
        }

        /// <summary>
        /// True as soon as any of the first maxCardCount slots holds a serial.
        /// </summary>
        private Boolean CheckForDevice(List<Int64> serialNumberList, Int32 maxCardCount)
        {
            for (Int32 i = 0; i < maxCardCount; i++)
            {
                if ((Int64)serialNumberList[i] != 0x00)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Clears each non-zero slot whose serial is missing from the new scan, leaving other slots
        /// in place so their card indices stay the same; reports whether anything was cleared.
        /// </summary>
        private Boolean DeleteRemovedDevice(DtDeviceDesc[] deviceList, Int32 deviceCount, List<Int64> serialNumberList, Int32 maxCardCount)
        {
            Boolean serialFound = false;
            Boolean cardRemoved = false;

            for (Int32 i = 0; i < maxCardCount; i++)
            {
                serialFound = false;
                for (Int32 j = 0; j < deviceCount; j++)
                {
                    if (serialNumberList[i] == deviceList[j].m_Serial)
                    {
                        serialFound = true;
                        break;
                    }
                }

                if ((Int64)serialNumberList[i] != 0 && !serialFound)
                {
                    serialNumberList[i] = 0;
                    cardRemoved = true;
                }
            }

            return cardRemoved;
        }


        /// <summary>
        /// True if the serial already occupies any slot, which keeps a device from taking two card
        /// indices.
        /// </summary>
        private Boolean CheckForDuplicateSerial(List<Int64> serialNumberList, Int64 serial, Int32 maxCardCount)
        {
            foreach (Int64 num in serialNumberList)
            {
                if (num == serial)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion Public methods

        #region Demod methods
        public Int32 DemodGetDifferentialDecoder()
        {
            return (Int32)this.m_Demod.GetDifferentialDecoder();
        }

        public Boolean DemodSetDifferentialDecoder(UInt32 state)
        {
            return this.m_Demod.SetDifferentialDecoder(state);
        }

        public Int32 DemodGetInterleaverDepth()
        {
            return (Int32)this.m_Demod.GetInterleaverDepth();
        }

        public Boolean DemodSetInterleaverDepth(UInt32 depth)
        {
            return this.m_Demod.SetInterleaverDepth(depth);
        }

        /// <summary>
        /// The symbol rate is passed to the recording channel first and then to the demodulator;
        /// only the demodulator's result is returned.
        /// </summary>
        public Boolean DemodSetSymbolRate(Int64 rate)
        {
            this.m_DtuChannel.SetSymbolRate(rate);
            return this.m_Demod.SetSymbolRate(rate);
        }

        public Boolean DemodGetStatus()
        {
            return this.m_Demod.GetStatus();
        }


        public Boolean DemodGetSymbols(ref List<Int16> symbols, Int16 length)
        {
            return this.m_Demod.GetSymbols(ref symbols, length);
        }

        public Boolean EnableSignalMonitor(Boolean enable)
        {
            return this.m_Demod.EnableSignalMonitor(enable);
        }

        public Boolean HwDemodSetAcquire(ModulationType mode, Boolean syncTuneOnly)
        {
            return this.m_Demod.SetAcquire(mode, syncTuneOnly);
        }

        public Boolean DemodDisableEq()
        {
            return this.m_Demod.DisableEq();
        }

        public Boolean DemodEnableEq()
        {
            return this.m_Demod.EnableEq();
        }

        public Boolean DemodIsEqFrozen()
        {
            return this.m_Demod.IsEqFrozen();
        }

        public Boolean GetCorrectedTaps(Int16[] taps)
        {
            return m_Demod.GetCorrectedTaps(taps);
        }

        public Boolean DemodSetTapRegisters(Int32 device, List<Byte> data)
        {
            return this.m_Demod.SetTapRegisters(device, data);
        }

        /// <summary>
        /// These status getters return fields held by m_Demod and start no transfer themselves.
        /// </summary>
        public Int64 GetDemodStatusSymRate()
        {
            return this.m_Demod.m_StatusSymRate;
        }

        public Int16 GetDemodStatusEstSNR()
        {
            return this.m_Demod.m_StatusEstSNR;
        }

        public Boolean GetDemodStatusFLock()
        {
            return this.m_Demod.m_StatusFLock;
        }

        public Boolean GetDemodStatusOLock()
        {
            return this.m_Demod.m_StatusOLock;
        }

        /// <summary>
        /// Always reports lock, independent of the demodulator.
        /// </summary>
        public Boolean GetDemodStatusRLock()
        {
            return true;
        }

        public Int16 GetDemodStatusCErrors()
        {
            return m_Demod.m_StatusCErrors;
        }

        public Int16 GetDemodStatusUErrors()
        {
            return m_Demod.m_StatusUErrors;
        }

        public Int64 GetDemodStatusBErrors()
        {
            return m_Demod.m_StatusBErrors;
        }

        public Int64 GetDemodStatusPN23Errors()
        {
            return m_Demod.m_StatusPN23Errors;
        }



        #endregion Demod methods
    }
}
