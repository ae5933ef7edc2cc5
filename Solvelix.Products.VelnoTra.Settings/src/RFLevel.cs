/*
 * Converts RF signal levels among dBm, dBmV and dBuV. The device impedance picks the dBm-to-dBmV
 * constant: 47 for 50 ohm and 48.75 for 75 ohm. A fixed 60 separates dBmV from dBuV. The
 * single-step converters work through dBmV, and the dBuV/dBm pair chains two of them.
 * getConversion returns only an offset for a unit pair and impedance, never a converted level. All
 * methods read the shared public static fields.
 */
namespace Solvelix.Products.VelnoTra.Settings
{
    public static class RFLevel
    {
        /// <summary>
        /// These are mutable statics, not constants, so assigning one changes every conversion in
        /// this class for the whole process.
        /// </summary>
        public static double MEASURE_75OHM = 48.75;
        public static double MEASURE_50OHM = 47;
        /// <summary>
        /// 1 mV equals 1000 uV, and 20·log10(1000) gives 60 dB.
        /// </summary>
        public static double MEASURE_DBUV = 60;
        /// <summary>
        /// Converts level from one measurement unit to another
        /// </summary>
        /// <param name="oldType"> type of measurement unit (ie dBm)</param>
        /// <param name="newType">new type of measurement unit to convert to (ie dBmV)</param>
        /// <param name="deviceOhm">resistance of the device</param>
        public static double getConversion(Types.LevelMeasurementUnits oldType, Types.LevelMeasurementUnits newType, Types.DeviceOhm deviceOhm)
        {
            // An oldType outside the three handled cases returns 0.
            double offset = 0.0;
            double ohm = 0.0;
            
            // Any other impedance leaves ohm at 0, so impedance terms drop out of the offset.
            switch( deviceOhm) {
                case Types.DeviceOhm.Device50Ohm:
                ohm=MEASURE_50OHM;
                    break;
                case Types.DeviceOhm.Device75Ohm:
                ohm=MEASURE_75OHM;
                    break;
                default:
                    break;
            }
        
            switch (oldType)
            {
                case Types.LevelMeasurementUnits.dBm:
                    // convert to dBmV or dBuV
                    if (newType == Types.LevelMeasurementUnits.dBmV)
                    {
                        ohm *= -1;
                        offset = ohm;
                    }
                    else if (newType == Types.LevelMeasurementUnits.dBuV)
                    {
                        // At 75 ohm the offset is -48.75 - 60 = -108.75.
                        ohm *= -1;
                        offset = ohm - MEASURE_DBUV;
                    }
                    break;
                case Types.LevelMeasurementUnits.dBmV:
                    // convert to dBm or dBuV
                    if (newType == Types.LevelMeasurementUnits.dBm)
                        offset = ohm;
                    else
                        offset -= MEASURE_DBUV;
                    break;
                case Types.LevelMeasurementUnits.dBuV:
                    // convert to dBm or dBmV
                    if (newType == Types.LevelMeasurementUnits.dBm)
                    {
                        // For dBuV to dBm at 50 ohm, the offset is 60 + 47 = 107. Any other target
                        // gets +60.
                        offset += MEASURE_DBUV;
                        offset += ohm;
                    }
                    else
                        offset += MEASURE_DBUV;
                    break;
                    }
            return offset;
        }

        public static double convertDbmv2Dbm(Types.DeviceOhm deviceOhm, double dbmvValue)
        {
            double Const = 0.0;

            // An impedance that is not handled leaves Const at 0, so the input comes back
            // unchanged. At 75 ohm, 48.75 dBmV gives 0 dBm.
            switch (deviceOhm)
            {
                case Types.DeviceOhm.Device50Ohm:
                    Const = MEASURE_50OHM;
                    break;
                case Types.DeviceOhm.Device75Ohm:
                    Const = MEASURE_75OHM;
                    break;
            }

            return (dbmvValue - Const);
        }

        public static double convertDbm2Dbmv(Types.DeviceOhm deviceOhm, double dbmValue)
        {
            double Const = 0.0;

            // At 50 ohm, 0 dBm gives 47 dBmV.
            switch (deviceOhm)
            {
                case Types.DeviceOhm.Device50Ohm:
                    Const = MEASURE_50OHM;
                    break;
                case Types.DeviceOhm.Device75Ohm:
                    Const = MEASURE_75OHM;
                    break;
            }

            return (dbmValue + Const);
        }

        public static double convertDbmv2Dbuv(double dbmvValue)
        {
            // For example, 0 dBmV gives 60 dBuV.
            return (dbmvValue + MEASURE_DBUV);
        }

        public static double convertDbuv2Dbmv(double dbuvValue)
        {
            return (dbuvValue - MEASURE_DBUV);
        }

        public static double convertDbuv2Dbm(Types.DeviceOhm deviceOhm, double dbuvValue)
        {
            // At 75 ohm, 108.75 dBuV goes to 48.75 dBmV and then to 0 dBm.
            return convertDbmv2Dbm(deviceOhm, (convertDbuv2Dbmv(dbuvValue)));
        }

        public static double convertDbm2Dbuv(Types.DeviceOhm deviceOhm, double dbmValue)
        {
            // At 50 ohm, 0 dBm goes to 47 dBmV and then to 107 dBuV.
            return convertDbmv2Dbuv(convertDbm2Dbmv(deviceOhm, dbmValue));
        }
        }
}
