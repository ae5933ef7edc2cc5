using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

using System.Windows.Forms;

using System.Reflection;

using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Components;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;

namespace Solvelix.Products.VelnoTra
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Methods
		#region Thresholds
		/// <summary>
		/// Applies settings to the local variables
		/// </summary>
		private void ApplySettings()
		{
			// Every threshold lookup below indexes localThresholds by the demodulation mode of
			// this channel, so nothing can be applied until a channel is selected.
			if(currentChannel	== null)
				return;
			// GetIndex returns -1 for a modulation type it does not know. Nothing can be looked up
			// with that index, so nothing is applied after the message box.
			int modeIndex=DemodModeManager.GetIndex(currentChannel.ModulationType);
			if(modeIndex == -1)
			{
				MessageBox.Show("ApplySettings modeIndex is INVALID!");
				return;
			}

			#region Convert Thresholds to Pre/Post FEC BER values
			// Prefec
			Thresholds.Threshold prefecThreshold = 
				localThresholds[modeIndex].thresholder[(int)ThresholdType.PreFec];
			// The BER limits are kept as mantissa and exponent pairs. LowFail is the mantissa and
			// LowWarn the exponent of the warn limit, so 2.5 and 6 give 2.5 * 10^-6 = 2.5E-6.
			double prefecWarn =	prefecThreshold.LowFail
				* Math.Pow(10, -prefecThreshold.LowWarn);
			// The fail limit uses UpperWarn as the mantissa and UpperFail as the exponent, so 1
			// and 4 give 1E-4.
			double prefecFail = prefecThreshold.UpperWarn
				* Math.Pow(10, -prefecThreshold.UpperFail);

			// Postfec
			Thresholds.Threshold postfecThreshold =
				localThresholds[modeIndex].thresholder[(int)ThresholdType.PostFec];
			// Post-FEC uses the same mantissa and exponent layout as pre-FEC.
			double postfecWarn = postfecThreshold.LowFail
				* Math.Pow(10, -postfecThreshold.LowWarn);
			double postfecFail = postfecThreshold.UpperWarn
				* Math.Pow(10, -postfecThreshold.UpperFail);

			// PN23
			Thresholds.Threshold pn23Threshold =
				localThresholds[modeIndex].thresholder[(int)ThresholdType.Pn23];
			// PN23 uses the same mantissa and exponent layout as pre-FEC.
			double pn23Warn = pn23Threshold.LowFail
				* Math.Pow(10, -pn23Threshold.LowWarn);
			double pn23Fail = pn23Threshold.UpperWarn
				* Math.Pow(10, -pn23Threshold.UpperFail);

			#endregion
			#region Copy over all data fields
			// Each bar takes four limits: low fail, low pass (taken from LowWarn), high pass
			// (taken from UpperWarn) and high fail.
			vwbChannelLevel.LimitLowFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.ChannelLevel].LowFail;
			vwbChannelLevel.LimitLowPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.ChannelLevel].LowWarn;
			vwbChannelLevel.LimitHighPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.ChannelLevel].UpperWarn;
			vwbChannelLevel.LimitHighFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.ChannelLevel].UpperFail;
			// After the limits change, the failure state is reset so that a state latched under
			// the old limits is cleared.
			vwbChannelLevel.ResetFailureState();

			vwbPilotLevel.LimitLowFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.PilotLevel].LowFail;
			vwbPilotLevel.LimitLowPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.PilotLevel].LowWarn;
			vwbPilotLevel.LimitHighPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.PilotLevel].UpperWarn;
			vwbPilotLevel.LimitHighFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.PilotLevel].UpperFail;
			vwbPilotLevel.ResetFailureState();

			// Only Board1077 with additional settings gets a QEF offset and a wider MER range of
			// 71. Every other case uses an offset of 0, so the raw MER limits apply.
			if(deviceFamily == DeviceFamily.Cofdm && additionalDeviceSettings != null)
			{
				qefValue			= Tools.GetQefValue((Board1077AdditionalDeviceSettings)additionalDeviceSettings);
				vwbMer.RangeMax		= 71;
				vwbMer1.RangeMax	= 71;
			}
			else
				qefValue			= 0;
 
			// The QEF offset raises only the low MER limits. The upper limits are taken as stored.
			// For example, a QEF of 20 and a LowFail of 3 give a low fail limit of 23.
			vwbMer.LimitLowFail	= qefValue + localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].LowFail;
			vwbMer.LimitLowPass	= qefValue + localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].LowWarn;
			vwbMer.LimitHighPass = localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].UpperWarn;
			vwbMer.LimitHighFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].UpperFail;
			vwbMer.ResetFailureState();

			// vwbMer1 mirrors vwbMer, so both MER bars must be given the same limits.
			vwbMer1.LimitLowFail	= qefValue + localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].LowFail;
			vwbMer1.LimitLowPass	= qefValue + localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].LowWarn;
			vwbMer1.LimitHighPass = localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].UpperWarn;
			vwbMer1.LimitHighFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Mer].UpperFail;
			vwbMer1.ResetFailureState();

			// Margin has no upper limit from the thresholds. Setting both upper limits to 100
			// keeps the high limits out of the way.
			vwbMargin.LimitLowFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Margin].LowFail;
			vwbMargin.LimitLowPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Margin].LowWarn;
			vwbMargin.LimitHighPass	= 100;
			vwbMargin.LimitHighFail	= 100;
			vwbMargin.ResetFailureState();

			// vwbMargin1 mirrors vwbMargin.
			vwbMargin1.LimitLowFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Margin].LowFail;
			vwbMargin1.LimitLowPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Margin].LowWarn;
			vwbMargin1.LimitHighPass = 100;
			vwbMargin1.LimitHighFail	= 100;
			vwbMargin1.ResetFailureState();

			vwbEvm.LimitLowFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].LowFail;
			vwbEvm.LimitLowPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].LowWarn;
			vwbEvm.LimitHighPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].UpperWarn;
			vwbEvm.LimitHighFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].UpperFail;
			vwbEvm.ResetFailureState();

			// vwbEvm1 mirrors vwbEvm.
			vwbEvm1.LimitLowFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].LowFail;
			vwbEvm1.LimitLowPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].LowWarn;
			vwbEvm1.LimitHighPass	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].UpperWarn;
			vwbEvm1.LimitHighFail	= localThresholds[modeIndex].thresholder[(int)ThresholdType.Evm].UpperFail;
			vwbEvm1.ResetFailureState();

			#region Update fields
			// The two FEC and the PN23 controls get the values converted above. PER, error seconds
			// and burst ES use their stored upper limits directly.
			bePreFEC.ThresholdWarn = prefecWarn;
			bePreFEC.ThresholdFail = prefecFail;

			bePostFEC.ThresholdWarn	= postfecWarn;
			bePostFEC.ThresholdFail	= postfecFail;

			bePER.ThresholdWarn		= localThresholds[modeIndex].thresholder[(int)ThresholdType.Per].UpperWarn;
			bePER.ThresholdFail		= localThresholds[modeIndex].thresholder[(int)ThresholdType.Per].UpperFail;

			beErrorSec.ThresholdWarn = localThresholds[modeIndex].thresholder[(int)ThresholdType.ErrorSec].UpperWarn;
			beErrorSec.ThresholdFail = localThresholds[modeIndex].thresholder[(int)ThresholdType.ErrorSec].UpperFail;

			bePN23.ThresholdWarn	= pn23Warn;
			bePN23.ThresholdFail	= pn23Fail;

			beBurstES.ThresholdWarn = localThresholds[modeIndex].thresholder[(int)ThresholdType.BurstEs].UpperWarn;
			beBurstES.ThresholdFail = localThresholds[modeIndex].thresholder[(int)ThresholdType.BurstEs].UpperFail;
			#endregion
			#region CarSignal
			//
			// This section needs to be after all poller items
			//
			if(channelPlan!=null)
			{
				// A carrier signal of 0 means the plan gives no noise frequency. In that case the
				// last cached value is reused, so the poller keeps its previous noise frequency.
				int carSignal = channelPlan.CarrierSignal;

				if(carSignal == 0)
				{
					mainPoller.NoiseFrequency	= noiseFreqCache;
				}
				else
				{
					noiseFreqCache				= carSignal;
					mainPoller.NoiseFrequency	= noiseFreqCache;
				}
			}
			#endregion

			// The BER window times are pushed after the thresholds, so every threshold change also
			// refreshes the windows.
			UpdateBerWindowValues();
			#endregion
		}
		/// <summary>
		/// This copies the reset window time of each BER type from the settings into the BER
		/// manager, when one exists, and always into the display controls.
		/// </summary>
		private void UpdateBerWindowValues() 
		{
			if(myBerManager != null) 
			{
				// window time
				myBerManager.WindowTimePreFec	= m_Settings.berResetWindow.TimeCollections[(int)BerType.PreFec].BerTimeObjects;
				// TimeCollections is indexed by BerType. Each entry must line up with the matching
				// manager property and control below.
				myBerManager.WindowTimePostFec	= m_Settings.berResetWindow.TimeCollections[(int)BerType.PostFec].BerTimeObjects;
				myBerManager.WindowTimePer	  	= m_Settings.berResetWindow.TimeCollections[(int)BerType.Per].BerTimeObjects;
				myBerManager.WindowTimeErrSec	= m_Settings.berResetWindow.TimeCollections[(int)BerType.ErrorSec].BerTimeObjects;
				myBerManager.WindowTimePN23		= m_Settings.berResetWindow.TimeCollections[(int)BerType.Pn23].BerTimeObjects;
				myBerManager.WindowTimeBurstES	= m_Settings.berResetWindow.TimeCollections[(int)BerType.BurstEs].BerTimeObjects;

				// all burst error count is the same
				myBerManager.BurstErrs			= (short)m_Settings.berResetWindow.BurstErrorCount;
			}
			// ber ctrl window times
			bePreFEC.SetWindowTimeSpan(m_Settings.berResetWindow.TimeCollections[(int)BerType.PreFec].BerTimeObjects);
			// The display controls are updated even when there is no BER manager, so the window
			// spans still match the settings while disconnected.
			bePostFEC.SetWindowTimeSpan(m_Settings.berResetWindow.TimeCollections[(int)BerType.PostFec].BerTimeObjects);
			bePER.SetWindowTimeSpan(m_Settings.berResetWindow.TimeCollections[(int)BerType.Per].BerTimeObjects);
			beErrorSec.SetWindowTimeSpan(m_Settings.berResetWindow.TimeCollections[(int)BerType.ErrorSec].BerTimeObjects);
			bePN23.SetWindowTimeSpan(m_Settings.berResetWindow.TimeCollections[(int)BerType.Pn23].BerTimeObjects);
			beBurstES.SetWindowTimeSpan(m_Settings.berResetWindow.TimeCollections[(int)BerType.BurstEs].BerTimeObjects);
		}
		#endregion //Thresholds
		#region Screencapture
		/// <summary>
		/// This saves a screenshot of the form area. The default file name is the current time in
		/// the VelnoTra culture.
		/// </summary>
		private void CaptureScreen() 
		{
			System.DateTime CurrentTimeDate = System.DateTime.Now;
			// The time format uses hyphens instead of colons because colons are not allowed in
			// Windows file names.
			string sCurrentTime = CurrentTimeDate.ToString("MM-dd-yy - hh-mm-ss tt", Types.VelnoTraCulture); 

			Bitmap oScreenBmp	= new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			Graphics oGraph		= Graphics.FromImage(oScreenBmp);

			// Copy from screen.  Since this is the main form, it will copy just this form.
			oGraph.CopyFromScreen(Bounds.X, Bounds.Y, 0, 0, this.Size, CopyPixelOperation.SourceCopy);

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = string.Format(Types.VelnoTraCulture, "JPEG Snapshots (*{0})|*{0}|PNG Snapshots (*{1})|*{1}", ".jpg", ".png");
			dlg.FileName = sCurrentTime;
			// FilterIndex is 1-based, so 2 selects PNG by default. Any index other than 1 is saved
			// as PNG.
			dlg.FilterIndex = 2;
			if(dlg.ShowDialog() == DialogResult.OK) 
			{
				if (dlg.FilterIndex==1)
					oScreenBmp.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
				else
					oScreenBmp.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
			}    
		}
		#endregion //Screencapture


		#region Connection Controls
		private bool ChooseDeviceToConnectTo() 
		{
			ConnectToPrompt tmpPrompt = new ConnectToPrompt();
			
			if(tmpPrompt.ShowDialog()== DialogResult.OK) 
			{
				DeviceIPAddress = tmpPrompt.DeviceIPAddress;
				DeviceSerial	= tmpPrompt.DeviceSerial;
				DeviceType = tmpPrompt.DeviceType;
				return true;
			}

			return false;
		}

		/// <summary>
		/// This tears down the session. The finally block always clears the connection state and
		/// refreshes the UI, even when a step in the try block throws. The method always returns
		/// true.
		/// </summary>
		private bool DisconnectFromDevice() 
		{
			try 
			{
				// make sure the recordings stop so it doesn't hang up.
				recordprompt.StopRecording();
				recordprompt.Close();

				// Kill the thread cleanly
				if(mainPoller!=null)
					mainPoller.KillThread = true;
				if(spectrumManager != null)
					spectrumManager.KillThread = true;
				if(myBerManager != null)
					myBerManager.KillThread = true;
			
				// The return channel is unregistered so that a later connect does not find a
				// channel still registered.
				if(returnChannel != null) 
					ChannelServices.UnregisterChannel(returnChannel);

				if(rfmDevice != null) 
					rfmDevice.Disconnect();

				// clear device type name
				deviceNameLabel.Text = "";

				currentChannel = null;
				rfmDevice.EqEnabled = true;

				if(rfmDevice != null && comErrServerHandler != null) 
				{
					rfmDevice.ComErrorHandler -= comErrServerHandler;
				}
				if(rfmDevice != null && m_FrequencyClientHandler != null) 
				{
					rfmDevice.FrequencyHandler -= m_FrequencyClientHandler;
				}
				if(rfmDevice != null && m_DisconnectClientHandler != null) 
				{
					rfmDevice.DisconnectClientHandler -= m_DisconnectClientHandler;
				}
			} 
			catch (System.Exception) 
			{
			}
			finally 
			{
				myBerManager	= null;
				rfmDevice		= null;
				returnChannel	= null;
				// Clearing these fields is what allows ConnectToDevice to connect again, because
				// it only connects while rfmDevice is null.
				IsConnected		= false;

				// Turn off the device status update timer
				ActivatedHardwareTimer.Enabled = false;
				// and the attenuation freeze, which calls the device
				timerFreezeAttenuation.Stop();

				SetUIMode();
			}

			return true;
		}

		/// <summary>
		/// This connects only when no device is currently held. The poller, the BER manager, the
		/// spectrum manager and the file extensions are chosen by device model.
		/// </summary>
		private bool ConnectToDevice() 
		{
			// Display the wait cursor
			Cursor.Current = Cursors.WaitCursor;

			string		strServicePath;
			bool		SetupOk = false;
			
			// Only connect to device if we are already not connected to a device
			if(rfmDevice == null)
			{
				try 
				{
					// Connect to the device using .Net remoting if using remote devices
					if (System.Configuration.ConfigurationManager.AppSettings["Remote"] == null || Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["Remote"]))
					{
						// The service URI uses TCP port 4243. Its path is "VelnoTra", the type
						// description and the serial number joined together.
						strServicePath = string.Format(Types.VelnoTraCulture, "tcp://{0}:{1}/{2}{3}", DeviceIPAddress, 4243, "VelnoTra" + Tools.GetEnumDescription(DeviceType), DeviceSerial);
						// Activator.GetObject only builds a proxy. The first call through the proxy is
						// what reaches the server, so connection errors appear on the calls below.
						rfmDevice = (IVelnoTraDevice)Activator.GetObject(typeof(IRemoteVelnoTraDevice), strServicePath);

						// Set this device to transmit the spectrum with the image correction filter inverted
						if(rfmDevice != null) 
						{
							rfmDevice.InvertMeasurementSpectrum(true);
							rfmDevice.IsStatisticsPollingEnabled();

							// Statistics polling is switched on only for VelnoTra4 and switched off for
							// every other model.
							if(rfmDevice.DeviceModel == DemodType.DTU236A)
								rfmDevice.StatisticsPollingEnable(true);
							else
								rfmDevice.StatisticsPollingEnable(false);
						}

						// Check to see if another client has done a disconnect, and we have to disconnect as well
						SetupFrequencyUpdate();
						SetupDisconnectClient();
					}

					if (rfmDevice == null)
					{
						returnChannel = null;
						return false;
					}
				}
				catch (Exception ex) when (ex is System.Net.WebException || ex is System.Net.Sockets.SocketException)
				{
					MessageBox.Show("Error on connect attempt:\n" + ex.ToString());
					DisconnectFromDevice();
					return false;
				}
				catch (RemotingException ex)
				{
					MessageBox.Show("Failed to connect, did you select the right type of service?\n" + ex.ToString());
					DisconnectFromDevice();
					return false;
				}

				// Now try connecting to the device and setting things up
				if(rfmDevice != null) 
				{
					try 
					{
						// The client waits one second before the first existence check of the
						// device.
						System.Threading.Thread.Sleep(1000);

						// Return true if the device exists, and we were able to connect
						if(!rfmDevice.DoesExist()) 
						{
							SetupOk = false;
						}
						else
						{
							// A device that already reports a connection is treated as held by
							// another client, and this connection is refused.
							if(rfmDevice.IsConnected == false) 
							{
								rfmDevice.InformOfConnection();

								// Create the poller
								mainPoller = new RfmPoller(this, rfmDevice);

								// The Crabstone board uses the COFDM BER manager. Every other
								// model uses the VSB/QAM manager.
								if(rfmDevice.DeviceModel == DemodType.Board1077)
								{
									// Prepare the Ber Manager of it's specialization
									//
									myBerManager = new CofdmBerManager(this); // Crabstone
								}
								else
								{
									// Prepare the Ber Manager of it's specialization
									//
									myBerManager = new VsbQamBerManager(this); // Thorton MH
								}

								// The device model decides which channel plan and profile file
								// extensions are used, and which spectrum manager is created. Only
								// VelnoTra4 uses SpectrumManager236a.
								switch(rfmDevice.DeviceModel) 
								{
									// Set the channel plan extension
									case DemodType.Board1077: // Crabstone
										ChannelPlanExtension	= Types.C2ext;
										ProfileExtension		= Types.A2ext;
										spectrumManager			= new SpectrumManagerPrevious(rfmDevice, spectrumDetail);
										break;
									case DemodType.AD1300:
										ChannelPlanExtension	= Types.C3ext;
										ProfileExtension		= Types.A3ext;
										spectrumManager			= new SpectrumManagerPrevious(rfmDevice, spectrumDetail);
										break;
									case DemodType.DTU236A:
										ChannelPlanExtension	= Types.C4ext;
										ProfileExtension		= Types.A4ext;
										spectrumManager			= new SpectrumManager236a(rfmDevice, spectrumDetail);
										break;
									default: // Thorton MH
										ChannelPlanExtension	= Types.CPext;
										ProfileExtension		= Types.AIext;
										spectrumManager			= new SpectrumManagerPrevious(rfmDevice, spectrumDetail);
										break;
								} // End switch

								SetupOk = true;
							} 
							else 
							{
								MessageBox.Show(this, "Another client is already connected to this device.\nPlease disconnect this client and try to connect again.\n\nIf no other devices are connected, please wait 15 seconds and try again or restart the server.", "Device Busy", MessageBoxButtons.OK, MessageBoxIcon.Error);
								SetupOk = false;
							}
						}
					} 
					catch (System.Reflection.TargetInvocationException) 
					{
						// This exception is reported as a server version conflict.
						MessageBox.Show(this, "The Server you are connecting to is not the same version.\nPlease install the correct version of the server.", "Server Version Conflict", MessageBoxButtons.OK, MessageBoxIcon.Error);
					} 
					catch (System.Exception) 
					{
					}
				}
				else 
				{
					MessageBox.Show("Connection Failed");
				}
			}

			if(SetupOk) 
			{
				// Raising the tab change once applies the state of the current tab to the new
				// connection.
				tcTabControl_SelectedIndexChanged(tcTabControl.SelectedTab, System.EventArgs.Empty);
			}

			logs.DeviceType = rfmDevice.DeviceModel;

			// Return the success of the connection
			return SetupOk;
		}

		/// <summary>
		/// This loads the current plan file. In local mode it comes from the startup folder,
		/// otherwise from the remote device. A channel is then selected.
		/// </summary>
		private void LoadChannelPlan() 
		{
			// check if remote
			if (System.Configuration.ConfigurationManager.AppSettings["Remote"] != null && !Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["Remote"]))
				// local
			{
				channelPlan				= new ChannelPlan();
				channelPlan.DefaultDir	= Application.StartupPath;
			}
			else
			{
				channelPlan				= rfmDevice.remoteChannelPlan;
			}
			
			// The file name is the plan name from the settings plus the extension chosen at
			// connect time.
			channelPlan.DeSerializeCollection(
				m_Settings.CurrentPlan+
				ChannelPlanExtension);
			
			serverPlan = null;
			
			// A non-empty plan with an ISDB channel needs a C/N noise floor frequency. Without
			// one, the plan is cleared and replaced with an empty plan.
			if(channelPlan.CarrierSignal == 0 && channelPlan.Count != 0 && channelPlan.ContainsChannelType(ModulationType.NTSC)) 
			{
				m_Settings.CurrentPlan = "";
				MessageBox.Show("The channel plan you are attempting to use does not have a C/N Noise Floor Frequency specified.\nPlease edit this plan to specify this value or choose a different channel plan from the Settings window.", "No C/N Noise Floor Frequency Specified");
				channelPlan = new ChannelPlan();
			}
			
			if(channelPlan.Count > 0) 
			{
				// The status bar steps through channel indexes, so its maximum is Count - 1. An
				// empty plan gives a maximum of 0.
				sbStatusBar.Maximum = channelPlan.Count - 1;
			} 
			else 
			{
				sbStatusBar.Maximum = 0;
			}

			if(channelPlan[0] != null)
			{
				// The tuner is set to the first channel, and the equalizer is enabled before the
				// channel is applied.
				rfmDevice.TunerFrequencyHz = channelPlan[0].Frequency;
				SetEqDisabled(false);
			}

			SetChannel();
		}
		#endregion //Connection Controls
		#region Alarm Logging
		/// <summary>
		/// This deletes alarm log files whose creation time is older than the StoreFor period. Any
		/// error is shown rather than thrown.
		/// </summary>
		private void CheckStoreForAlarmLog() 
		{
			try 
			{
				if(m_Settings != null && m_Settings.alarmSettings.Enabled && Directory.Exists(GetClientLogPath() + "\\" + Types.ALPath)) 
				{
					string [] files = Directory.GetFiles(GetClientLogPath() + "\\" + Types.ALPath);

					foreach(String file in files)
					{
						FileInfo fileInfo = new FileInfo(file);
						// A file is deleted when it was created at or before now minus StoreFor.
						if(DateTime.Now.Subtract(m_Settings.alarmSettings.StoreFor) >= fileInfo.CreationTime)
							fileInfo.Delete();
					}
				}
			} 
			catch(Exception ex) 
			{
				MessageBox.Show("Function error - CheckStoreForAlarmLog:\r\n" + ex.Message);
			}
		}
		#endregion //Alarm Logging
		#region Data Logging
		/// <summary>
		/// This applies the same age-based deletion as the alarm logs, using the data log settings.
		/// </summary>
		private void CheckStoreForLog() 
		{
			try 
			{
				if(m_Settings != null && m_Settings.logSettings.LogEnabled && Directory.Exists(GetClientLogPath()+"\\"+Types.ILPath)) 
				{
					string [] files = Directory.GetFiles(GetClientLogPath()+"\\"+Types.ILPath);
					
					foreach(string file in files)
					{
						FileInfo fileInfo = new FileInfo(file);
						// A file is deleted when it was created at or before now minus
						// LogStoreFor.
						if(DateTime.Now.Subtract(m_Settings.logSettings.LogStoreFor) >= fileInfo.CreationTime)
							fileInfo.Delete();
					}
				}
			} 
			catch(Exception ex) 
			{
				MessageBox.Show("Function error - CheckStoreForLog:\r\n" + ex.Message);
			}
		}
		#endregion //Data Logging
		#region Version Strings
		/// <summary>
		/// converts a version in long form to the String representation
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		private static string GetVersionString(long version)
		{
			// convert integer to String
			return string.Concat((version & 0xff000000) >> 24,
				".",
				(version & 0x00ff0000) >> 16,
				".",
				(version & 0x0000ff00) >> 8,
				".",
				(version & 0x000000ff));
		}
		/// <summary>
		/// shortens a long version string to something more displayable.
		/// This is for ddisplay only.
		/// iterates each . until it reaches desiredBlocks or until it no longer contains
		/// more "."  
		/// </summary>
		/// <param name="version">Current version</param>
		/// <param name="desiredBlocks">How many pieces to keep</param>
		/// <returns></returns>
		private static String TruncateLongVersion(String version, int desiredBlocks)
		{
			String rv = "";
			int currentBlock = 0;
			int pos = 0;
			while (pos!=-1 && currentBlock<desiredBlocks)
			{
				pos = version.IndexOf(".");
				// A leading dot is dropped and the search repeats, so empty fields are not counted
				// toward desiredBlocks.
				if (pos==0)
				{
					// this should not happen but make sure
					version = version.Substring(1);
					continue;
				}
				if (!String.IsNullOrEmpty(rv))
					rv += ".";
				if (pos!=-1)
				{
					rv+= version.Substring(0,pos);
					version = version.Substring(pos+1);
					currentBlock++;
				}
				else 
				{
					rv += version;
					break;
				}
			}
			return rv;
		}

		#endregion //Version Strings

		/// <summary>
		/// True selects the 200 ohm device and false selects the 75 ohm device.
		/// </summary>
		public void SetIODeviceOhm(bool mode)
		{
			if(mode)
				Measurement.Device	= DeviceOhm.Device50Ohm;
			else
				Measurement.Device	= DeviceOhm.Device75Ohm;
		}

		/// <summary>
		/// Sets whether the device is receiver locked or not
		/// </summary>
		/// <param name="recvLock">A bool representing receiver lock</param>
		public void SetRecvLock(object recvLock) 
		{
			this.sbStatusBar.ReceiverLocked = (bool)recvLock;
		}


		/// <summary>
		/// Sets whether or not the device is fec locked
		/// </summary>
		/// <param name="fecLock">A bool representing fec lock state</param>
		public void SetFecLock(object fecLock) 
		{
			this.sbStatusBar.FecLocked = (bool)fecLock;
		}


		/// <summary>
		/// Sets whether or not the equalizer is disabled
		/// </summary>
		/// <param name="disabled"></param>
		public void SetEqDisabled(bool disabled) 
		{
			// The equalizer state is only updated when it actually changes, so repeated calls do
			// not send the channel or the device setting again.
			if(tbbLockEQTaps.Pushed != disabled) 
			{
				tbbLockEQTaps.Pushed = disabled;
			
				if(rfmDevice != null) 
				{
					// The channel is reapplied before the equalizer state is sent to the device.
					this.sbStatusBar_ValueChanged(this, System.EventArgs.Empty);
					rfmDevice.EqEnabled = !disabled;
				}
			}
		}

		public void SetMer(object mer) 
		{
			if(!IsFreeVersion) 
			{
				// Without FEC lock these readings are shown as 0, and 0 is also fed to the
				// histogram.
				if(sbStatusBar.FecLocked == true) 
				{
					vwbMer.Value = (double)mer;
					vwbMer1.Value = (double)mer;

					SetHistogramValue(HistogramType.Mer, (float)(double)mer);
				} 
				else 
				{
					vwbMer.Value = 0;
					vwbMer1.Value = 0;

					SetHistogramValue(HistogramType.Mer, 0);
				}
			}
		}


		public void SetEvm(object evm) 
		{
			if(!IsFreeVersion) 
			{
				if(sbStatusBar.FecLocked == true) 
				{
					vwbEvm.Value = (double)evm;
					vwbEvm1.Value = (double)evm;

					SetHistogramValue(HistogramType.Evm, (float)(double)evm);
				} 
				else 
				{
					vwbEvm.Value = 0;
					vwbEvm1.Value = 0;

					SetHistogramValue(HistogramType.Evm, 0);
				}
			}
		}


		public void SetMargin(object margin) 
		{
			if(!IsFreeVersion) 
			{
				if(sbStatusBar.FecLocked == true) 
				{
					vwbMargin.Value = (double)margin;
					vwbMargin1.Value = (double)margin;

					SetHistogramValue(HistogramType.Margin, (float)(double)margin);
				} 
				else 
				{
					vwbMargin.Value = 0;
					vwbMargin1.Value = 0;

					SetHistogramValue(HistogramType.Margin, 0);
				}
			}
		}

		/// <summary>
		/// Sets the value of the channel level onto the userinterface
		/// </summary>
		/// <param name="level"></param>
		public void SetChannelLevel(object level) 
		{
			if(!IsFreeVersion) 
			{
				double tempLevel = (double)level;

				// check if test point mode is on. the offset for the signal would be different
				if(TestPointModeManager.Enabled)
					tempLevel += TestPointModeManager.Offset;

				vwbChannelLevel.Value = tempLevel;

				SetHistogramValue(HistogramType.RFLevel, Convert.ToSingle(tempLevel));
			}
		}

		/// <summary>
		/// Sets the value of the Pilot level onto the userinterface
		/// </summary>
		/// <param name="level"></param>
		public void SetPilotLevel(object level) 
		{
			if(!IsFreeVersion) 
			{
				vwbPilotLevel.Value = (double)level;

				SetHistogramValue(HistogramType.PilotLevel, (float)(double)level);
			}
		}

		/// <summary>
		/// Sets the monitored Pre FEC value on the user interface
		/// </summary>
		/// <param name="preFec"></param>
		public void SetPreFec(object preFec, object theTime) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;
			
			// The display gets the windowed value, while the histogram gets the raw BER.
			bePreFEC.Value = (double)preFec;
			bePreFEC.SetTimeTimeSpan((TimeSpan)theTime);
			bePreFEC.SetWindowTimeSpan(myBerManager.WindowTimePreFec);

			preFec = myBerManager.RawPreFec;
			// A raw BER of 0 or less is replaced with 1E-9, so the histogram always receives a
			// positive value.
			if((double)preFec <= 0)
				preFec = 1E-9;

			SetHistogramValue(HistogramType.PreFec, (float)(double)preFec);
		}


		/// <summary>
		/// Sets the monitored Post FEC value on the user interface
		/// </summary>
		/// <param name="postFec"></param>
		public void SetPostFec(object postFec, object theTime) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;
			
			bePostFEC.Value = (double)postFec;
			bePostFEC.SetTimeTimeSpan((TimeSpan)theTime);
			bePostFEC.SetWindowTimeSpan(myBerManager.WindowTimePostFec);

			postFec = myBerManager.RawPostFec ;

			if((double)postFec <= 0)
				postFec = 1E-9;

			SetHistogramValue(HistogramType.PostFec, (float)(double)postFec);
		}


		/// <summary>
		/// Sets the monitored PER value on the user interface
		/// </summary>
		/// <param name="per"></param>
		public void SetPer(object per, object theTime) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;

			bePER.Value = (double)per;
			bePER.SetTimeTimeSpan((TimeSpan)theTime);
			bePER.SetWindowTimeSpan(myBerManager.WindowTimePer);

			SetHistogramValue(HistogramType.Per, (float)(double)per);
		}


		/// <summary>
		/// Sets the monitored PN23 value on the user interface
		/// </summary>
		/// <param name="pn23"></param>
		public void SetPN23(object pn23, object theTime) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;

			bePN23.Value = (double)pn23;
			bePN23.SetTimeTimeSpan((TimeSpan)theTime);
			bePN23.SetWindowTimeSpan(myBerManager.WindowTimePN23);

			pn23 = myBerManager.RawPN23;

			if((double)pn23 <= 0)
				pn23 = 1E-9;

			SetHistogramValue(HistogramType.PN23, (float)(double)pn23);
		}


		/// <summary>
		/// Sets the monitored ErrorSeconds value on the user interface
		/// </summary>
		/// <param name="errorSec"></param>
		public void SetErrorSec(object errorSec, object theTime) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;

			// The error second count may arrive as a float or an int, depending on the source.
			if ( errorSec is System.Single )
			{
				beErrorSec.Value = (float)errorSec;
				SetHistogramValue(HistogramType.ErrorSec, (float)errorSec);
			}
			else
			{
				beErrorSec.Value = (System.Int32)errorSec;
				SetHistogramValue(HistogramType.ErrorSec, (System.Int32)errorSec);
			}

			beErrorSec.SetTimeTimeSpan((TimeSpan)theTime);
			beErrorSec.SetWindowTimeSpan(myBerManager.WindowTimeErrSec);
		}

		/// <summary>
		/// Sets the monitored BurstES value on the user interface
		/// </summary>
		/// <param name="burstES"></param>
		public void SetBurstES(object burstES, object theTime) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;

			beBurstES.Value = (float)burstES;
			beBurstES.SetTimeTimeSpan((TimeSpan)theTime);
			beBurstES.SetWindowTimeSpan(myBerManager.WindowTimeBurstES);

			SetHistogramValue(HistogramType.BurstES, (float)burstES);
		}

		public void SetBitErrors(object cErrors, object uErrors, object bErrors, object symbolRate) 
		{
			// return if ber manager is null
			if(myBerManager == null)
				return;

			// Board1077 reports the corrected and uncorrected error counts as doubles. Other
			// devices report them as shorts.
			if(deviceFamily == DeviceFamily.Cofdm)
				myBerManager.AddErrors(new object[] { (double)cErrors, (double)uErrors, (long)bErrors }, (long)symbolRate);
			else
				myBerManager.AddErrors(new object[] { (short)cErrors, (short)uErrors, (long)bErrors }, (long)symbolRate);
		}


		private void SetHistogramValue(HistogramType type, float value) 
		{
			// While the spectrum manager is running, the channel power histogram uses the last
			// spectrum-derived value instead of the value passed in.
			if(spectrumManager != null && spectrumManager.Sleep == false && type == HistogramType.RFLevel) 
			{
				// Get the channel power from the spectrum for the pilot fine frequency
				value = m_LastHistogramValueRf;
			}

			// NaN values are never drawn to the histograms.
			if(double.IsNaN(value))
				return;

			if(type == HistogramType.RFLevel && m_Settings.LimitMeasureUnits == LevelMeasurementUnits.dBuV)
			{
				// In the dBmV to dBuV mode, the channel power is converted before it is drawn.
				float DbuvVersion = (float)RFLevel.convertDbmv2Dbuv(value);
				Histogram1.Draw((int)type, DbuvVersion);
				Histogram2.Draw((int)type, DbuvVersion);
			}
			else if(type == HistogramType.RFLevel && m_Settings.LimitMeasureUnits == LevelMeasurementUnits.dBm)
			{
				// In the 75/200 ohm mode, the 75 ohm measure offset is converted to a whole number
				// and subtracted from the value.
				Histogram1.Draw((int)type, (float)(value - Convert.ToInt64(RFLevel.MEASURE_75OHM)));
				Histogram2.Draw((int)type, (float)(value - Convert.ToInt64(RFLevel.MEASURE_75OHM)));
			}
			else
			{
				Histogram1.Draw((int)type, value);
				Histogram2.Draw((int)type, value);
			}

			// Save off the last spectrum-derived value for later use
			if(spectrumManager != null && spectrumManager.Sleep == true && type == HistogramType.RFLevel) 
			{
				m_LastHistogramValueRf = value;
			}
		}
		#endregion
	}
}
