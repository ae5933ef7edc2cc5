/*
 * Supplies shared helpers for the Dtu238 code: caller-info attribute declarations, an exception
 * carrying a sony_result_t, a millisecond stopwatch, trace hooks that do nothing, and two bit
 * routines. The stopwatch and trace hooks return sony_result_t codes. BitSplitFromByteArray pulls
 * an unsigned field out of a byte array, most significant bit first, and Convert2SComplement can
 * then sign-extend that field.
 */
using System;
using System.Linq;
using System.Diagnostics;


namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The C# compiler recognises caller-info attributes by their full name, so parameters marked
    /// with these receive the caller's member name, file path or line number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class CallerMemberNameAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class CallerFilePathAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class CallerLineNumberAttribute : Attribute
    {
    }
}


namespace VelnoTra.Devices.Dtu238
{
    //
    // result as an exception
    //
    public class sony_result_exception_t : Exception
    {
        public sony_result_t Result { get; private set; }

        /// <summary>
        /// The base message is the result's string form, so Message and Result describe the same
        /// code.
        /// </summary>
        public sony_result_exception_t(sony_result_t result)
            : base(result.ToString())
        {
            Result = result;
        }
    }

    //
    //
    //
    public class sony_stopwatch_t
    {
        private Stopwatch m_stopwatch;

        public sony_stopwatch_t()
        {
            m_stopwatch = new Stopwatch();
        }


        public sony_result_t start()
        {
            sony_common.SONY_TRACE_ENTER("start");

            // Restart zeroes the count and starts it, so elapsed measures from the latest start;
            // before any start it reads 0.
            m_stopwatch.Restart();

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }
        public sony_result_t sleep(uint ms)
        {
            sony_common.SONY_TRACE_ENTER("sleep");

            // Blocks the calling thread; the stopwatch keeps running meanwhile.
            System.Threading.Thread.Sleep((int)ms);

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }


        public sony_result_t elapsed(out uint pElapsed)
        {
            sony_common.SONY_TRACE_ENTER("elapsed");

            // Whole milliseconds, cut to 32 bits by the unchecked cast.
            pElapsed = (uint)m_stopwatch.ElapsedMilliseconds;

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }
    }


    //
    //
    //
    public static class sony_common
    {
        //
        public static void SONY_TRACE_ENTER(string func, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
                                            [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
                                            [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
{
}
        /// <summary>
        /// Returns its argument unchanged, so wrapping a return value in it never alters what the
        /// caller gets.
        /// </summary>
        public static sony_result_t SONY_TRACE_RETURN(sony_result_t result, [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
                                                      [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
                                                      [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
{
    return result;
}

        #region public functions

        //
        // convert 2's comp bitlen to signed int
        //
        private static uint MASKUPPER(int n)
        {
            // The n == 0 test is needed because a uint shift by 32 uses only the low five bits of
            // the count and would leave all ones instead of 0.
            return (n == 0) ? 0 : (uint.MaxValue << (32 - n));
        }

        private static uint MASKLOWER(int n)
        {
            return (n == 0) ? 0 : (uint.MaxValue >> (32 - n));
        }

        /// <summary>
        /// Sign-extends the low bitlen bits: 0xFF with bitlen 8 has bit 7 set, so 0xFFFFFF00 is
        /// ORed in and the result is -1; 0x17F with bitlen 8 has bit 7 clear, so only 0x7F = 127
        /// survives.
        /// </summary>
        public static int Convert2SComplement(uint value, int bitlen)
        {
            // Width 0 or 32 and up returns the bits reinterpreted as int, with no extension.
            if (bitlen == 0 || bitlen >= 32)
                return (int)value;

            if ((value & (0x01 << (bitlen - 1))) != 0)
                return (int)(MASKUPPER(32 - bitlen) | value);
            else
                return (int)(MASKLOWER(bitlen) & value);
        }



        // 
        // bit splice
        // from: BitSplitFromByteArray sony_common.c
        //
        //
        // c# version takes a C byte array as param
        //
        public static uint BitSplitFromByteArray(byte[] pArray, uint startBit, uint bitNum)
        {
            // Returns bitNum bits right-aligned, counting startBit from the most significant bit
            // of pArray[0]; the array must hold every byte the range touches.
            uint res = 0;
            int index = 0;

            // A null array or a width of 0 or over 32 yields 0, the same as a real all-zero field.
            if (pArray == null)
                return 0;

            if (bitNum == 0 || bitNum > 32)
                return 0;

            // Byte index plus bit offset inside that byte, offset 0 being its most significant
            // bit.
            index = (int)(startBit / 8);
            byte startBitOfTargetByte = (byte)(startBit % 8);

            int us32BitNum = (int)bitNum;

            /* 1st byte */
            if (startBitOfTargetByte != 0)
            {
                /* All 1st bit location < 8 case. */
                if (us32BitNum <= (8 - startBitOfTargetByte))
                {
                    // Whole field inside one byte: shift it to the bottom and let the final mask
                    // drop the bits before it. E.g. byte 0xB6, startBit 2, bitNum 3: 0xB6 >> 3 =
                    // 0x16, masked to 0b110 = 6.
                    res = (uint)((pArray[index]) >> (8 - startBitOfTargetByte - us32BitNum));
                    us32BitNum = 0;
                }
                else
                {
                    // Field runs past this byte: keep the whole byte for now; its bits before the
                    // start are masked off at the end.
                    res = pArray[index];
                    index++;
                    us32BitNum -= (8 - startBitOfTargetByte);
                }
            }

            // Appends whole bytes, then the top bits of a final partial byte. E.g. {0xAB, 0xCD},
            // startBit 4, bitNum 8: the first step keeps 0xAB with 4 bits left, this loop makes
            // 0xABC, and the mask leaves 0xBC.
            while (us32BitNum > 0)
            {
                if (us32BitNum < 8)
                {
                    res = res << (int)us32BitNum;
                    res |= (uint)(pArray[index] >> (int)(8 - us32BitNum));
                    index++;
                    us32BitNum = 0;
                }
                else
                {
                    res = res << 8;
                    res |= pArray[index];
                    index++;
                    us32BitNum -= 8;
                }
            }
            res &= MASKLOWER((int)bitNum);

            return res;
        }

        //
        // implement as non terminating sleep
        //
        public static void SONY_SLEEP(int n)
        {
            // Blocks the calling thread for n milliseconds.
            System.Threading.Thread.Sleep(n);
        }

        #endregion
    };

}
