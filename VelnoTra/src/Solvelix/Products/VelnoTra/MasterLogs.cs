/*
 * Writes one CSV row of current measurement values to a daily interval log at a fixed period, from
 * a background thread started by the constructor. Measurement controls claim slots through
 * RegisterLoggableControl. The thread reads those slots, the channel and the log settings, which
 * other threads set through properties without locking. It idles in 500 ms steps while Sleep is
 * true or Enabled is false. Otherwise, given a log path and enabled settings, it takes the period
 * from the settings, writes a row through OutputLogToFile and waits that period.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Solvelix.GuiComponents;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
																															
namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// Summary description for Logs.
    /// </summary>
    public class MasterLogs
    {
        /// <summary>
        /// The values array is indexed the same way as the alarm arrays and has MAX_LOGS slots.
        /// An empty slot is skipped in the 8PSK row and written as "--" in the other rows.
        /// </summary>
        private const int MAX_LOGS = 11;  // THIS MUST BE EQUAL TO THE ENUM HistogramType.COUNT

        /// <summary>
        /// Wait between rows in milliseconds; the log thread overwrites it from the settings before
        /// each row it writes, so a value set through TimeToSleep lasts only until then, and when
        /// no row is attempted the last value is reused.
        /// </summary>
        private int timeToSleep = 60000;   

        /// <summary>
        /// Loop condition of the log thread; the thread runs for as long as it stays true.
        /// </summary>
        private bool shouldBeAlive = true;
        /// <summary>
        /// Starts true, so a new instance writes nothing until Sleep is set to false and Enabled to
        /// true.
        /// </summary>
        private bool sleep = true;

        /// <summary>
        /// Supplies the logging switch, the interval in seconds and, through LogSettingsObj, an
        /// enabled flag checked per column.
        /// </summary>
        private LogSettings log;

        private string logPath = "";

        /// <summary>
        /// Read on each cycle; while null no file or row is written.
        /// </summary>
        private DemodChannel channel;
        /// <summary>
        /// Filled by registration; slot order sets column order in each row.
        /// </summary>
        private ILoggable[] values;
        private bool enabled;

        private DemodType m_deviceType;
        public DemodType DeviceType
        {
            set { m_deviceType = value; }
            get { return m_deviceType; }
        }
        /// <summary>
        /// Maps the device type to a display name; any type not listed gives "Generic DTU".
        /// </summary>
        private string getDeviceName()
        {
            String deviceName;
        switch(m_deviceType) {
            case DemodType.DTA134:       deviceName = "DTA-134"; break;
            case DemodType.DTU234:    deviceName = "DTU-234"; break;
            case DemodType.DTU235:    deviceName = "DTU-235"; break;
            case DemodType.DTU236:    deviceName = "DTU-236"; break;
            case DemodType.DTU236A:   deviceName = "DTU-236A"; break;
            default:                  deviceName = "Generic DTU"; break;
        }
        return deviceName;
        }

        public MasterLogs()
        {
            // The slot array is created before the thread starts, so the thread never sees it
            // unset.
            values = new ILoggable[MAX_LOGS];

            Thread logThread = new Thread(new ThreadStart(WriteLogs));
            logThread.Name = "LogThread";
            // A background thread does not keep the process running once the foreground threads
            // have ended.
            logThread.IsBackground = true;
            logThread.Start();
        }

        public LogSettings Log
        {
            get
            {
                return log;
            }
            set
            {
                log = value;
            }
        }

        public DemodChannel Channel
        {
            set 
            {
                channel = value; 
            }
            get 
            {
                return channel; 
            }
        }

        /// <summary>
        /// In milliseconds
        /// </summary>
        public int TimeToSleep          
        {
            get
            {
                return timeToSleep;
            }
            set
            {
                timeToSleep = value;
            }
        }

        /// <summary>
        /// Logs?
        /// </summary>
        public bool Sleep
        {
            get
            {
                return sleep;
            }
            set
            {
                sleep = value;
            }
        }

        /// <summary>
        /// Function registers using a ILoggable control, 
        /// </summary>
        /// <param name="value">
        /// This needs to be the "this" reference of the control using this function
        /// </param>
        public int RegisterLoggableControl(ILoggable value)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == null)
                {
                    values[i] = value;
                    return i; // return index so that the manager know when the data changes which one to changes
                }
            }

            return -1;
        }

        public ILoggable[] Values
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public string LogPath
        {
            get
            {
                return logPath;
            }
            set
            {
                logPath = value;
            }
        }

        protected void WriteLogs()
        {
            while (shouldBeAlive)
            {
                // Polling every 500 ms lets the idle thread notice changes to Sleep and Enabled
                // quickly.
                if (sleep || !enabled)
                { 
                    Thread.Sleep(500);
                }
                else
                {
                    // Logging needs a path, a settings object and its LogEnabled switch; if any is
                    // missing the thread sleeps the last period and checks again.
                    try
                    {
                        // Needs the last path to continue trying (this accounts for changing
                        // periods during logging vs AL alarms)
                        if (!String.IsNullOrEmpty(logPath)
                            && log != null
                            && log.LogEnabled)
                        {
                            // Example: an interval of 30 seconds gives 30000 ms.
                            timeToSleep = Convert.ToInt32(Log.LogIntervalSecs * 1000);
                            OutputLogToFile();
                        }
                    }
                    // Happens if the user tries to disable/uninstantiate the object while
                    // this is running.
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                    }

                    // This must go after the try/catch to prevent waiting on
                    // an aborted tread.
                    Thread.Sleep(timeToSleep);
                }
            }
        }
        /// <summary>
        /// Builds and appends one row: five channel columns, the measurement columns for the
        /// modulation type, then the test point mode column. An IOException drops the row quietly
        /// and the next cycle tries again.
        /// </summary>
        private void OutputLogToFile()
        {            
                if (channel != null)
                {
                    DateTime date = DateTime.Now;
                    string dateString = (date.ToString("yyyy-MM-dd",Types.VelnoTraCulture));

                    // Interval log files are per day, named with the fixed VelnoTra culture date,
                    // while the alarm log uses the UI culture.
                    FileInfo file = new FileInfo(logPath + "\\" + ILPath + dateString + ILext);
                   

                    try
                    {
                        // The header is chosen by the modulation type at the moment the day's file
                        // is created; rows written later that day follow the channel's type at
                        // that time.
                        if (!file.Exists)
                        {
                            // Should only happen for the very first time a log is saved
                            if (!Directory.Exists(file.DirectoryName))
                            {
                                Directory.CreateDirectory(file.DirectoryName);
                            }
                            StreamWriter tempFile = File.AppendText(file.FullName);
                            if (channel.ModulationType == ModulationType.PSK8 || channel.ModulationType == ModulationType.PSK16)
                            {
                                // 14 columns in all: five channel columns, eight measurement
                                // columns and the test point mode.
                                tempFile.Write(Tools.GenerateCSVRow("Date", "Time", "Channel", "Frequency", "Modulation Type", "RF Level", "MER", "Margin", "EVM", "PER", "ErrorSec", "PreFEC", "PostFEC", "Test Point Mode"));

                            }
                            else
                            {
                                // 17 columns: five channel columns, eleven measurement columns,
                                // one per slot, and the test point mode; the NTSC, QAM and
                                // fallback branches each add eleven cells to match.
                                tempFile.Write(Tools.GenerateCSVRow("Date", "Time", "Channel", "Frequency", "Modulation Type", "RF Level", "Pilot Level", "MER", "Margin", "EVM", "PER", "ErrorSec", "BurstES", "PreFEC", "PostFEC", "PN-23", "Test Point Mode"));
                            }
                            tempFile.Close();
                        }
                        // Opened in append mode for every row and closed after it.
                        StreamWriter tempStreamWriter = File.AppendText(file.FullName);
                        List<string> rowData = new List<string>();

                        if (channel.ModulationType == ModulationType.NTSC)
                        {
                            rowData.Add(dateString);
                            // The time is 12-hour with the AM/PM designator of the UI culture.
                            rowData.Add(DateTime.Now.ToString("hh:mm:ss tt",CultureInfo.CurrentUICulture));
                            rowData.Add(channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture));
                            // As in the alarm log, NTSC rows show the frequency 1.75 MHz below the
                            // channel frequency.
                            rowData.Add(((channel.Frequency / 1000000.0) - 1.75).ToString("##0.000",CultureInfo.CurrentUICulture));
                            rowData.Add(Tools.GetEnumDescription(channel.ModulationType));
                        }
                        else
                        {
                            rowData.Add(dateString);
                            rowData.Add(DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture));
                            rowData.Add(channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture));
                            rowData.Add((channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture));
                            rowData.Add(Tools.GetEnumDescription(channel.ModulationType));

                            
                        }

                        if (channel.ModulationType == ModulationType.PSK8)
                        {
                            // d counts only the slots that get a column, so LogSettingsObj is
                            // indexed by column position, not by slot; e.g. if slot 1 holds pilot
                            // level, slot 2 is checked against LogSettingsObj[1].
                            int d = 0;

                            // Slots holding pilot level, BurstES or PN23 get no column, matching
                            // the shorter 8PSK header.
                            for (int i = 0; i < MAX_LOGS; i++)
                            {
                                
                                     // Empty slots are skipped, since their option is unknown.
                                     if (values[i] != null && (values[i].Option != HistogramType.PilotLevel) && (values[i].Option != HistogramType.BurstES)&&(values[i].Option != HistogramType.PN23))
                                {
                                        
                                    if (values[i] != null && log.LogSettingsObj[d].Enabled && !values[i].InHibitLogging)
                                    {
                                        // Error rates: zero becomes the bound "<1.0E-09" and
                                        // anything else is scientific, e.g. 0.0000045 gives
                                        // "4.5e-06".
                                        if (values[i].Option == HistogramType.PreFec || values[i].Option == HistogramType.PostFec)
                                        {
                                            double value = values[i].Value;
                                            value.ToString(Types.VelnoTraCulture);
                                            if (value == 0)
                                            {
                                                rowData.Add("<1.0E-09");
                                            }
                                            else
                                            {
                                                rowData.Add(value.ToString("0.0e00", CultureInfo.CurrentUICulture));
                                            }
                                        }
                                        else
                                        {
                                            // Math.Round rounds half to even by default, so 12.25
                                            // gives 12.2.
                                            double output = Math.Round(values[i].Value, 1);
                                            rowData.Add(output.ToString(CultureInfo.CurrentUICulture));
                                        }
                                    }
                                    else
                                    {
                                        // A disabled column, or a slot whose control inhibits
                                        // logging, still gets a "--" cell so later values keep
                                        // their columns.
                                        rowData.Add("--");
                                    }
                                    d++;
                                }
                            }
                        }
                        else if (channel.ModulationType == ModulationType.PSK16)
                        {

                            // 16PSK shares the 8PSK header, which omits Pilot Level, BurstES and PN-23.
                            for (int i = 0; i < MAX_LOGS - 3; i++)
                            {
                                // For 16PSK only slot 0 can hold a value; the other seven columns
                                // are always "--".
                                if (i < 1)
                                {
                                    // Only slot 0's value and LogSettingsObj[0] are consulted; the
                                    // value is rounded to one decimal.
                                    if (values[0] != null && log.LogSettingsObj[0].Enabled && !values[i].InHibitLogging)
                                    {
                                        double output = Math.Round(values[i].Value, 1);
                                        rowData.Add(output.ToString(CultureInfo.CurrentUICulture));
                                    }
                                    else
                                    {
                                        rowData.Add("--");
                                    }
                                }
                                else
                                {
                                    rowData.Add("--");
                                }
                            }
                        }
                        else if (channel.ModulationType == ModulationType.NTSC)
                        {
                            for (int i = 0; i < MAX_LOGS; i++)
                            {
                                // Only slots 0 and 1 can be filled; every later slot writes "--"
                                // even when registered and enabled, so the row still has eleven
                                // measurement cells.
                                if (values[i] != null && log.LogSettingsObj[i].Enabled && i < 2 && !values[i].InHibitLogging)
                                {
                                    double output = Math.Round(values[i].Value, 1);
                                    rowData.Add(output.ToString(CultureInfo.CurrentUICulture));
                                }
                                else
                                {
                                    rowData.Add("--");
                                }
                            }
                        }
                        else if (channel.ModulationType == ModulationType.QAM64 || channel.ModulationType == ModulationType.QAM256)
                        {
                            for (int i = 0; i < MAX_LOGS; i++)
                            {
                                if (values[i] != null && log.LogSettingsObj[i].Enabled && !values[i].InHibitLogging)
                                {
                                    // By header position slots 8, 9 and 10 sit under PreFEC,
                                    // PostFEC and PN-23; they use the bound-or-scientific format,
                                    // the rest one decimal.
                                    if ((i == 8) || (i == 9) || (i == 10)) //With the exception of these tests.
                                    {
                                        double value = values[i].Value;
                                        value.ToString(Types.VelnoTraCulture);
                                        value = values[i].Value;
                                        value.ToString(Types.VelnoTraCulture);
                                        if (value == 0)
                                        {
                                            rowData.Add("<1.0E-09");
                                        }
                                        else
                                        {
                                            rowData.Add(value.ToString("0.0e00", CultureInfo.CurrentUICulture));
                                        }
                                    }
                                    else
                                    {
                                        double output = Math.Round(values[i].Value, 1);
                                        rowData.Add(output.ToString(CultureInfo.CurrentUICulture));
                                    }

                                }
                                else
                                {
                                    rowData.Add("--");
                                }
                            }
                        }
                        else
                        {



                            // Any other modulation type uses the same per-slot rule as QAM.
                            for (int i = 0; i < MAX_LOGS; i++)
                            {
                                if (values[i] != null && log.LogSettingsObj[i].Enabled && !values[i].InHibitLogging)
                                {
                                    if ((i == 8) || (i == 9) || (i == 10)) //With the exception of these tests.
                                    {
                                        double value = values[i].Value;
                                        value.ToString(Types.VelnoTraCulture);
                                        if (value == 0)
                                        {
                                            rowData.Add("<1.0E-09");
                                        }
                                        else
                                        {
                                            rowData.Add(value.ToString("0.0e00", CultureInfo.CurrentUICulture));
                                        }
                                    }
                                    else
                                    {
                                        double output = Math.Round(values[i].Value, 1);
                                        rowData.Add(output.ToString(CultureInfo.CurrentUICulture));
                                    }

                                }
                                else
                                {
                                    rowData.Add("--");
                                }
                            }

                        }

                        // Last cell: the test point offset with a dB suffix when that mode is on,
                        // e.g. an offset of 3 gives "3 dB", otherwise "Disabled".
                        if (TestPointModeManager.Enabled)
                        {
                            rowData.Add(string.Format(CultureInfo.CurrentUICulture, "{0} dB", TestPointModeManager.Offset));
                        }
                        else
                        {
                            rowData.Add("Disabled");
                        }

                        // The list overload of GenerateCSVRow turns all collected cells into one
                        // row.
                        tempStreamWriter.Write(Tools.GenerateCSVRow(rowData));

                        tempStreamWriter.Close();
                    }
                    catch (IOException)
                    {
                        //...Problem writing to logfile...
                    }
                }
            }
        }
    }
