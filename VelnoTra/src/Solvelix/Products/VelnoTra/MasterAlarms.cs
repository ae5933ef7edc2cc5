/*
 * Tracks a pass/fail flag for each of eleven measurement types and combines them into one master
 * alarm on a MasterAlarmDisplay. A measurement source raises OnThresholdPassed. The sender's
 * option picks a slot and the failure flag is stored there. When a slot with an enabled threshold
 * changes state, the change is appended as a row to a daily CSV alarm log under LogPath. After
 * every event and every reset, the display is refreshed from GetAlarmStatus, which is true only
 * while no slot is failing. The display is needed from construction on, since the constructor
 * already writes to it.
 */
using System;
using System.Globalization;
using System.IO;
using Solvelix.GuiComponents;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Summary description for MasterAlarms.
	/// </summary>
	public class MasterAlarms
	{
		/// <summary>
		/// Receives the combined indicator after each reset and each threshold event; the
		/// constructor writes to it at once, so it must not be null.
		/// </summary>
		private MasterAlarmDisplay masterAlarmDisplay;
        /// <summary>
        /// Gates only the writing of alarm log rows; the alarm flags and the display indicator are
        /// updated whether or not it is set.
        /// </summary>
        private bool enabled;

        /// <summary>
        /// Slots are addressed by casting the sender's HistogramType option to int, so every option
        /// value must be below this count or OnThresholdPassed throws IndexOutOfRangeException.
        /// </summary>
        private const int MAX_ALARMS = 11;   // THIS MUST BE EQUAL TO THE NUMBER OF HISTROGRAM TYPES
        /// <summary>
        /// Latest failure flag per slot, where true means failing; a slot stays set until a passing
        /// event for the same option or a reset clears it.
        /// </summary>
        private volatile bool[] singleAlarm = new bool[MAX_ALARMS];

        /// <summary>
        /// Read only when an alarm row is written: its modulation type picks the row layout and its
        /// number and frequency fill the row.
        /// </summary>
        private DemodChannel channel;

        /// <summary>
        /// While null, or while a slot's entry is disabled, state changes for that slot are neither
        /// compared nor logged.
        /// </summary>
        private Thresholds alarmThresholds;
        /// <summary>
        /// Last state that was compared for logging; it advances only for slots whose threshold is
        /// enabled, so a disabled slot keeps its old value and a change may be logged when it is
        /// enabled again.
        /// </summary>
        private volatile bool[] previousState = new bool[MAX_ALARMS];
        /// <summary>
        /// Root folder for the daily alarm log; an empty value suppresses logging.
        /// </summary>
        private string logPath="";

		public MasterAlarms(MasterAlarmDisplay masterAlarmDisplay)
		{
            this.masterAlarmDisplay = masterAlarmDisplay;
			
			ResetAlarmStatus();
		}

        public DemodChannel Channel
        {
            get
            {
                return channel;
            }
            set
            {
                this.channel = value;
            }
        }

        public Thresholds AlarmThresholds
        {
            get
            {
                return alarmThresholds;
            }
            set
            {
                alarmThresholds = value;
            }
        } 
		
        public bool MasterAlarmIndicator
		{
			get
			{
				return GetAlarmStatus();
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

		/// <summary>
		/// Clears both the failure flags and the compared states, so the indicator goes back to
		/// good and the next failing event for any enabled slot counts as a change and is logged.
		/// </summary>
		public void ResetAlarmStatus()
		{
			for(int i = 0; i < MAX_ALARMS; i++) 
			{
				singleAlarm[i] = false;
                previousState[i] = false;
			}

            masterAlarmDisplay.AlarmIndicator = MasterAlarmIndicator;
		}

        /// <summary>
        /// Clears the same two arrays for all eleven slots, not only NTSC ones, and refreshes the
        /// indicator in the same way.
        /// </summary>
        public void ResetNtscAlarmStatus()
        {
            for (int i = 0; i < MAX_ALARMS; i++)
            {
                singleAlarm[i] = false;
                previousState[i] = false;
            }

            masterAlarmDisplay.AlarmIndicator = MasterAlarmIndicator;
        }

        /// <summary>
        /// Senders that are not ILoggable are ignored entirely, the indicator included. The flag is
        /// stored even when the slot's threshold is disabled, so a disabled threshold can still
        /// hold the master alarm in the failed state.
        /// </summary>
        public void OnThresholdPassed(object sender, ThresholdPassedEventArgs e)
        {
            ILoggable loggableSender = sender as ILoggable;
            if (loggableSender != null)
            {
                // Example: an option whose int value is 3 reads and writes slot 3 of both arrays.
                int senderIndex = (int)loggableSender.Option;
                
                    singleAlarm[senderIndex] = e.Failure;

                
                if (alarmThresholds != null && alarmThresholds.thresholder[senderIndex].Enabled)
                {
                    // Only transitions reach the log: two failing events in a row write one row.
                    if (previousState[senderIndex] != singleAlarm[senderIndex])
                    {
                        // With no log path, no channel or the alarm log switched off, the change
                        // is not written but previousState is still updated, so it will not be
                        // logged later.
                        if (!String.IsNullOrEmpty(LogPath) && channel !=null && enabled)
                        {
                            string dateString;
                            string message = "No Error";

                            // The date uses the UI culture and also names the file, so one file is
                            // written per calendar day.
                            dateString = (DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.CurrentUICulture));
                            if (e.Failure)
                                message = "Fail";
                            else
                                message = "Good";

                            try
                            {
                                // The path is logPath, a literal backslash, ALPath, the date and
                                // ALext, the last two coming from the statically imported Types.
                                FileInfo file = new FileInfo(logPath + "\\" + ALPath + dateString + ALext);
                                // The header row is written only when the file does not exist yet,
                                // so it appears once at the top of each day's file; a missing
                                // folder is created first.
                                if (!file.Exists)
                                {
                                    if (!Directory.Exists(file.DirectoryName))
                                    {
                                        Directory.CreateDirectory(file.DirectoryName);
                                    }
                                    StreamWriter tempFile = File.AppendText(file.FullName);
                                    tempFile.Write(Tools.GenerateCSVRow("Date", "Time", "Channel", "Frequency", "Modulation Type", "Test", "Value", "Event"));
                                    tempFile.Close();
                                }
                                StreamWriter tempStreamFile = File.AppendText(file.FullName);
                    

                                // The channel's modulation type picks which options produce a row
                                // and how the value is formatted; an option left out by its branch
                                // writes no row, although previousState still advances.
                                if (channel.ModulationType == ModulationType.NTSC)
                                {
                                    // For NTSC only the two level options are logged, each under
                                    // its own test name.
                                    if (loggableSender.Option == HistogramType.PilotLevel || loggableSender.Option == HistogramType.RFLevel)
                                    {
                                        // The frequency is given in MHz minus 1.75, e.g.
                                        // 61,250,000 Hz gives "59.500".
                                        tempStreamFile.Write(Tools.GenerateCSVRow(dateString, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture), channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture), ((channel.Frequency / 1000000.0) - 1.75).ToString("##0.000", CultureInfo.CurrentUICulture), Tools.GetEnumDescription(channel.ModulationType), loggableSender.Option == HistogramType.PilotLevel ? "C/N Ratio" : loggableSender.Option == HistogramType.RFLevel ? "Video Carrier Level" : Tools.GetEnumDescription(loggableSender.Option), (Math.Round(loggableSender.Value, 1)).ToString(CultureInfo.CurrentUICulture), message));
                                    }
                                }
                                else if (channel.ModulationType == ModulationType.PSK8)
                                {
                                    // 8PSK logs every option except pilot level, PN23 and BurstES.
                                    if (loggableSender.Option != HistogramType.PilotLevel && loggableSender.Option != HistogramType.PN23 && loggableSender.Option != HistogramType.BurstES)
                                    {
                                        if (loggableSender.Option == HistogramType.PreFec || loggableSender.Option == HistogramType.PostFec)
                                        {
                                            double value = loggableSender.Value;
                                            string output = value.ToString(CultureInfo.CurrentUICulture);
                                            // A zero error rate is written as a bound rather than
                                            // as 0; any other value is written in scientific
                                            // notation, e.g. 0.00000032 gives "3.2e-07".
                                            if (value == 0)
                                            {
                                                output = "<1.0E-09";
                                            }
                                            else
                                            {
                                                output = value.ToString("0.0e00", CultureInfo.CurrentUICulture);
                                            }
                                            tempStreamFile.Write(Tools.GenerateCSVRow(dateString, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture), channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture), (channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture), Tools.GetEnumDescription(channel.ModulationType), Tools.GetEnumDescription(loggableSender.Option), output, message));
                                        }
                                        else
                                            tempStreamFile.Write(Tools.GenerateCSVRow(dateString, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture), channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture), (channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture), Tools.GetEnumDescription(channel.ModulationType), Tools.GetEnumDescription(loggableSender.Option), (Math.Round(loggableSender.Value, 1)).ToString(CultureInfo.CurrentUICulture), message));
                                    }

                                }
                                else if (channel.ModulationType == ModulationType.PSK16)
                                {
                                    // 16PSK logs only the RF level, with the same 1.75 MHz
                                    // frequency shift as NTSC.
                                    if (loggableSender.Option == HistogramType.RFLevel)
                                    {
                                        tempStreamFile.Write(Tools.GenerateCSVRow(dateString, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture), channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture), ((channel.Frequency / 1000000.0) - 1.75).ToString("##0.000", CultureInfo.CurrentUICulture), Tools.GetEnumDescription(channel.ModulationType), Tools.GetEnumDescription(loggableSender.Option), (Math.Round(loggableSender.Value, 1)).ToString(CultureInfo.CurrentUICulture), message));
                                    }
                                }
                                else if (channel.ModulationType != ModulationType.QAM64 || channel.ModulationType != ModulationType.QAM256)
                                {
                                    // Pilot level is the only option left out here.
                                    if (loggableSender.Option != HistogramType.PilotLevel)
                                    {
                                        // PreFec, PostFec and PN23 use the same
                                        // bound-or-scientific format as the 8PSK branch; other
                                        // options are rounded to one decimal.
                                        if (loggableSender.Option == HistogramType.PreFec || loggableSender.Option == HistogramType.PostFec ||  loggableSender.Option == HistogramType.PN23)
                                        {
                                            double value = loggableSender.Value;
                                            string output = value.ToString(CultureInfo.CurrentUICulture);
                                            if (value == 0)
                                            {
                                                output = "<1.0E-09";
                                            }
                                            else
                                            {
                                                output = value.ToString("0.0e00", CultureInfo.CurrentUICulture);
                                            }
                                            tempStreamFile.Write(Tools.GenerateCSVRow(dateString, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture), channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture), (channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture), Tools.GetEnumDescription(channel.ModulationType), Tools.GetEnumDescription(loggableSender.Option), output, message));
                                        }
                                        else
                                            tempStreamFile.Write(Tools.GenerateCSVRow(dateString, DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture), channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture), (channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture), Tools.GetEnumDescription(channel.ModulationType), Tools.GetEnumDescription(loggableSender.Option), (Math.Round(loggableSender.Value, 1)).ToString(CultureInfo.CurrentUICulture), message));
                                    }
                                }

                                // The writer is closed after each row, so the file is reopened in
                                // append mode for every logged transition.
                                tempStreamFile.Close();

                            }
                            catch (IOException)
                            {
                                //...Problem writing to logfile...
                            }

                        }                         
                    }


                    previousState[senderIndex] = singleAlarm[senderIndex];
                }
                // Refreshed on every ILoggable event, whether or not a state changed or a row was
                // written.
                masterAlarmDisplay.AlarmIndicator = MasterAlarmIndicator;
            }
        }

		/// <summary>
		/// Returns true only when no slot is failing; e.g. with slot 4 set and all others clear,
		/// the first loop marks slot 4 false and the second loop stops there and returns false,
		/// while with every flag clear it returns true.
		/// </summary>
		public bool GetAlarmStatus()
		{
            bool[] tempStatus = new bool[MAX_ALARMS];
			bool isGood = true;

			for(int x = 0; x < MAX_ALARMS; x++)
			{
                if (singleAlarm[x])
				{
                    tempStatus[x] = false;
					// any tripped makes bad
				}
                else if (!singleAlarm[x])
				{
                    tempStatus[x] = true;
				}
				else
				{
                    tempStatus[x] = true;
				}
			}

			for(int x = 0; x < MAX_ALARMS; x++)
			{
                if (!tempStatus[x])
				{
					isGood = false;
					break;
				}
			}

			return isGood;
		}
	}
}
