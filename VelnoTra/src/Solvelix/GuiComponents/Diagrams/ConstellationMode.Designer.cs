namespace Solvelix.GuiComponents.Diagrams{
    public enum ConstellationMode{
        EightVsb,
        Qam16,
        Qam64,
        Qam256,
        Qpsk,
        Qam32,
        Qam128
    }
}
