/*
 * Collects the command codes, byte offsets, message lengths, register addresses and equalizer tap
 * sizes for talking to the Bcm3517 device, together with small static helpers that pack or unpack
 * bit fields inside single message bytes. The Set and packer methods shift a value into its field
 * position and return it, so several fields can be ORed into one byte before it is placed at one
 * of the offsets below. The Get methods do the reverse on a received byte and return the bare
 * field value. Every member is a constant or a static function of its argument, so no state is
 * shared and call order does not matter.
 */
using System;


namespace VelnoTra.Devices
{
    /// <summary>
    /// Every member is const or static, so instances carry no data; message offsets are zero-based
    /// indexes into a byte buffer, and the helper methods work on one byte at a time.
    /// </summary>
    public class Bcm3517Regs
    {
        /// <summary>
        /// Length of a FFE tap set, in byte
        /// </summary>
        public const UInt16 FFE_LENGTH = 764;

        /// <summary>
        /// Length of a DFE tap set, in byte
        /// </summary>
        public const UInt16 DFE_LENGTH = 1052;

        /// <summary>
        /// Length of a CE tap set, in byte
        /// </summary>
        public const UInt16 CE_LENGTH = 764;

        /// <summary>
        /// MPEG Inband Acquire/Status message
        /// </summary>
        //status
        public const byte INBAND_STATUS_LEN = 0x3D;
        /// <summary>
        /// Read codes for the status message differ by mode, while only one set of INBAND_STATUS
        /// offsets follows, with no separate VSB and QAM variants; the QAM value 32 equals 0x20,
        /// the same as INBAND_QAM_ACQUIRE_MESSAGE_ID1_READ.
        /// </summary>
        public const byte INBAND_VSB_STATUS_READ_CMD = 30;
        public const byte INBAND_QAM_STATUS_READ_CMD = 32;

        /// <summary>
        /// Offsets into a status message run from 0x00 to 0x3C, so INBAND_STATUS_LEN (0x3D, which
        /// is 61) is exactly one past the last named offset, REACK_COUNT0.
        /// </summary>
        public const byte INBAND_STATUS_MESSAGE_ID1 = 0x00;
        public const byte INBAND_STATUS_ACQUIRE1 = 0x01;
        public const byte INBAND_STATUS_ACQUIRE2 = 0x02;
        public const byte INBAND_STATUS_ACQUIRE3 = 0x03;
        /// <summary>
        /// Multi-byte fields put the highest-numbered suffix at the lowest offset, the same
        /// high-byte-first order that AnnexASymbolRate1Set to AnnexASymbolRate4Set produce; for
        /// example, IF_FREQ3 at 0x0A holds bits 31..24 and IF_FREQ0 at 0x0D holds bits 7..0.
        /// </summary>
        public const byte INBAND_STATUS_IFOFFSET3 = 0x04;
        public const byte INBAND_STATUS_IFOFFSET2 = 0x05;
        public const byte INBAND_STATUS_IFOFFSET1 = 0x06;
        public const byte INBAND_STATUS_IFOFFSET0 = 0x07;
        public const byte INBAND_STATUS_SYM_OFFSET1 = 0x08;
        public const byte INBAND_STATUS_SYM_OFFSET0 = 0x09;
        public const byte INBAND_STATUS_IF_FREQ3 = 0x0A;
        public const byte INBAND_STATUS_IF_FREQ2 = 0x0B;
        public const byte INBAND_STATUS_IF_FREQ1 = 0x0C;
        public const byte INBAND_STATUS_IF_FREQ0 = 0x0D;
        public const byte INBAND_STATUS_SYM_RATE3 = 0x0E;
        public const byte INBAND_STATUS_SYM_RATE2 = 0x0F;
        public const byte INBAND_STATUS_SYM_RATE1 = 0x10;
        public const byte INBAND_STATUS_SYM_RATE0 = 0x11;
        public const byte INBAND_STATUS_STATUS1 = 0x12;
        public const byte INBAND_STATUS_SNR1 = 0x13;
        public const byte INBAND_STATUS_SNR0 = 0x14;     

        /// <summary>
        /// Offsets 0x15 and 0x16, between SNR0 and FREQ_ERROR3, have no constant here, so indexes
        /// continue at 0x17.
        /// </summary>
        public const byte INBAND_STATUS_FREQ_ERROR3 = 0x17;
        public const byte INBAND_STATUS_FREQ_ERROR2 = 0x18;
        public const byte INBAND_STATUS_FREQ_ERROR1 = 0x19;
        public const byte INBAND_STATUS_FREQ_ERROR0  = 0x1A;
        public const byte INBAND_STATUS_SYM_ERROR1 = 0x1B;
        public const byte INBAND_STATUS_SYM_ERROR0 = 0x1C;
        public const byte INBAND_STATUS_AGF1 = 0x1D;   
        public const byte INBAND_STATUS_AGF0 = 0x1E;       
        public const byte INBAND_STATUS_RF_AGC1 = 0x1F;  
        public const byte INBAND_STATUS_RF_AGC0 = 0x20;         
        public const byte INBAND_STATUS_IF_AGC1 = 0x21;   
        public const byte INBAND_STATUS_IF_AGC0 = 0x22;   
        public const byte INBAND_STATUS_GEN_AGC1 = 0x23;   
        public const byte INBAND_STATUS_GEN_AGC0 = 0x24;

