/*
 * Keeps the main form's measurement display in step with the selected channel and the connected
 * device, and handles its menus, shortcuts, layout, timers and power events. SetLevelRanges sets
 * the level bar's range for the chosen units and copies its limits into the alarm thresholds,
 * while SetChannelUIMode switches measurement controls on or off by modulation type. Channel
 * changes are applied by setting sbStatusBar where a new channel is chosen and calling
 * sbStatusBar_ValueChanged. On a system suspend the form saves the status bar's channel and custom
 * frequency and disconnects. On resume a background thread polls the server for the device with
 * the matching serial and, once it is found, reconnects and restores the saved channel.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Products.VelnoTra.Properties;
using Settings = Solvelix.Products.VelnoTra.Settings;


namespace Solvelix.Products.VelnoTra {
	#region Class frmMain
	public partial class frmMain : System.Windows.Forms.Form {
		#region Level and Channel UI
		/// <summary>
		/// Sets Measurement.Units, then the channel level bar's unit name, range, floor and offset
		/// for the configured level units. It copies the bar's pass and fail limits into alarm
		/// threshold slot 0 and, when deviceFamily is DSR_107, copies the MER bar's low limits into
		/// slot 3. With no channel selected only the units are set.
		/// </summary>
		private void SetLevelRanges() {
			Measurement.Units = m_Settings.LimitMeasureUnits;
			if (currentChannel != null) {
				// Thresholds are cloned from the per-modulation table, indexed by
				// DemodModeManager.GetIndex, only when the alarms hold none. Thresholds the alarms
				// already hold are kept and overwritten field by field below.
				if (alarms.AlarmThresholds == null) {
					// now deep copy it
					alarms.AlarmThresholds = (Settings.Thresholds)localThresholds[DemodModeManager.GetIndex(currentChannel.ModulationType)].Clone();
				}

				if (currentChannel != null) {
					// The dBmV range spans -40 to 55, 95 units, and the bar's limits are copied as
					// they stand.
					if (m_Settings.LimitMeasureUnits == Settings.Types.LevelMeasurementUnits.dBmV) {

						vwbChannelLevel.Unit = Resources.strDbmvName;
						vwbChannelLevel.RangeMin = -40.0;
						vwbChannelLevel.RangeMax = 55.0;
						vwbChannelLevel.Mod = 0.0;
						vwbChannelLevel.Floor = -40;
						// For DVB_SAT and DVB_SAT_MC the bottom of the range drops to -60 and the
						// floor follows it, giving a 115-unit span.
						if (DeviceType == Settings.Types.DemodType.DVB_SAT || rfmDevice.DeviceModel == Settings.Types.DemodType.DVB_SAT_MC) {
							vwbChannelLevel.RangeMin = -60.0;
							vwbChannelLevel.Floor = vwbChannelLevel.RangeMin;
						}
						// Slot 0 holds the level alarm: LowWarn and UpperWarn take the bar's pass
						// limits, and LowFail and UpperFail take its fail limits.
						alarms.AlarmThresholds.thresholder[0].LowFail = vwbChannelLevel.LimitLowFail;
						alarms.AlarmThresholds.thresholder[0].LowWarn = vwbChannelLevel.LimitLowPass;
						alarms.AlarmThresholds.thresholder[0].UpperWarn = vwbChannelLevel.LimitHighPass;
						alarms.AlarmThresholds.thresholder[0].UpperFail = vwbChannelLevel.LimitHighFail;
						if (deviceFamily == Settings.Types.DeviceFamily.DSR_107)
						{
							// Slot 3 receives only the MER low limits; its upper limits keep the
							// values they already had.
							alarms.AlarmThresholds.thresholder[3].LowFail = vwbMer.LimitLowFail;
							alarms.AlarmThresholds.thresholder[3].LowWarn = vwbMer.LimitLowPass;
						}
					} else if (m_Settings.LimitMeasureUnits == Settings.Types.LevelMeasurementUnits.dBuV) {
						vwbChannelLevel.Unit = Resources.strDbuvName;
						// Range and floor come from converting the dBmV bounds. Mod is set to the
						// negative of the offset added to the four limits, so the bar and its
						// limits move together.
						vwbChannelLevel.RangeMin = RFLevel.convertDbmv2Dbuv(-40.0);
						vwbChannelLevel.RangeMax = RFLevel.convertDbmv2Dbuv(50.0);
						vwbChannelLevel.Mod = -RFLevel.MEASURE_DBUV;
						vwbChannelLevel.Floor = RFLevel.convertDbmv2Dbuv(-40.0);
						// The limits are shifted in place by MEASURE_DBUV, starting from whatever
						// values the bar holds when this runs.
						vwbChannelLevel.LimitLowFail += RFLevel.MEASURE_DBUV;
						vwbChannelLevel.LimitLowPass += RFLevel.MEASURE_DBUV;
						vwbChannelLevel.LimitHighPass += RFLevel.MEASURE_DBUV;
						vwbChannelLevel.LimitHighFail += RFLevel.MEASURE_DBUV;
						alarms.AlarmThresholds.thresholder[0].LowFail = vwbChannelLevel.LimitLowFail;
						alarms.AlarmThresholds.thresholder[0].LowWarn = vwbChannelLevel.LimitLowPass;
						alarms.AlarmThresholds.thresholder[0].UpperWarn = vwbChannelLevel.LimitHighPass;
						alarms.AlarmThresholds.thresholder[0].UpperFail = vwbChannelLevel.LimitHighFail;
						if (deviceFamily == Settings.Types.DeviceFamily.DSR_107)
						{
							alarms.AlarmThresholds.thresholder[3].LowFail = vwbMer.LimitLowFail;
							alarms.AlarmThresholds.thresholder[3].LowWarn = vwbMer.LimitLowPass;
						}
					} else if (m_Settings.LimitMeasureUnits == Settings.Types.LevelMeasurementUnits.dBm) {
						vwbChannelLevel.Unit = Resources.strDbmName;
						// The dBm range depends on the device impedance. Both ranges span 90
						// units: -88.75 to 1.25 for 75 ohm and -87 to 3 for 50 ohm. The limits are
						// lowered by the matching offset, which also becomes Mod.
						if (Measurement.Device == Settings.Types.DeviceOhm.Device75Ohm) {
							vwbChannelLevel.RangeMin = -88.75;
							vwbChannelLevel.RangeMax = 1.25;
							vwbChannelLevel.LimitLowFail -= RFLevel.MEASURE_75OHM;
							vwbChannelLevel.LimitLowPass -= RFLevel.MEASURE_75OHM;
							vwbChannelLevel.LimitHighPass -= RFLevel.MEASURE_75OHM;
							vwbChannelLevel.LimitHighFail -= RFLevel.MEASURE_75OHM;
							vwbChannelLevel.Mod = RFLevel.MEASURE_75OHM;
							vwbChannelLevel.Floor = -88.75;
						} else if (Measurement.Device == Settings.Types.DeviceOhm.Device50Ohm) {
							vwbChannelLevel.RangeMin = -87.0;
							vwbChannelLevel.RangeMax = 3.0;
							vwbChannelLevel.LimitLowFail -= RFLevel.MEASURE_50OHM;
							vwbChannelLevel.LimitLowPass -= RFLevel.MEASURE_50OHM;
							vwbChannelLevel.LimitHighPass -= RFLevel.MEASURE_50OHM;
							vwbChannelLevel.LimitHighFail -= RFLevel.MEASURE_50OHM;
							vwbChannelLevel.Mod = RFLevel.MEASURE_50OHM;
							vwbChannelLevel.Floor = -87.0;
						}
						// If Measurement.Device is neither impedance, range and limits stay as
						// they were and are still copied to the alarms.
						alarms.AlarmThresholds.thresholder[0].LowFail = vwbChannelLevel.LimitLowFail;
						alarms.AlarmThresholds.thresholder[0].LowWarn = vwbChannelLevel.LimitLowPass;
						alarms.AlarmThresholds.thresholder[0].UpperWarn = vwbChannelLevel.LimitHighPass;
						alarms.AlarmThresholds.thresholder[0].UpperFail = vwbChannelLevel.LimitHighFail;
						if (deviceFamily == Settings.Types.DeviceFamily.DSR_107)
						{
							alarms.AlarmThresholds.thresholder[3].LowFail = vwbMer.LimitLowFail;
							alarms.AlarmThresholds.thresholder[3].LowWarn = vwbMer.LimitLowPass;
						}
					}
				}
			}
		}

		/// <summary>
		/// The ref parameter hides the field of the same name, so every check here reads the
		/// caller's variable. PAL and NTSC channels turn off digital measurements and drawing. QAM,
		/// QPSK, DQPSK, DVBS2 and DOCSIS channels turn them on with the pilot bar disabled.
		/// Anything else, including a null channel, takes the last branch, which also enables the
		/// pilot bar. In the free version the measurement groups, tabs, histograms and pilot bar
		/// are left untouched.
		/// </summary>
		private void SetChannelUIMode(ref DemodChannel currentChannel) {
			if (currentChannel != null && currentChannel.ModulationType == Settings.Types.ModulationType.PAL) {
				vwbChannelLevel.Text = "Video Level";
				vwbPilotLevel.Text = "C/N Ratio";
				mainPoller.DrawLocks = false;
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawOnlineSpectrumData = false;
				myBerManager.Enabled = false;
				tbbRecord.Enabled = false;
				ConstellationDiagram.Clear();
				EyeDiagram.Clear();
				MultiPathEchoProfile.Clear();
				// Every group, toggle and tab tied to digital demodulation is disabled, and the
				// BER manager is put to sleep.
				if (!IsFreeVersion) {
					gbEvmMerMargin.Enabled = false;
					vwbMer.Toggle = false;
					vwbMargin.Toggle = false;
					vwbEvm.Toggle = false;
					vwbMer1.Toggle = false;
					vwbMargin1.Toggle = false;
					vwbEvm1.Toggle = false;

					gbBer.Enabled = false;
					bePreFEC.Toggle = false;
					bePostFEC.Toggle = false;
					bePER.Toggle = false;
					beErrorSec.Toggle = false;
					beBurstES.Toggle = false;
					bePN23.Toggle = false;

					tbSymbolData.Enabled  = false;
					tbSpectrum.Enabled = false;
					tbSnr.Enabled = false;

					Histogram1.MenuEnabled = false;
					// PAL shows histogram 0 in both panes and hides the pilot bar. The NTSC branch
					// differs only by putting histogram 1 in the second pane and showing the pilot
					// bar, labelled C/N Ratio.
					Histogram1.HistogramIndex = 0;
					Histogram2.MenuEnabled = false;
					Histogram2.HistogramIndex = 0;

					vwbPilotLevel.Visible = false;
					vwbPilotLevel.Enabled = false;
					myBerManager.Sleep = true;
				}
				// Lock indicators are turned off for analog channels in every edition.
				sbStatusBar.DisableLocks = true;
			} else if( currentChannel != null && currentChannel.ModulationType == Settings.Types.ModulationType.NTSC )	{
				vwbChannelLevel.Text = "Video Level";
				vwbPilotLevel.Text = "C/N Ratio";
				mainPoller.DrawLocks = false;
				mainPoller.DrawSymbolData = false;
				mainPoller.DrawOnlineSpectrumData = false;
				myBerManager.Enabled = false;
				tbbRecord.Enabled = false;
				ConstellationDiagram.Clear();
				EyeDiagram.Clear();
				MultiPathEchoProfile.Clear();
				if (!IsFreeVersion) {
					gbEvmMerMargin.Enabled = false;
					vwbMer.Toggle = false;
					vwbMargin.Toggle = false;
					vwbEvm.Toggle = false;
					vwbMer1.Toggle = false;
					vwbMargin1.Toggle = false;
					vwbEvm1.Toggle = false;

					gbBer.Enabled = false;
					bePreFEC.Toggle = false;
					bePostFEC.Toggle = false;
					bePER.Toggle = false;
					beErrorSec.Toggle = false;
					beBurstES.Toggle = false;
					bePN23.Toggle = false;

					tbSymbolData.Enabled  = false;
					tbSpectrum.Enabled = false;
					tbSnr.Enabled = false;

					Histogram1.MenuEnabled = false;
					Histogram1.HistogramIndex = 0;
					Histogram2.MenuEnabled = false;
					Histogram2.HistogramIndex = 1;

					vwbPilotLevel.Visible = true;
					vwbPilotLevel.Enabled = true;
					myBerManager.Sleep = true;
				}
				sbStatusBar.DisableLocks = true;
			} else if( currentChannel != null &&
				(currentChannel.ModulationType == Settings.Types.ModulationType.QAM16 || 
				currentChannel.ModulationType == Settings.Types.ModulationType.QAM32 || 
				currentChannel.ModulationType == Settings.Types.ModulationType.QAM128 || 
				currentChannel.ModulationType == Settings.Types.ModulationType.QAM256 || 
				currentChannel.ModulationType == Settings.Types.ModulationType.QAM64 || 
				currentChannel.ModulationType == Settings.Types.ModulationType.DQPSK || 
				currentChannel.ModulationType == Settings.Types.ModulationType.QPSK ||
				currentChannel.ModulationType == Settings.Types.ModulationType.DVBS2 ||
				currentChannel.ModulationType == Settings.Types.ModulationType.DOCSIS_3_0))
			{
				vwbChannelLevel.Text = "Level";
				vwbPilotLevel.Text = "Pilot Level";
				// Recording is offered only when the device reports it can record and the spectrum
				// detail tab is not showing.
				if( tcTabControl.SelectedTab != tbSpectrumDetail ) {
					tbbRecord.Enabled = rfmDevice.CanRecord;
				} else {
					tbbRecord.Enabled = false;
				}
				if (!IsFreeVersion) {
					myBerManager.Enabled = true;
					gbEvmMerMargin.Enabled = true;
					vwbMer.Toggle = true;
					vwbMargin.Toggle = true;
					vwbEvm.Toggle = true;
					vwbMer1.Toggle = true;
					vwbMargin1.Toggle = true;
					vwbEvm1.Toggle = true;

					gbBer.Enabled = true;
					bePreFEC.Toggle = true;
					bePostFEC.Toggle = true;
					bePER.Toggle = true;
					beErrorSec.Toggle = true;
					beBurstES.Toggle = true;
					bePN23.Toggle = true;

					tbSymbolData.Enabled  = true;
					tbSpectrum.Enabled = true;
					tbSnr.Enabled = true;

					Histogram1.MenuEnabled = true;
					Histogram1.HistogramIndex = 0;
					Histogram2.MenuEnabled = true;
					Histogram2.HistogramIndex = 3;

					// For the DSR_107 family the pilot bar and the burst-error and PN23 entries
					// are hidden, though their toggles stay on.
					if (deviceFamily == Settings.Types.DeviceFamily.DSR_107)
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
					// Only the drawing for the tab now showing is switched on; flags for other
					// tabs are not cleared here.
					if( tcTabControl.SelectedTab == tbSymbolData ) {
						mainPoller.DrawSymbolData = true;
					} else if( tcTabControl.SelectedTab == tbSpectrum ) {
						mainPoller.DrawOnlineSpectrumData = true;
					}
					myBerManager.Sleep = false;
				}
				// While the modulation scheme tab is selected, the lock display is left as it was.
				if( tcTabControl.SelectedTab != tbModulationScheme ) {
					sbStatusBar.DisableLocks = false;
					mainPoller.DrawLocks = true;
				}
			}	else	{
				vwbChannelLevel.Text = "Level";
				vwbPilotLevel.Text = "Pilot Level";
				if( tcTabControl.SelectedTab != tbSpectrumDetail ) {
					tbbRecord.Enabled = rfmDevice.CanRecord;
				} else {
					tbbRecord.Enabled = false;
				}
				if (!IsFreeVersion) {
					myBerManager.Enabled = true;
					gbEvmMerMargin.Enabled = true;
					vwbMer.Toggle = true;
					vwbMargin.Toggle = true;
					vwbEvm.Toggle = true;
					vwbMer1.Toggle = true;
					vwbMargin1.Toggle = true;
					vwbEvm1.Toggle = true;

					gbBer.Enabled = true;
					bePreFEC.Toggle = true;
					bePostFEC.Toggle = true;
					bePER.Toggle = true;
					beErrorSec.Toggle = true;
					beBurstES.Toggle = true;
					bePN23.Toggle = true;

					tbSymbolData.Enabled  = true;
					tbSpectrum.Enabled = true;
					tbSnr.Enabled = true;

					Histogram1.MenuEnabled = true;
					Histogram1.HistogramIndex = 0;
					Histogram2.MenuEnabled = true;

					// Unlike the digital branch, the DSR_107 family here puts histogram 2 in the
					// second pane and also disables and untoggles the hidden items. Other families
					// get histogram 3 and a fully enabled pilot bar.
					if (deviceFamily == Settings.Types.DeviceFamily.DSR_107)
                    {
						Histogram2.HistogramIndex = 2;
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
						Histogram2.HistogramIndex = 3;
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
					
					if( tcTabControl.SelectedTab == tbSymbolData ) {
						mainPoller.DrawSymbolData = true;
					} else if( tcTabControl.SelectedTab == tbSpectrum ) {
						mainPoller.DrawOnlineSpectrumData = true;
					}

					myBerManager.Sleep = false;
				}
				// try to make sure the current channel is not null (i.e. not connected)
				if (channelPlan == null || channelPlan.Count == 0) {
					sbStatusBar.CurrentChannel = null;
				}
				if( tcTabControl.SelectedTab != tbModulationScheme ) {
					sbStatusBar.DisableLocks = false;
					mainPoller.DrawLocks = true;
				}
			}
		}
		#endregion

		#region Event Handlers
		//Handler for Ai inspection complete
		private void ai_InspectionComplete(object sender, System.EventArgs e) {
			// Re-applies the status bar's current channel through its change handler, then lets
			// the main poller run again.
			sbStatusBar_ValueChanged(this, new System.EventArgs());
			mainPoller.Sleep = false;
		}
		#endregion

		#region Context Menues
		/// <summary>
		/// Fills the channel change menu when poped up
		/// </summary>
		private void cmChannelList_Popup(object sender, System.EventArgs e) {
			// On the first popup the plan is kept in serverPlan, and channelPlan is replaced by
			// clones of each channel with the same DefaultDir and Template. Later popups skip this
			// because serverPlan is no longer null.
			if (serverPlan == null) {
				Cursor.Current = Cursors.WaitCursor;
				serverPlan = channelPlan;
				channelPlan = new ChannelPlan();
				foreach (DemodChannel chan in serverPlan) {
					channelPlan.Add((DemodChannel)chan.Clone());
				}
				channelPlan.DefaultDir = serverPlan.DefaultDir;
				channelPlan.Template = serverPlan.Template;
				Cursor.Current = Cursors.Default;
			}
			// The menu is rebuilt on every popup in plan order, so an item's Index equals its
			// channel's position in channelPlan.
			cmChannelList.MenuItems.Clear();
			foreach (DemodChannel chan in channelPlan) {
				MenuItem mitem = new MenuItem(chan.ChannelNumber + " " + chan.Description, new System.EventHandler(cmChannelList_ChannelChanged));
				// An item is checked only when number, description, frequency and modulation all
				// match the current channel, so entries sharing a number are told apart.
				if ((currentChannel != null) && (chan.ChannelNumber == currentChannel.ChannelNumber) && (chan.Description == currentChannel.Description)  && (chan.Frequency == currentChannel.Frequency) && (chan.ModulationType == currentChannel.ModulationType)) {
					mitem.Checked = true;
				}
				cmChannelList.MenuItems.Add(mitem);
			}
		}
		/// <summary>
		/// Change channels updates the status bar if necessary
		/// </summary>
		private void cmChannelList_ChannelChanged(object sender, System.EventArgs e) {
			// The clicked item's Index becomes the status bar value. Without a custom frequency,
			// picking the channel already shown does nothing. With one, the custom frequency is
			// cleared and the channel applied even if the index is unchanged: for example, Value 3
			// with a custom frequency and item 3 picked still reloads channel 3.
			MenuItem mi = (MenuItem) sender;
			if (sbStatusBar.CustomFrequency == 0) {
				if(mi.Index != sbStatusBar.Value){
					sbStatusBar.Value = mi.Index;
					sbStatusBar_ValueChanged(this, new System.EventArgs());
				}
			}else{
				sbStatusBar.CustomFrequency = 0;
				sbStatusBar.Value = mi.Index;
				sbStatusBar_ValueChanged(this, new System.EventArgs());
			}

		}
		/// <summary>
		/// Fills the Ber menu with the default menu items
		/// </summary>
		private void cmBerResetAll_Popup(object sender, System.EventArgs e) {
			// Clearing first keeps the menu at a single Reset All item however often it pops up.
			cmBerResetAll.MenuItems.Clear();
			cmBerResetAll.MenuItems.Add("Reset All", new System.EventHandler(cmBerResetAll_ResetAll));
		}
		/// <summary>
		/// Resets all BER counters
		/// </summary>
		private void cmBerResetAll_ResetAll(object sender, System.EventArgs e) {
			myBerManager.Reset();
		}
		#endregion

		#region Spectrum Controls
		private void ChangeSpectrumMode_Click(object sender, System.EventArgs e) {
			// Each spectrum mode button's Tag must hold the integer value of its SpectrumMode. The
			// clicked button turns dark gray and the other two turn black.
			Button btn = sender as Button;
			if (currentChannel != null) {
				cmdSpectrumChannel.BackColor = Color.Black;
				cmdSpectrumAdjacent.BackColor = Color.Black;
				systemSpectrumSystem.BackColor = Color.Black;
				btn.BackColor = Color.DarkGray;
				Settings.Types.SpectrumMode mode = (Settings.Types.SpectrumMode)System.Convert.ToInt32(btn.Tag, Settings.Types.VelnoTraCulture);
				// Invoke runs SetSpectrumMode synchronously on the form's thread.
				this.Invoke(new SetSpectrumMode(spectrumManager.SetSpectrumMode), new object[] { mode });
			} else {
				System.Windows.Forms.MessageBox.Show("You must have a channel selected in order to change Spectrum Mode", "No Channel Selected");
			}
		}

		#endregion

		#region DTE Localized Methods

		private void rfxDevice_ComErrHandler(object sender, Solvelix.BoardsAndChips.RFXDevice.Common.ComErrorEventArgs e)
		{
		}

		# region Activated Hardware Timer Initialization Check
		/// <summary>
		/// Checks whether the activation state of the attached hardware has
		/// changed.  The timer disables itself as soon as a change is found.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ActivatedHardwareTimer_Tick(object sender, EventArgs e)
		{
			// Any exception is swallowed, so the timer keeps polling.
			try
			{
				bool bHasActivatedHw = m_Settings.IsSystemDongled;

				// Equal values mean a change: either free version with activated hardware now
				// present, or full version with it gone. Unchanged states keep the timer running.
				// A removal stops it silently; an addition stops it and tells the user to
				// reconnect.
				if (this.IsFreeVersion == bHasActivatedHw)
				{
					this.ActivatedHardwareTimer.Enabled = false;
					if (this.IsFreeVersion == false)
					{
						return; // nothing else to do -- preventing unnecessary DoEvents calls
					}

					MessageBox.Show("The server has detected the addition of an activated VelnoTra device. "
						+ "If you reconnect to the server, you will have full VelnoTra software functionality "
						+ "so long as it remains attached.",
					"New Activated Hardware Detected",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch ( Exception )
			{}
		}

   # endregion

		#endregion
		
		#region BW 3.0 resize event handlers
		private void pnlSysMon_Resize(System.Object sender, System.EventArgs e)
		{
			// Each histogram takes half the panel width less 4 pixels and the full height; a
			// 400-pixel panel gives two 196-pixel panes.
			Histogram1.Size = new System.Drawing.Size(pnlSysMon.Size.Width / 2 - 4, pnlSysMon.Size.Height);
			Histogram2.Size = new System.Drawing.Size(pnlSysMon.Size.Width / 2 - 4, pnlSysMon.Size.Height);
		}
		private void pnlMultipath_Resize(System.Object sender, System.EventArgs e)
		{
			MultiPathEchoProfile.Size = new System.Drawing.Size(pnlMultipath.Size.Width, pnlMultipath.Size.Height);
		}
		private void pnlModulation_Resize(System.Object sender, System.EventArgs e)
		{
			if (this.WindowState != FormWindowState.Minimized)
			{
				// Nothing is laid out while minimized. Both diagrams start at half the panel width
				// and full height and are then made square. For a 600x400 panel the constellation
				// is 300x400, narrower than tall, so its width drops by 2 to 298 and its height
				// follows. It is then placed at Left 0 and Top 51, ending 2 pixels left of center.
				ConstellationDiagram.Size = new System.Drawing.Size(pnlModulation.Size.Width / 2, pnlModulation.Size.Height);
				EyeDiagram.Size = new System.Drawing.Size(pnlModulation.Size.Width / 2, pnlModulation.Size.Height);
				// The two ratio tests are both true exactly when width and height differ.
				if (((Convert.ToDouble(ConstellationDiagram.Width) / Convert.ToDouble(ConstellationDiagram.Height)) != 1.0)
					|| ((Convert.ToDouble(ConstellationDiagram.Height) / Convert.ToDouble(ConstellationDiagram.Width)) != 1.0))
				{
					if (ConstellationDiagram.Width < ConstellationDiagram.Height)
					{
						if (ConstellationDiagram.Width >= pnlModulation.Width)
						{
							ConstellationDiagram.Width = pnlModulation.Width - 8;
						}
						ConstellationDiagram.Width -= 2;
						ConstellationDiagram.Height = ConstellationDiagram.Width;
					}
					else
					{
						// When the diagram is wider than tall, the side length comes from the
						// height, capped 8 pixels under the panel height. An 800x300 panel gives
						// 400x300, capped to a 292 square, placed at Left 106 and Top 4.
						if (ConstellationDiagram.Height >= pnlModulation.Height)
						{
							ConstellationDiagram.Height = pnlModulation.Height - 8;
						}
						ConstellationDiagram.Width = ConstellationDiagram.Height;
					}
				}
				ConstellationDiagram.Left = (pnlModulation.Width / 2) - ConstellationDiagram.Width - 2;
				ConstellationDiagram.Top = (pnlModulation.Height - ConstellationDiagram.Height) / 2;

				if (((Convert.ToDouble(EyeDiagram.Width) / Convert.ToDouble(EyeDiagram.Height)) != 1.0)
					|| ((Convert.ToDouble(EyeDiagram.Height) / Convert.ToDouble(EyeDiagram.Width)) != 1.0))
				{
					if (EyeDiagram.Width < EyeDiagram.Height)
					{
						if (EyeDiagram.Width >= pnlModulation.Width)
						{
							EyeDiagram.Width = pnlModulation.Width - 8;
						}
						EyeDiagram.Width -= 2;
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
				// The eye diagram starts 2 pixels right of center, mirroring the constellation's
				// gap.
				EyeDiagram.Left = (pnlModulation.Width / 2) + 2;
				EyeDiagram.Top = (pnlModulation.Height - EyeDiagram.Height) / 2;
			}
		}
		#endregion
		
		#region Ber System Timer Methods
		/// <summary>
		/// Acts once: it resets the BER counters, stops its own timer and wakes the BER manager.
		/// While myBerManager is null the timer keeps ticking.
		/// </summary>
		private void BerResetTimer_Tick(object sender, System.EventArgs e) {
			if (myBerManager != null) {
				myBerManager.Reset();
				BerResetTimer.Stop();
				myBerManager.Sleep = false;
			}
		}
		#endregion

		#region Control Windows Messages
		private void frmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Holds the toolbar button a shortcut maps to; it stays null for keys that act
			// directly or do nothing.
			ToolBarButton _tbb = null;

			// If Ctrl+Alt+Shift+U is pressed, offer to unlicense the device
			if (e.Control && e.Alt && e.Shift && e.KeyCode == Keys.U && rfmDevice != null)
			{
				// No is the default button. Declining falls through to the Ctrl handling, where U
				// has no case, so nothing else happens.
				DialogResult dr = MessageBox.Show("Do you want to unlicense the DTU device",
					"VelnoTra Unlicensing", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

				if (dr == DialogResult.Yes)
				{
					this.rfmDevice.Unlicense();
					this.DisconnectFromDevice();
					return;
				}
			}

			// Shortcuts go through the toolbar click handler only when the mapped button is
			// enabled and visible, so they follow the buttons' state. Only those shortcuts set
			// Handled; the numpad channel steps do not.
			if (e.Control) {
				switch (e.KeyCode) {
					case Keys.C:
						// Connect
						_tbb = this.tbbConnect;
						break;
					case Keys.D:
						// Disconnect
						_tbb = this.tbbDisconnect;
						break;
					case Keys.A:
						// Auto Inspect
						_tbb = this.tbbAutoInspect;
						break;
					case Keys.S:
						// Settings
						_tbb = this.tbbSettings;
						break;
					case Keys.P:
						// Snap
						_tbb = this.tbbScreenSnap;
						break;
					case Keys.R:
						// Record
						_tbb = this.tbbRecord;
						break;
					case Keys.E:
						// EQ taps
						_tbb = this.tbbLockEQTaps;
						break;
					case Keys.Add:
						// demod channel up
						if (this.sbStatusBar.Enabled) {
							this.sbStatusBar.ChannelUp();
						}
						break;
					case Keys.Subtract:
						// demod channel down
						if (this.sbStatusBar.Enabled) {
							this.sbStatusBar.ChannelDown();
						}
						break;
					case Keys.B:
						break;
					case Keys.Q:
						break;
					case Keys.Separator:
						break;
				}

				if (_tbb != null && _tbb.Enabled && _tbb.Visible) {
					this.tbMainToolBar_ButtonClick(this, new ToolBarButtonClickEventArgs(_tbb));
					e.Handled = true;
				}
			}
		}
		#endregion
		#region Power Management
		/// <summary>
		/// Windows event to recognize events like standby 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
		{
			// Power modes other than Suspend and Resume are ignored.
			if( e.Mode == Microsoft.Win32.PowerModes.Suspend )
			{
				SuspendWindowsEvent();
			}
			else if( e.Mode == Microsoft.Win32.PowerModes.Resume )
			{
				ResumeWindowsEvent();
			}
		}
		
		private void SuspendWindowsEvent()
		{
			// Only a connected session is saved; otherwise nothing is stored.
			if( this.IsConnected )
			{
				// prepare the values 
				m_WasConnected = true;
				// The channel index and custom frequency are saved before disconnecting so
				// SetChannelXThread can restore them after resume. The connect button is disabled
				// so the user cannot connect while reconnection is pending.
				m_WinPowerEventChannel = sbStatusBar.Value;
				m_WinPowerEventCustomFrequency = sbStatusBar.CustomFrequency; //  Get new custom channel created for current mode

				// disconnect
				DisconnectFromDevice();

				// disable connect button
				tbbConnect.Enabled = false;
			}
		}

		
		private void ResumeWindowsEvent()
		{
			SpawnConnectionThread();
		}

		/// <summary>
		/// Creates and spawns thread for connecting to dtu 
		/// </summary>
		private void SpawnConnectionThread()
		{
			// The flag is cleared before the thread starts, so a second resume without a new
			// suspend starts no second thread. A background thread does not keep the process alive
			// on exit.
			if( m_WasConnected )
			{
				// allow us to reconnect
				m_WasConnected = false;
				Thread thread = new Thread( new ThreadStart(ThreadDtuConnecting) );
				thread.Name = "DTU Connect Thread";
				thread.IsBackground = true;
				thread.Priority = ThreadPriority.Normal;
				thread.Start();
				Application.DoEvents();
			}
		}

		
		/// <summary>
		/// Tries to reconnect with a delay to ensure that the server and dtu find each other.
		/// Gives up after 60 tries, one second apart, in which the expected device is not found.
		/// </summary>
		private void ThreadDtuConnecting()
		{
			// The first search comes 5 s after resume, then one every second. If 60 searches find
			// no device with the right serial, it gives up after about 65 s.
			int count = 0;
			
			// OK - will delay before trying to reestablish connection
			Thread.Sleep( 5000 );

			while( true )
			{
				// A null result (server unreachable), an empty list, or a list without this
				// device's serial each count as one failed search.
				List<Solvelix.BoardsAndChips.RFXDevice.CDeviceId> deviceList = this.FindDevices( this.DeviceIPAddress );

				if( deviceList == null || deviceList.Count == 0 || !this.FindCorrectDevice( deviceList ) )
				{
					if( ++count == 60 ) // 60 seconds is arbitrary 
					{
						MessageBox.Show( "Could not find any devices connected to the server.", "VelnoTra", MessageBoxButtons.OK, MessageBoxIcon.Error );
						tbbConnect.Enabled = true; // re-enable the connect button
						return;
					}
				}
				else
				{
					// If the connection attempt throws an exception, the connect button will be re-enabled
					try
					{
						// Connecting and restoring the channel are attempted once. An exception
						// re-enables the connect button, and the loop ends either way with no
						// further retry.
						ConnectNoPromptXThread();
						SetChannelXThread(); // dtu usually comes back on channel zero....need to update after reconnection
					}
					catch
					{
						tbbConnect.Enabled = true;
					}

					break; // we are connected - exit loop
				}

				Thread.Sleep( 1000 );
			}
		}

		/// <summary>
		/// The caller forces the invoke for thread safe 
		/// becasue it can't be done within this method call
		/// FYI - will call the sbStatusBar_ValueChanged
		/// </summary>
		private void SetChannelXThread()
		{
			// check to ensure we are on the correct thread
			if( this.InvokeRequired )
			{
				// When called from the reconnect thread, the method re-enters itself through a
				// synchronous Invoke, so the status bar is only touched on the form's thread.
				SetChannelHandler channelHandler = new SetChannelHandler(SetChannelXThread);
				this.Invoke ( channelHandler, new object[]{} );
			}
			else
			{
				// restore the prior settings
				sbStatusBar.CustomFrequency = m_WinPowerEventCustomFrequency;
				// The custom frequency is restored before the channel index, using the values
				// saved at suspend.
				sbStatusBar.Value = m_WinPowerEventChannel;		
			
				// manually call the event to reset the channel
				sbStatusBar_ValueChanged( this, System.EventArgs.Empty );
			}
		}
		/// <summary>
		/// Does device id compare of serial number to list
		/// </summary>
		/// <param name="devList"></param>
		/// <returns></returns>
		private bool FindCorrectDevice( List<Solvelix.BoardsAndChips.RFXDevice.CDeviceId> devList )
		{
			// Returns true on the first entry whose serialNum equals DeviceSerial; an empty list
			// gives false.
			foreach( Solvelix.BoardsAndChips.RFXDevice.CDeviceId did in devList )
			{
				if( did.serialNum == DeviceSerial ) 
				{	
				 	return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Method uses the DeviceCounts class in the RFXDevice remoting library 
		/// to determine which VelnoTra devices are available.
		/// Returns null when the server cannot be reached.
		/// </summary>
		/// <param name="ipAddress"></param>
		private List<Solvelix.BoardsAndChips.RFXDevice.CDeviceId> FindDevices( string ipAddress )
		{
			Solvelix.BoardsAndChips.RFXDevice.DeviceCounts dc;
			List<Solvelix.BoardsAndChips.RFXDevice.CDeviceId> devices;

			try
			{
				dc = (Solvelix.BoardsAndChips.RFXDevice.DeviceCounts)Activator.GetObject( typeof(Solvelix.BoardsAndChips.RFXDevice.DeviceCounts), 
					String.Format( Settings.Types.VelnoTraCulture, 
						"tcp://{0}:{1}/{2}", 
						ipAddress,
						4243, 
						"DeviceCounts" ) );
		   
				devices = dc.devices;
			}
			catch ( Exception ) 
			{
				devices = null;
			}

			return devices;
		}
		#endregion

		#region Freeze Attenuation method
		public void SetFreezeAttenuation(Object freeze)
		{
			// freeze must be a boxed bool; null or any other type throws on unboxing. True only
			// starts the timer, so attenuation freezes at its first tick. False stops the timer
			// and unfreezes at once.
			if ((bool)freeze == true)
			{
				timerFreezeAttenuation.Start();
			}
			else
			{
				timerFreezeAttenuation.Stop();
				mainPoller.SetAttenuationFreeze((bool)freeze);
			}
		}
		private void timerFreezeAttenuation_Tick(object sender, System.EventArgs e)
		{
			// Re-sends the freeze on every tick until SetFreezeAttenuation(false) stops the timer.
			mainPoller.SetAttenuationFreeze(true);
		}

		#endregion
	}
	#endregion
}
