/*
 * Attaches to the parent process's console, if there is one, and then runs the main window until
 * it closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VelnoTra
{
    public sealed class Program
    {
        private const int ATTACH_PARENT_PROCESS = -1;
        
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        private Program()
        {
        }

        [STAThread]
        private static void Main()
        {
            // The result is ignored; without a parent console the call fails and the application
            // runs as a plain windowed program.
            AttachConsole(ATTACH_PARENT_PROCESS);
            Application.Run(new MainForm());
        }
    }
}
