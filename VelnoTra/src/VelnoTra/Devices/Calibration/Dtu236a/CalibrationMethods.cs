using VelnoTra.Devices.Shared;
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;

namespace VelnoTra.Devices.Calibration.Dtu236a
{
    /// <summary>
    /// Low-level downstream calibration for the DTU236A: loads calibration from the onboard EEPROM
    /// and drives attenuator and AGC DAC over I2C until the broadband level sits inside the
    /// windows.
    /// </summary>
    public class CalibrationMethods
    {
        #region Variables
        // Window constants
        private const double AGC_WINDOW_LOW = -70;
        /// <summary>
        /// AGC thresholds in dB on the unattenuated broadband level; they pick which of the three
        /// calibrated AGC values is used.
        /// </summary>
        private const double AGC_WINDOW_HIGH = -55;

        // Shift 2 dB
        private const double ATTEN_WINDOW_HIGH_QAM = -57;
        /// <summary>
        /// Attenuation window: above HIGH adds attenuation, at or below LOW removes it. The window
        /// is 4 dB wide, so a 2 dB step can land inside it.
        /// </summary>
        private const double ATTEN_WINDOW_LOW_QAM = -61;

        /// <summary>
        /// Reset to the QAM values by AdjustAttenWindow before each level search.
        /// </summary>
        private double ATTEN_WINDOW_HIGH = ATTEN_WINDOW_HIGH_QAM;
        private double ATTEN_WINDOW_LOW = ATTEN_WINDOW_LOW_QAM;

        /// <summary>
        /// The PSOC register takes 0..31; SetAttenuator clamps to this range too.
        /// </summary>
        private const byte ATTEN_MAX = 31;
        private const byte ATTEN_MIN = 0;
        private const byte ATTEN_STEP = 2;

        private byte m_agcHigh;
        private byte m_agcMid;
        private byte m_agcLow;

        /// <summary>
        /// One-byte array so it can be passed straight as the buffer for ReadDacData.
        /// </summary>
        private byte[] m_currentAgc = new byte[1];

        /// <summary>
        /// Attenuation last written to the device; the level search trusts this value instead of
        /// reading the register back.
        /// </summary>
        private double m_knownAtten = 0;
        private bool m_calibrationLoaded = false;

        private CalibrationData m_calibrationData;
        private List<short> m_eeproms = new List<short> { 0xa8, 0xaa, 0xae };   // Offset or addresses of the DTU's onboard eepromstream. 

        public I2CWriteHandler I2CWrite;
        public I2CReadHandler I2CRead;
        private I2cLockHandler I2cLock;
        private I2cLockHandler I2cUnlock;
        private Mutex m_Mutex;

        private const short PSOC_ADDR = 0x1a;
        const int LEVEL_LOOPS = 18;
        const int TEMP_READ_LOOPS = 10;

        const double TEMP_SLOPE = 0.053760637;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the CalibrationMethods class. This class provides low-level downstream cal
        /// methods via DTU236A method
        /// </summary>
        public CalibrationMethods(I2CWriteHandler WriteHandler, I2CReadHandler ReadHandler, I2cLockHandler I2cLock, I2cLockHandler I2cUnlock, Mutex mutex)
        {
            if ((ReadHandler == null) || (WriteHandler == null))
            {
                throw new IOException("No read/write delegate passed.");
            }

            m_Mutex = mutex;
            this.I2cLock = I2cLock;
            this.I2cUnlock = I2cUnlock;

            this.I2CWrite = WriteHandler;
            this.I2CRead = ReadHandler;
            
            if (!m_calibrationLoaded)
            {
                Init();
            }
        }
        public CalibrationMethods(I2CWriteHandler WriteHandler, I2CReadHandler ReadHandler, I2cLockHandler I2cLock, I2cLockHandler I2cUnlock, Mutex mutex, bool loadCal)
        {
            if ((ReadHandler == null) || (WriteHandler == null))
            {
                throw new IOException("No read/write delegate passed.");
            }

            m_Mutex = mutex;
            this.I2cLock = I2cLock;
            this.I2cUnlock = I2cUnlock;

            this.I2CWrite = WriteHandler;
            this.I2CRead = ReadHandler;

            if (loadCal)
            {
                Init();
            }
        }

        public DateTime CalibrationDate
        {
            get { return m_calibrationData.CalibrationDate; }
        }

        public byte[] TapsCe
        {
            get { return m_calibrationData.Taps_CE; }
            set { m_calibrationData.Taps_CE = value; }
        }

