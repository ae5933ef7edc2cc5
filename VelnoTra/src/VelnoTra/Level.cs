/*
 * Holds one signal level in several units at once, in a dictionary keyed by each unit's enum
 * description string. Each constructor creates the dictionary and then calls Set, so every key
 * that Set writes is present before Get is called. Set converts among dBm, dBmV and dBuV using
 * fixed offsets from Types.
 */
using Solvelix;
using Solvelix.Products.VelnoTra.Settings;
using LevelMeasurementUnits = Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits;
using System.Collections.Generic;

namespace VelnoTra
{
    internal class Level
    {
        public Dictionary<string, double> Values { get; set; }

        public Level()
        {
            Values = new Dictionary<string, double>();

            // With no argument, the level starts at 0 dBm.
            Set(0, LevelMeasurementUnits.dBm);
        }

        public Level(double levelMeasurement)
        {
            Values = new Dictionary<string, double>();

            Set(levelMeasurement, LevelMeasurementUnits.dBm);
        }

        public Level(double levelMeasurement, LevelMeasurementUnits unitType)
        {
            Values = new Dictionary<string, double>();

            Set(levelMeasurement, unitType);
        }

        public double Get(LevelMeasurementUnits type)
        {
            // The dictionary indexer throws KeyNotFoundException for any unit whose description
            // Set never writes.
            var value = Values[Tools.GetEnumDescription(type)];
            return value;
        }

        public void Set(double value, LevelMeasurementUnits unitType)
        {
            // The chained assignment gives these four keys the raw input value unchanged, whatever
            // unitType is, so they carry no conversion.
            Values[Tools.GetEnumDescription(LevelMeasurementUnits.dB)] =
                Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBc)] =
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.pRMS)] =
                        Values[Tools.GetEnumDescription(LevelMeasurementUnits.Unknown)] = value;

            // Only dBmV and dBuV get their own branch; every other unit, including dB, dBc, pRMS
            // and Unknown, is treated as dBm.
            switch (unitType)
            {
                case LevelMeasurementUnits.dBmV:
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBm)] = ConvertDbmvToDbm(value);
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBmV)] = value;
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBuV)] = ConvertDbmvToDbuv(value);
                    break;
                case LevelMeasurementUnits.dBuV:
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBm)] = ConvertDbuvToDbm(value);
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBmV)] = ConvertDbuvToDbmv(value);
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBuV)] = value;
                    break;
                default:
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBm)] = value;
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBmV)] = ConvertDbmToDbmv(value);
                    Values[Tools.GetEnumDescription(LevelMeasurementUnits.dBuV)] = ConvertDbmToDbuv(value);
                    break;
            }
        }

        /// <summary>
        /// Subtracting MEASURE_75OHM undoes ConvertDbmToDbmv, so a dBmV round trip returns the
        /// starting value.
        /// </summary>
        private double ConvertDbmvToDbm(double value)
        {
            return value - Types.MEASURE_75OHM;
        }

        private double ConvertDbmvToDbuv(double value)
        {
            return value + Types.MEASURE_DBUV;
        }

        private double ConvertDbmToDbmv(double value)
        {
            return value + Types.MEASURE_75OHM;
        }

        private double ConvertDbmToDbuv(double value)
        {
            // Goes through dBmV: the value gains MEASURE_75OHM and then MEASURE_DBUV.
            return ConvertDbmvToDbuv(ConvertDbmToDbmv(value));
        }

        private double ConvertDbuvToDbmv(double value)
        {
            return value - Types.MEASURE_DBUV;
        }

        private double ConvertDbuvToDbm(double value)
        {
            // Reverses ConvertDbmToDbuv: the value loses MEASURE_DBUV and then MEASURE_75OHM.
            return ConvertDbmvToDbm(ConvertDbuvToDbmv(value));
        }
    }
}
