/*
 * Reads advanced DVB-T measurements from the demodulator over I2C: IQ samples at a chosen carrier
 * point, per-carrier EsNo, channel impulse response (CIR) power and delay, and MER. Every public
 * method first checks that pDemod is non-null and in an allowed state, and the measuring ones also
 * require the DVB-T system. Register traffic runs under a lock on the shared pI2c object and
 * starts by writing register 0x00 (0x11 here, 0x10 in MERDT). Point-based reads share one
 * sequence: monitorT_SetIQPoint writes the index, then the caller polls register 0x9B until bit
 * 0x40 is set, or reports a timeout. The tap chosen by SetIQTap sets the point range reported by
 * IQRange and EsNoRange, and the mode chosen by SetCIR sets the cnum range that CIRRange and
 * CIRCalculate work with.
 */
using System;

namespace VelnoTra.Devices.Dtu238.dvb_terr
{
    // as converted from sony_demod_dvbt_adv_monitor.c
    public static class sony_demod_dvbt_adv_monitor
    {

        // sony_demod_DVBT_monitor.c const
        const int POLL_PERIOD = 10;

        // sony_demod_DVBT_adv_monitor.c define
        const int SONY_DEMOD_DVBT_ADV_MONITOR_IQ_TIMEOUT = 100;
        const int SONY_DEMOD_DVBT_ADV_MONITOR_CSI_TIMEOUT = 100;
        const int SONY_DEMOD_DVBT_ADV_MONITOR_CIR_TIMEOUT = 100;
        /// <summary>
        /// Floor and sentinel for CIR power values. CIR returns it when the packed magnitude is
        /// zero. CIRCalculate starts its maximum search from it and clamps normalized powers to it.
        /// </summary>
        const Int32 SONY_DEMOD_DVBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000 = -50000;

