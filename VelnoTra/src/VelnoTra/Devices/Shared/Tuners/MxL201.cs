/*
 * Tuner keeps each chip setting (mode, IF frequency and spectrum, clock output, bandwidth, RF
 * frequency) in fields, and its public setters only check the input and store it, returning false
 * and leaving the old value when the input is rejected. Derived classes supply Init, Tune and the
 * RF limits, so the stored settings affect the chip only when those methods run, as Reset does by
 * calling Init and then Tune with the last accepted frequency. Constants holds two static tables
 * that pair ascending channel frequencies with two byte values, used as they stand.
 */
using System.Collections.Generic;
using System.Linq;

namespace VelnoTra.Devices.Shared.Tuners
{
    /// <summary>
    /// Holds a channel frequency in hertz together with its two byte values; the constructor fills
    /// all three fields.
    /// </summary>
    public struct ShiftLut
    {
        public uint ChFreqHz;
        public byte Reg1Val;
        public byte Reg2Val;

        public ShiftLut(uint chFreqHz, byte reg1Val, byte reg2Val)
        {
            ChFreqHz = chFreqHz;
            Reg1Val = reg1Val;
            Reg2Val = reg2Val;
        }
    }

    public class Constants
    {
        public Constants() { }
        public static int MAX_ARRAY_SIZE = 100;
        /// <summary>
        /// Lists 27 frequencies in ascending order, from 331000000 to 970000000, followed by one
        /// extra entry.
        /// </summary>
        public static ShiftLut[] SHIFT_LUT8 = new ShiftLut[]
            {
               new ShiftLut(331000000, 0x18, 0x04), new ShiftLut(338000000, 0x2C, 0x04), new ShiftLut(339000000, 0xB4, 0x07),
               new ShiftLut(346000000, 0xD4, 0x07), new ShiftLut(363000000, 0xD0, 0x07), new ShiftLut(394000000, 0x2C, 0x04), 
               new ShiftLut(403000000, 0x62, 0x04), new ShiftLut(410000000, 0x2C, 0x04), new ShiftLut(411000000, 0xD4, 0x07),
               new ShiftLut(418000000, 0xD4, 0x07), new ShiftLut(434000000, 0xD4, 0x07), new ShiftLut(435000000, 0xD4, 0x07), 
               new ShiftLut(466000000, 0x2C, 0x04), new ShiftLut(506000000, 0xD4, 0x07), new ShiftLut(538000000, 0x2C, 0x04),
               new ShiftLut(578000000, 0xD4, 0x07), new ShiftLut(610000000, 0x2C, 0x04), new ShiftLut(650000000, 0xD4, 0x07), 
               new ShiftLut(682000000, 0x3C, 0x04), new ShiftLut(722000000, 0xCA, 0x07), new ShiftLut(754000000, 0x34, 0x04),
               new ShiftLut(794000000, 0xCC, 0x07), new ShiftLut(826000000, 0x34, 0x04), new ShiftLut(866000000, 0xCC, 0x07), 
               new ShiftLut(898000000, 0x34, 0x04), new ShiftLut(938000000, 0xCC, 0x07), new ShiftLut(970000000, 0x34, 0x04), 
               new ShiftLut(0, 0x00, 0x00)
           };

