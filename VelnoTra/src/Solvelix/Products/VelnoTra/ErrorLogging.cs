using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Centralized mechanism to log exception information
	/// to the application log file.
	/// </summary>
	public class ErrorLogging
	{
		#region Public Member Variables
        public static String LogFileName = "";
        public static int MaximumLogFileSize = 1024 * 1024; // maximum log file size is 1MB
		#endregion

        private static Mutex myMutex = new Mutex();

		/// <summary>
		/// Log the specified exception and related exceptions
		/// by appending them to the log file.
		/// </summary>
		/// <param name="ex">An initial exception to log</param>
		public static void LogError(Exception ex)
		{
            // Serializes writers so two threads never interleave entries in the same file; the
            // mutex is held until the end of the method.
            myMutex.WaitOne();
            StreamWriter outFile = null;
            try
            {

            // An empty or null LogFileName falls back to App.log in the documents directory.
            string appLogFileName = string.IsNullOrEmpty(LogFileName) ? "App.log" : LogFileName;

			Exception exBase;

			// open the application log file for appending existing information
            outFile = new StreamWriter(SettingsManager.DocumentsDirectory + "\\" + appLogFileName, true);

			// Length is captured when this FileInfo is first read, so bytes written by this call
			// may not be counted in the size check.
			FileInfo checkInfo = new FileInfo(SettingsManager.DocumentsDirectory + "\\" + appLogFileName);
			outFile.WriteLine("Fatal Exception Occurred: " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
			outFile.WriteLine("--BEGIN EXCEPTION INFO--");

			// A null exception still logs the timestamp and the BEGIN marker, but no END marker.
			if (ex != null)
			{
				//first log the base exception data
				outFile.Write(ex.ToString());

				//now log additional Inner exception information if any.
				//continue iterating until inner exceptions are exhausted.
				for (exBase = ex.InnerException; exBase != null; exBase = exBase.InnerException)
				{
					// ToString of the outer exception already includes inner ones, so each inner
					// exception can appear more than once.
					outFile.Write(exBase.ToString());
				}

				outFile.WriteLine("");
				outFile.WriteLine("--END EXCEPTION INFO--");

				// if the log file has exceeded the maximum size, rewrite it
				if (checkInfo.Length > MaximumLogFileSize)
				{
					// close the log file for writing
					outFile.Close();

					// open the log file for reading
                    StreamReader inFile = new StreamReader(SettingsManager.DocumentsDirectory + "\\" + appLogFileName);

					// read all lines from the log file
					String data = inFile.ReadToEnd();
					// keep only the most recent part of the log
					if (data.Length > MaximumLogFileSize)
						data = data.Substring(data.Length - MaximumLogFileSize);
					// The reader must be closed before the file is reopened for overwriting.
					inFile.Close();

					// open the log file for writing
                    outFile = new StreamWriter(SettingsManager.DocumentsDirectory + "\\" + appLogFileName, false);
					// write the kept part of the log back out
					outFile.Write(data);
				}

			}
			outFile.Close();
            }
            finally
            {
                if (outFile != null) outFile.Close();
                myMutex.ReleaseMutex();
            }
		}
	}
}
