using System;

namespace VelnoTra.Devices.Dtu238.dvb_terr
{
    public struct sony_demod_dvbt2_int32_window_t
    {
        public int[] window;    /**< The window samples */
        public UInt16 count;    /**< The sample count gone through during this filtering run */
        public UInt16 index;    /**< The current index in window[] */
        public UInt16 length;   /**< The used length in window[] */

        /**
 @brief Constructor for a filter window with a given maximum size
 @note Not part of the API, used internally
 @param maxSize The maximum size of the window
*/
        public sony_demod_dvbt2_int32_window_t(int maxSize)
        {
            // A struct constructor must assign every field before use, so this zeroes count, index
            // and length first; the window therefore starts empty.
            this = new sony_demod_dvbt2_int32_window_t();          
            // Capacity is fixed at maxSize; zero gives an empty array, and a negative value
            // throws.
            this.window = new int[maxSize];
        }
    }
}
