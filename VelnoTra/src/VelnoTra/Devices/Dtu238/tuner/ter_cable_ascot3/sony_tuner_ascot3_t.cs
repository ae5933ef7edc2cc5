using System;
using System.Diagnostics;
using VelnoTra.Devices.Dtu238.common;
using VelnoTra.Devices.Dtu238.i2c;
using ascot3_tvsystem = VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3.refcode.sony_ascot3_tv_system_t;
using ascot3_config = VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3.refcode.sony_ascot3_config_t;
using ascot3_xtal = VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3.refcode.sony_ascot3_xtal_t;

namespace VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3
{
    /// <summary>
    /// DTU238 Tuner class for Ascot3
    /// </summary>
    public class sony_tuner_ascot3_t : sony_tuner_terr_cable
    {
        #region Data Members
        /// <summary>
        /// Tuner Offset COT Off in Hz
        /// </summary>
        private const int SONY_TUNER_ASCOT3_OFFSET_COTOFF_HZ = 50000;

        /// <summary>
        /// Handle to teh Ascot3 Tuner
        /// </summary>
        private refcode.sony_ascot3_t pAscot3Tuner;

        /// <summary>
        /// Flags for the tuner
        /// </summary>
        private refcode.sony_ascot3_config_t m_flags;
        #endregion

        /// <summary>
        /// The flags are stored as the chip config enum and exposed as a raw uint. Setting a value
        /// casts it straight back, and no range check is made.
        /// </summary>
        public override uint flags
        {
            get
            {
                return (uint)m_flags;
            }
            set
            {
                m_flags = (refcode.sony_ascot3_config_t)value;
            }
        }

        /// <summary>
        /// Debug Only - to emulate Apollo 1
        /// </summary>
        public override bool BypassConfiguringTuner
        {
            // This simply passes through to the base implementation and adds no behaviour of its
            // own.
            get
            {
                return base.BypassConfiguringTuner;
            }
            set
            {
                base.BypassConfiguringTuner = value;
            }
        }

        /// <summary>
        /// DTU238 Tuner Constructor for Terrestrial tuner
        /// </summary>
        public sony_tuner_ascot3_t(ascot3_xtal xtalFreq, byte i2cAddress, sony_i2c_t pI2c, ascot3_config configFlags)
        {
            // A constructor cannot return a result code, so any non-OK result from creation is
            // turned into an exception. Otherwise the object would exist without a usable chip
            // handle.
            sony_result_t result = sony_tuner_ascot3_Create(xtalFreq, i2cAddress, pI2c, configFlags);
            // If the constructor errors then throw an exception as there's no other way to error unlike initialise and the handle can't be set to invalid value so we need to jump out
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                throw (new sony_result_exception_t(result));
            }
        }

        /// <summary>
        /// Create the Sony Tuner Ascot3 object
        /// </summary>
        public sony_result_t sony_tuner_ascot3_Create(ascot3_xtal xtalFreq, byte i2cAddress, sony_i2c_t pI2c, ascot3_config configFlags)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("sony_tuner_ascot3_Create");

            // A null I2C object is rejected before the chip object is built, so pAscot3Tuner stays
            // null.
            if (pI2c == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // The chip object reports construction failure by throwing. The exception is turned
            // back into a result code here so that this method keeps the result-returning style.
            try
            {
                // Create the new refcode tuner object
                pAscot3Tuner = new refcode.sony_ascot3_t(xtalFreq, i2cAddress, pI2c, configFlags);
            }
            catch (sony_result_exception_t e)
            {
                result = e.Result;
            }

            // On failure, the base fields and the flags are left untouched and the method returns
            // early.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Plug the parameter object into the base object
            system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
            bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;
            frequencyKHz = 0;

            // Store the I2C and address
            this.i2cAddress = i2cAddress;
            this.pI2c = pI2c;

            // Store the Flags
            m_flags = configFlags;

            // Creation always clears the bypass flag, whatever value the base class held before.
            BypassConfiguringTuner = false;
 
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// DTU238 Tuner Constructor for Cable tuner
        /// </summary>
        public sony_tuner_ascot3_t(byte i2cAddress, sony_i2c_t pI2c, ascot3_config configFlags)
        {
            // This constructor takes no crystal argument and builds the cable-only chip object.
            // Failures are raised as exceptions for the same reason as in the terrestrial
            // constructor.
            sony_result_t result = sony_tuner_ascot3_2875_Create(i2cAddress, pI2c, configFlags);
            // If the constructor errors then throw an exception as there's no other way to error unlike initialise and the handle can't be set to invalid value so we need to jump out
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                throw (new sony_result_exception_t(result));
            }
        }