        /// <summary>
        /// The four-byte counters from BERT through REACK_COUNT sit back to back, each occupying
        /// four consecutive offsets in the same high-byte-first order.
        /// </summary>
        public const byte INBAND_STATUS_BERT3 = 0x25;
        public const byte INBAND_STATUS_BERT2 = 0x26;
        public const byte INBAND_STATUS_BERT1 = 0x27;
        public const byte INBAND_STATUS_BERT0 = 0x28;
        public const byte INBAND_STATUS_FEC_CORR_BITS3 = 0x29;
        public const byte INBAND_STATUS_FEC_CORR_BITS2 = 0x2A;
        public const byte INBAND_STATUS_FEC_CORR_BITS1 = 0x2B;
        public const byte INBAND_STATUS_FEC_CORR_BITS0  = 0x2C;

        public const byte INBAND_STATUS_FEC_CORR_RS_BLOCKS3 = 0x2D;
        public const byte INBAND_STATUS_FEC_CORR_RS_BLOCKS2 = 0x2E;
        public const byte INBAND_STATUS_FEC_CORR_RS_BLOCKS1 = 0x2F;
        public const byte INBAND_STATUS_FEC_CORR_RS_BLOCKS0 = 0x30;
        public const byte INBAND_STATUS_FEC_UCORR_RS_BLOCKS3 = 0x31;
        public const byte INBAND_STATUS_FEC_UCORR_RS_BLOCKS2 = 0x32;
        public const byte INBAND_STATUS_FEC_UCORR_RS_BLOCKS1 = 0x33;
        public const byte INBAND_STATUS_FEC_UCORR_RS_BLOCKS0 = 0x34; 
        public const byte INBAND_STATUS_FEC_CLEAN_RS_BLOCKS3 = 0x35;
        public const byte INBAND_STATUS_FEC_CLEAN_RS_BLOCKS2 = 0x36;
        public const byte INBAND_STATUS_FEC_CLEAN_RS_BLOCKS1 = 0x37;
        public const byte INBAND_STATUS_FEC_CLEAN_RS_BLOCKS0 = 0x38;

        public const byte INBAND_STATUS_REACK_COUNT3 = 0x39;
        public const byte INBAND_STATUS_REACK_COUNT2 = 0x3A;
        public const byte INBAND_STATUS_REACK_COUNT1 = 0x3B;
        public const byte INBAND_STATUS_REACK_COUNT0 = 0x3C;

        //acquire
        public const byte INBAND_VSB_ACQUIRE_MESSAGE_ID1_WRITE = 10;

        /// <summary>
        /// The VSB acquire message has the same ten-byte layout as the status message's first ten
        /// offsets, 0x00 through 0x09, which is why INBAND_VSB_ACQUIRE_COMMAND_LEN is 10.
        /// </summary>
        public const byte INBAND_VSB_ACQUIRE_MESSAGE_ID1_OFFSET = 0x00;
        public const byte INBAND_VSB_ACQUIRE_ACQUIRE1_OFFSET = 0x01;
        public const byte INBAND_VSB_ACQUIRE_ACQUIRE2_OFFSET = 0x02;
        public const byte INBAND_VSB_ACQUIRE_ACQUIRE3_OFFSET = 0x03;
        public const byte INBAND_VSB_ACQUIRE_IF_OFFSET3 = 0x04;
        public const byte INBAND_VSB_ACQUIRE_IF_OFFSET2 = 0x05;
        public const byte INBAND_VSB_ACQUIRE_IF_OFFSET1 = 0x06;
        public const byte INBAND_VSB_ACQUIRE_IF_OFFSET0 = 0x07;
        public const byte INBAND_VSB_ACQUIRE_SYM_OFFSET1 = 0x08;
        public const byte INBAND_VSB_ACQUIRE_SYM_OFFSET0 = 0x09;
        /// <summary>
        /// Equal to the last offset, 0x09, plus one.
        /// </summary>
        public const byte INBAND_VSB_ACQUIRE_COMMAND_LEN = 10;


        /// <summary>
        /// Same value as INBAND_QAM_STATUS_READ_CMD (32), while the write code (11) differs from
        /// the VSB acquire write code (10).
        /// </summary>
        public const byte INBAND_QAM_ACQUIRE_MESSAGE_ID1_READ = 0x20;
        public const byte INBAND_QAM_ACQUIRE_MESSAGE_ID1_WRITE = 11;

