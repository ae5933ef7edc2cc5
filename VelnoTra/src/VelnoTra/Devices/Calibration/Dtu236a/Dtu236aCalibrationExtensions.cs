/*
 * Totals the stored byte sizes of a sequence of frequency sets; an empty sequence gives zero.
 */
using System.Collections.Generic;

namespace VelnoTra.Devices.Calibration.Dtu236a
{
   public static class Dtu236aCalibrationExtensions
    {
        public static int Size(this IEnumerable<FrequencySet> me)
        {
            var size = 0;

            foreach (var set in me)
            {
                // For example, a set with nine coefficients adds 2+2+4+9*4 = 44 bytes.
                size += set.Size;
            }

            return size;
        }
    }
}
