/*
 * Reads DVB-C2 reception parameters from the demodulator over its I2C interface: the QAM
 * constellation and LDPC code length of a data or common PLP, the guard interval, and the raw sync
 * and lock status. QAM, SyncStat, LDPCCodeLength and GI first check that the demodulator is in the
 * active state and set to DVB-C2. QAM, LDPCCodeLength and GI then hold a lock on pDemod.pI2c and
 * place their register reads between SLVT_FreezeReg and SLVT_UnFreezeReg. QAM and LDPCCodeLength
 * also call SyncStat and read only when TS lock is reported; for a non-data PLP they call
 * CheckCommonPLPEnable, which may in turn call CheckL1DataReady. Writing register 0x00 selects a
 * register bank, and each helper leaves its own bank selected, so callers select the bank they
 * need again before each read.
 */
using System;

using VelnoTra.Devices.Dtu238.i2c;

namespace VelnoTra.Devices.Dtu238.dvb_cable
{
    /// <summary>
    /// dvb_c2 demodulator driver monitoring items.
    /// </summary>
    public static class sony_demod_dvbc2_monitor
    {
        /// <summary>
        /// Monitor QAM constellation mode on the configured PLP.
        ///         This API can be used in the Normal reception sequence.  
        /// </summary>
        /// <param name="pDemod">
        /// the demodulator instance.
		/// </param>
        /// <param name="type">
        /// the PLP type.
		/// </param>
        /// <param name="pQAM">
        /// the QAM constellation.
		/// </param>
        /// <returns>
        /// SONY_RESULT_OK if successfully.
        ///         Otherwise error codes are returned.
		/// </returns>
        public static sony_result_t QAM(sony_demod_t pDemod, sony_dvbc2_plp_type_t type, ref sony_dvbc2_constellation_t pQAM)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte[] data = new byte[1];
            byte RegAdr = 0x00;

            // Every exit from here on goes through SONY_TRACE_RETURN, and its return value is the
            // code the caller receives.
            sony_common.SONY_TRACE_ENTER("QAM", "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 29);

            // Check argument
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 33);
            }

