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
        PN23
    }
}
