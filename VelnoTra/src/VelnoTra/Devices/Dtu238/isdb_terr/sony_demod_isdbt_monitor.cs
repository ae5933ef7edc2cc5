/*
 * Reads ISDB-T reception status from the demodulator over I2C: sync and lock flags, transmission
 * mode and guard value, and the TMCC parameter block. Each public method first checks that the
 * demodulator object is non-null, in the active T/C state and set to ISDB-T. It then writes 0x60
 * to register 0x00 on the SLVT address before reading status registers. ModeGuard and TMCCInfo
 * lock the I2C object, freeze registers and confirm demodulator lock through IsDmdLocked, which
 * reuses SyncStat, before they read. TMCCInfo hands its 13 raw bytes to SetTmccInfo to unpack into
 * fields.
 */
namespace VelnoTra.Devices.Dtu238.isdb_terr
{
    public static class sony_demod_isdbt_monitor
    {
        /// <summary>
        /// Passed to every trace enter and return call in this class, together with the method name
        /// and a fixed number.
        /// </summary>
        private const string SourceFile = "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\isdb_terr\\sony_demod_isdbt_monitor.cs";

        /// <summary>
        /// Reports three flags as 0 or 1 from one status byte. Unlike ModeGuard and TMCCInfo it
        /// takes no lock and does not freeze registers. The ref outputs are written only on
        /// success; on any error they keep the caller's values.
        /// </summary>
        public static sony_result_t SyncStat(sony_demod_t pDemod, ref byte pDmdLockStat, ref byte pTSLockStat, ref byte pUnlockDetected)
        {
            byte[] data = new byte[1];
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SyncStat", "SyncStat", SourceFile, 40);

            if (pDemod == null)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SyncStat", SourceFile, 44);

            // A null object gives ERROR_ARG, while a wrong state or a wrong system both give
            // ERROR_SW_STATE. The same three checks open ModeGuard and TMCCInfo.
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SyncStat", SourceFile, 51);

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SyncStat", SourceFile, 57);

            // Every register read in this class is preceded by this same write of 0x60 to register
            // 0x00.
            if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x60) != sony_result_t.SONY_RESULT_OK)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SyncStat", SourceFile, 63);

