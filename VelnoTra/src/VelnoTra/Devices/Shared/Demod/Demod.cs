/*
 * Drives a demodulator chip over I2C. Single registers are read and written at one fixed device
 * address. On top of that sits a HAB command path: SendHabCommand writes a command buffer, starts
 * it, polls for completion and reads back a response whose first byte must echo the command with
 * bit 7 set. Most higher-level methods build a command buffer and go through that path: version,
 * IF, status, decoder and interleaver settings, symbols, equalizer taps, freeze and bypass.
 * Mailbox and memory-window helpers drive register sequences directly. The bus object's
 * Lock/Unlock brackets each sequence, m_Lock also serializes GetStatus and GetTaps, and the
 * monitor loops stop through the shared quit event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Net;
using System.IO;
using DTAPINET;

namespace VelnoTra.Devices.Shared.Demod
{
    /// <summary>
    /// Holds the latest decoded status in public fields. SetAcquire and UpdateDiffIntRegister are
    /// virtual, so a derived class can supply acquisition and parameter updates.
    /// </summary>
    public class Demod
    {
        // - Private member data
        // --------------------------------------------------------------
        private List<byte>          m_HabBuffer = new List<byte>();
        /// <summary>
        /// Raw tap byte lists stored by SetTapRegisters(int, List&lt;byte&gt;). The parameterless
        /// SetTapRegisters writes them back to the chip during DisableEq. They start empty until a
        /// caller stores data.
        /// </summary>
        private List<byte>          m_CeRawTaps = new List<byte>();
        private List<byte>          m_DfeRawTaps = new List<byte>();
        private List<byte>          m_FfeRawTaps = new List<byte>();

        /// <summary>
        /// I2C device address used by WriteReg, ReadReg, MemoryRead, MemoryWrite, HabWrite and
        /// HabRead for every register access in this class.
        /// </summary>
        private const byte IIC_ADDR_DEMOD = 0x18;
        
        /// <summary>
        /// Device selectors accepted by GetTaps, GetTapRegisters, GetTapByteCount and
        /// SetTapRegisters(int, List&lt;byte&gt;). Those switches ignore or reject any other value.
        /// </summary>
        public const int TER_EQ_DEVICE_FFE  = 0;
        public const int TER_EQ_DEVICE_DFE  = 1;
        public const int TER_EQ_DEVICE_CE   = 2;
        protected const int LONG_QAM_EQ = 1;
        private const int LONG_QAM_FFE_LEN = 0xB8;
        /// <summary>
        /// Besides its name, this value 0x84 is used as a register number. MemoryRead, MemoryWrite,
        /// HabWrite and HabRead write the upper address bits to it before a window access.
        /// </summary>
        private const int LONG_QAM_DFE_LEN = 0x84;
        private const byte HAB_REGISTER = 0;
        /// <summary>
        /// Upper bound on data bytes per write command in ZeroEq, SetTapRegisters and EqPreset.
        /// Longer ranges are split into chunks of this size, each sent with three header bytes.
        /// </summary>
        private const uint MAX_IIC_COMMAND = 60;

        /// <summary>
        /// The status fields below are refreshed from the status response by GetStatus. Multi-byte
        /// fields are assembled big-endian from fixed byte offsets of that response.
        /// </summary>
        public short        m_StatusSymError;
        public short        m_StatusSymOffset;
        public long         m_StatusSymRate;
        public short        m_StatusEstSNR;
        public short        m_RfAgc;
        public short        m_IfAgc;
        public Boolean      m_StatusQSR;
        public Boolean      m_StatusQSE;
        /// <summary>
        /// Frame lock flag decoded from byte 18 of the status response. SignalMonitorThreadRun
        /// checks the equalizer only while it is true.
        /// </summary>
        public Boolean      m_StatusFLock;
        public Boolean      m_StatusOLock;
        public Boolean      m_StatusRLock;
        public Boolean      m_StatusTI;
        public Boolean      m_StatusARI;
        public Boolean      m_StatusFA;
        public Boolean      m_StatusAQI;
        public Boolean      m_StatusNTE;
        public long         m_StatusIfFreq;
        public short        m_StatusIfOffset;
        public short        m_StatusIfError;
        public long         m_StatusNtscFilter;
        public short        m_StatusNtscOffset;
        public short        m_StatusNtscError;
        public short        m_StatusAgcIntLevel;
        public short        m_StatusAgcExtLevel;
        public short        m_StatusCErrors;
        public short        m_StatusUErrors;
        public long         m_StatusBErrors;
        public long         m_StatusPN23Errors;
        /// <summary>
        /// Toggled by EnableEq and DisableEq. While it is false, the signal monitor skips its tap
        /// check.
        /// </summary>
        public bool         m_EqEnabled;

        protected long                              m_SymbolRate;
        protected UInt32                            m_DifferentialDecoder;
        protected UInt32                            m_InterleaverDepth;
        /// <summary>
        /// Written by EnableDemodCheck and EnableSignalMonitor on the caller's thread and read by
        /// the monitor thread, hence volatile. The monitor acts only while it is true.
        /// </summary>
        private  volatile bool                      m_Running;
        protected DtInpChannel                      m_TsIn;
        /// <summary>
        /// Bus object whose Lock/Unlock brackets every multi-step register sequence. Many methods
        /// here call others that take it again while it is already held.
        /// </summary>
        protected I2cCommDecTec                     m_I2c;
        /// <summary>
        /// Selects the status command, the tap set returned by GetCorrectedTaps and the QAM
        /// handling in ReadCoef. It also decides whether the signal monitor runs its VSB tap check.
        /// </summary>
        protected Settings.Types.ModulationType     m_ModulationType;
        private DeviceTypes.CommunicationErrorCallback m_CommunicationErrorCallback;

        private PristineTaps                        m_PristineTaps;
        /// <summary>
        /// AutoReset event: a WaitOne in CheckForQuit that sees the signal also clears it, so one
        /// Set is consumed by one successful check.
        /// </summary>
        private EventWaitHandle                     m_EventQuit = new EventWaitHandle(false, EventResetMode.AutoReset);
        private Thread                              m_SignalMonitorThread;
        private Thread                              m_StatusMonitorThread;
        /// <summary>
        /// Serializes GetStatus and GetTaps, so the shared status buffer and tap reads are not
        /// interleaved between monitor threads and callers.
        /// </summary>
        private object                              m_Lock = new object();
        /// <summary>
        /// Shared buffer that serves as both request and response of the status command. The
        /// constructor fills it to 61 bytes before first use.
        /// </summary>
        private List<byte>                          m_StatusData = new List<byte>();

        // - Constructor/destructor
        // --------------------------------------------------------------
        public Demod(I2cCommDecTec i2c)
        {
            m_I2c = i2c;
            // 255 lies outside the accepted range 0..2. The first valid SetDifferentialDecoder
            // call therefore always differs from it and sends the register update.
            m_DifferentialDecoder = 255;
            m_InterleaverDepth = 6;
            m_SymbolRate = 0;
            m_IfAgc = 0;
            m_RfAgc = 0;
            m_StatusFLock = false;
            m_StatusOLock = false;
            m_StatusSymError = 0;
            m_StatusSymOffset = 0;
            m_StatusEstSNR = 0;
            m_StatusBErrors = 0;
            m_StatusCErrors = 0;
            m_StatusUErrors = 0;
            m_StatusPN23Errors = 0;
            m_StatusAgcExtLevel = 0;
            m_EqEnabled = true;
            m_Running = false;

            // Pre-sizes the status buffer to the 61 bytes that GetStatus sends and reads back by
            // index. GetStatus indexes it directly, so it must not be shorter.
            for( int i = 0; i < 61; i++ )
            {
                m_StatusData.Add(0);
            }
        }

        public void SetDtapiChannel(DtInpChannel tsIn)
        {
            m_TsIn = tsIn;
        }

        private void QuitSignalMonitorThread()
        {
            // Sets the quit event first so a loop between sleeps can leave through CheckForQuit.
            // It then aborts the thread and drops the reference, which lets Initialize start a new
            // one.
            m_EventQuit.Set();

            if(null != m_SignalMonitorThread)
            {
                m_SignalMonitorThread.Abort();
                m_SignalMonitorThread = null;
            }
        }

        //
        // Initialize
        //
        public void Initialize()
        {
            // Starts the signal monitor only when none exists. The quit event is reset first, so a
            // signal left by QuitSignalMonitorThread does not stop the new loop immediately.
            if (m_SignalMonitorThread == null)
            {
                m_EventQuit.Reset();
                m_SignalMonitorThread = new Thread(new ThreadStart(this.SignalMonitorThread));
                m_SignalMonitorThread.Start();
            }
        }

        //
        // GetVersion
        //
        public bool GetVersion(ref UInt16 chipVer, ref byte apVer, ref byte scrVer, ref byte cfgVer)
        {
            bool result = false;
            List<byte> habCommand = new List<byte>(){0};
            // The list grows to 15 entries, indices 0..14. Fourteen bytes are sent, and the
            // response is read back into the same list, overwriting the request in place.
            byte n = 14;
            habCommand[0] = 0x09;
            while (habCommand.Count <= n)
                habCommand.Add(0);
            
            if( SendHabCommand(ref habCommand, n, ref habCommand, n) == true )
            {
                // Response bytes 1 and 2 must match fixed identification values before any version
                // field is taken. On a mismatch the outputs stay untouched and false is returned.
                if( 0x35 == habCommand[1]  && 0x20 == habCommand[2] )
                {
                    // The chip version is big-endian: bytes 3 = 0x01 and 4 = 0x02 give 0x0102. The
                    // following three single bytes are copied as they are.
                    chipVer = (UInt16)(habCommand[3] << 8 | habCommand[4]);
                    apVer = habCommand[5];
                    scrVer =habCommand[6];
                    cfgVer = habCommand[7];

                    result = true;
                }
                else
                {
                    Console.WriteLine("Demod::GetVersion: bad chip_id");
                }
            }
            else
            {
                FireCommunicationError("Demod::GetVersion", "BCM3517_send_hab_command failed.");
            }

            return result;
        }

        //
        // SetAcquire
        //
        public bool SetAcquire()
        {
            // Re-runs acquisition with the modulation type currently stored and syncTuneOnly
            // false.
            return (SetAcquire(m_ModulationType, false));
        }

        //
        // SetAcquire
        //
        public virtual bool SetAcquire(VelnoTra.Settings.Types.ModulationType acquireMode, bool syncTuneOnly)
        {
            // The base implementation sends nothing and reports failure. Acquisition needs an
            // override in a derived class.
            return false;
        }

        //
        // GetStatus
        //
        public bool GetStatus()
        {
            bool result = false;
            UInt16 Uint2Bytes = 0;
            bool shouldGetField = false;
            UInt16 plLength = 0;
            int flkInt = 0;
            int plkInt = 0;

            // m_Lock protects m_StatusData against the other monitor thread. The bus lock keeps
            // the status command and the follow-up query together on the bus.
            lock (m_Lock)
            {
                m_I2c.Lock();
                // VSB types use status command 0x1E and the listed QAM types use 0x20. Any other
                // modulation type releases the bus and returns false without sending anything.
                switch( m_ModulationType )
                {
                case Settings.Types.ModulationType.EightVsb:
                case Settings.Types.ModulationType.SixteenVsb:
                    m_StatusData[0] = 0x1E;   // get status
                    shouldGetField = false;
                    break;

                case (Settings.Types.ModulationType.Qam64B):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam256B):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam16A):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam32A):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam64A):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam128A):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam256A):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam16C):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam32C):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam64C):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam128C):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                case (Settings.Types.ModulationType.Qam256C):
                    m_StatusData[0] = 0x20;
                    shouldGetField = true;
                    break;

                default:
                    m_I2c.Unlock();
                    return false;
                }

                var inBuf = new List<byte>();
                // inBuf is made to refer to m_StatusData itself. The request is sent from, and the
                // response lands in, the same 61-byte list, so byte 0 afterwards holds the echoed
                // command.
                inBuf = m_StatusData;
                result = SendHabCommand( ref inBuf, 61, ref m_StatusData, 61);
                
                if (result == true)
                {
                    // Byte 18 carries the lock bits, which the register helpers extract. Only a
                    // helper result of exactly 1 counts as locked.
                    flkInt = Bcm3517Regs.StatusFlkGet(m_StatusData[18]);
                    plkInt = Bcm3517Regs.StatusPlkGet(m_StatusData[18]);
                    m_StatusFLock = (flkInt == 1) ? true : false;
                    m_StatusOLock = (plkInt == 1) ? true : false;

                    // Symbol error is bytes 27..28 and symbol offset is bytes 8..9, both
                    // big-endian with the high byte at the lower index.
                    m_StatusSymError = (short)m_StatusData[28];
                    m_StatusSymError |= (short)(m_StatusData[27] << 8);

                    m_StatusSymOffset = m_StatusData[9];
                    m_StatusSymOffset |= (short)(m_StatusData[8] << 8);

                    // Symbol rate is bytes 14..17, big-endian: for example 00 4C 4B 40 gives
                    // 5,000,000.
                    m_StatusSymRate = m_StatusData[17];
                    m_StatusSymRate |= (m_StatusData[16] << 8);
                    m_StatusSymRate |= (m_StatusData[15] << 16);
                    m_StatusSymRate |= (m_StatusData[14] << 24);
                    // SNR bytes 19 and 20 are combined unsigned and then reinterpreted as short,
                    // so raw values above 0x7FFF become negative.
                    Uint2Bytes = m_StatusData[20];
                    Uint2Bytes |= (ushort)(m_StatusData[19] << 8);
                    m_StatusEstSNR = (short) Uint2Bytes;

                    // IF AGC comes from bytes 33..34 and RF AGC from bytes 31..32, both
                    // big-endian. GetIfAgc and GetRfAgc return these.
                    m_IfAgc = m_StatusData[34];
                    m_IfAgc |= (short)(m_StatusData[33] << 8);

                    m_RfAgc = m_StatusData[32];
                    m_RfAgc |= (short)(m_StatusData[31] << 8);

                    // Counters are 32-bit big-endian fields: PN23 at 37..40, B at 41..44, C at
                    // 45..48 and U at 49..52. The external AGC level is 29..30. The casts to short
                    // keep only the low 16 bits of the C and U counters.
                    m_StatusBErrors = (m_StatusData[44] | (m_StatusData[43] << 8) | (m_StatusData[42] << 16) | (m_StatusData[41] << 24));
                    m_StatusCErrors = (short) (m_StatusData[48] | (m_StatusData[47] << 8) | (m_StatusData[46] << 16) | (m_StatusData[45] << 24));
                    m_StatusUErrors = (short)(m_StatusData[52] | (m_StatusData[51] << 8) | (m_StatusData[50] << 16) | (m_StatusData[49] << 24));
                    m_StatusPN23Errors = (m_StatusData[40] | (m_StatusData[39] << 8) | (m_StatusData[38] << 16) | (m_StatusData[37] << 24));
                    m_StatusAgcExtLevel = (short)(m_StatusData[30] | (m_StatusData[29] << 8));

                    //Get QAM Info
                    List<byte> InBuf = new List<byte>(){0x1F, 0x04};
                    List<byte> OutBuf = new List<byte>(){0};

                    // Second command 0x1F with argument 0x04. Its success replaces result, so
                    // GetStatus returns the outcome of this query rather than of the status read.
                    result = SendHabCommand( ref InBuf, InBuf.Count(), ref OutBuf, InBuf.Count());

                    // The acquisition fields are extracted, and plLength is formed from byte 29
                    // (high) and byte 31 (low), only for the QAM types.
                    if(shouldGetField)
                    {
                        Bcm3517Regs.AcquireAutoGet(m_StatusData[1]);
                        Bcm3517Regs.AcquireAiGet(m_StatusData[1]);
                        Bcm3517Regs.AcquireEqGet(m_StatusData[1]);
                        Bcm3517Regs.AcquireChGet(m_StatusData[1]);
                        Bcm3517Regs.AcquireFaGet(m_StatusData[1]);
                        Bcm3517Regs.AcquireCtGet(m_StatusData[2]);
                        Bcm3517Regs.AcquireAbGet(m_StatusData[2]);
                        Bcm3517Regs.AcquireSteiGet(m_StatusData[2]);
                        Bcm3517Regs.AcquireIDepthGet(m_StatusData[3]);
                        Bcm3517Regs.AcquireUmpGet(m_StatusData[3]);
                        Bcm3517Regs.AcquireAdfGet(m_StatusData[3]);
                        Bcm3517Regs.AcquireDfeGet(m_StatusData[3]);
                        
                        plLength = (UInt16)(m_StatusData[29] << 8);
                        plLength |= m_StatusData[31];
                    }
                }
                else
                {
                    Console.WriteLine("Demod::GetStatus - Error in send_hab_command");
                }

                // The bus is released on both success and failure paths before m_Lock is left.
                m_I2c.Unlock();
            }
           
            return result;
        }

        //
        // IsQam
        //
        private bool IsQam()
        {
            // Only the two VSB types count as non-QAM. Every other value, including ones not named
            // in the switch, is treated as QAM.
            switch (m_ModulationType)
            {
                case Settings.Types.ModulationType.EightVsb:
                case Settings.Types.ModulationType.SixteenVsb:
                    return false;
                default:
                    return true;
            }
        }

        //
        // SetIf
        //
        public bool SetIf(uint frequency)
        {
            // Command 0x13 is followed by three fixed bytes and then the frequency as four
            // big-endian bytes: 0x12345678 becomes 12 34 56 78. Each masked shift fits a byte, so
            // Convert.ToByte cannot overflow.
            List<byte> habCommand = new List<byte>() { 
                                    0x13,	 // DADC_NCO1_FREQ	 
                                    0x00,   // F7-F0
                                    0x34,   // F15-F8
                                    0x04,   // F23-F16
                                    Convert.ToByte((frequency & 0xFF000000) >> 24),
                                    Convert.ToByte((frequency & 0x00FF0000) >> 16),
                                    Convert.ToByte((frequency & 0x0000FF00) >> 8),
                                    Convert.ToByte(frequency & 0x000000FF) 
            };

            // The response buffer is pre-sized to the request length. SendHabCommand reads that
            // many bytes back and checks the echoed command in byte 0.
            List<byte> resultList = new List<byte>();
            for (int writeInitVal = 0; writeInitVal < habCommand.Count(); writeInitVal++)
            {
                resultList.Add(0x00);
            }
            
            if (false == SendHabCommand(ref habCommand, habCommand.Count(), ref resultList, habCommand.Count()))
            {
                Console.WriteLine("Demod.SendHabCommand failed with result: {0}.", false);
                FireCommunicationError("SetIf", "send_hab_command failed");

                return false;
            }
            Console.WriteLine(String.Format("Demod IF set: {0}", frequency));

            return true;
        }

        //
        // SetSymbolRate
        //
        public bool SetSymbolRate(long rate)
        {
            // Check values are valid
            if ((rate < 1000000) || (rate > 7000000))
            {
                // Rates outside 1,000,000..7,000,000 inclusive are rejected. An accepted rate is
                // only stored for GetSymbolRate and is not sent to the chip here.
                return false;
            }

            m_SymbolRate = rate;
            return true;
        }

        //
        // SetDifferentialDecoder
        //
        public bool SetDifferentialDecoder(UInt32 state)
        {
            bool result = false;

            // States above 2 are rejected. UpdateDiffIntRegister maps 0, 1 and 2 to flag pairs. An
            // unchanged state sends nothing and leaves the result false.
            if (state > 2)
            {
                return false;
            }

            if(m_DifferentialDecoder != state)
            {
                m_DifferentialDecoder = state;
                result = UpdateDiffIntRegister();
            }
            
            return result;
        }
        
        //
        // SetInterleaverDepth
        //
        public bool SetInterleaverDepth(UInt32 depth)
        {
            // Depths above 11 are rejected. Any depth in 0..11 returns true, whether it changed
            // and was written or was already current.
            if (depth > 11)
            {
                return false;
            }

            if(m_InterleaverDepth != depth)
            {
                m_InterleaverDepth = depth;
                UpdateDiffIntRegister();
            }
            return true;
        }  
        
        //
        // GetCETaps - QAM 512 with Extended
        //
        public bool GetCeTaps(Int16[] taps)
        {
            const UInt16 TAPS_CE_LEN = 0x210;

            // Reads at most 0x210 taps, fewer if the caller's array is shorter. GetTaps fills
            // dblData in the CE layout, where upper halves land maxLength entries later.
            int length = Math.Min(taps.Length, TAPS_CE_LEN);
            double[] dblData = new double[length];
            bool success = GetTaps(TER_EQ_DEVICE_CE, dblData);
            if (success)
            {
                for(int i=0;i < dblData.Length;i++)
                {
                    // The first 37 taps are scaled by 1000 and the rest by 2500, then rounded. For
                    // example 0.5 becomes 500 at index 10 and 1250 at index 40.
                    if (i < 37)
                        taps[i] = (Int16)Math.Round((dblData[i] * 1000));
                    else
                        taps[i] = (Int16)Math.Round((dblData[i] * 2500));
                }
            }
            return success;
        }

        //
        // GetDfeTaps - QAM 256 Long Format
        //
        public bool GetDfeTaps(Int16[] taps)
        {
            const UInt16 TAPS_DFE_LEN = 0x108;

            // Capped at 0x108 taps or the array length, whichever is smaller.
            int length = Math.Min(taps.Length, TAPS_DFE_LEN);
            double[] dblData = new double[length];

            bool success = GetTaps(TER_EQ_DEVICE_DFE, dblData);

            if (success)
            {
                for (int i = 0; i < dblData.Length; i++)
                {
                    // Each tap is the double scaled by 1000 and rounded, so 0.1234 becomes 123 and
                    // 1.0 becomes 1000.
                    taps[i] = (Int16)Math.Round((dblData[i] * 1000));
                }
            }
            return success;
        }

        //
        // GetSymbols
        //   CAM 32b read to 0x284A in 16b increments
        //   This value should be divided by 16
        public bool GetSymbols(ref List<Int16> symbols, Int16 len)
        {
            bool result;

            const byte MAX_SYMBOLS = 60;
            // The response holds 4 header bytes plus 2 bytes per symbol: 60 * 2 + 4 = 124 bytes.
            const int MEMORY_READ_LENGTH = ((int)MAX_SYMBOLS) * 2 + 4;
            List<byte> buff = new List<byte>();

			for(int i = 0; i < MEMORY_READ_LENGTH; i++)
				buff.Insert(i, 0x00);

            List<ushort> words = new List<ushort>();
            for( int i = 0, k = 0; i < MAX_SYMBOLS; i++, k++ )
            {
                words.Insert(k, 0x00);
            }

            // len must be at least 60 because exactly 60 entries of symbols are written. The list
            // must already hold 60 items, since it is written by index rather than appended to.
            if( len < MAX_SYMBOLS )
            {
                FireCommunicationError("Demod::GetSymbols", "Invalid symbol array length");
                return false;
            }

            // Command 0x15 carries the address low byte first (0x4A, then 0x28) and a count of 30,
            // which is MAX_SYMBOLS / 2.
            List<byte> inBuf = new List<byte> { 0x15, 0x4A, 0x28, MAX_SYMBOLS / 2 };

            result = SendHabCommand(ref inBuf, inBuf.Count(), ref buff, MEMORY_READ_LENGTH);
            if (! result)
            {
                FireCommunicationError("Demod::GetSymbols", "Failed to execute Inband_QAM/VSB_Constellation command.");
                return false;
            }

            byte[] temp = buff.ToArray();
            for( int i = 0; i < MAX_SYMBOLS; i++ )
            {
                // NetworkToHostOrder turns each big-endian word at offset 4 + 2i into host order.
                // Integer division by 16 truncates toward zero: 0x0100 gives 16, and 0xFFF0 (-16)
                // gives -1.
                symbols[i] = (short) (IPAddress.NetworkToHostOrder(BitConverter.ToInt16(temp, i * 2 + 4)) / 16);
            }

            return  result;
        }

        //
        // GetCorrectedTaps
        //
        public bool GetCorrectedTaps(short[] taps)
        {            
            bool result=true;

            // VSB types read the CE taps. Every other type reads the FFE taps, through the same
            // scaling by 1000.
            if (m_ModulationType == Settings.Types.ModulationType.SixteenVsb || m_ModulationType == Settings.Types.ModulationType.EightVsb)
            {
                result=GetCeTaps(taps);
            }
            else
            {            
                result=GetFfeTaps(taps);
            }

            return result;
        }

        //
        // GetFFETaps
        //
        private bool GetFfeTaps(Int16[] taps)
        {
            const UInt16 TAPS_FFE_LEN = 0x170;
            // Capped at 0x170 taps or the array length, and scaled by 1000 like the DFE taps.
            int length = Math.Min(taps.Length, TAPS_FFE_LEN);
            double[] dblData = new double[length];
            bool success = GetTaps(TER_EQ_DEVICE_FFE, dblData);
            if (success)
            {
                for (int i = 0; i < dblData.Length; i++)
                {
                    taps[i] = (Int16)Math.Round((dblData[i] * 1000));
                }
            }
            return success;
        }

        //
        // GetTaps
        //
        public bool GetTaps(long device, double[] dblData)
        {
            bool result = true;
            // Runs under m_Lock so a tap read does not interleave with GetStatus. An unknown
            // device skips the switch and returns true with dblData untouched.
            lock (m_Lock)
            {
                long length = dblData.Length;

                // Each device has its own base address, fixed-point scale and per-pass word limit:
                // FFE 0x6000, 2048, 0xC0; DFE 0x6800, 8192, 0x108; CE 0x7400, 2048, 0x108.
                switch(device)
                {
                    case TER_EQ_DEVICE_FFE:
                        result = ReadCoef(0x6000, length, 2048.0,		 0xC0, dblData);
                        break;
                    case TER_EQ_DEVICE_DFE:
                        result = ReadCoef(0x6800,      length, 8192.0, 0x108, dblData);
                        break;
                    case TER_EQ_DEVICE_CE:
                        result = ReadCoef(0x7400,       length, 2048.0, 0x108, dblData);
                        break;
                }
            }
            return result;
		}
  
        //
        // ReadCoef
        // length: The number of ints (or 32bit values) that must be read
        // maxBlock: The maximum number of ints that can be read in a single call
        //           if the requested length is greater than maxBlock,
        //           then we must split up the writes and reads
        private bool ReadCoef(UInt16 addr, long length, double dblScale, long maxLength, double[] dblData)
        {
            long intGetIndex = 0;
            long intClientIndex = 0;
            long lCount = 0;
            UInt16	shortTaps1 = 0;
            UInt16	shortTaps2 = 0;
            double	dblTap1 = 0.0;
            double	dblTap2 = 0.0;
            // Up to 30 words of four bytes are requested per command. It is reset at the start of
            // every pass.
            byte currentBlockSize = 30;
            Boolean qamMode = false;
            Boolean readQamFfeEq = false;
            Boolean adjusted65Index = false;
            Boolean shouldContinue = false;
            List<byte> data = new List<byte>(124);
			
			// 124 bytes hold the largest response: 4 status bytes plus 30 words of 4 bytes.
			data.AddRange(new byte[124]);

            //qamMode = true     -> QAM or Extended QAM
            //qamMode = false    -> VSB
            qamMode = IsQam();

            // Only the DFE base address selects the packed-pair layout handled below. The FFE and
            // CE addresses use the split layout.
            if( addr == 0x6800)
            {
                readQamFfeEq = true;
            }

            // lCount is the number of 32-bit words to fetch, capped at maxLength. For example, FFE
            // with 0x170 requested and maxLength 0xC0 reads 192 words.
            if( length > maxLength)
            {
                lCount = maxLength;
            }
            else
            {
                lCount = length;
            }

            if( readQamFfeEq )
            {
                if( qamMode )
                {
                //  Extended QAM returns two real taps per 32-bit word as follows
                //      0:15  is the real tap for tap index Intcounter*2 + 65
                //      16:31 is the real tap for tap index Intcounter*2 + 66
                //  Each call to read 65 taps returns 32 32-bit words containing 65 real taps therefore there will be
                //  two taps left over taht need to be read with the next call.

    
                    lCount /= 2;
 
                    // In QAM mode each DFE word holds two consecutive taps, so half as many words
                    // are read, at most 102. For example 0x108 taps gives 132 words, cut to 102,
                    // which fill up to 204 entries.
                    if( lCount > 102 )
                    {
                        lCount = 102;
                    }
                }
            }

            m_I2c.Lock();

            // Loops until lCount words have been accepted. The last block shrinks to whatever is
            // left, so 25 words are read in one block of 25.
            while (intClientIndex < lCount)
            {
                currentBlockSize = 30;
                if ((lCount - intClientIndex) < currentBlockSize)
                {
                    currentBlockSize = Convert.ToByte(lCount - intClientIndex);
                }

                if( readQamFfeEq )
                {
                    // In packed QAM mode, the first block that would cross word 65 is cut to end
                    // exactly at 65, and only once. With lCount 102 the block sizes are 30, 30, 5,
                    // 30 and 7.
                    if( qamMode && (intClientIndex + currentBlockSize) > 65 && !adjusted65Index )
                    {
                        currentBlockSize = Convert.ToByte(65 - intClientIndex);
                        adjusted65Index = true;
                    }
                }

                // Command 0x16 carries the base address high and low bytes and the word count. The
                // response size is (count + 1) * 4: a 4-byte header followed by the words.
                List<byte> inBuf = new List<byte>() 
                    { 
                        0x16,		    // DOCSIS_EQLONG_READ
                        Convert.ToByte((addr & 0xFF00) >> 8 ),	// Dsic_Upper
                        Convert.ToByte(addr & 0xFF),			// Dsic_Lower
                        currentBlockSize
                    };
                
                shouldContinue = SendHabCommand(ref inBuf, inBuf.Count(), ref data, (currentBlockSize + 1) * 4); 
                if (! shouldContinue)
                {
                    m_I2c.Unlock();
                    return false;
                }

                // addr is a byte address and advances 4 bytes per requested word.
                addr += (UInt16)(currentBlockSize *4);

                // Words are taken only when bit 7 of the first response byte is set. Otherwise
                // intClientIndex stays where it was and the loop issues another request.
                if ((data[0] & 0x80) != 0)
                {
                    for (int intBlockSize = 0; intBlockSize < currentBlockSize; intBlockSize++)
                    {
                        // Each word is big-endian at offset 4 + 4k: bytes 4 and 5 form the upper
                        // half (shortTaps2) and bytes 6 and 7 the lower half (shortTaps1).
                        shortTaps2 = (ushort)(data[(intBlockSize*4)+5] | (data[(intBlockSize*4)+4] << 8));
                        shortTaps1 = (ushort)(data[(intBlockSize*4)+7] | (data[(intBlockSize*4)+6] << 8));            

                        // Process the first word tap
                        dblTap1 = ConvertShortToDouble(shortTaps1, dblScale);
                        dblTap2 = ConvertShortToDouble(shortTaps2, dblScale);

                        if( intClientIndex + intBlockSize < lCount )
                        {
                            if( readQamFfeEq && qamMode )
                            {
                                // Packed layout: word k of the block fills two adjacent entries,
                                // lower half first, starting at intGetIndex. intGetIndex advances
                                // two entries per accepted word.
                                dblData[intGetIndex + intBlockSize*2 ]     = dblTap1;
                                dblData[intGetIndex + intBlockSize*2 + 1 ] = dblTap2;
                            }
                            else
                            {
                                // Process the first word tap
                                dblData[intClientIndex + intBlockSize] = dblTap1;
               
                                // Split layout: the upper half goes to index + maxLength if that
                                // is below both 2 * lCount and the requested length. For FFE with
                                // 368 taps, word 10 fills 10 and 202, and words from 176 on fill
                                // only their own index.
                                if( intClientIndex + intBlockSize + maxLength < 2 * lCount && intClientIndex + intBlockSize + maxLength < length)
                                {
                                    // Process the second word tap
                                    dblData[intClientIndex + intBlockSize + maxLength] = dblTap2;	
                                }
                            }
                        }
                    }
                    // Both indices advance only for a block that was accepted, and only after its
                    // words are stored.
                    intClientIndex += currentBlockSize;
                    intGetIndex += currentBlockSize * 2;
                }
            }

            m_I2c.Unlock();
            return true;
        }

        //
        // UpdateDiffIntRegister
        //
        protected virtual bool UpdateDiffIntRegister()
        {
            bool result = false;
            // The decoder state maps to two flags: 0 gives intFlag 0 and decFlag 0, 1 gives 0 and
            // 1, and 2 gives 1 and 1.
            byte intFlag = Convert.ToByte(m_DifferentialDecoder == 2 ? 1: 0);
            byte decFlag = Convert.ToByte(m_DifferentialDecoder == 0 ? 0 : 1);
            List<byte> Inbuf = new List<byte>();
            List<byte> Outbuf = new List<byte>();

            // Ten-byte buffers hold both the command read and the command written back.
            for (int j = 0; j < 10; j++)
            {
                Inbuf.Add(0x00);
                Outbuf.Add(0x00);
            }

            m_I2c.Lock();

            // Command 0x20 reads the current acquisition parameters, so the rewrite keeps every
            // byte other than byte 3.
            Inbuf[0] = 0x20;
            result = SendHabCommand(ref Inbuf, Inbuf.Count, ref Outbuf, Outbuf.Count());
            if (result == false)
            {
                m_I2c.Unlock();
                return result;
            }        
           
            // Inbuf now refers to the response list, so the read-back bytes are sent unchanged
            // except for byte 3 and the command byte. Byte 3 packs the interleaver depth with the
            // two decoder flags; the other fields in it are zero.
            Inbuf = Outbuf;
            Inbuf[3] = Convert.ToByte(Bcm3517Regs.AcquireIDepthSet(Convert.ToByte(m_InterleaverDepth)) |
                                Bcm3517Regs.AcquireUmpSet((byte)0) |
                                Bcm3517Regs.AcquireAdfSet(intFlag) |
                                Bcm3517Regs.AcquireDfeSet(decFlag) |
                                Bcm3517Regs.AcquireOfsSet(0));
            // Command 0x0B writes the modified parameters back, and its response lands in the same
            // list.
            Inbuf[0] = 0x0B;
                            
            result = SendHabCommand(ref Inbuf, Inbuf.Count(), ref Outbuf, Outbuf.Count());
            m_I2c.Unlock();               
            return result;
        }

        //
        // WriteReg - Private function for IIC Access
        //
        public bool WriteReg(byte reg, byte val)
        {
            bool iicReturnVal =  false;
            // The register index and value go out as one two-byte write to the device address.
            List <byte> data = new List<byte>() {reg, val};

            iicReturnVal = m_I2c.Write(IIC_ADDR_DEMOD, data, data.Count);
            
            return iicReturnVal;
        }

        //
        // ReadReg - Private function for IIC Access
        //
        public bool ReadReg(byte reg, ref byte val)
        {
            bool iicReturnVal = false;

            byte regByte = reg;
            // Writes the register index, then reads one byte. Only the read's success decides the
            // result, and val is left unchanged when the read fails.
            m_I2c.Write(IIC_ADDR_DEMOD, ref regByte, 1);

            iicReturnVal = m_I2c.Read(IIC_ADDR_DEMOD, ref regByte, 1);
            if (iicReturnVal)
            {
                val = regByte;
            }
            
            return iicReturnVal;
        }

        //
        // MemoryRead
        //
        public bool MemoryRead(ushort addr, List<byte> dataList, ulong length)
        {
            bool success = false;
            // Lengths of 128 or more return false without touching the bus.
            if (length < 128)
            {
                List<byte> data = new List<byte>();

                // The low 7 address bits become the offset byte, bit 15 goes to register 0x84, and
                // bits 7..14 go to register 133. For example 0xAA85 writes 1, then 0x55, and uses
                // offset 0x05.
                data.Add(Convert.ToByte((addr & 0x7F)));
                
                m_I2c.Lock();
                
                if (!WriteReg(LONG_QAM_DFE_LEN, Convert.ToByte((addr >> 15) & 0x3)))
                {
                    m_I2c.Unlock();
                    return success;
                }
                
                if (!WriteReg(133, Convert.ToByte((addr >> 7) & 0xff)))
                {
                    m_I2c.Unlock();
                    return success;
                }

                m_I2c.Write(IIC_ADDR_DEMOD, data, (int)length);
                
                success = (m_I2c.Read(IIC_ADDR_DEMOD, ref data, (int)length));
                m_I2c.Unlock();
                
                // dataList is cleared and refilled only on success, with the list the read
                // produced.
                if (success)
                {
                    dataList.Clear();
                    dataList.AddRange(data);
                }
            }
            return success;
        }

        //
        // MemoryWrite
        //
        public bool MemoryWrite(ushort addr, List<byte> dataList, ulong length)
        {
            bool success = false;
            if (length < 128)
            {
                List<byte> data = new List<byte>();

                // The frame is the offset byte followed by dataList. length + 1 bytes are written,
                // which covers the offset plus length data bytes.
                data.Add(Convert.ToByte((addr & 0x7F)));

                foreach (byte tapValue in dataList)
                {
                    data.Add(tapValue);
                }
                
                m_I2c.Lock();
                
                if (!WriteReg(LONG_QAM_DFE_LEN, Convert.ToByte((addr >> 15) & 0x3)))
                {
                    m_I2c.Unlock();
                    return success;
                }
                
                if (!WriteReg(133, Convert.ToByte((addr >> 7) & 0xff)))
                {
                    m_I2c.Unlock();
                    return success;
                }
               
                success = m_I2c.Write(IIC_ADDR_DEMOD, data, (int)(length+1));
                m_I2c.Unlock();
            }
            return success; 
        }
   
		//
        // HabWrite
        //
        public bool HabWrite(List<byte> buffer, int len) 
        {
            bool readHabResult = false;
            
            // This works on a copy of the caller's list, so the leading 0x00 inserted next does
            // not change the caller's buffer.
            m_HabBuffer = new List<byte>(buffer);
 
            // We will start writing at register 0
            // Must put dummy data for auto-incrementing purposes
            m_HabBuffer.Insert(0,0x00);

            // Clear data length
            WriteReg(LONG_QAM_DFE_LEN, 2);  
           
            // Clear data length
            WriteReg(133, 0);  
            
            // Write data at starting address
            readHabResult = m_I2c.Write(IIC_ADDR_DEMOD, m_HabBuffer, len+2);

			// If the error flag is set after the write, it is cleared by CheckHabMemErr, reported,
			// and the result becomes false.
			if( CheckHabMemErr() )
            {
                FireCommunicationError("Demod::HabWrite", "HAB memory error.");
                readHabResult = false;
            }
            
            return readHabResult;
        }

        //
        // HabRead
        //
        public bool HabRead(ref List<byte> buffer, int len)
        {
            bool result = false;
            byte[] buffTemp = buffer.ToArray();

            // m_HabBuffer becomes len + 2 bytes: a leading 0x00 offset, the caller's bytes padded
            // with zeros to len, and a trailing 0x00.
            m_HabBuffer.Clear();
            m_HabBuffer.Insert(0, 0x00);
            
            for( int i = 0; i < len; i++ )
            {
                if( buffTemp.Count() >= i+1 )
                {
                    m_HabBuffer.Insert(i+1, buffTemp[i]);
                }
                else
                {
                    m_HabBuffer.Insert(i+1, 0x00);
                }
            }
            
            m_HabBuffer.Insert((len+1), 0x00);

            // Clear data length
            WriteReg(LONG_QAM_DFE_LEN, 2);  
               
            // Clear data length
            WriteReg(133, 0);  

            // Reset deviceAddress
            m_I2c.Write(IIC_ADDR_DEMOD, m_HabBuffer, 1);

            // Only the leading offset byte is written, to set where reading starts. len + 2 bytes
            // are then read into m_HabBuffer.
            result = m_I2c.Read(IIC_ADDR_DEMOD, ref m_HabBuffer, len+2);

            //Copy hab buffer to buffer
            if (result)
            {
                // The first len bytes are copied out. A shorter buffer grows, so a caller may pass
                // an empty list and get len bytes back.
                for (int i = 0; i < len; i++)
                {
                    if (i < buffer.Count)
                        buffer[i] = m_HabBuffer[i];
                    else
                        buffer.Insert(i, m_HabBuffer[i]);
                }
            }
            
            return result;
        }

        //
        // ResetHab
        //
        public void ResetHab()
        {
            byte tempCharReg = 0;

            ReadReg(0x9B, ref tempCharReg);
        
            if (((tempCharReg & (1 << 5)) == (1 << 5)))
            {
                //This can happen if a hab access was terminated prematurely by the host.
                //We must write a one to clear the bit.
                WriteReg(0x9B, 1 << 5);
            }
            
            // Register 0x9B is then written back with its current value.
            ReadReg(0x9B, ref tempCharReg);
            WriteReg(0x9b, tempCharReg);

            // 0x9A is held at 0x1F for 30 ms and then returned to 0, followed by another 30 ms
            // wait.
            tempCharReg = 0x1F;
            WriteReg(0x9A, tempCharReg);
            
            Thread.Sleep(30);
            
            tempCharReg = 0x0;
            WriteReg(0x9A, tempCharReg);
            
            Thread.Sleep(30);
        }

        //
        // CheckHabMemErr
        //
        public bool CheckHabMemErr()
        {
            bool retVal = false;
            byte value = 0;
                        
            // Bit 5 of 0x9B is the error flag. When set, it is cleared by writing that bit back
            // and true is returned, so a second call sees false unless the flag is set again.
            ReadReg(0x9b, ref value);
                       
            if (((value & (1 << 5)) == (1 << 5)))
            {
                WriteReg(0x9b, 1 << 5);
                retVal = true;
            }
                     
            return retVal;
        }

        //
        // SendHabCommand
        //
        public bool SendHabCommand(ref List<byte> inBuf, int in_n, ref List<byte> outBuf, int out_n)
        {
            m_I2c.Lock();
  
            byte commandCheck = 0;
            byte habState = 0;
            int commandDelay = 100;
            
            // Byte 0 is the command id, which must come back as 0x80 | command in byte 0 of the
            // response.
            byte command = inBuf[0];
 
            if (!ReadReg(0x9A, ref habState))
            {
                Console.WriteLine("Demod::SendHabCommand - ReadReg(SH_AP_SFR_H_CTL1) failed");
            
                m_I2c.Unlock();
                return false;
            }
        
            // Register 0x9A must have its low three bits clear before a new command. Otherwise the
            // call fails without writing anything.
            if ((habState & 0x7) == 0)
            {
	            // Write the command
                
                HabWrite(inBuf, in_n);
                
	            // Writing 4 to 0x9A is what sends the buffer just written to the HAB.
	            WriteReg(0x9A, 4);	// send command to DEMAX_HAB
	            
                // Bit 2 of 0x9B is polled every 10 ms. commandDelay allows 100 polls, about one
                // second, before the timeout path calls ResetHab and returns false.
                while((commandCheck & 4) != 4)
	            {
		            Thread.Sleep(10);
                    ReadReg(0x9B, ref commandCheck);
                    
		            if ((commandDelay = commandDelay - 1) < 1)
		            {
			            FireCommunicationError("Demod::SendHabCommand", "Timed out waiting for response.");
			            ResetHab();
                        m_I2c.Unlock();
			            return false;
		            }
	            }
                // A null outBuf or non-positive out_n skips the read and the echo check, so the
                // command counts as done once bit 2 is seen.
                if (outBuf != null && (out_n > 0))
                {
		            if (!HabRead(ref outBuf, out_n))
		            {
			            FireCommunicationError("Demod::SendHabCommand", "BCM3517_hab_read failed");
                        m_I2c.Unlock();
			            return false;
		            }
		            // For command 0x20, the first response byte must be 0xA0.
		            if (outBuf[0] != (0x80 | command))
		            {
			            FireCommunicationError("Demod::SendHabCommand", "The HAB command was not serviced");
                        m_I2c.Unlock();
			            return false;
		            }
	            }
            }
            else
            {
	            // Execution issue, not dependent on input
	            FireCommunicationError("Demod::SendHabCommand", "Hab is not able to service commands at this time");
                m_I2c.Unlock();
	            return false;
            }
            m_I2c.Unlock();
            return true;
        }

        //
        // MboxRead
        //
        public bool MboxRead(UInt16 reg, ref UInt32 data)
        {
            bool ret;
            byte val=0;
            byte readCount=0;
  
            m_I2c.Lock();
       
            // The register's high byte goes to 0x87, and its low byte with the two lowest bits
            // cleared goes to 0x8C. Only 4-byte aligned words are addressed, so 0x1237 selects
            // 0x12 and 0x34.
            ret = WriteReg(0x87, Convert.ToByte(reg>>8&0xFF));
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            ret = WriteReg(0x8c, Convert.ToByte(reg&0xFC));
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }

            // Loops for as long as bit 7 of 0x86 reads as set, before any data byte is read.
            ret = ReadReg(0x86, ref val);	// get the mbox status
            while ((val & 0x80) != 0)			//busy
            {
                ret = ReadReg(0x86, ref val);	// get the mbox status
            }
            ret = ReadReg(0x88, ref readCount);	// get the mbox data
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            // The data word is assembled most significant byte first from registers 0x88, 0x89,
            // 0x8A and 0x8B.
            data = (UInt32)readCount << 24;
            ret = ReadReg(0x89, ref readCount);
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            data |= (UInt32)readCount << 16;

            ret = ReadReg(0x8A, ref readCount);
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            data |= (UInt32)readCount << 8;

            ret = ReadReg(0x8B, ref readCount);
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            // Bytes 12 34 56 78 in 0x88..0x8B give data 0x12345678.
            data = data | readCount;

			m_I2c.Unlock();
			return ret;
        }

        //
        // MboxWrite
        //
        public bool MboxWrite(UInt16 reg, UInt32 data)
        {
            bool ret;
            byte val = 0;

            m_I2c.Lock();
           
            // The address high byte goes first, then the four data bytes MSB first into
            // 0x88..0x8B. 0x8C is written last with bit 0 set, whereas MboxRead writes it with bit
            // 0 clear.
            ret = WriteReg(0x87, Convert.ToByte(reg >> 8));
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            ret = WriteReg(0x88, Convert.ToByte((data >> 24) & 0xFF));
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            ret = WriteReg(0x89, Convert.ToByte((data >> 16) & 0xFF));
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            ret = WriteReg(0x8a, Convert.ToByte((data >> 8) & 0xFF));
            if (!ret)
            { 
                m_I2c.Unlock();
                return ret;
            }
            ret = WriteReg(0x8b, Convert.ToByte((data) & 0xFF));
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            ret = WriteReg(0x8C, Convert.ToByte((reg & 0xFC) | 1));            
            if (!ret)
            {
                m_I2c.Unlock();
                return ret;
            }
            // Waits on the same bit 7 of 0x86 as MboxRead before the bus is released.
            ReadReg(0x86, ref val);

		    while ((val & 0x80) != 0)
            {
                if (!ReadReg(0x86, ref val))
                {
                    FireCommunicationError("Demod::MboxWrite", "ReadReg SH_SFR_IO_MBOX_STATUS command failed.");
                }
            }

			m_I2c.Unlock();
			return ret; 
        }

        //
        // RegisterCommunicationErrorHandle
        //
        public void RegisterCommunicationErrorHandle(DeviceTypes.CommunicationErrorCallback registerHandle)
        {
            // The callback receives the combined "name: message" text from FireCommunicationError.
            // A later registration replaces the earlier one.
            m_CommunicationErrorCallback = registerHandle;
        }

        //
        // FireCommunicationError
        //
        protected void FireCommunicationError(string name, string errorMessage)
        {
            // Console output happens whether or not a callback is registered.
            string errorString = name + ": " + errorMessage;
        
            if (m_CommunicationErrorCallback != null)
                m_CommunicationErrorCallback(errorString);
            
            Console.WriteLine(errorString);
        }

        //
        // SignalMonitorThread
        //
        public void SignalMonitorThread()
		{
			SignalMonitorThreadRun();
		}

        public void EnableDemodCheck(bool enable)
        {
            // Sets the same flag as EnableSignalMonitor.
            m_Running = enable;
        }

        //
        // SignalMonitorThreadRun
        //
        public void SignalMonitorThreadRun()
        {
            // Quit is checked only between sleeps, so after the event is set the loop may take up
            // to 5 s to exit.
            while (!CheckForQuit())
            {
                // The tap check runs only when monitoring is on, the frame lock from the last
                // GetStatus is set, the equalizer is enabled and the modulation is VSB. All other
                // cases sleep 2 s.
                if (m_Running == true && m_StatusFLock == true && m_EqEnabled == true)
                {
                    if( m_ModulationType == Settings.Types.ModulationType.SixteenVsb || m_ModulationType == Settings.Types.ModulationType.EightVsb)
                    {
                        if( CheckForValidState() == false )    
                        {
                            FireCommunicationError("Demod::SignalMonitorThreadRun", "Invalid hardware state found, resetting...");
                            // Re-acquires with the current type, then waits 5 s before the next
                            // check. A valid state waits 1 s instead.
                            SetAcquire(m_ModulationType, false);
                            Thread.Sleep(5000);
                            continue; 
                        }
                        else
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                    }
                }
                Thread.Sleep(2000);
            }
        }

        public void StatusMonitorThread()
        {
            StatusMonitorThreadRun();
        }

        public void StatusMonitorThreadRun()
        {
            while (!CheckForQuit())
            {
                // Refreshes the status fields every 500 ms until quit. A failed GetStatus is only
                // logged and the loop continues.
                GetStatus();
                Thread.Sleep(500);
            }
        }

        public bool CheckForValidState()
        {
	        bool result = false;

            // Reads the first 50 DFE taps, each scaled by 1000, and counts those within -2..2.
            const int NUM_TAPS = 50;
	        int tapVal = 0;
	        short[] taps = new short[NUM_TAPS];

            result = GetDfeTaps(taps);

	        foreach( int tap in taps )
	        {
		        if( tap >= -2 && tap <= 2 )
			        tapVal++;
	        }

	        // The percentage is rounded half up: 45 of 50 gives 90 and passes, while 44 gives 88
	        // and fails.
	        int ratio = (int) ( ((double)tapVal/NUM_TAPS) * 100 + 0.5 );

        	// A failed tap read also ends as false, because result starts from GetDfeTaps and this
        	// check can only lower it.
        	if( ratio < 90 ) 
		        result = false;
        	
	        return result;
        }

        ///////////////////////////////////////////////////////////////////////////
        // Debug/Diagnostic Only
        ///////////////////////////////////////////////////////////////////////////
        public void SavePristineTaps() // TEST
        {
	        const int MAX_BYTES = 1056;
	        List<byte> data = new List<byte>();
	        bool result = false;

            // Raw CE, DFE and FFE tap registers are read in turn into the same list, which
            // GetTapRegisters overwrites from index 0 and extends as needed. Each set goes to two
            // files in the working directory.
            result = GetTapRegisters(TER_EQ_DEVICE_CE, ref data);

	        if(result)
	        {
		        SaveTapFile("TapsCe.txt", data);
		        SaveTapFile("TapsArrayCe.txt", data);
	        }

	        result = GetTapRegisters(TER_EQ_DEVICE_DFE, ref data);
	        if(result)
	        {
		        SaveTapFile("TapsDfe.txt", data);
		        SaveTapFile("TapsArrayDfe.txt", data);
	        }

	        result = GetTapRegisters(TER_EQ_DEVICE_FFE, ref data);
	        if(result)
	        {
		        SaveTapFile("TapsFfe.txt", data);
		        SaveTapFile("TapsArrayFfe.txt", data);
	        }
        }
 
        private void SaveTapFile(string fileName, List<byte> taps)
        {
            // File.Create truncates an existing file, and the bytes are written raw, not as text.
            using (FileStream fileStreamObj = File.Create(fileName))
            { 
                byte[] tempArray = taps.ToArray();
                fileStreamObj.Write(tempArray, 0, tempArray.Count()); 
            }
        }

        private void SaveDebugTapFile(List<byte> taps)
        {
            int counter = 0;
            string fileName = "taps";
            string dirName = "C:\\Temp\\";
            string ext = ".txt";
            // Tries taps0, taps1 and so on in the fixed directory, creating it if needed, and
            // writes to the first name not yet present.
            string fullFileName = dirName + fileName + "0" + ext;

            if (DirExists(dirName) == false)
                Directory.CreateDirectory(dirName);

            while (FileExists(fullFileName))
            {
                counter++;
                fullFileName = dirName + fileName + counter + ext;
            }

            SaveTapFile(fullFileName, taps);
        }

        private bool LoadTapFile(string fileName, ref List<byte> taps, int length)
        {
            using (StreamReader streamReader = File.OpenText(fileName))
            {
                String input = "";
                // Each line must hold one decimal value 0..255, or Convert.ToByte throws. Values
                // are appended to taps without clearing it.
                while ((input = streamReader.ReadLine()) != null)
                {
                    taps.Add(Convert.ToByte(input));
                }
            }

            return true;
        }

        private bool DirExists(string dirName)
        {
            if (Directory.Exists(dirName))
                return true;
            else
                return false;
        }

        private bool FileExists(string fileName)
        {
            if (File.Exists(fileName))
                return true;
            else
                return false;
        }

        private bool CheckForQuit()
        {
            // WaitOne(0) polls without blocking. On the auto-reset event, a true result also
            // consumes the signal.
            if (m_EventQuit.WaitOne(0))
            {
                return true;
            }
            return false;
        }

        public bool EnableSignalMonitor(bool enable)
        {
            m_Running = enable;
            return false;
        }
        
        private bool BypassFbe(bool bypass)
        {
            // Command 0x07 with selector 0x4D, 0x00 reads a 7-byte parameter block. HabRead grows
            // the empty Reg to 7 bytes.
            List<byte> Src = new List<byte>(){   0x07,
                                                0x4D,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00   };
            List<byte> Reg = new List<byte>();
            bool success = false;

            m_I2c.Lock();

            success = SendHabCommand(ref Src, Src.Count(), ref Reg, Src.Count());

            if (!success)
            {
                m_I2c.Unlock();
                return success;
            }

            // Bit 1 (0x02) of byte 6 is set to bypass or cleared otherwise. Bytes 3..5 are carried
            // over unchanged.
            if( bypass )
            {
                Reg[6] = (byte) (Reg[6] | 0x02);
            }
            else
            {
                Reg[6] = (byte) (Reg[6] & ~0x02);
            }

            // Command 0x08 writes the block back to the same selector.
            Src[0] = 0x8;
            Src[1] = 0x4d;
            Src[2] = 0x0;
            Src[3] = Reg[3];
            Src[4] = Reg[4];
            Src[5] = Reg[5];
            Src[6] = Reg[6];

            success = SendHabCommand(ref Src, Src.Count, ref Reg, Reg.Count);

            m_I2c.Unlock();

            // The write's response must echo the new byte 6, or the call returns false even though
            // both commands succeeded.
            if( Src[6] != Reg[6] )
            {
                return false;
            }

            return success;
        }

        private bool BypassFfe(bool bypass)
        {
            // Same read-modify-write of bit 1 in byte 6 as BypassFbe, with selector 0x4C.
            List<byte> Src = new List<byte>(){   0x07,
                                                0x4C,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00   };
            List<byte> Reg = new List<byte>();
            bool success = false;

            m_I2c.Lock();

            success = SendHabCommand(ref Src, Src.Count(), ref Reg, Src.Count());

            if (!success)
            {
                m_I2c.Unlock();
                return success;
            }

            if( bypass)
            {
                Reg[6] = (byte) (Reg[6] | 0x02);
            }
            else
            {
                Reg[6] = (byte) (Reg[6] & ~0x02);
            }

            Src[0] = 0x8;
            Src[1] = 0x4C;
            Src[2] = 0x00;
            Src[3] = Reg[3];
            Src[4] = Reg[4];
            Src[5] = Reg[5];
            Src[6] = Reg[6];

            success = SendHabCommand(ref Src, Src.Count, ref Reg, Reg.Count);

            m_I2c.Unlock();

            if( Src[6] != Reg[6] )
            {
                return false;
            }

            return success;
        }

        private bool EqBypass(bool value)
        {
            bool ret = false;
            bool yes = true;

            // Only BypassFbe is applied, and its result is passed through.
            ret = BypassFbe(value);

            if( ret )
            {
                return yes;
            }   
            else
            {
                return false;
            }
        }

        private bool EqFreeze(bool value)
        {
            // Command 0x07 reads the 7-byte block selected by 0x40, 0x04. HabRead grows reg to 7
            // bytes.
            List<byte> src = new List<byte>(){   0x7,
                                                0x40,
                                                0x04,
                                                0x0,
                                                0x0,
                                                0x0,
                                                0x0};

            List<byte> reg = new List<byte>();
            bool result;

            m_I2c.Lock();

            result = SendHabCommand(ref src, src.Count, ref reg, src.Count);
            
            if (!result)
            {
                m_I2c.Unlock();
                return result;
            }
            
            // Bit 7 of bytes 4 and 5 is either set in both to freeze or cleared in both to
            // release. IsEqFrozen reads the same two bits.
            if( value )
            {
                reg[4] = (byte)(reg[4] | 0x80);
                reg[5] = (byte)(reg[5] | 0x80);
            }
            else
            {
                reg[4] = (byte)(reg[4] & ~0x80);
                reg[5] = (byte)(reg[5] & ~0x80);
            }

            // Command 0x08 keeps selector bytes 1 and 2 and copies bytes 3..6 from the read.
            src[3] = reg[3];
            src[0] = 0x8;
            src[4] = reg[4];
            src[5] = reg[5];
            src[6] = reg[6];

            result = SendHabCommand(ref src, src.Count, ref reg, src.Count);

            m_I2c.Unlock();

            return result;

        }

        public bool IsEqFrozen()
        {
            bool result = false;

            List<byte> src = new List<byte>(){   
                                                (byte)0x7,
                                                (byte)0x40,
                                                (byte)0x04,
                                                (byte)0x0,
                                                (byte)0x0,
                                                (byte)0x0,
                                                (byte)0x0 };

            List<byte> reg = new List<byte>();
            result = SendHabCommand(ref src, src.Count, ref reg, src.Count);
            
            if (!result)
            {
                FireCommunicationError("Demod::IsEqFrozen", "Error reading EQ frozen.");
                return false;
            }

            // The equalizer counts as frozen only when both bits are set. One set and one clear
            // counts as not frozen, as does a failed read.
            return ((reg[4] & 0x80) == 0x80) && ((reg[5] & 0x80) == 0x80);
        }
        
        public bool DisableEq()
        {
            // Idempotent: returns true at once when the equalizer is already disabled.
            if( ! m_EqEnabled )
            {
                return true;
            }

            m_I2c.Lock();

            // The flag is cleared before the hardware steps, so it stays false even if a later
            // step fails.
            m_EqEnabled = false;
            bool result = false;

            result = EqFreeze(true);

            if( ! result )
            {
                FireCommunicationError("Demod::DisableEq", "Unable to (un)freeze Eq");
                m_I2c.Unlock();
                return result;
            }

            // After freezing, the raw taps stored through SetTapRegisters(int, List<byte>) are
            // written to all three tap ranges.
            result = SetTapRegisters();
            
            if( ! result )
            {
                FireCommunicationError("Demod::DisableEq", "Unable to write tap values");
                m_I2c.Unlock();
                return result;
            }

            // Success is finally judged by reading back both freeze bits.
            result = IsEqFrozen();

            m_I2c.Unlock();

            return result;
        }

        // - 
        // -------------------------------------------------------------------
        public bool EnableEq()
        {
            if( m_EqEnabled )
            {
                return true;
            }

            m_I2c.Lock();

            // The flag is set before the hardware steps, so it stays true even if unfreezing
            // fails.
            m_EqEnabled = true;

            bool result = false;

            result = EqFreeze(false);

            if( ! result)
            {
                FireCommunicationError("Demod::EnableEq", "Unable to (un)freeze Eq");
                m_I2c.Unlock();
                return result;
            }

            // Success means IsEqFrozen returns false, which happens when the freeze bits no longer
            // both read as set.
            result = !IsEqFrozen();

            m_I2c.Unlock();

            return result;
        }

        // -
        // -------------------------------------------------------------------
        private bool EqZero()
        { 
            bool zeroEqDfe = ZeroEq(0x6800, 1052);
            bool zeroEqFfe = ZeroEq(0x6000, 764);
            // True when at least one of the two ranges was written: DFE 1052 bytes at 0x6800 and
            // FFE 764 bytes at 0x6000.
            bool retVal = zeroEqDfe || zeroEqFfe;

            return retVal;
        }

        // -
        // -------------------------------------------------------------------
        private bool ZeroEq(UInt16 eqAddr, uint length) 
        {
            UInt16 addr = eqAddr;
            List<byte> inBuf = new List<byte>() {0x08};
            List<byte> outBuf = new List<byte>() {0x00};
            bool retVal = false;
            uint lengthStorage = length;
            int transferLength = 0;

            m_I2c.Lock();
            
            // Writes length bytes in chunks of at most 60, starting at eqAddr, with 3 header bytes
            // per command. 1052 bytes become 17 chunks of 60 and one of 32.
            while (lengthStorage > 0)
            {
                if (lengthStorage > MAX_IIC_COMMAND)
                {
                    lengthStorage = MAX_IIC_COMMAND;
                }
                
                transferLength = (int)lengthStorage + 3;  // 1 byte for command 2 for address;

                inBuf[0] = 0x08;
	            inBuf[1] = Convert.ToByte(((addr) &0xFF00) >> 8 );
	            inBuf[2] = Convert.ToByte(((addr) &0x00FF));
	
                retVal = SendHabCommand(ref inBuf, transferLength, ref outBuf, transferLength);
                
                if (!retVal)
                {
                    FireCommunicationError("Demod::ZeroEq", "Error writing to EQ.");
                    m_I2c.Unlock();
                    return retVal;
                }
                addr += (UInt16)lengthStorage;
                // The remaining count is recomputed from the end address, so each later chunk is
                // the smaller of 60 and what is left.
                lengthStorage = ((uint)eqAddr + length) - addr;
            }
            
            m_I2c.Unlock();
            return retVal;
        }

        // -
        // -------------------------------------------------------------------
        private bool EqPreset()
        {
            // Writes the stored pristine taps for CE, DFE and FFE in that order, and returns true
            // after all three calls.
            EqPreset(0x7400, ref m_PristineTaps.PRISTINE_TAPS_CE, 764); 
            EqPreset(0x6800, ref m_PristineTaps.PRISTINE_TAPS_DFE, 1052);
            EqPreset(0x6000, ref m_PristineTaps.PRISTINE_TAPS_FFE, 764);
            return true;
        }

        // GetTapByteCount
        public int GetTapByteCount(int device)
        {
            int tapLength = 0;

            // Byte sizes match what GetTapRegisters(int, ...) reads: 768 for FFE and 1056 for DFE
            // and CE. Any other device gives 0.
            switch (device)
            {
                case TER_EQ_DEVICE_FFE:
                    tapLength = 768;
                break;
                case TER_EQ_DEVICE_DFE:
                    tapLength = 1056;
                break;
                case TER_EQ_DEVICE_CE:
                    tapLength = 1056;
                break;
            }
            return tapLength;
        }

        // Get all tap registers
        public bool GetTapRegisters(int device, ref List<byte> data)
        {
            bool result = false;

            m_I2c.Lock();

            // An unknown device returns false and leaves data unchanged.
            switch (device)
            {
                case TER_EQ_DEVICE_FFE:
                    result = GetTapRegisters((UInt16)0x6000, ref data, 768);
                break;
                case TER_EQ_DEVICE_DFE:
                    result = GetTapRegisters((UInt16)0x6800, ref data, 1056);
                break;
                case TER_EQ_DEVICE_CE:
                    result = GetTapRegisters((UInt16)0x7400, ref data, 1056);
                break;
            }

            m_I2c.Unlock();
            
            return result;
        }

        // -
        // -------------------------------------------------------------------
        private bool SetTapRegisters()
        {
            bool success = false;
            m_I2c.Lock();

            // Always set FFE taps if QAM
            success = SetTapRegisters((UInt16)0x6000, ref m_FfeRawTaps, 192);
            
            // Always set DFE taps
            success = SetTapRegisters((UInt16)0x6800, ref m_DfeRawTaps, 264);

             // Always set CE taps
            success = SetTapRegisters((UInt16)0x7400, ref m_CeRawTaps, 264);
            
            // Each write overwrites success, so only the CE write's result is returned.
            m_I2c.Unlock();
            return success; 
        }

        // Set tap registers by device
        public bool SetTapRegisters(int device, List<byte> data)
        {
            switch (device)
            {
                case TER_EQ_DEVICE_FFE:
                    // The list is stored by reference, so later changes by the caller show up when
                    // DisableEq writes the taps.
                    m_FfeRawTaps = data;
                    return true;
                case TER_EQ_DEVICE_DFE:
                    m_DfeRawTaps =  data;
                    return true;
                case TER_EQ_DEVICE_CE:
                    m_CeRawTaps = data;
                    return true;
                default:
                    return false;
            }
        }

        // -
        // -------------------------------------------------------------------
        private bool GetTapRegisters(UInt16 addr, ref List<byte> data, int maxLength)
        {
	        byte numBytes = 0;
	        byte spanLength = 0;
	        byte statusMask = 0;
	        bool result = false;

	        List<byte> Inbuf = new List<byte>(){ 0x00 };
	        int index = 0;

	        while (index < maxLength)
	        {
		        // Each read asks for min(30, remaining / 4 + 0.5) words, rounded by Convert.ToByte
		        // to even on ties. 1056 bytes take eight reads of 30 words and one of 24 (24.5
		        // rounds to 24), ending at exactly 1056.
		        numBytes = Convert.ToByte(Math.Min(30.0, ((double)(maxLength-index)/4)+ 0.5)); // get the number of bytes to read/write each time
                
                List<byte> readTapsHabCmd = new List<byte>()
                {
                    0x16,                                   //[00]  
                    Convert.ToByte((addr & 0xFF00) >> 8 ),	//[01] MSB of register address
                    Convert.ToByte(   addr & 0x00FF      ),	//[02] LSB of register address                        
                    numBytes				                //[03] Number of consecutive address values to read/write fromstarting address
                };      	    
      		    
		        spanLength = Convert.ToByte(numBytes * 4); 
		        // The response is 4 status bytes plus 4 per word, so 124 bytes for 30 words.
		        statusMask = Convert.ToByte(spanLength+4);

		        result = SendHabCommand( ref readTapsHabCmd, readTapsHabCmd.Count, ref Inbuf, statusMask);
		        if (!result)
		        {
			        FireCommunicationError("Demod::GetTapRegisters", "Error reading from EQ");
                    return false;
		        }

		        // Data is taken only when bit 7 of the first response byte is set. Otherwise addr
		        // and index stay, and the same words are requested again.
		        if ((Inbuf[0] & (1<<7)) != 0)
		        {
			        addr += spanLength;
			        // data is overwritten from index on and extended where shorter. Inbuf starts
			        // with one byte, and HabRead grows it to the response length.
			        for (int i = 0; i < spanLength; i++)
			        {
			            if (index + i < data.Count)
			                data[index + i] = Inbuf[4 + i];
			            else
			                data.Add(Inbuf[4 + i]);
			        }

			        index += spanLength;
		        }
	        }

	        return true;
        }

        // -
        // -------------------------------------------------------------------
        private bool SetTapRegisters(UInt16 eqAddr, ref List<byte> taps, int maxLength)
        {
            ushort addr = eqAddr;
            List<byte> Inbuf = new List<byte>();
            List<byte> Outbuf = new List<byte>();

            // 64-byte scratch buffers fit the largest frame: 3 header bytes, 60 data bytes and a
            // trailing zero at index 63.
            for(int i = 0; i < 64; i++)
            {
                Inbuf.Insert(i, 0x00);
                Outbuf.Insert(i, 0x00);
            }

            bool result = false;
            uint Length = (uint) maxLength;
            int index = 0;
            
            int transferLength = 0;

            // 264 bytes go out as chunks of 60, 60, 60, 60 and 24. addr advances by the bytes
            // written, and the remaining count is recomputed from the end address.
            while (Length > 0)
            {
                if (Length > MAX_IIC_COMMAND)
                    Length = MAX_IIC_COMMAND;
                transferLength = (int) Length + 3; // 1 byte for command two bytes for addr

                Inbuf[0] = 0x08;
                Inbuf[1] = Convert.ToByte((addr & 0xFF00) >> 8);
                Inbuf[2] = Convert.ToByte(addr & 0x00FF);
                for (int i = 0; i < (uint) Length; i++)
                {
                    // A short taps list stops the copy early. The frame length stays
                    // transferLength, so the rest of the frame keeps the previous chunk's bytes,
                    // or zeros on the first chunk.
                    if (index + i >= taps.Count)
                        break;
                    Inbuf[3 + i] = taps[index + i];
                }
                Inbuf[transferLength] = 0x0;
                
                index += (int)Length;
                result = SendHabCommand(ref Inbuf, transferLength, ref Outbuf, transferLength);
                
                if (!result)
                {
                    FireCommunicationError("Demod::SetTapRegisters", "Error writing to EQ");
                    return result;
                }

                addr += (UInt16)Length;
                Length = (uint) ((eqAddr + maxLength) - addr);
            }

            return result;
        }

        // -
        // -------------------------------------------------------------------
        private bool EqPreset(UInt16 eqAddr, ref List<byte> taps, UInt32 len)
        {
            ushort addr = eqAddr;
            List<byte> Inbuf = new List<byte>(){0x00};
            List<byte> Outbuf = new List<byte>(){0x00};
            bool result = false;
            uint Length = len;
            int index = 0;
            int transferLength = 0;

            m_I2c.Lock();

            // Write this out in maximum sized I2C packets.
            while (Length > 0)
            {
                // Chunks follow the same 60-byte split as ZeroEq and SetTapRegisters, with the
                // remaining length recomputed from eqAddr + len.
                if (Length > MAX_IIC_COMMAND)
                {
                    Length = MAX_IIC_COMMAND;
                }
                
                transferLength = (int) Length + 3; // 1 byte for command            

                Inbuf.Insert(0, 0x08);
                Inbuf.Insert(1, Convert.ToByte((addr & 0xFF00) >> 8));
                Inbuf.Insert(2, Convert.ToByte((addr & 0x00FF)));
                Inbuf[3] = taps[index];
                Inbuf[transferLength] = 0x00;
                
                index += (int) Length;
                result = SendHabCommand(ref Inbuf, transferLength, ref Outbuf, transferLength);
                if (!result)
                {
                    FireCommunicationError("Demod::EqPreset", "Error writing to EQ");
                    m_I2c.Unlock();
                    return result;
                }

                addr += (UInt16)Length;
                Length = (uint) ((eqAddr + len) - addr);
            }

            m_I2c.Unlock();
            return true;
        }

        // -
        // -------------------------------------------------------------------
        private UInt16 ConvertDoubleToShort(double dblValue, double dblScale)
        {
            UInt16 returnVal = 0;
            // Scales the value, takes two's complement for negatives and shifts left one bit, the
            // inverse of ConvertShortToDouble. 1.0 at scale 2048 gives 0x1000, and -1/2048 gives
            // 0xFFFE.
            if (dblValue >= 0)
            {
                returnVal = (UInt16)(dblValue * dblScale);
            }
            else
            {
                returnVal = (UInt16)(0 - dblValue * dblScale);
                returnVal = (UInt16)(~returnVal + 1); 
            }

            // Returned in the top 16 bits of the integer.
            returnVal = (UInt16) (returnVal << 1);

            return returnVal;
        }

        // -
        // -------------------------------------------------------------------
        private double ConvertShortToDouble(UInt16 shortValue, double dblScale)
        {
            double returnVal=0.0;

            // 2.14 value is given in the top 16.
            shortValue = Convert.ToUInt16(shortValue >> 1);

            // After the shift, bit 14 is the sign of a 15-bit value and is extended before
            // negating. 0x1000 at scale 2048 gives 1.0, while 0xFFFE shifts to 0x7FFF, sign set,
            // magnitude 1, so -1/2048.
            if ((shortValue & 0x4000) == 0x4000)
            {
                // sign extend
                shortValue = Convert.ToUInt16(shortValue | 0x8000);
                // 2's complement
                shortValue = (UInt16)(~shortValue + 1); 
                returnVal = 0 - (shortValue / dblScale); 
            }
            else
            {
                returnVal = (shortValue / dblScale); // get value.
            }

            return returnVal;
        }

        public UInt32 GetDifferentialDecoder()
        {
            return m_DifferentialDecoder;
        }

        public UInt32 GetInterleaverDepth()
        {
            return m_InterleaverDepth;
        }

        /// <summary>
        /// Returns the last rate accepted by SetSymbolRate, or 0 until one is set.
        /// </summary>
        public Int64 GetSymbolRate()
        {
            return m_SymbolRate;
        }

        /// <summary>
        /// RF and IF AGC values are the ones stored by the last successful GetStatus, or 0 before
        /// that.
        /// </summary>
        public Int16 GetRfAgc()
        {
            return m_RfAgc;
        }

        public Int16 GetIfAgc()
        {
            return m_IfAgc;
        }   
    }
}
