/*
 * Handles the settings form's edits to level units, test point options and the symbol rate and
 * channel width of the selected channels. A change of level unit shifts every RF level limit in
 * the local thresholds and the local profile by a conversion offset, then redisplays both. The
 * symbol rate and the channel width drive each other through roll-off factors, and two inhibit
 * flags stop either handler from feeding back into the other. Every edit ends in UpdateSettings,
 * which writes the controls into the selected channels of cPlan and sets savePlan and
 * channelPlanChanged. SaveChanges later uses savePlan before calling ApplyChanges.
 */
using System;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.Products.VelnoTra.Properties;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmSettings : System.Windows.Forms.Form
    {

        #region Privates

        #region construct and display

        /// <summary>
        /// Holds a name and a time span that cannot change after construction, and rejects a null
        /// name.
        /// </summary>
        private class TimeCollections
        {
            //Members
            private string name;
            private TimeSpan time;

            public TimeCollections(string alarmName, TimeSpan alarmWindow)
            {
                if (alarmName == null)
                {
                    throw new System.ArgumentNullException("alarmName");
                }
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

        #endregion
        #region UI management

        #region defaults apply cancel


        /// <summary>
        /// UpdateChannel runs first so that pending control edits reach cPlan before the plan is
        /// saved or re-serialized.
        /// </summary>
        private void SaveChanges()
        {
            errorFlag = false;
            Cursor.Current = Cursors.WaitCursor;
            UpdateChannel();

            // save off current set of entry's if requested
            if (savePlan)
            {
                savePlan = !SaveChannelPlan(lstChannelPlan.Text, true);
            }

            // check CN freq always prompt for valid exists
            if ((lstChannelPlan.SelectedIndex != -1) &&
                cPlan.ContainsChannelType(Types.ModulationType.NTSC))
            {
                // When the plan has an NTSC channel and the noise floor frequency fails
                // validation, a dialog asks for a frequency. The frequency is written back with
                // three decimals, the channel is updated again, and the plan file named after the
                // selected item plus CPext is rewritten.
                if (!CNFrequencyValidating(txtNoiseFloor))
                {
                    CNFreqPrompt cnFreqPrompt = new CNFreqPrompt(device);
                    cnFreqPrompt.ShowDialog();
                    txtNoiseFloor.Text = cnFreqPrompt.Frequency.ToString("##0.000", Types.VelnoTraCulture);
                    UpdateChannel();
                    cPlan.SerializeCollection(lstChannelPlan.SelectedItem.ToString() + CPext);
                    channelPlanChanged = true;
                }
            }
            //save off current alarm settings if requested
            if (saveProfile && (lstProfiles.SelectedIndex != -1))
            {
                SaveProfile(lstProfiles.Text, true);
            }
            saveProfile = savePlan = false;

            // ApplyChanges runs only after the plan and profile saves above have had their chance
            // to run.
            ApplyChanges();
        }

        #endregion
        #region thresholds unit descriptions

        /// <summary>
        /// m_prevLevelMeasurementUnit is set from the button being unchecked and serves as the
        /// source unit when the newly checked button converts. While measureFirstTime is set, no
        /// conversion takes place.
        /// </summary>
        private void rdoLevelMeasurementUnit_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (rdo.Checked && !measureFirstTime)
            {
                // The offset is subtracted from each limit, so with an offset of 2 a LowFail of 10
                // becomes 8.
                double offset = RFLevel.getConversion(m_prevLevelMeasurementUnit, (Types.LevelMeasurementUnits)rdo.Tag, remoteSettings.DeviceOhm);
                ConvertLocalThresholds(offset);
                ConvertLocalProfile(offset);

                SetThresholds();

                DisplayProfile();

                // Don't ask user to save since there is no easy way
                // of convert back
                saveProfileCancel = true;
            }
            else if (!rdo.Checked)
            {
                m_prevLevelMeasurementUnit = (Types.LevelMeasurementUnits)rdo.Tag;
            }
        }
        /// <summary>
        /// Loops over as many entries as the device model has modulation types, so localThresholds
        /// must hold at least that many. All four limits move by the same amount, which keeps their
        /// order and spacing.
        /// </summary>
        private void ConvertLocalThresholds(Double val)
        {
            for (int i = 0; i < (DemodModeManager.GetAvailableModTypes(device.DeviceModel)).Length; i++)
            {
                //If there is an Rf level threshold convert it for the newly selected units
                for (int j = 0; j < (int)ThresholdType.Count; j++)
                {
                    // Only entries labelled as RF level are shifted, and all other threshold kinds
                    // keep their values.
                    if (localThresholds[i].thresholder[j].OptionName ==
                        Resources.strRFLevelLabel)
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
        /// Does the same as ConvertLocalThresholds for the profile alarms, but walks TestType.Count
        /// entries per modulation type.
        /// </summary>
        private void ConvertLocalProfile(Double val)
        {
            for (int i = 0; i < (DemodModeManager.GetAvailableModTypes(device.DeviceModel)).Length; i++)
            {
                //If there is an Rf level threshold convert it for the newly selected units
                for (int j = 0; j < (int)TestType.Count; j++)
                {
                    if (localProfile.profileAlarms[i].alarms[j].OptionName ==
                        Resources.strRFLevelLabel)
                    {
                        localProfile.profileAlarms[i].alarms[j].LowFail -= val;
                        localProfile.profileAlarms[i].alarms[j].LowWarn -= val;
                        localProfile.profileAlarms[i].alarms[j].UpperWarn -= val;
                        localProfile.profileAlarms[i].alarms[j].UpperFail -= val;
                    }
                }
            }
        }

        /// <summary>
        /// The label text is rebuilt each time it is shown, so it names the unit in effect at that
        /// moment.
        /// </summary>
        private void lblAIRfLevel_VisibleChanged(object sender, EventArgs e)
        {
            if (lblAIRfLevel.Visible == true)
            {
                lblAIRfLevel.Text = string.Format(Types.VelnoTraCulture,
                    "RF Level ({0})",
                    Tools.GetEnumDescription(LevelMeasurementUnit));
            }
        }

        private void lblRFLevel_VisibleChanged(object sender, EventArgs e)
        {
            if (lblRFLevel.Visible == true)
            {
                lblRFLevel.Text = string.Format(Types.VelnoTraCulture,
                    "RF Level ({0})",
                    Tools.GetEnumDescription(LevelMeasurementUnit));
            }
        }

       private void chkTestPointEnabled_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox tmpCB = (CheckBox)sender;
            // The offset spinner is enabled only while the test point is enabled.
            this.TestPointEnabled = tmpCB.Checked;
            this.nudTestPointOffset.Enabled = this.TestPointEnabled;
        }

       private void nudTestPointOffset_ValueChanged(object sender, EventArgs e)
       {
           NumericUpDown tmpNUD = (NumericUpDown)sender;
           // The decimal value is truncated toward zero when cast to int.
           this.TestPointOffset = (int)tmpNUD.Value;
       }

       /// <summary>
       /// Setting Checked and Value can raise the two handlers above, and they write the same
       /// values back.
       /// </summary>
       private void UpdateTestPointParametersUI()
       {
           this.chkTestPointEnabled.Checked = this.TestPointEnabled;
           this.nudTestPointOffset.Value = this.TestPointOffset;
           this.nudTestPointOffset.Enabled = this.TestPointEnabled;
       }

        #endregion
        #region symbol rate

       /// <summary>
       /// Turns the chosen width into a symbol rate by dividing by the roll-off and adding 0.5,
       /// which rounds to the nearest whole rate. Modulations that are neither Annex A nor Annex C
       /// leave the rate unchanged.
       /// </summary>
       private void cmbChannelWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_InhibitBandwidthChange == false)
            {
                if (lstChannel.SelectedIndices.Count > 0)
                {
                    // This flag keeps spnSymbolRate_ValueChanged from recomputing the width from
                    // the rate set here. NumericUpDown throws if the computed rate falls outside
                    // its Minimum and Maximum.
                    m_InhibitSymbolChange = true;
                    if (IsAnnexA())
                    {
                        spnSymbolRate.Value = (decimal)
                            ((double)GetBandwidthValue() / ROLLOFF_A + 0.5);
                    }
                    else if (IsAnnexC())
                    {
                        spnSymbolRate.Value = (decimal)
                            ((double)GetBandwidthValue() / ROLLOFF_C + 0.5);
                    }
                    m_InhibitSymbolChange = false;
                    UpdateSettings();
                }
            }
        }

        /// <summary>
        /// Writes the control values into every selected channel, and m_DisableUpdate suppresses
        /// this while it is set. Both change flags are set whenever any channel is selected, even
        /// if no value differed.
        /// </summary>
        private void UpdateSettings()
        {
            if (!m_DisableUpdate)
            {
                if (lstChannel.SelectedIndices.Count > 0)
                {
                    int ch = 0;
                    Types.ModulationType mod = 0;
                    for (int i = 0; i < lstChannel.SelectedIndices.Count; i++)
                    {
                        ch = lstChannel.SelectedIndices[i];
                        mod = cPlan[ch].ModulationType;
                        // The Annex A or C test uses the channel's modulation before the new type
                        // is applied below. Decoder, width and symbol rate are therefore written
                        // only for channels that were already Annex A or C.
                        if (IsAnnexAOrC(mod))
                        {
                            if (cmbDifferentialDecoder.SelectedIndex != 
                                (int)cPlan[ch].DifferentialDecoder)
                            {
                                cPlan[ch].DifferentialDecoder =
                                    (Types.DifferentialDecoder)cmbDifferentialDecoder.SelectedIndex;
                            }
                            // The width is stored in MHz as the combo index plus 6, so index 0 is
                            // 6 and index 2 is 8.
                            if (cPlan[ch].ChannelBandwidth != 
                                (byte)(cmbChannelWidth.SelectedIndex + 6))
                            {
                                cPlan[ch].ChannelBandwidth = (byte)
                                    (cmbChannelWidth.SelectedIndex + 6);
                            }
                            if ((long)spnSymbolRate.Value != cPlan[ch].SymbolRate)
                            {
                                cPlan[ch].SymbolRate = (long)spnSymbolRate.Value;
                            }
                        }
                        // The modulation type from cmbModType is applied to every selected
                        // channel, whatever its old type.
                        Types.ModulationType newMod = DemodModeManager.GetEnum(
                            cmbModType.SelectedItem.ToString());
                        if (cPlan[ch].ModulationType != newMod)
                        {
                            cPlan[ch].ModulationType = newMod;
                        }
                    }
                    savePlan = true;
                    channelPlanChanged = true;
                }
            }
        }

        // base bandwidth value for input channel width selection
        private int GetBandwidthValue()
        {
            // Index 1 gives (1 + 6) × 1,000,000 = 7,000,000 Hz.
            return (cmbChannelWidth.SelectedIndex + 6) * 1000000;
        }

        /// <summary>
        /// Multiplies the rate by the roll-off, truncates the result to int, and snaps it to the
        /// nearest width that covers it. For example, 6,500,000 Hz selects index 1, which is 7 MHz.
        /// For other modulations the bandwidth stays at the current width, so the index does not
        /// change.
        /// </summary>
        private void spnSymbolRate_ValueChanged(object sender, EventArgs e)
        {
            if (m_InhibitSymbolChange == false)
            {
                int bandwidth = GetBandwidthValue();
                // This flag keeps cmbChannelWidth_SelectedIndexChanged from rewriting the rate the
                // user just entered.
                m_InhibitBandwidthChange = true;
                if (IsAnnexA())
                {
                    bandwidth = (int)((double)spnSymbolRate.Value * ROLLOFF_A);
                }
                else if (IsAnnexC())
                {
                    bandwidth = (int)((double)spnSymbolRate.Value * ROLLOFF_C);
                }
                if (bandwidth <= 6000000)
                {
                    cmbChannelWidth.SelectedIndex = 0;
                }
                else if (bandwidth <= 7000000)
                {
                    cmbChannelWidth.SelectedIndex = 1;
                }
                else // > 7MHz
                {
                    cmbChannelWidth.SelectedIndex = 2;
                }
                m_InhibitBandwidthChange = false;
                UpdateSettings();
            }
        }

        #endregion
        #region optional modules

        private void cmbDifferentialDecoder_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSettings();
        }        

        #endregion
        #region auto inspect

        private void tbcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Matches the tab by its visible text, so renaming the tab changes this behaviour.
            if (tbcMain.SelectedTab.Text == "Auto Inspect")
            {
                btnRestoreDefaults.Visible = false;
            }
            else
            {
                btnRestoreDefaults.Visible = true;
            }
        }

        #endregion

        #endregion

    }
}
