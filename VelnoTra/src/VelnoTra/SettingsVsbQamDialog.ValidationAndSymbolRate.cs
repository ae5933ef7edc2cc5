using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using VelnoTra.Devices;
using VelnoTra.Settings;
using VelnoTra.Settings.Types;
using VelnoTra.Components;
using VelnoTra.Settings.AC4;

namespace VelnoTra
{
	#region Declarations

	public partial class SettingsVsbQamDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds an alarm name with its time window. A null name is rejected at construction, so
		/// Name is never null afterwards.
		/// </summary>
		private class TimeCollections
		{
			public TimeCollections(string alarmName, TimeSpan alarmWindow)
			{
				if (alarmName == null)
				{
					throw new ArgumentNullException("alarmName");
				}

				name = alarmName;
				time = alarmWindow;
			}

			public string Name
			{
				get
				{
					return this.name;
				}
			}

			public TimeSpan Time
			{
				get
				{
					return this.time;
				}
			}

			private string name;

			private TimeSpan time;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Called when a textbox used for string entry is cancelled,
		/// this would normally cause a default value to be specified.
		/// </summary>
		/// <param name="sender">The textbox object triggering the event.</param>
		/// <param name="e">Empty.</param>
		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = (TextBox)sender;
			// A disabled box is never checked, so it can hold any text without blocking focus
			// changes.
			if ((t.Enabled) && (!Tools.IsInteger(t.Text)))
			{
				// Cancelling the event keeps focus in the box until the text passes
				// Tools.IsInteger.
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving"
					, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// Called when a textbox used for double string entry is cancelled,
		/// this would normally cause a default value to be specified.
		/// </summary>
		/// <param name="sender">The textbox object triggering the event.</param>
		/// <param name="e">Empty.</param>
		private void TextValidatingDouble(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = (TextBox)sender;
			if ((t.Enabled) && (!Tools.IsNumber(t.Text)))
			{
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving"
					, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Called when a textbox used for frequency entry is cancelled,
		/// this would normally cause a default value to be specified.
		/// </summary>
		/// <param name="sender">The textbox object triggering the event.</param>
		/// <param name="e">Empty.</param>
		private void FrequencyValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The numeric check runs first, so Double.Parse below only ever sees text that passed
			// Tools.IsNumber.
			TextValidatingDouble(sender, e);
			if (!e.Cancel)
			{
				TextBox t = (TextBox)sender;
				if (t.Enabled)
				{
					double tb = Double.Parse(t.Text, Types.VelnoTraCulture);
					// The entry is compared directly against TunerMinimum and TunerMaximum, so it
					// must be in the same units as those device limits.
					if ((tb < device.TunerMinimum) || (tb > device.TunerMaximum))
					{
						// if less than minimum, say so, else say it must not be greater than maximum.
						if (tb < device.TunerMinimum)
						{
							MessageBox.Show(String.Format("Center Frequency [{0:##0.000} MHz] must not be less than the minimum frequency of {1:##0.000} MHz for this device.", tb, device.TunerMinimum), "Frequency Error", MessageBoxButtons.OK, MessageBoxIcon.Stop); 
						}
						else
						{
							MessageBox.Show(String.Format("Center Frequency [{0:##0.000} MHz] must not be greater than the maximum frequency of {1:##0.000} MHz for this device.", tb, device.TunerMaximum), "Frequency Error", MessageBoxButtons.OK, MessageBoxIcon.Stop); 
						}
						// Cancelling, selecting the text and refocusing leave the user on the bad
						// entry, ready to retype it.
						e.Cancel = true;
						t.SelectAll();
						t.Focus();
					}
				}
			}		
		}

		/// <summary>
		/// This function can be called as an inline function as there is no property
		/// to turn off cancelling events when the user as nothing changes to save.
		/// </summary>
		/// <param name="sender">The textbox holding the frequency.</param>
		/// <returns>False when the frequency is zero or outside the device range.</returns>
		private bool CNFrequencyValidating(object sender)
		{
			// A local CancelEventArgs lets the shared validator run outside a Validating event.
			// Its Cancel result becomes the return value here instead of blocking focus.
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
			TextValidatingDouble(sender, e);
			if (!e.Cancel)
			{
				TextBox t = (TextBox)sender;
				if (t.Enabled)
				{
					// An empty box is filled with the tuner minimum divided by 1,000,000 before
					// parsing. For example, 50,000,000 becomes "50.000".
					if (t.Text.Length < 1)
						t.Text = (device.TunerMinimum / 1000000.0).ToString("###.000", Types.VelnoTraCulture);

					// Zero counts as invalid, so a box left at zero makes the caller ask for a
					// frequency.
					if (Double.Parse(t.Text, Types.VelnoTraCulture) == 0)
						return false;

					if (Double.Parse(t.Text, Types.VelnoTraCulture) < device.TunerMinimum)
					{
						return false;
					}
					if (Double.Parse(t.Text, Types.VelnoTraCulture) > device.TunerMaximum)
					{
						return false;
					}
				}
			}

			// Text that fails the numeric check also returns true, because the range checks are
			// skipped when e.Cancel is set.
			return true;
		}
		#endregion
		#region Thresholds_other_options
		/// <summary>
		///  This method moves text to tag so we can use them in cancle operation
		/// </summary>
		private void UpdateTags()
		{
			// Local thresholds are refreshed first, so the clone loop below copies current values
			// and not stale ones.
			GetLocalThresholds();
			txtBer1Hrs.Tag = txtBer1Hrs.Text;
			txtBer1Min.Tag = txtBer1Min.Text;
			txtBer1Sec.Tag = txtBer1Sec.Text;
			txtBer2Hrs.Tag = txtBer2Hrs.Text;
			txtBer2Min.Tag = txtBer2Min.Text;
			txtBer2Sec.Tag = txtBer2Sec.Text;
			txtPERHrs.Tag = txtPERHrs.Text;
			txtPERMin.Tag = txtPERMin.Text;
			txtPERSec.Tag = txtPERSec.Text;
			txtErrorHrs.Tag = txtErrorHrs.Text;
			txtErrorMin.Tag = txtErrorMin.Text;
			txtErrorSec.Tag = txtErrorSec.Text;
			txtBEHrs.Tag = txtBEHrs.Text;
			txtBEMin.Tag = txtBEMin.Text;
			txtBESec.Tag = txtBESec.Text;
			txtPN23Hrs.Tag = txtPN23Hrs.Text;
			txtPN23Min.Tag = txtPN23Min.Text;
			txtPN23Sec.Tag = txtPN23Sec.Text;
			txtNoiseFloor.Tag = txtNoiseFloor.Text;
			txtBECount.Tag = txtBECount.Text;

			// Alarm Log.
			chkEnableAlarmLog.Tag = chkEnableAlarmLog.Checked;
			cmbStoreAlarmLog.Tag = cmbStoreAlarmLog.SelectedIndex;
			cmbAlarmInterval.Tag = cmbAlarmInterval.SelectedIndex;

			// Each threshold is deep-copied. Edits to localThresholds then leave the copy that
			// cancel restores untouched. cloneThresholds must be at least as long as
			// localThresholds.
			for (int i = 0; i < localThresholds.Length; i++)
			{
				cloneThresholds[i] = (Thresholds)localThresholds[i].Clone();
			}

			// Data Log.
			chkEnableLog.Tag = chkEnableLog.Checked;
			chkLogRF.Tag = chkLogRF.Checked;
			chkLogPilot.Tag = chkLogPilot.Checked;
			chkLogMER.Tag = chkLogMER.Checked;
			chkLogMargin.Tag = chkLogMargin.Checked;
			chkLogEVM.Tag = chkLogEVM.Checked;
			chkLogPER.Tag = chkLogPER.Checked;
			chkLogError.Tag = chkLogError.Checked;
			chkLogBurst.Tag = chkLogBurst.Checked;
			chkLogBer1.Tag = chkLogBer1.Checked;
			chkLogBer2.Tag = chkLogBer2.Checked;
			chkLogPN.Tag = chkLogPN.Checked;
			cmbLogInterval.Tag = cmbLogInterval.SelectedIndex;
			cmbLogStore.Tag = cmbLogStore.SelectedIndex;
		}
		#endregion

		#region IO
		private void SaveChanges()
		{   
			// The wait cursor is shown and the error flag is cleared before any file is written.
			errorFlag = false;
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// Save current channel settings before saving to plan files if necessary.
			UpdateChannel();
			
			// Save Channel Files
			if (savePlan)
			{   // We know that our save is required now, so don't look if changes were made - instead we use saveChannelPlan
				// to determine any errors we might want to use to cancel the process of the form.
				savePlan = !SaveChannelPlan(lstChannelPlan.Text, true);
			}
			
			// When the selected channel plan holds analog channels, the noise floor frequency
			// must lie within the range of the device; otherwise the user is asked for it.

			if (lstChannelPlan.SelectedIndex != -1)
			{
				// only set when we have a channel plan selected.
				if (channelPlan.ContainsChannelType(ModulationType.Ntsc))
				{
					// This is checked only when the plan holds NTSC channels. If the frequency is
					// invalid, the dialog forces a value and the plan is written again at once.
					if (!this.CNFrequencyValidating(this.txtNoiseFloor))
					{
						// ask the user for a valid frequency.
						CarrierNoiseSetFrequencyDialog dlg = new CarrierNoiseSetFrequencyDialog(this.device);
						dlg.ShowDialog();
						this.txtNoiseFloor.Text = dlg.Frequency.ToString("##0.000", Types.VelnoTraCulture);
						this.UpdateChannel();
						// The plan is written straight to disk under the selected name plus CPext,
						// without going through SaveChannelPlan.
						channelPlan.SerializeCollection(lstChannelPlan.SelectedItem.ToString() + CPext);
						this.channelPlanChanged = true;
					}
				}	
			}
			
			// Save Profile Files
			if (this.saveProfile && lstProfiles.SelectedIndex != -1)
			{
                SaveProfile(lstProfiles.Text, true);
			}
			// Both flags are cleared even when the plan save failed, so the retry from the plan
			// step does not carry past this call.
			saveProfile = savePlan = false;

			ApplyChanges();
		}
		#endregion

		private void lblAIRfLevel_VisibleChanged(object sender, EventArgs e)
		{
			if (lblAIRfLevel.Visible)
			{
				lblAIRfLevel.Text = 
					String.Format(Types.VelnoTraCulture,"RF Level ({0})"
						, Tools.GetEnumDescription(LevelMeasurementUnit));
			}
		}

		private void lblRFLevel_VisibleChanged(object sender, EventArgs e)
		{
			if (lblRFLevel.Visible)
			{
				lblRFLevel.Text =
					String.Format(Types.VelnoTraCulture, "RF Level ({0})"
						, Tools.GetEnumDescription(LevelMeasurementUnit));
			}
		}

		private void rdoLevelMeasurementUnit_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton radioButton = (RadioButton)sender;
			// measureFirstTime keeps the radio buttons from overwriting the stored unit while the
			// form is first being filled.
			if (radioButton.Checked && !measureFirstTime)
			{
				// Each radio button's Tag must hold a LevelMeasurementUnits value, or this cast
				// throws.
				LevelMeasurementUnit = (Types.LevelMeasurementUnits)radioButton.Tag;
				v4tRFLevel.MeasurementUnits = LevelMeasurementUnit;
				a2vRFLevel.MeasurementUnits = LevelMeasurementUnit;
			}
		}

		private void chkTestPointEnabled_CheckedChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.CheckBox cb = (System.Windows.Forms.CheckBox)sender;
			this.TestPointEnabled = cb.Checked;
			this.nudTestPointOffset.Enabled = this.TestPointEnabled;
		}

