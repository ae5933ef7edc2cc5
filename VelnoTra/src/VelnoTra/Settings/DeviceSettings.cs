/*
 * Two static integers shared by the whole process; both start at zero.
 */
namespace VelnoTra.Settings
{
    public sealed class DeviceSettings
    {
        public static int TunerMinimum;
        public static int TunerMaximum;
    }
}
