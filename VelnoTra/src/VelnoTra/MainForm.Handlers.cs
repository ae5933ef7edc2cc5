/*
 * Runs the main window: it sets up and tears down the form, turns keyboard shortcuts and toolbar
 * clicks into device actions, and reconfigures the shared poller each time the user changes tab.
 * The constructor fixes gauge ranges and allocates histogram buffers. Load registers widgets for
 * logging, restores client settings and subscribes to power events. Closing saves settings and
 * disconnects. Toolbar actions, reached directly or through KeyDown, pause and resume mainPoller,
 * berManager and spectrumManager around dialogs. The Set* methods take values from the device
 * side, push them into the value widgets and histograms, and do nothing in the free version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using System.IO;
using Microsoft.Win32;
using VelnoTra.Settings;
using Tools = VelnoTra.Legacy.Tools;
using DTAPINET;
using VelnoTra.Legacy;

namespace VelnoTra
{
	/// <summary>
	/// MainForm is the primary form for the VelnoTra application.
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// Receives the eleven widgets registered in MainForm_Load so their values can be logged.
		/// </summary>
		private MasterLogs logs = new MasterLogs();
		private string settingsExtension = Types.MSext;
		private string profileExtension = Types.AIext;
		private string deviceManufacturer = "";
		private string deviceSerial = "";
		/// <summary>
		/// Index of the last tab accepted by tcTabControl_SelectedIndexChanged, or -1 before any
		/// change; used to return to a tab when spectrum mode is declined.
		/// </summary>
		private int lastTab = -1;
		/// <summary>
		/// Created with a null argument so the Visible check in the Record case works before the
		/// first recording. It is replaced by a fresh RecordDialog each time recording is opened
		/// while it is hidden.
		/// </summary>
		private RecordDialog recordprompt = new RecordDialog(null);

		#endregion

		#region Methods and Handlers

		/// <summary>
		/// InitializeComponent must run first, because every line after it configures controls it
		/// creates.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//allow quick use of controls from other threads
			Control.CheckForIllegalCrossThreadCalls = false;

            Histogram1.Title = "";
            Histogram2.Title = "";

			alarms = new MasterAlarms(madAlarm);
			madAlarm.ForeColor = System.Drawing.SystemColors.ControlText;

			// Each gauge gets a fixed scale. The MER gauges on the second and third sets start at
			// 10 rather than 0 as vwbMer does, while their maxima match.
			vwbChannelLevel.RangeMax = 55;
			vwbChannelLevel.RangeMin = -40;
			vwbEqualizerLoad.RangeMax = 20;
			vwbEqualizerLoad.RangeMin = 0;
			vwbPilotLevel.RangeMax = 50;
			vwbPilotLevel.RangeMin = -30;
			vwbMargin.RangeMax = 25;
			vwbMargin.RangeMin = 0;
			vwbMer.RangeMax = 40;
			vwbMer.RangeMin = 0;
			vwbEvm.RangeMax = 15;
			vwbEvm.RangeMin = 0;

			vwbMargin1.RangeMax = 25;
			vwbMargin1.RangeMin = 0;
			vwbMer1.RangeMax = 40;
			vwbMer1.RangeMin = 10;
			vwbEvm1.RangeMax = 15;
			vwbEvm1.RangeMin = 0;

			vwbMargin2.RangeMax = 25;
			vwbMargin2.RangeMin = 0;
			vwbMer2.RangeMax = 40;
			vwbMer2.RangeMin = 10;
			vwbEvm2.RangeMax = 15;
			vwbEvm2.RangeMin = 0;

			devices = new DeviceManager();
			// Ten buffers of 120 samples each are allocated up front so that no row is ever null
			// when it is read.
			histogramData = new float[10][];
			for (int i = 0; i < 10; i++)
			{
				histogramData[i] = new float[120];
			}

			channelList = new List<Channel>();
			// Wraps UpdatingTuningParams in the device layer's delegate type so it can be handed
			// on as a callback.
			tuningParams = new VelnoTra.Devices.Shared.DeviceTypes.TuningParamsEventHandler(UpdatingTuningParams);
			// Initialize TabPages
			LoadTabPages();
		}

		/// <summary>
		/// spectrumManager is disposed only on an explicit dispose and only when components exists.
		/// The base class is disposed last in every case.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				if (spectrumManager != null) 
				{
					spectrumManager.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Fixes the manufacturer string and shows the vendor branding before the tabs are built.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e) 
		{
			deviceManufacturer = "Garlerio";
			garleRioLogoPictureBox.Visible = true;
			softwareVendorPart.Visible = true;
			// Add tab-pages to TabControl
			tcTabControl.TabPages.Clear();
			// The designer's tab set is dropped and replaced by m_TabDefault, so the visible tabs
			// are whatever that array holds.
			tcTabControl.TabPages.AddRange(m_TabDefault);

			DisplayVersionInfo();

			//enable/disable receiver-specific toolbar buttons for 736
			SetUIMode();

			// Eleven gauges and counters join the log here, and later tab handlers switch logging
			// on through InhibitLevelLoggging and InhibitAllLoggging.
			logs.RegisterLoggableControl(vwbChannelLevel);
			logs.RegisterLoggableControl(vwbPilotLevel);
			logs.RegisterLoggableControl(vwbMer);
			logs.RegisterLoggableControl(vwbMargin);
			logs.RegisterLoggableControl(vwbEvm);
			logs.RegisterLoggableControl(bePER);
			logs.RegisterLoggableControl(beErrorSec);
			logs.RegisterLoggableControl(beBurstES);
			logs.RegisterLoggableControl(beBer1);
			logs.RegisterLoggableControl(beBer2);
			logs.RegisterLoggableControl(bePN23);
			
			LoadClientSettings();
			ManageAlarmEvents();

			// Sizes the two histograms once at startup, before any real resize event arrives.
			pnlSysMon_Resize(sender, e);

			m_TestPointModeStatusIndicator.Invalidate();

			// Register a callback to handle swapping to sleep mode
			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
		}

		/// <summary>
		/// Settings are saved before the device is released, and disconnecting happens only while
		/// isConnected is set.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) 
		{
			SaveClientSettings();
			if (isConnected) 
			{
				DisconnectFromDevice();
			}
		}

		/// <summary>
		/// Turns key presses into toolbar clicks so shortcuts go through the same code as the
		/// mouse. The Shift branch runs only when Shift is the sole modifier, so Ctrl+Shift falls
		/// into the plain-key branch.
		/// </summary>
		private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
		{
			ToolBarButton tb = null;
			if (ModifierKeys == Keys.Shift) 
			{
				switch (e.KeyCode) 
				{
					case Keys.Q:
					{
						// Setting isCalMode before the simulated click makes the connect case take
						// its calibration path.
						tb = tbbConnect;
						isCalMode = true;
						break;
					}
					case Keys.U: // Unlicense!
					{
						if (rfmDevice != null) 
						{
							// The second button, No, is the default, so pressing Enter does not
							// unlicense. Unlicensing leaves tb null, so no toolbar click follows.
							DialogResult dlgRes = MessageBox.Show("Do you want to unlicense the DTU device?", "VelnoTra Unlicensing", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
							if (dlgRes == DialogResult.Yes)
							{
								rfmDevice.Unlicense();
								DisconnectFromDevice();
							}
						}
						break;
					}
				}
			} 
			else 
			{
				// While in calibration mode, plain-key shortcuts are all ignored.
				if (!isCalMode) 
				{
					switch (e.KeyCode) 
					{
						// B, Q and comma are captured but do nothing. tb stays null, so the key is
						// not marked handled.
						case Keys.B:
						break;
						
						case Keys.Q:
						break;

						case Keys.Oemcomma:
						break;

						case Keys.C:
						{
							tb = tbbConnect;
							break;
						}
						case Keys.D:
						{
							tb = tbbDisconnect;
							break;
						}
						case Keys.A:
						{
							tb = tbbAutoInspect;
							break;
						}
						case Keys.S:
						{
							tb = tbbSettings;
							break;
						}
						case Keys.P:
						{
							tb = tbbScreenSnap;
							break;
						}
						case Keys.R:
						{
							tb = tbbRecord;
							break;
						}
						case Keys.E:
						{
							tb = tbbLockEQTaps;
							break;
						}
						case Keys.Oemplus:
						{
							// Plus and minus step the channel through the status bar directly
							// rather than through a toolbar button, and they do not set e.Handled.
							if (sbStatusBar.Enabled)
							{
								sbStatusBar.ChannelUp();
							}
							break;
						}
						case Keys.OemMinus:
						{
							if (sbStatusBar.Enabled)
							{
								sbStatusBar.ChannelDown();
							}
							break;
						}
					}
				}
			}
			// A shortcut fires only if its button is enabled and visible, so it has the same
			// availability as the toolbar. e.Handled is set only in that case.
			if ((tb != null) && tb.Enabled && tb.Visible) 
			{
				tbMainToolBar_ButtonClick(this, new ToolBarButtonClickEventArgs(tb));
				e.Handled = true;
			}
		}

		/// <summary>
		/// Dispatches on the button's Tag string rather than on the button object, so a button
		/// without a Tag does nothing.
		/// </summary>
		private void tbMainToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) 
		{
			string buttonName;
			if (e.Button.Tag == null) 
				return;
			else
				buttonName = e.Button.Tag.ToString();

			switch (buttonName) 
			{
				case "tbbSize": 
				{
					this.Size = new System.Drawing.Size(1000, 1000);
					break;
				}
				case "tbbConnect": 
				{
					int model = 0, version = 0, servicever = 0, update = 0;
					// A successful call to the DTAPI service-version query is the only test that
					// the service is running. The returned numbers are not used.
					DTAPI_RESULT res = DtGlobal.DtapiGetDtapiServiceVersion(ref servicever, ref version, ref model, ref update);
					if (res == DTAPI_RESULT.DTAPI_OK)
					{
						// Holding Shift while clicking Connect also enters calibration mode, just
						// as Shift+Q does.
						if (ModifierKeys == Keys.Shift)
						{
							isCalMode = true;
						}
						Histogram1.Clear();
						Histogram2.Clear();
						Connect();
						Histogram1.EnableTimer(true);
						Histogram2.EnableTimer(true);
						// In calibration mode the poller sleeps and the histogram timers just
						// started are stopped again. The calibration and QA controls get the
						// device directly.
						if (isCalMode)
						{
							mainPoller.Sleep = true;
							calControl.Device = rfmDevice;
							qaControl.Device = rfmDevice;
							Histogram1.EnableTimer(false);
							Histogram2.EnableTimer(false);
						}
					}
					else
					{
						MessageBox.Show(this, "You cannot connect to DTU device until the service is started.", "DtapiService Not Running!");
					}
					break;
				}
				case "tbbDisconnect": 
				{
					// Timers stop before the histograms are cleared so no tick redraws old data.
					// BerResetTimer is stopped so a pending BER reset cannot fire after
					// disconnect.
					Histogram1.EnableTimer(false);
					Histogram2.EnableTimer(false);
					Histogram1.Clear(); 
					Histogram2.Clear();
					wasConnected = false;
					BerResetTimer.Stop();
					DisconnectFromDevice();
					isCalMode = false;
					break;
				}
				case "tbbAutoInspect": 
				{
					// All three background managers are paused while the modal inspection dialog
					// owns the device. Afterwards only the poller and the BER manager are resumed.
					mainPoller.Sleep = true;
					berManager.Sleep = true;
					spectrumManager.Sleep = true;
					AutoInspectDialog ai = new AutoInspectDialog(rfmDevice);
					ai.Mode = deviceFamily;
					ai.TempChannelPlan = mainChannelPlan;
					ai.RemoteIO = remoteIO;
					ai.ShowDialog();
					// Re-applies the status bar's current selection, since the inspection may have
					// retuned the device.
					sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
					mainPoller.Sleep = false;
					berManager.Sleep = false;
					break;
				}
				case "tbbSettings": 
				{
					// Drawing and level checks are switched off and the spectrum manager paused
					// while the settings dialogs run. The tab handler at the end restores the
					// flags for the current tab.
					mainPoller.EnableLevelCheck = false;
					mainPoller.DrawEvmMerMargin = false;
					mainPoller.DrawBitError = false;
					mainPoller.DrawImpulseResponse = false;
					mainPoller.DrawSymbolData = false;
					spectrumManager.Sleep = true;

					// COFDM devices read their settings through one path, and every other family
					// through the 8VSB path.
					if (deviceFamily == Types.DeviceFamily.Cofdm)
					{
						RetrieveSettingsCOFDM();
					}
					else
					{
						// 8VSB, QAM (Non-XCode13), NTSC
						RetrieveSettings8VSB();
					}

					m_TestPointModeStatusIndicator.Invalidate();

					// priorMode holds the units from the previous run. When they differ,
					// thresholds are recomputed and both histograms convert their stored data from
					// the old units to the new ones. priorMode is then updated so the next
					// comparison uses the current units.
					if (priorMode != Measurement.Units)
					{
                        AdjustChannelLevelThresholds(DemodModeManager.GetIndex(currentChannel.ModulationType));
						Histogram1.ChangeMeasurementUnits(priorMode, Measurement.Units);
						Histogram2.ChangeMeasurementUnits(priorMode, Measurement.Units);
					}

					priorMode = Measurement.Units;

					// Spectrum mode is re-entered with false rather than going through the tab
					// handler, so the confirmation that the handler's true argument requests is
					// not repeated.
					if (tcTabControl.SelectedTab == tbSpectrumDetail)
					{
						this.StartSpectrumMode(false);
					}
					else
					{
						this.tcTabControl_SelectedIndexChanged(this.tcTabControl.SelectedTab, EventArgs.Empty);
					}

					break;
				}
				case "tbbScreenSnap":
				{
					CaptureScreen();
					break;
				}
				case "tbbRecord":
				{
					// A new dialog is built only when none is showing, so a second click while a
					// modeless recording dialog is open does nothing.
					if(!recordprompt.Visible)
					{
						recordprompt = new RecordDialog(remoteIO);
						recordprompt.RecordingDevice = rfmDevice;
						recordprompt.RecordPath = Types.VIDEO_PATH;

						if (currentChannel != null)
						{
							recordprompt.ModType = currentChannel.ModulationType;

							if (deviceFamily == Types.DeviceFamily.Cofdm)
							{
								// For COFDM the field is refreshed from the device with 'as',
								// giving null when the settings are of another type. For other
								// families the field keeps whatever value it already had.
								additionalDeviceSettings = rfmDevice.DeviceSettings as CofdmDeviceSettings;
							}
							if (additionalDeviceSettings != null)
							{
								recordprompt.DeviceSettings = additionalDeviceSettings;
							}
						}

						// The DTU_236A model gets a modeless, top-most dialog. Every other model
						// blocks the main window until recording closes.
						if (rfmDevice.DeviceModel == Types.DemodType.DTU_236A)
						{
							recordprompt.Show();
							recordprompt.TopMost = true;
						}
                        else
                        {
                            recordprompt.ShowDialog();
                        }
					}
					break;
				}
				case "tbbLockEQTaps":
				{
					// BeginInvoke queues DisableEq with the button's current Pushed state, so it
					// runs after this click handler has returned.
					this.BeginInvoke(new DisableEqHandler(this.DisableEq), tbbLockEQTaps.Pushed);
					break;
				}
				case "tbbDongle":
				{
					if (tbbDongle.Visible)
					{
						// The extension fills both the description and the pattern of the file
						// filter.
						openFileDialog.Filter = string.Format(Types.VelnoTraCulture, "VelnoTra Activation File (*{0})|*{0}", Types.DAFext);
						MessageBox.Show("You are connected to a " + Tools.GetEnumDescription(rfmDevice.DeviceModel).ToString(Types.VelnoTraCulture) +
							" device with the serial number: " + rfmDevice.DeviceSerial.ToString(Types.VelnoTraCulture) +
							"\nPlease select the VelnoTra Activation File for this device to enable full VelnoTra functionality.",
							"VelnoTra Activation", MessageBoxButtons.OK, MessageBoxIcon.Information);
						openFileDialog.Title = "Select VelnoTra Activation File...";
						if (openFileDialog.ShowDialog() == DialogResult.OK)
						{
							string filecontents = new StreamReader(openFileDialog.FileName).ReadToEnd();
							// Line breaks are removed so the activation text reaches DongleBoard
							// as one line.
							filecontents = filecontents.Replace("\r\n", "");
							if (rfmDevice.DongleBoard(filecontents))
							{
								// On success the hardware-check timer is stopped before the form
								// closes, so it cannot raise its own message during shutdown.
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
					break;
				}
			}
		}

		/// <summary>
		/// Each branch sets the whole group of mainPoller draw flags for its view, so adding a flag
		/// means setting it in every branch. Tabs that are missing or disabled are ignored.
		/// </summary>
		private void tcTabControl_SelectedIndexChanged(object sender, System.EventArgs e) 
		{
			// Ignore events if control is not initialized or tab-page is disabled
			if (this.tcTabControl == null ||  
				this.tcTabControl.SelectedTab == null || 
				!this.tcTabControl.SelectedTab.Enabled) 
				return;

			// The spectrum manager is paused on every accepted tab change. Only the spectrum
			// branch starts it again.
			if (spectrumManager != null)
				spectrumManager.Sleep = true;

			// Only update locks if non-NTSC and next new tab isn't the mode screen
			if (currentChannel !=null && currentChannel.ModulationType != Types.ModulationType.Ntsc && tcTabControl.SelectedTab != tbModulationScheme)
				mainPoller.DrawLocks = true;

			// System Monitor wakes a sleeping poller even in the free version, but only a licensed
			// copy draws bit errors and enables the alarm. The other measurement tabs wake the
			// poller only when the copy is not free.
			if (tcTabControl.SelectedTab == tbSystemMonitor) 
			{ 
				tbbLockEQTaps.Enabled = false;
				if (mainPoller.Sleep) 
				{
					mainPoller.Sleep = false;
					// Only update locks if non-NTSC
					if (currentChannel !=null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
					{
						sbStatusBar.DisableLocks = false;
						mainPoller.DrawLocks = true;
					}
				}
				if (!isFreeVersion) 
				{
					mainPoller.DrawBitError = true;
					madAlarm.Enabled = true;
				}
				mainPoller.DrawEvmMerMargin = true;
				mainPoller.EnableLevelCheck = true;
				InhibitLevelLoggging(false);
				InhibitAllLoggging(false);
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawImpulseResponse = false;
				mainPoller.DrawAdditionalDeviceSettings = true;
				mainPoller.DrawOnlineSpectrumData = false;
			} 
			else if (tcTabControl.SelectedTab == tbImpulseResponse)
			{
				tbbLockEQTaps.Enabled = false;
				if (mainPoller.Sleep && !isFreeVersion) 
				{
					mainPoller.Sleep = false;
					// Only update locks if non-NTSC
					if (currentChannel !=null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
					{
						sbStatusBar.DisableLocks = false;
						mainPoller.DrawLocks = true;
					}
					madAlarm.Enabled = true;
				}
				mainPoller.DrawEvmMerMargin = true;
				mainPoller.EnableLevelCheck = false;
				InhibitLevelLoggging(false);
				InhibitAllLoggging(false);
				mainPoller.DrawOnlineSpectrumData = false;
				mainPoller.DrawAdditionalDeviceSettings = true;
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawBitError = false;
				// The impulse response is drawn only for DVB-T, DVB-T2 and ISDB-T. For every other
				// modulation it is turned off.
				if (currentChannel != null && (currentChannel.ModulationType == Types.ModulationType.DvbT || currentChannel.ModulationType == Types.ModulationType.DvbT2 || currentChannel.ModulationType == Types.ModulationType.IsdbT))
				{
					mainPoller.DrawImpulseResponse = true;
				}
				else
				{
					mainPoller.DrawImpulseResponse = false;
				}
				ImpulseResponse.Clear();
				pnlImpulse_Resize(null, null);
			} 
			else if (tcTabControl.SelectedTab == tbModulationDetail) 
			{
				tbbLockEQTaps.Enabled = false;
				if (mainPoller.Sleep && !isFreeVersion) 
				{
					mainPoller.Sleep = false;
					// Only update locks if non-NTSC
					if (currentChannel !=null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
					{
						sbStatusBar.DisableLocks = false;
						mainPoller.DrawLocks = true;
					}
					madAlarm.Enabled = true;
				}
				mainPoller.DrawEvmMerMargin = true;
				mainPoller.EnableLevelCheck = false;
				InhibitLevelLoggging(false);
				InhibitAllLoggging(false);
				mainPoller.DrawOnlineSpectrumData = false;
				mainPoller.DrawAdditionalDeviceSettings = false;
				mainPoller.DrawImpulseResponse = false;
				mainPoller.DrawBitError = false;
				if (currentChannel != null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
				{
					mainPoller.DrawSymbolData = true;

					if (deviceFamily == Types.DeviceFamily.Cofdm)
					{
						EyeDiagram.Hide(); // Doesn't need an eye view for cofdm
					}
					else
					{
						EyeDiagram.Show();

						// The eye is drawn at one eighth scale for the 1 GHz QAM/VSB family and at
						// full scale for the others.
						if (deviceFamily == Types.DeviceFamily.QamVsb1GHz)
							EyeDiagram.ScalingFactor = 0.125; // Resize to notch evm.
						else
							EyeDiagram.ScalingFactor = 1; // Resize back to normal.

					}
				}
				ConstellationDiagram.Clear();
				EyeDiagram.Clear();
				pnlModulation_Resize(null, null);
			} 
			else if (tcTabControl.SelectedTab == tbMultipathDetail) 
			{
				tbbLockEQTaps.Enabled = false;
				if (mainPoller.Sleep && !isFreeVersion) 
				{
					mainPoller.Sleep = false;
					// Only update locks if non-NTSC
					if (currentChannel !=null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
					{
						sbStatusBar.DisableLocks = false;
						mainPoller.DrawLocks = true;
					}
					madAlarm.Enabled = true;
				}
				mainPoller.DrawEvmMerMargin = true;
				mainPoller.EnableLevelCheck = true;
				InhibitLevelLoggging(false);
				InhibitAllLoggging(false);
				mainPoller.DrawAdditionalDeviceSettings = false;
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawImpulseResponse = false;
				if (currentChannel != null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
				{
					mainPoller.DrawBitError = true;
					mainPoller.DrawOnlineSpectrumData = true;
				}
				// Don't EQ if EQ lockout selected
				// This block is to recalculate the EQ taps when returning to the
				// multipath screen. Otherwise, they get stuck at the values they
				// had when the polling for the eqtaps wasn't taking place.
				if (rfmDevice.EqEnabled)
				{
					rfmDevice.EqEnabled = false;
					System.Threading.Thread.Sleep(10);
					rfmDevice.EqEnabled = true;
				}
			} 
			else if (tcTabControl.SelectedTab == tbSpectrumDetail) 
			{
				// If the user answers No, the previous tab is reselected, with tab 0 used when
				// there is none yet. Setting SelectedIndex raises this handler again for that tab,
				// and the return leaves lastTab for that call to set.
				DialogResult res = this.StartSpectrumMode(true);
				if (res == DialogResult.No)
				{
					if (lastTab == -1)
						lastTab = 0;
					tcTabControl.SelectedIndex = lastTab;
					return;
				}
			}
			else if (tcTabControl.SelectedTab == tbAbout)
			{
				mainPoller.EnableLevelCheck = false;
				mainPoller.DrawEvmMerMargin = false;
				mainPoller.DrawBitError = false;
				mainPoller.DrawImpulseResponse = false;
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawOnlineSpectrumData = false;
				mainPoller.DrawAdditionalDeviceSettings = true;
				tbbLockEQTaps.Enabled = false;
				DisplayVersionInfo();
			}
			else if (tcTabControl.SelectedTab == tbModulationScheme)
			{
				tbbLockEQTaps.Enabled = false;

				// No need for locking polls to remain
				if (mainPoller.Sleep && !isFreeVersion) 
				{
					mainPoller.Sleep = false;
					// Only update locks if non-NTSC
					if (currentChannel !=null && currentChannel.ModulationType != Types.ModulationType.Ntsc)
					{
						sbStatusBar.DisableLocks = false;
						mainPoller.DrawLocks = true;
					}
				}
				
				mainPoller.DrawBitError = false;
				mainPoller.EnableLevelCheck = false;
				InhibitLevelLoggging(false);
				InhibitAllLoggging(false);
				mainPoller.DrawEvmMerMargin = false;
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawImpulseResponse = false;
				mainPoller.DrawOnlineSpectrumData = false;
				mainPoller.DrawAdditionalDeviceSettings = true;
			} 
			else if (tcTabControl.SelectedTab == tbCalibration) 
			{
				// The calibration and QA tabs stop polling entirely and give their control the
				// device for direct use.
				mainPoller.Sleep = true;
				calControl.Device = rfmDevice;
			} 
			else if (tcTabControl.SelectedTab == tbQa) 
			{
				mainPoller.Sleep = true;
				qaControl.Device = rfmDevice;
			}

			// The branches above disable the EQ lock button. Here it is re-enabled for 8VSB, DVB-T
			// and DVB-T2, and recording is re-enabled for any non-NTSC channel, but only when
			// connected, licensed and off the spectrum tab.
			if (isConnected && !isFreeVersion && tcTabControl.SelectedTab != tbSpectrumDetail && currentChannel != null) 
			{
				if (currentChannel.ModulationType != Types.ModulationType.Ntsc)
				{
					tbbRecord.Enabled = true;
				}
				if (currentChannel.ModulationType == Types.ModulationType.EightVsb || currentChannel.ModulationType == Types.ModulationType.DvbT || currentChannel.ModulationType == Types.ModulationType.DvbT2)
				{
					tbbLockEQTaps.Enabled = true;
				}

			}
			lastTab = tcTabControl.SelectedIndex;
		}

		/// <summary>
		/// Repeats the resume step done after the inspection dialog, but wakes only the poller.
		/// </summary>
		private void ai_InspectionComplete(object sender, System.EventArgs e) 
		{
			sbStatusBar_ValueChanged(this, new System.EventArgs());
			mainPoller.Sleep = false;
		}

		private void cmBerResetAll_Popup(object sender, System.EventArgs e) 
		{
			// The menu is rebuilt on each popup, so it holds exactly one Reset All item.
			this.cmBerResetAll.MenuItems.Clear();
			this.cmBerResetAll.MenuItems.Add("Reset All", new EventHandler(this.cmBerResetAll_ResetAll));
		}

		private void cmBerResetAll_ResetAll(object sender, System.EventArgs e) 
		{
			berManager.Reset();
		}

		private void ChangeSpectrumMode_Click(object sender, System.EventArgs e)
		{
			// The sender is cast with 'as', so this handler is meant for the three spectrum mode
			// buttons.
			Button clickedButton = sender as Button;
			if (currentChannel!=null)
			{
				// Highlight the button
				cmdSpectrumChannel.BackColor = Color.Black;
				cmdSpectrumAdjacent.BackColor = Color.Black;
				systemSpectrumSystem.BackColor = Color.Black;
				clickedButton.BackColor = Color.DarkGray;

				// The button's Tag is parsed as an integer and cast to a SpectrumMode, so each
				// button's Tag must hold a valid enum number.
				Types.SpectrumMode newSpecMode = (Types.SpectrumMode)Convert.ToInt32(clickedButton.Tag, Types.VelnoTraCulture);
				// Invoke runs the mode change on the UI thread and waits for it to finish.
				this.Invoke(new SetSpectrumMode(spectrumManager.SetSpectrumMode), newSpecMode, false);
			}
			else
				MessageBox.Show("You must have a channel selected in order to change Spectrum Mode", "No Channel Selected");
		}

		private void ActivatedHardwareTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// The timer stops once isFreeVersion equals IsSystemDongled. A message appears
				// only when the copy is free, meaning newly dongled hardware was found. Exceptions
				// are swallowed, so the check simply repeats on the next tick.
				bool systemStatus = settings.IsSystemDongled;
				if (isFreeVersion == systemStatus)
				{
					ActivatedHardwareTimer.Enabled = false;
					if (isFreeVersion) 
					{
						MessageBox.Show("The server has detected the addition of an activated VelnoTra device. If you reconnect to the server, you will have full VelnoTra software functionality so long as it remains attached.", "New Activated Hardware Detected", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch {}
		}

		private void pnlSysMon_Resize(object sender, System.EventArgs e)
		{
			// Each histogram takes half the panel width less 4 pixels. For example, an 800-pixel
			// panel gives each one 396 pixels.
			Histogram1.Size = new Size(pnlSysMon.Size.Width / 2 - 4, pnlSysMon.Size.Height);
			Histogram2.Size = new Size(pnlSysMon.Size.Width / 2 - 4, pnlSysMon.Size.Height);
		}

		private void pnlMultipath_Resize(object sender, System.EventArgs e)
		{
			this.MultiPathEchoProfile.Size = new Size(pnlMultipath.Size.Width, pnlMultipath.Size.Height);
		}

		private void pnlModulation_Resize(object sender, System.EventArgs e)
		{
			// Skipped while minimized, when the panel size gives no usable layout.
			if (this.WindowState != FormWindowState.Minimized) 
			{
				// The constellation, eye and impulse views each take half the panel. Only the
				// first two are then forced square.
				Size splitSize = new Size(pnlModulation.Size.Width/2, pnlModulation.Size.Height);
				this.ConstellationDiagram.Size = splitSize;
				this.EyeDiagram.Size = splitSize;
				this.ImpulseResponse.Size = splitSize;
				// Forces to a square aspect ratio
				if (Convert.ToDouble(ConstellationDiagram.Width) / Convert.ToDouble(ConstellationDiagram.Height) != 1 || Convert.ToDouble(ConstellationDiagram.Height) / Convert.ToDouble(ConstellationDiagram.Width) != 1)
				{
					if (ConstellationDiagram.Width < ConstellationDiagram.Height)
					{
						if (ConstellationDiagram.Width >= pnlModulation.Width)
						{
							ConstellationDiagram.Width = pnlModulation.Width - 8;
						}
						// The narrow case shrinks by 2 more pixels. For example, a 400x500 panel
						// gives a 200x500 half, which becomes 198x198.
						ConstellationDiagram.Width = ConstellationDiagram.Width - 2;
						ConstellationDiagram.Height = ConstellationDiagram.Width;
					}
					else
					{
						if (ConstellationDiagram.Height >= pnlModulation.Height)
						{
							ConstellationDiagram.Height = pnlModulation.Height - 8;
						}
						ConstellationDiagram.Width = ConstellationDiagram.Height;
					}
				}

				// The constellation is right-aligned 2 pixels left of centre and centred
				// vertically. In the 600x250 case this gives Left 56 and Top 4.
				ConstellationDiagram.Left = pnlModulation.Width / 2 - ConstellationDiagram.Width - 2;
				ConstellationDiagram.Top = (pnlModulation.Height - ConstellationDiagram.Height) / 2;

				// Forces EyeDiagram to a square aspect ratio
				if (Convert.ToDouble(EyeDiagram.Width) / Convert.ToDouble(EyeDiagram.Height) != 1 || Convert.ToDouble(EyeDiagram.Height) / Convert.ToDouble(EyeDiagram.Width) != 1)
				{
					// Ensure proper alignment
					if (EyeDiagram.Width < EyeDiagram.Height)
					{
						if (EyeDiagram.Width >= pnlModulation.Width)
						{
							EyeDiagram.Width = pnlModulation.Width - 8;
						}
						EyeDiagram.Width = EyeDiagram.Width - 2;
						EyeDiagram.Height = EyeDiagram.Width;
					}
					else
					{
						if (EyeDiagram.Height >= pnlModulation.Height)
						{
							EyeDiagram.Height = pnlModulation.Height - 8;
						}
						EyeDiagram.Width = EyeDiagram.Height;
					}
				}

				// The eye starts 2 pixels right of centre, mirroring the constellation's gap.
				EyeDiagram.Left = pnlModulation.Width / 2 + 2;
				EyeDiagram.Top = (pnlModulation.Height - EyeDiagram.Height) / 2;
			}
		}

		/// <summary>
		/// Acts as a one-shot timer: it resets the BER counters, stops itself and wakes the BER
		/// manager. If there is no manager it keeps ticking.
		/// </summary>
		private void BerResetTimer_Tick(object sender, System.EventArgs e)
		{
			if (berManager != null)
			{
				berManager.Reset();
				BerResetTimer.Stop();
				berManager.Sleep = false;
			}
		}

		private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			if (e.Mode == PowerModes.Suspend)
			{
				SuspendWindowsEvent();
			}
		}
		#endregion

		#region Method Invocation Mechanism

		/// <summary>
		/// Method that sets the Receiver Lock status icon.
		/// </summary>
		/// <param name="recvLock">The state of the Receiver Lock. Input type:
        /// bool.</param>
		public void SetRecvLock(object recvLock) 
		{ 
			// Unboxes directly, so anything other than a boxed bool throws InvalidCastException.
			sbStatusBar.ReceiverLocked = (bool)recvLock; 
		}

        /// <summary>
        /// Method that sets the FEC Lock status icon.
        /// </summary>
        /// <param name="fecLock">The state of the FEC Lock. Input type: bool.
        /// </param>
        public void SetFecLock(object fecLock) 
        { 
			sbStatusBar.FecLocked = (bool)fecLock; 
		}

        /// <summary>
        /// Method that sets the status of the toolbar EQ Lock button.
        /// </summary>
        /// <param name="disabled">The EQ lock status. Input type: bool.</param>
		public void SetEqDisabled(bool disabled) 
		{ 
			// Acts only on a real change. With a device present it refreshes the status bar and
			// then sets the EQ to the opposite of the disabled state.
			if (tbbLockEQTaps.Pushed != disabled) 
			{
				tbbLockEQTaps.Pushed = disabled;
				if (rfmDevice != null) 
				{
					sbStatusBar_ValueChanged(this, new EventArgs());
					rfmDevice.EqEnabled = !disabled;
				}
			}    
		}

		/// <summary>
		/// Method that sets the current MER value in the Value and Label
		/// WidgetBox controls.
		/// </summary>
		/// <param name="mer">MER value. Input type: unknown type that is
        /// internally converted to double.</param>
		public void SetMer(object mer) 
		{ 
			if (!isFreeVersion) 
			{
				// MER stays 0 unless FEC is locked, so an unlocked receiver shows and records 0.
				double merVal = 0.0;
				if (sbStatusBar.FecLocked)
					merVal = Convert.ToDouble(mer);
				//if MER changes then update the threshold lines
				if (rfmDevice != null && priorOffset != rfmDevice.Offset) 
				{
					priorOffset = rfmDevice.Offset;
					if(currentChannel != null) AdjustMerThresholds(DemodModeManager.GetIndex(currentChannel.ModulationType));
				}
				//disable the floor line if we aren't locked
				if (rfmDevice.IsLocked == Types.LockMode.MpegLock) 
				{
					vwbMer.FloorEnabled = true;
					vwbMer1.FloorEnabled = true;
					vwbMer2.FloorEnabled = true;
				} 
				else 
				{
					vwbMer.FloorEnabled = false;
					vwbMer1.FloorEnabled = false;
					vwbMer2.FloorEnabled = false;
				}
				vwbMer.Value = merVal;
				vwbMer1.Value = merVal;
				vwbMer2.Value = merVal;
				SetHistogramValue(Types.HistogramType.Mer, (float)merVal);
			}
		}

		/// <summary>
		/// Method that sets the current EVM value in the Value and Label
		/// WidgetBox controls.
		/// </summary>
		/// <param name="evm">EVM value. Input type: unknown type that is
		/// internally converted to double.</param>
		public void SetEvm(object evm) 
		{
			// As with MER, an unlocked FEC puts 0 into the three gauges and the histogram rather
			// than the value passed in.
			if (!isFreeVersion) 
			{
				if (sbStatusBar.FecLocked) 
				{
					vwbEvm.Value = Convert.ToDouble(evm);
					vwbEvm1.Value = Convert.ToDouble(evm);
					vwbEvm2.Value = Convert.ToDouble(evm);
					SetHistogramValue(Types.HistogramType.Evm, (float)Convert.ToDouble(evm));
				}
				else 
				{
					vwbEvm.Value = 0.0;
					vwbEvm1.Value = 0.0;
					vwbEvm2.Value = 0.0;
					SetHistogramValue(Types.HistogramType.Evm, 0.0f);
				}
			}
		}

		/// <summary>
		/// Method that sets the current Margin value in the Value and Label
		/// WidgetBox controls.
		/// </summary>
		/// <param name="margin">Margin value. Input type: unknown type that is
		/// internally converted to double.</param>
		public void SetMargin(object margin) 
		{
			// The margin gauges and histogram follow the same rule: the real value when FEC is
			// locked, and 0 otherwise.
			if (!isFreeVersion) 
			{
				if (sbStatusBar.FecLocked) 
				{
					vwbMargin.Value = Convert.ToDouble(margin);
					vwbMargin1.Value = Convert.ToDouble(margin);
					vwbMargin2.Value = Convert.ToDouble(margin);
					SetHistogramValue(Types.HistogramType.Margin, (float)Convert.ToDouble(margin));
				}
				else 
				{
					vwbMargin.Value = 0.0;
					vwbMargin1.Value = 0.0;
					vwbMargin2.Value = 0.0;
					SetHistogramValue(Types.HistogramType.Margin, 0.0f);
				}
			}
		}

		/// <summary>
		/// Method that sets the current Channel Level value in the Value and
		/// Label WidgetBox controls.
		/// </summary>
		/// <param name="level">Channel level value. Input type: unknown type
		/// that is internally converted to double.</param>
		/// <param name="type">Type of channel level. Input type: unknown type
		/// that is internally converted to HistogramType.</param>
		public void SetChannelLevel(object level, object type) 
		{
			if (!isFreeVersion) 
			{
				// The type argument must be a boxed HistogramType. It chooses both the gauge's
				// sub-option and the histogram that receives the value.
				Types.HistogramType t = (Types.HistogramType)type;
				vwbChannelLevel.SubOption = t;
				double val = Convert.ToDouble(level);
				// When test point mode is enabled its offset is added before display and
				// recording. For example, a level of -10 with an offset of 20 is shown and stored
				// as 10.
				if (TestPointModeManager.Enabled) 
					val += TestPointModeManager.Offset;
				vwbChannelLevel.Value = val;
				this.SetHistogramValue(t, Convert.ToSingle(val));
			}
		}

		/// <summary>
		/// Method that sets the current Pilot Level value in the Value and
		/// Label WidgetBox controls.
		/// </summary>
		/// <param name="level">Pilot level value. Input type: unknown type
		/// that is internally converted to double.</param>
		/// <param name="type">Type of pilot level. Input type: unknown type
		/// that is internally converted to HistogramType.</param>
		public void SetPilotLevel(object level, object type) 
		{
			if (!isFreeVersion) 
			{
				// Unlike the channel level, the pilot level gets no test point offset.
				Types.HistogramType t = (Types.HistogramType)type;
				vwbPilotLevel.SubOption = t;
				vwbPilotLevel.Value = Convert.ToDouble(level);
				this.SetHistogramValue(t, Convert.ToSingle(level));
			}
		}
		
		#endregion
	}
}
