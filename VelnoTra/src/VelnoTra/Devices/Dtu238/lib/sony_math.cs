/*
 * Approximates logarithms as 100 times their value using integers only. log2 finds the highest set
 * bit and adds a table entry picked by the next five bits. log10 and log rescale that result by
 * 100 × log2 of 10 and of e, rounding to nearest.
 */
namespace VelnoTra.Devices.Dtu238.lib
{
    public static class sony_math
    {
        /// <summary>
        /// Five fraction bits index the 32-entry table, and FRAC_BITMASK keeps exactly those bits.
        /// </summary>
        static readonly int MAX_BIT_PRECISION = 5;
        static readonly byte FRAC_BITMASK = 0x1F;  // 5
        static readonly int LOG2_10_100X = 332;
        static readonly int LOG2_E_100X = 144;

        static readonly byte[] log2Lookup =
        {
            0x00, 0x04, 0x09, 0x0D, 0x11, 0x15, 0x19, 0x1D,
            0x20, 0x24, 0x27, 0x2B, 0x2E, 0x31, 0x34, 0x37,
            0x3A, 0x3D, 0x40, 0x43, 0x46, 0x49, 0x4B, 0x4E,
            0x51, 0x53, 0x56, 0x58, 0x5B, 0x5D, 0x5F, 0x62,
        };

        public static uint log2(uint x)
        {
            byte exp = 0x00;
            byte log2x_frac = 0x00;
            uint orig_x = x;
            x >>= 1;
            // Counts shifts to find the highest set bit; x of 0 and of 1 both give exp 0 and a
            // result of 0.
            for (; x > 0x00; x >>= 1)
            {
                exp += 1;
            }
            x = (uint)(exp * 100);
            if (exp > 0x00)
            {
                // Brings the bits after the leading one into the low five. E.g. x = 8: exp 3, (8
                // << 2) & 0x1F = 0, and entry 0 is 0, so the result is 300.
                if (exp <= MAX_BIT_PRECISION)
                {
                    log2x_frac = (byte)((orig_x << (MAX_BIT_PRECISION - exp)) & FRAC_BITMASK);
                    x += log2Lookup[log2x_frac];
                }
                else
                {
                    log2x_frac = (byte)((orig_x >> (exp - MAX_BIT_PRECISION)) & FRAC_BITMASK);
                    x += log2Lookup[log2x_frac];
                }
            }
            return x;
        }

        /**
         *  Calculate log10 (base-10 logarithm) in units 100 * log10<x>.
         */
        public static uint log10(uint x)
        {
            // Adding half the divisor rounds: x = 1000 gives log2 995, then (99500 + 166) / 332 =
            // 300.
            return (uint)(((100 * log2(x)) + (LOG2_10_100X / 2)) / LOG2_10_100X);
        }


        /**
         *  Calculate log (natural logarithm) in units 100 * log<x>.
         */
        public static uint log(uint x)
        {
            // Same rounding with 144: x = 8 gives (30000 + 72) / 144 = 208.
            return (uint)(((100 * log2(x)) + (LOG2_E_100X / 2)) / LOG2_E_100X);
        }
    }
}
