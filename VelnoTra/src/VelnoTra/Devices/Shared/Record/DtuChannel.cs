/*
 * Drives one DTAPI receive channel for recording. SetRecMode and SetSymbolRate store the
 * demodulator settings in plain fields, and Open reads them, so they must be set before Open. Open
 * reattaches the input channel exclusively, programs the demodulator and starts reception. Read
 * pulls bytes from the receive FIFO, and Close stops reception and detaches. Most channel calls in
 * Open, Read, Close and AttachToPort run under one lock object.
 */
using System;
using System.Linq;
using VelnoTra.Settings.Types;
using DTAPINET;
namespace VelnoTra.Devices.Shared.Record
{
    public class DtuChannel
    {
        DtDevice m_DtDevice;
        /// <summary>
        /// Checked in Open: when it is a DTU_236A device, its attenuation and gain are reset after
        /// each attach.
        /// </summary>
        IDevice m_rfxDevice;
        DtInpChannel m_TsIn;
        I2cCommDecTec m_I2c;
        /// <summary>
        /// Holds the code from GetGarleRioModulationType, or -1 after SetRecMode(Ntsc), which makes
        /// Open fail with DTAPI_E_INVALID_DEMODTYPE. It holds 0 until SetRecMode is first called.
        /// </summary>
        int m_Mode;
        /// <summary>
        /// Second SetDemodControl argument, set as a side effect of GetGarleRioModulationType, so it
        /// always matches the last mode chosen.
        /// </summary>
        int m_Annex;
        long m_SymbolRate;
        /// <summary>
        /// Shared by Read on the recording thread and by Open and Close on other callers. C# locks
        /// are reentrant, so AttachToPort locking again inside Open's lock does not block.
        /// </summary>
        private readonly object m_Lock;

        public DtuChannel(IDevice rfxDevice, ref DtDevice dtDevice, ref DtInpChannel tsIn, I2cCommDecTec i2c)
        {
            m_I2c = i2c;
            m_TsIn = tsIn;
            m_DtDevice = dtDevice;
            m_rfxDevice = rfxDevice;
            m_Lock = new object();
        }

		/// <summary>
		/// The steps run in a fixed order: reject NTSC, then detach any earlier attachment so
		/// AttachToPort cannot return DTAPI_E_ATTACHED. Next it attaches, resets the DTU-236A front
		/// end and configures the demodulator. Last it clears the FIFO and enables reception. The
		/// first failing step's result is returned and later steps are skipped, so a failure after
		/// the attach leaves the channel attached.
		/// </summary>
		public DTAPI_RESULT Open()
		{
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;

            if (m_Mode == -1)
            {
                return DTAPI_RESULT.DTAPI_E_INVALID_DEMODTYPE;
            }

            result = DetachChannel();
            if (result != DTAPI_RESULT.DTAPI_OK)
            {
                return result;
            }
            lock (m_Lock)
            {
                result = AttachToPort(true);
                if (result != DTAPI_RESULT.DTAPI_OK)
                {
                    return result;
                }
            }

            if ((m_rfxDevice != null) && (m_rfxDevice.DeviceModel == DemodType.DTU_236A))
            {
                Dtu236a dtu = m_rfxDevice as Dtu236a;

                if (dtu != null)
                {
                    dtu.ResetAttenuationAndGain();
                }
            }

            // The modes 11, 9, 12 and 52 are the codes GetGarleRioModulationType returns for
            // DvbT2, DvbT, IsdbT and DvbC2. Each gets a parameter object with fixed values instead
            // of the annex and symbol-rate arguments.
            if (m_Mode == 11)
            {
                DtDemodParsDvbT2 parsDvbT2 = new DtDemodParsDvbT2();
                DtDemodPars pars = new DtDemodPars();
                pars.SetModType(11);
                parsDvbT2 = pars.DvbT2();
                parsDvbT2.m_Bandwidth = 4;
                parsDvbT2.m_T2Profile = 0;
                result = m_TsIn.SetDemodControl(pars);

            }
            else if (m_Mode == 9)
            {
                DtDemodParsDvbT parsDvbT = new DtDemodParsDvbT();
                DtDemodPars pars = new DtDemodPars();
                pars.SetModType(9);
                parsDvbT = pars.DvbT();
                parsDvbT.m_Bandwidth = 4;
                parsDvbT.m_CodeRate = 15;
                parsDvbT.m_Constellation = 240;
                parsDvbT.m_Guard = 3840;
                parsDvbT.m_Interleaving = 61440;
                parsDvbT.m_Mode = 983040;
                result = m_TsIn.SetDemodControl(pars);
            }
            else if (m_Mode == 12)
            {
                DtDemodParsIsdbt parsIsdbt = new DtDemodParsIsdbt();
                DtDemodPars pars = new DtDemodPars();
                pars.SetModType(12);
                parsIsdbt = pars.Isdbt();
                parsIsdbt.m_Bandwidth = 32;
                parsIsdbt.m_NumberOfSegments = 13;
                result = m_TsIn.SetDemodControl(pars);
            }
            else if (m_Mode == 52)
            {
                DtDemodParsDvbC2 parsDvbC2 = new DtDemodParsDvbC2();
                DtDemodPars pars = new DtDemodPars();
                pars.SetModType(52);
                parsDvbC2 = pars.DvbC2();
                parsDvbC2.m_Bandwidth = 8;
                result = m_TsIn.SetDemodControl(pars);
            }
            else if (m_Mode != 10)
            {
                result = m_TsIn.SetDemodControl(m_Mode, m_Annex, -1, (int)m_SymbolRate);
            }
            else
            {
                result = m_TsIn.SetDemodControl(m_Mode, m_Annex, -1, -1);
            }

            if (result != DTAPI_RESULT.DTAPI_OK)
            {
                return result;
            }
            lock (m_Lock)
            {
                result = m_TsIn.ClearFifo();
                if (result != DTAPI_RESULT.DTAPI_OK)
                {
                    return result;
                }

                result = m_TsIn.SetRxControl(1);
                if (result != DTAPI_RESULT.DTAPI_OK)
                {
                    return result;
                }
            }

            // Open blocks for 2 seconds after reception is enabled, before any caller can read
            // from the channel.
            System.Threading.Thread.Sleep(2000);
            return DTAPI_RESULT.DTAPI_OK;
		}