        public byte[] TapsDfe
        {
            get { return m_calibrationData.Taps_DFE; }
        }

        public byte[] TapsFfe
        {
            get { return m_calibrationData.Taps_FFE; }
        }
        /// <summary>
        /// initializes the downstream modules lookup tables from eepromstream
        /// </summary>
        private void Init()
        {
            // The three entries are the EEPROM addresses passed to EepromStream; calibration data
            // starts at offset 0x80.
            Stream s=new EepromStream(m_eeproms.ToArray(),256,true,new EepromStream.I2CWriteHandler(I2CWrite), new EepromStream.I2CReadHandler(I2CRead));
            s.Seek(0x0080, SeekOrigin.Begin);
            var br=new BinaryReader(s);
            m_calibrationData = CalibrationData.Load(br);

            // Held across the whole power-up sequence so DAC setup, AGC, attenuator and the first
            // level search are not interleaved with other I2C users.
            I2cLock();
            SetDacControl(Dacs.DAC1, PsocPower.High, DacFormat.OffsetBinary);//dac1

            // AGCs must hold at least three entries in high, mid, low order, or this throws.
            m_agcHigh = m_calibrationData.AGCs[0];
            m_agcMid = m_calibrationData.AGCs[1];
            m_agcLow = m_calibrationData.AGCs[2];

            SetAGC(m_agcHigh);
            SetAttenuator(0);
            m_calibrationLoaded = true;
            // Runs one level search at 47 MHz so attenuator and AGC start in a settled state. It
            // is reached only with the I2C lock already held.
            AdjustAttenWindow(47 * 1000000);
            I2cUnlock();
        }
        public DateTime GetCalibrationDate()
        {
            Stream s = new EepromStream(m_eeproms.ToArray(), 256, true, new EepromStream.I2CWriteHandler(I2CWrite), new EepromStream.I2CReadHandler(I2CRead));
            s.Seek(0x0080, SeekOrigin.Begin);
            var br = new BinaryReader(s);
            var tempCalData = CalibrationData.GetCalibrationDate(br);
            return tempCalData.CalibrationDate;
        }
        /// <summary>
        /// Restores the QAM window and runs a level search at freq, leaving attenuator and AGC
        /// settled there.
        /// </summary>
        public void AdjustAttenWindow(double freq)
        {
            ATTEN_WINDOW_HIGH = ATTEN_WINDOW_HIGH_QAM;
            ATTEN_WINDOW_LOW = ATTEN_WINDOW_LOW_QAM;
            CalculateLevel(freq);
        }

        #endregion

        #region PSOC
        enum PsocPower : byte
        {
            Off = 0,
            Low = 1,
            Medium = 2,
            High = 3,
        }

        enum DacFormat : byte
        {
            TwosComplement = 0,
            OffsetBinary = 1,
        }

        enum Dacs
        {
            DAC1 = 0x01,
            DAC2 = 0x03,
        }

        enum PsocGain : byte
        {
            G00_06 = 0x00,
            G00_12 = 0x10,
            G00_18 = 0x20,
            G00_25 = 0x30,
            G00_31 = 0x40,
            G00_37 = 0x50,
            G00_43 = 0x60,
            G00_50 = 0x70,
            G00_56 = 0x80,
            G00_62 = 0x90,
            G00_68 = 0xA0,
            G00_75 = 0xB0,
            G00_81 = 0xC0,
            G00_87 = 0xD0,
            G00_93 = 0xE0,
            G01_00 = 0xF8,
            G01_06 = 0xE8,
            G01_14 = 0xD8,
            G01_23 = 0xC8,
            G01_33 = 0xB8,
            G01_46 = 0xA8,
            G01_60 = 0x98,
            G01_78 = 0x88,
            G02_00 = 0x78,
            G02_27 = 0x68,
            G02_67 = 0x58,
            G03_20 = 0x48,
            G04_00 = 0x38,
            G05_33 = 0x28,
            G08_00 = 0x18,
            G16_00 = 0x08,
            G24_00 = 0x1C,
            G48_00 = 0x0C,
        }

        private bool SetDacControl(Dacs dac, PsocPower power, DacFormat format)
        {
            // Control byte layout: power in bits 0-1, format in bit 2.
            var data = (byte)((byte)power | (((byte)format) << 2));

            return I2CWrite(PSOC_ADDR, new[] { (byte)dac, data }, 2);
        }

