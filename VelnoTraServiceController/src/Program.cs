/*
 * Starts the tray controller only when the process has administrator rights; otherwise it
 * relaunches its own executable through the shell with the "runas" verb to request elevation, and
 * exits this instance if that relaunch starts.
 */
using System;
using System.Windows.Forms;


using System.Diagnostics;

using System.Security.Principal;




namespace VelnoTraServiceController
{
	public class Program
	{
		internal static bool IsAdmin()
		{
			WindowsIdentity id = WindowsIdentity.GetCurrent();
			WindowsPrincipal p = new WindowsPrincipal(id);
			return p.IsInRole(WindowsBuiltInRole.Administrator);
		}



		internal static void RestartAsAdmin()
		{
			ProcessStartInfo pi = new ProcessStartInfo();
			pi.UseShellExecute = true;
			pi.WorkingDirectory = Environment.CurrentDirectory;
			pi.FileName = Application.ExecutablePath;
			pi.Verb = "runas";
			try
			{
				Process.Start(pi);
			}
			catch (System.ComponentModel.Win32Exception)
			{
				return; // Thrown if UAC confirmation is declined
			}

			// Quit
			Application.Exit();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			if( IsAdmin() )
			{
				// The constructor runs the message loop itself, so Main returns only after the
				// tray application has exited.
				new TrayServiceController();
				return;
			}
			RestartAsAdmin();
		}
	}
}
