/*
 * Declares two contracts. IBerManager takes error counts through AddErrors, keeps a window time
 * for each error measurement, and exposes raw PreFec, PostFec and PN23 readings. ILoggable carries
 * a measured Value, tagged by a HistogramType, with switches that inhibit or disable its logging.
 */
using System;
using System.Timers;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra {
    public interface IBerManager {
        bool Sleep { get; set; }
        bool Enabled { get; set; }

        TimeSpan WindowTimePreFec { get; set; }
        TimeSpan WindowTimePostFec { get; set; }
        TimeSpan WindowTimePer { get; set; }
        TimeSpan WindowTimeErrSec { get; set; }
        TimeSpan WindowTimePN23 { get; set; }
        TimeSpan WindowTimeBurstES { get; set; }
        bool KillThread { get; set; }
        short BurstErrs { get; set; }

        double RawPreFec { get; }
        double RawPostFec { get; }
        double RawPN23 { get; }

        /// <summary>
        /// The symbol rate comes with each batch of error counts, not from a stored setting.
        /// </summary>
        void AddErrors(object[] errorCounts, long symbolRate);
        void Reset();
        void SetResetWindowSeconds(int seconds);
    }
    public interface ILoggable{
        double Value { get; set; }
        /// <summary>
        /// Names the HistogramType series that this value belongs to.
        /// </summary>
        HistogramType Option { get; set; }
        bool InHibitLogging { get; set; }
        void OnThresholdPassed(bool failure);
        bool DisableLog { get; set; }
    }
}
