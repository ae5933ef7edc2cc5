/*
 * Configures and reads the ISDB-T advanced monitors of a demodulator over I2C: which tap feeds the
 * IQ monitor, whether CIR capture is on and in which mode, single IQ samples and CIR powers at a
 * chosen index, and the valid index and delay ranges for both. Every register access here first
 * writes 0x11 to register 0x00, and each sequence runs inside a lock on the demodulator's I2C
 * object, so threads that lock the same object cannot interleave their steps. IQ and CIR write an
 * index through registers 0x98 and 0x9A, then poll 0x9B until bit 0x40 is set. IQRange and
 * CIRRange combine the mode from ModeGuard with the register state that SetIQTap and SetCIR write,
 * and CIRCalculate uses CIRRange and the cnum-to-delay conversion to normalize a power array the
 * caller captured with CIR. The setters accept the active or sleep state, while the sampling and
 * range methods require the active state with the ISDB-T system; failures come back as result
 * codes, not exceptions.
 */
using System;
using VelnoTra.Devices.Dtu238;
using VelnoTra.Devices.Dtu238.i2c;
using VelnoTra.Devices.Dtu238.config;
using VelnoTra.Devices.Dtu238.lib;

namespace VelnoTra.Devices.Dtu238.isdb_terr
{
    /// <summary>
    /// Holds no state of its own; all device state is read from or written to the demodulator
    /// object passed to each method.
    /// </summary>
    public static class sony_demod_isdbt_adv_monitor
    {
        /// <summary>
        /// IQ and CIR also use this value as their retry count, so a sample read makes at most 10
        /// register reads with a 10 ms sleep after each miss, about 100 ms before giving up.
        /// </summary>
        const int POLL_PERIOD = 10;        /**< Duration between checks in ms */

        const int SONY_DEMOD_ISDBT_ADV_MONITOR_IQ_TIMEOUT = 100;     /**< IQ monitor timeout in [ms] */
        const int SONY_DEMOD_ISDBT_ADV_MONITOR_CSI_TIMEOUT = 100;   /**< CSI monitor timeout in [ms] */
        const int SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_TIMEOUT = 100;    /**< CIR monitor timeout in [ms] */
        /// <summary>
        /// This is the floor for CIR powers and the sentinel for no usable power: CIR returns it
        /// when the raw value is zero, and CIRCalculate starts its maximum search from it and clips
        /// normalized powers to it.
        /// </summary>
        const int SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000 = -50000;  /**< CIR power clip value [dB/1000] */


