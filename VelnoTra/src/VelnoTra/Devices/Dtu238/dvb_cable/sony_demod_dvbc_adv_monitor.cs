using VelnoTra.Devices.Dtu238.i2c;

namespace VelnoTra.Devices.Dtu238.dvb_cable
{
    public static class sony_demod_dvbc_adv_monitor
    {
        /// <summary>
        /// Returns ERROR_ARG for a null demodulator, ERROR_SW_STATE unless it is active in DVB-C,
        /// and ERROR_I2C if a transfer fails; pI and pQ are assigned only on success.
        /// </summary>
        public static sony_result_t IQ(sony_demod_t pDemod, ref sbyte pI, ref sbyte pQ)
        {
            sony_i2c_t i2c;

            sony_common.SONY_TRACE_ENTER("IQ");

            if (pDemod == null)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);

            if (pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);

            if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);

            byte[] data = new byte[2];
            // Holding the lock keeps the write and the read together, so another thread cannot
            // slip a transfer in between.
            lock (i2c = pDemod.pI2c)
            {
                if (pDemod.pI2c.WriteOneRegister(pDemod.i2cAddressSLVT, 0x00, 0x40) != sony_result_t.SONY_RESULT_OK)
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);

                if (pDemod.pI2c.ReadRegister(pDemod.i2cAddressSLVT, 0x47, data, (uint)(data.Length)) != sony_result_t.SONY_RESULT_OK)
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_I2C);

                // Treats each byte as 8-bit two's complement, so raw 0xF6 becomes -10 and 0x0A
                // stays 10.
                pI = (sbyte)(sony_common.Convert2SComplement((uint)(data[0]), 8));
                pQ = (sbyte)(sony_common.Convert2SComplement((uint)(data[1]), 8));
            }
            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }
    }
}
