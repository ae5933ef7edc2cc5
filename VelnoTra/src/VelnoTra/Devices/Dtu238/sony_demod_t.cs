using VelnoTra.Devices.Dtu238.dvb_terr;
using VelnoTra.Devices.Dtu238.i2c;
using VelnoTra.Devices.Dtu238.dvb_cable;

using System.Diagnostics.Eventing;
using System;
using System.Linq;

namespace VelnoTra.Devices.Dtu238
{
    /**
     @brief Structure to store all info for the demodulator.
     */
    public class sony_demod_t
    {
        /// @brief Xtal frequency. Set in Create() and not changed afterward.
        public sony_demod_xtal_t xtalFreq { get; set; }

        /// @brief  I2C slave address of the SLVT bank. Set in Create() and not changed afterward.
        public byte i2cAddressSLVT { get; set; }

        /// @brief I2C slave address of the SLVX bank. Set in Create() and not changed afterward.
        /// @details Device drivers may treat i2cAddressSLVX as having a fixed offset of 4 from i2cAddressSLVT,
        ///          and not use this member value directly.
        public byte i2cAddressSLVX { get; set; }

        /// @brief I2C access implementation. Set in Create() and not changed afterward.
        public VelnoTra.Devices.Dtu238.i2c.sony_i2c_t pI2c { get; set; }

        /// @brief The current driver state of the demodulator.
        public sony_demod_state_t state { get; set; }

        /// @brief The current TV system.
        public sony_dtv_system_t system { get; set; }

        /// @brief The current bandwidth.
        public sony_dtv_bandwidth_t bandwidth { get; set; }

        /// @brief The current tuner optimization selected.
        public sony_demod_tuner_optimize_t tunerOptimize { get; set; }

        /// <summary>
        /// Set only by SetConfig(SONY_DEMOD_CONFIG_RFAIN_ENABLE), which is allowed in sleep states
        /// alone; terr_cable_monitor_RFAIN returns SONY_RESULT_ERROR_HW_STATE while this is false,
        /// before any I2C access.
        /// </summary>
        public bool enableRfain { get; set; }

        /// <summary>
        /// Written by terr_cable_SetScanMode for every system passed to it, including systems for
        /// which no register is written, so it records the last requested scan mode rather than
        /// what the chip holds.
        /// </summary>
        public byte scanMode { get; set; }

        /// <summary>
        /// Set by SetConfig(SONY_DEMOD_CONFIG_SPECTRUM_INV) as enum value 1 for any nonzero input
        /// and 0 for zero; this class only stores it and writes no register from it, and the
        /// setting is accepted in any sleep or active state.
        /// </summary>
        public sony_demod_terr_cable_spectrum_sense_t confSense { get; set; }

        /// <summary>
        /// Set by SetConfig(SONY_DEMOD_CONFIG_TERR_BLINDTUNE_DVBT2_FIRST) as nonzero-to-true; only
        /// stored here, with no register write and no sleep-state restriction beyond SetConfig's
        /// general state check.
        /// </summary>
        public bool blindTuneDvbt2First { get; set; }

        /// @brief Store IFFREQ configuration.
        public sony_demod_iffreq_config_t iffreqConfig;

        /// <summary>
        /// Filled by ChipID during InitializeT_C and InitializeS from the raw byte at register
        /// 0xFD; the generation and support helpers compare only this cached value, so before the
        /// first Initialize they see the field's default.
        /// </summary>
        private sony_demod_chip_id_t chipId;    /**< Store the chip ID. */
        /// <summary>
        /// Column index into the terrestrial/cable serial TS clock table in SetTsClockModeAndFreq;
        /// SetConfig accepts 1 to 5, and Create and both Initialize methods reset it to
        /// SONY_DEMOD_SERIAL_TS_CLK_MID_FULL.
        /// </summary>
        private sony_demod_serial_ts_clk_t serialTsClkFreqTerrCable;    /**< Serial TS clock speed in terrestrial/cable modes */
        /// <summary>
        /// Zero means automatic: SetTsClockModeAndFreq then uses period 0x08 and keeps rate control
        /// on. Any nonzero value, in parallel mode, both turns rate control off and becomes the TS
        /// clock period byte written to register 0xD9.
        /// </summary>
        private byte parallelTsClkManualSetting;    /**< Value used when TS_BACKWARDS_COMPATIBLE is enabled and in manual mode */
        /// <summary>
        /// Holds 0 or 1 and is used directly as the row index of the serial TS clock tables, so any
        /// other value would index outside them; SetConfig only ever stores 0 or 1, and the default
        /// is 1.
        /// </summary>
        private byte serialTsClockModeContinuous;    /**< Serial TS clock mode ON/OFF */
        /// <summary>
        /// When true, SetTsClockModeAndFreq takes its backwards-compatible branch for every system
        /// except ISDB-T and ISDB-S, and the TS error counters for DVB-T and DVB-C are written as
        /// disabled.
        /// </summary>
        private bool isTsBackwardsCompatibleMode;   /**< Serial/parallel TS setting to be compatible with sony_tsout */
        /// <summary>
        /// Capacity of configMemory: setConfigMemory can hold this many distinct
        /// slave/bank/register combinations and returns SONY_RESULT_ERROR_OVERFLOW for a new one
        /// once it is full.
        /// </summary>
        public const int SONY_DEMOD_MAX_CONFIG_MEMORY_COUNT = 100;  /**< The maximum number of config memory entries. */
        /// <summary>
        /// Count of valid entries at the front of configMemory; a byte is enough because
        /// setConfigMemory never grows it past 100, and both the load and set loops stop at it, so
        /// entries beyond it are ignored.
        /// </summary>
        private byte configMemoryLastEntry;    /**< The number of entries currently in the config memory. */
        /// <summary>
        /// Entries are keyed by slave address, bank and register address; each stores the merged
        /// value and the union of all masks written to that register, and loadConfigMemory replays
        /// them in insertion order.
        /// </summary>
        private sony_demod_config_memory_t[] configMemory = new sony_demod_config_memory_t[SONY_DEMOD_MAX_CONFIG_MEMORY_COUNT];    /**< An array of all configuration memory entries. */

        /// @brief Stores any user instance data.
        /// @details Allows extended information to be stored in the instance. User can allocate and
        ///          and save an extended structure pointer here.
        public object user { get; set; }

        /// @brief DVB-C2 sleep (not supported by this driver).
        public sony_result_t dvbc2_Sleep()
        {
            // Returning NOSUPPORT here means SleepT_C, SleepS and Shutdown, when called in
            // ACTIVE_T_C with system DVBC2, set state to INVALID instead of completing.
            return sony_result_t.SONY_RESULT_ERROR_NOSUPPORT;
        }

        /// @brief DVB-T2 sleep.
        public sony_result_t dvbt2_Sleep()
        {
            // Delegates to the terrestrial helper with this instance, so the helper uses this
            // object's I2C interface and addresses; its result goes straight back to the
            // state-transition caller, which treats anything but OK as a reason to set INVALID.
            return dvb_terr.sony_demod_dvbt2.Sleep(this);
        }

        /// @brief DVB-C sleep.
        public sony_result_t dvbc_Sleep()
        {
            // Same delegation pattern as the DVB-T2 sleep, using the cable helper.
            return dvb_cable.sony_demod_dvbc.Sleep(this);
        }

        /// @brief DVB-T sleep.
        public sony_result_t dvbt_Sleep()
        {
            // Same delegation pattern as the DVB-T2 sleep, using the DVB-T helper.
            return dvb_terr.sony_demod_dvbt.Sleep(this);
        }

        /// @brief DVB-S/S2 sleep (not supported by this driver).
        public sony_result_t dvbs_s2_Sleep()
        {
            // Because this always reports NOSUPPORT, a SleepT_C, SleepS or Shutdown call made in
            // ACTIVE_S with a DVB-S, DVB-S2 or ANY system ends with state INVALID rather than a
            // sleep state.
            return sony_result_t.SONY_RESULT_ERROR_NOSUPPORT;
        }

        /// @brief ISDB-T sleep (not supported by this driver).
        public sony_result_t isdbt_Sleep()
        {
            // Always NOSUPPORT, so leaving ACTIVE_T_C while system is ISDBT ends in INVALID.
            return sony_result_t.SONY_RESULT_ERROR_NOSUPPORT;
        }

        /// @brief ISDB-S sleep (not supported by this driver).
        public sony_result_t isdbs_Sleep()
        {
            // Always NOSUPPORT, so leaving ACTIVE_S while system is ISDBS ends in INVALID.
            return sony_result_t.SONY_RESULT_ERROR_NOSUPPORT;
        }

        /// <summary>
        /// Runs Create and turns any non-OK result into a sony_result_exception_t; the only failure
        /// Create has is a null I2C interface, reported as SONY_RESULT_ERROR_ARG. The new object is
        /// left in state UNKNOWN, so InitializeT_C or InitializeS must run before any state-checked
        /// call.
        /// </summary>
        public sony_demod_t(sony_demod_xtal_t xtalFreq, byte i2cAddress, VelnoTra.Devices.Dtu238.i2c.sony_i2c_t pDemodI2c)
        {
            sony_result_t result = Create(xtalFreq, i2cAddress, pDemodI2c);
            if (result != sony_result_t.SONY_RESULT_OK)
                throw new global::VelnoTra.Devices.Dtu238.sony_result_exception_t(result);
        }
        /**
         @brief Create a sony_demod_t instance
         @param xtalFreq The crystal frequency.
         @param i2cAddress The slave addresses of the demodulator (SLVT bank)
         @param pDemodI2c The interface to use for I2C communication.
         @return SONY_RESULT_OK if successful.
        */
        public sony_result_t Create(sony_demod_xtal_t xtalFreq, byte i2cAddress, VelnoTra.Devices.Dtu238.i2c.sony_i2c_t pDemodI2c)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Create");