        /// <summary>
        /// These unprefixed acquire offsets have the same values as the INBAND_VSB_ACQUIRE offsets
        /// above, so a ten-byte buffer indexed with either set lines up byte for byte.
        /// </summary>
        public const byte INBAND_ACQUIRE_MESSAGE_ID1_OFFSET = 0x00;
        public const byte INBAND_ACQUIRE_ACQUIRE1_OFFSET = 0x01;
        public const byte INBAND_ACQUIRE_ACQUIRE2_OFFSET = 0x02;
        public const byte INBAND_ACQUIRE_ACQUIRE3_OFFSET = 0x03;
        public const byte INBAND_ACQUIRE_IF_OFFSET3_OFFSET = 0x04;
        public const byte INBAND_ACQUIRE_IF_OFFSET2_OFFSET = 0x05;
        public const byte INBAND_ACQUIRE_IF_OFFSET1_OFFSET = 0x06;
        public const byte INBAND_ACQUIRE_IF_OFFSET0_OFFSET = 0x07;
        public const byte INBAND_ACQUIRE_SYM_OFFSET1_OFFSET = 0x08;
        public const byte INBAND_ACQUIRE_SYM_OFFSET0_OFFSET = 0x09;
        /// <summary>
        /// Ten bytes, covering offsets 0x00 through 0x09.
        /// </summary>
        public const byte INBAND_QAM_ACQUIRE_COMMAND_LEN = 10;


        //setup
        public const byte INBAND_VSB_SETUP_MESSAGE_ID1_READ = 0x12;
        /// <summary>
        /// The VSB setup write code, 0x13 (19), is numerically the same as INBAND_QAM_SETUP_WRITE
        /// and ANNEX_A_SYMBOL_RATE_MESSGAE_ID1.
        /// </summary>
        public const byte INBAND_VSB_SETUP_MESSAGE_ID1_WRITE = 0x13;

        /// OFFSETS
        public const byte INBAND_VSB_SETUP_MESSAGE_ID1 = 0x00;
        /// <summary>
        /// The setup message spans offsets 0x00 to 0x1B: four identifier bytes, twelve CABLE_SETUP
        /// bytes at 0x04 to 0x0F, and twelve TER_SETUP bytes at 0x10 to 0x1B, giving
        /// INBAND_VSB_SETUP_COMMAND_LEN of 28.
        /// </summary>
        public const byte INBAND_VSB_SETUP_MESSAGE_ID2 = 0x01;
        public const byte INBAND_VSB_SETUP_MESSAGE_ID3 = 0x02;
        public const byte INBAND_VSB_SETUP_MESSAGE_ID4 = 0x03;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP1 = 0x04;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP2 = 0x05;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP3 = 0x06;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP4 = 0x07;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP5 = 0x08;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP6 = 0x09;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP7 = 0x0A;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP8 = 0x0B;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP9 = 0x0C;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP10 = 0x0D;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP11 = 0x0E;
        public const byte INBAND_VSB_SETUP_CABLE_SETUP12 = 0x0F;
        public const byte INBAND_VSB_SETUP_TER_SETUP1 = 0x10;
        public const byte INBAND_VSB_SETUP_TER_SETUP2 = 0x11;
        public const byte INBAND_VSB_SETUP_TER_SETUP3 = 0x12;
        public const byte INBAND_VSB_SETUP_TER_SETUP4 = 0x13;
        public const byte INBAND_VSB_SETUP_TER_SETUP5 = 0x14;
        public const byte INBAND_VSB_SETUP_TER_SETUP6 = 0x15;
        public const byte INBAND_VSB_SETUP_TER_SETUP7 = 0x16;
        public const byte INBAND_VSB_SETUP_TER_SETUP8 = 0x17;
        public const byte INBAND_VSB_SETUP_TER_SETUP9 = 0x18;
        public const byte INBAND_VSB_SETUP_TER_SETUP10 = 0x19;
        public const byte INBAND_VSB_SETUP_TER_SETUP11 = 0x1A;
        public const byte INBAND_VSB_SETUP_TER_SETUP12 = 0x1B;
        public const byte INBAND_VSB_SETUP_COMMAND_LEN = 28;
        /// <summary>
        /// The _CMD values are named to match the identifier offsets ID2 to ID4, which are 0x01 to
        /// 0x03; the QAM setup uses the same first and third values and a different second one.
        /// </summary>
        public const byte INBAND_VSB_SETUP_MESSAGE_ID2_CMD = 0;
        public const byte INBAND_VSB_SETUP_MESSAGE_ID3_CMD = 208;
        public const byte INBAND_VSB_SETUP_MESSAGE_ID4_CMD = 24;

        //Pad Control
        public const byte PAD_CONTROL1_WRITE = 27;
        /// <summary>
        /// Both pad control read codes are 18, the same as INBAND_QAM_SETUP_READ, so the read code
        /// alone does not tell these messages apart.
        /// </summary>
        public const byte PAD_CONTROL1_READ = 18;
        public const byte PAD_CONTROL2_WRITE = 34;
        public const byte PAD_CONTROL2_READ = 18;

        //QAM Setup      
        public const byte INBAND_QAM_SETUP_WRITE = 19;
        public const byte INBAND_QAM_SETUP_READ = 18;

