namespace VelnoTra.Devices.Shared.Record
{
    /// <summary>
    /// Recording output works as a lifecycle: Open, then repeated Write calls, then Close.
    /// IsComplete and GetProgress report progress while data is transferred.
    /// </summary>
    public interface IOutputDevice
    {
        bool Open(string deviceName, int param);
        /// <summary>
        /// Only the first length bytes of recBuff are written, so the buffer can be larger than the
        /// data.
        /// </summary>
        void Write(byte[] recBuff, int length);
        bool Close();
        bool IsComplete();
        int GetXferSize();
        int GetProgress(); 
    }

    /// <summary>
    /// The recording status.
    /// </summary>
    public enum RecStatus
    {
        /// <summary>
        /// Every status except DONE is a failure; UNKNOWN_ERROR is negative so it stays apart from
        /// the specific codes.
        /// </summary>
        REC_STATUS_UNKNOWN_ERROR = -1,
        /// <summary>
        /// The file successfully played and recorded thru demsupport
        /// </summary>                  
        REC_STATUS_DONE = 0,
        /// <summary>
        /// There is no bitstream near the currently watched channel
        /// </summary>                  
        REC_STATUS_NO_PSYNC = 1,
        /// <summary>
        /// The sync byte has disappeared. there is probably a data gap
        /// </summary>                  
        REC_STATUS_LOST_PSYNC = 2,
        /// <summary>
        /// The file is not write able
        /// </summary>                  
        REC_STATUS_CANNOT_CREATE_FILE = 3,
        /// <summary>
        /// There is a another file recording on the same dtu
        /// </summary>                  
        REC_STATUS_IN_USE = 4
    };
}
