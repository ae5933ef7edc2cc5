/*
 * Reads and configures two measurement monitors of a demodulator in DVB-C2 mode over I2C: single
 * constellation (I/Q) samples from a selectable tap point, and channel impulse response (CIR)
 * power per index. SetIQTap and SetCIR write the settings; IQRange, CIRStat and CIRRange read them
 * back to report the valid index and value ranges. IQ and CIR each write the requested index
 * through monitorC2_SetIQPoint and then poll the same register block at 0x9b until a ready bit
 * appears. CIRCalculate takes powers the caller has already gathered with CIR, scales them against
 * their peak and converts each index into a delay in nanoseconds. Every register access happens
 * while holding a lock on the demod's shared pI2c object, so the write to register 0x00 and the
 * accesses after it are not interleaved with other code that locks the same object.
 */
using System;


using VelnoTra.Devices.Dtu238.i2c;
using VelnoTra.Devices.Dtu238.lib;

namespace VelnoTra.Devices.Dtu238.dvb_cable
{
    public static class sony_demod_dvbc2_adv_monitor
    {
        /*------------------------------------------------------------------------------
        Setting and Range
        ------------------------------------------------------------------------------*/
        private const int POLL_PERIOD = 10;
        private const int SONY_DEMOD_DVBC2_ADV_MONITOR_IQ_TIMEOUT = 600;
        /// <summary>
        /// Lowest power CIR reports, used when the combined reading is zero. CIRCalculate uses it
        /// as the starting peak and as the floor after normalising.
        /// </summary>
        private const int SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_PWR_CLIP_DB1000 = (-50000);
        private const int SONY_DEMOD_DVBC2_ADV_MONITOR_CSI_TIMEOUT = 600;
        private const int SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_TIMEOUT =600;

        /// <summary>
        /// Stores the I/Q tap selection in the low bits of register 0x97, which IQRange and IQ read
        /// back (masked with 0x07) to decide how to size and decode samples. It accepts the
        /// sleeping state as well as the active one and does not check the DTV system, so it can be
        /// set before a DVB-C2 tune.
        /// </summary>
        public static sony_result_t SetIQTap(sony_demod_t pDemod,sony_demod_dvbc2_adv_iq_tsel_t cSel)
        {
            // The enum value is written unchanged as the register byte, so its numeric values must
            // match the hardware field.
            byte regTsel = (byte)cSel;

            sony_common.SONY_TRACE_ENTER("SetIQTap", "SetIQTap", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 49);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SetIQTap", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 53);
            }