        private bool SetDacData(Dacs dac, byte data)
        {
            // The data register of each DAC sits one address after its control register.
            return I2CWrite(PSOC_ADDR, new[] { (byte)((byte)dac + 1), data }, 2);
        }

        private bool ReadDacData(Dacs dac, ref byte[] data)
        {
            if (!I2CWrite(PSOC_ADDR, new[] { (byte)((byte)dac + 1) }, 1)) { return false; }
            return I2CRead(PSOC_ADDR, ref data, 1);
        }

        private bool SetADC1Control(PsocPower power, int resolution, bool freerun, bool start, PsocGain gain1, PsocGain gain2)
        {
            // Resolution 7..13 is stored as 0..6 in bits 3-5. Example: 13 gives 6 << 3 = 0x30.
            if ((resolution < 7) || (13 < resolution)) { throw new ArgumentOutOfRangeException(); }
            resolution -= 7;
            var data = (byte)power | (resolution << 3) | (freerun ? 0x40 : 0) | (start ? 0x80 : 0);
            return I2CWrite(PSOC_ADDR, new byte[] { 0x07, (byte)data, (byte)gain1, (byte)gain2 }, 4);
        }

        private bool GetADC1Drdy()
        {
            var data = new byte[3];
            if (!I2CWrite(PSOC_ADDR, new[] { (byte)0x07 }, 1)) { return false; } //Write ADC1_CTRL register - Reg 7
            if (!I2CRead(PSOC_ADDR, ref data, 3))
            {
                return false;
            }    //0x07,CTRL - R/W,STAT - R (Content of the control register) - Reg 7
            // Bit 2 of the control/status byte flags that a conversion is ready.
            return ((data[0] & 0x04) != 0) ? true : false;
        }

        private bool GetADC1Data(ref byte[] data)
        {
            if (!I2CWrite(PSOC_ADDR, new[] { (byte)0x08 }, 1)) { return false; }
            if (!I2CRead(PSOC_ADDR, ref data, 4)) { return false; }
            return true;
        }

        #endregion

        #region Calibration Methods

        public delegate bool I2CWriteHandler(short address, byte[] data, int len);
        public delegate bool I2CReadHandler(short address, ref byte []data, int len);
        public delegate bool I2cLockHandler();
        /// <summary>
        /// This procedure initializes the calibration attenuation
        /// to 0 dB and the AGC to the high gain setting
        /// </summary>
        public void ScanInit()
        {
            SetAGC(m_agcHigh);
            SetAttenuator(0);
        }

        /// <summary>
        /// Calculates the input level based on frequency and the current AGC setting
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        public double[] CalculateLevel(double freq)
        {
            return (CalculateLevel(freq, 0));
        }
        /* 
         * Overload the CalculateLevel method to not require agc setting
         * the method does adjustment by itself depends on level
        */
        private double[] CalculateLevel(double freq, int count)
        {
            // Initialize return value
            double[] level = { -9999, -9999 };
            double newAtten = 0;

            level = LevelNoAtten(freq);
            double broadBandlevel = level[0];

            // Give enough time to settle the level
            if (count < LEVEL_LOOPS)
            {
                // Check if broadband is above the window - if so, then increase attenuation and recalculate
                // Probably should read the attenuator from the device rather than this class var
                if ((broadBandlevel >= ATTEN_WINDOW_HIGH) && (m_knownAtten < ATTEN_MAX))
                {
                    SetAttenuator((m_knownAtten + ATTEN_STEP));
                    return (CalculateLevel(freq, count + 1));
                }

                // Check if broadband is bwloe the window - if so, then decrease attenuation and recalculate
                // Probably should read the attenuator from the device rather than this class var
                if ((broadBandlevel <= ATTEN_WINDOW_LOW) && (m_knownAtten > ATTEN_MIN))
                {
                    newAtten = (m_knownAtten - ATTEN_STEP);

                    if (newAtten < 0)
                    {
                        newAtten = 0;
                    }

                    // Writes the unclamped value; SetAttenuator clamps below 0 itself.
                    SetAttenuator((m_knownAtten - ATTEN_STEP));
                    return (CalculateLevel(freq, count + 1));
                }

                // Check if we are above the high AGC window, if so, decrease the AGC
                if ((broadBandlevel <= AGC_WINDOW_LOW) && (m_currentAgc[0] != m_agcLow))
                {
                    SetAGC(m_agcLow);
                    return (CalculateLevel(freq, count + 1));
                }

                // check if we are above the mid AGC window, below the high window, then switch to the mid gain
                if ((AGC_WINDOW_LOW < broadBandlevel) && (broadBandlevel <= AGC_WINDOW_HIGH) && (m_currentAgc[0] != m_agcMid))
                {
                    SetAGC(m_agcMid);
                    return (CalculateLevel(freq, count + 1));
                }

                // Check if we are below the high AGC window, if so, increase the AGC
                if ((broadBandlevel > AGC_WINDOW_HIGH) && (m_currentAgc[0] != m_agcHigh))
                {
                    SetAGC(m_agcHigh);
                    return (CalculateLevel(freq, count + 1));
                }
            }

            // Measured with 0 dB in the calibration maths, so the known attenuation is added back
            // after temperature correction. Example: -58 dB read with 10 dB attenuation gives -48
            // dB plus the temperature term.
            level[0] = LevelTempAdj(level[0]) + m_knownAtten;
            level[1] = LevelTempAdj(level[1]) + m_knownAtten;

            return level;
        }

