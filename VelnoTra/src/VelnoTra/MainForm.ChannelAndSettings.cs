/*
 * Drives the main window's channel selection, its settings loading and settings dialogs, and the
 * pass, warn and fail limits on its measurement gauges. CollectSettings reads a MasterSettings per
 * device serial and copies the device's license flags into it, and SetUIMode then uses those flags
 * to decide which tabs, toolbar buttons and background managers are active. The settings dialogs
 * hand the edited settings back, then either reload the channel plan, retune to the current
 * channel, or only reapply limits through ApplyChannelSettings. Channel selection ends by setting
 * the status bar's Value and calling its ValueChanged handler directly. The file also routes every
 * gauge's threshold event to the shared alarm manager and saves a screenshot of the form.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

using VelnoTra.Devices;
using VelnoTra.Components;
using VelnoTra.Settings;
using VelnoTra.Devices.Shared.DeviceArgs;

using Srv = VelnoTra.Settings.Services;
using Log = VelnoTra.Components.Shared.LogEngine.ErrorLogManager;
using SInv = VelnoTra.Settings.Services.InvokeRequest;
using SType = VelnoTra.Settings.Types;

#endregion

namespace VelnoTra
{
    /// <summary>
    /// Contains the main construction, draw, and event code behind of the VelnoTra Window Form.
    /// </summary>
	public partial class MainForm : Form    {
        #region Helper Functions / Core Implementation / Alarm Event Handler Implementation

        #region Alarm Helpers

        /// <summary>
        /// Routes the ThresholdPassed event of every level, EVM, MER, margin and bit-error gauge,
        /// including the numbered copies, to the single alarms.OnThresholdPassed handler. Each call
        /// adds one more subscription per gauge, so calling this twice would make the handler run
        /// twice for each event.
        /// </summary>
        private void ManageAlarmEvents()
        {
            this.vwbChannelLevel.ThresholdPassed += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbPilotLevel.ThresholdPassed   += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbEvm.ThresholdPassed          += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbMer.ThresholdPassed          += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbMargin.ThresholdPassed       += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.beBer1.ThresholdPassed          += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.beBer2.ThresholdPassed          += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.beErrorSec.ThresholdPassed      += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.beBurstES.ThresholdPassed       += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.bePER.ThresholdPassed           += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.bePN23.ThresholdPassed          += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbEvm1.ThresholdPassed         += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbMer1.ThresholdPassed         += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbMargin1.ThresholdPassed      += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbEvm2.ThresholdPassed         += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbMer2.ThresholdPassed         += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
            this.vwbMargin2.ThresholdPassed      += new EventHandler<VelnoTra.Components.Shared.ThresholdPassedEventArgs>(alarms.OnThresholdPassed);
        }

        #endregion

        #region Settings Helpers

        /// <summary>
        /// Picks the settings file extension for a device family: Cofdm maps to M2ext, and
        /// QamVsb1GHz and every other family map to M4ext. CollectSettings uses it both for the
        /// per-device file name and for the default file it copies from.
        /// </summary>
        private string GetSettingsExtension(SType.DeviceFamily deviceFamily)
        {
            switch(deviceFamily)
            {
                case SType.DeviceFamily.Cofdm:
                    return SType.M2ext;
                case SType.DeviceFamily.QamVsb1GHz:
                    return SType.M4ext;
                default:
                    return  SType.M4ext;
            }
        }

        #endregion

        #region General Helpers

        /// <summary>
        /// Sets the window title and enables or disables tabs, toolbar buttons, the poller, BER
        /// manager, alarms and logs from the connection state and the license flags in settings.
        /// When connected there are three cases: unlicensed (limited mode), temporary license, and
        /// full license.
        /// </summary>
        private void SetUIMode()
        {
            // PtrFalse is only used to hide the dongle button and its divider in the fully
            // licensed case.
            const bool PtrFalse = false;

            if (isConnected)
            {
                // IsSystemDongled is copied from the device in CollectSettings, so settings must
                // have been loaded before this runs.
                isFreeVersion = !settings.IsSystemDongled;

                if (isFreeVersion)
                {
                    // The device type name has its underscores turned into hyphens for the title,
                    // so a type named A_B is shown as A-B.
                    Text = deviceManufacturer + " VelnoTra: " + deviceType.ToString().Replace('_', '-') + " (" + deviceSerial + ") - Device Unlicensed, Limited Functionality Mode";

                    tbSystemMonitor.Enabled = false;
                    tbModulationDetail.Enabled = false;
                    tbImpulseResponse.Enabled = false;
                    tbMultipathDetail.Enabled = false;
                    tbSpectrumDetail.Enabled = false;

                    tbAbout.Enabled = true;
                    tcTabControl.Enabled = true;

                    // The blanket disable comes before the individual enables that follow, so the
                    // toolbar, status bar and the listed buttons end up enabled even though
                    // everything else is off.
                    EnableDisableAllControls(false);

                    tbMainToolBar.Enabled = true;
                    sbStatusBar.Enabled = true;
                    sbStatusBar.DisableLocks = false;

                    tbbConnect.Enabled = false;
                    tbbDisconnect.Enabled = true;
                    tbbAutoInspect.Enabled = false;
                    tbbSettings.Enabled = true;

                    tbbDivider2.Visible = true;
                    tbbDongle.Visible = true;

                    // In limited mode the poller draws EVM, MER and margin and the lock indicators
                    // but not bit-error values, and the BER manager, alarms and logs are not
                    // switched on in this branch.
                    mainPoller.DrawEvmMerMargin = true;
                    mainPoller.DrawBitError = false;
                    mainPoller.DrawLocks = true;
                    
                    mainPoller.Enabled = true;
                }
                else if (settings.IsSystemDongledTemp)
                {
                    Text = deviceManufacturer + " VelnoTra: " + deviceType.ToString().Replace('_', '-') + " (" + deviceSerial + ") - Temporary License";

                    tbSystemMonitor.Enabled = true;
                    tbModulationDetail.Enabled = true;
                    tbImpulseResponse.Enabled = true;
                    tbMultipathDetail.Enabled = true;
                    tbSpectrumDetail.Enabled = true;

                    tbAbout.Enabled = true;
                    EnableDisableAllControls(true);

                    tbbConnect.Enabled = false;
                    tbbDisconnect.Enabled = true;
                    tbbAutoInspect.Enabled = true;
                    tbbSettings.Enabled = true;

                    tbbDivider2.Visible = true;
                    tbbDongle.Visible = true;

                    madAlarm.AlarmIndicator = true;

                    // With a temporary license the full UI is enabled, alarms and logs follow
                    // their saved Enabled flags, and the dongle button stays visible.
                    mainPoller.Enabled = true;
                    berManager.Enabled = true;
                    alarms.Enabled = settings.alarmSettings.Enabled;
                    logs.Enabled = settings.logSettings.LogEnabled;

                    //check if the license has expired, if so, revert back to free version with warning message
                    Thread licenseDateChecker = new Thread(new ThreadStart(CheckLicenseDateStartFunc));
                    // The license date check runs on a separate thread so this UI method does not
                    // wait for it.
                    licenseDateChecker.Start();
                }
                else
                {
                    // Fully licensed: same as the temporary case but with no license note in the
                    // title, the dongle button and its divider hidden, and no date check thread.
                    Text = deviceManufacturer + " VelnoTra: " + deviceType.ToString().Replace('_', '-') + " (" + deviceSerial + ")";

                    tbSystemMonitor.Enabled = true;
                    tbModulationDetail.Enabled = true;
                    tbImpulseResponse.Enabled = true;
                    tbMultipathDetail.Enabled = true;
                    tbSpectrumDetail.Enabled = true;

                    tbAbout.Enabled = true;
                    EnableDisableAllControls(true);

                    tbbConnect.Enabled = false;
                    tbbDisconnect.Enabled = true;
                    tbbAutoInspect.Enabled = true;
                    tbbSettings.Enabled = true;

                    tbbDivider2.Visible = PtrFalse;
                    tbbDongle.Visible = PtrFalse;

                    madAlarm.AlarmIndicator = true;

                    mainPoller.Enabled = true;
                    berManager.Enabled = true;
                    alarms.Enabled = settings.alarmSettings.Enabled;
                    logs.Enabled = settings.logSettings.LogEnabled;
                }

                // With no channel selected, or an NTSC channel, and no custom frequency entered,
                // the status bar's lock display is turned off; this runs after the license
                // branches, so it overrides the DisableLocks = false set in limited mode.
                if (currentChannel == null || currentChannel.ModulationType == SType.ModulationType.Ntsc)
                {
                    if (sbStatusBar.CustomFrequency == 0)
                    {
                        sbStatusBar.DisableLocks = true;
                    }
                }

                // Calling the tab change handler directly makes the currently selected tab refresh
                // for the new mode without the user switching tabs.
                this.tcTabControl_SelectedIndexChanged(tcTabControl.SelectedTab, EventArgs.Empty);

                // This runs only inside the connected branch, so the timer is always enabled here.
                ActivatedHardwareTimer.Enabled = isConnected;
            }
            else
            {
                // Disconnected: everything is disabled except the toolbar, where only Connect and
                // the screen snapshot stay usable.
                Text = deviceManufacturer + " VelnoTra: No Device Connected";

                EnableDisableAllControls(false);

                tbMainToolBar.Enabled = true;

                tbbConnect.Enabled = true;
                tbbDisconnect.Enabled = false;
                tbbAutoInspect.Enabled = false;
                tbbSettings.Enabled = false;
				tbbScreenSnap.Enabled = true;
				tbbRecord.Enabled = false;
				tbbLockEQTaps.Enabled = false;
                tbbDivider2.Visible = false;
                tbbDongle.Visible = false;

                alarms.Enabled = false;
                logs.Enabled = false;
                madAlarm.AlarmIndicator = true;

                // The poller is null-checked in this branch, unlike the connected branch, so this
                // method can run before the poller exists.
                if (mainPoller != null)
                {
                    mainPoller.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Tuning changes can be raised off the UI thread, so the new channel is handed to
        /// SetChannelDisplay through BeginInvoke; the call is queued on the form's thread and this
        /// handler returns before the display is updated.
        /// </summary>
        private void UpdatingTuningParams(object sender, TuningChangeArgs e)
        {
            this.BeginInvoke(new SetChannelByService(SetChannelDisplay), new object[] { e.Channel });
        }

        /// <summary>
        /// Shows a channel reported by the tuner in the status bar, selecting the matching plan
        /// entry or adding the channel to the plan when none matches. It always returns true.
        /// </summary>
        bool SetChannelDisplay(VelnoTra.Settings.Channel channel)
        {
            SType.ModulationType modType = channel.ModulationType;
            int newChannelIndex = -1;
            int maxIndex        = mainChannelPlan.Count - 1;

            // A trailing entry numbered "Custom" is removed first, so at most one such entry is
            // left at the end of the plan after the channel is added below.
            if ((maxIndex >= 0) && (mainChannelPlan[maxIndex].ChannelNumber == "Custom"))
            {
                mainChannelPlan.RemoveAt(maxIndex);
            }

            for (int index = 0; index < mainChannelPlan.Count; index++)
            {
                Channel chl = mainChannelPlan[index];
                // A plan entry matches only when frequency, modulation type and bandwidth are all
                // equal; the channel number is not compared here.
                if ((chl.Frequency == channel.Frequency) && 
                    (chl.ModulationType == channel.ModulationType) && 
                    (chl.ChannelBandwidth == channel.ChannelBandwidth))
                {
                    sbStatusBar.Value = index;
                    // blockFunction is raised only for the length of the direct handler call and
                    // cleared straight after, so the handler sees it set only when the call comes
                    // from here.
                    blockFunction = true;
                    sbStatusBar_ValueChanged(this, EventArgs.Empty);
                    blockFunction = false;
                    return true;
                }
            }

            // With no match, the channel is appended and the index returned by Add becomes the
            // status bar selection. For example, a plan of 10 entries whose last one was "Custom"
            // drops to 9, the new channel goes in at index 9, and 9 is selected.
            newChannelIndex = mainChannelPlan.Add(channel);
            sbStatusBar.Value = newChannelIndex;
            blockFunction = true;
            sbStatusBar_ValueChanged(this, EventArgs.Empty);
            blockFunction = false;
            return true;
        }

        /// <summary>
        /// Selects the first channel in the plan, or passes null when the plan is empty, which
        /// clears currentChannel in the overload below.
        /// </summary>
        private bool SetChannel()
        {
            if (mainChannelPlan.Count > 0)
            {
                return SetChannel(mainChannelPlan[0]);
            }
            else
            {
                return SetChannel((Channel)null);
            }
        }

        /// <summary>
        /// Selects the plan entry matching the given channel and returns whether a match was found.
        /// Nothing happens and false is returned when there is no device.
        /// </summary>
        private bool SetChannel(Channel channel)
        {
            bool actionOccurred = false;

            if (rfmDevice != null)
            {
                int    index = 0;
                // A null channel or an empty plan leaves index at 0 and actionOccurred false; only
                // the empty plan also clears currentChannel.
                if ((channel == null) || (mainChannelPlan.Count == 0))
                {
                    if (mainChannelPlan.Count == 0)
                    {
                        currentChannel = null;
                    }
                }
                else
                {
                    // Entries are first gathered by channel number; the scan stops at the first
                    // null entry, so entries after it are never considered.
                    List<int> indexFlags = new List<int>();

                    for (int i = 0; i < mainChannelPlan.Count; i++)
                    {
                        if (mainChannelPlan[i] == null)
                        {
                            break; // got into a bogus uninitilized state here
                        }
                        if (channel.ChannelNumber == mainChannelPlan[i].ChannelNumber)
                        {
                            indexFlags.Add(i);
                        }
                    }

                    // A single entry with that number is taken without checking frequency,
                    // modulation or bandwidth.
                    if (indexFlags.Count == 1)
                    {
                        index = indexFlags[0];
                        actionOccurred = true;
                    }
                    else
                    {
                        // With several entries sharing the number, the first one that also matches
                        // frequency, modulation type and bandwidth wins. For example, number "7"
                        // at indexes 2 and 5 with only index 5 having the same bandwidth gives
                        // index 5. With no entry for the number the loop does nothing and index
                        // stays 0.
                        foreach (int idx in indexFlags)
                        {
                            if (
                                (channel.Frequency == mainChannelPlan[idx].Frequency) &&
                                (channel.ModulationType == mainChannelPlan[idx].ModulationType) &&
                                (channel.ChannelBandwidth == mainChannelPlan[idx].ChannelBandwidth)
                               )
                            {
                                index = idx;
                                actionOccurred = true;
                                break;
                            }
                        }
                    }
                }
                // The custom frequency is cleared only when a plan entry was found; otherwise it
                // is left as it was.
                if (actionOccurred) //   putting in a 'zero'
                {
                    sbStatusBar.CustomFrequency = 0;
                }

                // The status bar is set and its handler called even when nothing matched, in which
                // case the entry at index 0 is selected.
                sbStatusBar.Value = index;
                sbStatusBar_ValueChanged(this, EventArgs.Empty);
            }
            return actionOccurred;
        }

        /// <summary>
        /// Builds a fresh MasterSettings for the current device family and loads it from the
        /// per-device folder, named by serial number, or from the application folder when no device
        /// is present. Any exception is shown to the user, and settings are left as far as they got.
        /// </summary>
        private void CollectSettings()
        {
            try
            {
                // The file name is "settings" followed by the family's extension, so each device
                // family keeps its own file inside the same folder.
                string SettingsVelnoTra = @"settings" + this.GetSettingsExtension(this.deviceFamily);

                // A new MasterSettings is created and initialized for the family before loading,
                // so a load that throws partway leaves a new object rather than the previous one.
                settings = new MasterSettings();
                settings.Initialize(deviceFamily);

                if (rfmDevice != null)
                {
                    // Each device's settings live in a subfolder of Paths.Settings named after its
                    // serial number.
                    string tmpPath = Paths.Settings + @"\" + rfmDevice.DeviceSerial;

                    // When a serial's folder holds no settings file yet, the folder is created if
                    // needed and seeded with the family's default file.
                    if (!File.Exists(tmpPath + @"\" + SettingsVelnoTra))
                    {
                        // The seed file is "default" plus the family's extension, taken from the
                        // application folder's MSPath subfolder.
                        string defaultPath = SType.APP_PATH + @"\" + SType.MSPath + @"default" + this.GetSettingsExtension(this.deviceFamily);

                        string userPath = tmpPath + @"\" + SettingsVelnoTra;

                        Directory.CreateDirectory(tmpPath);
                        // overwrite is true, but the copy only happens when there was no settings
                        // file, so user edits are never replaced here.
                        File.Copy(defaultPath, userPath, true);
                    }

                    // Settings are read from the device folder after any seeding, so this read
                    // always has a file to open when the copy succeeded.
                    settings.DeSerializeCollection(tmpPath, SettingsVelnoTra, this.deviceFamily);

                    // The license flags come from the device after deserialization, so what the
                    // device reports is what SetUIMode later acts on.
                    this.settings.IsSystemDongled = rfmDevice.IsDongled;
                    this.settings.IsSystemDongledTemp = rfmDevice.IsDongledTemp;

                    // The message is shown when the device reports a temporary license flag but
                    // not the dongled flag.
                    if (!settings.IsSystemDongled && settings.IsSystemDongledTemp)
                    {
                        MessageBox.Show("Temporary license has expired");
                    }
                }
                else
                {
                    // With no device the settings are read from the application's MSPath folder,
                    // and the system is marked as not dongled.
                    settings.DeSerializeCollection(SType.APP_PATH + @"\" + SType.MSPath, SettingsVelnoTra, this.deviceFamily);
                    this.settings.IsSystemDongled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Settings could not be loaded: " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the VSB/QAM settings dialog on copies of the current references and applies
        /// whatever changed. The outcomes are checked in order: channel plan changed, retune
        /// needed, then OK with neither.
        /// </summary>
        private void RetrieveSettings8VSB()
        {
            // The plan name is remembered before the dialog so a reload can tell whether the same
            // plan was kept.
            string oldChannelPlan      = settings.CurrentPlan;
            m_VsbQamDialog             = new SettingsVsbQamDialog(rfmDevice);
            m_VsbQamDialog.ClientSettings = clientSettings;
            m_VsbQamDialog.Settings    = settings;
            m_VsbQamDialog.FilesystemUtilReference = remoteIO;
            m_VsbQamDialog.currentChannel = currentChannel;
            Cursor.Current             = Cursors.WaitCursor;
            DialogResult  dlgResult    = m_VsbQamDialog.ShowDialog();
            Console.Write(m_VsbQamDialog.IsOpen);

            // Settings are taken back from the dialog whatever the result, so changes it made are
            // kept even on Cancel; client settings are taken only on OK.
            settings                      = m_VsbQamDialog.Settings;

            if (dlgResult == DialogResult.OK)
            {
                clientSettings                  = m_VsbQamDialog.ClientSettings;
                this.UpdateGlobalSettings();
            }

            if (m_VsbQamDialog.ChannelPlanChanged)
            {
                // After reloading the plan, the current channel is reselected when the plan name
                // is unchanged; with a different plan the first channel is selected instead.
                LoadChannelPlan();

                if (oldChannelPlan == settings.CurrentPlan)
                {
                    SetChannel(currentChannel);
                }
                else
                {
                    SetChannel();
                }
            }
            else if (m_VsbQamDialog.ChannelRetuneNeeded)
            {
                // A retune goes through SetChannel, which calls the status bar handler.
                SetChannel(currentChannel);
            }
            else if (dlgResult == DialogResult.OK)
            {
                // When only limits or similar settings changed, the gauges and managers are
                // updated without reselecting the channel.
                ApplyChannelSettings();
            }

            Cursor.Current                = Cursors.Default;
        }

        /// <summary>
        /// COFDM counterpart of RetrieveSettings8VSB with the same order of checks; the device is
        /// passed through the Device property rather than the constructor.
        /// </summary>
        private void RetrieveSettingsCOFDM()
        {
            string oldChannelPlan       = settings.CurrentPlan;
            m_CofdmDialog               = new SettingsCofdmDialog();
            m_CofdmDialog.ClientSettings = clientSettings;
            m_CofdmDialog.Device        = rfmDevice;
            m_CofdmDialog.Settings      = settings;
            m_CofdmDialog.FilesystemUtilReference = remoteIO;
            m_CofdmDialog.currentChannel = currentChannel;
            Cursor.Current              = Cursors.WaitCursor;
            DialogResult dlgResult      = m_CofdmDialog.ShowDialog();

            // As with the VSB dialog, settings come back even when the dialog is cancelled, and
            // client settings only on OK.
            settings                    = m_CofdmDialog.Settings;

            if (dlgResult == DialogResult.OK)
            {
                clientSettings                  = m_CofdmDialog.ClientSettings;
                this.UpdateGlobalSettings();
            }            
            if (m_CofdmDialog.ChannelPlanChanged)
            {
                LoadChannelPlan();

                if (oldChannelPlan == settings.CurrentPlan)
                {
                    SetChannel(currentChannel);
                }
                else
                {
                    SetChannel();
                }
            }
            else if (m_CofdmDialog.ChannelRetuneNeeded)
            {
                SetChannel(currentChannel);
            }
            else if (dlgResult == DialogResult.OK)
            {
                ApplyChannelSettings();
            }

            Cursor.Current              = Cursors.Default;
        }

        /// <summary>
        /// Pushes units, test point mode, logging and alarm options from settings and
        /// clientSettings into the shared managers and the two histograms.
        /// </summary>
        private void UpdateGlobalSettings()
        {
            // Measurement.Units is set first because the histograms below read it for their
            // display units.
            Measurement.Units                   = settings.LimitMeasureUnits;
            TestPointModeManager.Offset         = this.clientSettings.TestPointOffset;
            TestPointModeManager.Enabled        = this.clientSettings.TestPointModeEnabled;
            // The log configuration and path are set before logging is enabled, so logging starts
            // with the new values.
            logs.Log                            = settings.logSettings;
            logs.LogPath                        = this.GetClientLogPath();
            logs.Enabled                        = settings.logSettings.LogEnabled;

            alarms.LogPath                      = this.GetClientLogPath();
            alarms.Enabled                      = settings.alarmSettings.Enabled;
            Histogram1.DisplayUnitsMode = Measurement.Units;
            Histogram2.DisplayUnitsMode = Measurement.Units;
        }

        /// <summary>
        /// Sets the channel level gauge to a fixed range of -88.75 to 6.25 (a 95 unit span) in the
        /// current measurement units and loads its limits from thresholder[0] of the given mode.
        /// </summary>
        public void AdjustChannelLevelThresholds(int modeIndex)
        {
            double floor    = -88.75;
            double max      = 6.25;

            // Limits are changed only while alarm reporting is suspended, the same bracket used
            // for every gauge in this file.
            vwbChannelLevel.SuspendAlarmReporting();
            vwbChannelLevel.MeasurementUnits    = Measurement.Units;
            vwbChannelLevel.Unit                = VelnoTra.Tools.GetEnumDescription((object)Measurement.Units);
            vwbChannelLevel.RangeMax            = max;
            vwbChannelLevel.RangeMin            = floor;
            vwbChannelLevel.Floor               = floor;
            vwbChannelLevel.LimitLowFail        = settings.thresholds[modeIndex].thresholder[0].LowFail;
            // The gauge's pass limits take the warn values: LowWarn becomes LimitLowPass and
            // UpperWarn becomes LimitHighPass.
            vwbChannelLevel.LimitLowPass        = settings.thresholds[modeIndex].thresholder[0].LowWarn;
            vwbChannelLevel.LimitHighPass       = settings.thresholds[modeIndex].thresholder[0].UpperWarn;
            vwbChannelLevel.LimitHighFail       = settings.thresholds[modeIndex].thresholder[0].UpperFail;
            vwbChannelLevel.ResumeAlarmReporting();
        }

        /// <summary>
        /// Loads the MER limits from thresholder[2] into the three MER gauges in dB. The device
        /// offset is added to the low limits only; for example, LowFail 20 with Offset 1.5 gives
        /// 21.5, while the upper limits are used unchanged. rfmDevice must not be null here.
        /// </summary>
        public void AdjustMerThresholds(int modeIndex)
        {
            vwbMer.SuspendAlarmReporting();
            vwbMer.MeasurementUnits = SType.LevelMeasurementUnits.dB;
            vwbMer.LimitLowFail     = settings.thresholds[modeIndex].thresholder[2].LowFail + rfmDevice.Offset;
            vwbMer.LimitLowPass     = settings.thresholds[modeIndex].thresholder[2].LowWarn + rfmDevice.Offset;
            vwbMer.LimitHighPass    = settings.thresholds[modeIndex].thresholder[2].UpperWarn;
            vwbMer.LimitHighFail    = settings.thresholds[modeIndex].thresholder[2].UpperFail;
            vwbMer.ResumeAlarmReporting();
            vwbMer1.SuspendAlarmReporting();
            vwbMer1.MeasurementUnits = SType.LevelMeasurementUnits.dB;
            vwbMer1.LimitLowFail     = settings.thresholds[modeIndex].thresholder[2].LowFail + rfmDevice.Offset;
            vwbMer1.LimitLowPass     = settings.thresholds[modeIndex].thresholder[2].LowWarn + rfmDevice.Offset;
            vwbMer1.LimitHighPass    = settings.thresholds[modeIndex].thresholder[2].UpperWarn;
            vwbMer1.LimitHighFail    = settings.thresholds[modeIndex].thresholder[2].UpperFail;
            vwbMer1.ResumeAlarmReporting();
            vwbMer2.SuspendAlarmReporting();
            vwbMer2.MeasurementUnits = SType.LevelMeasurementUnits.dB;
            vwbMer2.LimitLowFail     = settings.thresholds[modeIndex].thresholder[2].LowFail + rfmDevice.Offset;
            vwbMer2.LimitLowPass     = settings.thresholds[modeIndex].thresholder[2].LowWarn + rfmDevice.Offset;
            vwbMer2.LimitHighPass    = settings.thresholds[modeIndex].thresholder[2].UpperWarn;
            vwbMer2.LimitHighFail    = settings.thresholds[modeIndex].thresholder[2].UpperFail;
            vwbMer2.ResumeAlarmReporting();
        }

        /// <summary>
        /// Reloads every gauge's limits, the alarm thresholds, the noise frequency, the BER time
        /// windows and the status bar options for the current channel's modulation mode. It does
        /// nothing when there is no current channel or when the mode index is not below the number
        /// of threshold sets.
        /// </summary>
        private void ApplyChannelSettings()
        {
            if (currentChannel != null)
            {
                int modeIndex = DemodModeManager.GetIndex(currentChannel.ModulationType);

                if (modeIndex < settings.thresholds.Length)
                {
                    // thresholder[4] feeds the first BER gauge and thresholder[5] the second; only
                    // their upper warn and fail values are used.
                    VelnoTra.Settings.Thresholds.Threshold tmpMer = settings.thresholds[modeIndex].thresholder[4];
                    double thresholdMerWarn     = tmpMer.UpperWarn;
                    double thresholdMerFail     = tmpMer.UpperFail;

                    VelnoTra.Settings.Thresholds.Threshold tmpMargin = settings.thresholds[modeIndex].thresholder[5];
                    double thresholdMarginWarn  = tmpMargin.UpperWarn;
                    double thresholdMarginFail  = tmpMargin.UpperFail;

                    // Alarm status is reset before any limits change, so alarms raised under the
                    // previous limits are cleared first.
                    alarms.ResetAlarmStatus();
                    
                    AdjustChannelLevelThresholds(modeIndex);
                    AdjustMerThresholds(modeIndex);

                    vwbMargin.SuspendAlarmReporting();
                    vwbMargin.MeasurementUnits  = SType.LevelMeasurementUnits.dB;
                    vwbMargin.LimitLowFail      = settings.thresholds[modeIndex].thresholder[3].LowFail;
                    vwbMargin.LimitLowPass      = settings.thresholds[modeIndex].thresholder[3].LowWarn;
                    // The margin gauges have their upper limits fixed at 100 dB, so only the low
                    // limits from thresholder[3] can trigger them.
                    vwbMargin.LimitHighPass     = 100.0;
                    vwbMargin.LimitHighFail     = 100.0;
                    vwbMargin.ResumeAlarmReporting();
                    vwbMargin1.SuspendAlarmReporting();
                    vwbMargin1.MeasurementUnits  = SType.LevelMeasurementUnits.dB;
                    vwbMargin1.LimitLowFail      = settings.thresholds[modeIndex].thresholder[3].LowFail;
                    vwbMargin1.LimitLowPass      = settings.thresholds[modeIndex].thresholder[3].LowWarn;
                    vwbMargin1.LimitHighPass     = 100;
                    vwbMargin1.LimitHighFail     = 100;
                    vwbMargin1.ResumeAlarmReporting();
                    vwbMargin2.SuspendAlarmReporting();
                    vwbMargin2.MeasurementUnits  = SType.LevelMeasurementUnits.dB;
                    vwbMargin2.LimitLowFail      = settings.thresholds[modeIndex].thresholder[3].LowFail;
                    vwbMargin2.LimitLowPass      = settings.thresholds[modeIndex].thresholder[3].LowWarn;
                    vwbMargin2.LimitHighPass     = 100;
                    vwbMargin2.LimitHighFail     = 100;
                    vwbMargin2.ResumeAlarmReporting();

                    vwbEvm.SuspendAlarmReporting();
                    // EVM limits come from thresholder[1] and are shown in percent RMS on all
                    // three EVM gauges.
                    vwbEvm.MeasurementUnits      = SType.LevelMeasurementUnits.pRMS;
                    vwbEvm.LimitLowFail          = settings.thresholds[modeIndex].thresholder[1].LowFail;
                    vwbEvm.LimitLowPass          = settings.thresholds[modeIndex].thresholder[1].LowWarn;
                    vwbEvm.LimitHighPass         = settings.thresholds[modeIndex].thresholder[1].UpperWarn;
                    vwbEvm.LimitHighFail         = settings.thresholds[modeIndex].thresholder[1].UpperFail;
                    vwbEvm.ResumeAlarmReporting();
                    vwbEvm1.SuspendAlarmReporting();
                    vwbEvm1.MeasurementUnits     = SType.LevelMeasurementUnits.pRMS;
                    vwbEvm1.LimitLowFail         = settings.thresholds[modeIndex].thresholder[1].LowFail;
                    vwbEvm1.LimitLowPass         = settings.thresholds[modeIndex].thresholder[1].LowWarn;
                    vwbEvm1.LimitHighPass        = settings.thresholds[modeIndex].thresholder[1].UpperWarn;
                    vwbEvm1.LimitHighFail        = settings.thresholds[modeIndex].thresholder[1].UpperFail;
                    vwbEvm1.ResumeAlarmReporting();
                    vwbEvm2.SuspendAlarmReporting();
                    vwbEvm2.MeasurementUnits     = SType.LevelMeasurementUnits.pRMS;
                    vwbEvm2.LimitLowFail         = settings.thresholds[modeIndex].thresholder[1].LowFail;
                    vwbEvm2.LimitLowPass         = settings.thresholds[modeIndex].thresholder[1].LowWarn;
                    vwbEvm2.LimitHighPass        = settings.thresholds[modeIndex].thresholder[1].UpperWarn;
                    vwbEvm2.LimitHighFail        = settings.thresholds[modeIndex].thresholder[1].UpperFail;
                    vwbEvm2.ResumeAlarmReporting();
                    beBer1.SuspendAlarmReporting();
                    beBer1.ThresholdWarn         = thresholdMerWarn;
                    beBer1.ThresholdFail         = thresholdMerFail;
                    beBer1.ResumeAlarmReporting();
                    beBer2.SuspendAlarmReporting();
                    beBer2.ThresholdWarn         = thresholdMarginWarn;
                    beBer2.ThresholdFail         = thresholdMarginFail;
                    beBer2.ResumeAlarmReporting();
                    bePER.SuspendAlarmReporting();
                    // Packet error limits come from thresholder[6] and errored seconds from
                    // thresholder[7].
                    bePER.ThresholdWarn          = settings.thresholds[modeIndex].thresholder[6].UpperWarn;
                    bePER.ThresholdFail          = settings.thresholds[modeIndex].thresholder[6].UpperFail;
                    bePER.ResumeAlarmReporting();
                    beErrorSec.SuspendAlarmReporting();
                    beErrorSec.ThresholdWarn     = settings.thresholds[modeIndex].thresholder[7].UpperWarn;
                    beErrorSec.ThresholdFail     = settings.thresholds[modeIndex].thresholder[7].UpperFail;
                    beErrorSec.ResumeAlarmReporting();

                    // PN23, burst errored seconds and pilot level are set up only for the
                    // QamVsb1GHz family, using thresholder[9], thresholder[8] and thresholder[10].
                    if (this.deviceFamily == SType.DeviceFamily.QamVsb1GHz)
                    {
                        VelnoTra.Settings.Thresholds.Threshold tmpCer = settings.thresholds[modeIndex].thresholder[9];
                        double thresholdCerWarn         = tmpCer.UpperWarn;
                        double thresholdCerFail         = tmpCer.UpperFail;
                        bePN23.SuspendAlarmReporting();
                        bePN23.ThresholdWarn            = thresholdCerWarn;
                        bePN23.ThresholdFail            = thresholdCerFail;
                        bePN23.ResumeAlarmReporting();
                        beBurstES.SuspendAlarmReporting();
                        beBurstES.ThresholdWarn         = settings.thresholds[modeIndex].thresholder[8].UpperWarn;
                        beBurstES.ThresholdFail         = settings.thresholds[modeIndex].thresholder[8].UpperFail;
                        beBurstES.ResumeAlarmReporting();
                        vwbPilotLevel.SuspendAlarmReporting();
                        // The pilot level gauge goes up to 100 dBc for NTSC channels and 50 dBc
                        // for the rest.
                        if (currentChannel.ModulationType == SType.ModulationType.Ntsc)
                        {
                            this.vwbPilotLevel.RangeMax     = 100.0;
                        }
                        else
                        {
                            this.vwbPilotLevel.RangeMax          = 50.0;
                        }
                        this.vwbPilotLevel.MeasurementUnits  = SType.LevelMeasurementUnits.dBc;
                        this.vwbPilotLevel.LimitLowFail      = settings.thresholds[modeIndex].thresholder[10].LowFail;
                        this.vwbPilotLevel.LimitLowPass      = settings.thresholds[modeIndex].thresholder[10].LowWarn;
                        this.vwbPilotLevel.LimitHighPass     = settings.thresholds[modeIndex].thresholder[10].UpperWarn;
                        this.vwbPilotLevel.LimitHighFail     = settings.thresholds[modeIndex].thresholder[10].UpperFail;
                        vwbPilotLevel.ResumeAlarmReporting();
                    }

                    // The alarm manager's thresholds are filled only when none are set yet, so
                    // later calls leave them as they are. They start as a clone of the current
                    // mode's set, with the level limits copied again from the same set.
                    if (alarms.AlarmThresholds == null)
                    {
                        alarms.AlarmThresholds = (VelnoTra.Settings.Thresholds)settings.thresholds[DemodModeManager.GetIndex(currentChannel.ModulationType)].Clone();
                        alarms.AlarmThresholds.thresholder[0].LowFail = settings.thresholds[modeIndex].thresholder[0].LowFail;
                        alarms.AlarmThresholds.thresholder[0].LowWarn = settings.thresholds[modeIndex].thresholder[0].LowWarn;
                        alarms.AlarmThresholds.thresholder[0].UpperWarn = settings.thresholds[modeIndex].thresholder[0].UpperWarn;
                        alarms.AlarmThresholds.thresholder[0].UpperFail = settings.thresholds[modeIndex].thresholder[0].UpperFail;

                        // For COFDM the MER low limits are taken from the gauge, so they include
                        // the device offset added in AdjustMerThresholds; that call comes earlier
                        // in this method.
                        if (deviceFamily == SType.DeviceFamily.Cofdm)
                        {
                            alarms.AlarmThresholds.thresholder[2].LowFail = vwbMer.LimitLowFail;
                            alarms.AlarmThresholds.thresholder[2].LowWarn = vwbMer.LimitLowPass;
                        }
                    }

                    if (mainChannelPlan != null)
                    {
                        // A nonzero carrier value from the plan replaces the cached noise
                        // frequency; a zero keeps the previous one. For example, after 57 was
                        // cached, a plan reporting 0 still gives the poller 57.
                        int exactCarrierSignal = mainChannelPlan.CarrierSignal;

                        if (exactCarrierSignal != 0)
                        {
                            noiseFreqCache = exactCarrierSignal;
                        }

                        mainPoller.NoiseFrequency = noiseFreqCache;
                    }

                    if (berManager != null)
                    {
                        // Time collections 0 to 3 give the pre-FEC, post-FEC, PER and errored
                        // second windows, and each is passed both to the BER manager and to the
                        // matching gauge.
                        berManager.WindowTimePreFec = settings.BerSettings.TimeCollections[0].BerTimeObjects;
                        berManager.WindowTimePostFec = settings.BerSettings.TimeCollections[1].BerTimeObjects;
                        berManager.WindowTimePer = settings.BerSettings.TimeCollections[2].BerTimeObjects;
                        berManager.WindowTimeErrSec = settings.BerSettings.TimeCollections[3].BerTimeObjects;
                        beBer1.SetWindowTimeSpan(settings.BerSettings.TimeCollections[0].BerTimeObjects);
                        beBer2.SetWindowTimeSpan(settings.BerSettings.TimeCollections[1].BerTimeObjects);
                        bePER.SetWindowTimeSpan(settings.BerSettings.TimeCollections[2].BerTimeObjects);
                        beErrorSec.SetWindowTimeSpan(settings.BerSettings.TimeCollections[3].BerTimeObjects);

                        if (deviceFamily == SType.DeviceFamily.QamVsb1GHz)
                        {
                            // QamVsb1GHz also uses collection 5 for PN23 and collection 4 for
                            // burst errored seconds; the burst error count is cast to short.
                            berManager.WindowTimePN23 = settings.BerSettings.TimeCollections[5].BerTimeObjects;
                            berManager.WindowTimeBurstES = settings.BerSettings.TimeCollections[4].BerTimeObjects;
                            berManager.BurstErrs = (short)settings.BerSettings.BurstErrorCount;
                            bePN23.SetWindowTimeSpan(settings.BerSettings.TimeCollections[5].BerTimeObjects);
                            beBurstES.SetWindowTimeSpan(settings.BerSettings.TimeCollections[4].BerTimeObjects);
                        }
                    }

                    // Stream selection and options are cleared for every channel, so the profile
                    // list below appears only for DVB-T2 on a COFDM device.
                    sbStatusBar.ClearStreamSelection();
                    sbStatusBar.ClearOptions();

                    if (deviceFamily == SType.DeviceFamily.Cofdm && currentChannel.ModulationType == SType.ModulationType.DvbT2)
                    {
                        // The additional device settings are cast with as, so a different type
                        // reaches SetOfdmDeviceSettings as null.
                        VelnoTra.Settings.CofdmDeviceSettings cofdmDevSettings =
                            additionalDeviceSettings as VelnoTra.Settings.CofdmDeviceSettings;

                        SetOfdmDeviceSettings(cofdmDevSettings);

                        // The options list holds the descriptions of the Base and Lite profiles,
                        // in that order.
                        List<string> selectionList = new List<string>(new string[] { VelnoTra.Tools.GetEnumDescription((object)SType.Profile.Base), 
                                                                                      VelnoTra.Tools.GetEnumDescription((object)SType.Profile.Lite) });
                        sbStatusBar.SetOptionsList(selectionList);
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object[])")]
        private void CaptureScreen()
        {
            // The default file name is the local time as month, day and two-digit year, then
            // 12-hour time and AM or PM, with hyphens instead of colons, which Windows file names
            // do not allow.
            string filename = DateTime.Now.ToString("MM-dd-yy - hh-mm-ss tt", SType.VelnoTraCulture);

            Bitmap bmp = new Bitmap(this.Width, this.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmp);

            // CopyFromScreen copies whatever is on screen inside the form's bounds, so windows
            // covering the form show up in the image too.
            g.CopyFromScreen(this.Bounds.X, this.Bounds.Y, 0, 0, this.Size, CopyPixelOperation.SourceCopy);

            SaveFileDialog save = new SaveFileDialog();
            save.Filter = String.Format(SType.VelnoTraCulture, "JPEG Snapshots (*{0})|*{0}|PNG Snapshots (*{1})|*{1}", ".jpg", ".png");
            save.FileName = filename;
            // FilterIndex is 1-based, so 2 makes PNG the preselected type.
            save.FilterIndex = 2;
            if (save.ShowDialog() == DialogResult.OK)
            {
                // The format follows the chosen filter, not the extension typed in the file name:
                // filter 1 saves as JPEG, and any other choice saves as PNG.
                if (save.FilterIndex == 1)
                {
                    bmp.Save(save.FileName, ImageFormat.Jpeg);
                }
                else
                {
                    bmp.Save(save.FileName, ImageFormat.Png);
                }
            }
        }

        #endregion

        #endregion
    }
}
