/*
 * Pairs a demodulator type with a serial number string in two public fields set by the
 * constructor.
 */
namespace VelnoTra.Settings
{
    public class DeviceData
    {
        public VelnoTra.Settings.Types.DemodType type;
        public string serialNum;

        public DeviceData(VelnoTra.Settings.Types.DemodType type, string serialNum)
        {
            this.type = type;
            this.serialNum = serialNum;
        }
    }
}
