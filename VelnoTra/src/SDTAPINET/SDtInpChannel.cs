/*
 * Extends the DTAPI input channel so that a non-probe attach also brings up Sony drivers, and each
 * tune pushes the DTAPI demodulation settings into the Sony demod state. AttachToPort calls the
 * base attach and then, while holding the I2C lock, runs InitializeDevice. InitializeDevice
 * creates a demodulator tuner, a measurement tuner and a demodulator, and all three share one I2C
 * routing object. Tune calls the base tune and, on success, SyncTune maps the modulation type and
 * bandwidth onto m_integ.pDemod. m_isInitialized keeps the driver setup from running more than
 * once per instance.
 */
using System;
using VelnoTra.Devices.Dtu238;
using VelnoTra.Devices.Dtu238.tuner;
using VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3;
using VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3.refcode;
using VelnoTra.Devices.Dtu238.i2c;
using DTAPINET;

namespace SDTAPINET
{
    public class SDtInpChannel : DTAPINET.DtInpChannel
    {
        /// <summary>
        /// Set only after every driver step in InitializeDevice succeeds, so any early return
        /// leaves it false and the next attach retries the whole setup.
        /// </summary>
        private bool m_isInitialized;
        /// <summary>
        /// One I2C routing object bound to this channel, handed to both tuners and the demodulator
        /// so all of them talk through the same port.
        /// </summary>
        private sony_i2c_t m_i2c;
        public sony_integ_t m_integ;
        /// <summary>
        /// Tuner at address 0xC2, which is also passed to m_integ.Create and so becomes the tuner
        /// driven by the demodulator.
        /// </summary>
        public sony_tuner_terr_cable m_demodTuner;
        /// <summary>
        /// Second tuner at address 0xC0; it is not given to the demodulator and is tuned only
        /// through SetMeasurementTunerFrequency.
        /// </summary>
        public sony_tuner_terr_cable m_measurementTuner;

        public SDtInpChannel() : base()
        {
        }