        /// <summary>
        /// Adjusts the calculated level with the known temperature
        /// </summary>
        /// <param name="levelNotAdj"></param>
        /// <returns></returns>
        private double LevelTempAdj(double levelNotAdj)
        {
            double levelAdj = levelNotAdj;

            double calTemp = m_calibrationData.CalibrationTemp;
            double calSlope = TEMP_SLOPE;

            double currentTemp = Temperature;// Temperature related - each instrument has its own temperature sensor
            double tempDelta = (currentTemp - calTemp);
            // Linear correction. Example: 5 degrees above the calibration temperature adds 5 *
            // 0.05376 = 0.27 dB.
            double tempCorrection = (calSlope * tempDelta);

            levelAdj = levelAdj + tempCorrection;
            return levelAdj;
        }

        /// <summary>
        /// Returns the temperature from the downstream module. 
        /// </summary>
        public double Temperature
        {
            get
            {
                double fTempUpstream = 0;
                byte[] tempBytes = { 0, 0};
                    
                    bool temp_read_error = false;

                // Retries until the handler reports success, at most TEMP_READ_LOOPS times, so a
                // sensor that no longer answers (device gone) cannot hang the level calculation.
                for (int tries = 0; temp_read_error==false && tries < TEMP_READ_LOOPS; tries++)
                {
                    temp_read_error=this.I2CRead(0x90, ref tempBytes, 2);
                    // Byte 0 is the whole-degree part and byte 1 is a 1/256 fraction. Example:
                    // {25, 128} gives 25.5.
                    fTempUpstream = tempBytes[0] + (tempBytes[1] / 256.0d);
                }
                    return fTempUpstream;
            }
        }

        /// <summary>
        /// Accesses the calibration data - tables, module info, etc.
        /// </summary>
        /// <remarks>
        /// Setting is used to adjust the calibration 
        /// to account for DC offset which is not specifc to frequency.
        /// </remarks>
        public CalibrationData Calibration
        {
            get
            {
                return m_calibrationData;
            }
            set
            {
                m_calibrationData = value;
            }
        }

        /// <summary>
        /// Sets the CM attenuator to the indicated value
        /// </summary>
        /// <param name="attenuator"></param>
        internal void SetAttenuator(double attenuator)
        {
            I2cLock();
            // limit it to 31 dB attenuation
            if (attenuator < 0) { attenuator = 0; }
            // Values above 31 are clamped to 31. The fractional part is dropped by the byte cast,
            // while m_knownAtten keeps the clamped double.
            attenuator = Math.Max(0d, Math.Min(31d, (double)attenuator));
            I2CWrite(PSOC_ADDR, new byte[] { 0x0E, (byte)attenuator }, 2);	//For Reg 0E Write 2 bytes to the PSOC. First byte (0x0E) is the register address and second (attenuator) is the value

            m_knownAtten = attenuator;
            I2cUnlock();
        }

        /// <summary>
        /// Writes the given AGC (auto gain control) value to the device DAC
        /// </summary>
        internal void SetAGC(byte agc)
        {
            I2cLock();
            SetDacData(Dacs.DAC1, agc);
            m_currentAgc[0] = agc;

            I2cUnlock();
        }

