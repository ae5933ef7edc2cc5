/*
 * Sets up the main window at load time, keeps the client window and test-point settings across
 * runs, and switches the UI between disconnected, full and limited modes. frmMain_Load sizes
 * panels, registers the TCP remoting channel, creates the alarm manager, runs SetUIMode, registers
 * loggable meters, restores client settings and wires each meter's ThresholdPassed event to the
 * alarm manager. The closing handler saves those settings again. Events raised by the remote
 * device come through FrequencyEventWrapper and are posted to the UI thread with BeginInvoke
 * before they touch any control. A reported frequency is matched against channelPlan, and when
 * nothing matches the custom channel at status bar index 0 is shown instead.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Configuration;
using System.IO;
using System.Diagnostics;
using System.Timers;
using Microsoft.Win32;
using Solvelix.Components;
using Solvelix.BoardsAndChips.RFXDevice;
using static Solvelix.BoardsAndChips.RFXDevice.Common;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Products.VelnoTra;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;

namespace Solvelix.Products.VelnoTra
{
	public partial class frmMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Only the form's direct children are visited, and nested controls follow their parent's
        /// Enabled. A tab control is cast to EnablingTabControl first, so a member of that name
        /// declared on that type is the one assigned rather than Control.Enabled.
        /// </summary>
        private void EnableDisableAllControls(bool desiredState)
        {
            foreach (Control c in this.Controls)
            {
                EnablingTabControl enablingTabControl = c as EnablingTabControl;
                if (enablingTabControl != null)
                {
                    enablingTabControl.Enabled = desiredState;
                }
                else
                {
                    c.Enabled = desiredState;
                }
            }
        }

        #region Remoting
        /// <summary>
        /// Registers one TCP channel for the whole process. Port 0 lets the system choose a free
        /// listening port, which the remote side needs to call back into this client for the
        /// frequency and disconnect events. ChannelServices refuses a second channel with the same
        /// name, and frmMain_Load is the only caller here.
        /// </summary>
        static void RegisterMyChannel()
        {
            //Creating the Two Channel Sink Providers and define the FormartTypeLevel
            BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
            serverProv.TypeFilterLevel = TypeFilterLevel.Full;

            // Set the Properties Port to 0 for ANY AVAILABLE PORT
            //  TypeFilterLevel to full to enable Event Sinking
            IDictionary propBag = new System.Collections.Hashtable();
            propBag["port"] = "0";
            propBag["typeFilterLevel"] = TypeFilterLevel.Full;

            //Instantiate our Channel with our properties.
            TcpChannel chan = new TcpChannel(propBag, clientProv, serverProv);
            ChannelServices.RegisterChannel(chan, false);
        }

        #endregion

        /// <summary>
        /// The order matters: alarms must exist before SetUIMode sets alarms.Enabled and before
        /// ManageAlarmEvents builds delegates on it.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
		{
            //Turn on Solvelix logo and vendor part.  They are turned off in the designer so that can be seen.
            garleRioLogoPictureBox.Visible = true;
            softwareVendorPart.Visible = true;
 
            // Layout is derived from the form width. For example, a 1000-pixel form with a
            // 300-pixel BER box puts that box's left edge at 1000-300-24 = 676, and the group
            // boxes to its left get a width of 1000-300-40 = 660.
            gbBer.Left = this.Width - gbBer.Width - 24;
            groupBox1.Width = this.Width - gbBer.Width - 40;
            gbEvmMerMargin.Width = this.Width - gbBer.Width - 40;
            pnlSysMon.Width = this.Width - 32;
            // pnlSysMon fills pnlLoad from its own top down to 8 pixels above pnlLoad's bottom.
            pnlSysMon.Height = pnlLoad.Height - pnlSysMon.Top - 8;
            pnlModulation.Width = this.Width - 32;

            MultiPathEchoProfile.Height = pnlMultipath.Height - 16;

            // The interval is in milliseconds, so the timer fires every 2 seconds while it is
            // enabled.
            BerResetTimer.Interval = 2000;

            // Remoting Client
            RegisterMyChannel();

			// Initialize any managers, etc here

            // Initialize Alarms
            alarms = new MasterAlarms(madAlarm);

            // Handle Barebones first
            SetUIMode();
            // Each meter and bit-error display registered here becomes a logging source.
            // ManageAlarmEvents wires the same controls, plus vwbEvm1, vwbMer1 and vwbMargin1, to
            // the alarms.
            logs.RegisterLoggableControl(vwbChannelLevel);
            logs.RegisterLoggableControl(vwbPilotLevel);
            logs.RegisterLoggableControl(vwbMer);
            logs.RegisterLoggableControl(vwbMargin);
            logs.RegisterLoggableControl(vwbEvm);

            logs.RegisterLoggableControl(bePER);
            logs.RegisterLoggableControl(beErrorSec);
            logs.RegisterLoggableControl(beBurstES);
            logs.RegisterLoggableControl(bePreFEC);
            logs.RegisterLoggableControl(bePostFEC);
            logs.RegisterLoggableControl(bePN23);

            // Restores window state, size, location and test-point mode, and makes sure
            // clientSettings.LogPath is filled for later GetClientLogPath calls.
            LoadClientSettings();
            // The alarms object created above must already exist, because building a delegate on a
            // null instance throws.
            ManageAlarmEvents();

            // Runs after LoadClientSettings so the test-point UI reflects the restored
            // TestPointModeManager values.
            UpdateTestPointUI();

            // Because some USB network adapters give off random interrupts when the boards are not connected.
            // Catch the power mode change and re-connect if needed after this interrupt.
            // This will cause a network reset to the adapter.
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
		}

        /// <summary>
        /// Writes one Information entry to the Windows event log under the application's own
        /// source.
        /// </summary>
        private void LogMessage(string message)
        {
			// Need to be running as an admin for the first time on XP
			if (!EventLog.SourceExists("VelnoTra")) 
			{
				// When the source is missing, it is created together with a custom log of the same
				// name, so entries go to that log rather than to Application.
				EventLog.CreateEventSource("VelnoTra", "VelnoTra");
				Console.WriteLine("CreatingEventSource");
			}

			// Source has to be set before WriteEntry, which writes under that source.
			EventLog myLog = new EventLog();
			myLog.Source = "VelnoTra";
            myLog.WriteEntry(message);

        }

        /// <summary>
        /// Removes the application's custom event log and then its source registration. Nothing is
        /// done when the source is not registered.
        /// </summary>
        private void DeleteEventLogs(string message)
        {
			// Need to be running as an admin for the first time on XP
			if (EventLog.SourceExists("VelnoTra")) 
            {
                if (EventLog.Exists("VelnoTra"))
                {
                    EventLog.Delete("VelnoTra");  // Need to dispose event log for now
                }

                EventLog.DeleteEventSource("VelnoTra");

            }

        }

        /// <summary>
        /// When deserialization returns an object, its window and test-point values are applied to
        /// the form. When it returns null, a new ClientSettings is filled from the form's current
        /// values so that later reads and saves have data.
        /// </summary>
        private void LoadClientSettings()
        {
            clientSettings = ClientSettings.Deserialize();
            if (clientSettings != null)
            {
                WindowState = clientSettings.WindowState;
                Size = clientSettings.WindowSize;
                Location = clientSettings.WindowLocation;
                TestPointModeManager.Enabled = clientSettings.TestPointModeEnabled;
                TestPointModeManager.Offset = clientSettings.TestPointOffset;
            }
            else
            {
                clientSettings = new ClientSettings();
                clientSettings.WindowLocation = this.Location;
                clientSettings.WindowSize = this.Size;
                clientSettings.WindowState = this.WindowState;
                clientSettings.TestPointModeEnabled = TestPointModeManager.Enabled;
                clientSettings.TestPointOffset = TestPointModeManager.Offset;
            }

            // While rfmDevice is null, GetClientLogPath returns LogPath unchanged, so a null or
            // empty LogPath is reset to the documents folder. With a device present, the result
            // always has the serial appended and is therefore never empty.
            if (string.IsNullOrEmpty(GetClientLogPath())) // LogPath has been cleared or doesn't exist
            {
                clientSettings.LogPath = SettingsManager.DocumentsDirectory;
            }
        }

        /// <summary>
        /// With a device present, the path is LogPath plus a backslash plus the serial. For
        /// example, C:\Logs with serial 1234 gives C:\Logs\1234, and that folder is created if it
        /// is missing, so calling this can touch the disk. Without a device, LogPath is returned as
        /// it is.
        /// </summary>
        private string GetClientLogPath()
        {
            if (rfmDevice != null)
            {
                string path = clientSettings.LogPath + "\\" + rfmDevice.DeviceSerial;
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                return path;
            }
            else
            {
                return clientSettings.LogPath;
            }
        }

        /// <summary>
        /// Copies the live window and test-point state into clientSettings, creating the object if
        /// needed, then serializes it. LogPath and other fields set by the settings dialogs are
        /// kept from the existing object.
        /// </summary>
        private void SaveClientSettings()
        {
            if (clientSettings == null)
            {
                clientSettings = new ClientSettings();
            }
            clientSettings.WindowLocation = this.Location;
            clientSettings.WindowSize = this.Size;
            clientSettings.WindowState = this.WindowState;
            clientSettings.TestPointModeEnabled = TestPointModeManager.Enabled;
            clientSettings.TestPointOffset = TestPointModeManager.Offset;

            ClientSettings.Serialize(clientSettings);
        }

        /// <summary>
        /// All fourteen controls share the single alarms.OnThresholdPassed handler. Subscriptions
        /// add up, so a second call would deliver each threshold crossing twice.
        /// </summary>
        private void ManageAlarmEvents()
        {
            vwbChannelLevel.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            vwbPilotLevel.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            vwbEvm.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            vwbMer.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            vwbMargin.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            bePreFEC.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            bePostFEC.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            beErrorSec.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            beBurstES.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            bePER.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            bePN23.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);

            vwbEvm1.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            vwbMer1.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            vwbMargin1.ThresholdPassed += new EventHandler<ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
        }

		/// <summary>
		/// Settings are saved whether or not a device is attached, and disconnection happens only
		/// when IsConnected is true.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveClientSettings();
            if (IsConnected)
                this.DisconnectFromDevice();
		}

        /// <summary>
        /// Any family not listed, as well as ATSC_QAM_B, gets M4ext. CollectSettings appends the
        /// result to "settings" to name the file it loads.
        /// </summary>
        private string GetSettingsExtension(Settings.Types.DeviceFamily deviceFamily)
        {
            switch (deviceFamily)
            {
                case Settings.Types.DeviceFamily.Cofdm:
                    return Settings.Types.M2ext;
                case Settings.Types.DeviceFamily.ATSC_QAM_B_ON_LAN:
                    return Settings.Types.M3ext;
                case Settings.Types.DeviceFamily.ATSC_QAM_B:
                    return Settings.Types.M4ext;
                case Settings.Types.DeviceFamily.EdgeFamily:
                    return Settings.Types.MSext;
            }
            return Settings.Types.M4ext;
        }

		#region Status Bar Managment/Device Connection

		// Mimic the display presets
		private void SetUIMode()
		{
            // Three states are handled: disconnected; connected with a dongle (full mode); and
            // connected without one (limited mode). IsFreeVersion is recomputed from
            // m_Settings.IsSystemDongled on every connected call.
            string Title = "GarleRio";
			if (!IsConnected)
			{
				sbStatusBar.Invalidate();
				EnableDisableAllControls(false);
				// EnableDisableAllControls(false) also disables the toolbar, so it is switched
				// back on here to keep Connect and screen snap reachable.
				tbMainToolBar.Enabled = true;
				tbbConnect.Enabled = true;
				tbbDisconnect.Enabled = false;
				tbbAutoInspect.Enabled = false;
				tbbSettings.Enabled = false;
                tbbScreenSnap.Enabled = true;
                tbbRecord.Enabled = false;
                tbbLockEQTaps.Enabled = false;
				madAlarm.AlarmIndicator = true;
                this.Text = Title + " VelnoTra";
                alarms.Enabled = false;
				logs.Enabled = false;
                // mainPoller can be null before the first connection, hence the check. The
                // connected branches use it directly.
                if (mainPoller != null)
                    mainPoller.Enabled = false;

				tbbDongle.Visible = false;

				// The early return means the lock check, the tab refresh and the hardware timer
				// below run only when connected.
				return;
			}
			else
			{
                // The channel plan is reloaded on every connected call, provided settings have
                // been collected.
                if (m_Settings != null) LoadChannelPlan();

                // A device that is not dongled selects the limited branch below. Without a device,
                // CollectSettings sets IsSystemDongled to false.
                IsFreeVersion = !m_Settings.IsSystemDongled;

				#region HARD VERSION
				if (!IsFreeVersion)
				{
					EnableDisableAllControls(true);
					tbbConnect.Enabled = false;
					tbbDisconnect.Enabled = true;
					tbbAutoInspect.Enabled = true;
					tbbSettings.Enabled = true;

					madAlarm.AlarmIndicator = true;

					mainPoller.Enabled = true;
					myBerManager.Enabled = true;
					// Underscores in the device type become hyphens in the title. For example, a
					// type printing as A_B shows as A-B, followed by the serial in parentheses.
					this.Text = Title + " VelnoTra: " + DeviceIPAddress + "  " + DeviceType.ToString().Replace('_','-') + " (" + DeviceSerial + ")";

					tbLiveMonitoring.Enabled = true;
					tbSymbolData.Enabled = true;
					tbSpectrum.Enabled = true;
					tbSnr.Enabled = true;
					tbSpectrumDetail.Enabled = true;
					tbAbout.Enabled = true;

					// Alarms and logging follow the saved settings only in full mode; limited mode
					// leaves them as they were.
					alarms.Enabled = m_Settings.alarmSettings.Enabled;
					logs.Enabled = m_Settings.logSettings.LogEnabled;

					bool visible = false;
					// The setting is lower-cased and compared with "true", so any casing of true
					// shows the button. Any other value, or a missing key, keeps it hidden in full
					// mode.
					if(ConfigurationSettings.AppSettings["AlwaysShowDongleButton"] != null) // Used for debugging only
					{
						string AlwaysShowDongleButton = ConfigurationSettings.AppSettings["AlwaysShowDongleButton"].ToString(Settings.Types.VelnoTraCulture).ToLower(Settings.Types.VelnoTraCulture);
						if("true" == AlwaysShowDongleButton)visible = true;
					}
					tbbDongle.Visible = visible;
				}
                #endregion
                #region FREE VERSION
                else if (IsFreeVersion)
				{
					// Everything is switched off first. Then the toolbar, status bar, tab control
					// and About tab are turned back on, so only the locks and EVM/MER/margin
					// readouts stay live.
					EnableDisableAllControls(false);
                    tbMainToolBar.Enabled = true;
					sbStatusBar.Enabled = true;
					tbbConnect.Enabled = false;
					tbbDisconnect.Enabled = true;
					tbbAutoInspect.Enabled = false;
					tbbSettings.Enabled = true;

					sbStatusBar.DisableLocks = false; // the ChannelStatusBar is shutting these controls down to save CPU

                    tbbDongle.Visible = true;
					// Bit-error drawing is off, and myBerManager is never enabled in this branch.
					mainPoller.DrawEvmMerMargin = true;
					mainPoller.DrawBitError = false;
					mainPoller.DrawLocks = true;
					mainPoller.Enabled = true;

                    tcTabControl.Enabled = true;
                    tbLiveMonitoring.Enabled = false;
                    tbSymbolData.Enabled = false;
                    tbSpectrum.Enabled = false;
                    tbSnr.Enabled = false;
                    tbSpectrumDetail.Enabled = false;
                    tbAbout.Enabled = true;
					this.Text = Title + " VelnoTra - Limited Functionality Mode - " + DeviceIPAddress;
				}
                #endregion

                // For when the free version starts up these application state variables would not be set
                if (currentChannel == null || currentChannel.ModulationType == Settings.Types.ModulationType.Custom)
                    sbStatusBar.DisableLocks = true;

				// Re-running the tab change handler applies the per-tab state for whichever tab is
				// selected once the mode has changed.
				tcTabControl_SelectedIndexChanged(tcTabControl.SelectedTab, EventArgs.Empty);
				// This branch runs only when IsConnected was true at entry, so in practice this
				// starts the timer.
				ActivatedHardwareTimer.Enabled = IsConnected;
			}
		}

        /// <summary>
        /// The remote object calls the wrapper's ServerEventHandler, which forwards to
        /// DisconnectClient. The delegate is kept in m_DisconnectClientHandler so the same instance
        /// is available for unsubscribing. Nothing is subscribed while rfmDevice is null.
        /// </summary>
        private void SetupDisconnectClient()
        {
            FrequencyEventHandler myDisconnectHandler = new FrequencyEventHandler(DisconnectClient);
            FrequencyEventWrapper myDisconnectWrapper = new FrequencyEventWrapper(myDisconnectHandler);
            m_DisconnectClientHandler = new FrequencyEventHandler(myDisconnectWrapper.ServerEventHandler);
            if (rfmDevice != null)
            {
                rfmDevice.DisconnectClientHandler += m_DisconnectClientHandler;
            }
        }

        /// <summary>
        /// This may be called off the UI thread, so the real disconnect is posted to the form with
        /// BeginInvoke. The five zeros only fill FrequencyDelegate's int parameters.
        /// </summary>
        private void DisconnectClient(object sender, FrequencyEventArgs e)
        {
            FrequencyDelegate d = new FrequencyDelegate(DisconnectClient);
            this.BeginInvoke(d, new object[] { 0, 0, 0, 0, 0 });
        }

        /// <summary>
        /// IsConnected is checked again on the UI thread, because a local disconnect may have run
        /// between posting and execution.
        /// </summary>
        private void DisconnectClient(int frequency, int modulationType, int param0, int param1, int param2)
        {
            // Disconnect on a disconnected event generated by the server
            if (IsConnected)
            {
                this.DisconnectFromDevice();
            }
        }

        /// <summary>
        /// Uses the same wrapper pattern as SetupDisconnectClient. m_FrequencyClientHandler holds
        /// the delegate that rfmDevice calls back through.
        /// </summary>
        private void SetupFrequencyUpdate()
        {
            FrequencyEventHandler myFreqHandler = new FrequencyEventHandler(FrequencyHandler);
            FrequencyEventWrapper myFreqWrapper = new FrequencyEventWrapper(myFreqHandler);
            m_FrequencyClientHandler = new FrequencyEventHandler(myFreqWrapper.ServerEventHandler);
            if (rfmDevice != null)
            {
                rfmDevice.FrequencyHandler += m_FrequencyClientHandler;
            }
        }

        private void FrequencyHandler(object sender, FrequencyEventArgs e)
        {
            FrequencyDelegate d = new FrequencyDelegate(FrequencyHandler);
            // The event's frequency, modulation and three parameters are passed positionally to
            // the int overload below.
            this.BeginInvoke(d, new object[] { e.Frequency, e.Modulation, e.Param0, e.Param1, e.Param2 });
        }

        /// <summary>
        /// A report updates the channel display only while spectrumManager.Sleep is true. Reports
        /// arriving at any other time are dropped.
        /// </summary>
        private void FrequencyHandler(int frequency, int modulationType, int param0, int param1, int param2)
        {
            if (spectrumManager.Sleep) // There may can be a backlog, check here
            {
                SetChannelDisplay(frequency, modulationType, param1); // param1 is bandwidth
            }
        }

        /// <summary>
        /// Only the 8 and 7 MHz members map to their own values. Every other member, including any
        /// not listed, maps to 6.
        /// </summary>
        private byte GetVelnoTraBandwidthFromEnum(Settings.Types.Bandwidth bandwidth)
        {
            switch (bandwidth)
            {
                case Settings.Types.Bandwidth._8MHz:
                    return 8;
                case Settings.Types.Bandwidth._7MHz:
                    return 7;
                case Settings.Types.Bandwidth._6MHz:
                default:
                    return 6;
            }
        }

        /// <summary>
        /// 8 and 7 select their enum members, and any other number selects 6 MHz. The member's
        /// description text is returned, which is the form that sbStatusBar.Bandwidth is compared
        /// with.
        /// </summary>
        private string GetEnumBandwidthFromVelnoTra(int iBandwidth)
        {
            Settings.Types.Bandwidth enumBandwidth = Settings.Types.Bandwidth._6MHz;

            switch (iBandwidth)
            {
                case 8:
                    enumBandwidth = Settings.Types.Bandwidth._8MHz;
                    break;
                case 7:
                    enumBandwidth = Settings.Types.Bandwidth._7MHz;
                    break;
                case 6:
                default:
                    enumBandwidth = Settings.Types.Bandwidth._6MHz;
                    break;
            }
            return Tools.GetEnumDescription(enumBandwidth).ToString(Settings.Types.VelnoTraCulture);
        }

        // HardwareMonitor wants channels, but the channel will be custom, so
        // we'll have to set off the custom
        private bool SetChannelDisplay(int frequency, int modulationType, int bandwidth)
        {
            // Find that channel that matches
            for (int i = 0; i < channelPlan.Count; i++)
            {
                // On Board1077, a plan entry matches on frequency plus bandwidth; on other boards
                // it matches on frequency plus modulation type. For example, a report with
                // bandwidth 8 matches an entry whose Bandwidth is _8MHz, because
                // GetVelnoTraBandwidthFromEnum returns 8. The first matching index wins.
                if (rfmDevice.DeviceModel == Settings.Types.DemodType.Board1077)
                {
                    CofdmDemodChannel ch = channelPlan[i] as CofdmDemodChannel;
                    int freq = ch.Frequency;
                    int bw = GetVelnoTraBandwidthFromEnum(ch.Bandwidth);
                    string bwString = Tools.GetEnumDescription(ch.Bandwidth).ToString(Settings.Types.VelnoTraCulture);
                    if (frequency == freq && bw == bandwidth)
                    {
                        sbStatusBar.CustomFrequency = 0;
                        sbStatusBar.Bandwidth = bwString;
                        sbStatusBar.Value = i;
                        // m_BlockFunction is true only for the duration of the handler call and is
                        // cleared again straight after.
                        m_BlockFunction = true;
                        sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
                        m_BlockFunction = false;
                        return true;
                    }
                }
                else
                {
                    int freq = channelPlan[i].Frequency;
                    Settings.Types.ModulationType modulation = channelPlan[i].ModulationType;
                    if (frequency == freq && modulationType == (int)modulation)
                    {
                        sbStatusBar.CustomFrequency = 0;
                        sbStatusBar.ModulationType = modulationType;
                        sbStatusBar.Value = i;
                        m_BlockFunction = true;
                        sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
                        m_BlockFunction = false;
                        return true;
                    }
                }
            }

            // No plan entry matched, so the custom channel at index 0 is shown. It is refreshed
            // only when the frequency or bandwidth (modulation on other boards) differs from what
            // the status bar already holds, so repeated identical reports do not re-run the
            // handler.
            string strBandwidth = GetEnumBandwidthFromVelnoTra(bandwidth);
            if (rfmDevice.DeviceModel == Settings.Types.DemodType.Board1077)
            {
                // If the channel is not found on this channel, then we'll
                // have to create or show our custom channel
                if (sbStatusBar.CustomFrequency != frequency || sbStatusBar.Bandwidth != strBandwidth)
                {
                    sbStatusBar.Value = 0;
                    sbStatusBar.CustomFrequency = frequency;
                    sbStatusBar.Bandwidth = strBandwidth;
                    m_BlockFunction = true;
                    sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
                    m_BlockFunction = false;
                }
            }

            // This test and the one above are mutually exclusive, so exactly one custom-channel
            // branch runs. The method returns false whichever branch runs.
            if (rfmDevice.DeviceModel != Settings.Types.DemodType.Board1077)
            {
                // If the channel is not found on this channel, then we'll
                // have to create or show our custom channel
                if (sbStatusBar.CustomFrequency != frequency || sbStatusBar.ModulationType != modulationType)
                {
                    sbStatusBar.Value = 0;
                    sbStatusBar.CustomFrequency = frequency;
                    sbStatusBar.ModulationType = modulationType;
                    m_BlockFunction = true;
                    sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
                    m_BlockFunction = false;
                }
            }

            return false;
        }

        // Find and set the channel
        private bool SetChannel(int frequency)
        {
            // Find that channel that matches
            for (int i = 0; i < channelPlan.Count; i++)
            {
                // Matches on frequency alone, so the first entry with that frequency wins whatever
                // its modulation. m_BlockFunction is not raised here.
                if (frequency == channelPlan[i].Frequency)
                {
                    sbStatusBar.CustomFrequency = 0;
                    sbStatusBar.Value = i;
                    sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
                    return true;
                }
            }
            return false;
        }

        // Set a channel based on the boards frequency
        private void SetChannel()
        {
            // When the tuner frequency has no plan entry, index 0 is selected, and an empty plan
            // also clears currentChannel. The handler runs here in every case, so after a match it
            // runs twice: once inside SetChannel(int) and once below.
            if (rfmDevice != null)
            {
                bool channelSet = SetChannel(rfmDevice.TunerFrequencyHz);
                if ((!channelSet) && (channelPlan.Count > 0))
                {
                    sbStatusBar.Value = 0;
                }
                else if (!channelSet)
                {
                    currentChannel = null;
                    sbStatusBar.Value = 0;
                }
                sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// The file name is "settings" plus the family's extension, and m_Settings is replaced with
        /// a fresh MasterSettings before loading. UpdateSettings runs last, so the log and alarm
        /// paths reflect the newly loaded settings.
        /// </summary>
        private void CollectSettings()
        {
            try
            {
                string path = "";
                SettingsExtension = GetSettingsExtension(deviceFamily);
                path = "settings" + SettingsExtension;
                m_Settings = new MasterSettings();
                m_Settings.DefaultDir = System.Windows.Forms.Application.StartupPath;

                if (rfmDevice != null)
                {
                    string serial_directory = SettingsManager.SettingsDirectory + "\\" + rfmDevice.DeviceSerial;
                    // A device reads its own copy from SettingsDirectory\serial. The first time,
                    // that copy is seeded from the startup folder's MSPath file, so later edits
                    // stay per device.
                    if (!System.IO.File.Exists(serial_directory + "\\" + path))
                    {
                        string appstart = System.Windows.Forms.Application.StartupPath + "\\" + Settings.Types.MSPath;
                        string detectedpath = appstart + path;
                        string serialpath = serial_directory + "\\" + path;
                        System.IO.Directory.CreateDirectory(serial_directory);
                        System.IO.File.Copy(detectedpath, serialpath, true);
                    }

                    m_Settings.DeSerializeCollection(serial_directory, path);
                    // Without a device, the file is read from the startup folder and
                    // IsSystemDongled is false, which makes SetUIMode choose limited mode.
                    m_Settings.IsSystemDongled = rfmDevice.IsDongled;
                }
                else
				{
					m_Settings.DeSerializeCollection(m_Settings.DefaultDir + "\\" + Settings.Types.MSPath, path);
					m_Settings.IsSystemDongled = false;
				}
                UpdateSettings();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Shows the settings dialog modally with the current settings. Only on OK are the
        /// settings, client settings, thresholds, and log and alarm state replaced. Every
        /// localThresholds entry is cleared here, while the COFDM variant clears only the first
        /// four.
        /// </summary>
        private void RetrieveSettings8VSB()
        {
            frmSettings frmSettings = new frmSettings(rfmDevice);
        
            // Pass it the stuff from the current settings....
            frmSettings.RemoteHost = DeviceIPAddress;
            frmSettings.ClientSettings = clientSettings;
            frmSettings.Settings = m_Settings;
            frmSettings.RemoteTypesReference = remoteIO;

            // Show it..
            Cursor.Current = Cursors.WaitCursor;
            
            DialogResult result = frmSettings.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Set out local thresholds to null
                for (int i = 0; i < localThresholds.Length; i++)
                    localThresholds[i] = null;
            
                // Replace our stuff with their stuff
                m_Settings = frmSettings.Settings;
                clientSettings = frmSettings.ClientSettings;

                //Update logging path
                logs.LogPath = GetClientLogPath();
                logs.Enabled = m_Settings.logSettings.LogEnabled;
                alarms.LogPath = GetClientLogPath();
                alarms.Enabled = m_Settings.alarmSettings.Enabled;

                // The channel plan is reloaded only when the dialog reports a change. SetChannel
                // then reselects the entry matching the tuner frequency in either case.
                if (frmSettings.ChannelPlanChanged)
                {
                    LoadChannelPlan();
                }

                TestPointModeManager.Offset = clientSettings.TestPointOffset;
                TestPointModeManager.Enabled = clientSettings.TestPointModeEnabled;
                SetChannel();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Works like RetrieveSettings8VSB, except the device is handed over through the Device
        /// property instead of the constructor.
        /// </summary>
        private void RetrieveSettingsCOFDM()
        {
            frmSettingsCOFDM frmSettings = new frmSettingsCOFDM();

            // Pass it the stuff from the current settings....
            frmSettings.RemoteHost = DeviceIPAddress;
            frmSettings.ClientSettings = clientSettings;
            frmSettings.Device = rfmDevice;
			frmSettings.Settings = m_Settings;
            frmSettings.RemoteTypesReference = remoteIO;

            // Show it..
            Cursor.Current = Cursors.WaitCursor;
            
            DialogResult result = frmSettings.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Replace our stuff with their stuff
                m_Settings = frmSettings.Settings;
                clientSettings = frmSettings.ClientSettings;

                // Set out local thresholds to null
                localThresholds[0] = localThresholds[1] = localThresholds[2] = localThresholds[3] = null;

                //Update logging path
                logs.LogPath = GetClientLogPath();
                logs.Enabled = m_Settings.logSettings.LogEnabled;
                alarms.LogPath = GetClientLogPath();
                alarms.Enabled = m_Settings.alarmSettings.Enabled;


                if (frmSettings.ChannelPlanChanged)
                {
                    LoadChannelPlan();
                }

                TestPointModeManager.Offset = clientSettings.TestPointOffset;
                TestPointModeManager.Enabled = clientSettings.TestPointModeEnabled;
                SetChannel();
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Pilot level range is 100 for Custom modulation and 50 otherwise. Alarm thresholds come
        /// from a Clone() of the localThresholds entry at the modulation's DemodModeManager index.
        /// With no current channel, both are left unchanged, but logs and alarms are still
        /// refreshed.
        /// </summary>
        private void UpdateSettings()
        {
            if (currentChannel != null)
            {
                if (currentChannel.ModulationType == Settings.Types.ModulationType.Custom)
                {
                    vwbPilotLevel.RangeMax = 100;
                }
                else
                {
                    vwbPilotLevel.RangeMax = 50;
                }
                alarms.AlarmThresholds =
                      (Thresholds)localThresholds[DemodModeManager.GetIndex(currentChannel.ModulationType)].Clone();
            }
            logs.Log = m_Settings.logSettings;
            logs.LogPath = GetClientLogPath();
            logs.Enabled = m_Settings.logSettings.LogEnabled;
            alarms.LogPath = GetClientLogPath();
            alarms.Enabled = m_Settings.alarmSettings.Enabled;
        }

        /// <summary>
        /// Setting Remote to false makes a local RemoteTypes instead of a proxy. bool.Parse accepts
        /// true or false in any casing and throws on anything else.
        /// </summary>
        private void SetupIO()
        {
            // it's possible to disable remoting by editing the config file
            // this will cause values to be different than remote
            if (ConfigurationManager.AppSettings["Remote"] != null && !bool.Parse(ConfigurationManager.AppSettings["Remote"]))
            {
                // Otherwise a proxy to RemoteIO on port 4243 of DeviceIPAddress is created.
                // Activator.GetObject does not contact the server, so an unreachable device only
                // shows up on the first remote call.
                remoteIO = new RemoteTypes();
            }
            else
            {
                // Create our remoting object
                remoteIO = (RemoteTypes)Activator.GetObject(
                    typeof(RemoteTypes), string.Format(Types.VelnoTraCulture, "tcp://{0}:{1}/{2}", DeviceIPAddress, 4243, "RemoteIO"));
            }
        }

        #endregion // Connection Management
    }
}
