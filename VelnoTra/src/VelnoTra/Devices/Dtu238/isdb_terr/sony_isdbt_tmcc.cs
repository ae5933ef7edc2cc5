/*
 * Declares the value types that hold decoded ISDB-T TMCC data: enums for system, mode, guard
 * interval, modulation, code rate and interleave length, and structs that nest per-layer
 * parameters into a current and a next parameter group. Every enum starts at 0 and counts up by
 * one, so an integer read from hardware can be cast straight to its member.
 */
namespace VelnoTra.Devices.Dtu238.isdb_terr
{
    public enum sony_isdbt_system_t
    {
        SONY_ISDBT_SYSTEM_ISDB_T    = 0,
        SONY_ISDBT_SYSTEM_ISDB_TSB,
        SONY_ISDBT_SYSTEM_RESERVED_2,
        SONY_ISDBT_SYSTEM_RESERVED_3
    }

    public enum sony_isdbt_mode_t
    {
        SONY_ISDBT_MODE_1 = 0,
        SONY_ISDBT_MODE_2,
        SONY_ISDBT_MODE_3,
        /// <summary>
        /// Value 3, one past the last real mode, marks a mode that could not be determined.
        /// </summary>
        SONY_ISDBT_MODE_UNKNOWN
    }

    public enum sony_isdbt_guard_t
    {
        SONY_ISDBT_GUARD_1_32 = 0,
        SONY_ISDBT_GUARD_1_16,
        SONY_ISDBT_GUARD_1_8,
        SONY_ISDBT_GUARD_1_4,
        /// <summary>
        /// Value 4 sits after the four guard ratios, so valid guards are 0 to 3.
        /// </summary>
        SONY_ISDBT_GUARD_UNKNOWN
    }

    public enum sony_isdbt_modulation_t
    {
        SONY_ISDBT_MODULATION_DQPSK = 0,
        SONY_ISDBT_MODULATION_QPSK,
        SONY_ISDBT_MODULATION_16QAM,
        SONY_ISDBT_MODULATION_64QAM,
        /// <summary>
        /// The reserved and unused members give the enum eight members, so any value from 0 to 7
        /// casts to a named member rather than an unnamed number; the code rate and interleave
        /// length enums follow the same layout.
        /// </summary>
        SONY_ISDBT_MODULATION_RESERVED_4,
        SONY_ISDBT_MODULATION_RESERVED_5,
        SONY_ISDBT_MODULATION_RESERVED_6,
        SONY_ISDBT_MODULATION_UNUSED_7
    }

    public enum sony_isdbt_coding_rate_t
    {
        SONY_ISDBT_CODING_RATE_1_2 = 0,
        SONY_ISDBT_CODING_RATE_2_3,
        SONY_ISDBT_CODING_RATE_3_4,
        SONY_ISDBT_CODING_RATE_5_6,
        SONY_ISDBT_CODING_RATE_7_8,
        SONY_ISDBT_CODING_RATE_RESERVED_5,
        SONY_ISDBT_CODING_RATE_RESERVED_6,
        SONY_ISDBT_CODING_RATE_UNUSED_7
    }
    
    public enum sony_isdbt_il_length_t
    {
        SONY_ISDBT_IL_LENGTH_0_0_0 = 0,
        SONY_ISDBT_IL_LENGTH_4_2_1,
        SONY_ISDBT_IL_LENGTH_8_4_2,
        SONY_ISDBT_IL_LENGTH_16_8_4,
        SONY_ISDBT_IL_LENGTH_RESERVED_4,
        SONY_ISDBT_IL_LENGTH_RESERVED_5,
        SONY_ISDBT_IL_LENGTH_RESERVED_6,
        SONY_ISDBT_IL_LENGTH_UNUSED_7
    }

    public struct sony_isdbt_tmcc_layer_info_t
    {
        public sony_isdbt_modulation_t  modulation;     /** Carrier modulation. */
        public sony_isdbt_coding_rate_t codingRate;     /** Code rate. */
        public sony_isdbt_il_length_t   ilLength;       /** Time interleaving length. */
        public byte                     segmentsNum;    /** Number of segments. */
    }

    public struct sony_isdbt_tmcc_group_param_t
    {
        /// <summary>
        /// A byte rather than a bool, so it holds the raw flag value and callers compare against 1
        /// or 0.
        /// </summary>
        public byte                     isPartial;      /** Partialy-received flag (1 = partial reception, 0 = fixed reception). */
        public sony_isdbt_tmcc_layer_info_t layerA;     /** Layer A information. */
        public sony_isdbt_tmcc_layer_info_t layerB;     /** Layer B information. */
        public sony_isdbt_tmcc_layer_info_t layerC;     /** Layer C information. */
    }

    public struct sony_isdbt_tmcc_info_t
    {
        public sony_isdbt_system_t  systemId;           /** ISDB-T or ISDB-Tsb. */
        public byte                 countDownIndex;     /** Countdown index. */
        public byte                 ewsFlag;            /** 1=EWS on. */
        /// <summary>
        /// Current and next share one struct type, so the two can be compared field by field; as
        /// structs, assigning the info copies both groups together with their three nested layer
        /// records.
        /// </summary>
        public sony_isdbt_tmcc_group_param_t currentInfo;   /** Current system and layer information. */
        public sony_isdbt_tmcc_group_param_t nextInfo;      /** Next system and layer information. */
    }
}