        /// <summary>
        /// The QAM setup layout mirrors the VSB setup: identifier bytes at 0x00 to 0x03, cable
        /// bytes at 0x04 to 0x0F and terrestrial bytes at 0x10 to 0x1B, with INBAND_QAM_SETUP_LEN
        /// of 28.
        /// </summary>
        public const byte INBAND_QAM_SETUP_MESSAGE_ID1_OFFSET = 0x00;
        public const byte INBAND_QAM_SETUP_MESSAGE_ID2_CMD = 0x00;
        public const byte INBAND_QAM_SETUP_MESSAGE_ID3_CMD = 0xE8;
        public const byte INBAND_QAM_SETUP_MESSAGE_ID4_CMD = 0x18;
        public const byte INBAND_QAM_SETUP_MESSAGE_ID2_OFFSET = 0x01;
        public const byte INBAND_QAM_SETUP_MESSAGE_ID3_OFFSET = 0x02;
        public const byte INBAND_QAM_SETUP_MESSAGE_ID4_OFFSET = 0x03;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP1_OFFSET = 0x04;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP2_OFFSET = 0x05;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP3_OFFSET = 0x06;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP4_OFFSET = 0x07;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP5_OFFSET = 0x08;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP6_OFFSET = 0x09;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP7_OFFSET = 0x0A;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP8_OFFSET = 0x0B;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP9_OFFSET = 0x0C;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP10_OFFSET = 0x0D;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP11_OFFSET = 0x0E;
        public const byte INBAND_QAM_SETUP_CABLE_SETUP12_OFFSET = 0x0F;                                      
        public const byte INBAND_QAM_SETUP_TER_SETUP1_OFFSET = 0x10;
        public const byte INBAND_QAM_SETUP_TER_SETUP2_OFFSET = 0x11;
        public const byte INBAND_QAM_SETUP_TER_SETUP3_OFFSET = 0x12;
        public const byte INBAND_QAM_SETUP_TER_SETUP4_OFFSET = 0x13;
        public const byte INBAND_QAM_SETUP_TER_SETUP5_OFFSET = 0x14;
        public const byte INBAND_QAM_SETUP_TER_SETUP6_OFFSET = 0x15;
        public const byte INBAND_QAM_SETUP_TER_SETUP7_OFFSET = 0x16;
        public const byte INBAND_QAM_SETUP_TER_SETUP8_OFFSET = 0x17;
        public const byte INBAND_QAM_SETUP_TER_SETUP9_OFFSET = 0x18;
        public const byte INBAND_QAM_SETUP_TER_SETUP10_OFFSET = 0x19;
        public const byte INBAND_QAM_SETUP_TER_SETUP11_OFFSET = 0x1A;
        public const byte INBAND_QAM_SETUP_TER_SETUP12_OFFSET = 0x1B;
        /// <summary>
        /// One past the last offset, 0x1B.
        /// </summary>
        public const byte INBAND_QAM_SETUP_LEN = 28;

        //Annex A symbol rate
        public const byte ANNEX_A_SYMBOL_RATE_MESSGAE_ID1 = 19;
        /// <summary>
        /// Four fixed identifier bytes for the Annex A symbol rate message; the rate itself is
        /// split into four bytes by AnnexASymbolRate1Set to AnnexASymbolRate4Set.
        /// </summary>
        public const byte ANNEX_A_SYMBOL_RATE_MESSGAE_ID2 = 0;
        public const byte ANNEX_A_SYMBOL_RATE_MESSGAE_ID3 = 36;
        public const byte ANNEX_A_SYMBOL_RATE_MESSGAE_ID4 = 4;

        //Constellation
        public const byte INBAND_CONSTELLATION_COMMAND_1 = 0x15;
        /// <summary>
        /// Four command byte values; INBAND_CONSTELLATION_DATA_OFFSET below equals this count of
        /// four.
        /// </summary>
        public const byte INBAND_CONSTELLATION_COMMAND_2 = 0x4A;
        public const byte INBAND_CONSTELLATION_COMMAND_3 = 0x28;
        public const byte INBAND_CONSTELLATION_COMMAND_4 = 0x1E;
        public const byte INBAND_CONSTELLATION_DATA_OFFSET = 4;

        /// <summary>
        /// Inband FFE coefficients
        /// </summary>
        public const ushort DS_TER_EQ_FFECOEF = 0x6000;
        /// <summary>
        /// Length of a FFE tap set
        /// </summary>
        public const int FFE_TAPS_LENGTH = 192;
        /// <summary>
        /// scaling factor for FFE coefficients
        /// </summary>
        public const double FFE_SCALE = 2048.0;

        /// <summary>
        /// Inband DFE coefficients
        /// </summary>
        public const ushort DS_TER_EQ_DFECOEF = 0x6800;

        /// <summary>
        /// Length of a DFE tap set
        /// </summary>
        public const int DFE_TAPS_LENGTH = 264;
        /// <summary>
        /// scaling factor for DFE coefficients
        /// </summary>
        public const double DFE_SCALE = 8192.0;

        /// <summary>
        /// Inband CE coefficients
        /// </summary>
        public const ushort DS_TER_EQ_CECOEF = 0x7400;

