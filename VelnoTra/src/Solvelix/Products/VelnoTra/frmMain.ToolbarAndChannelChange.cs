/*
 * Handles the main form's toolbar commands, the device connect sequence and the switch to a
 * channel chosen on the status bar. Toolbar clicks are dispatched on the button's Tag string.
 * Connecting opens the device, derives a device family from its model, sets tuner limits and tabs
 * for that family, and then loads settings and points the histograms at the current channel. A
 * channel change clones an entry from the channel plan, retunes the device, and refreshes
 * thresholds, spectrum, BER and alarm state before rebuilding the visible tabs. The pollers that
 * share the device are paused through their Sleep flags while device state changes, and some of
 * them are woken again once the work is done.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;

using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmMain : Form
    {
        #region menu handlers

        /// <summary>
        /// Dispatches on the button's Tag string rather than on the button object. A button with no
        /// Tag does nothing, and a Tag that matches no case falls through the switch with no
        /// effect.
        /// </summary>
        private void tbMainToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button.Tag == null)
            {
                return;
            }

            string val = e.Button.Tag.ToString();

            switch (val)
            {
                case "tbbSize":
                    // Resizes the form to a fixed 1000 by 1000 pixels.
                    this.Size = new System.Drawing.Size(1000, 1000);
                    break;
                case "tbbConnect":
                    {
                        // The histograms are emptied before connecting so they start without
                        // earlier data. Their timers are started after Connect returns, whether or
                        // not a connection was made.
                        Histogram1.Clear();
                        Histogram2.Clear();
                        Connect();
                        Histogram1.EnableTimer(true);
                        Histogram2.EnableTimer(true);
                    } break;
                case "tbbDisconnect":
                    {
                        // The timers are stopped before the histograms are cleared, so no tick can
                        // run between the clear and the disconnect.
                        Histogram1.EnableTimer(false);
                        Histogram2.EnableTimer(false);
                        Histogram1.Clear();
                        Histogram2.Clear();

                        // The SNR graph is stopped and cleared only when it is running.
                        if (graphSnr.IsRunning)
                        {
                            graphSnr.Stop();
                            graphSnr.Clear();
                        }
                        // The connected flag is cleared and the BER reset timer stopped before the
                        // device is released. SetUIMode runs last, so it sees the disconnected
                        // state.
                        m_WasConnected = false;
                        BerResetTimer.Stop();
                        DisconnectFromDevice();
                        SetUIMode();
                    } break;
                case "tbbAutoInspect":
                    {
                        // The main poller, BER manager and spectrum manager are paused for as long
                        // as the modal auto-inspect dialog is open, and the dialog gets the
                        // device, family, channel plan, remote IO and address.
                        mainPoller.Sleep = true;
                        myBerManager.Sleep = true;
                        spectrumManager.Sleep = true;
                        RunAutoInspect ai = new RunAutoInspect(rfmDevice);
                        ai.Mode = deviceFamily;
                        ai.TempChannelPlan = channelPlan;
                        ai.RemoteIO = remoteIO;
                        ai.DeviceIPAddress = DeviceIPAddress;
                        ai.ShowDialog();
                        // Calling the status bar handler once the dialog closes applies the
                        // selected channel to the device again. Afterwards only the main poller
                        // and BER manager are woken here, while the spectrum manager keeps its
                        // Sleep flag set.
                        this.sbStatusBar_ValueChanged(this, EventArgs.Empty);
                        mainPoller.Sleep = false;
                        myBerManager.Sleep = false;

                    } break;
                case "tbbSettings":
                    {
                        // A splash is shown, and the poller's level check, EVM/MER margin drawing
                        // and bit error drawing are turned off before settings are read.
                        SplashScreen.ShowSplashScreen(this);
                        SplashScreen.SetStatus("Loading...");
                        mainPoller.EnableLevelCheck = false;
                        mainPoller.DrawEvmMerMargin = false;
                        mainPoller.DrawBitError = false;

                        SplashScreen.SetStatus("Retrieving Settings...");
                        // COFDM devices use their own retrieval routine, and every other family
                        // goes through the 8VSB one.
                        if (deviceFamily == DeviceFamily.Cofdm)
                        {
                            RetrieveSettingsCOFDM();
                        }
                        else
                        {
                            RetrieveSettings8VSB();
                        }

                        UpdateTestPointUI();

                        // PriorMode holds the units applied last time, stored as an int, so
                        // histogram units and indexes are reset only when the units change. A unit
                        // other than dBmV, dBuV or dBm leaves the histogram units as they were but
                        // still resets the indexes.
                        if (PriorMode != (int)m_Settings.LimitMeasureUnits)
                        {
                            if (m_Settings.LimitMeasureUnits == LevelMeasurementUnits.dBmV)
                            {
                                Histogram1.DisplayUnitsMode = Histogram2.DisplayUnitsMode = LevelMeasurementUnits.dBmV;
                            }
                            else if (m_Settings.LimitMeasureUnits == LevelMeasurementUnits.dBuV)
                            {
                                Histogram1.DisplayUnitsMode = Histogram2.DisplayUnitsMode = LevelMeasurementUnits.dBuV;
                            }
                            else if (m_Settings.LimitMeasureUnits == LevelMeasurementUnits.dBm)
                            {
                                Histogram1.DisplayUnitsMode = Histogram2.DisplayUnitsMode = LevelMeasurementUnits.dBm;
                            }

                            // Histogram1 always uses index 0. Histogram2 follows the channel
                            // modulation: NTSC gives 1, Pilot 0, QAM16_8k 2 and anything else 3.
                            // With no current channel, Histogram2 keeps its index. ConnectNoPrompt
                            // uses the same mapping.
                            Histogram1.HistogramIndex = 0;

                            if (currentChannel != null)
                            {
                                if (currentChannel.ModulationType == ModulationType.NTSC)
                                {
                                    Histogram2.HistogramIndex = 1;
                                }
                                else if (currentChannel.ModulationType == ModulationType.Pilot)
                                {
                                    Histogram2.HistogramIndex = 0;
                                }
                                else if (currentChannel.ModulationType == ModulationType.QAM16_8k)
                                {
                                    Histogram2.HistogramIndex = 2;
                                }
                                else
                                {
                                    Histogram2.HistogramIndex = 3;
                                }
                            }
                        }

                        // The units are stored after the comparison, so the next settings run
                        // compares against them.
                        PriorMode = (int)m_Settings.LimitMeasureUnits;

                        // Calls the tab control's selection handler with the current tab as
                        // sender, as if that tab had just been selected.
                        tcTabControl_SelectedIndexChanged(tcTabControl.SelectedTab, EventArgs.Empty);
                    } break;
                case "tbbScreenSnap":
                    {
                        CaptureScreen();
                    } break;
                case "tbbRecord":
                    {
                        // Recording first leaves the Spectrum Detail tab by selecting the first
                        // tab.
                        if (tcTabControl.SelectedTab == tbSpectrumDetail)
                        {
                            tcTabControl.SelectedIndex = 0;
                        }

                        // recordprompt must already hold an instance, because Visible is read
                        // before a new prompt is made. While a prompt is still on screen, the
                        // click does nothing more.
                        if (recordprompt.Visible)
                        {
                            break;
                        }

                        // Each click builds a new prompt. The record path joins the remote IO
                        // default directory and RCPath with a backslash.
                        recordprompt = new RecordPrompt(remoteIO);
                        recordprompt.RecordingDevice = rfmDevice;
                        recordprompt.RecordPath = remoteIO.DefaultDir + "\\" + RCPath;
                        if (currentChannel != null)
                        {
                            recordprompt.ModType = currentChannel.ModulationType;
                            // Bandwidth is passed only for COFDM channels.
                            if (currentChannel is CofdmDemodChannel)
                            {
                                recordprompt.Bandwidth = ((CofdmDemodChannel)currentChannel).Bandwidth;
                            }
                            // For Board1077 the settings come through an as cast, which gives null
                            // when they are not Board1077AdditionalDeviceSettings. For other
                            // models the field keeps whatever it already held, and any non-null
                            // value is handed to the prompt.
                            if (rfmDevice.DeviceModel == DemodType.Board1077)
                            {
                                additionalDeviceSettings = rfmDevice.DeviceSettings as Board1077AdditionalDeviceSettings;
                            }
                            if (additionalDeviceSettings != null)
                            {
                                recordprompt.DeviceSettings = additionalDeviceSettings;
                            }
                        }

                        // AD1300 gets a non-modal, topmost prompt, and that is the case in which
                        // the Visible check above can find one still open. Other models wait in a
                        // modal dialog.
                        if (rfmDevice.DeviceModel == DemodType.AD1300)
                        {
                            recordprompt.Show();
                            recordprompt.TopMost = true;
                        }
                        else
                        {
                            recordprompt.ShowDialog();
                        }


                    } break;
                case "tbbLockEQTaps":
                    {
                        // BeginInvoke queues DisableEq on the UI thread to run after this handler
                        // returns. The button's Pushed state is read now and passed along, so a
                        // pushed button turns the equalizer off.
                        this.BeginInvoke(
                            new DisableEqHandler(this.DisableEq),
                            tbbLockEQTaps.Pushed);
                    } break;
                case "tbbDongle":
                    {
                        // Acts only while the activation button is visible. The file filter uses
                        // DAFext for both the shown description and the pattern.
                        if (tbbDongle.Visible)
                        {
                            openFileDialog.Filter = string.Format(VelnoTraCulture, "VelnoTra Activation File (*{0})|*{0}", DAFext);
                            MessageBox.Show("You are connected to a " + rfmDevice.DeviceName.ToString(VelnoTraCulture) + " device with the serial number: " + rfmDevice.DeviceSerial.ToString(VelnoTraCulture) + "\nPlease select the VelnoTra Activation File for this device to enable full VelnoTra functionality.", "VelnoTra Activation", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            openFileDialog.Title = "Select VelnoTra Activation File...";
                            if (openFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                // CR LF pairs are stripped from the file text before it goes to
                                // DongleBoard. A true result stops ActivatedHardwareTimer and
                                // closes the form so the user restarts, while false only shows the
                                // failure message.
                                StreamReader sr = new StreamReader(openFileDialog.FileName);
                                string content = sr.ReadToEnd();
                                content = content.Replace("\r\n", "");
                                if (rfmDevice.DongleBoard(content))
                                {
                                    ActivatedHardwareTimer.Enabled = false;
                                    MessageBox.Show("This application will now close. Please restart it in order to use the fully activated software.", "VelnoTra Activation Complete");
                                    this.Close();
                                }
                                else
                                {
                                    MessageBox.Show("The VelnoTra software was not successfully activated. Probable cause: attempting to activate device with serial different than activation file. Please verify all serial #'s and try again.", "VelnoTra Activation Failed");
                                }
                            }
                        }
                    } break;
            }
        }

        /// <summary>
        /// Inverts the flag: true, from a pushed lock button, sets EqEnabled to false.
        /// </summary>
        private void DisableEq(bool disable)
        {
            rfmDevice.EqEnabled = !disable;
        }

        /// <summary>
        /// Only invalidates the indicator, so it repaints with current state on the next paint.
        /// </summary>
        private void UpdateTestPointUI()
        {
            m_TestPointModeStatusIndicator.Invalidate();
        }

        #endregion

        #region "external" code

        /// <summary>
        /// Walks every registered well-known remoting client type and throws if any entry's type
        /// could not be resolved. The message names the type and the assembly. With no
        /// registrations it returns without effect.
        /// </summary>
        private static void VerifyRemotingConfiguration()
        {
            foreach (WellKnownClientTypeEntry entry in RemotingConfiguration.GetRegisteredWellKnownClientTypes())
            {
                if (entry.ObjectType == null)
                {
                    throw new ApplicationException
                        ("Could not find type " + entry.TypeName
                        + " in assembly " + entry.AssemblyName);
                }
            }
        }

        #endregion

        #region backbone code

        /// <summary>
        /// Connects only when ChooseDeviceToConnectTo returns true. Otherwise nothing changes.
        /// </summary>
        private void Connect()
        {
            if (ChooseDeviceToConnectTo())
            {
                ConnectNoPrompt();
            }
        }

        /// <summary>
        /// From another thread, ConnectNoPrompt is run on the form's thread with a synchronous
        /// Invoke, so the caller waits until the connection finishes.
        /// </summary>
        private void ConnectNoPromptXThread()
        {
            if (this.InvokeRequired)
            {
                ConnectNoPromptHandler handler = new ConnectNoPromptHandler(this.ConnectNoPrompt);
                this.Invoke(handler, new object[0]);
            }
            else
            {
                ConnectNoPrompt();
            }
        }

        /// <summary>
        /// Connects without asking which device to use. On success it sets the family, tuner
        /// limits, tabs, IO, settings, error handler and histograms for the connected model, and on
        /// failure it disconnects. In both cases the cursor, splash and load panel are restored at
        /// the end.
        /// </summary>
        private void ConnectNoPrompt()
        {
            SplashScreen.ShowSplashScreen(this);
            pnlLoad.BringToFront();
            pnlLoad.Visible = true;
            SplashScreen.SetStatus("Connecting...");

            // m_WasConnected copies the result, so it is false after a failed attempt.
            IsConnected = ConnectToDevice();
            m_WasConnected = IsConnected;

            // The remoting check runs whatever the result of the connection attempt.
            VerifyRemotingConfiguration();

            // Lets pending window messages run, so the splash and load panel can paint before the
            // longer setup below.
            Application.DoEvents();

            if (IsConnected)
            {
                // Underscores in the model name are shown as hyphens, so a name A_B is displayed
                // as A-B.
                deviceNameLabel.Text = rfmDevice.DeviceModel.ToString().Replace("_", "-");
                DemodModeManager.DemodType = rfmDevice.DeviceModel;

                // Model to family: DTA134 and DTU234 are EdgeFamily, DTU236A is ATSC_QAM_B, AD1300
                // is ATSC_QAM_B_ON_LAN and Board1077 is Cofdm. Any other model keeps the previous
                // deviceFamily value.
                if (rfmDevice.DeviceModel == DemodType.DTA134 || rfmDevice.DeviceModel == DemodType.DTU234)
                {
                    deviceFamily = DeviceFamily.EdgeFamily;
                }
                else if (rfmDevice.DeviceModel == DemodType.DTU236A)
                {
                    deviceFamily = DeviceFamily.ATSC_QAM_B;
                }
                else if (rfmDevice.DeviceModel == DemodType.AD1300)
                {
                    deviceFamily = DeviceFamily.ATSC_QAM_B_ON_LAN;
                }
                else if (rfmDevice.DeviceModel == DemodType.Board1077)
                {
                    deviceFamily = DeviceFamily.Cofdm;
                }


                Histogram1.DeviceFamily = deviceFamily;
                Histogram2.DeviceFamily = deviceFamily;

                // Each family sets the static tuner limits in Hz on DeviceSettings. SetupTabs is
                // called only after deviceFamily is assigned, because it picks the tab set from
                // that field.
                if (deviceFamily == DeviceFamily.Cofdm)
                {
                    // COFDM uses a 64-QAM constellation and tunes from 50 MHz to 860 MHz. It hides
                    // the lock EQ taps button when that button is on the toolbar, and it hides the
                    // firmware labels.
                    ConstellationDiagram.Mode = ConstellationMode.Qam64;
                    sbStatusBar.SettingsMode = DeviceFamily.Cofdm;
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum = 50000000;
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum = 860000000;
                    SetupTabs();
                    if (tbMainToolBar.Buttons.Contains(tbbLockEQTaps))
                    {
                        tbbLockEQTaps.Visible = false;
                    }
                    lblAboutDeviceFirmwareDisplay.Visible = false;
                    lblAboutDeviceFirmware.Visible = false;
                    SplashScreen.SetStatus("Loading COFDM Toolset...");
                }
                else if (deviceFamily == DeviceFamily.ATSC_QAM_B)
                {
                    sbStatusBar.SettingsMode = DeviceFamily.ATSC_QAM_B;
                    // ATSC/QAM-B tunes from 44 MHz to 885 MHz and shows the firmware labels.
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum = 44000000;
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum = 885000000;
                    SetupTabs();
                    
                    lblAboutDeviceFirmwareDisplay.Visible = true;
                    lblAboutDeviceFirmware.Visible = true;
                    SplashScreen.SetStatus("Loading QAM/ATSC Toolset...");
                }
                else if (deviceFamily == DeviceFamily.ATSC_QAM_B_ON_LAN)
                {
                    sbStatusBar.SettingsMode = DeviceFamily.ATSC_QAM_B_ON_LAN;
                    // The LAN variant also starts at 44 MHz but reaches 1002 MHz.
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum = 44000000;
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum = 1002000000;
                    SetupTabs();
                   
                    lblAboutDeviceFirmwareDisplay.Visible = true;
                    lblAboutDeviceFirmware.Visible = true;
                    SplashScreen.SetStatus("Loading QAM/ATSC Toolset...");
                }
                else
                {
                    // The fallback covers EdgeFamily and any other family: 53 MHz to 865 MHz, with
                    // the lock EQ taps button made visible again.
                    sbStatusBar.SettingsMode = DeviceFamily.EdgeFamily;
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum = 53000000;
                    Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum = 865000000;
                    SetupTabs();
                    
                    if (!tbMainToolBar.Buttons.Contains(tbbLockEQTaps) || !tbbLockEQTaps.Visible)
                        {
                            tbbLockEQTaps.Visible = true;
                        }
                    lblAboutDeviceFirmwareDisplay.Visible = true;
                    lblAboutDeviceFirmware.Visible = true;
                    SplashScreen.SetStatus("Loading 8VSB/QAM-B Toolset...");
                }

                // The first tab is selected before IO setup and settings collection.
                tcTabControl.SelectedIndex = 0;

                SetupIO();

                CollectSettings();

                // Device communication errors are routed through a ComErrorEventWrapper to
                // rfxDevice_ComErrHandler. The handler is kept in comErrServerHandler and
                // subscribed on each successful connect.
                comErrServerHandler = new ComErrorEventHandler(new Solvelix.BoardsAndChips.RFXDevice.ComErrorEventWrapper(rfxDevice_ComErrHandler).ServerEventHandler);
                rfmDevice.ComErrorHandler += comErrServerHandler;

                CheckStoreForLog();
                CheckStoreForAlarmLog();

                SetUIMode();

                UpdateBerWindowValues();

                // Settings are applied before the log is woken and the level ranges are set.
                ApplySettings();
                logs.Sleep = false;
                SetLevelRanges();

                // The device is tuned to the channel frequency, and SetEqDisabled(false) is
                // called, only when a channel is already selected.
                if (currentChannel != null)
                {
                    rfmDevice.TunerFrequencyHz = currentChannel.Frequency;

                    SetEqDisabled(false);
                }

                // Here the units are copied straight from the settings, with no comparison against
                // PriorMode.
                Histogram1.DisplayUnitsMode = Histogram2.DisplayUnitsMode = m_Settings.LimitMeasureUnits;
                Histogram1.HistogramIndex = 0;

                if (currentChannel != null)
                {
                    if (currentChannel.ModulationType == ModulationType.NTSC)
                    {
                        Histogram2.HistogramIndex = 1;
                    }
                    else if (currentChannel.ModulationType == ModulationType.Pilot)
                    {
                        Histogram2.HistogramIndex = 0;
                    }
                    else if (currentChannel.ModulationType == ModulationType.QAM16_8k)
                    {
                        Histogram2.HistogramIndex = 2;
                    }
                    else
                    {
                        Histogram2.HistogramIndex = 3;
                    }
                }

                // The main poller is woken last, and PriorMode is recorded so the next settings
                // run compares against these units.
                mainPoller.Sleep = false;
                PriorMode = (int)m_Settings.LimitMeasureUnits;
            }
            else
            {
                // A failed connect calls DisconnectFromDevice.
                DisconnectFromDevice();
            }
            // Runs on both the success and the failure path.
            Cursor.Current = Cursors.Default;
            SplashScreen.CloseForm();
            this.pnlLoad.Visible = false;
            this.pnlLoad.SendToBack();
        }

        #endregion

        /// <summary>
        /// Builds the ordered tab sets for each signal type. Each set starts with live monitoring
        /// and ends with About. These arrays must exist before SetupTabs runs, which keeps tabs in
        /// exactly this order.
        /// </summary>
        private void LoadTabPages()
        {
            m_TabCofdm = new TabPage[] { tbLiveMonitoring,
                                         tbModulationScheme,
                                         tbSymbolData,
                                         tbSpectrumDetail,
                                         tbAbout };

            m_TabNtsc = new TabPage[] { tbLiveMonitoring,
                                        tbSpectrumDetail,
                                        tbAbout };

            m_TabVsb = new TabPage[] { tbLiveMonitoring,
                                       tbSymbolData,
                                       tbSpectrum,
                                       tbSpectrumDetail,
                                       tbAbout };

            m_TabQam = new TabPage[] { tbLiveMonitoring,
                                       tbSymbolData,
                                       tbSpectrumDetail,
                                       tbAbout };
        }

        /// <summary>
        /// Brings the tab control into line with the wanted set. COFDM uses its own set. Otherwise
        /// an 8VSB channel uses the VSB set, NTSC or Pilot the NTSC set, any other modulation the
        /// QAM set, and no channel falls back to the VSB set.
        /// </summary>
        private void SetupTabs()
        {
            TabPage[] tabset = new TabPage[0];

            if (deviceFamily == DeviceFamily.Cofdm)
            {
                tabset = m_TabCofdm;
            }
            else
            {
                if (currentChannel != null)
                {
                    if (currentChannel.ModulationType == ModulationType.VSB8)
                    {
                        tabset = m_TabVsb;
                    }
                    else if (currentChannel.ModulationType == ModulationType.NTSC || currentChannel.ModulationType == ModulationType.Pilot)
                    {
                        tabset = m_TabNtsc;
                    }
                    else
                    {
                        tabset = m_TabQam;
                    }
                }
                else
                {
                    tabset = m_TabVsb;
                }
            }

            // i walks the current tabs, and j is the first tabset position still free to match, so
            // kept tabs stay in tabset order. A tab matching tabset[k] at or after j is kept. Any
            // other tab is removed and i stays put, because the next tab moves into slot i. For
            // example, Live, Spectrum, About against the QAM set keeps Live, removes Spectrum and
            // keeps About.
            int i = 0;
            int j = 0;

            while (i < tcTabControl.TabPages.Count)
            {
                bool found = false;

                for(int k = j; k < tabset.Length; k++)
                {
                    if (tcTabControl.TabPages[i] == tabset[k])
                    {
                        found = true;
                        i++;
                        j = k + 1;
                        break;
                    }
                }

                if (!found)
                {
                    // Before the selected tab is removed, the selection moves to the first tab.
                    // When the first tab itself is removed, the selection is left to the control.
                    if (i == tcTabControl.SelectedIndex && i > 0)
                    {
                        tcTabControl.SelectedIndex = 0;
                    }

                    tcTabControl.TabPages.Remove(tcTabControl.TabPages[i]);
                }
            }

            // The second pass inserts each missing tab at its slot. In the example, SymbolData
            // goes in at 1 and SpectrumDetail at 2, which gives Live, SymbolData, SpectrumDetail,
            // About.
            for(int k = 0; k < tabset.Length; k++)
            {
                if (k < tcTabControl.TabPages.Count && tcTabControl.TabPages[k] == tabset[k])
                {
                    continue;
                }

                tcTabControl.TabPages.Insert(k, tabset[k]);
            }

        }

        /// <summary>
        /// Copies one threshold set from the settings into localThresholds at index: the type, and
        /// for each thresholder the name, enable flag and low and upper warn and fail limits.
        /// </summary>
        private void GetLocalThresholds(int index)
        {
            // An index below zero or above localThresholds.Length throws before anything is
            // copied.
            if (index < 0 || index > localThresholds.Length)
            {
                throw new ArgumentOutOfRangeException("index", "The variable did not contain a valid threshold index");
            }

            int thresholdCount = (int)ThresholdType.Count;

            // COFDM copies only the first 10 thresholders. Other families copy ThresholdType.Count
            // of them.
            if (deviceFamily == DeviceFamily.Cofdm)
            {
                thresholdCount = 10;
            }

            localThresholds[index] = new Thresholds();
            localThresholds[index].Type = m_Settings.thresholds[index].Type;


            for (int i = 0; i < thresholdCount; i++)
            {
                localThresholds[index].thresholder[i].OptionName = m_Settings.thresholds[index].thresholder[i].OptionName;
                localThresholds[index].thresholder[i].Enabled = m_Settings.thresholds[index].thresholder[i].Enabled;
                localThresholds[index].thresholder[i].LowFail = m_Settings.thresholds[index].thresholder[i].LowFail;
                localThresholds[index].thresholder[i].LowWarn = m_Settings.thresholds[index].thresholder[i].LowWarn;
                localThresholds[index].thresholder[i].UpperWarn = m_Settings.thresholds[index].thresholder[i].UpperWarn;
                localThresholds[index].thresholder[i].UpperFail = m_Settings.thresholds[index].thresholder[i].UpperFail;
            }
        }

        /// <summary>
        /// Runs when the status bar value changes, and also when other handlers call it directly. A
        /// nonzero custom frequency goes straight to SetChannelUIMode with a null channel.
        /// Otherwise the selected plan entry becomes the current channel and is tuned.
        /// </summary>
        private void sbStatusBar_ValueChanged(object sender, EventArgs e)
        {
            // Records whether the spectrum manager was awake on entry and then puts it to sleep.
            // Its frequency, modulation, family and width are updated below only if it was awake,
            // and this method never wakes it again.
            bool spectrumManagerIdle = !spectrumManager.Sleep;

            spectrumManager.Sleep = true;

            if (sbStatusBar.CustomFrequency != 0)
            {
                DemodChannel manualChannel = null;
                SetChannelUIMode(ref manualChannel);
            }
            else
            {
                // Channel buttons stay disabled for the whole change and are enabled again at the
                // end, even when there is no device.
                sbStatusBar.ChannelButtonsEnabled = false;

                if (rfmDevice != null)
                {
                    mainPoller.Sleep = true;

                    // A value at or beyond the end of the plan skips the channel work and leaves
                    // currentChannel as it was, but SetChannelUIMode still runs.
                    if (sbStatusBar.Value < channelPlan.Count)
                    {
                        previousChannel = currentChannel;
                        // currentChannel gets a Clone of the plan entry, not the entry itself.
                        // previousChannel keeps the channel being left, which is used below to
                        // detect a change of modulation.
                        currentChannel = (DemodChannel)channelPlan[sbStatusBar.Value].Clone();

                        alarms.Channel = currentChannel;
                        logs.Channel = currentChannel;

                        if (currentChannel != null)
                        {
                            mainPoller.ChannelType = currentChannel.ModulationType;
                            mainPoller.Frequency = currentChannel.Frequency;

                            // While m_BlockFunction is set, the device is not retuned and the
                            // equalizer call is skipped. The UI state below still follows the new
                            // channel.
                            if (!m_BlockFunction)
                            {
                                rfmDevice.TuneChannel(currentChannel, m_Settings.DeviceSettings);

                                SetEqDisabled(false);

                               
                                if (tcTabControl.SelectedTab == tbSpectrumDetail)
                                {
                                    double rfLevel = 0.0;
                                    double nbLevel = 0.0;
                                    double pilotLevel = 0.0;
                                    rfmDevice.GetLevels(ref rfLevel, ref nbLevel, ref pilotLevel);
                                }
                                
                            }

                            sbStatusBar.CurrentChannel = currentChannel;

                            // Lock EQ taps is enabled only away from Spectrum Detail, for 8VSB or
                            // QAM16_8k, and when IsFreeVersion is false. NTSC and Pilot channels
                            // always disable it. Lock drawing is switched on only on that same
                            // path.
                            if (tcTabControl.SelectedTab != tbSpectrumDetail && currentChannel.ModulationType != ModulationType.NTSC && currentChannel.ModulationType != ModulationType.Pilot)
                            {
                                if ((currentChannel.ModulationType == ModulationType.VSB8 || currentChannel.ModulationType == ModulationType.QAM16_8k) && !IsFreeVersion)
                                {
                                    tbbLockEQTaps.Enabled = true;
                                }
                                else
                                {
                                    tbbLockEQTaps.Enabled = false;
                                }

                                mainPoller.DrawLocks = true;
                                sbStatusBar.DisableLocks = false;
                            }
                            else
                            {
                                tbbLockEQTaps.Enabled = false;
                            }

                            // isQam is true for the nine QAM and QPSK modulations listed,
                            // including the auto and bypass modes, and false for all others.
                            switch (currentChannel.ModulationType)
                            {
                                case ModulationType.QAM16:
                                case ModulationType.QAM32:
                                case ModulationType.QAM64:
                                case ModulationType.QAM64_128_256_Auto:
                                case ModulationType.QAM128:
                                case ModulationType.QAM256:
                                case ModulationType.QPSK:
                                case ModulationType.QAM16_64_256_Auto:
                                case ModulationType.QAM256_64_Bypass:
                                    {
                                        isQam = true;
                                    } break;

                                default:
                                    {
                                        isQam = false;
                                    } break;
                            }

                            // On the first channel change, thresholds for the new modulation are
                            // always copied. After that they are copied only while that
                            // modulation's slot is still null, so a set copied once is reused.
                            if (previousChannel != null)
                            {
                                if (localThresholds[DemodModeManager.GetIndex(currentChannel.ModulationType)] == null)
                                {
                                    GetLocalThresholds(DemodModeManager.GetIndex(currentChannel.ModulationType));
                                }
                            }
                            else
                            {
                                GetLocalThresholds(DemodModeManager.GetIndex(currentChannel.ModulationType));
                            }
                        }
                        else
                        {
                            mainPoller.ChannelType = ModulationType.None;
                            mainPoller.Frequency = 0;
                        }

                        if (spectrumManagerIdle)
                        {
                            if (currentChannel != null)
                            {
                                spectrumManager.Frequency = currentChannel.Frequency;
                                spectrumManager.ModulationType = currentChannel.ModulationType;
                            }
                            else
                            {
                                spectrumManager.Frequency = 0;
                                spectrumManager.ModulationType = ModulationType.None;
                            }

                            spectrumManager.DeviceFamily = deviceFamily;

                            // Channel width follows a COFDM channel's 6, 7 or 8 MHz bandwidth, and
                            // non-COFDM channels get 6 MHz. A COFDM bandwidth outside those three
                            // leaves the width unchanged.
                            CofdmDemodChannel cofdmChannel = currentChannel as CofdmDemodChannel;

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
                                spectrumManager.ChannelWidth = 6000000;
                            }
                        }

                        // SetChannelUIMode runs here only on the first change or when the
                        // modulation differs from the previous channel. It runs again
                        // unconditionally further down.
                        if (previousChannel == null || (currentChannel.ModulationType != previousChannel.ModulationType))
                        {
                            SetChannelUIMode(ref currentChannel);
                        }

                        // Pauses the UI thread for 300 ms after tuning, before device settings are
                        // read back.
                        System.Threading.Thread.Sleep(300);

                        // Device settings are read back, then settings are applied and updated and
                        // the level ranges are set, in that order.
                        additionalDeviceSettings = rfmDevice.DeviceSettings;

                        ApplySettings();
                        UpdateSettings();
                        SetLevelRanges();

                        // When DeviceType is DTU236A or the model is AD1300, the BER manager gets
                        // a 20 second reset window. Other models reset it, put it to sleep and
                        // restart BerResetTimer from zero by stopping it first.
                        if (DeviceType == DemodType.DTU236A || rfmDevice.DeviceModel == DemodType.AD1300)
                        {
                            myBerManager.SetResetWindowSeconds(20);
                        }
                        else
                        {
                            myBerManager.Reset();
                            myBerManager.Sleep = true;
                            BerResetTimer.Stop();
                            BerResetTimer.Start();
                        }

                        // NTSC channels reset the NTSC alarm status, draw the echo profile in dark
                        // gray and clear it. All other cases reset the normal alarms and draw in
                        // red.
                        if (currentChannel != null && currentChannel.ModulationType == ModulationType.NTSC)
                        {
                            alarms.ResetNtscAlarmStatus();

                            MultiPathEchoProfile.SeriesColor = System.Drawing.Color.DarkGray;
                            MultiPathEchoProfile.Clear();
                        }
                        else
                        {
                            alarms.ResetAlarmStatus();
                            MultiPathEchoProfile.SeriesColor = System.Drawing.Color.Red;
                        }

                        // A DarkGray back color marks the active spectrum mode button. Its click
                        // handler is run again, checking channel, then adjacent, then system, so
                        // that mode is shown for the new channel.
                        if (tcTabControl.SelectedTab == tbSpectrumDetail)
                        {
                            if (cmdSpectrumChannel.BackColor == System.Drawing.Color.DarkGray)
                            {
                                ChangeSpectrumMode_Click(cmdSpectrumChannel, e);
                            }
                            else if (cmdSpectrumAdjacent.BackColor == System.Drawing.Color.DarkGray)
                            {
                                ChangeSpectrumMode_Click(cmdSpectrumAdjacent, e);
                            }
                            else if (systemSpectrumSystem.BackColor == System.Drawing.Color.DarkGray)
                            {
                                ChangeSpectrumMode_Click(systemSpectrumSystem, e);
                            }
                        }

                        // On the SNR tab the graph takes the channel frequency and a 6 MHz
                        // bandwidth, raised to 7 or 8 MHz for COFDM channels of that width, and is
                        // then cleared.
                        if (tcTabControl.SelectedTab == tbSnr && currentChannel != null)
                        {
                            if (currentChannel != null)
                            {
                                graphSnr.Frequency = currentChannel.Frequency;
                            }
                            else
                            {
                                graphSnr.Frequency = 0;
                            }

                            graphSnr.Bandwidth = 6000000;

                            CofdmDemodChannel cofdmChannel = currentChannel as CofdmDemodChannel;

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

                            graphSnr.Clear();
                        }
                    }

                    // Runs on every path where a device exists, after any retune.
                    SetChannelUIMode(ref currentChannel);

                    // The main poller is woken here only because it was put to sleep above, which
                    // happens only when a device is present.
                    mainPoller.Sleep = false;
                }

                sbStatusBar.ChannelButtonsEnabled = true;

                // Tabs are rebuilt last to match the new channel's modulation, and this also runs
                // on the custom frequency path.
                SetupTabs();
            }
        }
    }
}