        /// <summary>
        /// Selects the IQ monitor tap by writing the tap enum into register 0x97; IQRange later
        /// reads the same bits back to choose which point table applies.
        /// </summary>
        public static sony_result_t SetIQTap(sony_demod_t pDemod,
                                                             sony_demod_isdbt_adv_iq_tsel_t tSel)
        {
            sony_common.SONY_TRACE_ENTER("SetIQTap");

            if (pDemod==null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Unlike the sampling methods, this accepts SLEEP_T_C as well as ACTIVE_T_C and does
            // not check that the system is ISDB-T.
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C &&
                pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // The tap value occupies bits 1 to 3, matching the (data & 0x0E) >> 1 decode in
            // IQRange; for example, an enum value of 1 is written as 0x02. The whole byte is
            // written, so bit 0 and bits 4 to 7 of 0x97 are set to zero.
            byte data = (byte)((int)tSel << 1);
            // The lock keeps the 0x00 write and the following register write together for any
            // thread that locks the same I2C object.
            lock(pDemod.pI2c)
            {
                
                // The 0x00 = 0x11 write comes first in every register sequence in this class; each
                // later access in the block follows it without a gap.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x97, data) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Sets the IQ tap to the equalizer output (EQOUT) through SetIQTap and returns that call's
        /// result; the state check here repeats the one inside SetIQTap.
        /// </summary>
        public static sony_result_t SetEsNo(sony_demod_t pDemod,
                                                            byte enable)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;         /**< Result of function */

            sony_common.SONY_TRACE_ENTER("SetEsNo");

            if (pDemod==null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C &&
                pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            result = SetIQTap(pDemod, sony_demod_isdbt_adv_iq_tsel_t.SONY_DEMOD_ISDBT_ADV_IQ_TSEL_DMD_EQOUT);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Writes the CIR enable flag and the CIR mode as two consecutive bytes starting at
        /// register 0xC3; CIRStat reads back the same two bytes.
        /// </summary>
        public static sony_result_t SetCIR(sony_demod_t pDemod, byte enable, sony_demod_isdbt_adv_cir_mode_t mode)
        {
            sony_common.SONY_TRACE_ENTER("SetCIR");

            if (pDemod==null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C &&
                pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            byte[] data = new byte[2];
            // Convert.ToBoolean on a byte is true for any non-zero value, so any non-zero enable
            // argument is stored as 1 and zero is stored as 0.
            data[0] = (byte)((Convert.ToBoolean(enable)) ? 1 : 0);
            // NORMAL is stored as 0 and every other mode as 1; CIRRange divides the index range by
            // 8 only when the stored mode reads back as NORMAL.
            data[1] = (byte)((mode == sony_demod_isdbt_adv_cir_mode_t.SONY_DEMOD_ISDBT_ADV_CIR_MODE_NORMAL) ? 0x00 : 0x01);

            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                // A single two-byte write fills 0xC3 and the register after it, so the enable and
                // mode bits are updated in one transfer.
                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0xC3, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Reads one IQ sample at a given point: it sets the point, polls the ready bit, and
        /// decodes the two 10-bit signed fields into pI and pQ. On timeout, pI and pQ are left
        /// unchanged and ERROR_TIMEOUT is returned.
        /// </summary>
        public static sony_result_t IQ(sony_demod_t pDemod, UInt16 point, ref short pI, ref short pQ)
        {
            byte retry = 0x00;                    /**< Number of retries */ 
            sony_result_t result = sony_result_t.SONY_RESULT_OK;  /**< Result of function */

            sony_common.SONY_TRACE_ENTER("IQ");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            // The lock covers the point write as well as the polling reads, so no thread locking
            // the same object can move the point between the write and the read; C# locks are
            // re-entrant, so the nested lock in SetIQPoint does not block.
            lock(pDemod.pI2c)
            {
                result = SetIQPoint(pDemod, point);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                // The loop makes up to POLL_PERIOD (10) attempts; result is set to ERROR_TIMEOUT
                // on each miss and replaced by OK only when a read finds the ready bit.
                for (retry = 0; retry < POLL_PERIOD; retry++)
                {
                    byte[] data = new byte[5];

                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT,0x9B, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                    }

                    // Bit 0x40 of the first byte at 0x9B decides whether the remaining four bytes
                    // are used; a zero bit leads to a 10 ms sleep and another read.
                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        // Each value is 10 bits: the low two bits of one byte as bits 8 to 9 and
                        // the next byte as bits 0 to 7. For example, 0x02 and 0x10 give 0x210,
                        // which Convert2SComplement receives with a width of 10.
                        pI =(short)sony_common.Convert2SComplement((uint)((data[1] & 0x03) << 8) | (data[2]), 10);
                        pQ = (short)sony_common.Convert2SComplement((uint)((data[3] & 0x03) << 8) | (data[4]), 10);

                        result = sony_result_t.SONY_RESULT_OK;
                        break;
                    }
                    else
                    {
                        result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                        sony_common.SONY_SLEEP((uint)POLL_PERIOD);
                    }
                }
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Writes a 13-bit point index to registers 0x98 and 0x99, then writes 0x01 to 0x9A; IQ
        /// calls this before polling 0x9B.
        /// </summary>
        static sony_result_t SetIQPoint(sony_demod_t pDemod, UInt16 point)
        {
            sony_common.SONY_TRACE_ENTER("SetIQPoint");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            byte[] data = new byte[2];
            // Only bits 8 to 12 of the point survive the mask, so indexes above 8191 wrap. For
            // example, point 5616 (0x15F0) is written as 0x15 then 0xF0.
            data[0] = (byte)((point & 0x1F00)>> 8);
            data[1] = (byte)(point & 0x00FF);

            lock(pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0x98, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x9A, 0x01) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Returns the valid IQ point range for the current mode and the tap held in register 0x97.
        /// Two ranges are returned so that the partial-reception band can be cut out; when only one
        /// range applies, the second pair copies the first.
        /// </summary>
        public static sony_result_t IQRange(sony_demod_t pDemod,
                                                            sony_cn_dtv_demod_adv_isdbt_iq_range_t range,
                                                            ref UInt16 pMinPoint,
                                                            ref UInt16 pMaxPoint,
                                                            ref UInt16 pMinPoint2,
                                                            ref UInt16 pMaxPoint2)
        {
            // Row 0 gives the last point for the FFTOUT tap and row 1 for the EQOUT tap, with
            // columns ordered by mode. For example, mode 2 allows 0 to 4095 on FFTOUT and 0 to
            // 2808 on EQOUT.
            ushort[,] maxPoints = { { 2047, 4095, 8191 }, { 1404, 2808, 5616 } };   /**< Max points */
            sony_result_t result = sony_result_t.SONY_RESULT_OK;    /**< Result of function */

            sony_common.SONY_TRACE_ENTER("IQRange");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            //EQPoints array index [0] = SONY_ISDBT_MODE_1, [1] = SONY_ISDBT_MODE_2, [2] = SONY_ISDBT_MODE_3
            sony_isdbt_mode_t mode = sony_isdbt_mode_t.SONY_ISDBT_MODE_1;
            sony_isdbt_guard_t guard = sony_isdbt_guard_t.SONY_ISDBT_GUARD_1_4;
            sony_demod_isdbt_adv_iq_tsel_t tsel;
            byte[] data = new byte[1];

            // The mode and guard defaults are overwritten by ModeGuard; only mode is used
            // afterwards.
            result = sony_demod_isdbt_monitor.ModeGuard(pDemod, ref mode, ref guard);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Rejects any mode above MODE_3, including an unknown mode, so the (ushort)mode casts
            // below index only columns 0 to 2 of the tables.
            if (mode > sony_isdbt_mode_t.SONY_ISDBT_MODE_3)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
            }

            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x97, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }
            //Look up tsel
            tsel = (sony_demod_isdbt_adv_iq_tsel_t )((data[0] & 0x0E) >> 1);
            // Only the tap matters for the FFTOUT case, where range is ignored; for EQOUT, range
            // selects the full, partial or exclude-partial split.
            sony_demod_isdbt_adv_iq_tsel_t tmpTSel = tsel;
            switch (tmpTSel)
            {
                case sony_demod_isdbt_adv_iq_tsel_t.SONY_DEMOD_ISDBT_ADV_IQ_TSEL_DMD_FFTOUT:
                    pMinPoint = 0;
                    pMaxPoint = maxPoints[0, (ushort)mode];
                    pMinPoint2 = pMinPoint;
                    pMaxPoint2 = pMaxPoint;
                    break;

                case sony_demod_isdbt_adv_iq_tsel_t.SONY_DEMOD_ISDBT_ADV_IQ_TSEL_DMD_EQOUT:
                    // For FULL, the second range repeats the first, so a caller that iterates both
                    // pairs covers the points twice.
                    if (range == sony_cn_dtv_demod_adv_isdbt_iq_range_t.SONY_CN_DTV_DEMOD_ADV_ISDBT_IQ_RANGE_FULL)
                    {
                        pMinPoint = 0;
                        pMaxPoint = maxPoints[1, (ushort)mode];
                        pMinPoint2 = pMinPoint;
                        pMaxPoint2 = pMaxPoint;
                    }
                    else
                    {
                        //Partial reception point
                        sony_isdbt_tmcc_info_t tmccInfo = default(sony_isdbt_tmcc_info_t);                    /**< TMCC information from demodulator */
                        // Each row holds the first and last partial-reception point for one mode.
                        // For example, mode 1 covers points 648 to 755.
                        ushort[,] ptPoints = { { 648, 755 }, { 1296, 1511 }, { 2592, 3023 } };         /**< Partial reception IQ points (SONY_ISDBT_MODE_X) */

                        result = sony_demod_isdbt_monitor.TMCCInfo(pDemod, ref tmccInfo);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        if( range == sony_cn_dtv_demod_adv_isdbt_iq_range_t.SONY_CN_DTV_DEMOD_ADV_ISDBT_IQ_RANGE_PARTIAL)
                        {
                            // PARTIAL needs isPartial to equal exactly 1 and returns
                            // ERROR_HW_STATE otherwise, while EXCLUDE_PARTIAL below treats any
                            // non-zero value as partial.
                            if (tmccInfo.currentInfo.isPartial == 1)
                            {
                                pMinPoint = ptPoints[(ushort)mode, 0];
                                pMaxPoint = ptPoints[(ushort)mode, 1];
                                pMinPoint2 = pMinPoint;
                                pMaxPoint2 = pMaxPoint;
                            }
                            else
                            {
                                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
                            }
                        }
                        else if (range == sony_cn_dtv_demod_adv_isdbt_iq_range_t.SONY_CN_DTV_DEMOD_ADV_ISDBT_IQ_RANGE_EXCLUDE_PARTIAL)
                        {
                            if (Convert.ToBoolean(tmccInfo.currentInfo.isPartial))
                            {
                                pMinPoint = 0;
                                // The two ranges sit either side of the partial band. For example,
                                // in mode 1 they are 0 to 647 and 756 to 1404.
                                pMaxPoint = (ushort)(ptPoints[(ushort)mode, 0] - 1);
                                pMinPoint2 = (ushort)(ptPoints[(ushort)mode, 1] + 1);
                                pMaxPoint2 = maxPoints[1, (ushort)mode];
                            }
                            else
                            {
                                pMinPoint = 0;
                                pMaxPoint = maxPoints[1, (ushort)mode];
                                pMinPoint2 = pMinPoint;
                                pMaxPoint2 = pMaxPoint;
                            }
                        }
                        else
                        {
                            // Any range value other than FULL, PARTIAL or EXCLUDE_PARTIAL with the
                            // EQOUT tap ends here, and the output parameters keep their previous
                            // values.
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
                        }
                    }
                    break;

                // A tap value other than FFTOUT or EQOUT in register 0x97 has no point table, so
                // no outputs are written.
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER);
            }
            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Computes the CIR index range and its delay span in ns for the current mode, bandwidth
        /// and CIR mode. The minimum index is always 0; the maximum comes from maxcnums, reduced
        /// when the CIR mode is NORMAL.
        /// </summary>
        public static sony_result_t CIRRange(sony_demod_t pDemod,
                                                             ref UInt16 pMinCnum,
                                                             ref UInt16 pMaxCnum,
                                                             ref Int32 pMinDelayNs,
                                                             ref Int32 pMaxDelayNs)
        {
            UInt32[] maxcnums = { 511, 1023, 2047 };      /**< MaxCnum array index [0] = SONY_ISDBT_MODE_1 , [1] = SONY_ISDBT_MODE_2 , [2] = SONY_ISDBT_MODE_3 */
            sony_result_t result = sony_result_t.SONY_RESULT_OK;    /**< Result of function */

            sony_common.SONY_TRACE_ENTER("CIRRange");
            if (pDemod == null)
            {

                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            sony_isdbt_mode_t mode = sony_isdbt_mode_t.SONY_ISDBT_MODE_UNKNOWN;                /**< Used mode */
            sony_isdbt_guard_t guard = sony_isdbt_guard_t.SONY_ISDBT_GUARD_UNKNOWN;             /**< Used guard */
            byte enable = 0;
            sony_demod_isdbt_adv_cir_mode_t smallDelayMode = sony_demod_isdbt_adv_cir_mode_t.SONY_DEMOD_ISDBT_ADV_CIR_MODE_NORMAL;

            result = sony_demod_isdbt_monitor.ModeGuard(pDemod, ref mode, ref guard);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            if (mode > sony_isdbt_mode_t.SONY_ISDBT_MODE_3)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
            }

            result = CIRStat(pDemod, ref enable, ref smallDelayMode);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // NORMAL mode keeps one eighth of the table value, using integer division: mode 1
            // gives 511 / 8 = 63, mode 2 gives 127 and mode 3 gives 255.
            pMaxCnum = (ushort)maxcnums[(ushort)mode];
            if (smallDelayMode == sony_demod_isdbt_adv_cir_mode_t.SONY_DEMOD_ISDBT_ADV_CIR_MODE_NORMAL)
            {
                pMaxCnum = (ushort)(pMaxCnum / 8);
            }

            pMinCnum = 0;
            // Both delays use pMaxCnum as the scale. For example, with mode 1, NORMAL and 6 MHz,
            // index 0 converts to -40687 ns and index 63 converts to 42000 ns.
            result = monitorISDBT_CIRCnumToDelayNs(pDemod, pMinCnum, pMaxCnum, mode, ref pMinDelayNs);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            result = monitorISDBT_CIRCnumToDelayNs(pDemod, pMaxCnum, pMaxCnum, mode, ref pMaxDelayNs);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Reads the two bytes SetCIR wrote at 0xC3 and returns bit 0 of each. The second bit is
        /// cast straight to the mode enum, so the enum's numeric values must match the 0 and 1 that
        /// SetCIR writes.
        /// </summary>
        public static sony_result_t CIRStat(sony_demod_t pDemod,
                                                            ref byte pEnable,
                                                            ref sony_demod_isdbt_adv_cir_mode_t pMode)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;  /**< Result of function */

            sony_common.SONY_TRACE_ENTER("CIRStat");

            if (pDemod==null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C &&
                pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            byte[] data = new byte[2];
            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0xC3, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }
            pEnable = (byte)(data[0] & 0x01);
            pMode = (sony_demod_isdbt_adv_cir_mode_t)(data[1] & 0x01);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Converts a CIR index to a delay in ns relative to the middle index of a range whose
        /// largest index is cnumMax. The result is negative below the middle and positive above it,
        /// scaled by a per-mode, per-bandwidth constant.
        /// </summary>
        static sony_result_t monitorISDBT_CIRCnumToDelayNs(sony_demod_t pDemod,
                                                                    UInt16 cnum,
                                                                    UInt16 cnumMax,
                                                                    sony_isdbt_mode_t mode,
                                                                    ref Int32 pDelayNs)
        {
            // Rows are modes 1 to 3 and columns are ordered 8, 7 and 6 MHz, as the switch below
            // picks them; each row doubles the one before it.
            uint[,] denominator = { { 189000, 216000, 252000 }, { 378000, 432000, 504000 }, { 756000, 864000, 1008000 } };     /**< Denominator value */
            sony_result_t result = sony_result_t.SONY_RESULT_OK;    /**< Result of function */

            sony_common.SONY_TRACE_ENTER("monitorISDBT_CIRCnumToDelayNs");

            if (pDemod==null|| cnumMax ==0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if( mode > sony_isdbt_mode_t.SONY_ISDBT_MODE_3)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
            }

            uint bw = 0;
            ushort midcnumMax = 0;
            // Only 6, 7 and 8 MHz are handled; any other bandwidth returns ERROR_NOSUPPORT without
            // writing pDelayNs.
            switch (pDemod.bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                    bw = denominator[(ushort)mode, 2];
                    break;
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                    bw = denominator[(ushort)mode, 1];
                    break;
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    bw = denominator[(ushort)mode, 0];
                    break;
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // The middle index is (cnumMax + 1) / 2 - 1; for example, cnumMax 63 gives 31.
            midcnumMax = (ushort)(((int)cnumMax + 1) / 2 - 1);
            // Subtracting two ushort values yields an int in C#, so indexes below the middle give
            // a negative offset instead of wrapping.
            pDelayNs = (int)(cnum - midcnumMax);
            // The offset is multiplied by (bw + 1) / 3 in integer arithmetic; for example, 252000
            // gives 84000 and 189000 gives 63000.
            pDelayNs = (pDelayNs * (int)(((int)bw + 1) / 3));
            // Adding half of (cnumMax + 1) before dividing rounds positive values to the nearest
            // integer, while C# truncation toward zero applies to negative ones. For example,
            // index 0 with cnumMax 63 at 6 MHz gives (-2604000 + 32) / 64 = -40687.
            pDelayNs = (pDelayNs + ((int)cnumMax + 1) / 2) / ((int)cnumMax + 1);

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Reads one CIR power at index cnum in dB/1000 through the same index registers and ready
        /// bit as IQ, but reads seven bytes from 0x9B. On timeout, pPower is left unchanged and
        /// ERROR_TIMEOUT is returned.
        /// </summary>
        public static sony_result_t CIR(sony_demod_t pDemod, ushort cnum, ref int pPower)
        {
            byte retry = 0x00;                    /**< Number of retries */
            sony_result_t result = sony_result_t.SONY_RESULT_OK;  /**< Result of function */

            sony_common.SONY_TRACE_ENTER("CIR");

            if (pDemod==null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            lock(pDemod.pI2c)
            {
                // The index is written and polled under one lock, as in IQ, so the sample read
                // matches the index just written for any thread that locks the same object.
                result = monitorISDBT_SetIQPoint(pDemod, cnum);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                for (retry = 0; retry < POLL_PERIOD; retry++)
                {
                    byte[] data = new byte[7];
                    uint tmp = 0;
                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9B,data,(uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                    }

                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        // Three fields are combined by OR: 10 bits shifted left by 16, 10 bits
                        // shifted left by 6, and a 13-bit field shifted right by 7, giving one
                        // unsigned magnitude.
                        tmp = (uint)(((data[1] & (uint)0x03) << 8) | (data[2])) << 16;
                        tmp |= (uint)(((data[3] & (uint)0x03) << 8) | (data[4])) << 6;
                        tmp |= (uint)(((data[5] & (uint)0x1F) << 8) | (data[6])) >> 7;
                        // A zero magnitude is never passed to log10; it maps to the -50000 clip
                        // value, which CIRCalculate treats as no signal.
                        if (tmp != 0)
                        {
                            pPower = 100 * (int)sony_math.log10(tmp) - 12041;
                        }
                        else
                        {
                            pPower = SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000 ;
                        }

                        result = sony_result_t.SONY_RESULT_OK;
                        break;
                    }
                    else
                    {
                        result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                        sony_common.SONY_SLEEP(POLL_PERIOD);
                    }
                }
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Performs the same register sequence as SetIQPoint (0x98, 0x99, then 0x9A = 0x01), with
        /// the CIR index as the point; only the trace name differs.
        /// </summary>
        static sony_result_t monitorISDBT_SetIQPoint(sony_demod_t pDemod,
                                                                     UInt16 point)
        {
            sony_common.SONY_TRACE_ENTER("monitorT_SetIQPoint");
            if (pDemod==null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            byte[] data = new byte[2];
            data[0] = (byte)((point & 0x1F00) >> 8);
            data[1] = (byte)(point & 0x00FF);

            lock(pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0x98, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x9A, 0x01) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Post-processes a power array captured with CIR at indexes startCnum, startCnum +
        /// stepCnum, and so on. It rescales each power to dB/1000 relative to the strongest entry,
        /// fills pDelays with each index's delay, and returns two fit-point delays placed
        /// symmetrically around the middle index. Both arrays must hold at least len elements.
        /// </summary>
        public static sony_result_t CIRCalculate(sony_demod_t pDemod,
                                                                 UInt16 startCnum,
                                                                 UInt16 stepCnum,
                                                                 ref int[] pCnumPowers,
                                                                 ref int[] pDelays,
                                                                 UInt16 len,
                                                                 ref int pFitpLower,
                                                                 ref int pFitpUpper)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;  /**< Result of function */

            sony_common.SONY_TRACE_ENTER("CIRCalculate");

            if (pDemod==null|| stepCnum==0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            UInt16 j = 0;                                       /**< Loop index */
            int max = SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000;        /**< Max power value for demod distance */
            ushort cnum = startCnum;                            /**< Cnum value counter */
            UInt16 midCnum = 0;                                 /**< Middle cnum */
            UInt16 maxCnumRange = 0;                            /**< Max cnum in 2 dimensional plane */
            UInt16 maxCnumRangeUnused = 0;                      /**< Unused min cnum in 2 dimensional plane */
            int tmpCnumMaxDelay = 0;                            /**< Max Delay for Max Cnum Range */
            int delayUnused = 0;                                /**< Delay for Unused */
            uint tmp = 0;                                       /**< temporary for calc */
            sony_isdbt_mode_t mode = sony_isdbt_mode_t.SONY_ISDBT_MODE_UNKNOWN;                     /**< Used mode */
            sony_isdbt_guard_t guard = sony_isdbt_guard_t.SONY_ISDBT_GUARD_UNKNOWN;                /**< Used guard */

            //Check CIRRange
            result = CIRRange(pDemod, ref maxCnumRangeUnused, ref maxCnumRange, ref delayUnused, ref tmpCnumMaxDelay);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Only the maximum index from CIRRange is used. The last sampled index plus one must
            // not exceed maxCnumRange + 1: with a maximum of 63, start 0 and step 1, len 64 passes
            // and len 65 returns ERROR_RANGE. The sum is computed in int, so it cannot wrap at 16
            // bits.
            if ((uint)(startCnum + stepCnum * len) > (uint)(maxCnumRange + 1))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE);
            }

            // The mode is needed for the delay conversions below; CIRRange queried it internally
            // but does not return it.
            result = sony_demod_isdbt_monitor.ModeGuard(pDemod, ref mode, ref guard);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // The maximum starts at the clip value, so entries at or below -50000 never become the
            // reference.
            for (j = 0; j < len; j++)
            {
                if (pCnumPowers[j] > max)
                {
                    max = pCnumPowers[j];
                }
            }

            // If no entry exceeds -50000, including when len is 0, there is no reference power and
            // ERROR_OTHER is returned before either array is changed.
            if (max == SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER);
            }
            for (j = 0; j < len; j++)
            {
                // Powers become offsets from the strongest entry and are floored at the clip
                // value. For example, [-10000, -30000, -65000] becomes [0, -20000, -50000].
                pCnumPowers[j] = pCnumPowers[j] - max;
                if (pCnumPowers[j] < SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000)
                {
                    pCnumPowers[j] = SONY_DEMOD_ISDBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
                }

                // Each delay is converted against maxCnumRange, the same scale CIRRange uses, so
                // these delays fall within CIRRange's min and max delay span.
                result = monitorISDBT_CIRCnumToDelayNs(pDemod, cnum, maxCnumRange, mode, ref pDelays[j]);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                cnum = (ushort)(cnum + stepCnum);
            }

            // The fit points lie at the middle index minus and plus 0.492 times maxCnumRange,
            // computed in thousandths to stay in integer arithmetic.
            midCnum = (ushort)(((int)maxCnumRange + 1) / 2 - 1);

            // The lower point is rounded down by truncation. For example, maxCnumRange 63 gives
            // middle 31, then 31000 - 30996 = 4, and 4 / 1000 = 0, so the lower point is index 0
            // (-40687 ns at 6 MHz, mode 1).
            tmp = midCnum * (uint)(1000);
            tmp -= (uint)(492 * maxCnumRange);
            tmp /= 1000;
            cnum = (ushort)tmp;
            result = monitorISDBT_CIRCnumToDelayNs(pDemod, cnum, maxCnumRange, mode, ref pFitpLower);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // Adding 999 before dividing rounds the upper point up. With maxCnumRange 63, (31000 +
            // 30996 + 999) / 1000 = 62, which converts to 40688 ns at 6 MHz in mode 1.
            tmp = midCnum * (uint)(1000);
            tmp += (uint)(492 * maxCnumRange);
            tmp = (tmp + 999) / 1000;
            cnum = (ushort)(tmp);
            result = monitorISDBT_CIRCnumToDelayNs(pDemod, cnum, maxCnumRange, mode, ref pFitpUpper);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }
    }
}
