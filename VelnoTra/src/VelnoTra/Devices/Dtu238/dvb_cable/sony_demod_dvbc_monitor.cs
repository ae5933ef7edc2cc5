using System;
using VelnoTra.Devices.Dtu238.i2c;
using VelnoTra.Devices.Dtu238.lib;

namespace VelnoTra.Devices.Dtu238.dvb_cable
{
    /// <summary>
    /// DVB-C LSI driver internal monitor methods.
    /// </summary>
    public static class sony_demod_dvbc_monitor
    {
        /// <summary>
        /// Monitor DVB-C signal synchronisation.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pARLock">Frame (Out-Frame) Adaptive Rate Converter Lock status (1=Lock).</param>
        /// <param name="pTSLockStat">(Max Packet Length) Reference Stream Lock status (1=Lock).</param>
        /// <param name="pUnlockDetected">Unlock detected status when AR lock has failed (1=Unlock detected).</param>
        /// <returns>Error code.</returns>
        /// <remarks>The Out-Frame is an internal data format. For TS lock status use pTSLockStat</remarks>
        /// <remarks>This api returns (0) if unlocked.</remarks>
        public static sony_result_t SyncStat(sony_demod_t pDemod, ref byte pARLock, ref byte pTSLockStat, ref byte pUnlockDetected)
        {
            // This monitor takes no freeze and needs no lock, so it can be called before lock
            // exists; IsARLocked builds on it.
            byte[] data = new byte[1];

            sony_common.SONY_TRACE_ENTER("SyncStat");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Holding the lock keeps the bank select and the reads that depend on it together
            // against other code that locks the same pI2c object. Both registers are read from the
            // bank written first.
            lock (pDemod.pI2c)
            {
                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //TVCTRL_LOCK_MON

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x88, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                // Bit 0 of 0x88 is AR lock and bit 1 unlock detected; each is normalised to
                // exactly 0 or 1.
                pARLock = (Convert.ToBoolean(data[0] & 0x01)) ? (byte)0x01 : (byte)0x00;
                pUnlockDetected = (Convert.ToBoolean(data[0] & 0x02)) ? (byte)0x01 : (byte)0x00;

                //ALLOFRM_BYTE
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x10, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            // data[0] now holds the 0x10 read, whose bit 5 gives TS lock. If that read failed,
            // pARLock and pUnlockDetected would already be written but pTSLockStat would not.
            pTSLockStat = (Convert.ToBoolean(data[0] & 0x20)) ? (byte)0x01 : (byte)0x00;

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor IF AGC Output value.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pIFAGCOut">IF AGC Output value (unsigned 12bit).</param>
        /// <returns>Error code.</returns>
        /// <remarks>Demod IC transmits IF gain feedback signal toward AGC circuit in tuner. Demod IC keeps measuring the level of the input signal and stably outputs AGC signal in order to keep the input signal level constant. This level can be used as a RF strength indicator.</remarks> 
        public static sony_result_t IFAGCOut(sony_demod_t pDemod, ref uint pIFAGCOut)
        {
            // This monitor takes no freeze and no lock check, so the gain can be read while the
            // demodulator is unlocked.
            byte[] data = new byte[2];

            sony_common.SONY_TRACE_ENTER("IFAGCOut");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            lock (pDemod.pI2c)
            {
                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //ALL_IFAGC_OUT
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x49, data, 2) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

            }

            // The value is 12 bits, 0..4095, with the low nibble of the first byte as its upper 4
            // bits. Example: 0x1A, 0x34 gives 0xA34 = 2612.
            pIFAGCOut = (uint)(((data[0] & 0x0F) << 8) | data[1]);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor DVB-C constellation.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pQAM">DVB-C constellation.</param>
        /// <returns>Error code.</returns>
        public static sony_result_t QAM(sony_demod_t pDemod, ref sony_dvbc_constellation_t pQAM)
        {
            byte[] data = new byte[1];

            sony_common.SONY_TRACE_ENTER("QAM");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            /* Freeze registers */
            lock (pDemod.pI2c)
            {
                // Once the freeze succeeds, every exit from this block calls SLVT_UnFreezeReg,
                // error returns included. Any new early return here must do the same. A failed
                // freeze returns without unfreezing.
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                // IsARLocked runs SyncStat, which locks pI2c again and selects bank 0x40 itself.
                // The same thread may re-enter a Monitor lock, so this does not block. When
                // unlocked the result is HW_STATE, so nothing below is read.
                sony_result_t result = IsARLocked(pDemod);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result);
                }


                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //ALLFECMODE_BYTE
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x19, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                pDemod.SLVT_UnFreezeReg();
            }

            // The cast does not validate, so any value from 0 to 7 is returned even if it names no
            // constellation.
            pQAM = (sony_dvbc_constellation_t)(data[0] & 0x07);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor DVB-C symbol rate.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pSymRate">Symbol rate (kSps).</param>
        /// <returns>Error code.</returns>
        public static sony_result_t SymbolRate(sony_demod_t pDemod, ref uint pSymRate)
        {
            byte[] symMon = new byte[2];
            byte[] dmdVrcMon = new byte[5];

            sony_common.SONY_TRACE_ENTER("SymbolRate");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            uint symbolRateMon = 0;
            int vrxTrlCtl = 0;
            int iffreqMon = 0;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            /* Freeze registers */
            lock (pDemod.pI2c)
            {
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                result = IsARLocked(pDemod);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result);
                }


                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //ALL_SYMRATE
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x1A, symMon, (uint)symMon.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //TRL_NOMINALRATE_MON
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x9B, dmdVrcMon, (uint)dmdVrcMon.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
                
                pDemod.SLVT_UnFreezeReg();
            }

