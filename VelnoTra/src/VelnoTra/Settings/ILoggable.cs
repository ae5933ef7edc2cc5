/*
 * Describes a value that can be logged, with flags that turn logging off, a histogram option, a
 * string form of the value, and a callback told whether a threshold crossing was a failure.
 */
using System.Runtime.Remoting.Lifetime;
using VelnoTra.Definitions.Files;
using VelnoTra.Definitions.Measurements;
using VelnoTra.Exceptions;
using VelnoTra.Measurements;
using VelnoTra.Settings;
using VelnoTra.Types;
using VelnoTra.Utilities;
using VelnoTra.Devices.Interface;

namespace VelnoTra.Settings
{
    public interface ILoggable
    {
        /// <summary>
        /// The logging value
        /// </summary>
        double Value { get; set; }

        /// <summary>
        /// Disables logging
        /// </summary>
        bool DisableLog { get; set; }

        bool BlockLogging { get; set; }

        HistogramType Option { get; set; }

        string LogValue { get; }

        void OnThresholdPassed(bool failure);
    }
}
