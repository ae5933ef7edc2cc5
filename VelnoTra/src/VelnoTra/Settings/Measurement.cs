namespace VelnoTra.Settings
{
    /// <summary>
    /// Level units held statically, so one value is shared across the whole process.
    /// </summary>
    public class Measurement
    {
        public static VelnoTra.Settings.Types.LevelMeasurementUnits Units { get; set; }
    }
}
