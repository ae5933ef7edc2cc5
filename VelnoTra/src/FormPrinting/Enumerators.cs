/*
 * Enums for form printing: page orientation and parent-versus-child print order.
 */
namespace FormPrinting{
    public enum OrientationENum{
        Automatic = 1,
        Portrait = 2,
        Lanscape = 3
    }
    public enum ParentControlPrinting{
        BeforeChildren = 1,
        AfterChildren = 2
    }
}
