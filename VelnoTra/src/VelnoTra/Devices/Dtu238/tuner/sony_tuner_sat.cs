using System;
using System.Linq;
using VelnoTra.Devices.Dtu238.i2c;

namespace VelnoTra.Devices.Dtu238.tuner
{
    /// <summary>
    /// @brief Tuner interface for satellite demodulator Sony driver.
    /// </summary>
    public abstract class sony_tuner_sat
    {
        /// <summary>
        /// @brief I2C address of the tuner.
        /// </summary>
        public byte i2cAddress { get; set; }

        /// <summary>
        /// @brief I2C functions.
        /// </summary>
        public sony_i2c_t pI2c { get; set; }
        
        /// <summary>
        /// @brief Flags used for LNB power control.
        /// </summary>
        public uint flags { get; set; }

        /// <summary>
        /// @brief Used by demodulator. [kHz]
        /// </summary>
        public uint frequencyKHz { get; set; }

        /// <summary>
        /// @brief Used by demodulator.
        /// </summary>
        public sony_dtv_system_t system { get; set; }

        /// <summary>
        /// @brief Used by demodulator.
        /// </summary>
        public uint symbolRateKSps { get; set; }

        /// <summary>
        /// @brief Used by demodulator.
        /// </summary>
        public object user { get; set; }

        /// <summary>
        /// @brief Initialise the tuner.
        /// </summary>
        public abstract sony_result_t Initialize();
        /// <summary>
        /// @brief Tune the tuner.
        /// </summary>
        public abstract sony_result_t Tune(uint centerFreqKHz, sony_dtv_system_t dtvSystem, uint symbolRateKSps);
        /// <summary>
        /// @brief Sleep the tuner.
        /// </summary>
        public abstract sony_result_t Sleep();
        /// <summary>
        /// @brief Shutdown the tuner.
        /// </summary>
        public abstract sony_result_t Shutdown();
        /// <summary>
        /// @brief Convert from gain level to dB value.
        /// </summary>
        public abstract sony_result_t AGCLevel2AGCdB(uint AGCLevel, ref int pAGCdB);
    }
}