        /// <summary>
        /// Checks if the current level is below the scan threshold
        /// </summary>
        /// <param name="level"></param>
        private void ControlAtten(double[] level)
        {
            // Protect against calculations below 0dB
            if (level[0] > -28 && m_knownAtten < 32)
            {
                try
                {
                    m_knownAtten = m_knownAtten + 4;
                    //Check to ensure not over attenuating - protection
                    if (m_knownAtten > 32)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception)
                {

                    m_knownAtten = 32;
                }
            }
            else if (level[0] < -32 && m_knownAtten > 0)
            {
                try
                {
                    m_knownAtten = m_knownAtten - 4;
                    //Protect against over attenuation
                    if (m_knownAtten < 0)
                    {
                        throw new Exception();
                    }
                }
                catch (Exception)
                {
                    m_knownAtten = 0;
                }
            }
        }

        /// <summary>
        /// Calculates the input level of a set frequency
        /// </summary>
        /// <param name="freq"></param>
        /// <returns>Level for wide band and zoom</returns>
        public double[] ScanLevel(double freq)
        {
            double[] levels = new double[2];

            levels = Level(freq);

            return (levels);
        }

        /// <summary>
        /// Calculates the input level of a set frequency
        /// </summary>
        /// <param name="freq"></param>
        /// <returns>Level for wide band and zoom</returns>
        private double[] Level(double freq)
        {
            short[] bands = new short[2];
            double[] levels;

            levels = new double[2];

            double atten;

            if (m_calibrationData != null)
            {
                I2cLock();
                // Reads back the live AGC so the calibration maths use the gain the device
                // actually holds.
                ReadDacData(Dacs.DAC1, ref m_currentAgc);
                bands = GrabBand();
                I2cUnlock();
                atten = m_knownAtten;
                
                levels[0] = m_calibrationData.CalculateWideBand(freq, bands[0], atten, m_currentAgc[0]);
                
                levels[1] = m_calibrationData.CalculateNarrowBand(freq, bands[1], atten, m_currentAgc[0]);

                return levels;
            }

            return new double[] { -9999, -9999 };

        }

        public byte Dac1
        {
            get
            {
                    I2cLock();
                    ReadDacData(Dacs.DAC1, ref m_currentAgc);
                    I2cUnlock();
                    return m_currentAgc[0];
            }
        }

        /// <summary>
        /// Calculates the voltage based on the bands passed in
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        private double[] LevelNoAtten(double freq)
        {
            short[] bands = new short[2];
            double[] levels;

            levels = new double[2];

            if (m_calibrationData != null)
            {
                // The mutex guards the whole exchange against other users; GrabBand takes the same
                // mutex again, which works because a Mutex can be re-entered by the thread that
                // owns it.
                if (m_Mutex!=null) m_Mutex.WaitOne();
                I2cLock();
                ReadDacData(Dacs.DAC1, ref m_currentAgc);
                bands = GrabBand();
                I2cUnlock();
                if (m_Mutex != null) m_Mutex.ReleaseMutex();
                levels[0] = m_calibrationData.CalculateWideBand(freq, bands[0], 0, m_currentAgc[0]);	//wide band
                levels[1] = m_calibrationData.CalculateNarrowBand(freq, bands[1], 0, m_currentAgc[0]);	//zoom bands

                return levels;
            }

            return new double[] { -9999, -9999 };
        }

        /// <summary>
        /// Grabs the bands from the DTU
        /// </summary>
        /// <returns></returns>
        private short[] GrabBand()
        {
            if (m_Mutex!=null) m_Mutex.WaitOne();

            short launchBand = 0;
            short zoomBand = 0;
            var MSBBandData = new byte[4];

           
            MSBBandData = ReadADC1();

            // Each band value is a little-endian 16-bit word: bytes 0-1 are the wide band and
            // bytes 2-3 are the zoom band.
            launchBand = (short)(MSBBandData[0] + (MSBBandData[1] << 8));
            zoomBand = (short)(MSBBandData[2] + (MSBBandData[3] << 8));

            var bands = new short[] { launchBand, zoomBand };

            if (m_Mutex != null) m_Mutex.ReleaseMutex();

            return bands;
        }

        private byte[] ReadADC1()
        {
            var data = new byte[4];
            var drdy = false;
            var try_counter = 0;

            I2cLock();
            // Read number is 13 by default - So more likely to cause timeout
            SetADC1Control(PsocPower.High, 13, false, true, PsocGain.G01_00, PsocGain.G01_00);
            do
            {
                // At most 4 ready checks with 100 ms sleeps. If none succeeds, the data is read
                // anyway.
                if (++try_counter == 5) { break; }

                if (!(drdy = GetADC1Drdy()))
                {
                    Thread.Sleep(100);
                }
            } while (!drdy);

            GetADC1Data(ref data);
            I2cUnlock();
            return data;
        }