            // The raw rate is 12 bits, with the low nibble of the first byte as its upper 4 bits.
            symbolRateMon = (uint)(((symMon[0] & 0x0F) << 8) | symMon[1]);

            //iffreq_mon
            iffreqMon = (dmdVrcMon[0] << 24)
                      | (dmdVrcMon[1] << 16)
                      | (dmdVrcMon[2] << 8)
                      | dmdVrcMon[3];

            //vrx_trlctl
            vrxTrlCtl = dmdVrcMon[4] & 0x3;

            //Symbol Rate

            //Check for Clock as per arisc
            if (symbolRateMon < 650 || symbolRateMon > 3000)
            {
                // The raw rate must lie in 650..3000; anything else returns HW_STATE before the
                // crystal setting is looked at, and pSymRate is left unchanged.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            // A crystal setting of 0 is scaled the same as SONY_DEMOD_XTAL_41000KHz; any setting
            // other than these and SONY_DEMOD_XTAL_24000KHz returns NOSUPPORT.
            if ((pDemod.xtalFreq == 0) || (pDemod.xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz))
            {
                // Example with the 41000 scale: raw 2000, iffreqMon 0 and vrxTrlCtl 0 give (8000 ×
                // 41000 + 32768) / 65536 = 5005. iffreqMon is signed, since its top byte lands in
                // the sign bit. Divided by 2^22 to 2^25 and truncated toward zero, it moves the
                // rate up or down. Adding 1 << 15 rounds the final division to nearest, and the
                // whole expression is evaluated in long.
                pSymRate = (uint)((((long)symbolRateMon * 4 + iffreqMon / (1 << (22 + vrxTrlCtl))) * 41000 + (1<<15)) / 65536);
            }
            else if (pDemod.xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                pSymRate = (uint)((((long)symbolRateMon * 4 + iffreqMon / (1 << (22 + vrxTrlCtl))) * 48000 + (1<<15)) / 65536);
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor DVB-C Carrier offset.
        /// </summary>
        /// <param name="pDemod">Demod Instance.</param>
        /// <param name="pOffset">Carrier Offset(kHz)</param>
        /// <returns>Error code.</returns>
        /// <remarks>A positive value means that actual carrier frequency is higher than that of tuning frequency, while a negative value means frequency is lower.</remarks> 
        public static sony_result_t CarrierOffset(sony_demod_t pDemod, ref int pOffset)
        {
            byte[] data = new byte[2];

            sony_common.SONY_TRACE_ENTER("CarrierOffset");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            /* Freeze registers */
            lock (pDemod.pI2c)
            {
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                {
                   return  sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                sony_result_t result = IsARLocked(pDemod);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                // REQ_OFFSET_MON: MONI15 to MON_0
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x15, data, 2) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                pDemod.SLVT_UnFreezeReg();
            }

            // The offset is a 14-bit two's-complement field, the low 6 bits of the first byte
            // followed by the second byte. Its range is -8192..8191 before scaling; bytes 0x20,
            // 0x00 give -8192.
            pOffset = sony_common.Convert2SComplement(((uint)((data[0] & 0x3F) << 8) | data[1]), 14);
            if ((pDemod.xtalFreq == 0) || (pDemod.xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_41000KHz))
            {
                // pOffset already holds the raw value, so a NOSUPPORT return below leaves it
                // unscaled. Division truncates toward zero: raw -8192 gives -8192 × 41000 / 16384
                // = -20500, and raw 100 gives 250. The largest product, 8192 × 48000, fits in int.
                pOffset = pOffset * 41000 / 16384;
            }
            else if (pDemod.xtalFreq == sony_demod_xtal_t.SONY_DEMOD_XTAL_24000KHz)
            {
                pOffset = pOffset * 48000 / 16384;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            if (pDemod.confSense == sony_demod_terr_cable_spectrum_sense_t.SONY_DEMOD_TERR_CABLE_SPECTRUM_INV)
            {
                // Only the sign changes, and only when confSense is
                // SONY_DEMOD_TERR_CABLE_SPECTRUM_INV.
                pOffset = pOffset * -1;
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor DVB-C Spectrum Sense.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pSense">Spectrum sense.</param>
        /// <returns>Error code.</returns>
        /// <remarks>Monitoring is performed only when the demodulator is in locked state. When driver fails to get the sense, an error (SONY_RESULT_ERROR_HW_STATE).</remarks> 
        public static sony_result_t SpectrumSense(sony_demod_t pDemod, ref sony_demod_terr_cable_spectrum_sense_t pSense)
        {
            byte[] data = new byte[1];

            sony_common.SONY_TRACE_ENTER("SpectrumSense");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            /* Freeze registers */
            lock (pDemod.pI2c)
            {
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                sony_result_t result = IsARLocked(pDemod);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //IQ_RVRS
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x19, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                pDemod.SLVT_UnFreezeReg();
            }

            if (pDemod.confSense == sony_demod_terr_cable_spectrum_sense_t.SONY_DEMOD_TERR_CABLE_SPECTRUM_INV)
            {
                // Bit 7 is read relative to confSense. With inverted sense configured a set bit
                // means NORMAL, otherwise a set bit means INV, so a set bit always reports the
                // opposite of the configured sense.
                pSense = (Convert.ToBoolean(data[0] & 0x80)) ? sony_demod_terr_cable_spectrum_sense_t.SONY_DEMOD_TERR_CABLE_SPECTRUM_NORMAL : sony_demod_terr_cable_spectrum_sense_t.SONY_DEMOD_TERR_CABLE_SPECTRUM_INV;
            }
            else
            {
                pSense = (Convert.ToBoolean(data[0] & 0x80)) ? sony_demod_terr_cable_spectrum_sense_t.SONY_DEMOD_TERR_CABLE_SPECTRUM_INV : sony_demod_terr_cable_spectrum_sense_t.SONY_DEMOD_TERR_CABLE_SPECTRUM_NORMAL;
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor C/N ratio.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pSNR">-1000 x log10(MER of RFX) (the best estimate of Carrier to Noise).</param>
        /// <returns>Error code.</returns>
        public static sony_result_t SNR(sony_demod_t pDemod, ref int pSNR)
        {
            ushort regValue = 0;
            byte[] data = new byte[2];
            // This initial value is always replaced by the register read before it is used.
            sony_dvbc_constellation_t qam = sony_dvbc_constellation_t.SONY_DVBC_CONSTELLATION_16QAM;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("SNR");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            /* Freeze registers */
            lock (pDemod.pI2c)
            {
                if (pDemod.SLVT_FreezeReg() != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                result = IsARLocked(pDemod);

                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(result);
                }


                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //ALLFECMODE_BYTE
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x19, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                // The constellation is taken from data[0] now, because the MER read below reuses
                // the same buffer and overwrites it.
                qam = (sony_dvbc_constellation_t)(data[0] & 0x07);

                //MER_dB100_MON
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x4C, data, 2) != sony_result_t.SONY_RESULT_OK)
                {
                    pDemod.SLVT_UnFreezeReg();
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                pDemod.SLVT_UnFreezeReg();
            }

            // MER is the low 13 bits of the two bytes read from 0x4C.
            regValue = (ushort)(((data[0] & 0x1F) << 8) | data[1]);

            // A zero MER reading returns HW_STATE here, before any log is taken.
            if (regValue == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            switch (qam)
            {
                case sony_dvbc_constellation_t.SONY_DVBC_CONSTELLATION_16QAM:
                case sony_dvbc_constellation_t.SONY_DVBC_CONSTELLATION_64QAM:
                case sony_dvbc_constellation_t.SONY_DVBC_CONSTELLATION_256QAM:
                    // The log term is subtracted, so raising small readings to this floor caps the
                    // result at the maximum given below. Each constellation group has its own
                    // floor and coefficients.
                    if (regValue < 126)
                    {
                        regValue = 126;
                    }

                    pSNR = -95 * (int)sony_math.log(regValue) + 95941;  // max value is 33427 (32dB) min value is 3300(5dB)
                    break;

                case sony_dvbc_constellation_t.SONY_DVBC_CONSTELLATION_32QAM:
                case sony_dvbc_constellation_t.SONY_DVBC_CONSTELLATION_128QAM:
                    if (regValue < 69)
                    {
                        regValue = 69;
                    }

                    pSNR = -88 * (int)sony_math.log(regValue) + 86999;  // max value is 38370 (32dB) min value is 3867(5dB)
                    break;

                // Constellation codes other than the five listed return HW_STATE and leave pSNR
                // unchanged.
                default:
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Monitor Pre-RS bit error rate.
        /// </summary>
        /// <param name="pDemod">Demod Instance.</param>
        /// <param name="pBER">Pre-RS Bit Error Rate: Unit(10e-6)</param>
        /// <returns>Error code.</returns>
        /// <remarks>The pre-virterbi BER becomes the base of calcuration for the pRS BER.<para/>This function needs to get accumulated number of bit error count and a period, then calcurate BER.<para/>The period to calcurate is related to modulation method or FEC ratio, and that is not monitored by software, because the period can be known by the value of register.<para/>The number of error-bit can be calcurated with period and BER. If the period is 2^17 and BER is 10e7, then the number of error-bit is 2^17*10e7.<para/>The number of error-bits is monitored reverse, calcurating BER with the number of error-bits and a period.<para/>So, if the period is 8bit and the number of the error-bits is 16 bit, an error value (0x00000000-0x000FFFFF)is omitted as the dosen't exist in the range of the value.<para/>pRS BER is calculated as follows:<para/>[Pre-RS BER upper 16 bit] = ([Pre-Vit BER Denominator upper 16bit]/[Pre-Vit BER Denominator lower 8 bit]) * [Pre-Vit BER Numerator]<para/>[Pre-RS BER lower 16 bit ] = (Remainer / [Pre-Vit BER Denominator upper lower bit]) * [Pre-Vit BER Denominator]</remarks> 
        public static sony_result_t PreRSBER(sony_demod_t pDemod, ref uint pBER)
        {
            // This monitor reads without freezing and without a lock check; it relies only on the
            // validity bit tested below.
            byte[] data = new byte[3];
            UInt32 BERN = 0;
            UInt32 BERM = 0;

            sony_common.SONY_TRACE_ENTER("PreRSBER");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // NOTE: Read order MUST be from MSB to LSB
            lock (pDemod.pI2c)
            {
                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //Freeze BERN_VBER
                data[0] = data[1] = data[2] = 0x00;
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x62, data, 3) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C); 
                }

                // Bit 7 of the first byte must be set before the count is used. While it is clear
                // the call returns HW_STATE and pBER is left unchanged.
                if ((data[0] & 0x80) == 0)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
                }

                // BERN is 22 bits: the low 6 bits of the first byte, then the next two bytes.
                BERN = (UInt32)((data[0] & 0x3F) << 16 | data[1] << 8 | data[2]);

                //BERM_VBER_MON
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x60, data, 1) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C); 
                }
            }

            // data[0] now holds the 0x60 read; its low 5 bits give BERM, from 0 to 31.
            BERM = (UInt32)(data[0] & 0x1F);

            if (BERM <= 11)
            {
                // BERN may not exceed 2^BERM × 204 × 8; for BERM 4 the limit is 26112. A larger
                // count returns HW_STATE. BERM above 11 skips this bound.
                if (BERN > ((1 << (int)BERM) * 204 * 8))
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
                }
            }

            uint numerator_temp = 0;
            uint denominator_temp = 0;
            uint remainer = 0;

            if (BERM <= 8)
            {
                denominator_temp = (1u << (int)BERM) * 51u;
            }
            else
            {
                denominator_temp = 51u * 256u;
            }

            // Computing BERN × 312500 in one product could exceed uint for a 22-bit BERN, so the
            // scale is split into ×250 here and ×1250 on the quotient and the remainder below. For
            // every BERN the checks let through, each intermediate stays within 32 bits.
            numerator_temp = BERN * 250u / denominator_temp;

            remainer = BERN * 250u % denominator_temp;
            remainer *= 1250u;

            numerator_temp = numerator_temp * 1250u + remainer / denominator_temp;
            remainer = remainer % denominator_temp;

            if (BERM > 8)
            {
                // For BERM above 8 the denominator stays 51 × 256 and the extra 2^(BERM-8) is
                // divided out by the shift. Adding 2^(BERM-9) first rounds to nearest, and the
                // remainer left above is not used. Example: BERM 10 adds 2, then shifts right by
                // 2.
                pBER = (uint)((numerator_temp + (1 << ((int)BERM - 9))) >> ((int)BERM - 8));
            }
            else
            {
                // For BERM up to 8 the result is rounded half up. Example: BERN 1000 and BERM 8
                // give a denominator of 13056, so 250000 / 13056 = 19 rem 1936. Then 23750 +
                // 2420000 / 13056 = 23935 rem 4640. That is below 6528, so the result is 23935.
                if (remainer >= denominator_temp / 2)
                {
                    pBER = numerator_temp + 1;
                }
                else
                {
                    pBER = numerator_temp;
                }
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor Packet Error Number.
        /// </summary>
        /// <param name="pDemod">Demod instance.</param>
        /// <param name="pPEN">Packet error count value.</param>
        /// <returns>Error code.</returns>
        public static sony_result_t PacketErrorNumber(sony_demod_t pDemod, ref uint pPEN)
        {
            // This monitor reads without freezing and without a lock check; only the validity bit
            // gates the result.
            byte[] data = new byte[3];

            sony_common.SONY_TRACE_ENTER("PacketErrorNumber");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            //NOTE: Freeze is not required as monitoring does not require select parameters

            lock (pDemod.pI2c)
            {
                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C); 
                }

                //TSPFLL_PEN, TSPFLH_PEN, TSPFLV_PERLAST
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0xEA, data, 3) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C); 
                }
            }

