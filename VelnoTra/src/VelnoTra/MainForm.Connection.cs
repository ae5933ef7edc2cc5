/*
 * Drives the connection lifecycle of the measurement device for the main form. A dialog picks a
 * device, ConnectToDevice claims it and builds the poller, BER and spectrum helpers for its model,
 * and Connect2 then loads settings, logs and the channel plan and wakes the poller. For the
 * DTU_238 model, Connect2 runs only after a background firmware load finishes, from the worker's
 * completion handler; other models call it directly. DisconnectFromDevice tears the same state
 * down and is also the cleanup path for a failed connect. The remaining methods work on state
 * shared across these steps (rfmDevice, currentChannel, deviceFamily, mainPoller): channel changes
 * from the status bar retune the device and update the tab set, and spectrum mode pauses
 * monitoring and logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using clearview.preferences;
using DTAPINET;
using VelnoTra.Components;
using VelnoTra.Components.BE;
using VelnoTra.Components.HIS;
using VelnoTra.Components.OFDM;
using VelnoTra.Components.RFLevel;
using VelnoTra.Components.Spectrum;
using VelnoTra.Components.Vwb;
using VelnoTra.Devices.Shared.DeviceArgs;
using VelnoTra.Settings;
using TeeChart;

namespace VelnoTra
{
    public partial class MainForm : Form
    {
        #region Private Methods
        /// <summary>
        /// Fills the About tab labels: the full application version, a three-block short form from
        /// TruncateLongVersion, the runtime version, and the connected device's model, serial and
        /// calibration date. Each device label shows Not Connected when no device is held.
        /// </summary>
        private void DisplayVersionInfo()
        {
            lblAboutApplicationVersion.Text = Application.ProductVersion.ToString(Types.VelnoTraCulture);
            lblAboutApplicationVersionSmall.Text = TruncateLongVersion(Application.ProductVersion.ToString(Types.VelnoTraCulture), 3);
            lblAboutDeviceDotNetFramework.Text = Environment.Version.ToString();
            if (rfmDevice != null)
            {
                lblAboutDevice.Text = Tools.GetEnumDescription(rfmDevice.DeviceModel).ToString(Types.VelnoTraCulture);
                lblAboutDeviceSerial.Text = rfmDevice.DeviceSerial.ToString(Types.VelnoTraCulture);
                lblAboutDeviceCalDate.Text = rfmDevice.DeviceCalDate.ToString("d",Types.VelnoTraCulture);
            }
            else
            {
                string notFound = "Not Connected";
                lblAboutDevice.Text = notFound;
                lblAboutDeviceSerial.Text = notFound;
                lblAboutDeviceCalDate.Text = notFound;
            }
            // The same four values are reused for both DTAPI queries below, and each successful
            // call overwrites them before they are formatted.
            int iMajor = 0;
            int iMinor = 0;
            int iBuild = 0;
            int iRevision = 0;
            DTAPI_RESULT result = DtGlobal.DtapiGetDtapiServiceVersion(ref iMajor, ref iMinor, ref iBuild, ref iRevision);
            if (result == DTAPI_RESULT.DTAPI_OK)
            {
                lblAboutDTAPIService.Text = string.Format("{0}.{1}.{2}.{3}", iMajor, iMinor, iBuild, iRevision);
            }
            else
            {
                lblAboutDTAPIService.Text = "Not Connected";
            }
            // The first argument is passed as 1. Result code 4119 is reported as Not Supported,
            // and any other failure as Not Connected.
            result = DtGlobal.DtapiGetDeviceDriverVersion(1, ref iMajor, ref iMinor, ref iBuild, ref iRevision);
            if (result == DTAPI_RESULT.DTAPI_OK)
            {
                lblAboutDeviceDriver.Text = string.Format("{0}.{1}.{2}.{3}", iMajor, iMinor, iBuild, iRevision);
            }
            else if ((int)result == 4119)
            {
                lblAboutDeviceDriver.Text = "Not Supported";
            }
            else
            {
                lblAboutDeviceDriver.Text = "Not Connected";
            }
        }

        /// <summary>
        /// Looks up the selected device by type and serial and, when no other client holds it,
        /// claims it and builds the per-model helpers. Returns false if the lookup yields null or
        /// the device already reports IsConnected. In the busy case the TuningParamsHandler
        /// subscription stays in place until DisconnectFromDevice removes it, which Connect does on
        /// failure.
        /// </summary>
        private bool ConnectToDevice()
        {
            bool connected = false;

            rfmDevice = devices.GetDevice(deviceType, deviceSerial.ToString());

            if (rfmDevice == null)
            {
                return false;

            }
            else
            {
                rfmDevice.TuningParamsHandler += tuningParams;


                if (!rfmDevice.IsConnected)
                {
                    rfmDevice.InformOfConnection();
			
                    mainPoller = new DevicePoller(this, rfmDevice);
                
                    // DTU_238 gets the COFDM BER manager; every other model gets the VSB/QAM one.
                    if (rfmDevice.DeviceModel == Types.DemodType.DTU_238)
                    {
                        berManager = new BerManagerCofdm(this);
                    }
                    else
                    {
                        berManager = new BerManagerVsbQam(this);
                    }

                    // Only DTU_236A and DTU_238 set the channel plan and profile file extensions
                    // and create a spectrum manager. Any other model leaves channelPlanExtension,
                    // profileExtension and spectrumManager as they were.
                    switch (rfmDevice.DeviceModel)
                    {
                        case Types.DemodType.DTU_236A:
                            channelPlanExtension = Types.C4ext;
                            profileExtension = Types.A4ext;
                            spectrumManager = new VelnoTra.Components.SpectrumManagerDualTuner(rfmDevice, spectrumDetail);    
                            break;
                        case Types.DemodType.DTU_238:
                            channelPlanExtension = Types.C2ext;
                            profileExtension = Types.A2ext;
                            spectrumManager = new VelnoTra.Components.SpectrumManagerDualTuner(rfmDevice, spectrumDetail);
                            break;
                        default:
                            break;
                    }

                    connected = true;
                }
                else
                {
                    MessageBox.Show(this, "Another client is already connected to this device.\nPlease disconnect this client and try to connect again.\n\nIf no other devices are connected, please wait 15 seconds and try again or restart the server.", "Device Busy", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    connected = false;
                }
            }

            // Reached only with a non-null rfmDevice, because a null lookup returned earlier. It
            // runs for both the connected and the busy outcome.
            logs.DeviceType = rfmDevice.DeviceModel;

            return connected;
        }

        /// <summary>
        /// Entry point for a user connect, which needs at least one detected device. The connect
        /// button is disabled while the dialog runs and is re-enabled here only on cancel. On
        /// success the splash screen stays open until Connect2 closes it, either directly or after
        /// firmware loading.
        /// </summary>
        private void Connect()
        {
            List<DeviceData> deviceList = devices.GetDeviceList();
            if (deviceList.Count > 0)
            {
                tbbConnect.Enabled = false;

                ConnectDialog connectDialog = new ConnectDialog(deviceList);

                DialogResult result = connectDialog.Connect();
                if (result == DialogResult.OK)
                {
                    deviceSerial = connectDialog.DeviceSerial;
                    deviceType = connectDialog.DeviceType;

                    // Processes pending window messages so the form repaints after the dialog
                    // closes, before the splash screen and loading panel appear.
                    Application.DoEvents();
                    SplashScreen.ShowSplashScreen(this);
                    pnlLoad.BringToFront();
                    pnlLoad.Visible = true;

                    SplashScreen.SetStatus("Connecting to Device...");
                    Cursor.Current = Cursors.WaitCursor;

                    // wasConnected records the outcome of this attempt alongside isConnected.
                    isConnected = ConnectToDevice();
                    wasConnected = isConnected;

                    Cursor.Current = Cursors.Default;
                    Application.DoEvents();

                    if (isConnected)
                    {
                        SplashScreen.SetStatus("Loading Device Firmware...");

                        // For DTU_238 the firmware is loaded on a BackgroundWorker. Progress
                        // updates the splash status, and the completion handler calls Connect2, so
                        // Connect returns before the device is ready in this case.
                        if (rfmDevice.DeviceModel == Types.DemodType.DTU_238)
                        {
                            firmwareBackgroundWorker = new System.ComponentModel.BackgroundWorker();
                            firmwareBackgroundWorker.WorkerReportsProgress = true;
                            firmwareBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(LoadFirmware_DoWork);
                            firmwareBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(LoadFirmware_RunWorkerCompleted);
                            firmwareBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(LoadFirmWare_ProgressChanged);
                            firmwareBackgroundWorker.RunWorkerAsync();
                        }
                        else
                        {
                            Connect2();
                        }
                    }
                    else
                    {
                        // A failed claim still runs the full teardown, which unsubscribes the
                        // tuning handler and resets the UI mode before the warning is shown.
                        DisconnectFromDevice();

                        SplashScreen.CloseForm();
                        Application.DoEvents();
                        MessageBox.Show("Device detected, but connection failed.\r\n\r\nYour device may be in use by another application or your device may not be functioning properly.", "Device Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Cursor.Current = Cursors.Default;
                        SplashScreen.CloseForm();
                        pnlLoad.Visible = false;
                        pnlLoad.SendToBack();
                    }
                }
                else
                {
                    tbbConnect.Enabled = true;
                }
            }
            else
            {
                // With no detected devices no dialog is shown, and SetUIMode refreshes the
                // controls for the unconnected state.
                MessageBox.Show("No devices were detected.  Please connect a device and try again.", "No Devices", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SetUIMode();
            }
        }

        /// <summary>
        /// Second half of connecting, run on the UI thread either directly from Connect or from the
        /// firmware completion handler. It sets deviceFamily from the model. Settings must be
        /// collected before LoadChannelPlan, because the plan name comes from settings.CurrentPlan
        /// and its extension from ConnectToDevice.
        /// </summary>
        private void Connect2()
        {
            // Default status text, replaced only for DTU_236A and DTU_238. For any other model
            // deviceFamily also keeps its previous value.
            string statusLabel = "Loading 8VSB/QAM-B Toolset...";

            // Shows the model with dashes, so DTU_236A appears as DTU-236A.
            deviceNameLabel.Text = rfmDevice.DeviceModel.ToString().Replace("_", "-");

            //notify static class
            DemodModeManager.DemodType = rfmDevice.DeviceModel;

            //if DTU-236A tuner is connected then force Qam/ATSC Mode
            if (rfmDevice.DeviceModel == Types.DemodType.DTU_236A)
            {
                deviceFamily = Types.DeviceFamily.QamVsb1GHz;
                statusLabel = "Loading QAM/ATSC Toolset...";
                tbbDivider1.Visible = true;
                tbbLockEQTaps.Visible = true;
            }
            //if DTU-238 TUner is connected then force COFDM Mode
            else if (rfmDevice.DeviceModel == Types.DemodType.DTU_238)
            {
                deviceFamily = Types.DeviceFamily.Cofdm;
                statusLabel = "Loading COFDM Toolset...";
                tbbDivider1.Visible = false;
                tbbLockEQTaps.Visible = false;
            }

            alarms.Initialize(deviceFamily);

            // Tuner limits are scaled by 1,000,000 and truncated to int, so 1002.5 becomes
            // 1002500000. The scaled value must fit an int, which caps the unscaled limit near
            // 2147.48.
            DeviceSettings.TunerMinimum = (int)(rfmDevice.TunerMinimum * 1000000.0);
            DeviceSettings.TunerMaximum = (int)(rfmDevice.TunerMaximum * 1000000.0);

            sbStatusBar.SettingsMode = deviceFamily;
            SplashScreen.SetStatus(statusLabel);
            remoteIO = new FilesystemUtil();
            CollectSettings();
            UpdateGlobalSettings();
            CheckStoreForLog();
            CheckStoreForAlarmLog();
            LoadChannelPlan();
            SetChannel();
            // In calibration mode the tab last saved in client settings is reselected; otherwise
            // the first tab is selected.
            if (isCalMode)
            {
                tcTabControl.SelectedIndex = clientSettings.MfgActiveTab;
            }
            else
            {
                tcTabControl.SelectedIndex = 0;
            }
            Histogram1.DeviceFamily = deviceFamily;
            Histogram2.DeviceFamily = deviceFamily;

            Histogram1.Device = deviceType;
            Histogram2.Device = deviceType;

            // Logging, and the poller further down, are woken only after settings, the plan and
            // the channel are in place.
            logs.Sleep = false;

            // With a current channel, the device is tuned to it and the two histograms are chosen
            // by modulation. NTSC shows video carrier level and C/N, DVB-T and DVB-T2 show RF
            // level and EVM, and anything else shows RF level and MER.
            if (currentChannel != null)
            {
                rfmDevice.TunerFrequencyHz = currentChannel.Frequency;
                SetEqDisabled(false);
                if (currentChannel.ModulationType == Types.ModulationType.Ntsc)
                {
                    Histogram1.HistogramType = Types.HistogramType.VideoCarrierLevel;
                    Histogram2.HistogramType = Types.HistogramType.CNRatio;
                }
                else if (((currentChannel.ModulationType == Types.ModulationType.DvbT) ||
                          (currentChannel.ModulationType == Types.ModulationType.DvbT2)))
                {
                    Histogram1.HistogramType = Types.HistogramType.RFLevel;
                    Histogram2.HistogramType = Types.HistogramType.Evm;
                }
                else
                {
                    Histogram1.HistogramType = Types.HistogramType.RFLevel;
                    Histogram2.HistogramType = Types.HistogramType.Mer;
                }
            }

            mainPoller.Sleep = false;

            // Records the measurement units in force at connect time in priorMode.
            priorMode = Measurement.Units;

            // Closes the splash and loading panel opened in Connect, ending the connect sequence.
            Cursor.Current = Cursors.Default;
            SplashScreen.CloseForm();
            pnlLoad.Visible = false;
            pnlLoad.SendToBack();
        }

        /// <summary>
        /// Runs on the worker thread. The device loads its own firmware and reports progress and
        /// its result through the worker and the event args.
        /// </summary>
        private void LoadFirmware_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            this.rfmDevice.LoadFirmware(worker, e);
        }

        /// <summary>
        /// Raised after the firmware worker ends. An Error shows the exception message, a string
        /// result is shown as a warning, and FlashWriteErrorEventArgs shows the file, status and
        /// record. Any other non-null result is reported as the wrong type. Connect2 runs after
        /// every outcome, including errors.
        /// </summary>
        private void LoadFirmware_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("An exception was thrown during the firmware loading process: " + Environment.NewLine + Environment.NewLine + e.Error.Message, "Firmware Load Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Result != null)
            {
                if (e.Result is string)
                {
                    string result = e.Result as string;
                    MessageBox.Show(result, "Firmware Load Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (e.Result is FlashWriteErrorEventArgs)
                {
                    FlashWriteErrorEventArgs result = e.Result as FlashWriteErrorEventArgs;
                    MessageBox.Show("An error occurred while flashing the device with file: " + result.Filename + "\nStatus: " + result.Status.ToString() + "\nFile record: " + result.Record.ToString(), "Firmware Load Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("The firmware load returned an result object of the wrong type.", "Firmware Result Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            Connect2();
        }

        /// <summary>
        /// Appends the worker's reported percentage, for example Loading Device Firmware... 40%.
        /// </summary>
        private void LoadFirmWare_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            SplashScreen.SetStatus("Loading Device Firmware... " + e.ProgressPercentage.ToString() + "%");
        }

        /// <summary>
        /// Stops recording and signals the poller, spectrum and BER threads through their
        /// KillThread flags. It then stops logging and releases the device, swallowing any
        /// exception in that sequence. The finally block still marks the form disconnected,
        /// uninitializes and drops rfmDevice and berManager, stops the hardware timer and resets
        /// the UI. mainPoller and spectrumManager keep their references. Always returns true.
        /// </summary>
        private bool DisconnectFromDevice()
        {
            try
            {
                recordprompt.StopRecording();
                recordprompt.Close();

                if (mainPoller != null)
                    mainPoller.KillThread = true;

                if (spectrumManager != null)
                    spectrumManager.KillThread = true;

                if (berManager != null)
                    berManager.KillThread = true;

                if (logs != null)
                    logs.StopLogging();

                // Clearing the channel means later UI refreshes see no active channel.
                currentChannel = null;

                if (rfmDevice != null)
                {
                    rfmDevice.StopSpectrum();
                    rfmDevice.Disconnect();
                    rfmDevice.EqEnabled = true;
                    // Removes the handler added in ConnectToDevice, so a reconnect does not
                    // subscribe it a second time.
                    rfmDevice.TuningParamsHandler -= tuningParams;
                }
            }

            catch (Exception)
            { }

            finally
            {
                isConnected = false;
                if (rfmDevice != null)
                {
                    rfmDevice.Uninitialize();
                    rfmDevice = null;
                }

                berManager = null;
                ActivatedHardwareTimer.Enabled = false;

                SetUIMode();
            }

            deviceNameLabel.Text = "";

            return true;
        }

        /// <summary>
        /// Reloads the plan named by settings.CurrentPlan plus the model's extension. A current
        /// channel whose ChannelNumber is Custom is kept aside and appended after the channel list
        /// and status bar range are built. It therefore sits in the plan but not in channelList or
        /// within the status bar maximum.
        /// </summary>
        private void LoadChannelPlan()
        {
            Channel tempChannel = null;
            if ((currentChannel != null) && (currentChannel.ChannelNumber == "Custom"))
            {
                tempChannel = currentChannel;
            }

            mainChannelPlan = new ChannelPlan(); //reload channel plan with settings from new client       

            mainChannelPlan.DeSerializeCollection(settings.CurrentPlan + channelPlanExtension);

            // A non-empty plan that contains NTSC channels but has a zero CarrierSignal is
            // rejected: the current plan name is cleared and an empty plan is used instead.
            if (mainChannelPlan.CarrierSignal == 0 && mainChannelPlan.Count != 0 && mainChannelPlan.ContainsChannelType(Types.ModulationType.Ntsc))
            {
                settings.CurrentPlan = ""; // if empty channel plan comes up in the menu they will select it and be able to correct the situation
                MessageBox.Show("The channel plan you are attempting to use does not have a C/N Noise Floor Frequency specified.\nPlease edit this plan to specify this value or choose a different channel plan from the Settings window.", "No C/N Noise Floor Frequency Specified");
                mainChannelPlan = new ChannelPlan();
            }

            // The status bar value indexes the plan, so its maximum is the last index: 12 channels
            // give 11. An empty plan gives 0.
            if (mainChannelPlan.Count > 0)
            {
                sbStatusBar.Maximum = mainChannelPlan.Count - 1;
            }
            else
            {
                sbStatusBar.Maximum = 0;
            }

            // EQ is re-enabled when the plan's first entry is non-null.
            if (mainChannelPlan[0] != null)
            {
                SetEqDisabled(false);
            }

            SetChannelList();
            SetOptionsList();

            if (tempChannel != null)
            {
                mainChannelPlan.Add(tempChannel);
            }
        }

        /// <summary>
        /// Copies the plan's channels into channelList and hands that list to the status bar. The
        /// list is cleared first, so a reload does not duplicate entries.
        /// </summary>
        private void SetChannelList()
        {
            channelList.Clear();
            foreach (Channel c in mainChannelPlan)
            {
                channelList.Add(c);
            }
            sbStatusBar.SetChannelList(channelList);
        }

        /// <summary>
        /// Only the COFDM family gets a profile options list, holding the descriptions of
        /// Profile.Base and Profile.Lite. Other families leave the status bar's options untouched.
        /// </summary>
        private void SetOptionsList()
        {
            if (deviceFamily == Types.DeviceFamily.Cofdm)
            {
                List<string> optionsList = new List<string>(new string[]{
                    Tools.GetEnumDescription(Types.Profile.Base), 
                    Tools.GetEnumDescription(Types.Profile.Lite)
                });

                sbStatusBar.SetOptionsList(optionsList);
            }
        }

        /// <summary>
        /// remove files that are outdated for alarm log 
        /// </summary>
        private void CheckStoreForAlarmLog()
        {
            // Runs only when settings exist, alarm logging is enabled and the alarm log folder
            // exists. It sets the process working directory to the client log path. GetFiles
            // returns names that include Types.ALPath, and these are prefixed with the client log
            // path again for FileInfo and Delete. Each file created at or before now minus
            // StoreFor is deleted: with StoreFor of 30 days, a file created 31 days ago is
            // removed. The first failure shows a message and skips the remaining files.
            try
            {
                if (settings != null && settings.alarmSettings.Enabled && Directory.Exists(GetClientLogPath() + Types.ALPath))
                {
                    Directory.SetCurrentDirectory(GetClientLogPath());
                    string[] fnames = Directory.GetFiles(Types.ALPath);

                    if (fnames.Length != 0)
                    {
                        foreach (string fname in fnames)
                        {
                            if (DateTime.Now.Subtract(settings.alarmSettings.StoreFor) >= new FileInfo(GetClientLogPath() + fname).CreationTime)
                            {
                                File.Delete(GetClientLogPath() + fname);
                            }
                        }
                    }
                }
                return;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Function error - CheckStoreForAlarmLog:\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// check for old log files to be deleted
        /// </summary>
        private void CheckStoreForLog()
        {
            // Applies the same pruning as CheckStoreForAlarmLog to the Types.ILPath folder when
            // logging is enabled, using LogStoreFor as the age limit. The working directory stays
            // set to the client log path after either method returns.
            try
            {
                if (settings != null && settings.logSettings.LogEnabled && Directory.Exists(GetClientLogPath() + Types.ILPath))
                {
                    Directory.SetCurrentDirectory(GetClientLogPath());
                    string[] fnames = Directory.GetFiles(Types.ILPath);

                    if (fnames.Length != 0)
                    {
                        foreach (string fname in fnames)
                        {
                            if (DateTime.Now.Subtract(settings.logSettings.LogStoreFor) >= new FileInfo(GetClientLogPath() + fname).CreationTime)
                            {
                                File.Delete(GetClientLogPath() + fname);
                            }
                        }
                    }
                }
                return;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Function error - CheckStoreForLog:\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Splits a packed value into four bytes, most significant first, so 0x01020304 gives
        /// 1.2.3.4. Bits above the low 32 are masked away.
        /// </summary>
        private static string GetVersionString(long version)
        {
            // Build a version string out of the four octets

            string versionString = ((version & 0xFF000000) >> 24) + "."
                                 + ((version & 0x00FF0000) >> 16) + "."
                                 + ((version & 0x0000FF00) >> 8) + "."
                                 + ((version & 0x000000FF));

            return versionString;
        }

        private static string TruncateLongVersion(string version, int desiredBlocks)
        {
            string shortVersion = "";
            int blockCount = 0;
            int dotIndex = 0;

            while ((dotIndex != -1) && (blockCount < desiredBlocks))
            {
                dotIndex = version.IndexOf(".");
                if (dotIndex == 0)
                {
                    version = version.Substring(0, 1);
                }
                else
                {
                    if (!string.IsNullOrEmpty(shortVersion))
                    {
                        shortVersion += ".";
                    }

                    if (dotIndex != -1)
                    {
                        shortVersion += version.Substring(0, dotIndex);
                        version = version.Substring(dotIndex + 1);

                        blockCount++;
                    }
                    else
                    {
                        shortVersion += version;
                        break;
                    }
                }
            }

            return shortVersion;
        }

        /// <summary>
        /// Enters spectrum detail mode. With askInput the user must confirm, and the result stays
        /// No if no device or channel is present; without askInput the method proceeds as if Yes.
        /// Confirming stops the poller's diagrams and drawing, disables record and EQ lock, and
        /// inhibits logging before the channel spectrum button is clicked. The returned result
        /// tells the caller whether the mode was entered.
        /// </summary>
        private DialogResult StartSpectrumMode(bool askInput)
        {
            spectrumDetail.Clear();

            DialogResult result = DialogResult.No;
            if (askInput)
            {
                if ((rfmDevice != null) && (currentChannel != null))
                {
                    // The narrower warning, covering only RF and pilot level logging, applies to
                    // DTU_236A on a non-NTSC channel. All other cases warn that all logging stops.
                    if ((rfmDevice.DeviceModel != Types.DemodType.DTU_236A) || (currentChannel.ModulationType == Types.ModulationType.Ntsc))
                    {
                        result = MessageBox.Show("You are about to enter Spectrum Detail Mode, doing so will disable any logging, \nalarms and other channel specific monitoring, do you wish to proceed?", "VelnoTra", MessageBoxButtons.YesNo);
                    }
                    else
                    {
                        result = MessageBox.Show("You are about to enter Spectrum Detail Mode, doing so will disable RF \nand Pilot Level logging, alarms and other channel specific monitoring, \ndo you wish to proceed?", "VelnoTra", MessageBoxButtons.YesNo);
                    }
                }
            }
            else
            {
                result = DialogResult.Yes;
            }

            if (DialogResult.Yes == result)
            {
                mainPoller.stopImpulseResponseDiagram();
                mainPoller.stopConstellationDiagram();

                mainPoller.EnableLevelCheck = false;

                mainPoller.DrawAdditionalDeviceSettings = true;
                mainPoller.DrawSymbolData = false;
                mainPoller.DrawImpulseResponse = false;
                mainPoller.DrawOnlineSpectrumData = false;

                if (rfmDevice.DeviceModel == Types.DemodType.DTU_236A)
                {
                    mainPoller.DrawBitError = false;
                    mainPoller.DrawEvmMerMargin = false;
                }

                tbbRecord.Enabled = false;
                tbbLockEQTaps.Enabled = false;

                if (rfmDevice != null)
                {
                    // For NTSC the poller is put to sleep, and this thread blocks, checking every
                    // 100 ms, until the poller reports IsAsleep. Locks and the alarm display are
                    // then disabled and all logging is inhibited. Other modulations keep the
                    // poller running and inhibit only the level meters.
                    if (currentChannel.ModulationType == Types.ModulationType.Ntsc)
                    {
                        if (!mainPoller.Sleep)
                        {
                            mainPoller.Sleep = true;

                            while (!mainPoller.IsAsleep)
                            {
                                Thread.Sleep(100);
                            }

                            sbStatusBar.DisableLocks = true;
                            madAlarm.Enabled = false;
                        }
                        mainPoller.DrawEvmMerMargin = false;
                        InhibitAllLoggging(true);
                    }
                    else
                    {
                        InhibitLevelLoggging(true);
                    }
                }

                // The spectrum manager takes frequency, modulation, family and bandwidth from the
                // channel before the channel spectrum button is clicked. With no channel, only the
                // click happens.
                if (currentChannel != null)
                {
                    spectrumManager.Frequency = currentChannel.Frequency;
                    spectrumManager.ModulationType = currentChannel.ModulationType;
                    spectrumManager.DeviceFamily = deviceFamily;

                    SetSpectrumBandwidth(currentChannel.ChannelBandwidth);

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
        /// Stops the device spectrum, points the spectrum manager at the current channel and
        /// switches it to channel mode through Invoke, which runs the call on the form's UI thread.
        /// The three spectrum mode buttons are reset to black, then the thread waits 750 ms.
        /// rfmDevice, spectrumManager and currentChannel must all be non-null.
        /// </summary>
        private void ResetSpectrum()
        {
            rfmDevice.StopSpectrum();
            spectrumManager.Frequency = currentChannel.Frequency;
            spectrumManager.ModulationType = currentChannel.ModulationType;

            Invoke((SetSpectrumMode)spectrumManager.SetSpectrumMode, Types.SpectrumMode.Channel, true);

            cmdSpectrumChannel.BackColor = System.Drawing.Color.Black;
            cmdSpectrumAdjacent.BackColor = System.Drawing.Color.Black;
            systemSpectrumSystem.BackColor = System.Drawing.Color.Black;

            Thread.Sleep(750); //So that the spectrum will be valid!!
        }

        private void SetSpectrumBandwidth(Types.Bandwidth bandwidth)
        {
            spectrumManager.Bandwidth = bandwidth;
        }

        /// <summary>
        /// Blocks or unblocks only the channel and pilot level meters, the subset used when
        /// spectrum mode keeps the poller running.
        /// </summary>
        private void InhibitLevelLoggging(bool inhibitLog)
        {
            vwbChannelLevel.BlockLogging = inhibitLog;
            vwbPilotLevel.BlockLogging = inhibitLog;
        }

        /// <summary>
        /// Blocks or unblocks logging on every level, MER, margin, EVM and bit error meter listed
        /// here.
        /// </summary>
        private void InhibitAllLoggging(bool inhibitLog)
        {
            vwbChannelLevel.BlockLogging = inhibitLog;
            vwbPilotLevel.BlockLogging = inhibitLog;
            vwbMer.BlockLogging = inhibitLog;
            vwbMargin.BlockLogging = inhibitLog;
            vwbEvm.BlockLogging = inhibitLog;
            bePER.BlockLogging = inhibitLog;
            beErrorSec.BlockLogging = inhibitLog;
            beBurstES.BlockLogging = inhibitLog;
            beBer1.BlockLogging = inhibitLog;
            beBer2.BlockLogging = inhibitLog;
            bePN23.BlockLogging = inhibitLog;
        }

        /// <summary>
        /// Takes the inverse: passing true turns the device equalizer off.
        /// </summary>
        private void DisableEq(bool disable)
        {
            rfmDevice.EqEnabled = !disable;
        }

        /// <summary>
        /// Builds the ordered tab set for each mode. SetupTabs keeps tabs in these array orders, so
        /// a page's position here becomes its position in the tab control. Must run before
        /// SetupTabs, which reads these arrays.
        /// </summary>
        private void LoadTabPages()
        {
            m_TabDefault = new TabPage[] {
                tbAbout,
            };

            m_TabCal = new TabPage[] {
                tbCalibration,
                tbQa,
            };

            m_TabCofdm = new TabPage[] {
                tbSystemMonitor,
                tbModulationScheme,
                tbModulationDetail,
                tbImpulseResponse,
                tbSpectrumDetail,
                tbAbout
            };

            m_TabDvbc = new TabPage[] {
                tbSystemMonitor,
                tbModulationScheme,
                tbModulationDetail,
                tbSpectrumDetail,
                tbAbout
            };

            m_TabNtsc = new TabPage[] {
                tbSystemMonitor,
                tbSpectrumDetail,
                tbAbout
            };

            m_TabVsb = new TabPage[] {
                tbSystemMonitor,
                tbModulationDetail,
                tbMultipathDetail,
                tbSpectrumDetail,
                tbAbout
            };

            m_TabQam = new TabPage[] {
                tbSystemMonitor,
                tbModulationDetail,
                tbSpectrumDetail,
                tbAbout
            };

        }

        /// <summary>
        /// Chooses a tab set from calibration mode, device family and the current channel, then
        /// edits tcTabControl in place to match it. COFDM uses the DVB-C set for DVB-C, DVB-C2 and
        /// 5 MHz DVB-T. Other families choose by 8VSB, NTSC or otherwise QAM, and default to the
        /// VSB set when there is no channel.
        /// </summary>
        private void SetupTabs()
        {
            TabPage[] tabPages = new TabPage[0];
            if (isCalMode)
            {
                tabPages = m_TabCal;
            }
            else if (deviceFamily == Types.DeviceFamily.Cofdm)
            {
                if (currentChannel != null)
                {
                    if ((currentChannel.ModulationType == Types.ModulationType.DvbC) || (currentChannel.ModulationType == Types.ModulationType.DvbC2) ||
                        ((currentChannel.ModulationType == Types.ModulationType.DvbT) && (currentChannel.ChannelBandwidth == Types.Bandwidth.Mhz5)))
                    {
                        tabPages = m_TabDvbc;
                    }
                    else
                    {
                        tabPages = m_TabCofdm;
                    }
                }
                else
                {
                    tabPages = m_TabCofdm;
                }
            }
            else
            {
                if (currentChannel != null)
                {
                    if (currentChannel.ModulationType == Types.ModulationType.EightVsb)
                    {
                        tabPages = m_TabVsb;
                    }
                    else if (currentChannel.ModulationType == Types.ModulationType.Ntsc)
                    {
                        tabPages = m_TabNtsc;
                    }
                    else
                    {
                        tabPages = m_TabQam;
                    }
                }
                else
                {
                    tabPages = m_TabVsb;
                }
            }

            // First pass: walk the existing tabs and keep each one found later in the desired
            // array than the last kept one. Any other tab is removed without advancing, so the
            // next tab shifts into its place. Going from the VSB set to the QAM set, Multipath
            // Detail is not found after Modulation Detail and is removed. If a removed tab is
            // selected and not first, selection moves to index 0 first.
            int desiredTabIndex = 0;
            int currentTab = 0;
            while (currentTab < tcTabControl.TabPages.Count)
            {
                bool cont = false;
                for (int j = desiredTabIndex; j < tabPages.Length; j++)
                {
                    if (tcTabControl.TabPages[currentTab] == tabPages[j])
                    {
                        cont = true;
                        currentTab++;
                        desiredTabIndex = j + 1;
                        break;
                    }
                }
                if (!cont)
                {
                    if (currentTab == tcTabControl.SelectedIndex)
                    {
                        if (currentTab > 0)
                        {
                            tcTabControl.SelectedIndex = 0;
                        }
                    }
                    tcTabControl.TabPages.Remove(tcTabControl.TabPages[currentTab]);
                }
            }

            // Second pass: insert each missing desired page at its index. Pages kept by the first
            // pass already match and are skipped.
            for (int i = 0; i < tabPages.Length; i++)
            {
                if ((i < tcTabControl.TabPages.Count) && (tcTabControl.TabPages[i] == tabPages[i]))
                {
                    continue;
                }

                tcTabControl.TabPages.Insert(i, tabPages[i]);
            }

            // Spectrum detail is never left selected after a tab change.
            if (tcTabControl.SelectedTab == tbSpectrumDetail)
            {
                tcTabControl.SelectedIndex = 0;
            }

            Application.DoEvents();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles a channel change from the status bar, with channel buttons disabled until the
        /// end. A nonzero custom frequency drops the current channel. Otherwise the poller sleeps
        /// while a clone of the selected plan entry is pushed to alarms, logs, the poller,
        /// histograms and the status bar. The device is then retuned, BER and spectrum are reset,
        /// and the poller wakes again. Tabs and UI mode are refreshed in every case.
        /// </summary>
        private void sbStatusBar_ValueChanged(object sender, EventArgs e)
        {
            sbStatusBar.ChannelButtonsEnabled = false;
            if (rfmDevice != null)
            {
                if (sbStatusBar.CustomFrequency != 0)
                {
                    currentChannel = null;
                }
                else
                {
                    mainPoller.Sleep = true;

                    // A value at or past the plan's count skips retuning and resets, but still
                    // reaches SetChannelUIMode and wakes the poller.
                    if (sbStatusBar.Value < mainChannelPlan.Count)
                    {
                        // Keep track of the prior channel
                        previousChannel = currentChannel;

                        // We must use a clone of the channel from the channel plan. In addition, we make a clone before 
                        // using the channel to ensure that nothing modifies the channel object in the channel plan (which 
                        // would mean that the next time we reference it we may not have the values we expect).
                        currentChannel = (Channel)mainChannelPlan[sbStatusBar.Value].Clone();

                        if (currentChannel != null)
                        {
                            alarms.Channel = currentChannel;
                            logs.Channel = currentChannel;
                            mainPoller.ChannelType = currentChannel.ModulationType;
                            mainPoller.Frequency = currentChannel.Frequency;
                            Histogram1.Modulation = currentChannel.ModulationType;
                            Histogram2.Modulation = currentChannel.ModulationType;
                            sbStatusBar.CurrentChannel = currentChannel;

                            // When blockFunction is set, the channel state is updated but the
                            // device is not retuned.
                            if (!blockFunction)
                            {
                                rfmDevice.TuneChannel(currentChannel, false);
                                SetEqDisabled(false);
                                if (deviceFamily == Types.DeviceFamily.Cofdm)
                                {
                                    sbStatusBar.ClearStreamSelection();
                                    sbStatusBar.ClearOptions();
                                }
                            }

                            // Lock and PLP controls are set only outside spectrum detail and for
                            // non-NTSC channels. PLP selection shows for DVB-T2 and DVB-C2 in the
                            // COFDM family, and EQ tap locking is enabled only for 8VSB when
                            // isFreeVersion is false.
                            if (tcTabControl.SelectedTab != tbSpectrumDetail && currentChannel.ModulationType != Types.ModulationType.Ntsc)
                            {
                                sbStatusBar.ShowPlpSection(false);
                                tbbLockEQTaps.Enabled = false;

                                sbStatusBar.DisableLocks = false;
                                if (deviceFamily == Types.DeviceFamily.Cofdm)
                                {
                                    ofdmStatusComponent.ModType = currentChannel.ModulationType;
                                    if ((currentChannel.ModulationType == Types.ModulationType.DvbT2) ||
                                        (currentChannel.ModulationType == Types.ModulationType.DvbC2))
                                    {
                                        sbStatusBar.ShowPlpSection(true);
                                    }
                                }
                                else
                                {
                                    if (!isFreeVersion)
                                    {
                                        if (currentChannel.ModulationType == Types.ModulationType.EightVsb)
                                        {
                                            tbbLockEQTaps.Enabled = true;
                                        }
                                    }
                                }

                                mainPoller.DrawLocks = true;
                            }

                            if (currentChannel.ModulationType == Types.ModulationType.Ntsc)
                            {
                                tbbLockEQTaps.Enabled = false;

                                MultiPathEchoProfile.SeriesColor = System.Drawing.Color.DarkGray;
                                MultiPathEchoProfile.Clear();
                            }
                            else
                            {
                                MultiPathEchoProfile.SeriesColor = System.Drawing.Color.Red;
                            }

                            alarms.ResetAlarmStatus(); // Clear the alarmStatus map

                            // isQam is true for the listed QAM A, B and C variants and for DVB-C.
                            // Any other modulation, including DVB-C2, sets it false.
                            switch (currentChannel.ModulationType)
                            {
                                case Types.ModulationType.Qam64B:
                                case Types.ModulationType.Qam256B:
                                case Types.ModulationType.Qam16A:
                                case Types.ModulationType.Qam32A:
                                case Types.ModulationType.Qam64A:
                                case Types.ModulationType.Qam128A:
                                case Types.ModulationType.Qam256A:
                                case Types.ModulationType.Qam64C:
                                case Types.ModulationType.Qam256C:
                                case Types.ModulationType.DvbC:
                                case Types.ModulationType.Qam16C:
                                case Types.ModulationType.Qam32C:
                                case Types.ModulationType.Qam128C:
                                    isQam = true;
                                    break;
                                default:
                                    isQam = false;
                                    break;
                            }
                        }
                        else
                        {
                            // Fallback when the clone is null: the poller targets 8VSB at
                            // frequency 0.
                            mainPoller.ChannelType = Types.ModulationType.EightVsb;
                            mainPoller.Frequency = 0;
                        }

                        // Waits 300 ms after tuning before reading the device settings that
                        // ApplyChannelSettings uses.
                        Thread.Sleep(300);

                        additionalDeviceSettings = rfmDevice.DeviceSettings;
                        ApplyChannelSettings();

                        // BER counts restart for the new channel, and Stop followed by Start
                        // restarts the BER reset timer from zero.
                        berManager.Reset();
                        berManager.Sleep = true;
                        BerResetTimer.Stop();
                        BerResetTimer.Start();

                        // ResetSpectrum blocks a further 750 ms, so with the earlier 300 ms wait a
                        // channel change holds the UI thread for over a second.
                        ResetSpectrum();
                    }

                    // Runs even when the value was out of range, passing the current channel by
                    // reference.
                    SetChannelUIMode(ref currentChannel);
                    mainPoller.Sleep = false;
                }
            }
            SetupTabs();
            SetUIMode();
            sbStatusBar.ChannelButtonsEnabled = true;
        }

        /// <summary>
        /// Forwards the chosen stream's Id to the device; a null stream is ignored.
        /// </summary>
        private void sbStatusBar_StreamChanged(object sender, StreamChangedEventArgs e)
        {
            if (e.Stream != null)
            {
                rfmDevice.StreamSelection = e.Stream.Id;
            }
        }
        #endregion
    }
}