        #endregion
    }
    #region FREQUENCY SET
    /// <summary>
    /// A calibration point: frequency and its polynomial coefficients, three per AGC range (high,
    /// mid, low).
    /// </summary>
    public class FrequencySet
    {
        #region PUBLIC PROPERTIES
        public double Frequency { get; set; }
        public double[] Coefficients { get; set; }
        #endregion

        #region PUBLIC METHODS
        public FrequencySet() : this(0, new double[9]) { }
        public FrequencySet(double frequency, double[] coefficients)
        {
            Frequency = frequency;
            Coefficients = new double[coefficients.Length];
            Array.Copy(coefficients, Coefficients, coefficients.Length);
        }

        /// <summary>
        /// The size of this instance in the calibration file.
        /// </summary>
        public int Size
        {
            // Stored as a size short, a frequency float and a count short, then float
            // coefficients. Example: 9 coefficients give 2+2+4+36 = 44 bytes.
            get { return sizeof(short) + sizeof(short) + sizeof(float) + (Coefficients.Length * sizeof(float)); }
        }

        /// <summary>
        /// Returns the polynomial order of calibration coefficients in this frequency set.
        /// </summary>
        public int Order { get { return Coefficients.Length - 1; } }

        public int CoefficentsCount { get { return Coefficients.Length; } }

        /// <summary>
        /// Uses the coefficients in this set to calculate the RF input voltage (dBmV) 
        /// based on the min/max response of the detector in response to the specified input measurement voltage.
        /// </summary>
        /// <param name="value">input voltage where the detector max/min are measure.</param>
        /// <param name="attenuator">attenuator setting of the device.</param>
        /// <returns>actual RF input voltage.</returns>
        public double CalculateHigh(double value, double attenuator)
        {
            // Sum of A1v + C1, A2k + C1, A3k + C1    index values for high gain adjustment
            double result = 0;
            // Quadratic c0 + c1*v + c2*v^2 from coefficients 0..2, then the attenuation is added.
            for (int i = 0; i < 3; i++)
            {
                result += Math.Pow(value, i) * Coefficients[i];
            }
            result += attenuator;
            return result;
        }
        public double CalculateMid(double value, double attenuator)
        {
            // Sum of A1v + C1, A2k + C1, A3k + C1    index values for high gain adjustment
            double result = 0;
            // A set with fewer than 6 coefficients falls back to the high-gain polynomial.
            try
            {
                for (int i = 3; i < 6; i++)
                {
                    result += Math.Pow(value, i - 3) * Coefficients[i];
                }
                result += attenuator;
                return result;
            }
            catch (IndexOutOfRangeException)
            {
                return CalculateHigh(value, attenuator);
            }
        }
        public double CalculateLow(double value, double attenuator)
        {
            // Sum of A1v + C1, A2k + C1, A3k + C1    index values for high gain adjustment
            double result = 0;
            // A set with fewer than 9 coefficients falls back to the high-gain polynomial.
            try
            {
                for (int i = 6; i < 9; i++)
                {
                    result += Math.Pow(value, i - 6) * Coefficients[i];
                }
                result += attenuator;
                return result;
            }
            catch (IndexOutOfRangeException)
            {
                return CalculateHigh(value, attenuator);
            }
        }
        public void Save(BinaryWriter writer)
        {
            // The field order must match Load: size, frequency, count, coefficients.
            writer.Write((short)Size);
            writer.Write((float)Frequency);
            writer.Write((short)CoefficentsCount);
            foreach (var coefficient in Coefficients)
                writer.Write((float)coefficient);
        }
        #endregion

        #region OVERRIDEN METHODS

        /// <summary>
        /// a human readable version of this frequency set.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var output = new StringWriter();
            // The ",," scaling divides by a million, so Hz prints as MHz.
            output.Write("{0:0,,.0} MHz:", Frequency);
            foreach (var coeff in Coefficients)
                output.Write(" {0:0.000000}", coeff);
            return output.ToString();
        }
        #endregion

        #region STATIC METHODS
        public static FrequencySet Load(BinaryReader reader)
        {
            var set = new FrequencySet();
            // The stored size is read only to advance the stream; the count below decides how much
            // more is read.
            var size = reader.ReadInt16(); // throw away
            set.Frequency = reader.ReadSingle();

            int count = reader.ReadInt16();
            set.Coefficients = new double[count];

            for (var i = 0; i < count; ++i)
                set.Coefficients[i] = reader.ReadSingle();

            return set;
        }
        #endregion
    }

    #endregion
}
