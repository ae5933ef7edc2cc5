/*
 * Appends one CSV row of instrument readings to a per-day log file on a background thread at a
 * configurable interval. Display controls register in the fixed Values array, and each reading
 * column is linked to a registered control and a per-column log setting through the dictionary.
 * WriteLogs polls every 500 ms while Sleep is set or Enabled is false. Otherwise it writes a row
 * under the mutex and sleeps for the configured interval. StopLogging takes the same mutex before
 * aborting, so an abort cannot land in the middle of a row being written.
 */
namespace VelnoTra
{
    using VelnoTra.Settings;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using DemodType = VelnoTra.Settings.Types.DemodType;
    using HistogramType = VelnoTra.Settings.Types.HistogramType;
    using ModulationType = VelnoTra.Settings.Types.ModulationType;

    public class MasterLogs
    {
        /// <summary>
        /// Capacity of Values, which matches the eleven reading columns added to the dictionary.
        /// </summary>
        private const int MAX_LOGS = 11;
        private bool shouldBeAlive = true;
        private Thread logThread;
        internal Mutex mutex;
        /// <summary>
        /// Maps a CSV column header to the reading type of the control that supplies it and to the
        /// Name of the log setting that switches that column on or off.
        /// </summary>
        private Dictionary<string, LinkPair> dictionary = new Dictionary<string, LinkPair>();

        public MasterLogs()
        {
            this.TimeToSleep = 60000;
            // The thread starts idle: the loop only polls until Sleep is cleared and Enabled is
            // set.
            this.Sleep = true;
            this.LogPath = "";
            this.Values = new ILoggable[MAX_LOGS];
            this.mutex = new Mutex();
            this.dictionary.Add("RF Level", new LinkPair(HistogramType.RFLevel, "R.F. Level"));
            this.dictionary.Add("Pilot Level", new LinkPair(HistogramType.PilotLevel, "Pilot Level"));
            this.dictionary.Add("MER", new LinkPair(HistogramType.Mer, "M.E.R."));
            this.dictionary.Add("Margin", new LinkPair(HistogramType.Margin, "Margin"));
            this.dictionary.Add("EVM", new LinkPair(HistogramType.Evm, "E.V.M."));
            this.dictionary.Add("PER", new LinkPair(HistogramType.Per, "P.E.R."));
            this.dictionary.Add("ErrorSec", new LinkPair(HistogramType.ErrorSec, "Error Sec Count"));
            this.dictionary.Add("BurstES", new LinkPair(HistogramType.BurstES, "Burst Error Sec Count"));
            this.dictionary.Add("BER 1", new LinkPair(HistogramType.Ber1, "BER 1"));
            this.dictionary.Add("BER 2", new LinkPair(HistogramType.Ber2, "BER 2"));
            this.dictionary.Add("PN-23", new LinkPair(HistogramType.PN23, "PN-23"));
            // The background thread does not keep the process alive once the foreground threads
            // end.
            this.logThread = new Thread(new ThreadStart(this.WriteLogs));
            this.logThread.Name = "LogThread";
            this.logThread.IsBackground = true;
            this.logThread.Start();
        }

        private string getDeviceName()
        {
            string str = "Unknown Device";
            switch (this.DeviceType)
            {
                case DemodType.DTU_236A:
                    return "DTU-236A";

                case DemodType.DTU_238:
                    return "DTU-238";
            }
            return str;
        }