        /// <summary>
        /// Opens the channel only if it is not attached, but calls Close after the rate query
        /// either way, so the channel ends up detached. The result is 0 when Open or GetTsRateBps
        /// fails.
        /// </summary>
        public int GetBitRate()
        {
            int value = 0;
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;

            bool attached = m_TsIn.IsAttached();

            if (!attached)
            {
                result = Open();
                if (result != DTAPI_RESULT.DTAPI_OK)
                    return 0;
            }

            result = m_TsIn.GetTsRateBps(ref value);

            if (result != DTAPI_RESULT.DTAPI_OK)
                value = 0;

            Close();

            return value;
        }

        public void SetRecMode(ModulationType mode)
        {
            if (mode == ModulationType.Ntsc)
            {
                m_Mode = -1;
            }
            else
            {
                m_Mode = GetGarleRioModulationType(mode);
            }
        }

        /// <summary>
        /// Returns the number of bytes placed at the start of recBuff, or 0 when GetFifoLoad or the
        /// read fails. An empty FIFO makes it request a full buffSize under the read timeout,
        /// rather than reading nothing.
        /// </summary>
        public int Read(byte[] recBuff, int buffSize)
        {
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;
            int loadSize = 0;
            int readSize = 0;
            lock (m_Lock)
            {
                result = m_TsIn.GetFifoLoad(ref loadSize);

                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    //Set the number of byte to read
                    if (loadSize == 0)
                    { loadSize = buffSize; }

                    readSize = Math.Min(loadSize, buffSize);

                    // The size is rounded down to a multiple of 4: a FIFO load of 1003 bytes with
                    // a 1 MB buffer reads 1000 bytes, and a load below 4 reads 0.
                    readSize -= readSize % 4;

                    //Read bytes
                    result = m_TsIn.Read(recBuff, readSize, 1000);

                }
            }

            if (result != DTAPI_RESULT.DTAPI_OK)
                readSize = 0;

            return readSize;
        }

		/// <summary>
		/// Detaches only if stopping reception succeeded, and returns true only when both steps
		/// return DTAPI_OK.
		/// </summary>
		public bool Close()
		{
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;
            lock (m_Lock)
            {

                //Stop reception
                result = m_TsIn.SetRxControl(0);
                if (result == DTAPI_RESULT.DTAPI_OK)
                {
                    result = DetachChannel();
                }
            }
            return (result == DTAPI_RESULT.DTAPI_OK);
		}

