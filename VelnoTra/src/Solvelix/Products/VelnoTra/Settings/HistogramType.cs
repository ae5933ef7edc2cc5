using System.ComponentModel;

namespace Solvelix.Products.VelnoTra.Settings {
    /// <summary>
    /// Description attributes hold the display text; renaming members leaves labels unchanged, but
    /// reordering shifts the implicit integer values.
    /// </summary>
    public enum HistogramType {
        [Description("R.F. Level")]
        RFLevel,
        [Description("Pilot Level")]
        PilotLevel,
        [Description("EVM")]
        Evm,
        [Description("MER")]
        Mer,
        [Description("Margin")]
        Margin,
        [Description("PreFEC BER")]
        PreFec,
        [Description("PostFEC BER")]
        PostFec,
        [Description("PER")]
        Per,
        [Description("ErrorSec")]
        ErrorSec,
        [Description("BurstES")]
        BurstES,
        [Description("PN-23")]
        PN23,
        /// <summary>
        /// Number of the measurements above, which the client draws and logs (MasterLogs.MAX_LOGS).
        /// </summary>
        COUNT,
        // The measurements below are only offered by SelectableHistogram's menu; nothing draws
        // readings to them.
        [Description("RF Tilt")]
        RFTilt,
        [Description("Total Scope")]
        TotalScope,
        [Description("Adjacent Channel")]
        AdjacentChannel,
        [Description("SNR Mean")]
        SNRMean,
        [Description("SNR Min")]
        SNRMin,
        [Description("BER from MER")]
        BERMER
    }

    /// <summary>
    /// Histograms of an analog (NTSC) channel. The values are the HistogramType series their
    /// readings are drawn to: the video carrier level arrives as the R.F. level, the C/N ratio
    /// as the pilot level.
    /// </summary>
    public enum AnalogHistogramType {
        [Description("Video Carrier Level")]
        RFLevel = HistogramType.RFLevel,
        [Description("C/N Ratio")]
        Lowpass5MHzLevel = HistogramType.PilotLevel
    }
}