        /// <summary>
        /// Builds the Sony driver stack in a fixed order: demod tuner, measurement tuner, then the
        /// demodulator, which needs the demod tuner. After that it initializes the measurement
        /// tuner and parks it at 45 MHz. If any creation step fails, the method calls Detach(0) and
        /// returns DTAPI_E_EXTERNAL. If m_isInitialized is already true, it returns DTAPI_OK
        /// without touching the hardware.
        /// </summary>
        private DTAPI_RESULT InitializeDevice()
        {
            if (!m_isInitialized)
            {
                m_integ = new sony_integ_t();
                // Initialize i2c routing for Sony driver
                m_i2c = new sony_i2c_GarleRio(this);
                // Initialize the ASCOT3 demodulator tuner driver
                byte i2cAddress = 0xC2;
                // The tuners are configured for a 16000 kHz crystal, while the demodulator below
                // gets its own 24000 kHz crystal setting. The two values are independent.
                sony_ascot3_xtal_t xTalFrequency = sony_ascot3_xtal_t.SONY_ASCOT3_XTAL_16000KHz;
                sony_ascot3_config_t configFlags = sony_ascot3_config_t.SONY_ASCOT3_CONFIG_SLEEP_DISABLEXTAL 
                                                 | sony_ascot3_config_t.SONY_ASCOT3_CONFIG_OVERLOAD_EXTENDED_TC
                                                 | sony_ascot3_config_t.SONY_ASCOT3_CONFIG_LOOPFILTER_INTERNAL
                                                 | sony_ascot3_config_t.SONY_ASCOT3_CONFIG_RFIN_MATCHING_ENABLE; 
                try
                {
                    // The driver reports a failed construction by throwing
                    // sony_result_exception_t, unlike m_integ.Create below, which returns a result
                    // code.
                    m_demodTuner = new sony_tuner_ascot3_t(xTalFrequency, i2cAddress, m_i2c, configFlags);
                    Console.WriteLine("Demodulator tuner created with the following parameters:");
                    Console.WriteLine("  - Tuner Type     : CXD2871 (ASCOT3)");
                    Console.WriteLine("  - XTal Frequency : {0}", xTalFrequency);
                    Console.WriteLine("  - I2C Address    : {0:X}", i2cAddress);
                    Console.WriteLine("  - Config Flags   : {0}\n", configFlags);
                }
                catch (sony_result_exception_t ex)
                {
                    // Clearing the field before detaching means a failed setup leaves no
                    // half-built demod tuner behind.
                    m_demodTuner = null;
                    Console.WriteLine("Error: Unable to create Sony ASCOT3 demodulator tuner driver. (result = {0})", ex.Result);
                    // Cancel the attachment to the device.
                    Detach(0);
                    return DTAPI_RESULT.DTAPI_E_EXTERNAL;
                }
                // Initialize the ASCOT3 measurement tuner driver
                try
                {
                    // Same crystal and config flags as the demod tuner; only the I2C address
                    // differs.
                    i2cAddress = 0xC0;
                    m_measurementTuner = new sony_tuner_ascot3_t(xTalFrequency, i2cAddress, m_i2c, configFlags);
                    Console.WriteLine("Measurement tuner created with the following parameters:");
                    Console.WriteLine("  - Tuner Type     : CXD2871 (ASCOT3)");
                    Console.WriteLine("  - XTal Frequency : {0}", xTalFrequency);
                    Console.WriteLine("  - I2C Address    : {0:X}", i2cAddress);
                    Console.WriteLine("  - Config Flags   : {0}\n", configFlags);
                }
                catch (sony_result_exception_t ex)
                {
                    m_measurementTuner = null;
                    Console.WriteLine("Error: Unable to create Sony ASCOT3 measurement tuner driver. (result = {0})", ex.Result);
                    // Cancel the attachment to the device.
                    Detach(0);
                    return DTAPI_RESULT.DTAPI_E_EXTERNAL;
                }
                // Initialize the Cxd2878 demodulator driver
                m_integ = new sony_integ_t();
                i2cAddress = 0xD8;
                sony_demod_xtal_t demodXtalFrequency = sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz;
                // Links the demodulator to m_demodTuner, so this step must come after the demod
                // tuner has been created successfully.
                sony_result_t result = m_integ.Create(demodXtalFrequency, i2cAddress, m_i2c, m_demodTuner);
                if (result == sony_result_t.SONY_RESULT_OK)
                {
                    Console.WriteLine("Demod Created with the following parameters:");
                    Console.WriteLine("  - XTal Frequency : {0}", demodXtalFrequency);
                    Console.WriteLine("  - I2C Address    : {0:X}\n", i2cAddress);
                }
                else
                {
                    Console.WriteLine("Error: Unable to create demodulator driver. (result = {0})", result);
                    // Cancel the attachment to the device.
                    Detach(0);
                    return DTAPI_RESULT.DTAPI_E_EXTERNAL;
                }
                // Initialize the Sony measurement tuner
                m_measurementTuner.Initialize();
                // Put the measurement Tuner into meauserement status by default
                SetMeasurementTunerFrequency(45000000, false);
                // Reached only when the demod tuner, the measurement tuner and the demodulator
                // were all created without error.
                m_isInitialized = true;
            }
            return DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// Declared with new, so it hides the base method rather than overriding it. A caller
        /// holding a DtInpChannel reference gets the base attach without the Sony setup.
        /// DTAPI_E_ATTACHED is treated like success, and the base result is returned unless
        /// initialization fails.
        /// </summary>
        public new DTAPI_RESULT AttachToPort(DtDevice rDtDvc, int Port, bool Exclusive = true, bool ProbeOnly = false)
        {
            DTAPI_RESULT dtApiRes = base.AttachToPort(rDtDvc, Port, Exclusive, ProbeOnly);
            // No need to initialize the tuner if no probe only access asked
            if (dtApiRes == DTAPI_RESULT.DTAPI_OK || dtApiRes == DTAPI_RESULT.DTAPI_E_ATTACHED)
            {
                if (!ProbeOnly)
                {
                    // InitializeDevice runs between I2CLock and I2CUnlock. The unlock happens
                    // before the result check, so a failed setup still releases the lock.
                    I2CLock(-1);
                    // Initialize the device only in case if it hasn't been already
                    DTAPI_RESULT initRes = InitializeDevice();
                    I2CUnlock();
                    if (initRes != DTAPI_RESULT.DTAPI_OK)
                        return initRes;
                }
            }
            return dtApiRes;
        }

        /// <summary>
        /// Tunes only the measurement tuner, always as DVB-T2, with 8 MHz bandwidth or 1.7 MHz when
        /// useDigitalRadioBandwidth is true. The Hz value is turned into kHz by integer division.
        /// For example, 45000000 gives 45000, and 474500500 gives 474500, with the remainder
        /// dropped. Any non-OK driver result is reported as DTAPI_E_I2C. m_measurementTuner must
        /// already exist, so this needs a completed InitializeDevice.
        /// </summary>
        public DTAPI_RESULT SetMeasurementTunerFrequency(long FreqHz, bool useDigitalRadioBandwidth)
        {
            sony_dtv_bandwidth_t bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ;
            if (useDigitalRadioBandwidth)
                bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ;
            // The cast to uint runs in the default unchecked context, so a negative FreqHz, or a
            // kHz value above uint.MaxValue, wraps instead of throwing.
            sony_result_t result = m_measurementTuner.Tune((uint)(FreqHz / 1000), sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, bandwidth);
            if (result == sony_result_t.SONY_RESULT_OK)
                return DTAPI_RESULT.DTAPI_OK;
            else
                return DTAPI_RESULT.DTAPI_E_I2C;
        }

        /// <summary>
        /// Also hides the base method with new. SyncTune runs only when base.Tune returns DTAPI_OK,
        /// and the value returned here is base.Tune's result.
        /// </summary>
        public new DTAPI_RESULT Tune(long FreqHz, DtDemodPars DemodPars)
        {
            DTAPI_RESULT dtApiRes = base.Tune(FreqHz, DemodPars);
            // Run the synchronous part of the tuning specific to the chipset
            if (dtApiRes == DTAPI_RESULT.DTAPI_OK)
            {
                SyncTune(DemodPars);
            }
            return dtApiRes;
        }

        /// <summary>
        /// Copies the modulation type and bandwidth from DemodPars into m_integ.pDemod. It only
        /// sets fields; it sends no I2C traffic itself, and it expects m_integ from
        /// InitializeDevice. An unsupported bandwidth returns DTAPI_E_MOD_NOT_SUPP after system has
        /// already been written, and in that case the state is left unchanged.
        /// </summary>
        public DTAPI_RESULT SyncTune(DtDemodPars DemodPars)
        {
            int ModType = DemodPars.GetModType();
            // DVB-T, DVB-T2, ISDB-T, DVB-C2 and the QAM family are mapped. Any other value falls
            // through to the two error cases at the end.
            switch (ModType)
            {
                case DtDemodPars.MOD_DVBT:
                {
                    DtDemodParsDvbT dvbT = DemodPars.DvbT();
                    m_integ.pDemod.system = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT;
                    switch (dvbT.m_Bandwidth)
                    {
                        case DtDemodParsDvbT.BW_5_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT.BW_6_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT.BW_7_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT.BW_8_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ;
                            break;
                        }
                        default:
                        {
                            return DTAPI_RESULT.DTAPI_E_MOD_NOT_SUPP;
                        }
                    }
                    break;
                }
                case DtDemodPars.MOD_DVBT2:
                {
                    DtDemodParsDvbT2 dvbT2 = DemodPars.DvbT2();
                    m_integ.pDemod.system = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2;
                    switch (dvbT2.m_Bandwidth)
                    {
                        case DtDemodParsDvbT2.BW_1_7_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT2.BW_5_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT2.BW_6_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT2.BW_7_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ;
                            break;
                        }
                        case DtDemodParsDvbT2.BW_8_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ;
                            break;
                        }
                        // The 1.7 MHz variant without T2-Lite is rejected; only the plain 1.7 MHz
                        // constant maps to the Sony 1.7 MHz bandwidth.
                        case DtDemodParsDvbT2.BW_1_7_MHZ_NONT2LITE:
                        {
                            return DTAPI_RESULT.DTAPI_E_MOD_NOT_SUPP;
                        }
                        default:
                        {
                            return DTAPI_RESULT.DTAPI_E_MOD_NOT_SUPP;
                        }
                    }
                    break;
                }
                case DtDemodPars.MOD_ISDBT:
                {
                    DtDemodParsIsdbt isdbt = DemodPars.Isdbt();
                    m_integ.pDemod.system = sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT;
                    switch (isdbt.m_Bandwidth)
                    {
                        case DtDemodParsIsdbt.BW_5_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ;
                            break;
                        }
                        case DtDemodParsIsdbt.BW_6_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ;
                            break;
                        }
                        case DtDemodParsIsdbt.BW_7_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ;
                            break;
                        }
                        case DtDemodParsIsdbt.BW_8_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ;
                            break;
                        }
                        default:
                        {
                            return DTAPI_RESULT.DTAPI_E_MOD_NOT_SUPP;
                        }
                    }
                    break;
                }
                // DVB-C2 accepts only 6 and 8 MHz here; any other bandwidth returns
                // DTAPI_E_MOD_NOT_SUPP.
                case DtDemodPars.MOD_DVBC2:
                {
                    DtDemodParsDvbC2 dvbC2 = DemodPars.DvbC2();
                    m_integ.pDemod.system = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2;
                    switch (dvbC2.m_Bandwidth)
                    {
                        case DtDemodParsDvbC2.BW_6_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ;
                            break;
                        }
                        case DtDemodParsDvbC2.BW_8_MHZ:
                        {
                            m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ;
                            break;
                        }
                        default:
                        {
                            return DTAPI_RESULT.DTAPI_E_MOD_NOT_SUPP;
                        }
                    }
                    break;
                }
                // Every QAM constellation, including auto, maps to the same DVB-C system at 8 MHz.
                // The specific constellation is not passed to the demodulator here.
                case DtDemodPars.MOD_QAM16:
                case DtDemodPars.MOD_QAM32:
                case DtDemodPars.MOD_QAM64:
                case DtDemodPars.MOD_QAM128:
                case DtDemodPars.MOD_QAM256:
                case DtDemodPars.MOD_QAMAUTO:
                {
                    // The returned QAM parameter object is not used.
                    DemodPars.Qam();
                    m_integ.pDemod.system = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC;
                    m_integ.pDemod.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ;
                    break;
                }
                // A modulation type of -1 returns DTAPI_E_NOT_SUPPORTED, while any other unlisted
                // type returns DTAPI_E_UNKNOWN_PROP.
                case -1:
                {
                    return DTAPI_RESULT.DTAPI_E_NOT_SUPPORTED;
                }
                default:
                {
                    return DTAPI_RESULT.DTAPI_E_UNKNOWN_PROP;
                }
            }
            // Marks the demod active for terrestrial and cable only after system and bandwidth
            // were both set, so every error return above leaves the previous state in place.
            m_integ.pDemod.state = sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C;
            return DTAPI_RESULT.DTAPI_OK;
        }
    }

}   // Namespace SDTAPINET
