namespace VelnoTra.Devices.Dtu238.dvb_terr
{
    public struct sony_demod_dvbt2_adv_mer_filter_t
    {
        public sony_demod_dvbt2_int32_window_t peakWindow;  /**< The peak value window */
        public sony_demod_dvbt2_int32_window_t sampleWindow;/**< The sample value window */

        /**
 @brief Constructor for an advanced MER filter
 @note Not part of the API, only used for internal advanced MER filtering
 @param maxSize The maximum size of the windows
*/
        public sony_demod_dvbt2_adv_mer_filter_t(int maxSize) 
        {
            // Assigning a default value first satisfies the struct rule that all fields be set in
            // a constructor.
            this = new sony_demod_dvbt2_adv_mer_filter_t();
            // Each window gets its own array of maxSize, so peak and sample histories never share
            // storage.
            this.peakWindow = new sony_demod_dvbt2_int32_window_t(maxSize);
            this.sampleWindow = new sony_demod_dvbt2_int32_window_t(maxSize);
        }
    }
}
