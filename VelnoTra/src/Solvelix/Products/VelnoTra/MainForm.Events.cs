/*
 * Updates the main window's measurement displays and switches the background polling each time the
 * user changes tab. The Set methods take symbol, tap and settings data and draw it into the
 * diagrams, bars and labels, but only while there is a current channel or the device is locked.
 * The tab handler puts the spectrum manager to sleep and sets the mainPoller Draw flags for the
 * chosen tab. It records the last tab so that a refused Spectrum Detail switch can go back to it.
 * StartSpectrumMode may block until the poller reports that it is asleep, and it turns logging off
 * through the two Inhibit helpers.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmMain
    {
        /// <summary>
        /// Picks the constellation grid from the current channel's modulation and then draws the
        /// symbols. Nothing happens when no channel is selected. Each VSB type uses the 8-VSB grid.
        /// Each QAM variant maps to the nearest standard grid, so QAM64A and ISDB-T 64QAM both use
        /// Qam64. NTSC channels get a mode but are never drawn.
        /// </summary>
        public void SetConstellationData(short[] symbolData)
        {
            if (currentChannel != null)
            {
                // This default stays in place for any modulation the switch does not list, and for
                // DVBS2 when no Board1077 settings are stored or their constellation is not one of
                // the three cases below.
                var constellationModeAdjust = ConstellationMode.EightVsb;

                switch (currentChannel.ModulationType)
                {
                    case ModulationType.VSB8:
                    case ModulationType.VSB16:
                        constellationModeAdjust = ConstellationMode.EightVsb;
                        break;

                    case ModulationType.QAM16:
                        constellationModeAdjust = ConstellationMode.Qam16;
                        break;

                    case ModulationType.QAM32:
                        constellationModeAdjust = ConstellationMode.Qam32;
                        break;

                    case ModulationType.QAM64:
                    case ModulationType.QAM64A:
                    case ModulationType._64QamISDBT:
                        constellationModeAdjust = ConstellationMode.Qam64;
                        break;

                    case ModulationType.QAM128:
                        constellationModeAdjust = ConstellationMode.Qam128;
                        break;

                    case ModulationType._94Qam:
                    case ModulationType.QAM256:
                    case ModulationType._255Qam:
                        constellationModeAdjust = ConstellationMode.Qam256;
                        break;

                    case ModulationType.DVBS2:
                        // The DVBS2 grid comes from the settings last stored by
                        // SetBoard1077AdditionalDeviceSettings, not from the channel. For example,
                        // 16APSK shows as Qam16, 32APSK as Qam64 and QPSK as Qpsk.
                        var board1077Settings = additionalDeviceSettings as Board1077AdditionalDeviceSettings;
                        if (board1077Settings != null)
                        {
                            switch (board1077Settings.Constellation)
                            {
                                case Constellation._16Apsk:
                                    constellationModeAdjust = ConstellationMode.Qam16;
                                    break;

                                case Constellation._32Apsk:
                                    constellationModeAdjust = ConstellationMode.Qam64;
                                    break;

                                case Constellation.QPSK:
                                    constellationModeAdjust = ConstellationMode.Qpsk;
                                    break;
                            }
                        }
                        break;
                }

                // The diagram's Mode setter is reached only when the grid really changes, not once
                // for every symbol batch.
                if (constellationModeAdjust != ConstellationDiagram.Mode)
                {
                    ConstellationDiagram.Mode = constellationModeAdjust;
                }

                if (currentChannel.ModulationType != ModulationType.NTSC)
                {
                    // The VelnoTraEyeQ model draws progressively, and all other models draw each
                    // frame in full.
                    if (rfmDevice.DeviceModel == DemodType.VelnoTraEyeQ)
                    {
                        ConstellationDiagram.DrawProgressive(symbolData);
                    }
                    else
                    {
                        ConstellationDiagram.Draw(symbolData);
                    }
                }
            }
        }
        /// <summary>
        /// Draws eye-diagram symbols with the same model-dependent choice between progressive and
        /// full drawing as the constellation. It is skipped when there is no channel and for NTSC.
        /// </summary>
        public void SetEyeDiagramData(short[] symbolData)
        {
            if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
            {
                if (rfmDevice.DeviceModel == DemodType.VelnoTraEyeQ)
                {
                    EyeDiagram.DrawProgressive(symbolData);
                }
                else
                {
                    EyeDiagram.Draw(symbolData);
                }
            }
        }
        /// <summary>
        /// Passes the equalizer taps to the echo profile only while the device is locked. When
        /// unlocked the profile keeps whatever it last showed; SetMultipathEchoProfileData clears
        /// it instead.
        /// </summary>
        public void SetRawTaps(short[] echoTapsData, int symbolRate)
        {
            if (rfmDevice != null)
            {
                if (rfmDevice.IsLocked == LockMode.Locked)
                {
                    MultiPathEchoProfile.IsQam = isQam;
                    MultiPathEchoProfile.UpdateRawTaps(echoTapsData);
                }
            }
        }
        /// <summary>
        /// Draws the multipath echo profile when the device is locked and the Lock EQ Taps toolbar
        /// button is not pushed. In every other case, including a null device, the graph is
        /// cleared.
        /// </summary>
        public void SetMultipathEchoProfileData(short[] echoTapsData, int symbolRate)
        {
            if (rfmDevice != null && rfmDevice.IsLocked == LockMode.Locked && tbbLockEQTaps.Pushed == false)
            {
                MultiPathEchoProfile.IsQam = isQam;
                // The profile control is given the device on each draw, before Draw runs, so it
                // always refers to the device currently open.
                MultiPathEchoProfile.rfmDevice = rfmDevice;
                MultiPathEchoProfile.Draw(echoTapsData, symbolRate);
            }
            else
            {
                MultiPathEchoProfile.Clear();
            }
        }
        /// <summary>
        /// Fills the equalizer load bar from the device's own calculation on the tap data, using
        /// the QAM flag. With no device or no lock the bar drops to zero.
        /// </summary>
        public void SetEqualizerLoad(short[] echoTapsData)
        {
            if (rfmDevice != null && rfmDevice.IsLocked == LockMode.Locked)
            {
                vwbEqualizerLoad.Value = rfmDevice.GetEqData(echoTapsData, isQam);
            }
            else
            {
                vwbEqualizerLoad.Value = 0;
            }
        }
        /// <summary>
        /// Stores the extra demodulator settings for later use by SetConstellationData and shows
        /// their fields as text. A null argument keeps the previously stored settings and leaves
        /// the labels unchanged.
        /// </summary>
        public void SetBoard1077AdditionalDeviceSettings(object deviceSettings)
        {
            if (deviceSettings != null)
            {
                // The cast throws InvalidCastException when the object is not an
                // AdditionalDeviceSettings.
                additionalDeviceSettings = (AdditionalDeviceSettings)deviceSettings;
            }

            // When the argument is not Board1077 settings, board1077Settings is null, and the locked
            // branch would dereference it.
            Board1077AdditionalDeviceSettings board1077Settings = deviceSettings as Board1077AdditionalDeviceSettings;
            if (deviceSettings != null)
            {
                if (rfmDevice.IsLocked == LockMode.Locked)
                {
                    // Each label shows the enum's description text, not its member name.
                    TransmissionDisplay.Text = Tools.GetEnumDescription(board1077Settings.Fft);
                    GuardIntervalDisplay.Text = Tools.GetEnumDescription(board1077Settings.GuardInterval);
                    ConstellationDisplay.Text = Tools.GetEnumDescription(board1077Settings.Constellation);
                    HierarchyDisplay.Text = Tools.GetEnumDescription(board1077Settings.Hierarchy);
                    CodeRateDisplay.Text = Tools.GetEnumDescription(board1077Settings.CodeRate);
                    MirroringDisplay.Text = Tools.GetEnumDescription(board1077Settings.Mirror);
                }
                else
                {
                    // While the device is unlocked, every field shows the description of its
                    // Invalid member rather than stale values.
                    TransmissionDisplay.Text = Tools.GetEnumDescription(Fft.Invalid);
                    GuardIntervalDisplay.Text = Tools.GetEnumDescription(Guard.Invalid);
                    ConstellationDisplay.Text = Tools.GetEnumDescription(Constellation.Invalid);
                    HierarchyDisplay.Text = Tools.GetEnumDescription(Hierarchy.Invalid);
                    CodeRateDisplay.Text = Tools.GetEnumDescription(Coderate.Invalid);
                    MirroringDisplay.Text = Tools.GetEnumDescription(Mirror.Invalid);
                }
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the TabControl.  Initiates tab specific polling
        /// tasks and user controls.
        /// </summary>
        private void tcTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reconfigures the polling when the tab changes. A disabled tab returns at once, which
            // also leaves lastTab unchanged. The SNR graph is stopped on every switch and
            // restarted only by the SNR branch.
            if (tcTabControl != null)
            {
                if (tcTabControl.SelectedTab != null && tcTabControl.SelectedTab.Enabled == true)
                {
                    if (graphSnr.IsRunning)
                    {
                        graphSnr.Stop();
                    }

                    // Lock indicators are redrawn on every tab with a digital channel except
                    // Modulation Scheme, whose branch does not set DrawLocks unless it wakes the
                    // poller.
                    if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC && tcTabControl.SelectedTab != tbModulationScheme)
                    {
                        mainPoller.DrawLocks = true;
                    }
                }
                else
                {
                    return;
                }

                if (tcTabControl.SelectedTab == tbLiveMonitoring)
                {
                    StartLiveMonitoring();
                }
                else if (tcTabControl.SelectedTab == tbSymbolData)
                {
                    tbbLockEQTaps.Enabled = false;
                    // The free version never wakes the main poller here, so its lock drawing and
                    // alarm stay as they were.
                    if (mainPoller.Sleep == true && IsFreeVersion == false)
                    {
                        mainPoller.Sleep = false;
                        if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                        {
                            sbStatusBar.DisableLocks = false;
                            mainPoller.DrawLocks = true;
                        }
                        madAlarm.Enabled = true;
                    }

                    // Disable other polled tasks
                    if (spectrumManager.Sleep == false)
                    {
                        spectrumManager.Sleep = true;
                        sbStatusBar_ValueChanged(this, EventArgs.Empty);
                    }
                    mainPoller.DrawEvmMerMargin = true;
                    mainPoller.EnableLevelCheck = true;
                    InhibitLevelLoggging(false);
                    InhibitAllLoggging(false);
                    mainPoller.DrawOnlineSpectrumData = false;
                    mainPoller.DrawAdditionalDeviceSettings = false;

                    // Change polled tasks specific to this tab
                    if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                    {
                        mainPoller.DrawBitError = true;
                        mainPoller.DrawSymbolData = true;
                        // Scale per device family: Eye1 uses 0.25, Eyes and EyeQ use 0.125, and
                        // every other family uses 1. For example, an EyeQ device is first set to 1
                        // and then overwritten with 0.125.
                        if (deviceFamily == DeviceFamily.Eye1)
                        {
                            ConstellationDiagram.ScalingFactor = .25;
                            EyeDiagram.ScalingFactor = .25;
                        }
                        else
                        {
                            ConstellationDiagram.ScalingFactor = 1;
                            EyeDiagram.ScalingFactor = 1;
                            if (deviceFamily == DeviceFamily.Eyes || deviceFamily == DeviceFamily.EyeQ)
                            {
                                ConstellationDiagram.ScalingFactor = .125;
                                EyeDiagram.ScalingFactor = .125;
                            }
                        }
                    }

                    // The old points are cleared before the resize handler lays out the modulation
                    // panel again for the new scale.
                    ConstellationDiagram.Clear();
                    EyeDiagram.Clear();
                    pnlModulation_Resize(null, null);
                }
                else if (tcTabControl.SelectedTab == tbSpectrum)
                {
                    // The echo profile needs the equalizer. Without it the user is told, and
                    // pressing OK selects tab 0. That change raises this event again and
                    // reconfigures polling for tab 0 before this call finishes.
                    if (rfmDevice.EqEnabled == false)
                    {
                        DialogResult result = MessageBox.Show(this, "Multipath Echo Profile graph cannot be shown when EQ is disbled.  Please enable EQ and then return to this selection.", "EQ Disabled");
                        if (result == DialogResult.OK)
                        {
                            tcTabControl.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        tbbLockEQTaps.Enabled = false;
                        if (mainPoller.Sleep == true && IsFreeVersion == false)
                        {
                            mainPoller.Sleep = false;
                            if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                            {
                                sbStatusBar.DisableLocks = false;
                                mainPoller.DrawLocks = true;
                            }
                            madAlarm.Enabled = true;
                        }

                        // disable other polled tasks
                        if (spectrumManager.Sleep == false)
                        {
                            spectrumManager.Sleep = true;
                            sbStatusBar_ValueChanged(this, EventArgs.Empty);
                        }
                        mainPoller.DrawEvmMerMargin = true;
                        mainPoller.EnableLevelCheck = true;
                        InhibitLevelLoggging(false);
                        InhibitAllLoggging(false);
                        mainPoller.DrawAdditionalDeviceSettings = false;

                        // Change polled tasks specific to this tab
                        mainPoller.DrawSymbolData = false;
                        if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                        {
                            mainPoller.DrawBitError = true;
                            mainPoller.DrawOnlineSpectrumData = true;
                        }
                    }
                }
                else if (tcTabControl.SelectedTab == tbSpectrumDetail)
                {
                    // StartSpectrumMode returns No when the user declines, and also when no device
                    // is open, because it then never asks. The tab goes back to the last one
                    // recorded, or to 0 on the first switch, and returning here skips the button
                    // updates below.
                    DialogResult result = StartSpectrumMode(true);
                    if (result == DialogResult.No)
                    {
                        if (lastTab == -1)
                        {
                            lastTab = 0;
                        }
                        tcTabControl.SelectedIndex = lastTab;
                        return;
                    }
                }
                else if (tcTabControl.SelectedTab == tbAbout)
                {
                    // Unlike the other branches, this one checks spectrumManager for null before
                    // using it.
                    if (spectrumManager != null && spectrumManager.Sleep == false)
                    {
                        spectrumManager.Sleep = true;
                        sbStatusBar_ValueChanged(this, EventArgs.Empty);
                    }
                    tbbLockEQTaps.Enabled = false;

                    string unavailable = "Unavailable";
                    int dllLibVersion;
                    int driverLibVersion;
                    int fwLibVersion;

                    // Both version labels get the same extra-version suffix below. The small label
                    // holds only the shortened form returned by TruncateLongVersion.
                    lblAboutApplicationVersion.Text = Application.ProductVersion.ToString(Types.VelnoTraCulture);
                    lblAboutApplicationVersionSmall.Text = TruncateLongVersion(Application.ProductVersion.ToString(Types.VelnoTraCulture), 3);
                    lblAboutDeviceDotNetFramework.Text = Environment.Version.ToString();

                    if (!String.IsNullOrEmpty(ApplicationProperties.ExtraversionInformation))
                    {
                        lblAboutApplicationVersion.Text += " - " + ApplicationProperties.ExtraversionInformation;
                        lblAboutApplicationVersionSmall.Text += " - " + ApplicationProperties.ExtraversionInformation;
                    }

                    if (rfmDevice != null)
                    {
                        lblAboutDevice.Text = rfmDevice.DeviceName.ToString(Types.VelnoTraCulture);
                        lblAboutDeviceSerial.Text = rfmDevice.DeviceSerial.ToString(Types.VelnoTraCulture);
                        lblAboutDeviceCalDate.Text = rfmDevice.DeviceCalDate.ToString("d", Types.VelnoTraCulture);
                        // The three library versions come back as integers through out parameters,
                        // and GetVersionString turns each into label text.
                        rfmDevice.BoardVersions(out dllLibVersion, out driverLibVersion, out fwLibVersion);
                        lblAboutDeviceDll.Text = GetVersionString(dllLibVersion);
                        lblAboutDeviceDriver.Text = GetVersionString(driverLibVersion);
                        lblAboutDeviceFirmware.Text = GetVersionString(fwLibVersion);
                        lblAboutDeviceDotNetAssembly.Text = rfmDevice.Version;
                    }
                    else
                    {
                        // With no device open, every device field shows the same Unavailable text.
                        lblAboutDevice.Text = unavailable;
                        lblAboutDeviceSerial.Text = unavailable;
                        lblAboutDeviceCalDate.Text = unavailable;
                        lblAboutDeviceDll.Text = unavailable;
                        lblAboutDeviceDriver.Text = unavailable;
                        lblAboutDeviceFirmware.Text = unavailable;
                        lblAboutDeviceDotNetAssembly.Text = unavailable;
                    }

                    mainPoller.DrawSymbolData = false;
                    mainPoller.DrawOnlineSpectrumData = false;
                    mainPoller.DrawAdditionalDeviceSettings = false;
                }
                else if (tcTabControl.SelectedTab == tbModulationScheme)
                {
                    // Turns off bit error, EVM/MER/margin, symbol and spectrum polling, so the
                    // extra demodulator settings are the only tab-specific data polled.
                    tbbLockEQTaps.Enabled = false;
                    if (mainPoller.Sleep == true && IsFreeVersion == false)
                    {
                        mainPoller.Sleep = false;
                        if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                        {
                            sbStatusBar.DisableLocks = false;
                            mainPoller.DrawLocks = true;
                        }
                    }

                    // disable other polled tasks
                    if (spectrumManager.Sleep == false)
                    {
                        spectrumManager.Sleep = true;
                        sbStatusBar_ValueChanged(this, EventArgs.Empty);
                    }
                    mainPoller.DrawBitError = false;
                    mainPoller.EnableLevelCheck = true;
                    InhibitLevelLoggging(false);
                    InhibitAllLoggging(false);
                    mainPoller.DrawEvmMerMargin = false;
                    mainPoller.DrawSymbolData = false;
                    mainPoller.DrawOnlineSpectrumData = false;

                    // Change polled tasks specific to this tab
                    mainPoller.DrawAdditionalDeviceSettings = true;
                }
                else if (tcTabControl.SelectedTab == tbSnr)
                {
                    // Unlike the other tabs, this one does not touch the Lock EQ Taps button
                    // before the common code below.
                    if (mainPoller.Sleep == true && IsFreeVersion == false)
                    {
                        mainPoller.Sleep = false;
                        if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                        {
                            sbStatusBar.DisableLocks = false;
                            mainPoller.DrawLocks = true;
                        }
                        madAlarm.Enabled = true;
                    }

                    // disable other polled tasks
                    if (spectrumManager.Sleep == false)
                    {
                        spectrumManager.Sleep = true;
                        sbStatusBar_ValueChanged(this, EventArgs.Empty);
                    }
                    mainPoller.DrawBitError = false;
                    mainPoller.EnableLevelCheck = true;
                    InhibitLevelLoggging(false);
                    InhibitAllLoggging(false);
                    mainPoller.DrawEvmMerMargin = false;
                    mainPoller.DrawSymbolData = false;
                    mainPoller.DrawOnlineSpectrumData = false;
                    mainPoller.DrawAdditionalDeviceSettings = false;

                    // The SNR graph is given the device and the channel frequency only when a
                    // channel exists. Otherwise it keeps its previous device and frequency.
                    if (currentChannel != null)
                    {
                        graphSnr.Device = rfmDevice;
                        if (currentChannel != null)
                        {
                            graphSnr.Frequency = currentChannel.Frequency;
                        }
                        else
                        {
                            graphSnr.Frequency = 0;
                        }
                        // Bandwidth defaults to 6 MHz. Only COFDM channels set to 7 or 8 MHz
                        // change it, so a 6 MHz COFDM channel keeps the default.
                        graphSnr.Bandwidth = 6000000;
                        var cofdmChannel = currentChannel as CofdmDemodChannel;
                        if (cofdmChannel != null)
                        {
                            if (cofdmChannel.Bandwidth == Bandwidth._7MHz)
                            {
                                graphSnr.Bandwidth = 7000000;
                            }
                            else if (cofdmChannel.Bandwidth == Bandwidth._8MHz)
                            {
                                graphSnr.Bandwidth = 8000000;
                            }
                        }
                    }

                    // The graph is cleared before it starts, so a restarted graph does not mix in
                    // points from the previous channel.
                    graphSnr.Clear();
                    if (!graphSnr.IsRunning)
                    {
                        graphSnr.Start();
                    }
                }
            }
            else
            {
                return;
            }

            // Runs after every branch that did not return. It turns toolbar buttons back on that
            // the branches turned off, for connected, paid versions outside Spectrum Detail.
            if (IsConnected == true)
            {
                if (IsFreeVersion == false && tcTabControl.SelectedTab != tbSpectrumDetail)
                {
                    if (currentChannel != null)
                    {

                        // Lock EQ Taps is offered only for 8-VSB and DVB-S2 channels. For all
                        // other modulations it stays disabled by the branch above.
                        if (currentChannel.ModulationType == ModulationType.VSB8
                            || currentChannel.ModulationType == ModulationType.DVBS2)
                        {
                            tbbLockEQTaps.Enabled = true;
                        }
                    }

                    // Record follows the device's CanRecord for digital channels other than COFDM.
                    // For NTSC and COFDM the button keeps its previous state.
                    if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC && currentChannel.ModulationType != ModulationType.COFDM)
                    {
                        tbbRecord.Enabled = rfmDevice.CanRecord;
                    }

                    tbbAutoInspect.Enabled = true;
                }
                if (tcTabControl.SelectedTab != tbSpectrumDetail)
                {
                    tbbSettings.Enabled = true;
                }
            }
            // The index is stored so that a declined Spectrum Detail switch can come back here.
            lastTab = tcTabControl.SelectedIndex;
        }

        /// <summary>
        /// Starts Live monitoring mode/tab.
        /// </summary>
        private void StartLiveMonitoring()
        {
            tbbLockEQTaps.Enabled = false;

            //enable polled tasks
            if (mainPoller.Sleep)
            {
                mainPoller.Sleep = false;
                if (currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                {
                    sbStatusBar.DisableLocks = false;
                    mainPoller.DrawLocks = true;
                }
            }

            if (IsFreeVersion == false)
            {
                mainPoller.DrawBitError = true;
                madAlarm.Enabled = true;
            }

            mainPoller.DrawEvmMerMargin = true;
            mainPoller.EnableLevelCheck = true;
            InhibitLevelLoggging(false);
            InhibitAllLoggging(false);

            mainPoller.DrawSymbolData = false;
            mainPoller.DrawAdditionalDeviceSettings = false;

            mainPoller.DrawOnlineSpectrumData = false;
        }

        /// <summary>
        /// Prepares Spectrum Detail mode. With askInput the user must confirm. Without it the mode
        /// starts straight away. On Yes it turns off toolbar buttons and channel polling, then
        /// starts the spectrum for the current channel by clicking cmdSpectrumChannel.
        /// </summary>
        private DialogResult StartSpectrumMode(Boolean askInput)
        {
            spectrumDetail.Clear();
            // Waits 100 ms after clearing the spectrum view, before any prompt or polling change.
            Thread.Sleep(100);
            // Stays No when askInput is true but no device is open, so the caller treats that case
            // as declined.
            DialogResult result = DialogResult.No;
            if (askInput)
            {
                if (rfmDevice != null)
                {
                    // An RFExpert2Eyes with a digital channel keeps channel monitoring in spectrum
                    // mode, so its prompt mentions only RF and pilot level logging.
                    if (rfmDevice.DeviceModel == DemodType.RFExpert2Eyes && currentChannel != null && currentChannel.ModulationType != ModulationType.NTSC)
                    {
                        result = MessageBox.Show("You are about to enter Spectrum Detail Mode, doing so will disable RF \nand Pilot Level logging, alarms and other channel specific monitoring, \ndo you wish to proceed?", "VelnoTra", MessageBoxButtons.YesNo);
                    }
                    else
                    {
                        result = MessageBox.Show("You are about to enter Spectrum Detail Mode, doing so will disable any logging, \nalarms and other channel specific monitoring, do you wish to proceed?", "VelnoTra", MessageBoxButtons.YesNo);
                    }
                }
            }
            else
            {
                result = DialogResult.Yes;
            }

            if (DialogResult.Yes == result)
            {
                tbbLockEQTaps.Enabled = false;
                tbbRecord.Enabled = false;
                tbbSettings.Enabled = false;
                tbbAutoInspect.Enabled = false;
                mainPoller.EnableLevelCheck = false;
                mainPoller.DrawAdditionalDeviceSettings = false;

                // disable polled tasks
                mainPoller.DrawSymbolData = false;
                mainPoller.DrawOnlineSpectrumData = false;

                if (rfmDevice != null)
                {
                    // All other cases stop the main poller: other models, no channel, or NTSC. The
                    // loop checks every 100 ms and blocks the calling thread until the poller
                    // reports IsAsleep. Only then are lock drawing and alarms turned off and all
                    // logging inhibited.
                    if (rfmDevice.DeviceModel != DemodType.RFExpert2Eyes || currentChannel == null || currentChannel.ModulationType == ModulationType.NTSC)
                    {
                        mainPoller.DrawEvmMerMargin = false;

                        if (!mainPoller.Sleep)
                        {
                            mainPoller.Sleep = true;
                            while (mainPoller.IsAsleep == false)
                            {
                                Thread.Sleep(100);
                            }
                            sbStatusBar.DisableLocks = true;
                            madAlarm.Enabled = false;
                        }
                        InhibitAllLoggging(true);
                    }
                    else
                    {
                        if (!mainPoller.Sleep)
                        {
                            mainPoller.Sleep = true;
                            mainPoller.Sleep = false;
                        }
                        // On the RFExpert2Eyes path only level logging stops, and MER, EVM and bit
                        // error logging go on.
                        InhibitLevelLoggging(true);
                    }
                }
                // The spectrum manager takes its frequency, modulation and device family from the
                // current channel. With no channel, the click below runs with whatever settings
                // the manager already holds.
                if (currentChannel != null)
                {
                    spectrumManager.Frequency = currentChannel.Frequency;
                    spectrumManager.ModulationType = currentChannel.ModulationType;
                    spectrumManager.DeviceFamily = deviceFamily;
                    // The offset is turned off only for the VelnoTraEye and RFExpert2Eyes models.
                    // Every other model uses the offset.
                    spectrumManager.UseOffset = !(rfmDevice.DeviceModel == DemodType.VelnoTraEye || rfmDevice.DeviceModel == DemodType.RFExpert2Eyes);

                    var cofdmChannel = currentChannel as CofdmDemodChannel;
                    if (cofdmChannel != null)
                    {
                        if (cofdmChannel.Bandwidth == Bandwidth._6MHz)
                        {
                            spectrumManager.ChannelWidth = 6000000;
                        }
                        else if (cofdmChannel.Bandwidth == Bandwidth._7MHz)
                        {
                            spectrumManager.ChannelWidth = 7000000;
                        }
                        else if (cofdmChannel.Bandwidth == Bandwidth._8MHz)
                        {
                            spectrumManager.ChannelWidth = 8000000;
                        }
                    }
                    else
                    {
                        // Other channels give their bandwidth in MHz, so 6 becomes 6000000 Hz. A
                        // value of zero falls back to 6 MHz.
                        if (currentChannel.ChannelBandwidth != 0)
                        {
                            spectrumManager.ChannelWidth = 1000000 * currentChannel.ChannelBandwidth;
                        }
                        else
                        {
                            spectrumManager.ChannelWidth = 6000000;
                        }
                    }
                    cmdSpectrumChannel.PerformClick();
                }
                else
                {
                    cmdSpectrumChannel.PerformClick();
                }
            }
            return result;
        }

        /// <summary>
        /// Turns logging on or off for the channel and pilot level bars only. Spectrum mode on
        /// RFExpert2Eyes uses this to keep the other measurements logging.
        /// </summary>
        private void InhibitLevelLoggging(bool inhibitLog)
        {
            vwbChannelLevel.InHibitLogging = inhibitLog;
            vwbPilotLevel.InHibitLogging = inhibitLog;
        }

        /// <summary>
        /// Sets the same flag as InhibitLevelLoggging and also sets it on the MER, margin and EVM
        /// bars and on every bit error counter.
        /// </summary>
        private void InhibitAllLoggging(bool inhibitLog)
        {
            vwbChannelLevel.InHibitLogging = inhibitLog;
            vwbPilotLevel.InHibitLogging = inhibitLog;
            vwbMer.InHibitLogging = inhibitLog;
            vwbMargin.InHibitLogging = inhibitLog;
            vwbEvm.InHibitLogging = inhibitLog;
            bePER.InHibitLogging = inhibitLog;
            beErrorSec.InHibitLogging = inhibitLog;
            beBurstES.InHibitLogging = inhibitLog;
            bePreFEC.InHibitLogging = inhibitLog;
            bePostFEC.InHibitLogging = inhibitLog;
            bePN23.InHibitLogging = inhibitLog;
        }
    }
}
