/*
 * Drives the main form's reaction to the current channel and keeps a per-alarm pass/fail record
 * for the master alarm display. On the form side, SetChannelUIMode chooses one of three layouts:
 * NTSC, the cable QAM group, or everything else including a null channel. In each it sets
 * captions, the enabled and toggle state of the meters and BER displays, histogram types, and
 * which poller drawing flags are on. Small handlers retune DVB-T2 channels when the status bar
 * profile changes, block the spectrum tab until a device and channel exist, and disconnect on
 * system suspend. MasterAlarms must be given an alarm count through Initialize before its arrays
 * exist. Each threshold event then updates one flag, appends a CSV row to a daily log only when
 * that flag changes, and pushes the combined status to the display.
 */
using System;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using VelnoTra.Components;
using VelnoTra.Components.Shared;
using VelnoTra.Devices;
using VelnoTra.Settings;
using DemodType = VelnoTra.Settings.Types.DemodType;
using DeviceFamily = VelnoTra.Settings.Types.DeviceFamily;
using HistogramType = VelnoTra.Settings.Types.HistogramType;
using ModulationType = VelnoTra.Settings.Types.ModulationType;
using Profile = VelnoTra.Settings.Types.Profile;
using SpectrumMode = VelnoTra.Settings.Types.SpectrumMode;

namespace VelnoTra
{
    /// <summary>
    /// MainForm file.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Common Declarations

        /// <summary>
        /// Delegate types with fixed parameter shapes: SetValue1 to SetValue4 take one to four
        /// untyped object arguments, SetValues1 takes a short array, and SetValues2 takes two
        /// double arrays.
        /// </summary>
        private delegate void ConnectNoPromptHandler();
        public delegate void DisableEqHandler(bool disableEq);
        public delegate void DrawConstellationData(short[] intIQData);
        public delegate void DrawImpulseResponseData(double[] Delays, double[] Powers);
        public delegate bool SetChannelByService(Channel channel);
        private delegate void SetChannelHandler();
        public delegate void SetDualValues(short[] value, int value1);
        public delegate void SetOhmMode(bool value);
        public delegate void SetSpectrumMode(SpectrumMode mode, bool startScan);
        public delegate void SetValue1(object value);
        public delegate void SetValue2(object value, object value1);
        public delegate void SetValue3(object value, object value1, object value2);
        public delegate void SetValue4(object value, object value1, object value2, object value3);
        public delegate void SetValues1(short[] value);
        public delegate void SetValues2(double[] value1, double[] value2);

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised when the option in the status bar channel selector is changed.
        /// </summary>
        private void sbStatusBar_OptionChanged(Object sender, EventArgs e)
        {
            // Only DVB-T2 channels have a profile to switch, so other modulation types, or a null
            // option or channel, leave everything untouched. The cast below relies on a DVB-T2
            // channel carrying Dvbt2ChannelSettings.
            if (sbStatusBar.Option != null && currentChannel != null &&
                currentChannel.ModulationType == ModulationType.DvbT2)
            {
                // The option is matched by its exact display text. Any other string leaves the
                // profile as it was, but the channel is still retuned below.
                switch (sbStatusBar.Option)
                {
                    case "Base Profile":

                        ((Dvbt2ChannelSettings)currentChannel.ChannelSettings).Profile = Profile.Base;
                        break;

                    case "Lite Profile":

                        ((Dvbt2ChannelSettings)currentChannel.ChannelSettings).Profile = Profile.Lite;
                        break;
                }

                // Retunes with the profile just written, so the device picks up the change at
                // once.
                rfmDevice.TuneChannel(currentChannel, false);
            }
        }

        /// <summary>
        /// Keeps the impulse response graph filling its panel.
        /// </summary>
        private void pnlImpulse_Resize(object sender, EventArgs e)
        {
            // Pins the graph to the panel's origin and copies the panel's size, so the graph
            // covers the whole panel after every resize.
            ImpulseResponse.Top = 0;
            ImpulseResponse.Left = 0;
            ImpulseResponse.Height = pnlImpulse.Height;
            ImpulseResponse.Width = pnlImpulse.Width;
        }