            // State check
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 40);
            }

            // The system check comes after the state check, and both failures give the same SW
            // state error, so a caller cannot tell from the result which of the two failed.
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 45);
            }
            // The lock is on the shared I2C object, so another thread using the same pDemod.pI2c
            // waits here; SyncStat locks that same object again, and because C# locks are
            // re-entrant for the holding thread, this nested lock does not block.
            lock (pDemod.pI2c)
            {
                // SyncStat fills all three values, but only tslock is used afterwards; the sync
                // state and the unlock flag are discarded.
                byte syncStat = 0;
                byte tslock = 0;
                byte unlockDetected = 0;

                // When the freeze itself fails, the method returns without calling
                // SLVT_UnFreezeReg; every later exit calls it before returning.
                result = pDemod.SLVT_FreezeReg();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 57);
                }

                // SyncStat can fail with the HW state error when the sync state reads 7, but any
                // non-OK result here reaches the caller as the I2C error.
                result = SyncStat(pDemod, ref syncStat, ref tslock, ref unlockDetected);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 64);
                }

                // A TS lock flag of zero stops the read with the SW state error, so a
                // constellation is reported only while the stream is locked.
                if (!Convert.ToBoolean(tslock))
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 71);
                }

                // Grouped and normal data PLPs read register 0x16, and any other type reads 0x19
                // after passing CheckCommonPLPEnable. Neither SyncStat, which leaves bank 0x20
                // selected, nor that helper, which leaves bank 0x50 selected, leaves bank 0x52 in
                // place, so bank 0x52 must be selected again before RegAdr is read.
                if (type == sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_GROUPED_DATA || type == sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_NORMAL_DATA)
                {
                    RegAdr = 0x16;
                }
                else
                {
                    RegAdr = 0x19;
                    // CheckCommonPLPEnable changes banks itself, and its error code, HW state or
                    // I2C, is passed on unchanged after the registers are unfrozen.
                    result = CheckCommonPLPEnable(pDemod);
                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        pDemod.SLVT_UnFreezeReg();
                        return sony_common.SONY_TRACE_RETURN(result, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 94);
                    }
                }

                // Slave Bank Select
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x52) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 102);
                }

                // QAM
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, RegAdr, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 109);
                }

                // Bits 6 to 4 hold the constellation code, so the value ranges from 0 to 7; for
                // example a register value of 0x35 masks to 0x30 and shifts to 3, which is then
                // cast directly to the constellation enum.
                pQAM = (sony_dvbc2_constellation_t)((data[0] & 0x70) >> 4);

                // pQAM is written only on this success path; after any earlier return it keeps the
                // value the caller passed in.
                pDemod.SLVT_UnFreezeReg();
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "QAM", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 117);
        }

        /// <summary>
        /// Demodulator Sync State.
        ///         This API can read SyncStat, TSLockStat, and UnlockDetected.
        ///         This API can be used when the demodulator driver is Active state.
        /// </summary>
        /// <param name="pDemod">
        /// the demodulator instance.
		/// </param>
        /// <param name="pSyncStat">
        /// Demodulator Sync State.
		/// </param>
        /// <param name="pTSLockStat">
        /// the TS lock status.
		/// </param>
        /// <param name="pUnlockDetected">
        /// the unlock status.
		/// </param>
        /// <returns>
        /// SONY_RESULT_OK if successfully.
        ///         Otherwise error codes are returned.
		/// </returns>
        public static sony_result_t SyncStat(sony_demod_t pDemod, ref byte pSyncStat, ref byte pTSLockStat, ref byte pUnlockDetected)
        {
            // This method checks its own arguments and state, so it can be called on its own as
            // well as from inside QAM and LDPCCodeLength.
            sony_common.SONY_TRACE_ENTER("SyncStat", "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 147);

            // Check argument
            if (pDemod == null)
            {
                // On every early return, including a failed I2C access, the three ref outputs keep
                // the values the caller passed in.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 151);
            }

            // State check
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 158);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 164);
            }

            // This method does not freeze or unfreeze registers. Called on its own, it reads bank
            // 0x20 as the register currently stands; called from QAM or LDPCCodeLength, it runs
            // inside their freeze.
            lock (pDemod.pI2c)
            {
                // Slave Bank Select
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x20) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 172);
                }

                // HIL_SYNC_STAT
                byte[] data = new byte[1];
                // Register 0x10 of bank 0x20 packs all three outputs into one byte: bits 2 to 0
                // hold the sync state, bit 5 the TS lock flag and bit 4 the unlock flag.
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x10, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 185);
                }

                // set sync status and ts lock status and unlock change
                pSyncStat = (byte)(data[0] & 0x07);
                // Each flag is reduced to 0 or 1. For example, a read of 0x26 gives sync state 6,
                // TS lock 1 and unlock 0, and a read of 0x37 gives 7, 1 and 1.
                pTSLockStat = (byte)((Convert.ToBoolean(data[0] & 0x20)) ? 1 : 0);
                pUnlockDetected = (byte)((Convert.ToBoolean(data[0] & 0x10)) ? 1 : 0);
            }

            // PSL = WANT or TPSL = WANT FAIL
            if (pSyncStat == 7)
            {
                // The outputs are already written when state 7 is found, so the caller receives
                // the HW state error along with valid flag values; for example, a read of 0x37
                // still sets TS lock to 1.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 196);
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "SyncStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 199);
        }

        #region internal functions

        /// <summary>
        /// Check Common PLP Enable.
        /// </summary>
        /// <param name="pDemod"></param>
        /// <returns></returns>
        public static sony_result_t CheckCommonPLPEnable(sony_demod_t pDemod)
        {
            // This helper takes no lock and does no freeze of its own; QAM and LDPCCodeLength call
            // it from inside their lock and freeze, and it leaves bank 0x50 selected when it
            // returns after its bank 0x50 reads.
            byte[] data = new byte[1];

            sony_common.SONY_TRACE_ENTER("CheckCommonPLPEnable", "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 215);

            // Slave Bank Select
            if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x50) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 225);
            }

            // Bit 0 of register 0x6E in bank 0x50 chooses between two checks. When the bit is set,
            // bit 6 of 0x68 alone decides the result; when it is clear, the L1-D data must be
            // ready and bit 6 of 0x48 decides.
            if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x6E, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 230);
            }
            // For example, 0x6E reading 0x01 with 0x68 reading 0x40 gives OK, while 0x68 reading
            // 0x00 gives the HW state error; in both cases CheckL1DataReady is never consulted.
            if (Convert.ToBoolean(data[0] & 0x01))
            {
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x68, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 242);
                }

                if (Convert.ToBoolean(data[0] & 0x40))
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 248);
                }
                else
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 252);
                }
            }

            // Check L1-D data ready
            var data_ready = CheckL1DataReady(pDemod);
            // Any failure from CheckL1DataReady, whether I2C or HW state, is returned as it is,
            // and the 0x48 read is skipped.
            if (data_ready != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(data_ready, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 262);
            }

            // Slave Bank Select
            if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x50) != sony_result_t.SONY_RESULT_OK)
            {
                // CheckL1DataReady switches to bank 0x52 and back, so bank 0x50 is selected again
                // here; the 0x48 read then does not depend on which bank that helper leaves
                // selected.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 269);
            }


            //Check Common PLP
            if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x48, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 278);
            }

            // Only bit 6 of 0x48 counts: 0x41 passes, and 0x3F fails with the HW state error.
            if (Convert.ToBoolean(data[0] & 0x40))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 284);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "CheckCommonPLPEnable", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 288);
        }


        /// <summary>
        /// Check L1-D data ready
        /// </summary>
        /// <param name="pDemod"></param>
        /// <returns></returns>
        public static sony_result_t CheckL1DataReady(sony_demod_t pDemod)
        {
            // This helper reads bit 0 of register 0x1F in bank 0x52 into data and bit 0 of 0xC4 in
            // bank 0x50 into data_bl. It uses two buffers because both flags are tested together
            // after the second read, and it leaves bank 0x50 selected once both reads succeed.
            byte[] data = new byte[1];
            byte[] data_bl = new byte[1];

            sony_common.SONY_TRACE_ENTER("CheckL1DataReady", "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 301);

            // Slave Bank Select
            if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x52) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 307);
            }

            //	Check L1-D data ready for Google
            if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x1f, data, 1) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 316);
            }

            // Slave Bank Select
            if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x50) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 321);
            }

            // Read Data Ready Flag.
            if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0xC4, data_bl, 1) != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 330);
            }
            // Data ready for Google and Data ready for Blanche.
            if (Convert.ToBoolean(data[0] & 0x01) && Convert.ToBoolean(data_bl[0] & 0x01))
            {
                // For example, 0x1F reading 0x01 and 0xC4 reading 0x03 passes, while 0x1F reading
                // 0x00 fails whatever 0xC4 holds.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 335);
            }

            // A not-ready result uses the HW state error, the same code CheckCommonPLPEnable
            // returns when its PLP bit is clear, so its callers see one code for both cases.
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "CheckL1DataReady", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 338);
        }


        /// <summary>
        /// Monitor LDPC code length on the configured PLP.
	    ///     	This API can be used in the Normal reception sequence.
        /// </summary>
        /// <param name="pDemod">
        /// the demodulator instance.
		/// </param>
        /// <param name="type">
        /// the PLP type.
		/// </param>
        /// <param name="pCodeLength">
        /// the LDPC code length.
		/// </param>
        /// <returns>
        /// SONY_RESULT_OK if successfully.
        ///         Otherwise error codes are returned.
		/// </returns>
        public static sony_result_t LDPCCodeLength(sony_demod_t pDemod, sony_dvbc2_plp_type_t type, ref sony_dvbc2_ldpc_code_length_t pCodeLength)
        {
            // cc refers to the same object as pDemod.pI2c and serves only as the lock target
            // below; register access still goes through pDemod.pI2c, so this method shares the
            // lock used by QAM and GI.
            sony_i2c_t cc = pDemod.pI2c;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte[] data = new byte[1];
            byte RegAdr = 0x00;

            sony_common.SONY_TRACE_ENTER("sony_demod_dvbc2_monitor_LDPCCodeLength", "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 351);

            // State check
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 358);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 364);
            }

            lock (cc)
            {
                byte syncStat = 0;
                byte tslock = 0;
                byte unlockDetected = 0;


                // The freeze and unfreeze follow the same rule as in QAM: a failed freeze returns
                // without an unfreeze, and every later exit unfreezes first.
                result = pDemod.SLVT_FreezeReg();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 376);
                }

                // Unlike QAM, this method passes a failing SyncStat result through unchanged, so a
                // sync state of 7 reaches the caller as the HW state error.
                result = SyncStat(pDemod, ref syncStat, ref tslock, ref unlockDetected);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 383);
                }

                // Here a missing TS lock is reported as the HW state error, while QAM reports the
                // same case as the SW state error.
                if (!Convert.ToBoolean(tslock))
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 390);
                }

                // Data PLPs read 0x15, and any other type reads 0x18 after CheckCommonPLPEnable;
                // each address is one below the one QAM reads for the same PLP type, and bank 0x52
                // is selected again first for the same reason as in QAM.
                if (type == sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_GROUPED_DATA || type == sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_NORMAL_DATA)
                {
                    RegAdr = 0x15;
                }
                else
                {
                    RegAdr = 0x18;
                    result = CheckCommonPLPEnable(pDemod);
                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        pDemod.SLVT_UnFreezeReg();
                        return sony_common.SONY_TRACE_RETURN(result, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 413);
                    }
                }

                // Slave Bank Select
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x52) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 421);
                }
                // LDPC code length
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, RegAdr, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 428);
                }
                // Only bit 4 is kept, which gives 0 or 1: 0x1A masks to 0x10 and shifts to 1,
                // while 0x0A gives 0. The value is cast directly to the code length enum.
                pCodeLength = (sony_dvbc2_ldpc_code_length_t)((data[0] & 0x10) >> 4);

                // pCodeLength is set only here, after every check and read has succeeded.
                pDemod.SLVT_UnFreezeReg();
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "LDPCCodeLength", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 436);
        }

        /// <summary>
        /// Check GI
        /// </summary>
        /// <param name="pDemod"></param>
        /// <param name="pGI"></param>
        /// <returns></returns>
        public static sony_result_t GI(sony_demod_t pDemod, ref sony_dvbc2_l1_gi_t pGI)
        {
            // data_bl holds the 0x6E byte whose bit 0 picks the source register, and data holds
            // the byte whose bit 4 gives the guard interval.
            byte[] data = new byte[1];
            byte[] data_bl = new byte[1];
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("GI", "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 446);

            // State check
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 452);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 458);
            }

            // Like QAM and LDPCCodeLength, this method locks the bus, so the freeze and
            // the bank selects are serialised against other users of pDemod.pI2c here.
            lock (pDemod.pI2c)
            {
            // GI takes no PLP type and does not call SyncStat, so unlike QAM and LDPCCodeLength it
            // does not need TS lock before reading.
            result = pDemod.SLVT_FreezeReg();
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 464);
            }

            // Slave Bank Select
            if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x50) != sony_result_t.SONY_RESULT_OK)
            {
                pDemod.SLVT_UnFreezeReg();
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 471);
            }

            // Bit 0 of 0x6E, the same flag CheckCommonPLPEnable tests first, decides the source:
            // when it is set the guard interval comes from 0x55 directly, and when it is clear it
            // comes from 0x15 once the L1-D data is confirmed ready.
            if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x6E, data_bl, (uint)data_bl.Length) != sony_result_t.SONY_RESULT_OK)
            {
                pDemod.SLVT_UnFreezeReg();
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 482);
            }

            if (Convert.ToBoolean(data_bl[0] & 0x01))
            {
                // Common PLP
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x55, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 495);
                }

                // A set bit 4 means 1/64 and a clear bit means 1/128; for example, 0x55 reading
                // 0x12 gives 1/64 and 0x02 gives 1/128.
                if (Convert.ToBoolean(data[0] & 0x10))
                {
                    pGI = sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_1_64;
                }
                else
                {
                    pGI = sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_1_128;
                }
            }
            else
            {
                // Check L1-D data ready
                result = CheckL1DataReady(pDemod);
                // A not-ready or I2C failure is returned unchanged after the registers are
                // unfrozen, and pGI keeps the value the caller passed in. Because CheckL1DataReady
                // changes banks, bank 0x50 is selected again before the next read.
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 514);
                }


                // Slave Bank Select
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x50) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 522);
                }

                // L1-D
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x15, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    // This 0x15 read happens in bank 0x50, while LDPCCodeLength reads its 0x15
                    // after selecting bank 0x52, so the two reads address different banks.
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 532);
                }
                // The same bit 4 rule applies as in the other branch, so both sources give only
                // the two guard interval values.
                if (Convert.ToBoolean(data[0] & 0x10))
                {
                    pGI = sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_1_64;
                }
                else
                {
                    pGI = sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_1_128;
                }
            }
            // Both branches reach this single unfreeze, so the freeze taken above is released on
            // success, while every error path releases it before returning.
            pDemod.SLVT_UnFreezeReg();
            }


            // result is OK at this point: it starts as OK and is reassigned only by SLVT_FreezeReg
            // and CheckL1DataReady, and any failure from either has already returned.
            return sony_common.SONY_TRACE_RETURN(result, "GI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_monitor.cs", 548);
        }
        #endregion
    }
}