        private LogSettings.IndLogSettings GetLogSetting(string name)
        {
            // Linear search that returns the first setting whose Name matches exactly, or null. It
            // is called only while Log is non-null, because WriteLogs checks that first.
            foreach (LogSettings.IndLogSettings settings in this.Log.LogSettingsObj)
            {
                if (settings.Name == name)
                {
                    return settings;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first registered control for the given reading, or null. The array is walked
        /// from the start, and empty slots are skipped.
        /// </summary>
        private ILoggable GetHistogram(HistogramType histogram)
        {
            foreach (ILoggable loggable in this.Values)
            {
                if ((loggable != null) && (loggable.Option == histogram))
                {
                    return loggable;
                }
            }
            return null;
        }

        private void OutputLogToFile()
        {
            if (this.Channel != null)
            {
                // The date stamp names the file, so a new file starts each day; the same string
                // fills the Date column.
                string date = DateTime.Now.ToString("yyyy-MM-dd", Types.VelnoTraCulture);
                FileInfo info = new FileInfo(this.LogPath + @"\" + Types.ILPath + date + Types.ILext);
                try
                {
                    string[] values;
                    // DTU-238 rows have 14 columns and leave out Pilot Level, BurstES and PN-23.
                    // Every other device type gets all 17 columns.
                    if (this.DeviceType == DemodType.DTU_238)
                    {
                        values = new string[] { "Date", "Time", "Channel", "Frequency", "Modulation Type", "RF Level", "MER", "Margin", "EVM", "PER", "ErrorSec", "BER 1", "BER 2", "Test Point Mode" };
                    }
                    else
                    {
                        values = new string[] { "Date", "Time", "Channel", "Frequency", "Modulation Type", "RF Level", "Pilot Level", "MER", "Margin", "EVM", "PER", "ErrorSec", "BurstES", "BER 1", "BER 2", "PN-23", "Test Point Mode" };
                    }
                    // The header row is written only when the file is created, so later rows
                    // append under the existing header.
                    if (!info.Exists)
                    {
                        if (!Directory.Exists(info.DirectoryName))
                        {
                            Directory.CreateDirectory(info.DirectoryName);
                        }
                        File.AppendAllText(info.FullName, Tools.GenerateCSVRow(values), Encoding.UTF8);
                    }
                    StreamWriter writer = File.AppendText(info.FullName);
                    List<string> data = new List<string>();
                    foreach (string str in values)
                    {
                        // For NTSC channels both level columns are always "--", whatever the
                        // control reports.
                        if ((this.Channel.ModulationType == ModulationType.Ntsc) && ((str == "RF Level") || (str == "Pilot Level")))
                        {
                            data.Add("--");
                        }
                        else
                        {
                            switch (str)
                            {
                                case "Date":
                                    data.Add(date);
                                    break;

                                case "Time":
                                    data.Add(DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture));
                                    break;

                                case "Channel":
                                    data.Add(this.Channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture));
                                    break;

                                case "Frequency":
                                    if (this.Channel.ModulationType == ModulationType.Ntsc)
                                    {
                                        // For NTSC channels 1.75 is subtracted after converting Hz
                                        // to MHz. For example, 61250000 Hz becomes 61.250 - 1.75 =
                                        // 59.500.
                                        data.Add((((double) (this.Channel.Frequency / 1000000.0)) - 1.75).ToString("##0.000", CultureInfo.CurrentUICulture));
                                    }
                                    else
                                    {
                                        data.Add(((double) (this.Channel.Frequency / 1000000.0)).ToString("##0.000", CultureInfo.CurrentUICulture));
                                    }
                                    break;

                                case "Modulation Type":
                                    data.Add(Tools.GetEnumDescription(this.Channel.ModulationType));
                                    break;

                                case "Test Point Mode":
                                    if (TestPointModeManager.Enabled)
                                    {
                                        // For example, an offset of 3 is written as "3 dB".
                                        data.Add(string.Format(CultureInfo.CurrentUICulture, "{0} dB", new object[] { TestPointModeManager.Offset }));
                                    }
                                    else
                                    {
                                        data.Add("Disabled");
                                    }
                                    break;

                                default:
                                    if (this.dictionary.ContainsKey(str))
                                    {
                                        LinkPair pair = this.dictionary[str];
                                        ILoggable histogram = this.GetHistogram(pair.Histogram);
                                        LogSettings.IndLogSettings logSetting = this.GetLogSetting(pair.LogSettingName);
                                        // An empty cell means no control of that type is
                                        // registered or no setting has that name. "--" means the
                                        // reading exists but is blocked or switched off.
                                        if ((histogram == null) || (logSetting == null))
                                        {
                                            data.Add("");
                                        }
                                        else if (histogram.BlockLogging || !logSetting.Enabled)
                                        {
                                            data.Add("--");
                                        }
                                        else
                                        {
                                            data.Add(histogram.LogValue);
                                        }
                                    }
                                    else
                                    {
                                        data.Add("");
                                    }
                                    break;
                            }
                        }
                    }
                    writer.Write(Tools.GenerateCSVRow(data));
                    writer.Close();
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Puts the control in the first empty slot and returns that index, or -1 when all 11 slots
        /// are taken. The same control can fill several slots, and GetHistogram returns only the
        /// first slot that matches its type.
        /// </summary>
        public int RegisterLoggableControl(ILoggable value)
        {
            for (int i = 0; i < this.Values.Length; i++)
            {
                if (this.Values[i] == null)
                {
                    this.Values[i] = value;
                    return i;
                }
            }
            return -1;
        }

        public void StopLogging()
        {
            // Clearing the flag ends the loop at its next check; the abort covers a thread that is
            // asleep or writing.
            if (this.shouldBeAlive)
            {
                this.shouldBeAlive = false;
                if (this.logThread is Thread)
                {
                    // Waiting on the mutex lets a row that is being written finish before the
                    // thread is aborted.
                    this.mutex.WaitOne();
                    if (this.logThread.IsAlive)
                    {
                        this.logThread.Abort();
                    }
                    this.mutex.ReleaseMutex();
                }
            }
        }

        protected void WriteLogs()
        {
            while (this.shouldBeAlive)
            {
                // While paused, the 500 ms poll lets a change to Sleep or Enabled take effect
                // quickly instead of after a full interval.
                if (this.Sleep || !this.Enabled)
                {
                    Thread.Sleep(500);
                }
                else
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(this.LogPath) && ((this.Log != null) && this.Log.LogEnabled))
                        {
                            // The interval is reloaded on each pass, so a settings change applies
                            // from the next sleep. For example, 30 seconds gives 30000 ms.
                            this.TimeToSleep = Convert.ToInt32(this.Log.LogIntervalSecs * 1000L);
                            this.mutex.WaitOne();
                            this.OutputLogToFile();
                            this.mutex.ReleaseMutex();
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    // Runs after each pass, even when no row was written because the path is empty
                    // or logging is off.
                    Thread.Sleep(this.TimeToSleep);
                }
            }
        }

        public DemodType DeviceType { get; set; }

        public LogSettings Log { get; set; }

        public Channel Channel { get; set; }

        public int TimeToSleep { get; set; }

        public bool Sleep { get; set; }

        public ILoggable[] Values { get; set; }

        public bool Enabled { get; set; }

        public string LogPath { get; set; }

        private struct LinkPair
        {
            public HistogramType Histogram;
            public string LogSettingName;
            public LinkPair(HistogramType histogram, string logSettingName)
            {
                this.Histogram = histogram;
                this.LogSettingName = logSettingName;
            }
        }
    }
}
