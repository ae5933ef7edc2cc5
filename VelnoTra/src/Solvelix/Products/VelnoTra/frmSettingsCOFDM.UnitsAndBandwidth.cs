/*
 * Validates and clamps numeric and frequency text boxes, records each control's current value in
 * its Tag, and saves the channel plan and profile before applying changes. Switching the level
 * measurement unit shifts every RF level threshold and profile alarm by a conversion offset.
 * Changing the broadcast type or bandwidth rebuilds the bandwidth list and stamps the choice onto
 * the selected channels. In PAL mode it swaps txtFreq between center and carrier frequency, using
 * alreadySubtracted, prevBandwidth, trackBandwidth and forceFlag as shared state. Test point
 * controls are kept in step with the TestPointEnabled and TestPointOffset properties.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using Solvelix;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Products.VelnoTra;

#endregion

namespace Solvelix.Products.VelnoTra
{
	public partial class frmSettingsCOFDM : System.Windows.Forms.Form
	{
		/// <summary>
		/// Validating handler for numeric boxes; disabled boxes are skipped, and setting e.Cancel
		/// on a non-numeric entry stops validation so focus stays in the box until the user
		/// corrects it.
		/// </summary>
		private void TextValidatingDouble(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only check values if the control was enabled
			TextBox tb = sender as TextBox;
			if (tb.Enabled)
			{
				if (!Solvelix.Products.VelnoTra.Settings.Types.IsNumber(tb.Text))
				{
                    e.Cancel = true;

                    MessageBox.Show("You have entered an invalid value. (Must be numeric.)",
						"Error Saving",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Runs the numeric check first and parses only if it passed, so Double.Parse never sees
		/// invalid text; out-of-range values are replaced by TUNER_MINIMUM or TUNER_MAXIMUM with
		/// three decimals, while in-range text is left exactly as typed.
		/// </summary>
		private void FrequencyValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextValidatingDouble(sender, e);
			if (e.Cancel == false)
			{
				TextBox tb = (TextBox)sender;
				if (tb.Enabled)
				{
					if (Double.Parse(tb.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) < TUNER_MINIMUM)
					{
						tb.Text = TUNER_MINIMUM.ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
					}
					else if (Double.Parse(tb.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) > TUNER_MAXIMUM)
					{
						tb.Text = TUNER_MAXIMUM.ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
					}
				}
			}
		}

		/// <summary>
		/// Stores each control's current text, selected index or checked state in its own Tag, and
		/// takes cloned copies of both localThresholds entries into cloneThresholds, so the current
		/// values stay recorded apart from later edits.
		/// </summary>
		private void UpdateTags()
		{
			txtPreFECHrs.Tag = txtPreFECHrs.Text;
			txtPreFECMin.Tag = txtPreFECMin.Text;
			txtPreFECSec.Tag = txtPreFECSec.Text;
			txtPostFECHrs.Tag = txtPostFECHrs.Text;
			txtPostFECMin.Tag = txtPostFECMin.Text;
			txtPostFECSec.Tag = txtPostFECSec.Text;
			txtPERHrs.Tag = txtPERHrs.Text;
			txtPERMin.Tag = txtPERMin.Text;
			txtPERSec.Tag = txtPERSec.Text;

			txtErrorHrs.Tag = txtErrorHrs.Text;
			txtErrorMin.Tag = txtErrorMin.Text;
			txtErrorSec.Tag = txtErrorSec.Text;

            cmbTransmission.Tag = cmbTransmission.SelectedIndex;
            cmbGuardInterval.Tag = cmbGuardInterval.SelectedIndex;
            cmbConstellation.Tag = cmbConstellation.SelectedIndex;
            cmbCodeRate.Tag = cmbCodeRate.SelectedIndex;
            cmbHierarchy.Tag = cmbHierarchy.SelectedIndex;
            
            cmbMirroring.Tag = cmbMirroring.SelectedIndex;
			chkEnableAlarmLog.Tag = chkEnableAlarmLog.Checked;
			cmbStoreAlarmLog.Tag = cmbStoreAlarmLog.SelectedIndex;
			cmbAlarmInterval.Tag = cmbAlarmInterval.SelectedIndex;
			
			cloneThresholds[0] = (Thresholds)localThresholds[0].Clone();
			cloneThresholds[1] = (Thresholds)localThresholds[1].Clone();

			chkEnableLog.Tag = chkEnableLog.Checked;
			chkLogRF.Tag = chkLogRF.Checked;
			chkLogMER.Tag = chkLogMER.Checked;
			chkLogMargin.Tag = chkLogMargin.Checked;
			chkLogEVM.Tag = chkLogEVM.Checked;
			chkLogSER.Tag = chkLogSER.Checked;
			chkLogError.Tag = chkLogError.Checked;
			chkLogPre.Tag = chkLogPre.Checked;
			chkLogPost.Tag = chkLogPost.Checked;
			
			cmbLogInterval.Tag = cmbLogInterval.SelectedIndex;
			cmbLogStore.Tag = cmbLogStore.SelectedIndex;
		}

		/// <summary>
		/// UpdateChannel runs first so the plan holds the current channel edits before it is
		/// written; the profile is saved only when one is selected, since SelectedIndex is -1 when
		/// none is, and both save flags are cleared before ApplyChanges.
		/// </summary>
		private void SaveChanges()
		{
			errorFlag = false;
			Cursor.Current = Cursors.WaitCursor;
			// Update channel
			UpdateChannel();
			// Save plan if it has not been saved
			if (savePlan)
			{
				savePlan = !SaveChannelPlan(lstChannelPlan.Text, true);
			}
			if (saveProfile && lstProfiles.SelectedIndex != -1)
			{
				SaveProfile(lstProfiles.Text, true);
			}
			saveProfile = savePlan = false;
			ApplyChanges();
		}
		
		/// <summary>
		/// CheckedChanged fires both for the button being unchecked and the one being checked; the
		/// unchecking branch records its unit from Tag, and the checking branch converts from
		/// whatever unit m_prevLevelMeasurementUnit then holds to the new one, using the device
		/// impedance; while measureFirstTime is set, no conversion happens.
		/// </summary>
		private void rdoLevelMeasurementUnit_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rdo = (RadioButton)sender;
			if (rdo.Checked)
			{
				if (!measureFirstTime)
				{
					double offset = Solvelix.Products.VelnoTra.Settings.RFLevel.getConversion(m_prevLevelMeasurementUnit, (Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits)rdo.Tag, remoteSettings.DeviceOhm);
					ConvertLocalThresholds(offset);
					ConvertLocalProfile(offset);
					SetThresholds();
					DisplayProfile();
					saveProfileCancel = true;
				}
			}
			else
			{
				m_prevLevelMeasurementUnit = (Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits)rdo.Tag;
			}
		}
		
		/// <summary>
		/// Subtracts the offset from all four limits of every RF level threshold in each Thresholds
		/// set, so their spacing is kept; with an offset of 3, LowFail 40 and UpperFail 90 become
		/// 37 and 87.
		/// </summary>
		private void ConvertLocalThresholds(double val)
		{
			for (int i = 0; i < localThresholds.Length; i++)
			{
				for (int j = 0; j < localThresholds[i].thresholder.Length; j++)
				{
					if (localThresholds[i].thresholder[j].OptionName == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel)
					{
						localThresholds[i].thresholder[j].LowFail -= val;
						localThresholds[i].thresholder[j].LowWarn -= val;
						localThresholds[i].thresholder[j].UpperWarn -= val;
						localThresholds[i].thresholder[j].UpperFail -= val;
					}
				}
			}
		}
		
		/// <summary>
		/// Loop bounds are fixed at 4 alarm groups of 5 alarms each, so profileAlarms and every
		/// alarms array must hold at least that many entries or indexing throws.
		/// </summary>
		private void ConvertLocalProfile(double val)
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 5; j++)
				{
					if (localProfile.profileAlarms[i].alarms[j].OptionName == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel)
					{
						localProfile.profileAlarms[i].alarms[j].LowFail -= val;
						localProfile.profileAlarms[i].alarms[j].LowWarn -= val;
						localProfile.profileAlarms[i].alarms[j].UpperWarn -= val;
						localProfile.profileAlarms[i].alarms[j].UpperFail -= val;
					}
				}
			}
		}

		#region Timer Control

		/// <summary>
		/// Pairs an alarm name with a time window; both are set only in the constructor and exposed
		/// read-only, so an instance never changes.
		/// </summary>
		private class TimeCollections
		{
			private string name;
			TimeSpan time;

			public TimeCollections(string alarmName, TimeSpan alarmWindow)
			{
				name = alarmName;
				time = alarmWindow;
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public TimeSpan Time
			{
				get
				{
					return time;
				}
			}
		}
		#endregion

		/// <summary>
		/// Items.Clear leaves the combo with no selection, so the -1 check selects the first entry,
		/// 8 MHz; broadcast types other than COFDM and PAL leave the bandwidth list untouched.
		/// </summary>
		private void cmbBroadcast_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbBroadcast.SelectedItem != null)
			{
				if (cmbBroadcast.SelectedItem.ToString() == "COFDM")
				{
					cmbBandwidth.Items.Clear();
					cmbBandwidth.Items.Add("8 MHz");
					cmbBandwidth.Items.Add("7 MHz");
					cmbBandwidth.Items.Add("6 MHz");
                    if (cmbBandwidth.SelectedIndex == -1)
                    {
                        cmbBandwidth.SelectedIndex = 0;
                    }
				}
				else if (cmbBroadcast.SelectedItem.ToString() == "PAL")
				{
					cmbBandwidth.Items.Clear();
					cmbBandwidth.Items.Add("8 MHz");
					cmbBandwidth.Items.Add("7 MHz");
                    if (cmbBandwidth.SelectedIndex == -1)
                    {
                        cmbBandwidth.SelectedIndex = 0;
                    }
                }
				// Every selected channel that is a CofdmDemodChannel takes the new modulation and
				// bandwidth, and the plan is flagged as needing a save.
				if (lstChannel.SelectedIndices.Count > 0)
				{
					for (int i = 0; i < lstChannel.SelectedIndices.Count; i++)
					{
						Settings.CofdmDemodChannel chan = cPlan[lstChannel.SelectedIndices[i]] as Settings.CofdmDemodChannel;
						if (chan != null)
						{
							chan.ModulationType = BroadcastToEnum(cmbBroadcast.SelectedItem.ToString());
							chan.Bandwidth = BandwidthToEnum(cmbBandwidth.SelectedItem.ToString());
						}
					}
					savePlan = true;
					channelPlanChanged = true;
				}
				// alreadySubtracted records that txtFreq holds a PAL carrier frequency, so the
				// center-to-carrier conversion runs only once on entering PAL, and the reverse
				// runs only once on leaving it; an empty frequency box is not converted.
				if (cmbBroadcast.SelectedItem.ToString() == Tools.GetEnumDescription(VelnoTra.Settings.Types.ModulationType.PAL))
				{
					if (!alreadySubtracted)
					{
						if (txtFreq.Text != "")
						{
							txtFreq.Text = Tools.ConvertToPalFreq(System.Convert.ToDouble(txtFreq.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture), prevBandwidth).ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
							alreadySubtracted = true;
							lblFreq.Text = "Carrier Frequency (MHz):";
						}
					}
				}
				else
				{
					if (cmbBandwidth.SelectedIndex != -1)
					{
						if (alreadySubtracted)
						{
							txtFreq.Text = Tools.ConvertFromPalFreq(System.Convert.ToDouble(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture), prevBandwidth).ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
							alreadySubtracted = false;
							lblFreq.Text = "Center Frequency (MHz):";
						}
					}
				}
			}
		}

		/// <summary>
		/// forceFlag is set when the previous bandwidth was 6 MHz; in PAL mode a carrier value is
		/// first converted back to a center frequency with the old bandwidth, then converted again
		/// with the new one, but under forceFlag the back conversion is skipped and the text is
		/// treated as a center frequency.
		/// </summary>
		private void cmbBandwidth_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbBroadcast.SelectedItem != null)
			{
				if (trackBandwidth == "6 MHz")
				{
					forceFlag = true;
				}
				else
				{
					forceFlag = false;
				}

				if (cmbBroadcast.SelectedItem.ToString() == Tools.GetEnumDescription(VelnoTra.Settings.Types.ModulationType.PAL))
				{
					if (alreadySubtracted || forceFlag)
					{
						if (forceFlag == false)
						{
							txtFreq.Text = Tools.ConvertFromPalFreq(System.Convert.ToDouble(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture), prevBandwidth).ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
						}
                        if (cmbBandwidth.SelectedIndex == -1)
                        {
                            cmbBandwidth.SelectedIndex = 0;
                        }
						txtFreq.Text = Tools.ConvertToPalFreq(System.Convert.ToDouble(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture), cmbBandwidth.SelectedItem.ToString()).ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
						alreadySubtracted = true;
						lblFreq.Text = "Carrier Frequency (MHz):";
						prevBandwidth = cmbBandwidth.SelectedItem.ToString();
					}
				}

				// trackBandwidth is updated last so the next change still sees the previous
				// bandwidth when it sets forceFlag.
				if (cmbBandwidth.SelectedItem != null)
				{
					trackBandwidth = cmbBandwidth.SelectedItem.ToString();
				}
			}
		}

		/// <summary>
		/// Each click opens a new modeless QefChart window.
		/// </summary>
		private void btnCalc_Click(object sender, EventArgs e)
		{
			QefChart qefChart = new QefChart();
			qefChart.Show();
		}

		/// <summary>
		/// Relabels only when the label becomes visible: PAL mode shows the video carrier label,
		/// other modes show the current level unit's description.
		/// </summary>
		private void lblRFLevel_VisibleChanged(object sender, EventArgs e)
		{
			if (lblRFLevel.Visible)
			{
				if (cmbMode.Text == "PAL")
				{
					lblRFLevel.Text = "Video Carrier Level";
				}
				else
				{
					lblRFLevel.Text = String.Format(Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture,
						"RF Level ({0})", Tools.GetEnumDescription(LevelMeasurementUnit));
				}
			}
		}

		/// <summary>
		/// Same labelling rule as lblRFLevel, applied to the second RF level label.
		/// </summary>
		private void lblAIRfLevel_VisibleChanged(object sender, EventArgs e)
		{
			if (lblAIRfLevel.Visible)
			{
				if (cmbMode.Text == "PAL")
				{
					lblAIRfLevel.Text = "Video Carrier Level";
				}
				else
				{
					lblAIRfLevel.Text = String.Format(Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture,
						"RF Level ({0})", Tools.GetEnumDescription(LevelMeasurementUnit));
				}
			}
		}

        /// <summary>
        /// Setting Checked here raises chkTestPointEnabled_CheckedChanged when the value differs,
        /// which writes the same value back; TestPointOffset must lie within the control's Minimum
        /// and Maximum or assigning Value throws.
        /// </summary>
        private void UpdateTestPointParametersUI()
        {
            chkTestPointEnabled.Checked = TestPointEnabled;
            nudTestPointOffset.Value = TestPointOffset;

            nudTestPointOffset.Enabled = TestPointEnabled;
        }

        /// <summary>
        /// The offset box is usable only while the test point is enabled.
        /// </summary>
        private void chkTestPointEnabled_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            TestPointEnabled = cb.Checked;
            nudTestPointOffset.Enabled = TestPointEnabled;
        }

        /// <summary>
        /// The decimal control value is cast to int, which drops any fraction, so 2.7 is stored as
        /// 2.
        /// </summary>
        private void nudTestPointOffset_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = (NumericUpDown)sender;
            TestPointOffset = (int)nud.Value;
        }
    }
}