        #region IQ_TAP
        /// <summary>
        /// Writes the tap selector into bits 1..3 of register 0x97. It is allowed in the active or
        /// sleep T/C state and does not check the DTV system, so the tap can be set before tuning.
        /// IQRange later decodes the same bits.
        /// </summary>
        public static sony_result_t SetIQTap(sony_demod_t pDemod, sony_demod_dvbt_adv_iq_tsel_t tSel)
        {
            i2c.sony_i2c_t i = null;
            sony_common.SONY_TRACE_ENTER("SetIQTap", "SetIQTap");
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG,"SetIQTap");
            }

            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SetIQTap");
            }

            // The selector is shifted into bits 1..3, and the other bits of 0x97 are written as
            // zero. For example, a selector value of 5 gives 0x0A, which IQRange reads back as
            // (0x0A & 0x0E) >> 1 = 5.
            byte data = (byte)((byte)tSel << 1);

            // Assigning pI2c to i and locking it serializes this write pair against other threads
            // that lock the same I2C object. Without the lock, another caller could change
            // register 0x00 between the two writes.
            lock(i = pDemod.pI2c)
            {
                // Register 0x00 is written before the data register in every access sequence in
                // this file. MERDT leaves it at 0x10, so each method sets it again instead of
                // relying on earlier calls.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetIQTap");
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x97, data) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetIQTap");
                }
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "SetIQTap");
        }

        /// <summary>
        /// Selects the DMD_EQOUT tap through SetIQTap and passes that call's result back unchanged.
        /// The state check here repeats the one inside SetIQTap.
        /// </summary>
        public static sony_result_t SetEsNo(sony_demod_t pDemod, byte enable)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("SetEsNo", "SetEsNo");
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SetEsNo");
            }

            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SetEsNo");
            }

            result = SetIQTap(pDemod, sony_demod_dvbt_adv_iq_tsel_t.SONY_DEMOD_DVBT_ADV_IQ_TSEL_DMD_EQOUT);

            return sony_common.SONY_TRACE_RETURN(result, "SetEsNo");
        }
        #endregion IQ_TAP

        #region CIR
        /// <summary>
        /// Stores the CIR enable flag and mode in registers 0xC3 and 0xC4. CIRStat reads them back,
        /// and CIRRange uses the mode to choose the cnum range. It is allowed in the active or
        /// sleep T/C state.
        /// </summary>
        public static sony_result_t SetCIR(sony_demod_t pDemod, byte enable, sony_demod_dvbt_adv_cir_mode_t mode)
        {
            i2c.sony_i2c_t i = null;

            sony_common.SONY_TRACE_ENTER("SetCIR", "SetCIR");
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SetCIR");
            }

            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SetCIR");
            }

            byte[] data = new byte[2];

            // Any non-zero enable becomes 0x01. The mode byte is 0x00 only for NORMAL, and every
            // other mode value is written as 0x01.
            data[0] = (byte)((Convert.ToBoolean(enable)) ? 0x01 : 0x00);
            data[1] = (byte)((mode == sony_demod_dvbt_adv_cir_mode_t.SONY_DEMOD_DVBT_ADV_CIR_MODE_NORMAL) ? 0x00 : 0x01);


            lock(i = pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetCIR");
                }

                // A single two-byte write starting at 0xC3 stores the enable byte and then the
                // mode byte. CIRStat reads both with one two-byte read.
                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0xC3, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetCIR");
                }
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "SetCIR");
        }

        #endregion CIR

        #region IQ
        /// <summary>
        /// Loads a 13-bit point or carrier index into 0x98/0x99 and then writes 0x01 to 0x9A. The
        /// callers IQ, EsNo and CIR then poll 0x9B for the result. There is no state check here,
        /// because each caller checks the state first.
        /// </summary>
        static sony_result_t monitorT_SetIQPoint(sony_demod_t pDemod, ushort point)
        {
            i2c.sony_i2c_t i = null;

            sony_common.SONY_TRACE_ENTER("monitorT_SetIQPoint", "monitorT_SetIQPoint");
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG,"monitorT_SetIQPoint");
            }

            byte[] data = new byte[2];

            // Only bits 0..12 are kept. For example, 6816 (0x1AA0) becomes {0x1A, 0xA0}, while
            // 8192 (0x2000) is masked to {0x00, 0x00} and addresses point 0.
            data[0] = (byte)((point & 0x1F00) >> 8);
            data[1] = (byte)(point & 0x00FF);

            lock(i = pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorT_SetIQPoint");
                }

                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0x98, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorT_SetIQPoint");
                }

                // This write comes after the index so that the index is already in place. The 0x40
                // flag the callers wait for is read only after it.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x9A, 0x01) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorT_SetIQPoint");
                }
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "monitorT_SetIQPoint");
        }

        public static sony_result_t IQ(sony_demod_t pDemod, ushort point, ref short pI, ref short pQ)
        {
            i2c.sony_i2c_t i = null;

            byte x = 0;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("IQ", "IQ");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "IQ");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQ");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQ");
            }

            // The C# lock is re-entrant for the same thread. monitorT_SetIQPoint can therefore
            // lock pI2c again inside this block, and the set-point, select and poll steps run as
            // one unit for other threads.
            lock(i = pDemod.pI2c)
            {
                result = monitorT_SetIQPoint(pDemod, point);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "IQ");
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQ");
                }

                // The loop makes up to POLL_PERIOD (10) reads and sleeps after each read that is
                // not ready, including the last one. If bit 0x40 never appears, the loop ends with
                // result set to ERROR_TIMEOUT.
                for (x = 0; x < POLL_PERIOD; x++)
                {
                    byte[] data = new byte[5];
                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9B, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQ");
                    }

                    // Bit 6 of the first byte from 0x9B marks the sample as ready. Until then, the
                    // remaining bytes are not used.
                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        // Each component is 10 bits: the low 2 bits of one byte form bits 8..9 and
                        // the next byte forms bits 0..7. For example, data[1] = 0x02 and data[2] =
                        // 0x10 give 0x210. The value is then passed to Convert2SComplement with
                        // POLL_PERIOD (10) as the second argument.
                        pI = (short)sony_common.Convert2SComplement((uint)(((data[1] & 0x03) << 8) | (data[2])), POLL_PERIOD );
                        pQ = (short)sony_common.Convert2SComplement((uint)(((data[3] & 0x03) << 8) | (data[4])), POLL_PERIOD);
                        result = sony_result_t.SONY_RESULT_OK;
                        break;
                    }

                    result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                    sony_common.SONY_SLEEP(POLL_PERIOD);
                }
            }
            return sony_common.SONY_TRACE_RETURN(result, "IQ");
        }

        /// <summary>
        /// Reports the valid point range for IQ and EsNo. The range depends on the FFT mode from
        /// ModeGuard and on the tap selection read back from 0x97. pMinPoint is always 0.
        /// </summary>
        public static sony_result_t IQRange(sony_demod_t pDemod, ref ushort pMinPoint, ref ushort pMaxPoint)
        {
            i2c.sony_i2c_t i = null;

            // Row 0 is used when the tap field is 0 and row 1 when it is 5. The column is the FFT
            // mode cast to a byte, so SONY_DVBT_MODE_2K must be 0 and the 8K mode must be 1 for
            // the 2K/8K labels to match.
            ushort[,] sony_demod_iq_max_point = new ushort[2, 2]
        {
            {
                (ushort)2047, //2K
                (ushort)8191, //8K
            },
            {
                (ushort)1704, //2K
                (ushort)6816, //8K
            },
        };

            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("IQRange", "IQRange");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "IQRange");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQRange");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQRange");
            }

            sony_dvbt_mode_t mode = sony_dvbt_mode_t.SONY_DVBT_MODE_2K;
            sony_dvbt_guard_t guard = sony_dvbt_guard_t.SONY_DVBT_GUARD_1_16;

            byte[] data = new byte[1];

            // ModeGuard is called outside the pI2c lock. Between this call and the read of 0x97,
            // another thread can change the tap.
            result = sony_demod_dvbt_monitor.ModeGuard(pDemod, ref mode, ref guard);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "IQRange");
            }

            if (mode >= sony_dvbt_mode_t.SONY_DVBT_MODE_OUT_OF_RANGE)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "IQRange");
            }

            lock(i = pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQRange");
                }

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x97, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQRange");
                }

            }
            pMinPoint = 0;
            // The tap field is bits 1..3 of 0x97, as written by SetIQTap. For example, tap 5 in 8K
            // mode gives pMaxPoint 6816. Any tap other than 0 or 5 returns ERROR_OTHER after
            // pMinPoint has already been set to 0.
            switch ((data[0] & 0x0E) >> 1)
            {
                case 0x00:
                    pMaxPoint = sony_demod_iq_max_point[0, (byte)mode];
                    break;

                case 0x05:
                    pMaxPoint = sony_demod_iq_max_point[1, (byte)mode];
                    break;

                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER, "IQRange");
            }
            return sony_common.SONY_TRACE_RETURN(result, "IQRange");
        }
        #endregion IQ

        #region EsNo
        /// <summary>
        /// Reads one EsNo value for the given carrier. The carrier index is sent through
        /// monitorT_SetIQPoint, and the 13-bit field in bytes 5..6 of the 0x9B block is converted
        /// with a fixed-point log10.
        /// </summary>
        public static sony_result_t EsNo(sony_demod_t pDemod, ushort carrier, ref Int32 pEsNo)
        {
            i2c.sony_i2c_t i = null;

            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte x = 0;

            sony_common.SONY_TRACE_ENTER("EsNo", "EsNo");
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "EsNo");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "EsNo");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "EsNo");
            }

            lock(i = pDemod.pI2c)
            {
                result = monitorT_SetIQPoint(pDemod, carrier);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "EsNo");
                }

                // Unlike IQ and CIR, this loop rewrites register 0x00 on every attempt before
                // reading 7 bytes from 0x9B. As in IQ, it makes up to 10 attempts and ends with
                // ERROR_TIMEOUT if bit 0x40 never appears.
                for (x = 0; x < POLL_PERIOD; x++)
                {
                    byte[] data = new byte[7];
                    UInt32 temp32 = 0;

                    if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "EsNo");
                    }

                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9B, data, (UInt32)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "EsNo");
                    }

                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        // The field is 13 bits: the low 5 bits of data[5] form bits 8..12 and
                        // data[6] forms bits 0..7. For example, 0x01 and 0x00 give 256.
                        temp32 = (UInt32)(((data[5] & 0x1F) << 8) | (data[6]));

                        if (temp32 != 0)
                        {
                            // The result is 100 times the value from sony_math.log10, minus the
                            // constant 9031. A zero field cannot go through log10, so it returns
                            // -9031 directly.
                            pEsNo = 100 * (Int32)lib.sony_math.log10(temp32) - 9031; 
                        }
                        else
                        {
                            pEsNo = -9031;
                        }
                        result = sony_result_t.SONY_RESULT_OK;
                        break;
                    }
                    result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                    sony_common.SONY_SLEEP(POLL_PERIOD);
                }

            }
            return sony_common.SONY_TRACE_RETURN(result, "EsNo");
        }

        /// <summary>
        /// The EsNo carrier range is the IQ point range, so this method only checks the state and
        /// forwards to IQRange.
        /// </summary>
        public static sony_result_t EsNoRange(sony_demod_t pDemod, ref ushort pMinCarrier, ref ushort pMaxCarrier)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("EsNoRange", "EsNoRange");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "EsNoRange");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "EsNoRange");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "EsNoRange");
            }

            result = IQRange(pDemod, ref pMinCarrier, ref pMaxCarrier);

            return sony_common.SONY_TRACE_RETURN(result, "EsNoRange");
        }
        #endregion EsNo

        #region CIR

        /// <summary>
        /// Converts a CIR index to a delay in nanoseconds, centred so that index shift = (cnumMax +
        /// 1) / 2 - 1 maps to about 0. The span value comes from the FFT mode and channel
        /// bandwidth, and any bandwidth other than 6, 7 or 8 MHz returns ERROR_NOSUPPORT.
        /// </summary>
        static sony_result_t monitorT_CIRCnumToDelayNs(sony_demod_t pDemod, ushort cnum, ushort cnumMax, sony_dvbt_mode_t mode, ref Int32 pDelayNs)
        {
            // Rows are indexed by mode cast to a byte (2K, then 8K). Columns are chosen by the
            // bandwidth switch below: 8 MHz, 7 MHz, 6 MHz.
            uint[,] sony_demod_delay = new uint[2, 3]
            {
                {
                    (uint)224000, //8MHz BW
                    (uint)256000, //7MHz BW
                    (uint)298667, //6MHz BW
                }, //2K
                {
                    (uint)896000, //8MHz BW
                    (uint)1024000, //7MHz BW
                    (uint)1194667, //6MHz BW
                }, //8K
            };
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("CIRCnumToDelayNs", "monitorT_CIRCnumToDelayNs");
            if (pDemod == null || (cnumMax == 0))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "monitorT_CIRCnumToDelayNs");
            }
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitorT_CIRCnumToDelayNs");
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitorT_CIRCnumToDelayNs");
            }
            if (mode >= sony_dvbt_mode_t.SONY_DVBT_MODE_OUT_OF_RANGE)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "monitorT_CIRCnumToDelayNs");
            }

            uint delay = 0;
            ushort shift = 0;

            switch (pDemod.bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                    delay = sony_demod_delay[(byte)mode, 2];
                    break;
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                    delay = sony_demod_delay[(byte)mode, 1];
                    break;
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    delay = sony_demod_delay[(byte)mode, 0];
                    break;
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "monitorT_CIRCnumToDelayNs");
            }

            // For example, cnumMax 63 gives shift (64 / 2) - 1 = 31.
            shift = (ushort)((cnumMax + 1) / 2 - 1);

            // Both operands are ushort, so the subtraction is done in int and can be negative. For
            // example, cnum 0 with shift 31 gives -31.
            pDelayNs = (Int32)(cnum - shift);
            // The span is divided by 3 in Int64. For example, (224000 + 1) / 3 = 74667, and -31 *
            // 74667 = -2314677.
            pDelayNs = (Int32)(pDelayNs * (Int64)((delay + 1) / (Int64)3));
            // Adding half the divisor before dividing rounds positive results to the nearest
            // value. Division truncates toward zero, so -2314677 becomes (-2314677 + 32) / 64 =
            // -36166. For cnum 63: 32 * 74667 = 2389344, and (2389344 + 32) / 64 = 37334.
            pDelayNs = (Int32)((pDelayNs + ((cnumMax + 1) / 2)) / (cnumMax + 1));
            return sony_common.SONY_TRACE_RETURN(result, "monitorT_CIRCnumToDelayNs");
        }

        /// <summary>
        /// Reports the CIR index range and the matching delay range in nanoseconds. The maximum
        /// index comes from the FFT mode and is divided by 8 when CIRStat reports the NORMAL mode.
        /// The delays come from monitorT_CIRCnumToDelayNs applied to both ends of the range.
        /// </summary>
        public static sony_result_t CIRRange(sony_demod_t pDemod, ref ushort pMinCnum, ref ushort pMaxCnum, ref Int32 pMinDelayNs, ref Int32 pMaxDelayNs)
        {
            // With integer division these are 511 for 2K and 2047 for 8K, indexed by mode cast to
            // a byte.
            uint[] sony_demod_CIR_range = new uint[] { (2048 /*n1*/ -1) / 4, (2048 * 4 /*n1*/ -1) / 4 };

            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("CIRRange", "CIRRange");
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRRange");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRRange");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRRange");
            }


            sony_dvbt_mode_t mode = sony_dvbt_mode_t.SONY_DVBT_MODE_2K;
            sony_dvbt_guard_t guard = sony_dvbt_guard_t.SONY_DVBT_GUARD_1_16;

            byte enable = 0;
            sony_demod_dvbt_adv_cir_mode_t cirMode = sony_demod_dvbt_adv_cir_mode_t.SONY_DEMOD_DVBT_ADV_CIR_MODE_NORMAL;

            result = sony_demod_dvbt_monitor.ModeGuard(pDemod, ref mode, ref guard);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRRange");
            }

            if (mode >= sony_dvbt_mode_t.SONY_DVBT_MODE_OUT_OF_RANGE)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "CIRRange");
            }


            result = CIRStat(pDemod, ref enable, ref cirMode);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRRange");
            }

            pMaxCnum = (ushort)sony_demod_CIR_range[(byte)mode];

            // In NORMAL mode the maximum becomes 511 / 8 = 63 for 2K or 2047 / 8 = 255 for 8K. In
            // the other mode the full 511 or 2047 is used.
            if (cirMode == sony_demod_dvbt_adv_cir_mode_t.SONY_DEMOD_DVBT_ADV_CIR_MODE_NORMAL)
            {
                pMaxCnum = (ushort)(pMaxCnum / 8);
            }

            pMinCnum = 0;

            // For 2K, 8 MHz and NORMAL mode, the indices 0 and 63 map to -36166 ns and 37334 ns.
            result = monitorT_CIRCnumToDelayNs(pDemod, pMinCnum, pMaxCnum, mode, ref pMinDelayNs);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRRange");
            }

            result = monitorT_CIRCnumToDelayNs(pDemod, pMaxCnum, pMaxCnum, mode, ref pMaxDelayNs);
            return sony_common.SONY_TRACE_RETURN(result, "CIRRange");
        }

        /// <summary>
        /// Reads back the two bytes SetCIR writes to 0xC3 and 0xC4. Only bit 0 of each is kept. The
        /// mode bit is cast straight to the enum, so 0 must correspond to NORMAL for CIRRange to
        /// pick the reduced range.
        /// </summary>
        public static sony_result_t CIRStat(sony_demod_t pDemod, ref byte pEnable, ref sony_demod_dvbt_adv_cir_mode_t pMode)
        {
            i2c.sony_i2c_t i = null;

            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("CIRStat", "CIRStat");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRStat");
            }

            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) &&
                (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRStat");
            }

            byte[] data = new byte[2];

            lock(i = pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIRStat");
                }

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0xC3, data, (UInt32)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIRStat");
                }
            }

            // On an I2C failure the method returns before these lines run, and pEnable and pMode
            // keep the caller's values.
            pEnable = (byte)(data[0] & 0x01);
            pMode = (sony_demod_dvbt_adv_cir_mode_t)(data[1] & 0x01);

            return sony_common.SONY_TRACE_RETURN(result, "CIRStat");
        }

        /// <summary>
        /// Reads the CIR power at one index. It uses the same set-point and polling sequence as IQ,
        /// packs the three 0x9B fields into one magnitude, and converts it with log10. It returns
        /// the clip value when the magnitude is zero.
        /// </summary>
        public static sony_result_t CIR(sony_demod_t pDemod, ushort cnum, ref Int32 pPower)
        {
            i2c.sony_i2c_t i = null;

            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte x = 0;

            sony_common.SONY_TRACE_ENTER("CIR", "CIR");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIR");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIR");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIR");
            }

            lock(i = pDemod.pI2c)
            {
                result = monitorT_SetIQPoint(pDemod, cnum);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "CIR");
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIR");
                }

                for (x = 0; x < POLL_PERIOD; x++)
                {
                    byte[] data = new byte[7];

                    UInt32 temp32 = 0;

                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9B, data, (UInt32)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIR");
                    }

                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        // The fields are packed without overlap. The first 10-bit field occupies
                        // bits 16..25, the second 10-bit field bits 6..15, and the top 6 bits of
                        // the 13-bit field (after shifting right by 7) bits 0..5.
                        temp32 = (UInt32)(((data[1] & 0x03) << 8) | (data[2])) << 16;
                        temp32 = temp32 | ((UInt32)(((data[3] & 0x03) << 8) | (data[4])) << 6);
                        temp32 = temp32 | ((UInt32)(((data[5] & 0x1F) << 8) | (data[6])) >> 7);

                        // A zero magnitude cannot go through log10, so it is reported as the clip
                        // value. CIRCalculate treats that value as the lowest possible power.
                        if (temp32 != 0)
                        {
                            pPower = 100 * (Int32)lib.sony_math.log10(temp32) - 12041;
                        }
                        else
                        {
                            pPower = SONY_DEMOD_DVBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
                        }

                        result = sony_result_t.SONY_RESULT_OK;
                        break;

                    }
                    result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                    sony_common.SONY_SLEEP(POLL_PERIOD);
                }

            }
            return sony_common.SONY_TRACE_RETURN(result, "CIR");
        }

        /// <summary>
        /// Post-processes powers that the caller gathered with CIR at startCnum, startCnum +
        /// stepCnum, and so on. It normalizes pCnumPowers in place so the peak becomes 0 and clamps
        /// the other values at the clip value. It fills pDelays with each index's delay and derives
        /// two fit delays. Both arrays need at least len entries.
        /// </summary>
        public static sony_result_t CIRCalculate(
                                    sony_demod_t pDemod,
                                    ushort startCnum,
                                    ushort stepCnum,
                                    ref Int32[] pCnumPowers,
                                    ref Int32[] pDelays,
                                    ushort len,
                                    ref Int32 pFitpLower,
                                    ref Int32 pFitpUpper
                                  )
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("CIRCalculate", "CIRCalculate");

            // A step of 0 is rejected along with a null demod, before any index arithmetic is
            // done.
            if (pDemod == null || (stepCnum == 0))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRCalculate");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRCalculate");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRCalculate");
            }

            ushort i = 0;
            Int32 maxPower = SONY_DEMOD_DVBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
            ushort currentCnum = startCnum;
            ushort minCnum = 0;
            ushort maxCnum = 0;
            ushort shift = 0;
            Int32 minDelayNs = 0;
            Int32 maxDelayNs = 0;
            UInt32 temp = 0;

            sony_dvbt_mode_t mode = sony_dvbt_mode_t.SONY_DVBT_MODE_2K;
            sony_dvbt_guard_t guard = sony_dvbt_guard_t.SONY_DVBT_GUARD_1_16;

            result = CIRRange(pDemod, ref minCnum, ref maxCnum, ref minDelayNs, ref maxDelayNs);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate");
            }

            // The last index used, startCnum + stepCnum * (len - 1), must not exceed maxCnum. For
            // example, with maxCnum 63, start 0, step 1 and len 64 gives 64, which passes, while
            // len 65 fails with ERROR_RANGE.
            if ((startCnum + stepCnum * len) > (maxCnum + 1))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "CIRCalculate");
            }

            result = sony_demod_dvbt_monitor.ModeGuard(pDemod, ref mode, ref guard);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate");
            }


            i = 0;
            // Retrieve max power
            for (i = 0; i < len; i++)
            {
                // The search starts at the clip value, so entries at or below -50000 never become
                // the maximum.
                if (pCnumPowers[i] > maxPower)
                {
                    maxPower = pCnumPowers[i];
                }
            }

            // If no entry is above the clip value, there is nothing to normalize against, and the
            // arrays are left unchanged.
            if (maxPower == SONY_DEMOD_DVBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER, "CIRCalculate");
            }

            i = 0;
            for (i = 0; i < len; i++)
            {
                // Subtracting the peak makes values relative to it. For example, powers of -1000
                // and -4000 with a peak of -1000 become 0 and -3000. Results below the clip value
                // are clamped to it.
                pCnumPowers[i] = pCnumPowers[i] - maxPower;
                if (pCnumPowers[i] < SONY_DEMOD_DVBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000)
                {
                    pCnumPowers[i] = SONY_DEMOD_DVBT_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
                }

                // If a delay conversion fails, entries before i have already been normalized and
                // written.
                result = monitorT_CIRCnumToDelayNs(pDemod, currentCnum, maxCnum, mode, ref pDelays[i]);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate");
                }
                currentCnum += stepCnum;
            }

            // This uses the same centre formula as monitorT_CIRCnumToDelayNs. For example, maxCnum
            // 63 gives shift 31.
            shift = (ushort)((maxCnum + 1) / 2 - 1);

            // Retrieve lower p value by fitting (0, fitShift)
            temp = (UInt32)(shift * 1000);
            // The lower fit index is shift minus 0.492 of maxCnum, computed in thousandths and
            // rounded down. For example, (31000 - 30996) / 1000 = 0, so the lower fit index is 0.
            temp -= (UInt32)(492 * maxCnum);
            temp = (UInt32)(temp / (UInt32)1000);
            currentCnum = (ushort)temp;

            result = monitorT_CIRCnumToDelayNs(pDemod, currentCnum, maxCnum, mode, ref pFitpLower);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate");
            }

            // Retrieve upper p value by fitting (fitShift, fitShift * 2)
            temp = (UInt32)(shift * 1000);
            temp += (UInt32)(492 * maxCnum);
            // The upper fit index rounds up. For example, (31000 + 30996 + 999) / 1000 = 62, and
            // in 2K at 8 MHz that index maps to (31 * 74667 + 32) / 64 = 36167 ns.
            temp = (UInt32)((temp + 999) / 1000);
            currentCnum = (ushort)temp;

            result = monitorT_CIRCnumToDelayNs(pDemod, currentCnum, maxCnum, mode, ref pFitpUpper);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate");
            }

            return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate");
        }
        #endregion CIR

        #region MER
        /// <summary>
        /// Turns the 16-bit value from MERDT into a log-scaled MER: 100 times sony_math.log10 of
        /// the value, minus the constant 11711.
        /// </summary>
        public static sony_result_t MER(sony_demod_t pDemod, ref Int32 pMER)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            UInt32 v = 0;
            sony_common.SONY_TRACE_ENTER("MER", "MER");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "MER");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "MER");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "MER");
            }

            result = MERDT(pDemod, ref v);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "MER");
            }

            // A raw value of 0 cannot go through log10, so it is reported as a hardware-state
            // error and pMER is left unchanged.
            if (v == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "MER");
            }

            pMER = 100 * (Int32)lib.sony_math.log10(v) - 11711;

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "MER");
        }
        #endregion MER

        #region MERDT
        /// <summary>
        /// Reads the raw 16-bit MER value from registers 0x2C/0x2D. The read happens only while
        /// SyncStat reports a carrier lock value of exactly 0x06, and the status check and read are
        /// done between SLVT_FreezeReg and SLVT_UnFreezeReg.
        /// </summary>
        public static sony_result_t MERDT(sony_demod_t pDemod, ref UInt32 pMERDT)
        {
            i2c.sony_i2c_t i = null;
  
            byte[] data = new byte[2];

            byte carLock = 0;
            byte tslockFlag = 0; /* TSLOCK/TR flag */
            byte l1PostOk = 0; /* L1 POST valid */

            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("MERDT", "MERDT");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "MERDT");
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "MERDT");
            }

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "MERDT");
            }

            lock(i = pDemod.pI2c)
            {
                // Every exit after a successful freeze calls SLVT_UnFreezeReg first. Any new early
                // return added in this block must do the same.
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "MERDT");
                }


                result = sony_demod_dvbt_monitor.SyncStat(pDemod, ref carLock, ref tslockFlag, ref l1PostOk);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result, "MERDT");
                }

                // Only a value of exactly 0x06 is accepted. Any other lock value returns
                // ERROR_HW_STATE without reading the MER registers.
                if (carLock != 0x06)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE, "MERDT");
                }

                // This sets register 0x00 to 0x10 rather than 0x11. It is left that way, which is
                // why the other methods write register 0x00 again before their own accesses.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x10) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "MERDT");
                }

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x2C, data, (uint)2) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "MERDT");
                }

                pDemod.SLVT_UnFreezeReg();
            }
            // The two bytes are combined big-endian. For example, {0x01, 0x2C} gives 300.
            pMERDT = (UInt32)data[0] << 8 | data[1];

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "MERDT");
        }
        #endregion MERDT

    }
}