		private void nudTestPointOffset_ValueChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.NumericUpDown spn = (System.Windows.Forms.NumericUpDown)sender;
			this.TestPointOffset = (int)spn.Value;
		}

		private void UpdateTestPointParametersUI()
		{
			this.chkTestPointEnabled.Checked = this.TestPointEnabled;
			this.nudTestPointOffset.Value = this.TestPointOffset;
			this.nudTestPointOffset.Enabled = this.TestPointEnabled;
		}

		#region VSB_QAM
		/// <summary>
		/// Update the symbol rate and the channel width boxes.
		/// </summary>
		/// <param name="sender">The channel width combo box.</param>
		/// <param name="e">Empty.</param>
		void cmbChannelWidth_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This flag is set while spnSymbolRate_ValueChanged changes the width. It stops the
			// two handlers from triggering each other endlessly.
			if (m_InhibitBandwidthChange) return;
			if (lstChannel.SelectedIndices.Count <= 0) return;
			// The symbol-rate handler is blocked while the rate is set here, so it cannot change
			// the width back.
			m_InhibitSymbolChange = true;
			if (IsAnnexA())
			{
				Bandwidth bandwidth = Tools.GetEnumFromDescription<Bandwidth>(cmbChannelWidth.SelectedItem.ToString());
				switch (bandwidth)
				{
					case Bandwidth.Mhz8:
						// For Annex A, each width maps to a fixed rate. For example, 8 MHz gives
						// 6,875,000 symbols per second.
						spnSymbolRate.Value = 6875000;
						break;
					case Bandwidth.Mhz7:
						spnSymbolRate.Value = 6015625;
						break;
					case Bandwidth.Mhz6:
						spnSymbolRate.Value = 5156250;
						break;
				}
			}
			else if (IsAnnexC())
			{
				// For Annex C, the rate is width divided by ROLLOFF_C, with +0.5 to round to the
				// nearest whole value. An unknown width gives a width of 0, so the rate is 0.
				spnSymbolRate.Value = (Decimal)(GetBandwidthValue() / ROLLOFF_C + 0.5);
			}
			m_InhibitSymbolChange = false;
			// UpdateSettings runs once here, after both controls agree.
			UpdateSettings();
		}
		/// <summary>
		/// Update the channel settings and mark the channel plan as changed.
		/// </summary>
		void UpdateSettings()
		{
			// Every selected channel is updated. A multi-selection gets the same decoder, width,
			// rate and modulation.
			if (m_DisableUpdate) return;
			if (lstChannel.SelectedIndices.Count <= 0) return;

			int i = 0;
			ModulationType modType = ModulationType.EightVsb;
			for (int j = 0; j < lstChannel.SelectedIndices.Count; j++)
			{
				i = lstChannel.SelectedIndices[j];
				modType = channelPlan[i].ModulationType;

				if (IsAnnexAOrC(modType))
				{
					channelPlan[i].DifferentialDecoder = Tools.GetEnumFromDescription<DifferentialDecoder>(cmbDifferentialDecoder.SelectedItem.ToString());
					channelPlan[i].ChannelBandwidth = Tools.GetEnumFromDescription<Bandwidth>(cmbChannelWidth.SelectedItem.ToString());
					if ((long)spnSymbolRate.Value != channelPlan[i].SymbolRate)
						channelPlan[i].SymbolRate = (long)spnSymbolRate.Value;
				}
				else
				{
					// Channels that are not Annex A or C are reset to no decoder, 6 MHz and rate
					// 0.
					channelPlan[i].DifferentialDecoder = DifferentialDecoder.None;
					channelPlan[i].ChannelBandwidth = Bandwidth.Mhz6;
					channelPlan[i].SymbolRate = 0;
				}

				// The combo box's modulation is applied after the branch above. That branch used
				// the channel's previous modulation type.
				ModulationType mt = DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString());
				if (channelPlan[i].ModulationType != mt)
				{
					channelPlan[i].ModulationType = mt;
				}
			}
			savePlan = true;
			channelPlanChanged = true;
		}
		private int GetBandwidthValue()
		{
			// A width not listed in the switch returns 0.
			int result = 0;
			Bandwidth bandwidth = Tools.GetEnumFromDescription<Bandwidth>(cmbChannelWidth.SelectedItem.ToString());
			switch (bandwidth)
			{
				case Bandwidth.Mhz8:
					result = 8000000;
					break;
				case Bandwidth.Mhz7:
					result = 7000000;
					break;
				case Bandwidth.Mhz6:
					result = 6000000;
					break;
			}
			return result;
		}
		void spnSymbolRate_ValueChanged(object sender, EventArgs e)
		{
			if (m_InhibitSymbolChange) return;
			// For modes other than Annex A or C, the current width is kept and simply reselected
			// by the steps below.
			int bw = GetBandwidthValue();
			m_InhibitBandwidthChange = true;
			if (IsAnnexA())
			{
				bw = (int)((double)spnSymbolRate.Value * ROLLOFF_A);
			}
			else if (IsAnnexC())
			{
				bw = (int)((double)spnSymbolRate.Value * ROLLOFF_C);
			}
			// The occupied width is rounded up to the nearest of 6, 7 or 8 MHz, and anything above
			// 7 MHz counts as 8 MHz. For example, 6,875,000 times ROLLOFF_A picks the smallest
			// option that fits.
			if (bw <= 6000000)
			{
				cmbChannelWidth.SelectedItem = Tools.GetEnumDescription(Bandwidth.Mhz6);
			}
			else if (bw <= 7000000)
			{
				cmbChannelWidth.SelectedItem = Tools.GetEnumDescription(Bandwidth.Mhz7);
			}
			else
			{
				cmbChannelWidth.SelectedItem = Tools.GetEnumDescription(Bandwidth.Mhz8);
			}
			m_InhibitBandwidthChange = false;
			UpdateSettings();
		}
		void cmbDifferentialDecoder_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateSettings();
		}
		#endregion
		private void tbcMain_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This compares the tab caption text, so renaming the tab breaks the hide rule.
			if (this.tbcMain.SelectedTab.Text == "Auto Inspect")
			{
				this.btnRestoreDefaults.Visible = false;
			}
			else
			{
				this.btnRestoreDefaults.Visible = true;
			}
		}
	}
}
