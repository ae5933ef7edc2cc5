namespace VelnoTra.Devices.Shared.Tuners
{
    #region Public Delegates

    public delegate void TunersCallbackError(string fileName, string text);   //!< Used by hal_common.c

    #endregion // Public Delegates

    #region Public Enumerators

    /*! @enum MxlErrMsg
        @brief Return code of MxL_Tuner APIs
    */
    public enum MxlErrMsg
    {   
        /// <summary>
        /// Values are not contiguous. ErrOthers is 10, which falls between the I2C errors (1 to 4)
        /// and the parameter errors (16 to 20), so code must not assume that values increase in the
        /// order listed.
        /// </summary>
        Ok              = 0,  //!< Success
        ErrInit         = 1,  //!< Failure in initialization
        ErrRfTune       = 2,  //!< Failure in tuning RF / system
        ErrSetReg       = 3,  //!< Failure in setting I2C
        ErrGetReg       = 4,  //!< Failure in getting I2C

        ErrMode         = 16, //!< Invalid macro mode
        ErrIfFreq       = 17, //!< Invalid IF frequency
        ErrXtalFreq     = 18, //!< Invalid Xtal frequency
        ErrBandwidth    = 19, //!< Invalid channel bandwidth
        GetIdFail       = 20, //!< Fail to get chip id read
        ErrOthers       = 10  //!< Misc errors (Other than the errors listed above)
    };

    #endregion // Public Enumerators

    #region MxL201RF Enums

    /*! @enum MxL201RfMode_e
    @brief MxL201RF macro modes
    */
    public enum MxL201RfMode_e
    {
        /// <summary>
        /// Mode values are written to the chip as they are, so the gap between 0x02 and 0x10 must
        /// stay.
        /// </summary>
        DVBT = 0x01,  //!< DVB-T
        ATSC = 0x02,  //!< ATSC, J83_B
        CAB_OPT1 = 0x10,  //!< Cable MxL_CAB_OPT1
        CAB_STD  = 0x11,  //!< Cable MxL_CAB_STD
    };

    /*! @enum MxL201RfI2cAddr_e
    @brief MxL201RF I2C Address options
    */
    public enum MxL201RfI2cAddr_e
    {
        /// <summary>
        /// The member holds a two-bit selector value from 0 to 3, not the bus address. Addr97 is
        /// 0x01 and selects slave address 0x97.
        /// </summary>
        Addr96 = 0x00, //!< I2C slave address 0x96
        Addr97 = 0x01, //!< I2C slave address 0x97
        Addr98 = 0x02, //!< I2C slave address 0x98
        Addr99 = 0x03, //!< I2C slave address 0x99
    };

    /*! @enum MxL201RfXtalCap
    @brief MxL201RF Xtal capacitance value options
    */
    public enum MxL201RfXtalCap
    {
        /// <summary>
        /// Each step adds 1 pF, so the member value equals the load capacitance in pF, from 0 to
        /// 25.
        /// </summary>
        Cap0 = 0x00,  //!< 0pF
        Cap1 = 0x01,  //!< 1pF
        Cap2 = 0x02,  //!< 2pF
        Cap3 = 0x03,  //!< 3pF
        Cap4 = 0x04,  //!< 4pF
        Cap5 = 0x05,  //!< 5pF
        Cap6 = 0x06,  //!< 6pF
        Cap7 = 0x07,  //!< 7pF
        Cap8 = 0x08,  //!< 8pF
        Cap9 = 0x09,  //!< 9pF
        Cap10 = 0x0a,  //!< 10pF
        Cap11 = 0x0b,  //!< 11pF
        Cap12 = 0x0c,  //!< 12pF
        Cap13 = 0x0d,  //!< 13pF
        Cap14 = 0x0e,  //!< 14pF
        Cap15 = 0x0f,  //!< 15pF
        Cap16 = 0x10,  //!< 16pF
        Cap17 = 0x11,  //!< 17pF
        Cap18 = 0x12,  //!< 18pF
        Cap19 = 0x13,  //!< 19pF
        Cap20 = 0x14,  //!< 20pF
        Cap21 = 0x15,  //!< 21pF
        Cap22 = 0x16,  //!< 22pF
        Cap23 = 0x17,  //!< 23pF
        Cap24 = 0x18,  //!< 24pF
        Cap25 = 0x19,  //!< 25pF
    };

    /*! @enum MxL201RfChipVersion
    @brief MxL201RF version of Chip
    */
    public enum MxL201RfChipVersion
    {
        UnknownId = 0x00,  //!< 201RF Unknown version
        /// <summary>
        /// The version code is read from the chip; 0x06 identifies Es4 and any other value is
        /// unknown.
        /// </summary>
        Es4 = 0x06//!< 201RF Es4 version
    };

    /*! @enum Mxl201RfXtalFreq
    @brief MxL201RF Xtal frequency options
    */
    public enum Mxl201RfXtalFreq
    {
        /// <summary>
        /// Values are in hertz, so they can be used directly in calculations; for example
        /// MxL_XTAL_20_25_MHZ is 20250000 Hz.
        /// </summary>
        MxL_XTAL_16_MHZ      = 16000000, //!<  Xtal frequency 16 MHz
        MxL_XTAL_20_MHZ      = 20000000, //!<  Xtal frequency 20 MHz
        MxL_XTAL_20_25_MHZ   = 20250000, //!<  Xtal frequency 20.25 MHz
        MxL_XTAL_20_48_MHZ   = 20480000, //!<  Xtal frequency 20.48 MHz
        MxL_XTAL_24_MHZ      = 24000000, //!<  Xtal frequency 24 MHz
        MxL_XTAL_25_MHZ      = 25000000, //!<  Xtal frequency 25 MHz
        MxL_XTAL_25_14_MHZ   = 25140000, //!<  Xtal frequency 25.14 MHz
        MxL_XTAL_28_8_MHZ    = 28800000, //!<  Xtal frequency 28.8 MHz
        MxL_XTAL_32_MHZ      = 32000000, //!<  Xtal frequency 32 MHz
        MxL_XTAL_40_MHZ      = 40000000, //!<  Xtal frequency 40 MHz
        MxL_XTAL_44_MHZ      = 44000000, //!<  Xtal frequency 44 MHz
        MxL_XTAL_48_MHZ      = 48000000, //!<  Xtal frequency 48 MHz
        MxL_XTAL_49_3811_MHZ = 49381100, //!<  Xtal frequency 49.38111 MHz
    };

    /*! @enum MxL201RfClkOut_e
    @brief MxL201RF CLK_OUT options
    */
    public enum MxL201RfClkOut_e
    {
        Disable = 0x00, //!< Disable CLK_OUT
        Enable = 0x01  //!< Enable CLK_OUT
    };

    /*! @enum MxL201RfClkOutAmp_e
    @brief MxL201RF CLK_OUT Amplitude options
    */
    public enum MxL201RfClkOutAmp_e
    {
        /// <summary>
        /// Amplitude does not rise steadily with the code: AMP_15 gives 1200.0 mVpp, which is below
        /// AMP_14 at 1296.0. Pick the level from the table, not from the index.
        /// </summary>
        MxL_CLKOUT_AMP_0 = 0x00,  //!< 133.0 mVpeak-peak
        MxL_CLKOUT_AMP_1 = 0x01,  //!< 176.5 mVpeak-peak
        MxL_CLKOUT_AMP_2 = 0x02,  //!< 205.0 mVpeak-peak
        MxL_CLKOUT_AMP_3 = 0x03,  //!< 302.4 mVpeak-peak
        MxL_CLKOUT_AMP_4 = 0x04,  //!< 390.00 mVpeak-peak
        MxL_CLKOUT_AMP_5 = 0x05,  //!< 424.2 mVpeak-peak
        MxL_CLKOUT_AMP_6 = 0x06,  //!< 508.0 mVpeak-peak
        MxL_CLKOUT_AMP_7 = 0x07,  //!< 560.5 mVpeak-peak
        MxL_CLKOUT_AMP_8 = 0x08,  //!< 701.5 mVpeak-peak
        MxL_CLKOUT_AMP_9 = 0x09,  //!< 780.0 mVpeak-peak
        MxL_CLKOUT_AMP_10 = 0x0a,  //!< 842.3 mVpeak-peak
        MxL_CLKOUT_AMP_11 = 0x0b,  //!< 969.0 mVpeak-peak
        MxL_CLKOUT_AMP_12 = 0x0c,  //!< 1052.0 mVpeak-peak
        MxL_CLKOUT_AMP_13 = 0x0d,  //!< 1163.0 mVpeak-peak
        MxL_CLKOUT_AMP_14 = 0x0e,  //!< 1296.0 mVpeak-peak
        MxL_CLKOUT_AMP_15 = 0x0f  //!< 1200.0 mVpeak-peak
    };

    /*! @enum MxL201RfBwMHz_e
    @brief MxL201RF RF bandwidth options
    */
    public enum MxL201RfBwMHz_e
    {
        /// <summary>
        /// The value equals the bandwidth in MHz.
        /// </summary>
        MxL_BW_6MHz = 6, //!< 6 MHz
        MxL_BW_7MHz = 7, //!< 7 MHz
        MxL_BW_8MHz = 8, //!< 8 MHz
    }

    /*! @enum MxL201RfIfFreq_e
    @brief MxL201RF IF frequency options
    */
    public enum MxL201RfIfFreq_e
    {
        /// <summary>
        /// Values are in hertz, like the crystal table.
        /// </summary>
        MxL_IF_4_MHZ        = 4000000,  //!< 4 MHz
        MxL_IF_4_5_MHZ      = 4500000,  //!< 4.5 MHz
        MxL_IF_4_57_MHZ     = 4570000,  //!< 4.57 MHz
        MxL_IF_5_MHZ        = 5000000,  //!< 5 MHz
        MxL_IF_5_38_MHZ     = 5380000,  //!< 5.38 MHz
        MxL_IF_6_MHZ        = 6000000,  //!< 6 MHz
        MxL_IF_6_28_MHZ     = 6280000,  //!< 6.28 MHz
        MxL_IF_7_2_MHZ      = 7200000,  //!< 7.2 MHz
        MxL_IF_35_25_MHZ    = 35250000, //!< 35.25 MHz
        MxL_IF_36_MHZ       = 36000000, //!< 36 MHz
        MxL_IF_36_15_MHZ    = 36150000, //!< 36.15 MHz
        MxL_IF_44_MHZ       = 44000000, //!< 44 MHz
    };

    /*! @enum MxL201RfIfSpectrum_e
    @brief IF spectrum option
    */
    public enum MxL201RfIfSpectrum_e
    {
        MxL_NORMAL_IF = 0,  //!< Normal IF spectrum
        MxL_INVERT_IF = 1,  //!< Inverted IF spectrum
    };

    #endregion // Enumerators

    /*! @enum TunerType_e
    Lists of tuner type (Tuner vendor id)
    */
    public enum TunerType_e
    {
        /// <summary>
        /// InvalidTuner is 0, so a default or uninitialised value reads as invalid.
        /// </summary>
        InvalidTuner,
        MxL5005S,  //!< Tuner ID of MxL5005S
        MxL5007T,  //!< Tuner ID of MxL5007T
        MxL201Rf //!< Tuner ID of MxL201RF
    }
}