            // The null check comes before any assignment, so a failed Create leaves every field as
            // it was.
            if (pDemodI2c == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            this.xtalFreq = xtalFreq;
            this.i2cAddressSLVT = i2cAddress;
            // The SLVX address is derived rather than passed in, and the byte cast wraps: an SLVT
            // address of 0xD8 gives 0xDC, while 0xFE would give 0x102 truncated to 0x02.
            this.i2cAddressSLVX = (byte)(i2cAddress + 4);
            this.pI2c = pDemodI2c;
            // UNKNOWN is outside the allowed list of every state check in this class, so only the
            // Initialize methods, the I2C repeater, ChipID and the freeze helpers work until
            // initialization succeeds.
            this.state = sony_demod_state_t.SONY_DEMOD_STATE_UNKNOWN;
            // These three TS defaults are also set again by InitializeT_C and InitializeS, so
            // re-initializing discards any TS clock options set through SetConfig.
            this.serialTsClkFreqTerrCable = sony_demod_serial_ts_clk_t.SONY_DEMOD_SERIAL_TS_CLK_MID_FULL;
            this.serialTsClockModeContinuous = 1;
            this.isTsBackwardsCompatibleMode = false;

            // Cleared on every Create call, so anything stored in user before a second Create is
            // dropped.
            this.user = null;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Initialize the demodulator instance, leaving it in SLEEP_T_C state.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t InitializeT_C()
        {
            // Order matters: the chip is powered into SLEEP_T_C first so that register access
            // works, then the chip ID is read so the generation checks below have a value, then
            // the crystal is validated, and the configuration memory is cleared last.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("InitializeT_C");

            /* Initialize the variables */
            serialTsClkFreqTerrCable = sony_demod_serial_ts_clk_t.SONY_DEMOD_SERIAL_TS_CLK_MID_FULL;
            // Reset here as well as in Create so that a repeated initialization starts from the
            // same TS clock defaults.
            serialTsClockModeContinuous = 1;
            isTsBackwardsCompatibleMode = false;

            /* Move from POWERDOWN to SLEEP */
            result = XtoSLT();
            // A failure in XtoSLT returns without touching state, unlike the later failures, which
            // set INVALID after the state has already been moved to SLEEP_T_C.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            /* Now in SLEEP state (after POWERDOWN) */
            this.state = sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C;

            /* Read the demodulator chip ID */
            result = ChipID(ref chipId);
            // The chip ID is needed before the crystal check because the generation helpers read
            // the chipId field this call fills; a read failure leaves the instance INVALID.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                return sony_common.SONY_TRACE_RETURN(result);
            }

            /* Check xtal type */
            if ((xtalFreq == 0) || (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz))
            {
                // Empty branches mean the combination is accepted: crystal 0 or 41 MHz needs a
                // 2k12 or 2k14 chip, 24 MHz needs a 2k14 chip, and every other combination returns
                // NOSUPPORT with state INVALID even though XtoSLT has already written the power-up
                // registers.
                if (SONY_DEMOD_CHIP_ID_2k12_GENERATION() || SONY_DEMOD_CHIP_ID_2k14_GENERATION())
                {

                }
                else
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
                }
            }
            else if ((xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz))
            {
                if (SONY_DEMOD_CHIP_ID_2k14_GENERATION())
                {

                }
                else
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
                }
            }
            else
            {
                /* No others supported by this driver. */
                this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // Clearing happens on every initialization, so register options set through SetConfig
            // before this call are forgotten and must be set again afterwards.
            result = clearConfigMemory();
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // On success the state stays SLEEP_T_C as set above.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Initialize the demodulator instance, leaving it in SLEEP_S state.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t InitializeS()
        {
            // Same flow as InitializeT_C except that XtoSLS is used and the state becomes SLEEP_S;
            // the crystal and generation rules are identical.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("InitializeS");

            /* Initialize the variables */
            serialTsClkFreqTerrCable = sony_demod_serial_ts_clk_t.SONY_DEMOD_SERIAL_TS_CLK_MID_FULL;
            // Reset here too, so initializing into the satellite sleep state also drops earlier TS
            // clock options.
            serialTsClockModeContinuous = 1;
            isTsBackwardsCompatibleMode = false;

            /* Move from POWERDOWN to SLEEP */
            result = XtoSLS();
            // As in InitializeT_C, a power-up failure leaves state unchanged while later failures
            // mark it INVALID.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            /* Now in SLEEP state (after POWERDOWN) */
            this.state = sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S;

            /* Read the demodulator chip ID */
            result = ChipID(ref chipId);
            // Chip ID is read after SLEEP_S is reached, so the generation helpers below work on
            // the fresh value.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                return sony_common.SONY_TRACE_RETURN(result);
            }

            /* Check xtal type */
            if ((xtalFreq == 0) || (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz))
            {
                // Empty branches mean accepted; 41 MHz or 0 needs a 2k12 or 2k14 chip, 24 MHz
                // needs 2k14, any other value is NOSUPPORT.
                if (SONY_DEMOD_CHIP_ID_2k12_GENERATION() || SONY_DEMOD_CHIP_ID_2k14_GENERATION())
                {

                }
                else
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
                }
            }
            else if ((xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz))
            {
                if (SONY_DEMOD_CHIP_ID_2k14_GENERATION())
                {

                }
                else
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
                }
            }
            else
            {
                /* No others supported by this driver. */
                this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // Clearing empties the replay list, so a later Sleep transition does not reapply
            // settings made before this initialization.
            result = clearConfigMemory();
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Put the demodulator instance into SLEEP_T_C state.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t SleepT_C()
        {
            // Dispatches on the current state; each branch must end with the chip in SLEEP_T_C
            // before the single state assignment at the end, and any failed step sets INVALID and
            // returns at once.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("Sleep_T_C");

            // From SHUTDOWN the power domain is brought up by SDtoSLT, and the configuration
            // memory is replayed so that settings made with SetAndSaveRegisterBits return.
            if (state == sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN)
            {
                /* Move out of power down state first */
                result = SDtoSLT();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // Reload config memory
                result = loadConfigMemory();
                // loadConfigMemory reapplies each recorded masked write in insertion order; if the
                // memory is empty this succeeds with no I2C traffic.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S)
            {
                /* Call the system sleep function */
                switch (system)
                {
                    // Both satellite sleep functions report NOSUPPORT, so this branch ends INVALID
                    // for DVB-S, DVB-S2, ANY and ISDB-S; the later SLStoSLT and reload steps are
                    // never reached through it.
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS:
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS2:
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ANY:
                        result = dvbs_s2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBS:
                        result = isdbs_Sleep();
                        break;
                    default:
                        // An unexpected system for ACTIVE_S returns SW_STATE but leaves state at
                        // ACTIVE_S, unlike a failed sleep call, which marks INVALID.
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                }

                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                /* Move out of SLEEP_S state first */
                result = SLStoSLT();
                // After the system sleep, the satellite sleep domain is switched to
                // terrestrial/cable, and the memory is then replayed.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // Reload config memory
                result = loadConfigMemory();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                /* Call the system sleep function */
                switch (system)
                {
                    // Only DVB-T, DVB-T2 and DVB-C have working sleep functions; DVB-C2 and ISDB-T
                    // report NOSUPPORT and so end in INVALID.
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                        result = dvbt_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                        result = dvbt2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                        result = dvbc_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                        result = dvbc2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                        result = isdbt_Sleep();
                        break;
                    default:
                        // A system that does not belong to terrestrial/cable while ACTIVE_T_C (for
                        // example ANY) returns SW_STATE without changing state.
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                }

                // No loadConfigMemory call here: the memory is replayed only by branches that run
                // a power-domain sequence, and going from ACTIVE_T_C to SLEEP_T_C runs none.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                /* Nothing to do */
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S)
            {
                /* Make sure we are in the SLEEP_T_C state */
                result = SLStoSLT();
                // SLEEP_S to SLEEP_T_C needs the domain switch plus a replay, the same as the tail
                // of the ACTIVE_S branch.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // Reload config memory
                result = loadConfigMemory();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    this.state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

            }
            else
            {
                // UNKNOWN and INVALID fall here; the state is not changed, so an INVALID instance
                // can only recover through InitializeT_C or InitializeS.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Reached only after the chosen branch has finished without error.
            this.state = sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Put the demodulator instance into SLEEP_S state.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t SleepS()
        {
            // Mirror of SleepT_C with the satellite and terrestrial roles swapped: each branch
            // must leave the chip in SLEEP_S, failures set INVALID, and power-domain moves are
            // followed by a configuration memory replay.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("SleepS");

            if (state == sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN)
            {
                /* Move out of power down state first */
                result = SDtoSLS();
                // SDtoSLS brings the chip up from SHUTDOWN directly into the satellite sleep
                // domain before the replay.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // Reload config memory
                result = loadConfigMemory();
                // Replay after power-up so that saved register options take effect again.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                /* Call the system sleep function */
                switch (system)
                {
                    // Same system dispatch as in SleepT_C; DVB-C2 and ISDB-T report NOSUPPORT and
                    // end INVALID.
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                        result = dvbt_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                        result = dvbt2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                        result = dvbc_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                        result = dvbc2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                        result = isdbt_Sleep();
                        break;
                    default:
                        // An unexpected system returns SW_STATE with state left at ACTIVE_T_C.
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                }

                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                /* Move out of SLEEP_T state first */
                result = SLTtoSLS();
                // Moving from the terrestrial to the satellite sleep domain is a power-domain
                // change, so the memory is replayed after it.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // Reload config memory
                result = loadConfigMemory();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S)
            {
                // Only a system sleep is needed to go from ACTIVE_S to SLEEP_S, but both satellite
                // sleep functions return NOSUPPORT, so this branch ends INVALID or, for other
                // systems, with SW_STATE and state unchanged.
                switch (system)
                {
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS:
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS2:
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ANY:
                        result = dvbs_s2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBS:
                        result = isdbs_Sleep();
                        break;
                    default:
                        // Unknown system for ACTIVE_S: SW_STATE, state untouched.
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                }

                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S)
            {
                /* Nothing to do */
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                /* Move out of SLEEP_T state first */
                result = SLTtoSLS();
                // SLEEP_T_C to SLEEP_S needs the domain switch followed by a replay.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // Reload config memory
                result = loadConfigMemory();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else
            {
                // UNKNOWN and INVALID are rejected without any I2C access or state change.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Set only after the selected branch completed without error.
            state = sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Put the demodulator into power down (Shutdown) mode.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t Shutdown()
        {
            // Each branch first sleeps the active system if needed and then runs the matching
            // to-shutdown sequence; no replay happens here, because the configuration memory is
            // replayed when SleepT_C or SleepS later leaves SHUTDOWN.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("Shutdown");

            // Shutdown from an active terrestrial/cable state is a system sleep followed by
            // SLTtoSD; a failure in either step sets INVALID.
            if (state == sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                /* Call the system sleep function */
                switch (system)
                {
                    // Same dispatch as the sleep methods; DVB-C2 and ISDB-T report NOSUPPORT and
                    // end INVALID.
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                        result = dvbt_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                        result = dvbt2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                        result = dvbc_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                        result = dvbc2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                        result = isdbt_Sleep();
                        break;
                    default:
                        // An unexpected system leaves state ACTIVE_T_C and returns SW_STATE.
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                }

                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                /* Now move to power down state */
                result = SLTtoSD();
                // The terrestrial sleep domain is powered down directly from here.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S)
            {
                // Both satellite sleep calls report NOSUPPORT, so this branch ends INVALID before
                // SLStoSD is reached.
                switch (system)
                {
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS:
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS2:
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ANY:
                        result = dvbs_s2_Sleep();
                        break;
                    case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBS:
                        result = isdbs_Sleep();
                        break;
                    default:
                        // Unknown satellite-state system: SW_STATE, state unchanged.
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                }

                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                /* Now move to power down state */
                result = SLStoSD();
                // SLStoSD also resets the SLVT registers 0x80 and 0x9C before the SLVX power-down
                // writes.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                /* Move to power down state */
                result = SLTtoSD();
                // From SLEEP_T_C no system sleep is needed, only the power-down sequence.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S)
            {
                /* Move to power down state */
                result = SLStoSD();
                // From SLEEP_S the satellite-specific power-down sequence is used.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    state = sony_demod_state_t.SONY_DEMOD_STATE_INVALID;
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (state == sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN)
            {
                /* Nothing to do */
            }
            else
            {
                // UNKNOWN and INVALID cannot be shut down through this method; state is left as
                // is.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Reached only on success; SetAndSaveRegisterBits refuses SHUTDOWN, so no option can
            // be recorded until a Sleep call leaves this state.
            state = sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Finish the tune operation. Performs tasks that should occur after any sony_demod_<sys>_Tune() calls.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t TuneEnd()
        {
            // Allowed only in the two active states; the three writes all target SLVT and run in a
            // fixed order.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("TuneEnd");

            // Sleep, SHUTDOWN, UNKNOWN and INVALID states are rejected with no I2C access.
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            /* Make sure SLVT is active */
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                // Bank 0x00 must be selected first because registers 0xFE and 0xC3 below are
                // addressed within the current SLVT bank.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Write to Slave Ts setting reset */
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0xFE, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                // Any I2C failure is reported as SONY_RESULT_ERROR_I2C whatever code the I2C layer
                // returned, and state is not changed.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Write to Ts clock stop setting */
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0xC3, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                // The TS clock stop register is written last; an error here leaves the reset write
                // above already applied.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // State stays active; TuneEnd does not change the driver state.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Perform a soft reset of the demodulator. This should not be needed under normal conditions.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t SoftReset()
        {
            // Same first two writes as TuneEnd but without the 0xC3 write, and also allowed in the
            // sleep states.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("SoftReset");

            // SHUTDOWN, UNKNOWN and INVALID are rejected before any I2C access.
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            /* Make sure SLVT is active */
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                // Bank 0x00 is selected so that register 0xFE is the bank-0 register.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Write to Slave Ts setting reset */
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0xFE, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                // A failure returns ERROR_I2C with the state unchanged.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(result);

        }

        /**
 @brief Set the value of a config.
 @param configId The configId to set.
 @param value The value to set.
*/
        public sony_result_t SetConfig(sony_demod_config_id_t configId, uint value)
        {
            // Every option needs a sleep or active state; most TS pin options further require a
            // sleep state, while measurement periods, AGC and PWM options also work while active.
            // Register options go through SetAndSaveRegisterBits so they are replayed after power
            // transitions.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("SetConfig");

            // Can only change configuration in SLEEP or ACTIVE states
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S))
            {
                // SHUTDOWN is refused here because recorded writes need a powered chip.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            switch (configId)
            {
                // PARALLEL_SEL is inverted: nonzero clears bit 7 of bank 0x00 register 0xC4 and
                // zero sets it. SetTsClockModeAndFreq and DisableTsDataPinHiZ read that same bit
                // as the serial flag, so value 1 leads them into their parallel paths.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_PARALLEL_SEL):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            // TS pin options are only accepted while the chip sleeps.
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit7 PARALLEL_SEL
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC4,
                                                        (byte)((System.Convert.ToBoolean((value)) ? (0x00) : (0x80))),
                                                        0x80);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Not inverted: nonzero sets bit 3 (0x08) of register 0xC4; DisableTsDataPinHiZ
                // combines this bit with bit 7 to pick its pin value.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_SER_DATA_ON_MSB):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit3 SER_DATA_ON_MSB
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC4,
                                                        (byte)((System.Convert.ToBoolean((value)) ? (0x08) : (0x00))),
                                                        0x08);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Inverted: nonzero clears bit 4 of 0xC4, zero sets it to 0x10.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_OUTPUT_SEL_MSB):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit4 OUTPUT_SEL_MSB
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC4,
                                                        (byte)((System.Convert.ToBoolean((value)) ? (0x00) : (0x10))),
                                                        0x10);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Inverted: nonzero clears bit 1 of bank 0x00 register 0xC5, zero writes 0x02
                // under mask 0x02.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSVALID_ACTIVE_HI):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit1 TSVALID_ACTIVE_HI
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC5,
                                                        (byte)((System.Convert.ToBoolean((value)) ? (0x00) : (0x02))),
                                                        0x02);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Inverted: nonzero clears bit 2 of 0xC5, zero sets it.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSSYNC_ACTIVE_HI):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit2 TSSYNC_ACTIVE_HI
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC5,
                                                        (byte)((System.Convert.ToBoolean((value)) ? (0x00) : (0x04))),
                                                        0x04);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Inverted: nonzero clears bit 0 of bank 0x00 register 0xCB, zero sets it.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSERR_ACTIVE_HI):

                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit0 TSERR_ACTIVE_HI
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xCB,
                                                        (byte)((System.Convert.ToBoolean((value)) ? (0x00) : (0x01))),
                                                        0x01);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Not inverted, and shares register 0xC5 with the TSVALID and TSSYNC options, so
                // setConfigMemory merges them into one entry: TSVALID_ACTIVE_HI 0 (0x02/0x02)
                // followed by this with 1 (0x01/0x01) leaves value 0x03, mask 0x03.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_LATCH_ON_POSEDGE):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        {
                            /*
                            ** - Bit 0 LATCH_ON_POSEDGE
                            */
                            result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                            0x00,
                                                            0xC5,
                                                            (byte)((System.Convert.ToBoolean(value) ? 0x01 : 0x00)),
                                                            0x01);
                            if (result != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(result);
                            }
                        }
                    }
                    break;

                // Only stored; it becomes the row index of the serial clock tables on the next
                // SetTsClockModeAndFreq call, so nothing changes on the chip until then.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSCLK_CONT):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        // Any nonzero value becomes 1 so the table row index stays 0 or 1.
                        serialTsClockModeContinuous = (byte)(System.Convert.ToBoolean(value) ? 1 : 0);
                    }
                    break;

                // Values above 0x1F are rejected with RANGE; an accepted value is written to the
                // low five bits of register 0xC6, leaving bits 7 to 5 unchanged.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSCLK_MASK):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        if ((value < 0x00) || (value > 0x1F))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                        }

                        /*
                        ** - Bit[4:0] TSCLK_MASK
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC6,
                                                        (byte)(value),
                                                        0x1F);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Same five-bit rule as TSCLK_MASK, applied to register 0xC8.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSVALID_MASK):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        if ((value < 0x00) || (value > 0x1F))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                        }

                        /*
                        **   b[4:0] TSVALID_MASK
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC8,
                                                        (byte)(value),
                                                        0x1F);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Same five-bit rule, applied to register 0xC9.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSERR_MASK):

                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        if ((value < 0x00) || (value > 0x1F))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                        }

                        /*
                        ** - Bit[4:0] TSERR_MASK
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xC9,
                                                        (byte)(value),
                                                        0x1F);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Nonzero sets bit 0 of bank 0x00 register 0x83; bits 2:1 of the same register
                // belong to TS_CURRENT_10mA, and the two options merge into one config memory
                // entry.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TSCLK_CURRENT_10mA):

                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit0 TSCLK_CURRENT_10mA
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0x83,
                                                        (byte)(System.Convert.ToBoolean((value)) ? 0x01 : 0x00),
                                                        0x01);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }
                    break;

                // Three writes: bits 2:1 of register 0x83, all of register 0x84, and, only when
                // GPIO2 is in TS-error mode, bit 2 of SLVX register 0x85. The SLVX write bypasses
                // SetAndSaveRegisterBits, so it is not recorded and not replayed.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TS_CURRENT_10mA):

                    {
                        // One-byte buffer for the GPIO2 mode read below.
                        byte[] test = new byte[1];

                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        /*
                        ** - Bit[2:1] TS_CURRENT_10mA
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0x83,
                                                        (byte)(System.Convert.ToBoolean((value)) ? 0x06 : 0x00),
                                                        0x06);

                        // Nonzero writes 0x06 under mask 0x06, setting both bits; zero clears
                        // them.
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        /*
                        ** - Bit[7:0] TSVALID, TSSYNC, TSERR_CURRENT_10mA
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0x84,
                                                        (byte)(System.Convert.ToBoolean((value)) ? 0xFF : 0x000),
                                                        0xFF);
                        // The whole byte at 0x84 becomes 0xFF or 0x00.
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        /* GPIO2 used as TS error output is driven through the SLVX bank */
                        if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
                        {
                            // SLVX has its own bank selection, so bank 0x00 is selected there
                            // before reading.
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                        }

                        // SLVX register 0xA5 is 0xA3 plus GPIO id 2, the register GPIOSetConfig
                        // writes the GPIO2 mode into.
                        if (pI2c.ReadRegister(i2cAddressSLVX, 0xA5, test, 1) != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                        }

                        // Only the low nibble holds the mode, matching the 0x0F mask GPIOSetConfig
                        // uses when writing it.
                        if ((byte)(test[0] & 0x0F) == System.Convert.ToInt32(sony_demod_gpio_mode_t.SONY_DEMOD_GPIO_MODE_TS_ERROR))
                        {
                            // Keeps GPIO2's drive bit consistent with the TS current setting;
                            // GPIOSetConfig derives the same bit from register 0x83 bit 2 when
                            // GPIO2 is switched to TS-error mode.
                            if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVX, 0x85, (byte)(System.Convert.ToBoolean((value)) ? 0x04 : 0x00), 0x04) != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                            }
                        }
                    }
                    break;

                // Only stored; values above 0xFF are rejected. Zero keeps the automatic period;
                // any nonzero value is later used both as a switch and as the period itself.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_PARALLEL_TSCLK_MANUAL):

                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        if ((value < 0x00) || (value > 0xFF))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                        }

                        // The byte cast is lossless here because of the 0xFF range check above.
                        parallelTsClkManualSetting = (byte)(value);
                    }

                    break;


                // Only stored; SetTsClockModeAndFreq reads it on its next call.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TS_BACKWARDS_COMPATIBLE):

                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        isTsBackwardsCompatibleMode = System.Convert.ToBoolean(value);
                    }

                    break;

                // The only TS option with no sleep-state restriction. Accepts 0 to 0xFFF: nonzero
                // enables bit 0 of 0xB7, then the twelve bits are split across 0xB2 and 0xB3.
                // Example: 0xABC writes 0x01 to 0xB7, 0x0A to 0xB2 and 0xBC to 0xB3; zero writes
                // 0, 0 and 0.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_PWM_VALUE):

                    {
                        // Holds the high nibble and low byte of the 12-bit value.
                        byte[] serialRate = new byte[2];

                        if ((value < 0x00) || (value > 0xFFF))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                        }

                        /*
                        ** - Bit0 PWM mode
                        */
                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xB7,
                                                        (byte)(System.Convert.ToBoolean((value)) ? 0x01 : 0x00),
                                                        0x01);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        /*
                        ** - Bit[7:0] PWM_DUTY_MODE
                        */
                        serialRate[0] = (byte)(((value) >> 8) & 0x000F);
                        serialRate[1] = (byte)((value) & 0x00FF);

                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xB2,
                                                        serialRate[0],
                                                        0xFF);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                                                        0x00,
                                                        0xB3,
                                                        serialRate[1],
                                                        0xFF);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }

                    break;

                // Accepts 1 to 5 only and stores the number as the enum; SetTsClockModeAndFreq
                // uses it as a column index into a table with six columns (0 to 5).
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TERR_CABLE_TS_SERIAL_CLK_FREQ):
                    {
                        if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                        }

                        // A value of 0 or 6 and above is rejected, so column 0 of the clock table
                        // can only be reached through the default set by Create and the Initialize
                        // methods.
                        if ((value <= 0) || (value >= 6))
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                        }

                        // Only stored; it takes effect at the next SetTsClockModeAndFreq call.
                        serialTsClkFreqTerrCable = (sony_demod_serial_ts_clk_t)(value);
                    }
                    break;

                // Bit 6 of bank 0x10 register 0xCB; unlike the TS pin options this is accepted
                // while active too.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_IFAGCNEG):

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x10,
                      0xCB,
                      (byte)((System.Convert.ToBoolean(value) ? 0x40 : 0x00)),
                      0x40);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Only 0, 1 and 2 are valid; each maps to a fixed byte written as the whole of
                // bank 0x10 register 0xCD, and anything else is RANGE.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_IFAGC_ADC_FS):

                    byte adcFs = 0;
                    if (value == 0)
                    {
                        adcFs = 0x50;
                    }
                    else if (value == 1)
                    {
                        adcFs = 0x39;
                    }
                    else if (value == 2)
                    {
                        adcFs = 0x28;
                    }
                    else
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    // The full mask replaces the whole register and its config memory entry value.
                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x10,
                      0xCD,
                      adcFs,
                      0xFF);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // No register write: the flag is only stored in confSense.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_SPECTRUM_INV):

                    confSense = (sony_demod_terr_cable_spectrum_sense_t)(System.Convert.ToBoolean(value) ? 0x01 : 0x00);

                    break;

                // This case checks for the sleep states itself, unlike the neighbouring AGC and
                // measurement cases.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_RFAIN_ENABLE):

                    if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
                    }

                    enableRfain = System.Convert.ToBoolean(value);

                    break;

                // No register write and no sleep-state rule; the flag is only stored.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_TERR_BLINDTUNE_DVBT2_FIRST):

                    blindTuneDvbt2First = System.Convert.ToBoolean(value);

                    break;

                // Values above 0x1F are RANGE; the period goes into the low five bits of bank 0x10
                // register 0x60.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBT_BERN_PERIOD):

                    if ((value < 0x00) || (value > 0x1F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x10,
                      0x60,
                      (byte)(value & 0x1F),
                      0x1F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;
                // Same register number as the DVB-T period but in bank 0x40; because the bank is
                // part of the config memory key, the two are kept as separate entries.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBC_BERN_PERIOD):

                    if ((value < 0x00) || (value > 0x1F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x40,
                      0x60,
                      (byte)(value & 0x1F),
                      0x1F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Three-bit period, 0 to 7, written to the low three bits of bank 0x10 register
                // 0x6F.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBT_VBER_PERIOD):

                    if ((value < 0x00) || (value > 0x07))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x10,
                      0x6F,
                      (byte)(value & 0x07),
                      0x07);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Four-bit value, 0 to 15, for bank 0x20 register 0x72.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBT2C2_BBER_MES):

                    if ((value < 0x00) || (value > 0x0F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x20,
                      0x72,
                      (byte)(value & 0x0F),
                      0x0F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Four-bit value, 0 to 15, for bank 0x20 register 0x6F.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBT2C2_LBER_MES):

                    if ((value < 0x00) || (value > 0x0F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x20,
                      0x6F,
                      (byte)(value & 0x0F),
                      0x0F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Four-bit value for bank 0x10 register 0x5C.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBT_PER_MES):

                    if ((value < 0x00) || (value > 0x0F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x10,
                      0x5C,
                      (byte)(value & 0x0F),
                      0x0F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Same register number as the DVB-T case, bank 0x40, stored as its own entry.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBC_PER_MES):

                    if ((value < 0x00) || (value > 0x0F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x40,
                      0x5C,
                      (byte)(value & 0x0F),
                      0x0F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // Four-bit value for bank 0x24 register 0xDC.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_DVBT2C2_PER_MES):

                    if ((value < 0x00) || (value > 0x0F))
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x24,
                      0xDC,
                      (byte)(value & 0x0F),
                      0x0F);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                // No range check: the value is split into seven high bits and one low byte and
                // anything above bit 14 is dropped. Example: 0x1234 writes 0x12 to 0x5B and 0x34
                // to 0x5C in bank 0x60; 0x8001 writes 0x00 and 0x01.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_ISDBT_BERPER_PERIOD):

                    {
                        byte[] data = new byte[2];

                        data[0] = (byte)((value & 0x7F00) >> 8);
                        data[1] = (byte)((value & 0x00FF));

                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                          0x60,
                          0x5B,
                          data[0],
                          0x7F);

                        // If the high-byte write succeeds and the low-byte write fails, the high
                        // part stays written and recorded.
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        result = SetAndSaveRegisterBits(i2cAddressSLVT,
                          0x60,
                          0x5C,
                          data[1],
                          0xFF);

                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                    }

                    break;

                // Accepts 0, 1 or 2, each mapped to a fixed byte written as the whole of bank 0x63
                // register 0x3B; any other value is RANGE.
                case (sony_demod_config_id_t.SONY_DEMOD_CONFIG_GPIO_EWS_FLAG):

                    byte valueTemp;

                    if (value == 0)
                    {
                        valueTemp = 0x01;
                    }
                    else if (value == 1)
                    {
                        valueTemp = 0x80;
                    }
                    else if (value == 2)
                    {
                        valueTemp = 0x81;
                    }
                    else
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
                    }

                    result = SetAndSaveRegisterBits(i2cAddressSLVT,
                      0x63,
                      0x3B,
                      valueTemp,
                      0xFF);

                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }

                    break;

                default:
                    // An unknown configId is an argument error, and nothing is written.
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Reaches here only on success, so the result is OK.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Enable I2C pass through mode. 

 In this mode the demodulator will pass I2C traffic on
 the primary I2C bus through to a secondary tuner connected to the demodulator.

 @param enable 1 to enable I2C bus repeater mode, 0 to disable.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t I2cRepeaterEnable(byte enable)
        {
            // Sets or clears bit 0 of SLVX register 0x08 with no state check and no bank
            // selection, so it can be called before initialization; any I2C failure is reported as
            // ERROR_I2C.
            sony_common.SONY_TRACE_ENTER("I2cRepeaterEnable");

            // Any nonzero enable byte counts as enable.
            if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVX, 0x08, (byte)(System.Convert.ToBoolean(enable) ? 0x01 : 0x00), 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief Configure one of the GPIO pins on the demodulator.
 @param id The GPIO id to configure 0 to 2.
 @param enable 1 to enable. 0 to disable.
 @param mode The mode to configure.
 @return SONY_RESULT_OK if successful.
 @note sony_demod_gpio_mode_t::SONY_DEMOD_GPIO_MODE_TS_ERROR can only be configured on GPIO2.
*/
        public sony_result_t GPIOSetConfig(byte id, byte enable, sony_demod_gpio_mode_t mode)
        {
            // Also allowed in SHUTDOWN, since all GPIO registers used here sit on SLVX; UNKNOWN
            // and INVALID are rejected. None of these writes are recorded in the configuration
            // memory.
            sony_common.SONY_TRACE_ENTER("GPIOSetConfig");

            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
            (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
            (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
            (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S) &&
            (state != sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // GPIO ids run from 0 to 2.
            if (id > 0x02)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // TS-error mode is only valid for GPIO2.
            if ((mode == sony_demod_gpio_mode_t.SONY_DEMOD_GPIO_MODE_TS_ERROR) && (id != 2))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Each GPIO has its own mode register and bit: id 0 uses register 0xA3 and bit 0x01,
            // id 2 uses 0xA5 and bit 0x04.
            byte gpioSetting = (byte)(0xA3 + id);
            byte tsErrorSetting = (byte)(0x01 << id);

            // Selects SLVX bank 0x00, where the GPIO registers are addressed.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The mode enum value is written into the low nibble only, leaving the upper four bits
            // unchanged.
            if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVX,
                                                    (byte)(gpioSetting),
                                                    (byte)(mode),
                                                    0x0F) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            byte regVal;

            // Input mode always sets the pin's bit in 0x82 whatever enable says; for other modes
            // enable clears the bit and disable sets it. Example: id 1, output, enable 1 writes
            // 0x00 under mask 0x02.
            if (mode == sony_demod_gpio_mode_t.SONY_DEMOD_GPIO_MODE_INPUT)
            {
                regVal = (byte)(0x01 << id);
            }
            else
            {
                regVal = (byte)((System.Convert.ToBoolean(enable)) ? 0x00 : (byte)(0x01 << id));
            }

            // The mask limits the write to this GPIO's bit, so other pins' settings in 0x82 are
            // unchanged.
            if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVX,
                                                    (byte)(0x82),
                                                    (byte)(regVal),
                                                    tsErrorSetting) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // For GPIO2, bit 2 of SLVX register 0x85 is cleared unless the pin is in TS-error mode
            // and SLVT bank 0x00 register 0x83 bit 2 is set, the bit that SetConfig
            // TS_CURRENT_10mA drives.
            if (id == 2)
            {
                byte regVal2 = 0x00;
                if (mode == sony_demod_gpio_mode_t.SONY_DEMOD_GPIO_MODE_TS_ERROR)
                {
                    byte[] data = new byte[1];
                    // SLVT bank 0x00 is selected before reading 0x83, because the SLVT bank may
                    // have been left elsewhere.
                    if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                    }

                    if (pI2c.ReadRegister(i2cAddressSLVT, 0x83, data, 1) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                    }

                    if ((System.Convert.ToBoolean(data[0] & 0x04)))
                    {
                        regVal2 = 0x04;
                    }
                }

                if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVX,
                                                        0x85,
                                                        regVal2,
                                                        0x04) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            // OK only after every write above succeeded.
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief Read the GPIO pin. 

 @param id The GPIO id to read 0 to 2.
 @param pValue The value read. GPIO should have been set to input using GPIOSetConfig().
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t GPIORead(byte id, ref byte pValue)
        {
            // Reads all GPIO input bits from SLVX register 0xA0 and returns the requested one as 0
            // or 1; pValue is untouched on any error.
            sony_common.SONY_TRACE_ENTER("GPIORead");

            // SHUTDOWN is allowed, since the GPIO registers are on SLVX.
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN))
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);

            // Ids above 2 are rejected.
            if (id > 0x02)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            byte[] data = new byte[1];
            // One byte holds the inputs for all pins.
            if (pI2c.ReadRegister(i2cAddressSLVX, 0xA0, data, 1) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Example: data 0x05 and id 2 tests mask 0x04, which is set, so pValue becomes 1; id 1
            // tests 0x02 and gives 0.
            pValue = (byte)(System.Convert.ToBoolean(data[0] & System.Convert.ToByte(0x01 << id)) ? 0x01 : 0x00);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief Write the GPIO pin. 

 @param id The GPIO id to write 0 to 2.
 @param value The value to write. GPIO should have been set to output using GPIOSetConfig().
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t GPIOWrite(byte id, byte value)
        {
            // Writes only this pin's bit in SLVX register 0xA2 through a mask; unlike
            // GPIOSetConfig and GPIORead, the id is not range-checked here.
            sony_common.SONY_TRACE_ENTER("GPIOWrite");

            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN))
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);

            // Setup the bank again, incase the chip is in Power Down - switching to bank 0x00 is what will wake the chip.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Nonzero value sets bit (1 << id), zero clears it; the mask keeps the other pins'
            // output bits unchanged.
            if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVX,
                                                    (byte)(0xA2),
                                                    (byte)((System.Convert.ToBoolean(value)) ? (0x01 << id) : 0x00),
                                                    (byte)(0x01 << id)) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief Read the ID of the demodulator instance. 

 This function will always try to read the ID from the slave address associated with the SLVT bank.
 This is 0x72 on each demodulator, it is also the I2C address used to enter Shutdown mode.
 Therefore this function does successfully read the ID on some demodulator states which
 is essential when resuming from Shutdown.

 @param pChipId The ID value as specified by the sony_demod_chip_id_t enumeration values.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t ChipID(ref sony_demod_chip_id_t pChipId)
        {
            // Tries SLVT first and falls back to SLVX only when selecting the SLVT bank reports
            // ERROR_I2C; pChipId changes only when a read succeeds.
            byte[] data = new byte[1];
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("ChipID");

            /* This driver assumes known exceptions in chip ID handling.

              => The chip ID should be accessed from 0x72 bank 0x00.
                 If this fails with a I2C error then should be accessed from 0x76 bank 0x00.
                 The instance was created using the 0x72 address, so that is tried first, if NACK'd
                 then the 0x76 address is used for the chip ID read.

              => If a different error occurs then communication has succeeded with the demod,
                 but maybe it is in POWERDOWN state! In that state the chip ID cannot be accessed
                 from the 0x72 slave address, but can from the 0x76. This is OK to return
                 this information as it is not expected to be called often, and it does
                 allow the use of this function when resuming from power down (which
                 previously has required an I2C issue/exception (safe NACK).

            */
            result = pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00);
            // A successful bank select means SLVT answered, so the ID is read from its register
            // 0xFD.
            if (result == sony_result_t.SONY_RESULT_OK)
            {
                /* Access ChipID via SLVT (0x72) */
                if (pI2c.ReadRegister(i2cAddressSLVT, 0xFD, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    // A failed read after a successful select is reported as ERROR_I2C, with no
                    // fallback to SLVX.
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }
            else if (result == sony_result_t.SONY_RESULT_ERROR_I2C)
            {
                /* Try again via SLVX (0x76) */
                if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
                {
                    // The same bank-select and 0xFD read are repeated on SLVX.
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pI2c.ReadRegister(i2cAddressSLVX, 0xFD, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }
            else
            {
                // Any error other than ERROR_I2C from the first select is passed back unchanged.
                return sony_common.SONY_TRACE_RETURN(result);
            }

            /* Store the ID value */
            pChipId = (sony_demod_chip_id_t)(data[0]);

            // The raw byte is cast to the enum without checking it; an unrecognised ID is rejected
            // later by the generation checks in the Initialize methods.
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief When in Terrestrial/Cable mode, read the AGC level at the input of the TSIF bridge.
 @param pDigitalAGCOut The AGC value.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t terr_cable_monitor_InternalDigitalAGCOut(ref ushort pDigitalAGCOut)
        {
            // Only valid in ACTIVE_T_C; reads a 14-bit value from two consecutive registers in
            // bank 0x11.
            byte[] data = new byte[2];
            sony_common.SONY_TRACE_ENTER("terr_cable_monitor_InternalDigitalAGCOut");

            // Sense of RF spectrum inversion in not required

            if (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                // Sleep states and satellite states are refused here.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Enter bank 0x11
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Read internal digital AGC output on ch_filt_w
            // AGCMONITDAGCOUT
            // 0x11, 0x6D - BBAGCOUT[13:8]
            // 0x11, 0x6E - BBAGCOUT[7:0]
            if (pI2c.ReadRegister(i2cAddressSLVT, 0x6D, data, 2) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Example: bytes 0x12 and 0x34 give 0x1234; bytes 0xFF and 0xFF give 0x3FFF, since the
            // top two bits of the first byte are masked off.
            pDigitalAGCOut = (ushort)(((data[0] & 0x3F) << 8) | (data[1]));

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief When in Terrestrial/Cable mode, read the RF input level.
 @param pRFAIN The RFAIN value.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t terr_cable_monitor_RFAIN(ref ushort pRFAIN)
        {
            // Requires ACTIVE_T_C and a prior SetConfig RFAIN_ENABLE; reads a 10-bit value from
            // bank 0x00 registers 0x50 and 0x51.
            byte[] data = new byte[2];
            sony_common.SONY_TRACE_ENTER("terr_cable_monitor_RFAIN");

            // Can only determine RFAIN level in terrestrial/cable mode
            if (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Checked after the state test, so a sleeping chip reports SW_STATE even when RFAIN is
            // disabled.
            if (enableRfain == false)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            // Enter bank 0x00
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Read level of RFAIN now that it is enabled
            // 0x00, 0x50 - IFAGCOUT[9:8]
            // 0x00, 0x51 - IFAGCOUT[7:0]
            if (pI2c.ReadRegister(i2cAddressSLVT, 0x50, data, 2) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Example: bytes 0x02 and 0x10 give 0x210 = 528; the addition is the same as a bitwise
            // OR because the parts do not overlap.
            pRFAIN = (ushort)(((data[0] & 0x03) << 8) + data[1]);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /**
 @brief Set and save a register value with masking.
 @param slaveAddress The slave address that this register is associated with
 @param bank The demodulation bank to select for register access 0x00 - 0xFF
 @param registerAddress The 8-bit register address of the register to set value in. 0x00 - 0xFF
 @param value The value to set 0x00 - 0xFF
 @param bitMask The 8-bit mask - setting bits will indicate which value bits take effect (all others maintain previous state)
 @return SONY_RESULT_OK if successful.

 @note This function may not be called in SHUTDOWN state since the configuration memory
       does not persist (the demodulator will be in reset) - hence registers set in this
       function will be lost.
*/
        public sony_result_t SetAndSaveRegisterBits(byte slaveAddress, byte bank, byte registerAddress, byte value, byte bitMask)
        {
            // Order: select the bank, apply the masked write, then record it. A write that fails
            // is not recorded; if recording fails with OVERFLOW, the chip keeps the new value but
            // loadConfigMemory will not replay it.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("SetAndSaveRegisterBits");

            // SHUTDOWN is refused because the recorded value could not reach the chip.
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Register 0x00 on the given slave selects the bank used by the next write.
            result = pI2c.WriteOneRegister(slaveAddress, 0x00, bank);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Only bits set in bitMask change; the others keep the chip's current values.
            result = pI2c.sony_i2c_SetRegisterBits(slaveAddress, registerAddress, value, bitMask);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            /* Now record the configuration memory */
            result = setConfigMemory(slaveAddress, bank, registerAddress, value, bitMask);
            // setConfigMemory merges into an existing entry for the same slave, bank and register,
            // or appends a new one.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Set scan mode status for DVB-C.

 @param system The system to set scan mode for.
 @param scanModeEnabled Scan mode status.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t terr_cable_SetScanMode(sony_dtv_system_t system, byte scanModeEnabled)
        {
            // Requires a terrestrial/cable sleep or active state; only DVB-C touches a register.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("terr_cable_SetScanMode");

            if ((this.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (this.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // For DVB-C, bit 5 of bank 0x40 register 0x86 follows the flag; the write bypasses the
            // configuration memory, so it is not replayed after power transitions.
            if (system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                byte value = (byte)(System.Convert.ToBoolean(scanModeEnabled) ? 0x20 : 0x00);
                if (pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0x86, value, 0x20) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            // Stored for every system, including those where no register was written.
            scanMode = scanModeEnabled;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Set the TS clock mode and frequency, and the TSIF bridge clock setting  depending on which system has been configured
 
 @param system The system being configured.
 @return SONY_RESULT_OK if successful.
*/
        public sony_result_t SetTsClockModeAndFreq(sony_dtv_system_t system)
        {
            // Reads the serial/parallel flag from register 0xC4 bit 7, chooses master-chain bits
            // and a clock configuration from the stored TS options, then writes the clock
            // registers. Nothing here is recorded in the configuration memory, so loadConfigMemory
            // does not restore these writes.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte[] data = new byte[1];
            byte tsRateCtrlOff = 0;
            sony_demod_ts_clk_configuration_t tsConfig = new sony_demod_ts_clk_configuration_t();
            // Row 0 holds the non-continuous entries and row 1 the continuous ones, per the inline
            // notes; the row comes from serialTsClockModeContinuous and the column from
            // serialTsClkFreqTerrCable.
            sony_demod_ts_clk_configuration_t[,] tsClkConfigurationTerrCableBackwardsCompatible = new sony_demod_ts_clk_configuration_t[,]
            {
        {
          new sony_demod_ts_clk_configuration_t(0b11, 0x01, 0x08, 0),     // SER_DUTY_MODE_AUTO - manual TS CLK - 24MHz
          new sony_demod_ts_clk_configuration_t(0b11, 0x01, 0x08, 1),     // SER_DUTY_MODE_AUTO - manual TS CLK - 30MHz
          new sony_demod_ts_clk_configuration_t(0b11, 0x01, 0x08, 2),     // SER_DUTY_MODE_AUTO - manual TS CLK - 35-50MHz
          new sony_demod_ts_clk_configuration_t(0b00, 0x02, 0x10, 0),     // SER_DUTY_MODE_FIXED - manual TS CLK - 24MHz
          new sony_demod_ts_clk_configuration_t(0b00, 0x02, 0x10, 1),     // SER_DUTY_MODE_FIXED - manual TS CLK - 30MHz
          new sony_demod_ts_clk_configuration_t(0b00, 0x02, 0x10, 2),     // SER_DUTY_MODE_FIXED - manual TS CLK - 35-50MHz
        },
        {
          new sony_demod_ts_clk_configuration_t(0b01, 0x01, 0x08, 0),     // SER_DUTY_MODE_AUTO - continuous TS CLK - 24MHz
          new sony_demod_ts_clk_configuration_t(0b01, 0x01, 0x08, 1),     // SER_DUTY_MODE_AUTO - continuous TS CLK - 30MHz
          new sony_demod_ts_clk_configuration_t(0b01, 0x01, 0x08, 2),     // SER_DUTY_MODE_AUTO - continuous TS CLK - 35MHz
          new sony_demod_ts_clk_configuration_t(0b10, 0x02, 0x10, 0),     // SER_DUTY_MODE_FIXED - continuous TS CLK - 24MHz
          new sony_demod_ts_clk_configuration_t(0b10, 0x02, 0x10, 1),     // SER_DUTY_MODE_FIXED - continuous TS CLK - 30MHz
          new sony_demod_ts_clk_configuration_t(0b10, 0x02, 0x10, 2)      // SER_DUTY_MODE_FIXED - continuous TS CLK - 35-50MHz
        }
            };

            // Continuous TS = OFF
            sony_demod_ts_clk_configuration_t tsClkConfigurationTerrCableBackwardsCompatibleOff = new sony_demod_ts_clk_configuration_t(0, 0x00, 0x08, 0);
            // Indexed only by serialTsClockModeContinuous; it is used by the backwards-compatible
            // branch in serial mode.
            sony_demod_ts_clk_configuration_t[] tsClkConfigurationISDBTBackwardsCompatible = new sony_demod_ts_clk_configuration_t[]
            {
        new sony_demod_ts_clk_configuration_t(0b11, 0x01, 0x08, 1),     // SER_DUTY_MODE_AUTO - manual TS CLK - 30MHz
        new sony_demod_ts_clk_configuration_t(0b01, 0x01, 0x08, 1)      // SER_DUTY_MODE_AUTO - continuous TS CLK - 30MHz
            };

            // Used by the backwards-compatible branch in parallel mode, after its period is
            // overridden below.
            sony_demod_ts_clk_configuration_t tsClkConfigurationISDBTBackwardsCompatibleOff = new sony_demod_ts_clk_configuration_t(0, 0x00, 0x08, 1);

            /* TS configuration */
            sony_common.SONY_TRACE_ENTER("SetTsClockModeAndFreq");

            // SHUTDOWN, UNKNOWN and INVALID are rejected before any I2C access.
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Every register written below until the TS counter section is in SLVT bank 0x00.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Bit 7 of 0xC4 set means serial output in every test below; SetConfig PARALLEL_SEL
            // clears it.
            result = pI2c.ReadRegister(i2cAddressSLVT, 0xC4, data, 1);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            byte tsBackwardsCompatibleMode = 0, gatedClockMasterChain = 0, serialByteMasterChain = 0;
            // ISDB-T and ISDB-S never use the backwards-compatible path, even when the flag is
            // set.
            if (system == sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT || system == sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBS)
            {
                tsBackwardsCompatibleMode = 0;
                serialByteMasterChain = 1;
                gatedClockMasterChain = 0;
            }
            else if (isTsBackwardsCompatibleMode)
            {
                // Backwards-compatible mode turns on the gated clock master chain.
                tsBackwardsCompatibleMode = 1;
                serialByteMasterChain = 1;
                gatedClockMasterChain = 1;
            }
            else
            {
                tsBackwardsCompatibleMode = 0;
                serialByteMasterChain = 1;
                gatedClockMasterChain = 0;
            }

            // Serial/Parallel setting determined by SER_DATA_ON_MSB
            // SER_DATA_ON_MSB = 0b1 (defaults to serial, but if parallel output is wired can be changed by driver config)
            if (!(System.Convert.ToBoolean(data[0] & 0x80)) && System.Convert.ToBoolean(parallelTsClkManualSetting))
            {
                // Parallel output with a manual period turns rate control off and the serial byte
                // master chain off, overriding the choice made above.
                tsRateCtrlOff = 1;
                serialByteMasterChain = 0;
            }

            // The three master-chain bits are written before the configuration lookup, so a later
            // ARG return for a satellite system leaves them already changed.
            result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0xD3, serialByteMasterChain, 0x01);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0xDE, gatedClockMasterChain, 0x01);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0xDA, tsRateCtrlOff, 0x01);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // The backwards-compatible branch reads the arrays named for ISDB-T, indexed by the
            // continuous-clock row.
            if (System.Convert.ToBoolean(tsBackwardsCompatibleMode))
            {
                if (System.Convert.ToBoolean(data[0] & 0x80))
                {
                    // Serial
                    tsConfig = tsClkConfigurationISDBTBackwardsCompatible[serialTsClockModeContinuous];
                }
                else
                {
                    // Parallel
                    tsConfig = tsClkConfigurationISDBTBackwardsCompatibleOff;
                    // A zero manual setting means period 0x08; otherwise the manual byte is used.
                    // Example: manual 0x0C gives period 0x0C.
                    tsConfig.tsClkPeriod = ((System.Convert.ToBoolean(parallelTsClkManualSetting)) ? parallelTsClkManualSetting : (byte)(0x08));
                }
            }
            else
            {
                if (System.Convert.ToBoolean(data[0] & 0x80))
                {
                    // Serial
                    switch (system)
                    {
                        // Terr and cable share the same configurations
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                        // Terrestrial and cable systems share one table. Example: continuous 1 and
                        // frequency index 2 select row 1, column 2.
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                            /* Lookup in terrestrial/cable table */
                            tsConfig = tsClkConfigurationTerrCableBackwardsCompatible[serialTsClockModeContinuous, (byte)(serialTsClkFreqTerrCable)];
                            break;
                        // Satellite and unknown systems have no serial entry here and return ARG.
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS:
                        case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBS2:
                        default:
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
                    }
                }
                else
                {
                    // Parallel
                    tsConfig = tsClkConfigurationTerrCableBackwardsCompatibleOff;
                    // Same period rule as the backwards-compatible parallel case.
                    tsConfig.tsClkPeriod = ((System.Convert.ToBoolean(parallelTsClkManualSetting)) ? parallelTsClkManualSetting : (byte)(0x08));
                }
            }

            // Only write to the SER_CLK_MODE and SER_DUTY_MODE regs in serial mode (TSCLKUNIT2 is not needed in parallel mode)
            if (System.Convert.ToBoolean(data[0] & 0x80))
            {
                // Only bits 1:0 of 0xC4 and 0xD1 are touched, so the serial flag in bit 7 of 0xC4
                // is preserved.
                result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0xC4, tsConfig.serialClkMode, 0b00000011);           // b0,c4[1:0]
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0xD1, tsConfig.serialDutyMode, 0b00000011);           // b0,d1[1:0]
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            // A full-byte write of the clock period, made in both serial and parallel modes.
            result = pI2c.WriteOneRegister(i2cAddressSLVT, 0xD9, tsConfig.tsClkPeriod);           // b0, d9[7:0]
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // The clock selection in register 0x33 is written while bit 0 of 0x32 is 0, and that
            // bit is set back to 1 afterwards; the three writes keep this order.
            result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0x32, 0x00, 0x01);            // TSCLKUNIT1
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0x33, tsConfig.clkSelTsIf, 0b00000011);         // TSCLKUNIT2
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0x32, 0x01, 0x01);                               // TSCLKUNIT1
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Setup the TS counters
            // TS counter for TS Error, Sync and Valid signals AFTER demodulator
            byte tserEnable = (byte)((System.Convert.ToBoolean(tsBackwardsCompatibleMode) ? 0 : 1));
            // tserEnable is 0 in backwards-compatible mode, otherwise 1; it goes into bit 0 of
            // register 0x66 in bank 0x10 for DVB-T or bank 0x40 for DVB-C, and other systems skip
            // this step. The SLVT bank is left at that bank on return.
            if (system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x10) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0x66, tserEnable, 0x01);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            if (system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                result = pI2c.sony_i2c_SetRegisterBits(i2cAddressSLVT, 0x66, tserEnable, 0x01);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            // OK when every write above succeeded.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /**
 @brief Ensure that the TS data pins are not set to high impedance (called after Tune is completed for SAT systems).
 
 @return SONY_RESULT_OK if successful.

*/
        public sony_result_t DisableTsDataPinHiZ()
        {
            // Chooses a fixed byte for register 0x81 from bits 7 and 3 of register 0xC4 and writes
            // it.
            byte[] data = new byte[1];
            byte value = 0;
            sony_common.SONY_TRACE_ENTER("DisableTsDataPinHiZ");

            // SHUTDOWN, UNKNOWN and INVALID are rejected.
            if ((state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S))
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);

            // Both 0xC4 and 0x81 are in bank 0x00.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Check if serial or parallel
            if (pI2c.ReadRegister(i2cAddressSLVT, 0xC4, data, 1) != sony_result_t.SONY_RESULT_OK)    // 00,C4
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Example: 0xC8 masked with 0x88 gives 0x88, so 0x7F is written; 0x80 gives 0xFE; 0x00
            // or 0x08 gives 0x00.
            switch (data[0] & 0x88)
            {
                case (0x80):
                    value = 0xFE;   // Serial
                    break;
                case (0x88):
                    value = 0x7F;   // Parallel_SER
                    break;
                case (0x00):
                case (0x08):
                default:
                    value = 0x00;   // Parallel_PAR / Serial_EXTRATURBO
                    break;
            }

            // The whole register is replaced; the write is not recorded in the configuration
            // memory.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x81, value) != sony_result_t.SONY_RESULT_OK) // 00,81
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// @brief Make the intermediate frequency setting.
        /// </summary>
        /// <param name="xTal">The Xtal frequency.</param>
        /// <param name="iffreq">The IF Frequency in kHz.</param>
        /// <returns>IFFREQ based on the crystal. 24 MHz Xtal: iffreq / 48 * 16777216, otherwise: iffreq / 41 * 16777216.</returns>
        public static uint SONY_DEMOD_MAKE_IFFREQ_CONFIG(sony_demod_xtal_t xTal, double iffreq)
        {
            // Scales iffreq by 2^24 divided by the crystal figure and adds 0.5 before truncating,
            // which rounds a non-negative result to the nearest integer. Example: iffreq 4.8 with
            // the 24 MHz crystal gives 4.8 / 48 * 16777216 = 1677721.6, plus 0.5, truncated to
            // 1677722.
            if (xTal == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                return (uint)(((iffreq) / 48.0 * 16777216.0 + 0.5));
            }
            else
            {
                // Used for the 41 MHz crystal and for every other crystal value. Example: iffreq
                // 4.1 gives 1677721.6 + 0.5, truncated to 1677722.
                return (uint)(((iffreq) / 41.0 * 16777216.0 + 0.5));
            }
        }

        /// <summary>
        /// @brief Set the registers in the SLVT bank to freeze status.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        public sony_result_t SLVT_FreezeReg()
        {
            // Writes register 0x01 in whatever SLVT bank is currently selected, with no state
            // check or tracing; the I2C result is returned unchanged. SLVT_UnFreezeReg writes the
            // same register back to 0.
            return pI2c.WriteOneRegister(i2cAddressSLVT, 0x01, 0x01);
        }

        /// <summary>
        /// @brief Set the registers in the SLVT bank to un-freeze status.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        public sony_result_t SLVT_UnFreezeReg()
        {
            // Counterpart of SLVT_FreezeReg; it also neither selects a bank nor checks state.
            return pI2c.WriteOneRegister(i2cAddressSLVT, 0x01, 0x00);
        }

        /// <summary>
        /// @brief Determine if the instance is associated with a demodulator from the 2k12 generation.
        /// </summary>
        /// <returns>True if 2k12 generation.</returns>
        public bool SONY_DEMOD_CHIP_ID_2k12_GENERATION()
        {
            // Reads only the cached chipId, so the answer reflects the last successful ChipID read
            // made by an Initialize method.
            return (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2837) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2839) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2841) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2839) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2843);
        }

        /// <summary>
        /// @brief Determine if the instance is associated with a demodulator from the 2k14 generation.
        /// </summary>
        /// <returns>True if 2k14 generation.</returns>
        public bool SONY_DEMOD_CHIP_ID_2k14_GENERATION()
        {
            // Only 2k14 chips are accepted with the 24 MHz crystal by the Initialize methods.
            return (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2844) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2846) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2853) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2854) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2855) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2856) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2857);
        }

        /// <summary>
        /// @brief Determine if the instance is associated with a demodulator that supports DVB-T(2), DVB-C(2).
        /// </summary>
        /// <returns>True if DVB-T(2), DVB-C(2) supported.</returns>
        public bool SONY_DEMOD_CHIP_ID_SUPPORT_TERR_OR_CABLE()
        {
            // Used by the satellite power-up sequences to decide whether to write SLVT registers
            // 0x43 and 0x41.
            return (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2837) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2841) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2839) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2843) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2844) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2846) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2853) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2854) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2855) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2856) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2857);
        }

        /// <summary>
        /// @brief Determine if the instance is associated with a demodulator that supports DVB-S, DVB-S2, ISDB-S.
        /// </summary>
        /// <returns>True if DVB-S, DVB-S2, ISDB-S supported.</returns>
        public bool SONY_DEMOD_CHIP_ID_SUPPORT_SAT()
        {
            // Used by the terrestrial power-up sequences to decide whether to write SLVT registers
            // 0x63, 0x65 and 0x69.
            return (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2839) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2841) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2839) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2844) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2846) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2853) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2854) ||
          (chipId == sony_demod_chip_id_t.SONY_DEMOD_CHIP_ID_CXD2856);
        }

        /// <summary>
        /// @brief Move the state to SLEEP_T from SHUTDOWN.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t SDtoSLT()
        {
            // Brings the chip from SHUTDOWN to the terrestrial/cable sleep domain: SLVX writes
            // with two waits, then SLVT writes. Each failure returns at once, leaving the earlier
            // writes applied.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SDtoSLT");

            /* For this to work, we expect that no modification is done to any other registers which are not in the 'SS_IO' power supply domain. */
            /* Here we should shift the states in the reset blocks to non-reset release state. */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Register 0x10 is set to 1 here and cleared near the end, bracketing the reset, clock
            // and reference writes in between.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The counterpart SLTtoSD and SLStoSD write 1 to this register when shutting down.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x15, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* - We must wait 1clk = (1/read_ckconfiguration) seconds before starting to bring the power supply domain up. (1clk=ck41/42-> 41/42us, 1clk=scl->1us) */
            /* When read_ck is ck41/42 and increased to 3 times. Error to occur about 0.1% (estimated 1/42*3 = 71.4ns). */
            sony_common.SONY_SLEEP(3);

            // SDtoSLS leaves this register out.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x13, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The extra write to 0x12 is made only for the 24 MHz crystal.
            if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                /* There is a bug in recent CXD2855 & CXD2856 chip where setting value 1 could lead to excessive time taken in the chip internally during TS Lock. Implement workaround by setting 0 */
                if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x12, 0x00) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            byte refOutputMode = 0x00;
            // Crystal 0 maps to 0x00, 24 MHz to 0x03 and 41 MHz to 0x01; any other crystal returns
            // NOSUPPORT after the writes above have already been applied.
            if (xtalFreq == 0)
            {
                refOutputMode = 0x00;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                refOutputMode = 0x03;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz)
            {
                refOutputMode = 0x01;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // The chosen byte goes into SLVX register 0x14.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x14, refOutputMode) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Wait 1ms before enabling digital circuit (Controlled by ADCPD) */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The wait comes after register 0x10 is cleared and before the first SLVT access.
            sony_common.SONY_SLEEP(1);

            // SLVT bank 0x00 is selected before writing 0x43 and 0x41.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x43, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x41, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The satellite-related registers are written only for chips the cached chipId marks
            // as satellite-capable.
            if (SONY_DEMOD_CHIP_ID_SUPPORT_SAT())
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x63, 0x16) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }


                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x65, 0x27) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }


                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x69, 0x06) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

            }

            // OK only after every write succeeded; state is updated by the caller, not here.
            return sony_common.SONY_TRACE_RETURN(result);
        }
        /// <summary>
        /// @brief Move the state to SLEEP_S from SHUTDOWN.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t SDtoSLS()
        {
            // Same start as SDtoSLT, but it writes SLVX 0x17 = 0x0A instead of 0x13 = 0, sets SLVT
            // 0x80 and 0x9C, writes 0x43 and 0x41 only for terrestrial/cable-capable chips, and
            // always writes 0x63, 0x65 and 0x69.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SDtoSLS");

            /* For this to work, we expect that no modification is done to any other registers which are not in the 'SS_IO' power supply domain. */
            /* Here we should shift the states in the reset blocks to non-reset release state. */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // As in SDtoSLT, register 0x10 is set here and cleared before the final wait.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x15, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* - We must wait 1clk = (1/read_ckconfiguration) seconds before starting to bring the power supply domain up. (1clk=ck41/42-> 41/42us, 1clk=scl->1us) */
            /* When read_ck is ck41/42 and increased to 3 times. Error to occur about 0.1% (estimated 1/42*3 = 71.4ns). */
            sony_common.SONY_SLEEP(3);
            // The 24 MHz-only write to 0x12 matches the terrestrial power-up sequences.
            if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                /* There is a bug in recent CXD2855 & CXD2856 chip where setting value 1 could lead to excessive time taken in the chip internally during TS Lock. Implement workaround by setting 0 */
                if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x12, 0x00) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            byte refOutputMode = 0x00;
            // Same crystal mapping as the other power-up sequences; an unsupported crystal returns
            // NOSUPPORT partway through.
            if (xtalFreq == 0)
            {
                refOutputMode = 0x00;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                refOutputMode = 0x03;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz)
            {
                refOutputMode = 0x01;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x14, refOutputMode) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The satellite sequences write 0x0A here, while the to-terrestrial and shutdown
            // sequences write 0x01.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x17, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Wait 1ms before enabling digital circuit (Controlled by ADCPD) */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Wait after clearing 0x10, before the SLVT writes.
            sony_common.SONY_SLEEP(1);

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // 0x80 = 0x1F and 0x9C = 0x40 are the values every SLEEP_S entry path writes; SLStoSD
            // writes 0x3F and 0x00 when leaving.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x80, 0x1F) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x9C, 0x40) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Gated on the cached chipId, like the satellite gate in SDtoSLT.
            if (SONY_DEMOD_CHIP_ID_SUPPORT_TERR_OR_CABLE())
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x43, 0x0A) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x41, 0x0A) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            // These three writes are unconditional in the satellite sequences.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x63, 0x16) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x65, 0x27) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x69, 0x06) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The caller sets the state after this returns OK.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Move the state to SHUTDOWN from SLEEP_T.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t SLTtoSD()
        {
            // Three SLVX writes: select bank 0x00, then write 1 to registers 0x15 and 0x17.
            // SDtoSLT writes 0 to 0x15 when waking up.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SLTtoSD");

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            // Any failure returns ERROR_I2C; the caller then marks state INVALID.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x15, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x17, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Move the state to SHUTDOWN from SLEEP_S.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t SLStoSD()
        {
            // Unlike SLTtoSD, it first rewrites SLVT registers 0x80 and 0x9C in bank 0x00 and then
            // runs the same SLVX power-down writes.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SLStoSD");

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The values 0x3F and 0x00 replace the 0x1F and 0x40 written by the SLEEP_S entry
            // sequences.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x80, 0x3F) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x9C, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The SLVX bank is selected separately because each slave address keeps its own bank.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }


            // Same two SLVX writes as SLTtoSD.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x15, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x17, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }


        /// <summary>
        /// @brief Move the state to SLEEP_T from SLEEP_S.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t SLStoSLT()
        {
            // Switches from the satellite to the terrestrial sleep domain without passing through
            // SHUTDOWN: the 0x10 bracket on SLVX, a wait, then all five SLVT writes without
            // chip-capability gating. Registers 0x80 and 0x9C are not rewritten.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SLStoSLT");

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x13, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // 0x17 goes back to 0x01 from the 0x0A written on the satellite entry paths.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x17, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Wait after clearing 0x10, before the SLVT writes.
            sony_common.SONY_SLEEP(1);

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Unlike XtoSLT and SDtoSLT, the 0x63, 0x65 and 0x69 writes below are not gated on
            // SONY_DEMOD_CHIP_ID_SUPPORT_SAT.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x43, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x41, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x63, 0x16) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x65, 0x27) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x69, 0x06) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Move the state to SLEEP_S from SLEEP_T.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t SLTtoSLS()
        {
            // Switches from the terrestrial to the satellite sleep domain: writes 0x0A to SLVX
            // 0x17 inside the 0x10 bracket, then writes SLVT 0x80, 0x9C and all five shared
            // registers without capability gating.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SLTtoSLS");

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // 0x0A is the value every SLEEP_S entry path writes here.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x17, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Wait before the SLVT writes.
            sony_common.SONY_SLEEP(1);

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Same 0x80 and 0x9C values as SDtoSLS and XtoSLS.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x80, 0x1F) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x9C, 0x40) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Written unconditionally here, although XtoSLS and SDtoSLS gate these two writes on
            // terrestrial/cable support.
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x43, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x41, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x63, 0x16) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x65, 0x27) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x69, 0x06) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // The caller sets SLEEP_S only after this returns OK.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Move the state to SLEEP_T from POWER_DOWN.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t XtoSLT()
        {
            // Power-up from reset into the terrestrial/cable sleep domain, used only by
            // InitializeT_C. It differs from SDtoSLT mainly by the first write to SLVX register
            // 0x02 and the wait that follows it, both made before any bank is selected.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("XtoSLT");

            /* The software should use larger value if x_resetn_ic is smaller than 100us */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x02, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }


            // Wait before the first bank selection on SLVX.
            sony_common.SONY_SLEEP(3);

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Register 0x10 is set here and cleared after the reference output write, as in the
            // other power-up sequences.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x13, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Disable clock for TS_RST
            if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                // The 24 MHz-only write to 0x12, as in SDtoSLT.
                if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x12, 0x00) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            byte refOutputMode = 0x00;
            // Crystal 0 maps to 0x00, 24 MHz to 0x03 and 41 MHz to 0x01; other crystal values
            // return NOSUPPORT here, which makes InitializeT_C return without changing state.
            if (xtalFreq == 0)
            {
                refOutputMode = 0x00;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                refOutputMode = 0x03;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz)
            {
                refOutputMode = 0x01;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            /* Refout from SLT1 */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x14, refOutputMode) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Wait 1ms before enabling digital circuit (Controlled by ADCPD) */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Wait after clearing 0x10, before the SLVT writes.
            sony_common.SONY_SLEEP(1);

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x43, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x41, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Gated on SONY_DEMOD_CHIP_ID_SUPPORT_SAT, which reads the cached chipId field.
            if (SONY_DEMOD_CHIP_ID_SUPPORT_SAT())
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x63, 0x16) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x65, 0x27) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x69, 0x06) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            // InitializeT_C sets SLEEP_T_C after this returns OK.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Move the state to SLEEP_S from POWER_DOWN.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        /// <returns>Returns an error code if it does not complete successfully.</returns>
        private sony_result_t XtoSLS()
        {
            // Power-up from reset into the satellite sleep domain, used only by InitializeS; same
            // opening as XtoSLT, followed by the satellite-specific SLVX 0x17 and SLVT 0x80 and
            // 0x9C writes.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("XtoSLS");

            /* The software should use larger value if resetn_w is smaller than 100us */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x02, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }


            // Wait before the first SLVX bank selection.
            sony_common.SONY_SLEEP(3);

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x01) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Disable clock for TS_RST
            if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                // The 24 MHz-only write to 0x12.
                if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x12, 0x00) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            byte refOutputMode = 0x00;
            // Same crystal mapping; an unsupported crystal returns NOSUPPORT and InitializeS
            // leaves state unchanged.
            if (xtalFreq == 0)
            {
                refOutputMode = 0x00;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                refOutputMode = 0x03;
            }
            else if (xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz)
            {
                refOutputMode = 0x01;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            /* Enable REFOUT from SLT1 */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x14, refOutputMode) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // 0x0A marks the satellite entry paths, as in SDtoSLS and SLTtoSLS.
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x17, 0x0A) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            /* Wait 1ms before enabling digital circuit (Controlled by ADCPD) */
            if (pI2c.WriteOneRegister(i2cAddressSLVX, 0x10, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Wait after clearing 0x10, before the SLVT writes.
            sony_common.SONY_SLEEP(1);

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x00, 0x00) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x80, 0x1F) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x9C, 0x40) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // Gated on the cached chipId's terrestrial/cable support.
            if (SONY_DEMOD_CHIP_ID_SUPPORT_TERR_OR_CABLE())
            {
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x43, 0x0A) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
                if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x41, 0x0A) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x63, 0x16) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x65, 0x27) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }
            if (pI2c.WriteOneRegister(i2cAddressSLVT, 0x69, 0x06) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
            }

            // InitializeS sets SLEEP_S after this returns OK.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Clear entire configuration memory.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        private sony_result_t clearConfigMemory()
        {
            // Only the count matters to the load and set loops; entries past it keep old data
            // until setConfigMemory overwrites them as the count grows again.
            sony_common.SONY_TRACE_ENTER("clearConfigMemory");

            // With the count at zero, loadConfigMemory does nothing and setConfigMemory appends
            // from index 0.
            configMemoryLastEntry = 0;
            configMemory[0].slaveAddress = 0x00;
            configMemory[0].registerAddress = 0x00;
            configMemory[0].value = 0x00;
            configMemory[0].bitMask = 0x00;

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// @brief Load all configuration memory entries.
        /// </summary>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        private sony_result_t loadConfigMemory()
        {
            // Replays entries 0 to count - 1 in the order they were first recorded, selecting each
            // entry's bank before its masked write; the first failure stops the replay and leaves
            // later entries unapplied.
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("loadConfigMemory");

            // The byte loop index is enough because the count never exceeds 100.
            for (byte i = 0; i < configMemoryLastEntry; i++)
            {
                // The bank is selected for every entry, because consecutive entries may use
                // different banks or slaves.
                result = pI2c.WriteOneRegister(configMemory[i].slaveAddress, 0x00, configMemory[i].bank);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // The stored mask is the union of all masks written to this register, so bits
                // never set through SetAndSaveRegisterBits keep the chip's current values.
                result = pI2c.sony_i2c_SetRegisterBits(configMemory[i].slaveAddress, configMemory[i].registerAddress, configMemory[i].value, configMemory[i].bitMask);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            // OK when the memory is empty or every entry was written.
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Add a new entry to the configuration memory, or update an existing entry if already exists.
        /// </summary>
        /// <param name="slaveAddress">The slave address at which the register is to be set.</param>
        /// <param name="bank">The bank at which the register is to be set.</param>
        /// <param name="registerAddress">The address of the register to be saved.</param>
        /// <param name="value">The value of the configuration to be saved.</param>
        /// <param name="bitMask">The bit mask of the configuration to be saved.</param>
        /// <returns>SONY_RESULT_OK if successful.</returns>
        private sony_result_t setConfigMemory(byte slaveAddress, byte bank, byte registerAddress, byte value, byte bitMask)
        {
            // Looks for an entry with the same slave, bank and register; a match is merged,
            // otherwise a new entry is appended if there is room.
            byte i;
            byte objectsFound = 0;
            sony_common.SONY_TRACE_ENTER("setConfigMemory");

            for (i = 0; i < configMemoryLastEntry; i++)
            {
                // objectsFound makes only the first match take the update, while the loop still
                // runs to the end.
                if (objectsFound == 0)
                {
                    // Find any settings with value to update
                    if ((configMemory[i].slaveAddress == slaveAddress) &&
                        (configMemory[i].bank == bank) &&
                        (configMemory[i].registerAddress == registerAddress))
                    {
                        // Merge example: an entry holding 0x80 with mask 0x80 updated with value
                        // 0x08 and mask 0x08 becomes value 0x88 and mask 0x88, so a replay writes
                        // both bits.
                        configMemory[i].value = (byte)(configMemory[i].value & (~bitMask));
                        configMemory[i].value = (byte)(configMemory[i].value | (value & bitMask));
                        // The mask only grows, so once a bit has been recorded it is replayed on
                        // every load.
                        configMemory[i].bitMask = (byte)(configMemory[i].bitMask | bitMask);
                        objectsFound = 1;
                    }
                }
            }

            if (objectsFound == 0)
            {
                // No existing setting found, add a new entry
                if (configMemoryLastEntry < SONY_DEMOD_MAX_CONFIG_MEMORY_COUNT)
                {
                    configMemory[configMemoryLastEntry].slaveAddress = slaveAddress;
                    configMemory[configMemoryLastEntry].bank = bank;
                    configMemory[configMemoryLastEntry].registerAddress = registerAddress;
                    // Bits outside the mask are dropped, so a value of 0xFF with mask 0x01 is
                    // stored as 0x01.
                    configMemory[configMemoryLastEntry].value = (byte)(value & bitMask);
                    configMemory[configMemoryLastEntry].bitMask = bitMask;
                    configMemoryLastEntry++;
                }
                else
                {
                    // A new combination when the memory is full returns OVERFLOW and leaves the
                    // count unchanged.
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OVERFLOW);
                }
            }

            // OK whether the entry was merged or appended.
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

    }
}