        /// <summary>
        /// Lists 44 frequencies in ascending order, from 339000000 to 975000000, followed by one
        /// extra entry.
        /// </summary>
        public static ShiftLut[] SHIFT_LUT6 = new ShiftLut[]
            {
               new ShiftLut(339000000, 0xD4, 0x07), new ShiftLut(345000000, 0x2C, 0x04), new ShiftLut(357000000, 0x2C, 0x04),
               new ShiftLut(363000000, 0xD2, 0x07), new ShiftLut(375000000, 0xD4, 0x07), new ShiftLut(381000000, 0x2C, 0x04),
               new ShiftLut(393000000, 0x2C, 0x04), new ShiftLut(399000000, 0xD4, 0x07), new ShiftLut(411000000, 0xD4, 0x07),
               new ShiftLut(417000000, 0x2C, 0x04), new ShiftLut(429000000, 0x2C, 0x04), new ShiftLut(435000000, 0xD4, 0x07),
               new ShiftLut(447000000, 0xD4, 0x07), new ShiftLut(453000000, 0x2C, 0x04), new ShiftLut(465000000, 0x2C, 0x04),
               new ShiftLut(471000000, 0xD4, 0x07), new ShiftLut(501000000, 0x2C, 0x04), new ShiftLut(507000000, 0xD4, 0x07),
               new ShiftLut(537000000, 0x2C, 0x04), new ShiftLut(543000000, 0xD4, 0x07), new ShiftLut(573000000, 0x2C, 0x04),
               new ShiftLut(579000000, 0xD4, 0x07), new ShiftLut(609000000, 0x2C, 0x04), new ShiftLut(615000000, 0xD4, 0x07), 
               new ShiftLut(645000000, 0x37, 0x04), new ShiftLut(651000000, 0xCA, 0x07), new ShiftLut(681000000, 0x34, 0x04), 
               new ShiftLut(687000000, 0xCC, 0x07), new ShiftLut(717000000, 0x2C, 0x04), new ShiftLut(723000000, 0xD4, 0x07), 
               new ShiftLut(753000000, 0x2C, 0x04), new ShiftLut(759000000, 0xD4, 0x07), new ShiftLut(789000000, 0x2C, 0x04),
               new ShiftLut(795000000, 0xD4, 0x07), new ShiftLut(825000000, 0x34, 0x04), new ShiftLut(831000000, 0xCC, 0x07), 
               new ShiftLut(861000000, 0x34, 0x04), new ShiftLut(867000000, 0xCC, 0x07), new ShiftLut(897000000, 0x34, 0x04), 
               new ShiftLut(903000000, 0xCC, 0x07), new ShiftLut(933000000, 0x34, 0x04), new ShiftLut(939000000, 0xCC, 0x07),
               new ShiftLut(969000000, 0x34, 0x04), new ShiftLut(975000000, 0xCC, 0x07), new ShiftLut(0, 0x00, 0x00)
           };
    }

    public abstract class Tuner
    {
        /// <summary>
        /// Stays null when the default constructor is used or when a null port is passed to the
        /// other constructor.
        /// </summary>
        protected I2cCommDecTec m_I2c;

        //i2c device address
        protected byte m_Address;

        protected MxL201RfMode_e m_Mode;
        uint m_IfDiffOutLevel; //0: normal level, 3:max level

        //IF setting
        protected MxL201RfIfFreq_e m_IfFrequency;
        protected MxL201RfIfSpectrum_e m_IfSpectrum;

        protected MxL201RfClkOut_e m_ClkOutSetting;
        protected MxL201RfClkOutAmp_e m_ClkOutAmp;

        protected MxL201RfBwMHz_e m_Bandwidth;

        protected Mxl201RfXtalFreq m_XtalFrequency;
        /// <summary>
        /// Holds the last frequency accepted by SetRfFrequency, and Reset tunes back to it; it is 0
        /// until a frequency is accepted.
        /// </summary>
        protected uint m_RfFrequencyHz;

        #region Abstract methods

        /// <summary>
        /// DualTuner passes 2 for 8-VSB and 17 for any other modulation, and calls Init only when
        /// this returns true.
        /// </summary>
        public abstract bool SetMode(uint mode);
        public abstract uint GetXtalFrequency();

        public abstract bool SetXtalFrequency(uint xtalFrequency);

        public abstract bool Init();

        public abstract bool Tune(uint frequency);

        /// <summary>
        /// Together with GetMaxRf, this sets the inclusive range that SetRfFrequency accepts.
        /// </summary>
        public abstract uint GetMinRf();

        public abstract uint GetMaxRf();

        #endregion

        #region Constructor

        /// <summary>
        /// Tuner Default Constructor
        /// </summary>
        public Tuner()
        {
            // Only the port is set here, so the address and all settings keep their type defaults
            // instead of the ATSC and 6 MHz defaults set by the other constructor.
            m_I2c = null;
        }