        /// <summary>
        /// Create the Sony Tuner Ascot3 2875 object for cable only
        /// </summary>
        private sony_result_t sony_tuner_ascot3_2875_Create(byte i2cAddress, sony_i2c_t pI2c, ascot3_config configFlags)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("sony_tuner_ascot3_2875_Create");

            // A null I2C object is rejected before the chip object is built.
            if (pI2c == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            try
            {
                // Create the new refcode tuner object
                pAscot3Tuner = new refcode.sony_ascot3_t(i2cAddress, pI2c, configFlags);
            }
            catch (sony_result_exception_t e)
            {
                result = e.Result;
            }

            // On failure, the base fields and the flags are not written.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Plug the parameter object into the base object
            system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
            bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;
            frequencyKHz = 0;

            // Store the I2C and address
            this.i2cAddress = i2cAddress;
            this.pI2c = pI2c;

            // Store the Flags
            m_flags = configFlags;

            BypassConfiguringTuner = false;
 
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Tries to configure the RF Filter band.
        /// </summary>
        public sony_result_t sony_tuner_ascot3_RFFilterConfig(byte coeff, byte offset)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("sony_tuner_ascot3_RFFilterConfig");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            result = pAscot3Tuner.sony_ascot3_RFFilterConfig(coeff, offset);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// GPIO Output value setting.
        /// </summary>
        private sony_result_t sony_tuner_ascot3_SetGPO(byte id, byte value)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("sony_tuner_ascot3_SetGPO");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            result = pAscot3Tuner.sony_ascot3_SetGPO(id, value);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Return the tuner RSSI value
        /// </summary>
        private sony_result_t sony_tuner_ascot3_ReadRssi(ref int pRssi)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("sony_tuner_ascot3_ReadRssi");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            result = pAscot3Tuner.sony_ascot3_ReadRssi(ref pRssi);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Wrapper for the initialise function.
        /// </summary>
        public override sony_result_t Initialize()
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Initialize");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // The tune settings are reset whatever the initialise result is. A tune is needed
            // afterwards before ReadRFLevel can apply an offset.
            result = pAscot3Tuner.sony_ascot3_Initialize();

            // Store the current tune reference settings
            system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
            frequencyKHz = 0;
            bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Tunes to the centre frequency required by the caller.
        /// 
        /// This function selects the tuner settings based on a required centre frequency and broadcast system (sony_dtv_system_t) and bandwidth (sony_dtv_bandwidth_t).
        /// 
        /// Appropriate tuning is performed - the caller is not required to specify any tuner based setting, including the required tuner IF frequency.
        /// 
        /// Automatically performs a fast tune if possible.
        /// </summary>
        /// <param name="system">Must be one of the 'valid' systems defined in the sony_dtv_system_t enumeration</param>
        public override sony_result_t Tune(UInt32 centerFrequencyKHz, sony_dtv_system_t system, sony_dtv_bandwidth_t bandwidth)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Tune");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }
            
            // Every inner switch either assigns tvsystem or returns, so the variable is always set
            // before the tune call below.
            ascot3_tvsystem tvsystem;

            switch (system)
            {
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                    switch (bandwidth)
                    {
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBC_6;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                        // A 7 MHz DVB-C request shares the 8 MHz chip setting. There is no
                        // separate 7 MHz DVB-C entry in this mapping.
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBC_8;
                            break;
                        default:
                            return (sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG));
                    }
                    break;

                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                    switch (bandwidth)
                    {
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT_5;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT_6;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT_7;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT_8;
                            break;
                        default:
                            return (sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG));
                    }
                    break;

                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                    switch (bandwidth)
                    {
                        // Only DVB-T2 accepts 1.7 MHz. The same bandwidth under DVB-T returns an
                        // argument error.
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT2_1_7;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT2_5;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT2_6;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT2_7;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBT2_8;
                            break;
                        default:
                            return (sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG));
                    }
                    break;

                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                    switch (bandwidth)
                    {
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBC2_6;
                            break;
                        // DVB-C2 accepts only 6 and 8 MHz. Any other bandwidth returns an argument
                        // error before any I2C traffic.
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_DVBC2_8;
                            break;
                        default:
                            return (sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG));
                    }
                    break;

                case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                    switch (bandwidth)
                    {
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_ISDBT_6;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_ISDBT_7;
                            break;
                        case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                            tvsystem = ascot3_tvsystem.SONY_ASCOT3_DTV_ISDBT_8;
                            break;
                        default:
                            return (sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG));
                    }
                    break;

                // An unknown or unlisted system is rejected before the chip is touched, so the
                // stored tune state stays as it was.
                case sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN:
                default:
                    return (sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG));
            }

            // This does set and fast tune
            result = pAscot3Tuner.sony_ascot3_Tune(centerFrequencyKHz, tvsystem);
            // If the tune fails, the stored system, frequency and bandwidth are cleared, so
            // ReadRFLevel does not apply a correction for a channel that was never reached.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                // Store the current tune reference settings
                this.system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
                frequencyKHz = 0;
                this.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;

                return sony_common.SONY_TRACE_RETURN(result);
            }

            // The fixed 50 ms pause sits between starting the tune and calling TuneEnd, so the
            // chip gets time to settle before tuning is completed. Removing or shortening it
            // changes the timing TuneEnd runs under.
            sony_common.SONY_SLEEP(50);

            // Wait for tuning to complete using TuneEnd()
            result = pAscot3Tuner.sony_ascot3_TuneEnd();
            // A TuneEnd failure leaves the same cleared state as a Tune failure, so callers never
            // see a half-tuned record.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                // Store the current tune reference settings
                this.system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
                frequencyKHz = 0;
                this.bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;
                
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Store the current tune reference settings
            this.system = system;
            // The stored frequency is taken from the chip object after the tune, not from
            // centerFrequencyKHz, so it reflects whatever value that object recorded.
            frequencyKHz = pAscot3Tuner.frequencykHz;
            this.bandwidth = bandwidth;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Wrapper for the Sleep function.
        /// </summary>
        public override sony_result_t Sleep()
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Sleep");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // The stored tune settings are cleared even if the chip call fails, so a later level
            // read reports NOSUPPORT until the next successful tune.
            result = pAscot3Tuner.sony_ascot3_Sleep();

            // Store the current tune reference settings
            system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
            frequencyKHz = 0;
            bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Wrapper for the shutdown function
        /// </summary>
        public override sony_result_t Shutdown()
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Shutdown");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Shutdown puts the chip to sleep exactly as Sleep does, and clears the same stored
            // tune settings.
            result = pAscot3Tuner.sony_ascot3_Sleep();

            // Store the current tune reference settings
            system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
            frequencyKHz = 0;
            bandwidth = sony_dtv_bandwidth_t.SONY_DTV_BW_UNKNOWN;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Read back the RF Level as per the API designer interface
        /// </summary>
        public override sony_result_t ReadRFLevel(ref int pRFLevel)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("ReadRFLevel");

            // Cannot proceed without a valid Ascot3 tuner object
            if (pAscot3Tuner == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Get the RSSI value from the AGC_RF_RSSI register
            result = pAscot3Tuner.sony_ascot3_ReadRssi(ref pRFLevel);
            // If the read fails, the method returns at once, and neither scaling nor the offset is
            // applied.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Multiply result by 10 to get into 1dBm readings.
            pRFLevel *= 10;

            // Return the offset value based upon the system
            switch (system)
            {
                // DVB-T/T2 and DVB-C2 returns the highest RSSI gain value, subtract 4dB.
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                    // For example, a raw reading of -5000 becomes -50000 after the scaling above,
                    // and -54000 after this subtraction.
                    pRFLevel -= 4000;
                    break;

                // DVB-C returns the Maximum RSSI value, subtract 5.5dB for Ascot3. ASCOT2F - 5.9. For ASCOT2E, the offset is 5.0
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                    // For example, a raw reading of -5000 becomes -50000 after scaling, and -55500
                    // after this subtraction.
                    pRFLevel -= 5500;
                    break;


                // ISDB-T returns the minimum RSSI gain value, subtract 4.5dB
                case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                    pRFLevel -= 4500;
                    break;

                // pRFLevel has already been read and scaled here, so on NOSUPPORT the caller still
                // receives the uncorrected scaled value.
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// This is the answer to whether the ReadRFLevel is implemented or not!
        /// </summary>
        public override bool ReadRFLevelImplemented()
        {
            // The RSSI gain is available for all the digital standards so yes, we have implemented it!
            return true;
        }

        /// <summary>
        /// This is the answer to whether the CalcRFLevelFromAGC is implemented or not!
        /// </summary>
        public override bool CalcRFLevelFromAGCImplemented()
        {
            // Only ReadRFLevel is offered for signal level. Level is not computed from AGC in this
            // class.
            return false;
        }
    }
}