        /// <summary>
        /// Length of a CE tap set
        /// </summary>
        public const int CE_TAPS_LENGTH = 264;

        /// <summary>
        /// scaling factor for CE coefficients
        /// </summary>
        public const double CE_SCALE = 2048.0;


        //HAB
        public const byte SINGLE_REG_READ = 0x15;
        public const byte MULTI_REG_READ = 0x16;

        //HAB CTL
        public const byte SH_SFR_H_ADR_16_15 = 0x84;
        /// <summary>
        /// Control register addresses run consecutively from 0x84 to 0x8C; the four mailbox data
        /// registers go from bits 31..24 at 0x88 down to bits 7..0 at 0x8B, so the value 0x12345678
        /// splits into 0x12, 0x34, 0x56 and 0x78 in address order.
        /// </summary>
        public const byte SH_SFR_H_ADR_14_7 = 0x85;
        public const byte SH_SFR_IO_MBOX_STATUS = 0x86;
        public const byte SH_SFR_IO_MBOX_A_15_8 = 0x87;
        public const byte SH_SFR_IO_MBOX_D_31_24 = 0x88;
        public const byte SH_SFR_IO_MBOX_D_23_16 = 0x89;
        public const byte SH_SFR_IO_MBOX_D_15_8 = 0x8A;
        public const byte SH_SFR_IO_MBOX_D_7_0 = 0x8B;
        public const byte SH_SFR_IO_MBOX_CMD = 0x8C;
        //HAB STAT AP
        public const byte SH_AP_SFR_H_MSG1 = 0x93;
        public const byte SH_AP_SFR_H_MSG2 = 0x94;
        public const byte SH_AP_SFR_H_JDEC = 0x95;
        public const byte SH_AP_SFR_H_CTL1 = 0x9A;
        public const byte SH_AP_SFR_H_STAT1 = 0x9B;
        /// <summary>
        /// Each HAB_STATUS1 constant is a single-bit mask for the byte read from SH_AP_SFR_H_STAT1;
        /// test one flag with (status &amp; mask) != 0. For example, a status of 0x14 has HAB_DONE
        /// (0x04) and H_HAB_ER (0x10) set and every other flag clear.
        /// </summary>
        public const byte HAB_STATUS1_AP_OP_CHG = 0x01;
        public const byte HAB_STATUS1_IOMB_DONE = 0x02;
        public const byte HAB_STATUS1_HAB_DONE = 0x04;
        public const byte HAB_STATUS1_RESERVED_3 = 0x08;
        public const byte HAB_STATUS1_H_HAB_ER = 0x10;
        public const byte HAB_STATUS1_MEM_ER = 0x20;
        public const byte HAB_STATUS1_IOMB_ER  = 0x40;
        public const byte HAB_STATUS1_H_ER = 0x80;
        
        
        //HAB STAT MEMS
        public const byte SH_AP_SFR_H_STAT2 = 0x9C;
        /// <summary>
        /// STAT2 to STAT4 (0x9C to 0x9E) and IE1 to IE4 (0x9F to 0xA2) are contiguous, so the seven
        /// registers form one address run after SH_AP_SFR_H_STAT1 at 0x9B.
        /// </summary>
        public const byte SH_AP_SFR_H_STAT3 = 0x9D;
        public const byte SH_AP_SFR_H_STAT4 = 0x9E;

        //HAB INTR
        public const byte SH_AP_SFR_H_IE1 = 0x9F;
        public const byte SH_AP_SFR_H_IE2 = 0xA0;
        public const byte SH_AP_SFR_H_IE3 = 0xA1;
        public const byte SH_AP_SFR_H_IE4 = 0xA2;

        //COMMAND
        public const byte SH_AP_SFR_AP_CMD = 0xE4;

        /// <summary>
        /// Moves only the lowest bit of val to position bit and ignores the other bits, so
        /// SetBit(5, 1) and SetBit(5, 3) both give 0x20 while SetBit(5, 2) gives 0. Each field
        /// starts from zero, which lets results for different bits be ORed together.
        /// </summary>
        private static int SetBit(byte bit, byte val)
        {
            return (val & 0x01) << bit;
        }
        
        /// <summary>
        /// Masks the chosen bit and shifts it down, so the result is always 0 or 1; for example,
        /// GetBit(2, 0x06) computes (0x06 &amp; 0x04) &gt;&gt; 2, which is 1.
        /// </summary>
        private static int GetBit(byte bit, byte val)
        {
            int res = (val & (0x01 << bit)) >> bit;

            return res;
        }

		/// <summary>
		/// Puts the low nibble of x into bits 7..4 and drops the rest, so 0x1F gives 0xF0; paired
		/// with IfBwSet on the low nibble, RfBwSet(3) | IfBwSet(5) packs both into 0x35.
		/// </summary>
		private static int RfBwSet(UInt16 x)
		{
			return (x & 0x0F) << 4;
		}

		/// <summary>
		/// Reverses RfBwSet by taking bits 7..4 of a packed byte; 0xA5 gives 0x0A.
		/// </summary>
		private static int RfBwGet(UInt16 x)
		{
			return (x & 0xF0) >> 4;
		}