        /// <summary>
        /// Prevents the spectrum tab from being selected without a device and channel.
        /// </summary>
        private void tcTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Only the spectrum tab is guarded; every other tab can always be selected.
            if (e.TabPage != null && e.TabPage == tbSpectrumDetail)
            {
                // Cancelling leaves the previous tab selected, so the spectrum view never opens
                // without both a device and a channel to work with.
                if (rfmDevice == null || currentChannel == null)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Restarts the BER reset timer when leaving the spectrum tab.
        /// </summary>
        private void tcTabControl_Deselected(object sender, TabControlEventArgs e)
        {
            // Applies only to the DTU_236A model and only while the record button is disabled.
            // Leaving the spectrum tab under any other conditions does nothing here.
            if (e.TabPage != null && e.TabPage == tbSpectrumDetail &&
                rfmDevice != null && rfmDevice.DeviceModel == DemodType.DTU_236A &&
                !tbbRecord.Enabled)
            {
                // BER collection is paused first, and Stop followed by Start makes the reset timer
                // begin a full interval afresh instead of continuing its current countdown.
                berManager.Sleep = true;
                BerResetTimer.Stop();
                BerResetTimer.Start();
            }
        }

        #endregion

        /// <summary>
        /// Gets the current channel.
        /// </summary>
        public Channel GetCurrentChannel()
        {
            // Returns the form's channel field as it stands, which is null until a channel has
            // been chosen.
            return currentChannel;
        }

        #region UI Controller

        /// <summary>
        /// Changes the UI appearance for the specified channel type.
        /// </summary>
        /// <param name="currentChannel">The current channel.</param>
        private void SetChannelUIMode(ref Channel currentChannel)
        {
            // Inside this method the ref parameter hides the form field of the same name, so every
            // test below reads the channel passed in. NTSC takes the analog layout, the long list
            // of cable QAM types takes the second branch, and any other type or a null channel
            // falls to the final branch.
            if (currentChannel != null &&
                currentChannel.ModulationType == ModulationType.Ntsc)
            {
                // For analog channels the two level meters are relabelled to show video level and
                // C/N ratio, and their readings are cleared to 0.0.
                vwbChannelLevel.Text = "Video Level";
                vwbChannelLevel.lblDisplayValue.Text = "0.0";

                vwbPilotLevel.Text = "C/N Ratio";
                vwbPilotLevel.lblDisplayValue.Text = "0.0";

                // Every poller drawing flag is cleared, because the lock, symbol, impulse and
                // spectrum views have nothing to show for an analog channel.
                mainPoller.DrawLocks = false;
                mainPoller.DrawSymbolData = false;
                mainPoller.DrawImpulseResponse = false;
                mainPoller.DrawOnlineSpectrumData = false;

                // BER collection and recording are turned off for NTSC whether or not this is the
                // free version.
                berManager.Enabled = false;
                tbbRecord.Enabled = false;

                // The digital plots are cleared so data from the previous channel does not stay on
                // screen.
                ConstellationDiagram.Clear();
                EyeDiagram.Clear();
                MultiPathEchoProfile.Clear();

                // The measurement controls are only adjusted outside the free version. In the free
                // version the analog branch changes only captions, poller flags, recording and the
                // status bar locks.
                if (!isFreeVersion)
                {
                    gbEvmMerMargin.Enabled = false;
                    gbBer.Enabled = false;

                    vwbMer.Toggle = false;
                    vwbMargin.Toggle = false;
                    vwbEvm.Toggle = false;
                    vwbMer1.Toggle = false;
                    vwbMargin1.Toggle = false;
                    vwbEvm1.Toggle = false;
                    vwbMer2.Toggle = false;
                    vwbMargin2.Toggle = false;
                    vwbEvm2.Toggle = false;
                    vwbPilotLevel.Visible = true;
                    vwbPilotLevel.Enabled = true;
                    beBer1.Toggle = false;
                    beBer2.Toggle = false;
                    bePER.Toggle = false;
                    beErrorSec.Toggle = false;

                    beBurstES.Toggle = false;
                    bePN23.Toggle = false;

                    tbModulationDetail.Enabled = false;
                    tbMultipathDetail.Enabled = false;

                    // The histograms are locked to the two analog quantities, with their menus
                    // disabled so the user cannot switch them to digital measurements.
                    Histogram1.MenuEnabled = false;
                    Histogram1.HistogramType = HistogramType.VideoCarrierLevel;
                    Histogram2.MenuEnabled = false;
                    Histogram2.HistogramType = HistogramType.CNRatio;

                    berManager.Sleep = true;
                }

                // Lock indicators are disabled for analog channels, whatever the version.
                sbStatusBar.DisableLocks = true;
            }
            else
            {
                if (currentChannel != null &&
                (currentChannel.ModulationType == ModulationType.DvbC ||
                currentChannel.ModulationType == ModulationType.Qam64B ||
                currentChannel.ModulationType == ModulationType.Qam256B ||
                currentChannel.ModulationType == ModulationType.Qam256A ||
                currentChannel.ModulationType == ModulationType.Qam128A ||
                currentChannel.ModulationType == ModulationType.Qam64A ||
                currentChannel.ModulationType == ModulationType.Qam32A ||
                currentChannel.ModulationType == ModulationType.Qam16A ||
                currentChannel.ModulationType == ModulationType.Qam256C ||
                currentChannel.ModulationType == ModulationType.Qam64C ||
                currentChannel.ModulationType == ModulationType.Qam16C ||
                currentChannel.ModulationType == ModulationType.Qam32C ||
                currentChannel.ModulationType == ModulationType.Qam128C))
                {
                    // Cable QAM channels start from the generic level captions and PreFEC/PostFEC
                    // BER captions. The COFDM block below may then override the BER captions.
                    vwbChannelLevel.Text = "Level";
                    vwbChannelLevel.lblDisplayValue.Text = "0.0";

                    vwbPilotLevel.Text = "Pilot Level";
                    vwbPilotLevel.lblDisplayValue.Text = "0.0";

                    beBer1.Text = "BER 1 - PreFEC";
                    beBer2.Text = "BER 2 - PostFEC";

                    // On COFDM devices the BER captions and the visibility of the second BER
                    // display depend on the modulation. On other devices the generic captions stay
                    // and beBer2's visibility is left as it was.
                    if (deviceFamily == DeviceFamily.Cofdm)
                    {
                        // Example: a DvbC channel on a COFDM device is captioned PreRS/PostFEC
                        // with beBer2 hidden. Annex A QAM keeps the generic captions but also
                        // hides beBer2, and any other type shows it.
                        switch (currentChannel.ModulationType)
                        {
                            case ModulationType.IsdbT:
                                beBer1.Text = "BER 1 - B PreRS";
                                beBer2.Text = "BER 2 - PostFEC";
                                beBer2.Hide();
                                break;

                            case ModulationType.DvbC2:
                                beBer1.Text = "BER 1 - PreBCH";
                                beBer2.Text = "BER 2 - PostBCH";
                                beBer2.Show();
                                break;

                            case ModulationType.DvbC:
                                beBer1.Text = "BER 1 - PreRS";
                                beBer2.Text = "BER 2 - PostFEC";
                                beBer2.Hide();
                                break;

                            case ModulationType.Qam16A:
                            case ModulationType.Qam32A:
                            case ModulationType.Qam64A:
                            case ModulationType.Qam128A:
                            case ModulationType.Qam256A:
                                beBer2.Hide();
                                break;

                            default:
                                beBer2.Show();
                                break;
                        }
                    }

                    // Recording is allowed for every digital channel, including in the free
                    // version.
                    tbbRecord.Enabled = true;

                    if (!isFreeVersion)
                    {
                        berManager.Enabled = true;
                        gbEvmMerMargin.Enabled = true;
                        gbBer.Enabled = true;

                        vwbMer.Toggle = true;
                        vwbMargin.Toggle = true;
                        vwbEvm.Toggle = true;
                        vwbMer1.Toggle = true;
                        vwbMargin1.Toggle = true;
                        vwbEvm1.Toggle = true;
                        vwbMer2.Toggle = true;
                        vwbMargin2.Toggle = true;
                        vwbEvm2.Toggle = true;
                        beBer1.Toggle = true;
                        beBer2.Toggle = true;
                        bePER.Toggle = true;
                        beErrorSec.Toggle = true;
                        beBurstES.Toggle = true;
                        bePN23.Toggle = true;

                        tbModulationDetail.Enabled = true;
                        tbImpulseResponse.Enabled = true;
                        tbMultipathDetail.Enabled = true;

                        Histogram1.MenuEnabled = true;
                        Histogram1.HistogramType = HistogramType.RFLevel;
                        Histogram2.MenuEnabled = true;
                        Histogram2.HistogramType = HistogramType.Mer;

                        // COFDM devices hide the pilot, burst error-second and PN23 displays.
                        // Other devices show them, but the pilot meter is always disabled and
                        // untoggled for this cable group.
                        if (deviceFamily == DeviceFamily.Cofdm)
                        {
                            vwbPilotLevel.Visible = false;
                            beBurstES.Visible = false;
                            bePN23.Visible = false;
                        }
                        else
                        {
                            vwbPilotLevel.Visible = true;
                            beBurstES.Visible = true;
                            bePN23.Visible = true;
                        }
                        vwbPilotLevel.Enabled = false;
                        vwbPilotLevel.Toggle = false;

                        // Only the poller flag for the tab now on screen is switched on. The other
                        // drawing flags are not cleared here, so they keep their earlier values.
                        if (tcTabControl.SelectedTab == tbModulationDetail)
                        {
                            mainPoller.DrawSymbolData = true;
                        }
                        else if (tcTabControl.SelectedTab == tbImpulseResponse)
                        {
                            mainPoller.DrawImpulseResponse = true;
                        }
                        else if (tcTabControl.SelectedTab == tbMultipathDetail)
                        {
                            mainPoller.DrawOnlineSpectrumData = true;
                        }
                        // Wakes BER collection, which the NTSC layout or leaving the spectrum tab
                        // may have put to sleep.
                        berManager.Sleep = false;
                    }
                    // Lock drawing resumes on every tab except the modulation scheme tab. On that
                    // tab the locks keep whatever state they had.
                    if (tcTabControl.SelectedTab != tbModulationScheme)
                    {
                        sbStatusBar.DisableLocks = false;
                        mainPoller.DrawLocks = true;
                    }
                }
                else
                {
                    vwbChannelLevel.Text = "Level";
                    vwbChannelLevel.lblDisplayValue.Text = "0.0";

                    vwbPilotLevel.Text = "Pilot Level";
                    vwbPilotLevel.lblDisplayValue.Text = "0.0";

                    beBer1.Text = "BER 1 - PreFEC";
                    beBer2.Text = "BER 2 - PostFEC";

                    // A null channel also reaches this branch. It gets the generic captions, and
                    // the switch is skipped.
                    if (currentChannel != null)
                    {
                        // Types not listed here, such as ISDB-T on a non-COFDM path being absent,
                        // keep the generic captions set above. Any type without a case also leaves
                        // beBer2's visibility unchanged.
                        switch (currentChannel.ModulationType)
                        {
                            // Example: a DvbT2 channel gets PreLDPC/PreBCH captions with beBer2
                            // shown. On a COFDM device it then gets an EVM histogram below, with
                            // the pilot, burst and PN23 displays hidden.
                            case ModulationType.DvbT:
                                beBer1.Text = "BER 1 - PreVIT";
                                beBer2.Text = "BER 2 - PreRS";
                                beBer2.Show();
                                break;

                            case ModulationType.DvbT2:
                                beBer1.Text = "BER 1 - PreLDPC";
                                beBer2.Text = "BER 2 - PreBCH";
                                beBer2.Show();
                                break;

                            case ModulationType.DvbC:
                                beBer1.Text = "BER 1 - PreRS";
                                beBer2.Text = "BER 2 - PostFEC";
                                beBer2.Hide();
                                break;

                            case ModulationType.IsdbT:
                                beBer1.Text = "BER 1 - B PreRS";
                                beBer2.Text = "BER 2 - PostFEC";
                                beBer2.Hide();
                                break;

                            case ModulationType.DvbC2:
                                beBer1.Text = "BER 1 - PreBCH";
                                beBer2.Text = "BER 2 - PostBCH";
                                beBer2.Visible = true;
                                break;

                            case ModulationType.Qam16A:
                            case ModulationType.Qam32A:
                            case ModulationType.Qam64A:
                            case ModulationType.Qam128A:
                            case ModulationType.Qam256A:
                                beBer1.Text = "BER 1 - PreFEC";
                                beBer2.Text = "BER 2 - PostFEC";
                                beBer2.Hide();
                                break;

                        }
                    }

                    tbbRecord.Enabled = true;

                    if (!isFreeVersion)
                    {
                        berManager.Enabled = true;
                        gbEvmMerMargin.Enabled = true;
                        gbBer.Enabled = true;

                        vwbMer.Toggle = true;
                        vwbMargin.Toggle = true;
                        vwbEvm.Toggle = true;
                        vwbMer1.Toggle = true;
                        vwbMargin1.Toggle = true;
                        vwbEvm1.Toggle = true;
                        vwbMer2.Toggle = true;
                        vwbMargin2.Toggle = true;
                        vwbEvm2.Toggle = true;
                        beBer1.Toggle = true;
                        beBer2.Toggle = true;
                        bePER.Toggle = true;
                        beErrorSec.Toggle = true;
                        beBurstES.Toggle = true;
                        bePN23.Toggle = true;

                        tbModulationDetail.Enabled = true;
                        tbImpulseResponse.Enabled = true;
                        tbMultipathDetail.Enabled = true;

                        Histogram1.MenuEnabled = true;
                        Histogram1.HistogramType = HistogramType.RFLevel;
                        Histogram2.MenuEnabled = true;

                        // For this branch the second histogram's default also depends on the
                        // device family: EVM on COFDM devices and MER elsewhere. The pilot, burst
                        // and PN23 displays are fully shown and enabled, or fully hidden and
                        // disabled.
                        if (deviceFamily == DeviceFamily.Cofdm)
                        {
                            Histogram2.HistogramType = HistogramType.Evm;
                            vwbPilotLevel.Visible = false;
                            vwbPilotLevel.Enabled = false;
                            vwbPilotLevel.Toggle = false;

                            beBurstES.Visible = false;
                            beBurstES.Enabled = false;
                            beBurstES.Toggle = false;

                            bePN23.Visible = false;
                            bePN23.Enabled = false;
                            bePN23.Toggle = false;
                        }
                        else
                        {
                            Histogram2.HistogramType = HistogramType.Mer;
                            vwbPilotLevel.Visible = true;
                            vwbPilotLevel.Enabled = true;
                            vwbPilotLevel.Toggle = true;

                            beBurstES.Visible = true;
                            beBurstES.Enabled = true;
                            beBurstES.Toggle = true;

                            bePN23.Visible = true;
                            bePN23.Enabled = true;
                            bePN23.Toggle = true;
                        }

                        if (tcTabControl.SelectedTab == tbModulationDetail)
                        {
                            mainPoller.DrawSymbolData = true;
                        }
                        else if (tcTabControl.SelectedTab == tbImpulseResponse)
                        {
                            mainPoller.DrawImpulseResponse = true;
                        }
                        else if (tcTabControl.SelectedTab == tbMultipathDetail)
                        {
                            mainPoller.DrawOnlineSpectrumData = true;
                        }

                        // With no channel plan, or an empty one, the status bar is told there is
                        // no current channel.
                        if ((mainChannelPlan == null) || (mainChannelPlan.Count == 0) )
                        {
                            sbStatusBar.CurrentChannel = null;
                        }
                        berManager.Sleep = false;
                    }
                    if (tcTabControl.SelectedTab != tbModulationScheme)
                    {
                        sbStatusBar.DisableLocks = false;
                        mainPoller.DrawLocks = true;
                    }
                }
            }
        }

        #endregion

        #region System Events

        /// <summary>
        /// Raised when the system is going to be suspended
        /// </summary>
        private void SuspendWindowsEvent()
        {
            // Only an active connection is torn down, and nothing happens when the form is
            // disconnected.
            if (isConnected)
            {
                // The connect button is disabled and wasConnected is set before disconnecting, so
                // the earlier connection state is still known after DisconnectFromDevice runs.
                tbbConnect.Enabled = false;
                wasConnected = true;
                DisconnectFromDevice();
            }
        }

        #endregion        
    }

