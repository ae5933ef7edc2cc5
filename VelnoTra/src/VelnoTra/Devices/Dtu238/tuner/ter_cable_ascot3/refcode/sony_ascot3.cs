using System;
using VelnoTra.Devices.Shared;

namespace VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3.refcode
{
    public enum sony_ascot3_state_t
    {
        SONY_ASCOT3_STATE_UNKNOWN = 0,
        SONY_ASCOT3_STATE_SLEEP,
        SONY_ASCOT3_STATE_ACTIVE
    }

    public enum sony_ascot3_chip_id_t
    {
        SONY_ASCOT3_CHIP_ID_UNKNOWN = 0,
        SONY_ASCOT3_CHIP_ID_2871,
        SONY_ASCOT3_CHIP_ID_2872,
        SONY_ASCOT3_CHIP_ID_2871A,
        SONY_ASCOT3_CHIP_ID_2875
    }

    public enum sony_ascot3_tv_system_t
    {
        SONY_ASCOT3_TV_SYSTEM_UNKNOWN = 0,
        SONY_ASCOT3_ATV_MN_EIAJ,
        SONY_ASCOT3_ATV_MN_SAP,
        SONY_ASCOT3_ATV_MN_A2,
        SONY_ASCOT3_ATV_BG,
        SONY_ASCOT3_ATV_I,
        SONY_ASCOT3_ATV_DK,
        SONY_ASCOT3_ATV_L,
        SONY_ASCOT3_ATV_L_DASH,

        /// <summary>
        /// ATV_MIN and ATV_MAX are aliases, not new values; a system is analog when it falls
        /// between them, inclusive.
        /// </summary>
        SONY_ASCOT3_ATV_MIN = SONY_ASCOT3_ATV_MN_EIAJ,
        SONY_ASCOT3_ATV_MAX = SONY_ASCOT3_ATV_L_DASH,

        /// <summary>
        /// Numbering continues from L_DASH, so every DTV value is larger than every ATV value, and
        /// DTV_MIN and DTV_MAX mark the digital range in the same way.
        /// </summary>
        SONY_ASCOT3_DTV_8VSB,
        SONY_ASCOT3_DTV_QAM,
        SONY_ASCOT3_DTV_ISDBT_6,
        SONY_ASCOT3_DTV_ISDBT_7,
        SONY_ASCOT3_DTV_ISDBT_8,
        SONY_ASCOT3_DTV_DVBT_5,
        SONY_ASCOT3_DTV_DVBT_6,
        SONY_ASCOT3_DTV_DVBT_7,
        SONY_ASCOT3_DTV_DVBT_8,
        SONY_ASCOT3_DTV_DVBT2_1_7,
        SONY_ASCOT3_DTV_DVBT2_5,
        SONY_ASCOT3_DTV_DVBT2_6,
        SONY_ASCOT3_DTV_DVBT2_7,
        SONY_ASCOT3_DTV_DVBT2_8,
        SONY_ASCOT3_DTV_DVBC_6,
        SONY_ASCOT3_DTV_DVBC_8,
        SONY_ASCOT3_DTV_DVBC2_6,
        SONY_ASCOT3_DTV_DVBC2_8,
        SONY_ASCOT3_DTV_DTMB,

        SONY_ASCOT3_DTV_MIN = SONY_ASCOT3_DTV_8VSB,
        SONY_ASCOT3_DTV_MAX = SONY_ASCOT3_DTV_DTMB,

        /// <summary>
        /// TV_SYSTEM_NUM is one past DTMB, so it can serve as a count or as an exclusive upper
        /// bound.
        /// </summary>
        SONY_ASCOT3_TV_SYSTEM_NUM
    }

