/*
 * Holds sixteen byte-sized tuner adjustment values and lets a byte array be assigned straight to
 * the struct. The implicit conversion copies element 0 into OUTLMT through element 15 into
 * IS_LOWERLOCAL, so one sixteen-byte table row becomes one parameter set.
 */
namespace VelnoTra.Devices.Dtu238.tuner.ter_cable_ascot3.refcode
{
    /// <summary>
    /// @brief Structure containing ascot timing adjust values.
    /// </summary>
    public struct sony_ascot3_adjust_param_t
    {
        /// <summary>
        /// @brief Accepts a byte array.
        /// </summary>
        public static implicit operator sony_ascot3_adjust_param_t(byte[] bArray)
        {
            // Indexes 0 to 15 are read directly, so an array shorter than sixteen elements throws
            // IndexOutOfRangeException, a null array throws NullReferenceException, and elements
            // past index 15 are ignored.
            return new sony_ascot3_adjust_param_t
            {
                OUTLMT             =   bArray[0],
                RF_GAIN            =   bArray[1],
                IF_BPF_GC          =   bArray[2],
                RFOVLD_DET_LV1_VL  =   bArray[3],
                RFOVLD_DET_LV1_VH  =   bArray[4],
                RFOVLD_DET_LV1_U   =   bArray[5],
                IFOVLD_DET_LV_VL   =   bArray[6],
                IFOVLD_DET_LV_VH   =   bArray[7],
                IFOVLD_DET_LV_U    =   bArray[8],
                IF_BPF_F0          =   bArray[9],
                BW                 =   bArray[10],
                FIF_OFFSET         =   bArray[11],
                BW_OFFSET          =   bArray[12],
                AGC_SEL            =   bArray[13],
                IF_OUT_SEL         =   bArray[14],
                IS_LOWERLOCAL      =   bArray[15]
            };
        }

        /// <summary>
        /// The conversion assigns by field name, so reordering these declarations leaves the
        /// array-to-field mapping unchanged.
        /// </summary>
        public byte OUTLMT;

        public byte RF_GAIN;

        public byte IF_BPF_GC;

        public byte RFOVLD_DET_LV1_VL;

        public byte RFOVLD_DET_LV1_VH;

        public byte RFOVLD_DET_LV1_U;

        public byte IFOVLD_DET_LV_VL;

        public byte IFOVLD_DET_LV_VH;

        public byte IFOVLD_DET_LV_U;

        public byte IF_BPF_F0;

        public byte BW;

        public byte FIF_OFFSET;

        public byte BW_OFFSET;

        public byte AGC_SEL;

        public byte IF_OUT_SEL;

        public byte IS_LOWERLOCAL;
    };
}