		/// <summary>
		/// Attaches to port 1 of m_DtDevice. An already attached channel yields DTAPI_E_ATTACHED,
		/// which StreamData reports as the device being in use.
		/// </summary>
		DTAPI_RESULT AttachToPort(bool exclusive)
		{
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;
            lock (m_Lock)
            {

                if (!m_TsIn.IsAttached())
                {
                    result = m_TsIn.AttachToPort(m_DtDevice, 1, exclusive);
                }
                else
                {
                    result = DTAPI_RESULT.DTAPI_E_ATTACHED;
                }
                if (result != DTAPI_RESULT.DTAPI_OK)
                {
                    Console.WriteLine("Error: AttachToPort Failed");
                }
            }
            return result;
		}

        /// <summary>
        /// Returns DTAPI_OK without any call when the channel is not attached. It takes no lock
        /// itself, so it runs unlocked from Open and locked from Close.
        /// </summary>
        DTAPI_RESULT DetachChannel()
        {
            DTAPI_RESULT result = DTAPI_RESULT.DTAPI_OK;

            // If attached, detach
            if (m_TsIn.IsAttached())
            {
                result = m_TsIn.Detach(1);
                if (result != DTAPI_RESULT.DTAPI_OK)
                {
                    Console.WriteLine("Error: DetachChannel Failed");
                }
            }
            return result;
        }

        /// <summary>
        /// The first switch sets m_Annex and the second returns the mode code. QAM types give codes
        /// 4 (Qam16) up to 8 (Qam256), with annex 2, 3 or 1 for the A, B and C families, and DvbC
        /// pairs annex 2 with code 54. For DvbT, DvbT2, IsdbT and DvbC2 the annex equals the code,
        /// but Open configures those modes without reading m_Annex.
        /// </summary>
        private int GetGarleRioModulationType(ModulationType mode)
        {
            switch (mode)
            {
                case ModulationType.Qam16A:
                case ModulationType.Qam32A:
                case ModulationType.Qam64A:
                case ModulationType.Qam128A:
                case ModulationType.Qam256A:
                case ModulationType.DvbC:
                    {
                        m_Annex = 2;
                    }
                    break;
                case ModulationType.Qam64B:
                case ModulationType.Qam256B:
                    {
                        m_Annex = 3;
                    }
                    break;
                case ModulationType.Qam64C:
                case ModulationType.Qam256C:
                case ModulationType.Qam16C:
                case ModulationType.Qam32C:
                case ModulationType.Qam128C:
                    {
                        m_Annex = 1;
                    }
                    break;
                case ModulationType.DvbT:
                    m_Annex = 9;
                    break;
                case ModulationType.DvbT2:
                    m_Annex = 11;
                    break;
                case ModulationType.IsdbT:
                    m_Annex = 12;
                    break;
                case ModulationType.DvbC2:
                    m_Annex = 52;
                    break;
                default:
                    m_Annex = 0;
                    break;

            }

            switch (mode)
            {
                case ModulationType.Qam16A:
                case ModulationType.Qam16C:
                    return 4;
                case ModulationType.Qam32A:
                case ModulationType.Qam32C:
                    return 5;
                case ModulationType.Qam64A:
                case ModulationType.Qam64B:
                case ModulationType.Qam64C:
                    return 6;
                case ModulationType.Qam128A:
                case ModulationType.Qam128C:
                    return 7;
                case ModulationType.Qam256A:
                case ModulationType.Qam256B:
                case ModulationType.Qam256C:
                    return 8;
                case ModulationType.DvbT:
                    return 9;
                case ModulationType.DvbT2:
                    return 11;
                case ModulationType.DvbC:
                    return 54;
                case ModulationType.IsdbT:
                    return 12;
                case ModulationType.DvbC2:
                    return 52;
                default:
                    return 10;
            }
        }

        /// <summary>
        /// Only read by Open when the mode is not 9, 10, 11, 12 or 52.
        /// </summary>
        public void SetSymbolRate(long rate)
        {
            m_SymbolRate = rate;
        }
    }
}
