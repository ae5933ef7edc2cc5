using System;

namespace VelnoTra.Tests
{
    /// <summary>
    /// Runs the service controller as its Main does once elevated, in a process of its own, so
    /// that its message loop does not share the test process's windows.
    /// </summary>
    public static class TrayHost
    {
        [STAThread]
        public static void Main()
        {
            new VelnoTraServiceController.TrayServiceController();
        }
    }
}
