/*
 * Holds the level measurement units and the device ohm setting in static fields, so every part of
 * the program reads and changes the same two values.
 */
using Solvelix;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;


namespace Solvelix.Products.VelnoTra
{	
    public class Measurement
    {
        private static LevelMeasurementUnits units;
        private static DeviceOhm device;

        public static LevelMeasurementUnits Units
        {
            set { units = value; }
            get { return units; }
        }

        public static DeviceOhm Device 
        {
            set { device = value; } 
            get { return device; }
        }
    }
}