        /// <summary>
        /// Tuner Constructor requires an I2C port and an address
        /// </summary>
        public Tuner(I2cCommDecTec i2c, byte address)
        {
            // A null port does not throw: the address and the default settings are still stored.
            if (i2c != null)
            {
                m_I2c = i2c;
            }

            // DualTuner passes 0x63 for its receiver and 0x60 for its measure tuner.
            m_Address = address; //e.g, 0xC0 >> 1
            m_Mode = MxL201RfMode_e.ATSC;
            m_IfDiffOutLevel = 0;
            m_IfFrequency = MxL201RfIfFreq_e.MxL_IF_6_MHZ;
            m_IfSpectrum = MxL201RfIfSpectrum_e.MxL_INVERT_IF;
            m_ClkOutSetting = MxL201RfClkOut_e.Disable;
            m_ClkOutAmp = MxL201RfClkOutAmp_e.MxL_CLKOUT_AMP_7;
            m_Bandwidth = MxL201RfBwMHz_e.MxL_BW_6MHz;
            m_RfFrequencyHz = 0;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Set the spectrum inversion for an IF output signal.
        /// </summary>
        public bool InvertSpectrum(bool invert)
        {
            bool retVal = false;

            // True is returned only when the setting actually changes. For example, invert=true
            // while the spectrum is already inverted returns false, and
            // DualTuner.InvertMeasurementSpectrum then skips Init and reports failure.
            if (m_IfSpectrum == MxL201RfIfSpectrum_e.MxL_NORMAL_IF && invert == true)
            {
                m_IfSpectrum = MxL201RfIfSpectrum_e.MxL_INVERT_IF;
                retVal = true;
            }
            else if (m_IfSpectrum == MxL201RfIfSpectrum_e.MxL_INVERT_IF && invert == false)
            {
                m_IfSpectrum = MxL201RfIfSpectrum_e.MxL_NORMAL_IF;
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Set an IF frequency.
        /// </summary>
        public bool SetIfFrequency(uint ifFrequency)
        {
            // Only these twelve hertz values are accepted; the number is cast straight to the
            // enum. For example, 6000000 is stored, while 6100000 returns false and keeps the
            // previous IF frequency.
            switch (ifFrequency)
            {
                case 4000000:
                case 4500000:
                case 4570000:
                case 5000000:
                case 5380000:
                case 6000000:
                case 6280000:
                case 7200000:
                case 35250000:
                case 36000000:
                case 36150000:
                case 44000000:
                    m_IfFrequency = (MxL201RfIfFreq_e)ifFrequency;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Set the clock out signal settings.
        /// </summary>
        public bool SetClkOutSetting(uint clkOutSetting)
        {
            // Any value is cast and stored without a check, so this always returns true.
            m_ClkOutSetting = (MxL201RfClkOut_e)clkOutSetting;
            return true;
        }

        /// <summary>
        /// Set a clock amplitude (value ranges from 0 to 7).
        /// </summary>
        public bool SetClkOutAmp(uint clkOutAmp)
        {
            // For example, 7 is stored, while 8 returns false and keeps the current amplitude.
            switch (clkOutAmp)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    m_ClkOutAmp = (MxL201RfClkOutAmp_e)clkOutAmp;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Set the channel bandwidth.
        /// </summary>
        public bool SetBandwidth(uint bandwidth)
        {
            // The value is in MHz. Because DualTuner casts its int argument to uint, a negative
            // bandwidth becomes a large value and is rejected here.
            switch (bandwidth)
            {
                case 6:
                case 7:
                case 8:
                    m_Bandwidth = (MxL201RfBwMHz_e)bandwidth;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Set an RF channel frequency.
        /// </summary>
        public bool SetRfFrequency(uint rfFrequency)
        {
            // Both bounds are inclusive. When the frequency is rejected, the stored frequency
            // stays unchanged, and DualTuner.SetRfFrequency does not call Tune.
            if (rfFrequency >= GetMinRf() && rfFrequency <= GetMaxRf())
            {
                m_RfFrequencyHz = rfFrequency;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset the tuner to its default state.
        /// </summary>
        public bool Reset()
        {
            // The result of Init is ignored, so only the Tune result is returned. Before any
            // frequency has been accepted, this tunes to 0.
            Init();
            return Tune(m_RfFrequencyHz);            
        }

        /// <summary>
        /// Finds the entry whose Num matches, clears the masked bits, ORs in val and writes the
        /// entry back by index. val is not masked, so bits outside the mask are set too. Example:
        /// Value 0xF0, mask 0x30, val 0x10 gives 0xC0 | 0x10 = 0xD0. When no entry matches,
        /// FindIndex returns -1 and the list indexer throws.
        /// </summary>
        public void SetIrvBit(List<IRVType> irvList, byte num, byte mask, byte val)
        {
            int i = irvList.FindIndex(l=>l.Num == num);

            IRVType iRVType = irvList[i];

            iRVType.Value = (byte)((iRVType.Value & ~mask) | val);
            irvList[i] = iRVType;
        }


        /// <summary>
        /// These base versions report failure (false or 0). A derived tuner that does not override
        /// them makes DualTuner's Test, lock-status and power calls return false and report an
        /// error.
        /// </summary>
        public virtual bool Test(int test) { return false; }

        public virtual byte GetChipId() { return 0; }

        public virtual bool RfSynthLockStatus(ref bool isLock) { return false; }

        public virtual bool RefSynthLockStatus(ref bool isLock) { return false; }

        /// <summary>
        /// Calculate input signal strength to the tuner.
        /// </summary>
        public virtual bool CheckRfInputPower(ref float rfInputLevel) { return false; }


        #endregion
    }

}
