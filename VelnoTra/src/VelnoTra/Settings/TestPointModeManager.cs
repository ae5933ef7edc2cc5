namespace VelnoTra.Settings
{
    /// <summary>
    /// Test point state shared across the process: an offset and an enabled flag.
    /// </summary>
    public static class TestPointModeManager
    {
        public static int Offset { get; set; }

        public static bool Enabled { get; set; }
    }
}