		/// <summary>
		/// Keeps bits 3..0 only, so 0x35 gives 5.
		/// </summary>
		private static int IfBwSet(UInt16 x)
		{
			return x & 0x0F;
		}

		/// <summary>
		/// Reading the low nibble uses the same mask as writing it, so IfBwGet(0x35) also returns
		/// 5.
		/// </summary>
		private static int IfBwGet(UInt16 x)
		{
			return IfBwSet(x);
		}
	
        //Status
        public static int StatusFlkGet(byte x)
        {
            // Bit 2 of a status byte; applied to 0x06, both this and StatusPlkGet (bit 1) return
            // 1.
            return GetBit(2, x);
        }

        public static int StatusPlkGet(byte x)
        {
            return GetBit(1, x);
        }

        // Acquire
        public static int AcquireAutoGet(byte x)
        {
            // Auto (bit 5), Ai (bit 4), Eq (bit 2), Ch (bit 1) and Fa (bit 0) use the same
            // positions as the InbandQamAcquire setters of the same names, so a byte built with
            // those setters reads back unchanged.
            return GetBit(5, x);
        }
    
        public static int AcquireAiGet(byte x)
        {
            return GetBit(4, x);
        }
    
        public static int AcquireEqGet(byte x)
        {
            return GetBit(2, x);
        }
    
        public static int AcquireChGet(byte x)
        {
            return GetBit(1, x);
        }
    
        public static int AcquireFaGet(byte x)
        {
            // Fa and Stei both read bit 0, so they are only meaningful on two different acquire
            // bytes; Stei belongs to the group with Ct (bit 7) and Ab (bit 3).
            return GetBit(0, x);
        }
    
        public static int AcquireCtGet(byte x)
        {
            return GetBit(7, x);
        }
    
        public static int AcquireAbGet(byte x)
        {
            return GetBit(3, x);
        }
    
        public static int AcquireSteiGet(byte x)
        {
            return GetBit(0, x);
        }
    
        public static int AcquireIDepthGet(byte x)
        {
            // Returns the high nibble as a number from 0 to 15; 0xA6 gives 10.
            return (x & 0xF0) >> 4;
        }
    
        public static int AcquireUmpGet(byte x)
        {
            // Ump (bit 3), Adf (bit 2) and Dfe (bit 1) share a byte with the IDepth nibble,
            // matching the bit positions of the corresponding setters.
            return GetBit(3, x);
        }
    
        public static int AcquireAdfGet(byte x)
        {
            return GetBit(2, x);
        }
    
        public static int AcquireDfeGet(byte x)
        {
            return GetBit(1, x);
        }
    
        public static int AcquireIDepthSet(byte x)
        {
            // Inverse of AcquireIDepthGet: the low nibble moves to bits 7..4, so 0x1A becomes
            // 0xA0, and higher input bits are dropped.
            return (x & 0x0F) << 4;
        }
    
        public static int AcquireUmpSet(byte x)
        {
            return SetBit(3, x);
        }
    
        public static int AcquireAdfSet(byte x)
        {
            return SetBit(2, x);
        }
    
        public static int AcquireDfeSet(byte x)
        {
            return SetBit(1,x);
        }
    
        public static int AcquireOfsSet(byte x)
        {
            // Bit 0 of the same byte that holds IDepth, Ump, Adf and Dfe.
            return SetBit(0,x);
        }
    
        //Inband VSB Setup
        public static int InbandVsbSetupCableSetupCif(byte x)
        {
            // Cif goes to bit 3 and Crf to bit 7 of a cable setup byte, the same positions that
            // InbandSetupCifSet and InbandSetupCrfSet use.
            return (x & 0x01) << 3;
        }
    
        public static int InbandVsbSetupCableSetupCrf(byte x)
        {
            return (x & 0x01) << 7;
        }
    
        public static int InbandVsbSetupCblIfBwInit(byte x)
        {
            // The initial IF bandwidth fills bits 3..0 and the RF bandwidth fills bits 7..4, so
            // the two results can be ORed into one byte in the same way as RfBwSet and IfBwSet.
            return x & 0x0F;
        }
    
        public static int InbandVsbSetupCblRfBwInit(byte x)
        {
            return (x & 0x0F) << 4;
        }
    
