using System;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    /// <summary>
    /// Gives the same readings as IVelnoTraDevice as strings, so arrays can travel as text.
    /// </summary>
    public interface IRemoteVelnoTraDevice
    {
        String DemodGetSymbolsEncoded(Int16 SymbolsArrayLength);
        String DemodGetFFEEncoded(Int16 FfeArrayLength);
        String DemodGetDFEEncoded(Int16 DfeArrayLength);
        String DemodGetCorrectedTapsEncoded(Int16 TapsArrayLength);
        String DemodGetRawTapsEncoded(Int16 TapsArrayLength);
    }
}