            /* State check */
            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) && (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)) {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SetIQTap", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 60);
            }

            // C# lock is re-entrant for the same thread, and every method here locks the same pI2c
            // object, so the 0x00 write and the 0x97 write stay together.
            lock (pDemod.pI2c)
            {
                // Each group of register accesses in this file is preceded by writing 0x21 to
                // register 0x00. The addresses that follow are used only after this write.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetIQTap", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 70);
                }
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x97, regTsel) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetIQTap", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 81);
                }
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "SetIQTap", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 86);
        }

        /// <summary>
        /// Reports the index range a caller may pass to IQ for the tap currently stored in register
        /// 0x97. The minimum is always 0. The maximum comes from the table below for the two BICM
        /// taps, or from a fixed value for the equaliser and FFT taps. On any error the ref outputs
        /// are left unchanged.
        /// </summary>
        public static sony_result_t IQRange(sony_demod_t pDemod,
                                     ref ushort pMinPoint,
                                     ref ushort pMaxPoint)
        {
            /* Load points table */
            ushort[][] pPointsTable = new ushort[2][]{
                new ushort[6] /* 1/60[p.u.] */{
                    8099,
                    4049,
                    2699,
                    2024,
                    1619,
                    1349
                },
                new ushort[6] /* 1/240[p.u.] */{
                    32399,
                    16199,
                    10799,
                    8099,
                    6479,
                    5399
                }
            };


            byte[] data = new byte[1];
            sony_demod_dvbc2_adv_iq_tsel_t monitorTap = sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_BICM_DATA_PLP;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("IQRange", "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 126);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 130);
            }

            /* State check */
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 137);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 143);
            }


            // Only the 0x97 read is done under the lock. The QAM and LDPCCodeLength calls below
            // run outside it.
            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 154);
                }
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x97, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 163);
                }
            }
            // Only the low three bits select the tap. Any other value, including reserved ones,
            // falls to the default case and returns ERROR_OTHER.
            monitorTap = (sony_demod_dvbc2_adv_iq_tsel_t)(data[0] & 0x07);

            switch (monitorTap)
            {
                case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_BICM_DATA_PLP:
                    {
                        sony_dvbc2_constellation_t modulation = sony_dvbc2_constellation_t.SONY_DVBC2_CONSTELLATION_RSVD1;
                        sony_dvbc2_ldpc_code_length_t ldpcCodeLength = sony_dvbc2_ldpc_code_length_t.SONY_DVBC2_LDPC_NORMAL;

                        result = sony_demod_dvbc2_monitor.QAM(pDemod, sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_NORMAL_DATA, ref modulation);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 178);
                        }

                        // Keeps the column index inside the six-entry rows. A reserved or unknown
                        // constellation returns ERROR_RANGE rather than indexing past the table.
                        if ((int)modulation >= 6)
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 183);
                        }

                        result = sony_demod_dvbc2_monitor.LDPCCodeLength(pDemod, sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_NORMAL_DATA, ref ldpcCodeLength);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 190);
                        }

                        // Keeps the row index inside the two-row table.
                        if ((int)ldpcCodeLength > 1)
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 195);
                        }

                        pMinPoint = 0;
                        pMaxPoint = pPointsTable[(int)ldpcCodeLength][(int)modulation];
                        break;
                    }
                // Same lookup as the data PLP case, but the constellation and code length are read
                // for the common PLP.
                case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_BICM_COMMON_PLP:
                    {
                        sony_dvbc2_constellation_t modulation = sony_dvbc2_constellation_t.SONY_DVBC2_CONSTELLATION_RSVD1;
                        sony_dvbc2_ldpc_code_length_t ldpcCodeLength = sony_dvbc2_ldpc_code_length_t.SONY_DVBC2_LDPC_NORMAL;

                        result = sony_demod_dvbc2_monitor.QAM(pDemod, sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_COMMON, ref modulation);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 212);
                        }

                        if ((int)modulation >= 6)
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 217);
                        }

                        result = sony_demod_dvbc2_monitor.LDPCCodeLength(pDemod, sony_dvbc2_plp_type_t.SONY_DVBC2_PLP_COMMON, ref ldpcCodeLength);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 224);
                        }

                        if ((int)ldpcCodeLength > 1)
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 229);
                        }

                        pMinPoint = 0;
                        pMaxPoint = pPointsTable[(int)ldpcCodeLength][(int)modulation];
                        break;
                    }
                // The equaliser-output tap has a fixed range of 0 to 3408. It does not depend on
                // the signal parameters, so no extra reads are needed.
                case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_DMD_EQOUT:
                    pMinPoint = 0;
                    pMaxPoint = 3408;
                    break;
                // The FFT-output tap covers 0 to 4095 indices.
                case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_DMD_FFTOUT:
                    pMinPoint = 0;
                    pMaxPoint = 4095;
                    break;
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 251);
            }
            // result still holds OK here. In the BICM cases it is the last successful
            // LDPCCodeLength result, and the other cases never change it.
            return sony_common.SONY_TRACE_RETURN(result, "IQRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 255);
        }

        public static sony_result_t IQ(sony_demod_t pDemod, ushort point, ref short pI, ref short pQ)
        {
            byte i = 0;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("IQ", "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 283);

            /* Check arguments */
            if (pDemod == null) {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 287);
            }

            /* State check */
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 294);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2) {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 300);
            }

            // monitorC2_SetIQPoint takes the same lock again. This is allowed because lock is
            // re-entrant, and it keeps the index write and the polling reads in one uninterrupted
            // sequence.
            lock (pDemod.pI2c)
            {
                result = monitorC2_SetIQPoint(pDemod, point);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 309);
                }
                // monitorC2_SetIQPoint ends with 0x21 already in register 0x00. This write sets
                // the same value again before polling begins.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 315);
                }

                // i is a byte counter starting at 0, so there are at most 60 reads. A successful
                // read breaks out early with result OK.
                for(; i < 60; i++)
                {
                    byte[] data = new byte[5];
                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9b, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 334);
                    }
                    // Bit 6 of the status byte marks the sample as ready. Until it is set the
                    // bytes are not decoded.
                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        sony_demod_dvbc2_adv_iq_tsel_t monitorTap ;
                        byte[] tmpdata = new byte[1];

                        // The tap is read again while polling, so the decoding width follows
                        // whatever register 0x97 holds at that moment.
                        if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x97, tmpdata, (uint)tmpdata.Length) != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 349);
                        }

                        monitorTap = (sony_demod_dvbc2_adv_iq_tsel_t)(tmpdata[0] & 0x07);

                        switch (monitorTap)
                        {
                            case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_BICM_DATA_PLP:
                            case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_BICM_COMMON_PLP:
                            case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_DMD_EQOUT:
                                {
                                    // The BICM and equaliser taps use 10-bit fields: the low two
                                    // bits of data[1] are the top bits and data[2] is the low
                                    // byte. For example, data[1]=0x02 and data[2]=0x10 give the
                                    // raw field 0x210 (528), which is passed to
                                    // Convert2SComplement with width 10.
                                    pI = (short)sony_common.Convert2SComplement(((uint)(data[1] & 0x03) << 8) | (uint)(data[2]), 10);
                                    pQ = (short)sony_common.Convert2SComplement(((uint)(data[3] & 0x03) << 8) | (uint)(data[4]), 10);
                                    break;
                                }
                            case sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_DMD_FFTOUT:
                                {
                                    // The FFT tap uses 14-bit fields, keeping six bits of data[1]
                                    // (mask 0x3f) above data[2].
                                    pI = (short)sony_common.Convert2SComplement(((uint)(data[1] & 0x3f) << 8) | (uint)(data[2]), 14);
                                    pQ = (short)sony_common.Convert2SComplement(((uint)(data[3] & 0x3f) << 8) | (uint)(data[4]), 14);
                                    break;
                                }
                            default:
                                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 370);
                        }
                        result = sony_result_t.SONY_RESULT_OK;
                        break;
                    }
                    // Set before each sleep, so if all 60 polls miss the ready bit the method
                    // returns ERROR_TIMEOUT.
                    result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                    sony_common.SONY_SLEEP(POLL_PERIOD);
                }
            }

            return sony_common.SONY_TRACE_RETURN(result, "IQ", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 380);
        }

        /// <summary>
        /// Writes a 15-bit index into registers 0x98 and 0x99 and then writes 1 to 0x9a. IQ and CIR
        /// both use it before polling 0x9b. It writes 0x11 and then 0x21 to register 0x00, so it
        /// leaves 0x21 there when it returns.
        /// </summary>
        private static sony_result_t monitorC2_SetIQPoint(sony_demod_t pDemod, ushort point)
        {
            sony_common.SONY_TRACE_ENTER("monitorT_SetIQPoint", "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 385);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 389);
            }

            byte[] tmpdata = new byte[2];
            // The high byte keeps only bits 8 to 14, so bit 15 of point is dropped. For example,
            // point 3408 (0x0D50) is sent as 0x0D then 0x50.
            tmpdata[0] = (byte)((point & 0x7F00) >> 8);
            tmpdata[1] = (byte)((point & 0x00FF));

            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x11) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 401);
                }

                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 407);
                }

                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0x98, tmpdata, (uint)tmpdata.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 417);
                }
                // Writing 0x01 to 0x9a follows the index write. IQ and CIR then wait for bit 6 of
                // the status byte at 0x9b.
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x9a, 0x01) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 422);
                }
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "monitorC2_SetIQPoint", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 427);
        }

        /*------------------------------------------------------------------------------
        CIR
        ------------------------------------------------------------------------------*/
         public static sony_result_t CIRRange(sony_demod_t pDemod, ref ushort pMinCnum, ref ushort pMaxCnum, ref int pMinDelayNs, ref int pMaxDelayNs)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("CIRRange", "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 451);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 455);
            }

            /* State check */
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 462);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 468);
            }

            byte pEnable = 0;
            sony_demod_dvbc2_adv_cir_mode_t pMode = sony_demod_dvbc2_adv_cir_mode_t.SONY_DEMOD_DVBC2_ADV_CIR_MODE_HIGH;
            sony_dvbc2_l1_gi_t Gi = sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_UNKNOWN;

            result = CIRStat(pDemod, ref pEnable, ref pMode);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 480);
            }

            result = sony_demod_dvbc2_monitor.GI(pDemod, ref Gi);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 487);
            }

            // A mode whose numeric value is 0 gives 512 indices (0 to 511). Any other mode gives
            // 64 (0 to 63).
            pMaxCnum = (ushort)(pMode == 0 ? 511 : 63);
            pMinCnum = 0;
            // Both ends use the same cnumMax, so the delays are centred on the index below the
            // midpoint. For 8 MHz, GI 1/128 and 512 indices, index 0 converts to -9297 and index
            // 511 to 9333.
            result = CIRCnumToDelayNs(pDemod, Gi, pMinCnum, pMaxCnum, ref pMinDelayNs);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 496);
            }
            // Any error from this second conversion is returned directly. pMaxDelayNs is then left
            // as it was, while the minimum outputs have already been written.
            result = CIRCnumToDelayNs(pDemod, Gi, pMaxCnum, pMaxCnum, ref pMaxDelayNs);
            return sony_common.SONY_TRACE_RETURN(result, "CIRRange", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 502);
        }
        /// <summary>
        /// Converts a CIR index into a signed delay in nanoseconds: (cnum - centre) * FS /
        /// (guardDen * (cnumMax + 1)), rounded half away from zero. The centre is (cnumMax + 1) / 2
        /// - 1. cnumMax must be nonzero. Only the 6 and 8 MHz bandwidths and guard intervals 1/128
        /// and 1/64 are accepted; anything else returns an error and leaves pDelayNs unchanged.
        /// </summary>
        private static sony_result_t CIRCnumToDelayNs(sony_demod_t pDemod,
                                               sony_dvbc2_l1_gi_t gi,
                                               ushort cnum,
                                               ushort cnumMax,
                                               ref int pDelayNs)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("CIRCnumToDelayNs", "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 512);

            /* Check arguments */
            if ((pDemod == null) || (cnumMax == 0))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 516);
            }

            /* State check */
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 523);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 529);
            }

            uint ftsCildx = 0;
            uint FS = 0;
            byte guardDen = 0;
            int denominator = 0;

            // FS is a per-bandwidth scale factor. The 7 MHz case shares the default branch and
            // returns ERROR_NOSUPPORT.
            switch (pDemod.bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                    FS = 597333;
                    break;
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    FS = 448000;
                    break;
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 551);
            }

            // GI 1/128 uses divisor 24 and GI 1/64 uses 12, so at the same index a 1/64 guard
            // interval gives twice the delay.
            if (gi == sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_1_128)
            {
                guardDen = 24;
            }
            else if (gi == sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_1_64)
            {
                guardDen = 12;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 564);
            }

            // Centre index: 255 when cnumMax is 511, and 31 when it is 63. Indices below the
            // centre give negative delays.
            ftsCildx = (ushort)((cnumMax + 1) / 2 - 1);
            // This is still the numerator and may be negative. The largest magnitude here is 256 *
            // 597333 = 152,917,248, which fits in an int.
            pDelayNs = (cnum - (int)ftsCildx) * (int)FS;
            denominator = guardDen * (cnumMax + 1);

            if (pDelayNs >= 0)
            {
                // C# integer division truncates toward zero, so adding half the divisor rounds
                // half up for non-negative values. For example, with divisor 12288, (256 * 448000
                // + 6144) / 12288 gives 9333.
                pDelayNs = ((pDelayNs + (denominator / 2)) / denominator); /* Rounding half up */
            }
            else
            {
                // Subtracting half the divisor before truncating toward zero rounds negative
                // values away from zero. This matches the positive branch.
                pDelayNs = ((pDelayNs - (denominator / 2)) / denominator); /* Rounding half down */
            }
            return sony_common.SONY_TRACE_RETURN(result, "CIRCnumToDelayNs", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 579);
        }

        /// <summary>
        /// Reads the CIR enable flag and mode back from bit 0 of registers 0xc3 and 0xc4, the two
        /// bytes SetCIR writes. It works while the demod is sleeping as well as active, but only
        /// for DVB-C2. The ref outputs are written only after both reads succeed.
        /// </summary>
        public static sony_result_t CIRStat(sony_demod_t pDemod, ref byte pEnable, ref sony_demod_dvbc2_adv_cir_mode_t pMode)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("CIRStat", "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 597);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 601);
            }

            /* State check */
            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) && (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)) {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 608);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 614);
            }

            byte[] data = new byte[2];

            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 625);
                }
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0xc3, data, 2) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 634);
                }
            }

            pEnable = (byte)(data[0] & 0x01);
            // Only bit 0 of the second byte is kept, so the mode always comes out as 0 or 1. This
            // is the value CIRRange compares with 0.
            pMode = (sony_demod_dvbc2_adv_cir_mode_t)(data[1] & 0x01);
            return sony_common.SONY_TRACE_RETURN(result, "CIRStat", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 641);
        }

        /// <summary>
        /// Measures the power at one CIR index cnum, which should be within CIRRange. It reuses
        /// monitorC2_SetIQPoint and the polling of register 0x9b from IQ, but reads seven bytes and
        /// returns a single power value. If none of the 60 polls sees the ready bit it returns
        /// ERROR_TIMEOUT and pPower is not written.
        /// </summary>
        public static sony_result_t CIR(sony_demod_t pDemod, ushort cnum, ref int pPower)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            byte i = 0;

            sony_common.SONY_TRACE_ENTER("CIR", "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 662);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 666);
            }

            /* State check */
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 673);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 679);
            }

            lock (pDemod.pI2c)
            {
                result = monitorC2_SetIQPoint(pDemod, cnum);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 688);
                }
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 694);
                }
                
                for(; i<60;i++)
                {
                    byte[] data = new byte[7];
                    uint tmp = 0;

                    if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9b, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 716);
                    }
                    if (Convert.ToBoolean(data[0] & 0x40))
                    {
                        // Three fields are packed into one 30-bit value: 10 bits from data[1..2]
                        // at bits 20 to 29 and 10 bits from data[3..4] at bits 10 to 19.
                        tmp = ((((uint)(data[1] & 0x03) << 8) | (uint)(data[2])) << 20);
                        tmp |= ((((uint)(data[3] & 0x03) << 8) | (uint)(data[4]))) << 10;
                        // The third field has 12 bits (low nibble of data[5] plus data[6]).
                        // Shifting it right by 2 drops its two lowest bits, so it fits the 10 bits
                        // left at positions 0 to 9.
                        tmp |= (((uint)(data[5] & 0x0F) << 8) | (uint)(data[6])) >> 2;

                        // A zero value has no logarithm, so it is reported as the clip floor of
                        // -50000.
                        if (tmp != 0)
                        {
                            // The power is 100 times sony_math.log10 of the packed value, minus
                            // 24082.
                            pPower = 100 * (int)sony_math.log10(tmp) - 24082;
                        }
                        else
                        {
                            pPower = SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
                        }
                        result = sony_result_t.SONY_RESULT_OK;
                        break;
                    }
                    result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                    sony_common.SONY_SLEEP(POLL_PERIOD);
                }
            }
            return sony_common.SONY_TRACE_RETURN(result, "CIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 758);
        }

        /// <summary>
        /// Writes the CIR enable flag and mode as two bytes starting at register 0xc3; CIRStat
        /// reads them back. Any nonzero enable is stored as 1. The mode is stored as its enum
        /// value. It accepts the sleeping state and, unlike CIRStat, does not check the DTV system.
        /// </summary>
        public static sony_result_t SetCIR(sony_demod_t pDemod, byte enable, sony_demod_dvbc2_adv_cir_mode_t mode)
        {
            sony_common.SONY_TRACE_ENTER("SetCIR", "SetCIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 776);

            /* Check arguments */
            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "SetCIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 780);
            }

            /* State check */
            if ((pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C) && (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C)) {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "SetCIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 787);
            }

            byte[] tmpdata = new byte[2];
            tmpdata[0] = (byte)(Convert.ToBoolean(enable) ? 0x01 : 0x00);
            tmpdata[1] = (byte)(mode);

            lock (pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x21) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetCIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 800);
                }
                if (pDemod.pI2c.WriteRegister(pDemod.i2cAddressSLVT, 0xc3, tmpdata, (uint)tmpdata.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C, "SetCIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 810);
                }
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "SetCIR", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 815);
        }

        /// <summary>
        /// Post-processes CIR powers the caller collected with CIR at indices startCnum, startCnum
        /// + stepCnum, and so on, for len entries. Both arrays are changed in place and must hold
        /// at least len elements. Each power becomes relative to the largest one, clipped at
        /// -50000, and pDelays[i] receives the delay of the matching index. pFitpLower and
        /// pFitpUpper receive the delays at two indices derived from cnumMax.
        /// </summary>
        public static sony_result_t CIRCalculate(sony_demod_t pDemod,
                                     ushort startCnum,
                                     ushort stepCnum,
                                     ref int[] pCnumPowers,
                                     ref int[] pDelays,
                                     ushort len,
                                     ref int pFitpLower,
                                     ref int pFitpUpper)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_common.SONY_TRACE_ENTER("CIRCalculate", "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 851);

            /* Check arguments */
            if (pDemod == null || stepCnum == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 855);
            }

            /* State check */
            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 862);
            }

            /* System Check */
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 868);
            }

            ushort i = 0;
            int powMax = SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
            ushort currCnum = startCnum;
            ushort cnumMin = 0;
            ushort cnumMax = 0;
            ushort nyquistCnum = 0;
            int delayMin = 0;
            int delayMax = 0;
            uint denominator = 0;
            sony_dvbc2_l1_gi_t Gi = sony_dvbc2_l1_gi_t.SONY_DVBC2_GI_UNKNOWN;

            // Only cnumMax is used from this call. It also rejects demods whose CIR mode, guard
            // interval or bandwidth cannot be converted.
            result = CIRRange(pDemod, ref cnumMin, ref cnumMax, ref delayMin, ref delayMax);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 885);
            }

            // The ushort operands are promoted to int, so this sum cannot wrap. For example, start
            // 0, step 1 and len 512 gives 512, which passes with cnumMax 511; starting at 1 with
            // the same step and length fails.
            if (startCnum + (stepCnum * len) > (cnumMax + 1))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_RANGE, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 890);
            }
            /*find maximum*/
            for (i = 0; i < len; i++)
            {
                if (pCnumPowers[i] > powMax)
                {
                    powMax = pCnumPowers[i];
                }
            }

            // If every entry is at or below the clip floor, or len is 0, the peak stays at -50000.
            // The method then returns ERROR_OTHER without changing the arrays.
            if (powMax == SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_PWR_CLIP_DB1000)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 904);
            }

            result = sony_demod_dvbc2_monitor.GI(pDemod, ref Gi);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 911);
            }

            /*add delay to all computed delays*/
            for (i = 0; i < len; i++)
            {
                /* Normalize power and clip */
                pCnumPowers[i] -= powMax;
                if (pCnumPowers[i] < SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_PWR_CLIP_DB1000)
                {
                    pCnumPowers[i] = SONY_DEMOD_DVBC2_ADV_MONITOR_CIR_PWR_CLIP_DB1000;
                }
                // currCnum is a ushort and moves by stepCnum each pass. The range check above
                // keeps it within 0..cnumMax for the entries converted here.
                result = CIRCnumToDelayNs(pDemod, Gi, currCnum, cnumMax, ref pDelays[i]);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 929);
                }
                currCnum += stepCnum;
            }

            /* Calculate Fitp */
            nyquistCnum = (ushort)((cnumMax + 1) / 2 - 1);
            // For 512 indices: 255 * 1000 - 492 * 511 = 3588, and dividing by 1000 truncates this
            // to index 3. For 64 indices: 31000 - 30996 = 4, which gives index 0.
            denominator = nyquistCnum * 1000u;
            denominator -= 492u * cnumMax;
            denominator /= 1000;
            currCnum = (ushort)denominator;
            result = CIRCnumToDelayNs(pDemod, Gi, currCnum, cnumMax, ref pFitpLower);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 947);
            }

            // Upper index for 512 indices: 255000 + 251412 = 506412, rounded up to 507. For 64
            // indices: 61996 rounds up to 62.
            denominator = nyquistCnum * 1000u;
            denominator += 492u * cnumMax;
            denominator = (denominator + 999) / 1000; /* Rounding up */
            currCnum = (ushort)denominator;
            result = CIRCnumToDelayNs(pDemod, Gi, currCnum, cnumMax, ref pFitpUpper);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 957);
            }
            // result is OK here, because each earlier failure has already returned.
            return sony_common.SONY_TRACE_RETURN(result, "CIRCalculate", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_cable\\sony_demod_dvbc2_adv_monitor.cs", 961);
        }
    }
}