    /// <summary>
    /// MasterAlarms class.
    /// </summary>
    public class MasterAlarms
    {
        //for counting the master alarms
        private volatile bool[] singleAlarm = null;
        //keep track of last alarm state to reduce event log spam
        private volatile bool[] previousState = null;
        /// <summary>
        /// Display that receives the combined status after each reset and each threshold event.
        /// </summary>
        private MasterAlarmDisplay masterAlarmDisplay;
        /// <summary>
        /// Number of alarm slots. It is zero until Initialize sets it, and it bounds every loop and
        /// index check below.
        /// </summary>
        private int alarmCount;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="masterAlarmDisplay"></param>
        public MasterAlarms(MasterAlarmDisplay masterAlarmDisplay)
        {
            // An empty log path turns off CSV logging until a path is assigned, because
            // OnThresholdPassed skips writing when LogPath is null or empty.
            LogPath = "";
            this.masterAlarmDisplay = masterAlarmDisplay;
        }

        /// <summary>
        /// Gets or sets the channel
        /// </summary>
        public Channel Channel
        {
            // Channel whose number, frequency and modulation are written to each log row. Logging
            // is skipped while it is null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the thresholds
        /// </summary>
        public Thresholds AlarmThresholds
        {
            // Per-alarm settings indexed the same way as the alarm flags. A slot's Enabled flag
            // decides whether its transitions are tracked and logged.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the enabled state
        /// </summary>
        public bool Enabled
        {
            // Master switch for logging only. Alarm flags and the display indicator are still
            // updated while it is false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the log path
        /// </summary>
        public string LogPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the master alarm status
        /// </summary>
        public bool MasterAlarmIndicator
        {
            get
            {
                // Computed on every read, so it always reflects the current flags: true means no
                // alarm is failing.
                return GetAlarmStatus();
            }
        }

        /// <summary>
        /// Initializes the alarm status
        /// </summary>
        /// <param name="deviceType"></param>
        public void Initialize(DeviceFamily deviceType)
        {
            //determine how many alarms will have to be monitored
            if (deviceType == DeviceFamily.QamVsb1GHz)
            {
                // Device families other than these two leave alarmCount at its earlier value,
                // which is zero on first use. That gives empty arrays, so every event is ignored
                // and the status stays OK.
                alarmCount = Settings.Types.VSBQAM1GHZ_ALARMS_COUNT;
            }
            else if (deviceType == DeviceFamily.Cofdm)
            {
                alarmCount = Settings.Types.COFDM_ALARMS_COUNT;
            }

            // Both arrays are reallocated, so any earlier flags are discarded when the device
            // family changes.
            singleAlarm = new bool[alarmCount];
            previousState = new bool[alarmCount];

            // Clears the fresh arrays and immediately shows the all-clear state on the display.
            ResetAlarmStatus();
        }

        /// <summary>
        /// Clears all alarms
        /// </summary>
        public void ResetAlarmStatus()
        {
            // Before Initialize, alarmCount is zero, so this loop does nothing and the display is
            // simply set to OK.
            for (int i = 0; i < alarmCount; i++)
            {
                singleAlarm[i] = false;
                previousState[i] = false;
            }

            // With every flag cleared, GetAlarmStatus returns true, so the display shows the
            // all-clear state.
            masterAlarmDisplay.AlarmIndicator = MasterAlarmIndicator;
        }

        /// <summary>
        /// Raised when the passed/failed state of a threshold changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnThresholdPassed(object sender, ThresholdPassedEventArgs e)
        {
            // Events from senders that are not ILoggable are ignored entirely.
            ILoggable logged = sender as ILoggable;
            if (logged != null)
            {
                // The sender's Option value serves directly as the alarm slot number, so slot
                // order follows that enumeration's numeric values.
                int index = (int)logged.Option;
                // Options numbered at or beyond the configured alarm count are dropped without
                // updating anything.
                if (index < alarmCount)
                {
                    // The live flag is stored before any logging check, so the master indicator
                    // reacts even when this threshold's logging is disabled.
                    singleAlarm[index] = e.Failure; //true if failed, false if passed
                    try
                    {
                        // previousState is only tracked for thresholds that exist and are enabled.
                        // Disabled thresholds still affect the indicator through singleAlarm.
                        if (AlarmThresholds != null && AlarmThresholds.thresholder[index].Enabled)
                        {
                            // A row is written only on a real transition. Example: slot 3 fails
                            // while previousState[3] is false, so a Fail row is written. A
                            // repeated failure matches the stored state and writes nothing. A
                            // later pass writes a Pass row.
                            if ((previousState[index] == singleAlarm[index]) ||
                                String.IsNullOrEmpty(LogPath) || Channel == null || !Enabled)
                            {
                                //this is here to prevent the log from filling up with the same alarm
                                //multiple times or if the whole thing is disabled
                            }
                            else
                            {
                                string ymd;
                                // The date string names the day's log file and also fills the Date
                                // column, so each calendar day gets its own file.
                                ymd = DateTime.Now.ToString("yyyy-MM-dd",
                                        CultureInfo.CurrentUICulture);
                                // The Event column records the new state, not the old one.
                                string result = (e.Failure) ? "Fail" : "Pass";

                                try
                                {
                                    // The log file path is LogPath, a backslash, the ALPath
                                    // prefix, the date and the ALext extension.
                                    FileInfo file = new FileInfo(LogPath + @"\" + Settings.Types.ALPath + ymd + Settings.Types.ALext);
                                    bool fileExists = file.Exists;
                                    // A new file first gets its folder created if needed and a
                                    // header row written, so every daily file starts with the
                                    // column names.
                                    if (!fileExists)
                                    {
                                        //first, make sure the directory exists?
                                        if (!System.IO.Directory.Exists(file.DirectoryName))
                                            System.IO.Directory.CreateDirectory(file.DirectoryName);

                                        //now write the file itself
                                        File.AppendAllText(file.FullName, Tools.GenerateCSVRow(new String[] { "Date", "Time", "Channel", "Frequency", "Modulation Type",
                                                      "Test", "Value", "Event" }), Encoding.UTF8);
                                    }
                                    // Opens the file in append mode, so rows are added after the
                                    // header and any earlier rows.
                                    StreamWriter sw = File.AppendText(file.FullName);

                                    // NTSC pilot and video carrier events get their own row: the
                                    // test name is rewritten to match the NTSC captions, and 1.75
                                    // is subtracted from the frequency. Example: 57,000,000 gives
                                    // 57.0 − 1.75 = 55.250 once formatted with three decimals.
                                    if (Channel.ModulationType == ModulationType.Ntsc && ((logged.Option == HistogramType.PilotLevel) || logged.Option == HistogramType.VideoCarrierLevel))
                                    {
                                        
                                        // The Time column uses a 12-hour clock with the current UI
                                        // culture's AM/PM designator.
                                        sw.Write(Tools.GenerateCSVRow(new String[] {
                                            ymd,
                                            System.DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture),
                                            Channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture),
                                           (Channel.Frequency / 1000000.0 - 1.75).ToString("##0.000", CultureInfo.CurrentUICulture),
                                            Tools.GetEnumDescription(Channel.ModulationType),
                                            (logged.Option == HistogramType.PilotLevel) ? "C/N Ratio" : (logged.Option == HistogramType.VideoCarrierLevel)? "Video Carrier Level":Tools.GetEnumDescription(logged.Option),
                                            logged.LogValue,
                                            result}));
                                    }

                                    else if (Channel.ModulationType == ModulationType.DvbT ||
                                             Channel.ModulationType == ModulationType.DvbT2 ||
                                             Channel.ModulationType == ModulationType.DvbC ||
                                             Channel.ModulationType == ModulationType.Qam16A ||
                                             Channel.ModulationType == ModulationType.Qam32A ||
                                             Channel.ModulationType == ModulationType.Qam64A ||
                                             Channel.ModulationType == ModulationType.Qam128A ||
                                             Channel.ModulationType == ModulationType.Qam256A)
                                    {
                                        // For these channel types, pilot level, PN23 and burst
                                        // error-second events write no row. Their transition is
                                        // still recorded in previousState below.
                                        if (logged.Option != HistogramType.PilotLevel &&
                                            logged.Option != HistogramType.PN23 &&
                                            logged.Option != HistogramType.BurstES)
                                        {
                                            sw.Write(Tools.GenerateCSVRow(new String[] {
                                                ymd,
                                                System.DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture),
                                                Channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture),
                                                (Channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture),
                                                Tools.GetEnumDescription(Channel.ModulationType),
                                                Tools.GetEnumDescription(logged.Option),
                                                logged.LogValue,
                                                result}));
                                        }
                                    }
                                    else if (Channel.ModulationType == ModulationType.Qam64B ||
                                             Channel.ModulationType == ModulationType.Qam256B)
                                    {
                                        // For the two annex B QAM types, only pilot level events
                                        // are left out of the log.
                                        if (logged.Option != HistogramType.PilotLevel)
                                        {
                                            sw.Write(Tools.GenerateCSVRow(new String[] {
                                                ymd,
                                                System.DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture),
                                                Channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture),
                                                (Channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture),
                                                Tools.GetEnumDescription(Channel.ModulationType),
                                                Tools.GetEnumDescription(logged.Option),
                                                 logged.LogValue,
                                                result}));
                                        }
                                    }
                                    else
                                    {
                                        // Every other combination, including NTSC events other
                                        // than pilot and video carrier level, writes a row with
                                        // the frequency divided by 1,000,000. Example: 474,000,000
                                        // becomes 474.000.
                                        sw.Write(Tools.GenerateCSVRow(new String[] {
                                            ymd,
                                            System.DateTime.Now.ToString("hh:mm:ss tt", CultureInfo.CurrentUICulture),
                                            Channel.ChannelNumber.ToString(CultureInfo.CurrentUICulture),
                                            (Channel.Frequency / 1000000.0).ToString("##0.000", CultureInfo.CurrentUICulture),
                                            Tools.GetEnumDescription(Channel.ModulationType),
                                            Tools.GetEnumDescription(logged.Option),
                                            logged.LogValue,
                                            result}));
                                    }
                                    // Closing flushes the buffered row to disk and releases the
                                    // file.
                                    sw.Close();

                                }
                                catch (IOException)
                                {
                                }
                            }

                            // The new state is remembered even when no row was written, so the
                            // next identical event is treated as a repeat.
                            previousState[index] = singleAlarm[index];
                        }

                        // Every accepted event refreshes the display, whatever happened with the
                        // log.
                        masterAlarmDisplay.AlarmIndicator = MasterAlarmIndicator;
                    }
                    catch (Exception ex)
                    {
                        // Any exception other than an IOException from the file writes, for
                        // example an out-of-range threshold slot or a null thresholder list, ends
                        // up here and is only written to debug output.
                        System.Diagnostics.Debug.WriteLine(ex.ToString());

                        System.Diagnostics.Debug.WriteLine("Error in OnThresholdPassed...");

                        // The same state sync and display refresh as the normal path, so an error
                        // does not leave a transition pending or the indicator stale.
                        previousState[index] = singleAlarm[index];
                        masterAlarmDisplay.AlarmIndicator = MasterAlarmIndicator;
                    }
                }
            }
        }

        /// <summary>
        /// Returns if all alarms are OK
        /// </summary>
        /// <returns></returns>
        public bool GetAlarmStatus()
        {
            // Starts from OK, and with zero alarms the result stays true.
            bool result = true;

            // Stops at the first failed slot, because a single failure is enough to make the
            // master status false.
            for (int i = 0; i < alarmCount; i++)
            {
                if (singleAlarm[i] == true)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
    }
}
