using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Solvelix.Products.VelnoTra
{
    public sealed class Program
    {
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);
        private const int ATTACH_PARENT_PROCESS = -1;

        private Program()
        {
        }

        [STAThread]
        static void Main()
        {
            try
            {
                // Attaches to the launching console so Console output appears when the tool is
                // started from a command prompt. This has no effect when it is started from
                // Explorer. Elsewhere (Mono) there is no kernel32 and the output goes to the
                // console anyway.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    AttachConsole(ATTACH_PARENT_PROCESS);
                // Work around to preserve log file names historically
                ErrorLogging.LogFileName = "VelnoTra.log";
                // Unhandled exceptions on the UI thread go to ExceptionHandler instead of the
                // default dialog.
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                System.Windows.Forms.Application.Run(new frmMain());

            }
            catch (Exception ex)
            {              
                Exception e = ex;
                // Prints every exception in the chain, but logs and shows only the innermost one.
                while (e != null)
                {
                    System.Console.WriteLine(e.ToString());
                    if (e.InnerException == null) ExceptionHandler(e);
                    e = e.InnerException;
                }
            }
        }

        private static void ExceptionHandler(Exception ex)
        {
            ErrorLogging.LogError(ex);
            MessageBox.Show(ex.Message,"VelnoTra Unhandled Exception");
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            ExceptionHandler(e.Exception);
        }

    }
}