    /// <summary>
    /// The flags share one 32-bit word: single feature bits sit at 26 to 31, IF and AGC selection
    /// at 20 to 23, and the CLK_OUT amplitude at 12 to 14.
    /// </summary>
    [Flags]
    public enum sony_ascot3_config_t : uint
    {
        SONY_ASCOT3_CONFIG_EXT_REF           = ((uint)0x01 << 31),      //!< Use of an external reference or a crystal
        SONY_ASCOT3_CONFIG_SLEEP_DISABLEXTAL = ((uint)0x01 << 30),      //!< In the sleep state, stop the supply of power to CXTAL.
        SONY_ASCOT3_CONFIG_OVERLOAD_STANDARD = (uint)0x00000000,        //!< Overload detection for Ter and CATV. Assumes most cases.
        /// <summary>
        /// OVERLOAD_STANDARD is zero, so it is chosen by leaving bit 29 clear; a HasFlag test for
        /// it always returns true.
        /// </summary>
        SONY_ASCOT3_CONFIG_OVERLOAD_EXTENDED_TC = ((uint)0x01 << 29),   /*!< Overload detection for Ter and CATV. Assumes when the input is signal at high level and the input is terminated
                                                                         *   in low impedance outside premise (ex. Combiner, hotel suite). */
        SONY_ASCOT3_CONFIG_LOOPFILTER_INTERNAL = ((uint)0x01 << 28),    //!< Using an internal loop filter
        SONY_ASCOT3_CONFIG_LOOPTHRU_ENABLE    = ((uint)0x01 << 27),     //!< Enables the loop through output.
        SONY_ASCOT3_CONFIG_RFIN_MATCHING_ENABLE = ((uint)0x01 << 26),   //!< Input RF amplifier input matching.

        /* --- bit20 --- */
        SONY_ASCOT3_CONFIG_IF2_ATV            = ((uint)0x01 << 20),     //!< Enables the 2nd IF output in ATV mode.
        /* --- bit21 --- */
        SONY_ASCOT3_CONFIG_AGC2_ATV           = ((uint)0x01 << 21),     //!< Enables the 2nd IF AGC in ATV mode.
        /* --- bit22 --- */
        SONY_ASCOT3_CONFIG_IF2_DTV            = ((uint)0x01 << 22),     //!< Enables the 2nd IF output in DTV mode.
        /* --- bit23 --- */
        SONY_ASCOT3_CONFIG_AGC2_DTV           = ((uint)0x01 << 23),     //!< Enables the 2nd IF AGC in DTV mode.

        /* --- bit20:23 --- */
        SONY_ASCOT3_CONFIG_IFAGCSEL_ALL1      = ((uint)0x0000),         //!< IF AGC select option1.
        /// <summary>
        /// The IFAGCSEL values write the same bits 20 to 23 as the four single IF2 and AGC2 flags.
        /// ALL2 is 0x0F &lt;&lt; 20, so it equals all four flags set together; these presets should
        /// not be combined with those flags.
        /// </summary>
        SONY_ASCOT3_CONFIG_IFAGCSEL_ALL2      = (((uint)0x0F) << 20),   //!< IF AGC select option2.
        SONY_ASCOT3_CONFIG_IFAGCSEL_A1D2      = (((uint)0x0c) << 20),   //!< IF AGC select option3.
        SONY_ASCOT3_CONFIG_IFAGCSEL_D1A2      = (((uint)0x03) << 20),   //!< IF AGC select option4.

        /* --- bit12:14 --- */
        SONY_ASCOT3_CONFIG_REFOUT_500mVpp     = (((uint)0x01) << 12),   //!< Amplitude of CLK_OUT is set to 500mVpp to drive 1 or 2 tuners.
        /// <summary>
        /// REFOUT values are a three-bit number, not independent flags: 400mVpp (2) and 500mVpp (1)
        /// OR together into 600mVpp (3). Clear the field with REFOUT_MASK before setting a new
        /// amplitude.
        /// </summary>
        SONY_ASCOT3_CONFIG_REFOUT_400mVpp     = (((uint)0x02) << 12),   //!< Amplitude of CLK_OUT is set to 400mVpp.
        SONY_ASCOT3_CONFIG_REFOUT_600mVpp     = (((uint)0x03) << 12),   //!< Amplitude of CLK_OUT is set to 600mVpp.
        SONY_ASCOT3_CONFIG_REFOUT_800mVpp     = (((uint)0x04) << 12),   //!< Amplitude of CLK_OUT is set to 800mVpp to drive 3 tuners or more.
        SONY_ASCOT3_CONFIG_REFOUT_MASK        = (((uint)0x07) << 12)    //!< Bit mask of SONY_ASCOT3_CONFIG_REFOUT_XXX
    }

    /// <summary>
    /// Crystal choices are indexes from 0 to 3; the frequency is in the member name, not in the
    /// value.
    /// </summary>
    public enum sony_ascot3_xtal_t
    {
        SONY_ASCOT3_XTAL_16000KHz = 0,  /**< 16 MHz */
        SONY_ASCOT3_XTAL_20500KHz,              /**< 20.5 MHz */
        SONY_ASCOT3_XTAL_24000KHz,              /**< 24 MHz */
        SONY_ASCOT3_XTAL_41000KHz               /**< 41 MHz */
    }
}