        public static int InbandVsbSetupCblDelay(byte x)
        {
            // Masking a byte with 0xFF leaves it unchanged, so this and the other full-byte
            // helpers return x widened to int.
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupCblIfBwTrk(byte x)
        {
            // The tracking bandwidths use the same nibble split as the initial ones.
            return x & 0x0F;
        }
    
        public static int InbandVsbSetupCblRfBwTrk(byte x)
        {
            return (x & 0x0F) << 4;
        }
    
        public static int InbandVsbSetupCblIfTop15_8(byte x)
        {
            // The 15_8 and 7_0 helpers take bytes that have already been split; the caller
            // supplies the high and low halves of each 16-bit setting separately.
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupCblIfTop7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupCblIfFixed15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupCblIfFixed7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupCblRfFixed15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupCblRfFixed7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupGenPurpose15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupGenPurpose7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerSetup1Tif(byte x)
        {
            // Terrestrial setup keeps Tif at bit 3 and Trf at bit 7, the same positions as the
            // cable Cif and Crf fields.
            return (x & 0x01) << 3;
        }
    
        public static int InbandVsbSetupTerSetup1Trf(byte x)
        {
            return (x & 0x01) << 7;
        }
    
        public static int InbandVsbSetupTerIfBwInit(byte x)
        {
            return x & 0x0F;
        }
    
        public static int InbandVsbSetupTerRfBwInit(byte x)
        {
            return (x & 0xFF) << 4;
        }
    
        public static int InbandVsbSetupTerDelay(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerIfBwTrk(byte x)
        {
            return x & 0x0F;
        }
    
        public static int InbandVsbSetupTerRfBwtrk(byte x)
        {
            // Takes the low nibble into bits 7..4, so 0x2C gives 0xC0.
            return (x & 0x0F) << 4;
        }
    
        public static int InbandVsbSetupTerIfTop15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerIfTop7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerIfFixed15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerIfFixed7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerRfFixed15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerRfFixed7_0(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerGenPurpose15_8(byte x)
        {
            return x & 0xFF;
        }
    
        public static int InbandVsbSetupTerGenPurpose7_0(byte x)
        {
            return x & 0xFF;
        }

        private static int Set16Bit15_8(UInt16 x)
        {
            // Returns the high byte of a 16-bit value: 0x1234 gives 0x12.
            return (x & 0xFF00) >> 8;
        }

        private static int Set16Bit7_0(UInt16 x)
        {
            // Returns the low byte: 0x1234 gives 0x34, so the two helpers together split a ushort
            // into the high-byte-first pair used at adjacent setup offsets.
            return x & 0xFF;
        }

        // QAM Setup
        public static int InbandQamAcquireNyqSet(byte x)
        {
            // Two bits placed at positions 7..6; 3 gives 0xC0 and 1 gives 0x40, and bits above bit
            // 1 are ignored.
            return (x & 0x03) << 6;
        }
    
        public static int InbandQamAcquireAutoSet(byte x)
        {
            // Auto, Ai, Eq, Ch and Fa are single-bit fields at bits 5, 4, 2, 1 and 0; with all
            // five set to 1 their OR is 0x37.
            return SetBit(5, x);
        }
    
        public static int InbandQamAcquireAiSet(byte x)
        {
            return SetBit(4, x);
        }
    
        public static int InbandQamAcquireEqSet(byte x)
        {
            return SetBit(2, x);
        }

        public static int InbandQamAcquireChSet(byte x)
        {
            return SetBit(1, x);
        }
    
        public static int InbandQamAcquireFaSet(byte x)
        {
            return SetBit(0, x);
        }
    
        public static int InbandQamAcquireCtSet(byte x)
        {
            // Ct at bit 7, Bps in bits 6..4, Ab at bit 3, Plbw in bits 2..1 and Stei at bit 0
            // together fill all eight bits of one byte.
            return SetBit(7, x);
        }
    
        public static int InbandQamAcquireBpsSet(byte x)
        {
            // Keeps three bits and moves them to 6..4, so 5 gives 0x50 and 9 (binary 1001) gives
            // 0x10.
            return (x & 0x07) << 4;
        }
    
        public static int InbandQamAcquireAbSet(byte x)
        {
            return SetBit(3, x);
        }
    
        public static int InbandQamAcquirePlbwSet(byte x)
        {
            // Two bits moved to 2..1, so 3 gives 0x06.
            return (x & 0x03) << 1;
        }
    
        public static int InbandQamAcquireSteiSet(byte x)
        {
            return SetBit(0, x);
        }
    
        public static int InbandQamAcquireIdepthSet(byte x)
        {
            // Same packing as AcquireIDepthSet; OR it with the Ump, Adf, Dfe and Ofs bits (3, 2,
            // 1, 0) to build the third acquire byte.
            return (x & 0x0F) << 4;
        }
    
        public static int InbandQamAcquireUmpSet(byte x)
        {
            return SetBit(3, x);
        }
    
        public static int InbandQamAcquireAdfSet(byte x)
        {
            return SetBit(2, x);
        }
    
        public static int InbandQamAcquireDfeSet(byte x)
        {
            return SetBit(1, x);
        }
    
        public static int InbandQamAcquireOfsSet(byte x)
        {
            return SetBit(0, x);
        }
    
        public static int InbandSetupCrfSet(byte x)
        {
            // Crf at bit 7 and Cif at bit 3 only use the lowest bit of x, so any even argument
            // clears the field.
            return SetBit(7, x);
        }

        public static int InbandSetupCifSet(byte x)
        {
            return SetBit(3, x);
        }
    
        public static int InbandSetupRfBwInitSet(byte x)
        {
            // Initial and tracking bandwidths share the RfBwSet/IfBwSet nibble split, letting one
            // byte carry an RF and an IF bandwidth.
            return RfBwSet(x);
        }
    
        public static int InbandSetupIfBwInitSet(byte x)
        {
            return IfBwSet(x);
        }
    
        public static int InbandSetupDelaySet(byte x)
        {
            // Full byte; masking with 0xFF returns x unchanged.
            return x & 0xFF;
        }
    
        public static int InbandSetupRfBwTrkSet(byte x)
        {
            return RfBwSet(x);
        }
    
        public static int InbandSetupIfBwTrkSet(byte x)
        {
            return IfBwSet(x);
        }
    
        public static int InbandSetupIfTop15_8Set(UInt16 x)
        {
            // The IfTop, IfFixed and RfFixed pairs split a 16-bit value with Set16Bit15_8 and
            // Set16Bit7_0; for 0xABCD the 15_8 call gives 0xAB and the 7_0 call gives 0xCD.
            return Set16Bit15_8(x);
        }
    
        public static int InbandSetupIfTop7_0Set(UInt16 x)
        {
            return Set16Bit7_0(x);
        }
    
        public static int InbandSetupIfFixed15_8Set(UInt16 x)
        {
            return Set16Bit15_8(x);
        }
    
        public static int InbandSetupIfFixed7_0Set(UInt16 x)
        {
            return Set16Bit7_0(x);
        }
    
        public static int InbandSetupRfFixed15_8Set(UInt16 x)
        {
            return Set16Bit15_8(x);
        }
    
        public static int InbandSetupRfFixed7_0Set(UInt16 x)
        {
            return Set16Bit7_0(x);
        }
    
        public static int InbandSetupGenPurpose15_8Set(byte x)
        {
            return Set16Bit15_8(x);
        }
    
        public static int InbandSetupGenPurpose7_0Set(byte x)
        {
            return Set16Bit7_0(x);
        }
        
        // Annex A symbol rate
        public static byte AnnexASymbolRate1Set(long x)
        {
            // Extracts bits 31..24 of x; only the low 32 bits of the long are used by these four
            // helpers. For 0x12345678 the helpers return 0x12, 0x34, 0x56 and 0x78 in order 1 to
            // 4.
            return (byte)((x & 0xFF000000) >> 24);
        }

        public static byte AnnexASymbolRate2Set(long x)
        {
            return (byte)((x & 0x00FF0000) >> 16);
        }

        public static byte AnnexASymbolRate3Set(long x)
        {
            return (byte)((x & 0x0000FF00) >> 8);
        }

        public static byte AnnexASymbolRate4Set(long x)
        {
            // Lowest byte; with the three helpers above, this covers all four bytes of a 32-bit
            // symbol rate.
            return (byte)(x & 0xFF);
        }

        // Acquire 
        public static byte InbandVsbAcquire1Fa(byte x)
        {
            // Fa takes bit 0, Rfi bit 2, Ntsc bit 3 and Auto bit 5 of the first VSB acquire byte;
            // each keeps only the lowest bit of x.
            return (byte)(x & 0x01);
        }

        public static byte InbandVsbAcquire1Rfi(byte x)
        {
            return (byte)((x & 0x01) << 2);
        }

        public static byte InbandVsbAcquire1Ntsc(byte x)
        {
            return (byte)((x & 0x01) << 3);
        }

        public static byte InbandVsbAcquire1Auto(byte x)
        {
            return (byte)((x & 0x01) << 5);
        }

        public static byte InbandVsbAcquire1Acq(byte x)
        {
            // Two bits placed at 6..5, so 2 gives 0x40 and 3 gives 0x60.
            return (byte)((x & 0x03) << 5);
        }

        public static byte InbandVsbAcquire2Ct(byte x)
        {
            // The second VSB acquire byte uses the same layout as the QAM one: Ct bit 7, Bps bits
            // 6..4, Plbw bits 2..1 and Stei bit 0.
            return (byte)((x & 0x01) << 7);
        }

        public static byte InbandVsbAcquire2Bps(byte x)
        {
            return (byte)((x & 0x07) << 4);
        }

        public static byte InbandVsbAcquire2Plbw(byte x)
        {
            return (byte)((x & 0x03) << 1);
        }

        public static byte InbandVsbAcquire2Stei(byte x)
        {
            return (byte)(x & 0x01);
        }
    
        public static byte InbandVsbAcquire3Ofs(byte x)
        {
            // Bit 0 of the third VSB acquire byte, the same position as InbandQamAcquireOfsSet.
            return (byte)(x & 0x01);
        }

        // Pad Control
        public static byte PadControl2_4AgctselSet(byte x)
        {
            // Two bits placed at 6..5 for Agctsel, while Agcisel goes to 4..3 below; the fields do
            // not overlap, so for example Agctsel 2 (0x40) ORed with Agcisel 2 (0x10) gives 0x50.
            return (byte)((x & 0x03) << 5);
        }

        public static byte PadControl2_4AgciselSet(byte x)
        {
            // Keeps two bits of x and shifts them to 4..3, so 3 gives 0x18.
            return (byte)((x & 0x03) << 3);
        }

    }
}
