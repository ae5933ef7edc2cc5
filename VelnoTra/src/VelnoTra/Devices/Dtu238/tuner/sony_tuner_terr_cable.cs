using System;
using System.Linq;
using VelnoTra.Devices.Dtu238.i2c;


namespace VelnoTra.Devices.Dtu238.tuner
{
    /// <summary>
    /// @brief Tuner interface for terrestrial/cable demodulator Sony driver.
    /// </summary>
    public abstract class sony_tuner_terr_cable
    {
        /// <summary>
        /// @brief I2C address of the tuner.
        /// </summary>
        public virtual byte i2cAddress { get; set; }

        /// <summary>
        /// @brief I2C functions.
        /// </summary>
        public virtual sony_i2c_t pI2c { get; set; }

        /// <summary>
        /// @brief Used by demodulator. Flags used for control.
        /// </summary>
        public virtual uint flags { get; set; }

        /// <summary>
        /// @brief Used by demodulator. Tune state or Scan State frequency.
        /// </summary>
        public virtual uint frequencyKHz { get; set; }
        
        /// <summary>
        /// @brief Used by demodulator. Tune state or Scan State system.
        /// </summary>
        public virtual sony_dtv_system_t system { get; set; }
        
        /// <summary>
        /// @brief Used by demodulator.
        /// </summary>
        public virtual sony_dtv_bandwidth_t bandwidth { get; set; }

        /// <summary>
        /// @brief Used by demodulator. Indicates to the demod driver to not configure the tuner.
        /// </summary>
        public virtual bool BypassConfiguringTuner { get; set; }

        /// <summary>
        /// @brief Used by demodulator.
        /// </summary>
        public object user { get; set; }

        /// <summary>
        /// @brief Initialise the tuner.
        /// </summary>
        public abstract sony_result_t Initialize();
        
        /// <summary>
        /// @brief Tune the tuner with the standard and bandwidth.
        /// </summary>
        public abstract sony_result_t Tune(
            uint                        centerFrequencyKHz,
            sony_dtv_system_t           system,
            sony_dtv_bandwidth_t        bandwidth);
        
        /// <summary>
        /// @brief Sleep the tuner.
        /// </summary>
        public abstract sony_result_t Sleep();
        
        /// <summary>
        /// @brief Shutdown the tuner.
        /// </summary>
        public abstract sony_result_t Shutdown();
        
        /// <summary>
        /// @brief Reads the RF level of the incoming signal.
        /// </summary>
        public abstract sony_result_t ReadRFLevel(ref int pRFLevel);
        
        /// <summary>
        /// @brief Can the driver calculate the RF level from the AGC value.
        /// </summary>
        public abstract bool ReadRFLevelImplemented();

        /// <summary>
        /// @brief Converts the AGC value to RF Level.
        /// </summary>
        public abstract sony_result_t CalcRFLevelFromAGC(uint agcValue, ref int pRFLevel);
        
        /// <summary>
        /// @brief Is the conversion from AGC to RF level implemented.
        /// </summary>
        public abstract bool CalcRFLevelFromAGCImplemented();
    }
}