            // Bit 0 of the third byte must be set before the count is used; otherwise the call
            // returns HW_STATE and pPEN is unchanged.
            if (!Convert.ToBoolean(data[2] & 0x01))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            // The 16-bit count has its first byte high, giving 0..65535.
            pPEN = (uint)((data[0] << 8) | data[1]);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// Monitor PER.
        /// </summary>
        /// <param name="pDemod">Demod Instance.</param>
        /// <param name="pPER">PER value x 10^6.</param>
        /// <returns>Error code.</returns>
        /// <remarks>The period to be calculated is related to Modulation method and FEC ratio. Driver does not monitor the period because one can get from register values.<para/>The period can be used to calculate how many erroneous packet counts are found in the specific number of packets. i.e, if the period is 2^17 and PER = 10^6, the number of erroneous packets = 2^17 x 10^6.<para/>In the monitor, the erroneous packet count is inversely-calculated with a period (may be called "window size") and PER.</remarks> 
        public static sony_result_t PER(sony_demod_t pDemod, ref uint pPER)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            uint per_window = 0;
            uint per_errwrd_count = 0;
            uint numerator_temp = 0;
            uint denominator_temp = 0;
            uint remainer = 0;

            sony_common.SONY_TRACE_ENTER("PER");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }
            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // The buffer holds, in order, the window exponent, the byte with the validity flag and
            // the 16-bit error count.
            byte[] data = new byte[4];

            //Freeze PER_WRD
            // NOTE: Read order MUST be from MSB to LSB
            lock (pDemod.pI2c)
            {
                //Select SLV-T Bank : Bank 0x40
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }

                //PERM_MON and PER_WRD_153_146 , PER_WRD_145_138
                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x5C, data, (uint)data.Length) != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);
                }
            }

            if ((data[1] & 0x01) == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            per_errwrd_count = (UInt32)(data[2] << 8 | data[3]);
            // The low nibble is an exponent, so the window ranges from 2^0 to 2^15.
            per_window = (UInt32)(1 << (data[0] & 0x0F));

            // An error count larger than the window returns HW_STATE.
            if ((per_window == 0) || per_errwrd_count > per_window)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            denominator_temp = per_window;
            // PER × 10^6 is count × 1000000 / window, done as two ×1000 steps on quotient and
            // remainder so that uint is never exceeded. Example: count 3 over window 1024 gives
            // 3000 / 1024 = 2 rem 952. Then 2000 + 952000 / 1024 = 2929 rem 704.
            numerator_temp = per_errwrd_count * 1000u / denominator_temp;
            remainer = per_errwrd_count * 1000u % denominator_temp;
            remainer = remainer * 1000u;

            numerator_temp = numerator_temp * 1000u + remainer / denominator_temp;
            remainer = remainer % denominator_temp;

            // Rounded half up, so 704 ≥ 512 gives 2930. A window of 1 leaves no remainder, so it
            // skips rounding.
            if ((denominator_temp != 1) && (remainer >= denominator_temp / 2))
            {
                pPER = numerator_temp + 1;
            }
            else
            {
                pPER = numerator_temp;
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Returns OK only when SyncStat succeeds and reports AR lock. SyncStat errors pass through
        /// unchanged, and an unlocked demodulator gives HW_STATE. Callers already hold pI2c with
        /// registers frozen.
        /// </summary>
        private static sony_result_t IsARLocked(sony_demod_t pDemod)
        {
            byte arLock = 0;
            byte tsLock = 0;
            byte unlock = 0;
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("IsARLocked");

            if (pDemod == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            result = SyncStat(pDemod, ref arLock, ref tsLock, ref unlock);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            if (arLock != 0x01)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_HW_STATE);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }
    }
}
