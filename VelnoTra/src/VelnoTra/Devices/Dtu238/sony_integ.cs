using VelnoTra.Devices.Dtu238.i2c;
using VelnoTra.Devices.Dtu238.tuner;
using System.Windows.Forms;

namespace VelnoTra.Devices.Dtu238
{
    /// <summary>
    /// Definition of the TS clock configuration of the demodulator.
    /// </summary>
    public struct sony_demod_ts_clk_configuration_t
    {
        /// <summary>
        /// @brief Serial clock mode.
        /// </summary>
        public byte serialClkMode;                  /**< Serial clock mode */

        /// <summary>
        /// @brief Serial clock duty mode.
        /// </summary>
        public byte serialDutyMode;                /**< Serial clock duty mode */

        /// <summary>
        /// @brief Fixed serial clock period.
        /// </summary>
        public byte tsClkPeriod;                   /**< Fixed serial clock period */

        /// <summary>
        /// @brief Clock source selection for TS output or IF output.
        /// </summary>
        public byte clkSelTsIf;                   /**< Clock source selection for TS output or IF output */

        /// <summary>
        /// @brief Construct with specific values.
        /// </summary>
        public sony_demod_ts_clk_configuration_t(byte serialClkMode, byte serialDutyMode, byte tsClkPeriod, byte clkSelTsIf)
        {
            this.serialClkMode = serialClkMode;
            this.serialDutyMode = serialDutyMode;
            this.tsClkPeriod = tsClkPeriod;
            this.clkSelTsIf = clkSelTsIf;
        }
    };
    public class sony_integ_t
    {
        /// <summary>
        /// @brief Demodulator driver instance.
        /// </summary>
        public sony_demod_t pDemod;

        /// <summary>
        /// @brief Terrestrial and cable tuner driver instance.
        /// </summary>
        public sony_tuner_terr_cable pTunerTerrCable;
        
        /// <summary>
        /// @brief Used for internal purpose.
        /// </summary>
        public sony_atomic_t cancel;

        /// <summary>
        /// @brief User defined value.
        /// </summary>
        public object user { get; set; }

        /// <summary>
        /// @brief Create the driver instance.
        /// </summary>
        public sony_result_t Create(
            sony_demod_xtal_t xtalFreq,
            byte i2cAddress,
            sony_i2c_t pDemodI2c,
            sony_tuner_terr_cable pTunerTerrCable)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Create");

            // A null demodulator I2C is rejected before anything is created or assigned.
            if (pDemodI2c == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            try
            {
                // The constructor reports failure by throwing sony_result_exception_t. Its result
                // code is returned, and the tuner, cancel counter and user value are left
                // unassigned.
                this.pDemod = new sony_demod_t(xtalFreq, i2cAddress, pDemodI2c);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            catch (sony_result_exception_t ex)
            {
                return sony_common.SONY_TRACE_RETURN(ex.Result);
            }

            // The tuner may be null. In that case initialise, sleep and shutdown act on the
            // demodulator alone.
            this.pTunerTerrCable = pTunerTerrCable;
            this.cancel.counter = 0;
            this.user = null;

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Initialise the terrestrial/cable system,
        /// </summary>
        public sony_result_t InitializeT_C()
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("InitializeT_C");

            // Create must have succeeded first, otherwise there is no demodulator and ERROR_ARG is
            // returned.
            if (this.pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // ********************************************
            // Demodulator initialisation

            result = this.pDemod.InitializeT_C();
            // The demodulator must be initialised before the tuner, because the tuner is reached
            // through the demodulator's I2C repeater. If the demodulator fails, the tuner is never
            // initialised.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // ********************************************
            // Tuner initialisation

            if (this.pTunerTerrCable != null)
            {
                // The tuner is initialised only after the demodulator reports OK.
                result = this.pTunerTerrCable.Initialize();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Put the terrestrial and cable system into Sleep.
        /// </summary>
        public sony_result_t SleepT_C()
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;


            sony_common.SONY_TRACE_ENTER("SleepT_C");

            if (this.pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Sleep is accepted from either sleep state, either active state or shutdown. Any
            // other demodulator state returns SONY_RESULT_ERROR_SW_STATE before the tuner or
            // demodulator is touched.
            if (this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Tuner Sleep
            // 
            // Needs to be executed before the demodulator. This is done because the 
            // I2C repeater is turned on in the demodulator and I2C is needed to talk to the tuner.

            if (this.pTunerTerrCable != null)
            {
                result = this.pTunerTerrCable.Sleep();
                // If the tuner fails to sleep, the demodulator is not put to sleep and stays in
                // its current state.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            // ********************************************
            // Demodulator Sleep

            result = this.pDemod.SleepT_C();
            // The demodulator sleeps last, so the repeater was still usable while the tuner was
            // being put to sleep.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Shutdown the demodulator.
        /// </summary>
        public sony_result_t Shutdown()
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Shutdown");

            if (this.pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // ********************************************
            // Check Sony driver state

            if (this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_S &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_S &&
                this.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SHUTDOWN)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // *********************************************
            // Tuner Shutdown
            // 
            // Needs to be executed before the demodulator. This is done because the 
            // I2C repeater is turned on in the demodulator and I2C is needed to talk to the tuner.

            if (this.pTunerTerrCable != null)
            {
                result = this.pTunerTerrCable.Shutdown();
                // If the tuner fails to shut down, the demodulator is left running so the tuner
                // can still be reached for a retry.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            // ********************************************
            // Demodulator Shutdown

            result = this.pDemod.Shutdown();
            // The demodulator shuts down last, after the tuner no longer needs I2C access through
            // it.
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Cancel the slow processes.
        /// </summary>
        public sony_result_t Cancel()
        {
            sony_common.SONY_TRACE_ENTER("Cancel");

            // Any nonzero counter marks a cancel request. Within this class only Create sets it
            // back to 0, so CheckCancellation keeps reporting a cancel until the instance is
            // created again.
            this.cancel.counter = 1;

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// @brief Check for cancellation, return result SONY_RESULT_ERROR_CANCEL if the processes has been cancelled.
        /// </summary>
        public sony_result_t CheckCancellation()
        {
            sony_common.SONY_TRACE_ENTER("CheckCancellation");

            // This tests for any nonzero value rather than exactly 1, so any nonzero counter value
            // counts as cancelled.
            if (this.cancel.counter != 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_CANCEL);
            }


            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }
    }
}
