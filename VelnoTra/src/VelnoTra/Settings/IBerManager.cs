/*
 * Describes a bit-error-rate accumulator with Sleep, KillThread and Enabled flags and a separate
 * measurement window per statistic; error counts enter through AddErrors and the raw pre-FEC,
 * post-FEC and PN23 results are read back.
 */
using System;
using VelnoTra.Definitions.Measurements;
using VelnoTra.Devices.Interface;
using VelnoTra.Devices.Shared;
using VelnoTra.Exceptions;
using VelnoTra.Log;
using VelnoTra.Measurements;
using VelnoTra.Types;
using VelnoTra.Definitions;

namespace VelnoTra.Settings
{
    public interface IBerManager
    {
        bool Sleep { get; set; }
        bool KillThread { get; set; }
        bool Enabled { get; set; }

        TimeSpan WindowTimePreFec { get; set; }
        TimeSpan WindowTimePostFec { get; set; }
        TimeSpan WindowTimePer { get; set; }
        TimeSpan WindowTimeErrSec { get; set; }
        TimeSpan WindowTimePN23 { get; set; }
        TimeSpan WindowTimeBurstES { get; set; }

        short BurstErrs { get; set; }

        double RawPreFec { get; }
        double RawPostFec { get; }
        double RawPN23 { get; }

        /// <summary>
        /// Error counts arrive as an untyped object array, so implementations must know each
        /// element's type and position; the symbol rate is passed alongside.
        /// </summary>
        void AddErrors(object[] errorCounts, long symbolRate);

        void Reset();
    }
}