            if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x10, data, 1u) != sony_result_t.SONY_RESULT_OK)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SyncStat", SourceFile, 75);

            // Worked example: a status byte of 0x12 has bits 0x10 and 0x02 set, so unlock-detected
            // is 1, demod lock is 1 and TS lock is 0. Other bits of the byte are ignored.
            pUnlockDetected = (byte)((data[0] & 0x10) != 0 ? 1 : 0);
            pDmdLockStat = (byte)((data[0] & 0x02) != 0 ? 1 : 0);
            pTSLockStat = (byte)((data[0] & 0x01) != 0 ? 1 : 0);

            return sony_common.SONY_TRACE_RETURN(result, "SyncStat", SourceFile, 82);
        }

        /// <summary>
        /// Fails with ERROR_HW_STATE, passed up from IsDmdLocked, when the demodulator is not
        /// locked. Neither pMode nor pGuard is written on any error path.
        /// </summary>
        public static sony_result_t ModeGuard(sony_demod_t pDemod, ref sony_isdbt_mode_t pMode, ref sony_isdbt_guard_t pGuard)
        {
            byte[] data = new byte[1];
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("ModeGuard", "ModeGuard", SourceFile, 101);

            if (pDemod == null)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "ModeGuard", SourceFile, 105);

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "ModeGuard", SourceFile, 112);

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "ModeGuard", SourceFile, 118);

            // From here on, every early return after a successful freeze calls SLVT_UnFreezeReg
            // first. A failed freeze returns ERROR_I2C without an unfreeze.
            lock (pDemod.pI2c)
            {
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "ModeGuard", SourceFile, 125);

                // Runs SyncStat inside the held lock and the frozen period, so the lock check and
                // the mode read happen in the same window.
                result = IsDmdLocked(pDemod);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "ModeGuard", SourceFile, 133);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x60) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "ModeGuard", SourceFile, 142);
                }

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x40, data, 1u) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "ModeGuard", SourceFile, 153);
                }

                pDemod.SLVT_UnFreezeReg();

                // Bits 3..2 of register 0x40 select the mode, and the order is not numeric: 0
                // gives MODE_1, 1 gives MODE_3, 2 gives MODE_2 and 3 gives UNKNOWN. Example: 0x06
                // shifted right by 2 and masked with 0x03 is 1, so the result is MODE_3.
                switch ((data[0] >> 2) & 0x03)
                {
                    case 0:
                        pMode = sony_isdbt_mode_t.SONY_ISDBT_MODE_1;
                        break;
                    case 1:
                        pMode = sony_isdbt_mode_t.SONY_ISDBT_MODE_3;
                        break;
                    case 2:
                        pMode = sony_isdbt_mode_t.SONY_ISDBT_MODE_2;
                        break;
                    default:
                        pMode = sony_isdbt_mode_t.SONY_ISDBT_MODE_UNKNOWN;
                        break;
                }
            }

            // The guard is the low two bits cast straight to the enum. For 0x06 that is 2. It is
            // decoded after the unfreeze from the local copy of the byte.
            pGuard = (sony_isdbt_guard_t)(data[0] & 0x03);

            return sony_common.SONY_TRACE_RETURN(result, "ModeGuard", SourceFile, 176);
        }

        /// <summary>
        /// Turns the demod-lock flag into a result code: OK when locked, ERROR_HW_STATE when not.
        /// Any error from SyncStat, including a state or I2C failure, is returned unchanged.
        /// </summary>
        private static sony_result_t IsDmdLocked(sony_demod_t pDemod)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte dmdLock = 0;
            byte tsLock = 0;
            byte unlockDetected = 0;

            sony_common.SONY_TRACE_ENTER("IsDmdLocked", "IsDmdLocked", SourceFile, 188);

            if (pDemod == null)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "IsDmdLocked", SourceFile, 192);

            result = SyncStat(pDemod, ref dmdLock, ref tsLock, ref unlockDetected);
            if (result != sony_result_t.SONY_RESULT_OK)
                return sony_common.SONY_TRACE_RETURN(result, "IsDmdLocked", SourceFile, 198);

            // Only the demod-lock flag decides the result. A TS lock of 0 or a set unlock-detected
            // flag does not make this fail.
            if (dmdLock == 1)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "IsDmdLocked", SourceFile, 203);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "IsDmdLocked", SourceFile, 207);
        }

        /// <summary>
        /// Fills pTMCCInfo only when every step succeeds. On a lock failure it returns the error
        /// and leaves the structure untouched.
        /// </summary>
        public static sony_result_t TMCCInfo(sony_demod_t pDemod, ref sony_isdbt_tmcc_info_t pTMCCInfo)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            // 13 bytes hold 104 bits, of which SetTmccInfo decodes the first 87.
            byte[] data = new byte[13];

            sony_common.SONY_TRACE_ENTER("TMCCInfo", "TMCCInfo", SourceFile, 216);

            if (pDemod == null)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "TMCCInfo", SourceFile, 220);

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "TMCCInfo", SourceFile, 225);

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "TMCCInfo", SourceFile, 231);

            lock (pDemod.pI2c)
            {
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "TMCCInfo", SourceFile, 239);

                result = IsDmdLocked(pDemod);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "TMCCInfo", SourceFile, 246);
                }

                // Here the I2C call's own result code is returned as is, whereas ModeGuard
                // replaces a failed transfer with ERROR_I2C.
                result = pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x60);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "TMCCInfo", SourceFile, 254);
                }

                // One 13-byte read starting at 0x32 keeps the whole TMCC block from a single
                // transfer while the registers are frozen.
                result = pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x32, data, 13u);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "TMCCInfo", SourceFile, 280);
                }

                // Decoding works only on the local buffer, so the registers are released before it
                // runs.
                pDemod.SLVT_UnFreezeReg();

                result = SetTmccInfo(data, ref pTMCCInfo);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "TMCCInfo", SourceFile, 289);
                }
            }

            return sony_common.SONY_TRACE_RETURN(result, "TMCCInfo", SourceFile, 293);
        }

        /// <summary>
        /// Unpacks fixed bit fields in order. The second argument is a start bit and the third a
        /// width. Each field starts where the previous one ended: systemId takes 2 bits from 0,
        /// countDownIndex takes 4 bits from 2, and ewsFlag takes 1 bit at 6.
        /// </summary>
        private static sony_result_t SetTmccInfo(byte[] pData, ref sony_isdbt_tmcc_info_t pTmccInfo)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SetTmccInfo", "SetTmccInfo", SourceFile, 300);

            if (pData == null)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SetTmccInfo", SourceFile, 305);

            pTmccInfo.systemId = (sony_isdbt_system_t)sony_common.BitSplitFromByteArray(pData, 0u, 2u);
            pTmccInfo.countDownIndex = (byte)sony_common.BitSplitFromByteArray(pData, 2u, 4u);
            pTmccInfo.ewsFlag = (byte)sony_common.BitSplitFromByteArray(pData, 6u, 1u);

            // The current-parameters block takes 40 bits, 7 through 46. That is one partial flag
            // plus three layers of 13 bits each: 3 bits of modulation, 3 of coding rate, 3 of
            // interleave length and 4 of segment count.
            pTmccInfo.currentInfo.isPartial = (byte)sony_common.BitSplitFromByteArray(pData, 7u, 1u);
            pTmccInfo.currentInfo.layerA.modulation = (sony_isdbt_modulation_t)sony_common.BitSplitFromByteArray(pData, 8u, 3u);
            pTmccInfo.currentInfo.layerA.codingRate = (sony_isdbt_coding_rate_t)sony_common.BitSplitFromByteArray(pData, 11u, 3u);
            pTmccInfo.currentInfo.layerA.ilLength = (sony_isdbt_il_length_t)sony_common.BitSplitFromByteArray(pData, 14u, 3u);
            pTmccInfo.currentInfo.layerA.segmentsNum = (byte)sony_common.BitSplitFromByteArray(pData, 17u, 4u);
            pTmccInfo.currentInfo.layerB.modulation = (sony_isdbt_modulation_t)sony_common.BitSplitFromByteArray(pData, 21u, 3u);
            pTmccInfo.currentInfo.layerB.codingRate = (sony_isdbt_coding_rate_t)sony_common.BitSplitFromByteArray(pData, 24u, 3u);
            pTmccInfo.currentInfo.layerB.ilLength = (sony_isdbt_il_length_t)sony_common.BitSplitFromByteArray(pData, 27u, 3u);
            pTmccInfo.currentInfo.layerB.segmentsNum = (byte)sony_common.BitSplitFromByteArray(pData, 30u, 4u);
            pTmccInfo.currentInfo.layerC.modulation = (sony_isdbt_modulation_t)sony_common.BitSplitFromByteArray(pData, 34u, 3u);
            pTmccInfo.currentInfo.layerC.codingRate = (sony_isdbt_coding_rate_t)sony_common.BitSplitFromByteArray(pData, 37u, 3u);
            pTmccInfo.currentInfo.layerC.ilLength = (sony_isdbt_il_length_t)sony_common.BitSplitFromByteArray(pData, 40u, 3u);
            pTmccInfo.currentInfo.layerC.segmentsNum = (byte)sony_common.BitSplitFromByteArray(pData, 43u, 4u);

            // The next-parameters block repeats the same 40-bit layout at bits 47 through 86. The
            // last field therefore ends at bit 87, inside the 104 bits read.
            pTmccInfo.nextInfo.isPartial = (byte)sony_common.BitSplitFromByteArray(pData, 47u, 1u);
            pTmccInfo.nextInfo.layerA.modulation = (sony_isdbt_modulation_t)sony_common.BitSplitFromByteArray(pData, 48u, 3u);
            pTmccInfo.nextInfo.layerA.codingRate = (sony_isdbt_coding_rate_t)sony_common.BitSplitFromByteArray(pData, 51u, 3u);
            pTmccInfo.nextInfo.layerA.ilLength = (sony_isdbt_il_length_t)sony_common.BitSplitFromByteArray(pData, 54u, 3u);
            pTmccInfo.nextInfo.layerA.segmentsNum = (byte)sony_common.BitSplitFromByteArray(pData, 57u, 4u);
            pTmccInfo.nextInfo.layerB.modulation = (sony_isdbt_modulation_t)sony_common.BitSplitFromByteArray(pData, 61u, 3u);
            pTmccInfo.nextInfo.layerB.codingRate = (sony_isdbt_coding_rate_t)sony_common.BitSplitFromByteArray(pData, 64u, 3u);
            pTmccInfo.nextInfo.layerB.ilLength = (sony_isdbt_il_length_t)sony_common.BitSplitFromByteArray(pData, 67u, 3u);
            pTmccInfo.nextInfo.layerB.segmentsNum = (byte)sony_common.BitSplitFromByteArray(pData, 70u, 4u);
            pTmccInfo.nextInfo.layerC.modulation = (sony_isdbt_modulation_t)sony_common.BitSplitFromByteArray(pData, 74u, 3u);
            pTmccInfo.nextInfo.layerC.codingRate = (sony_isdbt_coding_rate_t)sony_common.BitSplitFromByteArray(pData, 77u, 3u);
            pTmccInfo.nextInfo.layerC.ilLength = (sony_isdbt_il_length_t)sony_common.BitSplitFromByteArray(pData, 80u, 3u);
            pTmccInfo.nextInfo.layerC.segmentsNum = (byte)sony_common.BitSplitFromByteArray(pData, 83u, 4u);

            return sony_common.SONY_TRACE_RETURN(result, "SetTmccInfo", SourceFile, 381);
        }
    }
}
