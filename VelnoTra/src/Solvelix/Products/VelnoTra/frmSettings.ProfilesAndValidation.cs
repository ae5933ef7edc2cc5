/*
 * Handles the channel-plan and auto-inspect profile parts of the settings form, validates numeric
 * text boxes, and snapshots control values. UpdateChannel copies channel edits into cPlan, and
 * SaveChannelPlan serializes cPlan; for plans with an NTSC channel it first makes sure the
 * noise-floor frequency validates. Profile values move between the on-screen alarm controls,
 * localProfile and remoteProfile: SetProfile copies localProfile into remoteProfile for
 * SaveProfile to serialize, and LoadProfile deserializes remoteProfile and then calls
 * GetLocalProfile. Flags shared across the event handlers (saveProfile, deleteFlag,
 * saveProfileCancel, prevProfile, prevProfileMode) let a handler compare and offer to save the
 * outgoing profile before it loads the next one.
 */
#region Using Directives

using System;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

using System.Timers;

using Steema.TeeChart;
using System.Resources;

using Steema.TeeChart.Styles;

using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using ModulationType = Solvelix.Products.VelnoTra.Settings.Types.ModulationType;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Properties;

#endregion

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// This form provides access to the various settings used in VelnoTra.
    /// </summary>
    
    public partial class frmSettings : Form
    {
        /// <summary>
        /// Update properties of active Channel with settings found on the selected tab. 
        /// </summary>
        private void UpdateChannel()
        {
            // display main screen even if there are no channels (first time running Settings app on unit)
            if (prevChanNum != -1)
            {
                // Each field is compared before it is written, so savePlan and channelPlanChanged
                // are raised only by an actual difference; an unchanged screen leaves both flags
                // as they were.
                if (cPlan[prevChanNum].Description != txtChanDesc.Text)
                {
                    cPlan[prevChanNum].Description = txtChanDesc.Text;
                    savePlan = true;
                    channelPlanChanged = true;
                }

                // An empty frequency box is skipped, so the channel keeps its stored Frequency and
                // Double.Parse never sees empty text.
                if (txtFreq.Text.Length > 0)
                {
					// The box value is scaled by 1000000 and cast to int before it is compared and
					// stored. For NTSC, 1.75 is added before scaling, and this test is only
					// reached while alreadySubtracted is true. Example: NTSC "55.25" gives (55.25
					// + 1.75) * 1000000 = 57000000, and non-NTSC "603" gives 603000000.
					if (((cPlan[prevChanNum].ModulationType != ModulationType.NTSC) && (cPlan[prevChanNum].Frequency != (int)(Double.Parse(txtFreq.Text, Types.VelnoTraCulture) * 1000000)))
						|| ((cPlan[prevChanNum].ModulationType == ModulationType.NTSC) && alreadySubtracted && (cPlan[prevChanNum].Frequency != (int)((Double.Parse(txtFreq.Text, Types.VelnoTraCulture) + 1.75) * 1000000))))
                    {
                        // The same NTSC choice as in the test above picks the formula, so the
                        // stored value equals the one that was compared.
                        if (cPlan[prevChanNum].ModulationType == ModulationType.NTSC)
                            cPlan[prevChanNum].Frequency = (int)((Double.Parse(txtFreq.Text, Types.VelnoTraCulture) + 1.75) * 1000000);
                        else
							cPlan[prevChanNum].Frequency = (int)(Double.Parse(txtFreq.Text, Types.VelnoTraCulture) * 1000000);

                        savePlan = true;
                        channelPlanChanged = true;
                    }
                }
                // The noise-floor text must pass CNFrequencyValidating before it is parsed. A
                // non-numeric value makes that call show its message box, and a failing value
                // leaves cPlan.CarrierSignal untouched.
                if (txtNoiseFloor.Text.Length > 0 && CNFrequencyValidating(txtNoiseFloor))
                {
                    // CarrierSignal belongs to the whole plan, not to the active channel, and uses
                    // the same 1000000 scale: "4.5" becomes 4500000.
                    if (cPlan.CarrierSignal != (int)(Double.Parse(txtNoiseFloor.Text, Types.VelnoTraCulture) * 1000000))
                    {
                        try
                        {
                            Double freq;
                            // TryParse also accepts thousands separators under VelnoTraCulture.
                            // When it fails, a message box replaces the stored value.
                            if (Double.TryParse(txtNoiseFloor.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, Types.VelnoTraCulture, out freq))
                                cPlan.CarrierSignal = (int)(freq * 1000000);
                            else
                                MessageBox.Show("Error trying to parse floor", "VelnoTra Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        catch (ArgumentException e)
                        {
                            MessageBox.Show(String.Format(Types.VelnoTraCulture, "VelnoTra Exception caught: {0}", e.Message));
                        }

                        savePlan = true;
                        channelPlanChanged = true;
                    }
                }
            }
            // These run even when no channel is active, so the QAM group and test-point controls
            // are refreshed on a unit with an empty plan.
            updateGrpQam();
            UpdateTestPointParametersUI();
        }

        /// <summary>
        /// Save the Channel Plan to disk.
        /// </summary>
        /// <param name="filename">Filename to be used in saving Channel Plan.</param>
        /// <param name="prompt">Flag indicating whether to prompt the user for save operation.</param>
        /// <returns>True if Save was successful, False otherwise.</returns>
        private bool SaveChannelPlan(string filename, bool prompt)
        {
            // Stays false when the user cancels the prompt, which tells the caller that nothing
            // was written.
            bool retValue = false;
            DialogResult result = DialogResult.Cancel;

            // When prompt is false, result keeps its Cancel default, and the test below goes
            // through !prompt instead.
            if (prompt)
                result = MessageBox.Show("Save Changes to Channel Plan?", "Save Channel Plan Request", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

            if ((!prompt) || (result == DialogResult.OK))
            {
                // Unsaved screen edits are pushed into cPlan first, so they are part of what gets
                // serialized.
                UpdateChannel();

                // Only plans that hold an NTSC channel must have a noise-floor frequency that
                // passes validation; other plans skip this check.
                if (cPlan.ContainsChannelType(ModulationType.NTSC))
                {
					if (!CNFrequencyValidating(txtNoiseFloor))
					{
						// CNFreqPrompt is shown modally. Its Frequency is used whatever button
						// closed it, because its DialogResult is not read.
						CNFreqPrompt dialog = new CNFreqPrompt(device);
						dialog.ShowDialog();
						// The value is written with three decimals in VelnoTraCulture, so the
						// second UpdateChannel can parse it back and, if it now validates, copy it
						// into cPlan.CarrierSignal.
						txtNoiseFloor.Text = dialog.Frequency.ToString("##0.000", Types.VelnoTraCulture);
						UpdateChannel();
					}				
                }
                // The file name is filename plus CPext. If SerializeCollection throws, the
                // exception reaches the caller before retValue is set.
                cPlan.SerializeCollection(filename + CPext);
                retValue = true;
            }

            return retValue;
        }


        // If entire channel plan is deleted then ensure the form is disabled and empty
        private void EmptyChannelPlanListToggle(bool flag)
        {
            // One flag drives every plan and channel control, so they are switched on or off
            // together.
            btnSavePlan.Enabled = flag;
            btnDelete.Enabled = flag;
            btnChangeName.Enabled = flag;

            lstChannel.Enabled = flag;
            btnAddChan.Enabled = flag;
            btnRemoveChan.Enabled = flag;
            txtChanDesc.Enabled = flag;
            txtFreq.Enabled = flag;
            cmbModType.Enabled = flag;
			txtNoiseFloor.Enabled = flag;
        }

        #region Profiles Tab

        private void lstProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Order matters: the outgoing profile is compared and offered for saving under
            // prevProfile before prevProfile is replaced and the new profile is loaded.
            Cursor = Cursors.WaitCursor;
            // Comparison is skipped while deleteFlag or measureFirstTime is set. Otherwise
            // TriggerUpdateProfile raises saveProfile if any control differs from localProfile.
            if (!deleteFlag && !measureFirstTime)
                TriggerUpdateProfile();

            // The save prompt needs an earlier name. An empty prevProfile, as on the first
            // selection, means there is nothing to save.
            if (saveProfile && prevProfile.Length > 0)
                SaveProfile(prevProfile, true);

            prevProfile = lstProfiles.Text;
            LoadProfile(lstProfiles.Text);
            DisplayProfile();
            // Both flags are cleared once the switch completes, so the next selection starts with
            // no pending save and with normal comparison.
            saveProfile = deleteFlag = false;
            Cursor = Cursors.Default;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Saves without a prompt under the selected name, then clears saveProfile so that
            // switching profiles does not ask again.
            SaveProfile(lstProfiles.Text, false);
            saveProfile = false;
        }

        private void btnAICreate_Click(object sender, EventArgs e)
        {
            // Before a new profile replaces the screen, the current one is checked for changes and
            // the user may save it.
            if (lstProfiles.Items.Count != 0)
            {
                TriggerUpdateProfile();

                if (saveProfile)
                    SaveProfile(lstProfiles.SelectedItem.ToString(), true);
            }

            // A profile refers to a channel plan, so creation is refused while lstProfilePlan is
            // empty.
            if (lstProfilePlan.Items.Count > 0)
            {
                dlgProfile dialog = new dlgProfile();
                dialog.ShowDialog();

                if (dialog.DialogResult == DialogResult.OK)
                {
                    // remoteProfile is reset and written at once, so a file with the new name
                    // exists when ListProfiles reads the directory.
                    remoteProfile.Reset();
                    remoteProfile.SerializeCollection(dialog.ProfileName + m_profileExt);
                    saveProfile = false;

                    RedisplayList("profiles");
                    if (lstProfilePlan.Items.Count > 0)
                    {
                        lstProfilePlan.SelectedIndex = 0;
                        // Selecting the new name raises lstProfiles_SelectedIndexChanged, which
                        // loads the profile from the file just written.
                        lstProfiles.SelectedItem = dialog.ProfileName;
                    }

                    // Re-enables the profile controls in case an earlier empty list had disabled
                    // them.
                    if (lstProfiles.Items.Count > 0)
                        EmptyProfileListToggle(true);

                    // The new profile defaults to the first channel plan. Items[0] exists because
                    // the check above required at least one plan.
                    localProfile.ChannelPlan	= lstProfilePlan.Items[0].ToString();

                    // For each modulation type the device model offers, the alarm limits are
                    // seeded from the matching localThresholds entry.
                    for (int i = 0; i < DemodModeManager.GetAvailableModTypes(device.DeviceModel).Length; i++)
                    {
                        localProfile.profileAlarms[i].alarms[(int)TestType.RFLevel].LowFail		= localThresholds[i].thresholder[(int)ThresholdType.ChannelLevel].LowFail;
                        localProfile.profileAlarms[i].alarms[(int)TestType.RFLevel].UpperFail		= localThresholds[i].thresholder[(int)ThresholdType.ChannelLevel].UpperFail;
                        localProfile.profileAlarms[i].alarms[(int)TestType.PilotLevel].LowFail			= localThresholds[i].thresholder[(int)ThresholdType.PilotLevel].LowFail;
                        localProfile.profileAlarms[i].alarms[(int)TestType.PilotLevel].UpperFail		= localThresholds[i].thresholder[(int)ThresholdType.PilotLevel].UpperFail;
                        localProfile.profileAlarms[i].alarms[(int)TestType.Mer].LowFail				= localThresholds[i].thresholder[(int)ThresholdType.Mer].LowFail;
                        
                        localProfile.profileAlarms[i].alarms[(int)TestType.Margin].LowFail				= localThresholds[i].thresholder[(int)ThresholdType.Margin].LowFail;
                        localProfile.profileAlarms[i].alarms[(int)TestType.Evm].UpperFail				= localThresholds[i].thresholder[(int)ThresholdType.Evm].UpperFail;

                        // BER limits combine two threshold fields: UpperWarn times 10 to the power
                        // of minus UpperFail. Example: UpperWarn 2.0 and UpperFail 6 give 2.0 *
                        // 10^-6 = 0.000002.
                        localProfile.profileAlarms[i].alarms[(int)TestType.PostFecBer].UpperFail		= localThresholds[i].thresholder[(int)ThresholdType.PostFec].UpperWarn
																										* Math.Pow(10.0, (0 - localThresholds[i].thresholder[(int)ThresholdType.PostFec].UpperFail));
                        localProfile.profileAlarms[i].alarms[(int)TestType.PreFecBer].UpperFail		= localThresholds[i].thresholder[(int)ThresholdType.PreFec].UpperWarn
																										* Math.Pow(10.0, (0 - localThresholds[i].thresholder[(int)ThresholdType.PreFec].UpperFail));
                    }

                    // Display new profile 
                    DisplayProfile();
                    // The seeded limits exist only in localProfile. Raising saveProfile makes the
                    // next switch or save offer to store them.
                    saveProfile = true;
                }
            }
            else
            {
                MessageBox.Show("You have not created a channel plan.", "No Channel Plans", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
		}

        private void btnAIChange_Click(object sender, EventArgs e)
        {
            // Current edits are saved without a prompt before the rename, so the file that gets
            // moved carries them. This save happens even if the rename dialog is then cancelled.
            saveProfile = true;
            Cursor.Current = Cursors.WaitCursor;
            SaveProfile(lstProfiles.SelectedItem.ToString(), false);
            Cursor.Current = Cursors.Default;
            dlgEditPlan dialog = new dlgEditPlan();
            dialog.CurrentPlan = lstProfiles.Text;
            dialog.Text = "Change Profile Name";
            dialog.ShowDialog();

            if (dialog.DialogResult == DialogResult.OK)
            {
                String oldName, newName;

                // Profile files are named DefaultDir\AIPath plus the profile name and
                // m_profileExt, and every file operation goes through remoteIO.
                oldName = cPlan.DefaultDir + "\\" + Types.AIPath + lstProfiles.Text + m_profileExt;
                newName = cPlan.DefaultDir + "\\" + Types.AIPath + dialog.ChangePlan + m_profileExt;

                // A missing old file is created empty so Move has a source. An existing file under
                // the new name is deleted first, so renaming onto a used name replaces that
                // profile.
                if (!remoteIO.FileExists(oldName)) remoteIO.Create(oldName);
                if (remoteIO.FileExists(newName)) remoteIO.DeleteFile(newName);

                remoteIO.Move(oldName, newName);
                // The list is rebuilt from the directory, and the renamed entry is selected again.
                RedisplayList("profiles");
                lstProfiles.SelectedItem = dialog.ChangePlan;
            }
        }

        private void btnAIDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to remove this?", "Delete Channel Plan", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

            if (result == DialogResult.OK)
            {
                // The file is removed before the list is rebuilt, so the deleted name no longer
                // appears in it.
                remoteIO.DeleteFile(cPlan.DefaultDir + "\\" + Solvelix.Products.VelnoTra.Settings.Types.AIPath + lstProfiles.Text + m_profileExt);
                ResetProfile();
                // deleteFlag is set before the list is rebuilt and again before SelectedIndex
                // changes below, because both raise SelectedIndexChanged, and the handler must skip
                // comparing and saving the removed profile.
                deleteFlag = true;
                RedisplayList("profiles");
                deleteFlag = true;

                // With no profiles left, the current-profile setting is cleared and the controls
                // are disabled; otherwise the first profile is selected, which loads it.
                if (lstProfiles.Items.Count <= 0)
                {
                    remoteSettings.CurrentProfile = "";
                    EmptyProfileListToggle(false);
                }
                else
                {
                    lstProfiles.SelectedIndex = 0;
                }

                // Any pending save referred to the deleted profile, so it is dropped.
                saveProfile = false;
            }
        }

        private void cmbProfileMode_SelectedIndexChanged_1(object sender, EventArgs e)
        {
			// prevProfileMode is -1 before the first mode selection. After that, the controls
			// still hold the previous mode's values, which are passed to UpdateLocalProfile before
			// DisplayProfile shows the new mode.
			if (prevProfileMode != -1)
                UpdateLocalProfile(false);

            DisplayProfile();

            // NTSC relabels the pilot control as carrier-to-noise, shows its hidden items and
            // hides pnlProfile. Other modes hide those items, and of these only 8VSB keeps the
            // pilot control enabled.
            if (cmbProfileMode.Text == "NTSC")
            {
                a2vPilotLevel.Enabled = true;
                a2vPilotLevel.HideItems(false);
                pnlProfile.Visible = false;
                lblAIRfLevel.Text = "Video Carrier Level";
                lblAIPilot.Text = "Carrier/Noise Ratio";
            }
            else
            {
                a2vPilotLevel.HideItems(true);

                if (cmbProfileMode.Text == "8VSB")
                    a2vPilotLevel.Enabled = true;
                else
                    a2vPilotLevel.Enabled = false;

                pnlProfile.Visible = true;

				// The RF level label takes its unit name from Resources.strDbmvName.
				lblAIRfLevel.Text = String.Format(Types.VelnoTraCulture, "RF Level ({0})", Resources.strDbmvName);
                lblAIPilot.Text = "Pilot Level (dBc)";
            }
            // Set last, so TriggerUpdateProfile, which indexes alarms by prevProfileMode, compares
            // against the mode now on screen.
            prevProfileMode = cmbProfileMode.SelectedIndex;
        }

        private void ListProfiles()
        {
            // Items are appended and never cleared here, so callers clear lstProfiles first, as
            // RedisplayList does.
            string localDir = cPlan.DefaultDir + "\\" + Types.AIPath;
            String[] fileList = remoteIO.ListFiles(localDir);

            if (fileList.Length != 0)
            {
                for (int i = 0; i <= fileList.GetUpperBound(0); i++)
                {
                    // Path.GetExtension includes the leading dot and == is case-sensitive, so only
                    // names whose extension equals m_profileExt exactly are listed, shown without
                    // that extension.
                    if (Path.GetExtension(fileList[i]) == m_profileExt)
                    {
                        lstProfiles.Items.Add(Path.GetFileNameWithoutExtension(fileList[i]));
                    }
                }
            }
        }

        private void SaveProfile(string filename, bool prompt)
        {
            DialogResult result = DialogResult.Cancel;

            if (prompt)
                result = MessageBox.Show("Save Changes to Auto Inspect Profile?", "Save Auto Inspect Profile Request", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

            if ((!prompt) || (result == DialogResult.OK))
            {
                // A profile must name a plan. With none selected, the user is told and the first
                // plan is forced in.
                if ((lstProfilePlan.SelectedItem == null) || (lstProfilePlan.SelectedItem.ToString().Length < 1))
                {
                    MessageBox.Show("No Channel Plan Selected. The first Plan in the list will be chosen.", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    lstProfilePlan.SelectedIndex = 0;

                }
                // Runs before SetProfile, which copies localProfile into remoteProfile; only
                // remoteProfile is serialized.
                UpdateLocalProfile(false);
                SetProfile();
                remoteProfile.SerializeCollection(filename + m_profileExt);
            }
        }

        /// <summary>
        /// Sets the values from the local profile to the remote profile.
        /// </summary>
        public void SetProfile()
        {
			remoteProfile.ChannelPlan = localProfile.ChannelPlan;
			remoteProfile.DefaultDir = localProfile.DefaultDir;
			remoteProfile.ProfileDesc = localProfile.ProfileDesc;

			// Copies each supported modulation type and each TestType below TestType.Count, so
			// both profiles' alarm arrays must be at least that large.
			for (int i = 0; i < DemodModeManager.GetAvailableModTypes(device.DeviceModel).Length; i++)
			{
				for (int j = 0; j < (int)TestType.Count; j++)
				{
					remoteProfile.profileAlarms[i].alarms[j].Enabled = localProfile.profileAlarms[i].alarms[j].Enabled;
					remoteProfile.profileAlarms[i].alarms[j].Type = localProfile.profileAlarms[i].alarms[j].Type;
					remoteProfile.profileAlarms[i].alarms[j].OptionName = localProfile.profileAlarms[i].alarms[j].OptionName;
					// RF level alarms are found by OptionName matching the resource label. When
					// the unit is dBm (using remoteSettings.DeviceOhm) or dBµV, the four limits
					// are converted to dBmV; when dBmV is selected, they go through the plain copy
					// below.
					if (remoteProfile.profileAlarms[i].alarms[j].OptionName == Solvelix.Products.VelnoTra.Properties.Resources.strRFLevelLabel && !rdoDbmv.Checked)
					{
						if (rdoDbm.Checked)
						{
							remoteProfile.profileAlarms[i].alarms[j].LowFail = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].LowFail);
							remoteProfile.profileAlarms[i].alarms[j].LowWarn = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].LowWarn);
							remoteProfile.profileAlarms[i].alarms[j].UpperWarn = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].UpperWarn);
							remoteProfile.profileAlarms[i].alarms[j].UpperFail = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].UpperFail);
						}
						else if (rdoDbuv.Checked)
						{
							remoteProfile.profileAlarms[i].alarms[j].LowFail = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].LowFail);
							remoteProfile.profileAlarms[i].alarms[j].LowWarn = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].LowWarn);
							remoteProfile.profileAlarms[i].alarms[j].UpperWarn = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].UpperWarn);
							remoteProfile.profileAlarms[i].alarms[j].UpperFail = Solvelix.Products.VelnoTra.Settings.RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].UpperFail);
						}
					}
					else
					{
						// All other alarms, and RF level when dBmV is selected, are copied
						// unchanged.
						remoteProfile.profileAlarms[i].alarms[j].LowFail = localProfile.profileAlarms[i].alarms[j].LowFail;
						remoteProfile.profileAlarms[i].alarms[j].LowWarn = localProfile.profileAlarms[i].alarms[j].LowWarn;
						remoteProfile.profileAlarms[i].alarms[j].UpperWarn = localProfile.profileAlarms[i].alarms[j].UpperWarn;
						remoteProfile.profileAlarms[i].alarms[j].UpperFail = localProfile.profileAlarms[i].alarms[j].UpperFail;
					}
				}
			}
        }

        private void LoadProfile(String filename)
        {
            // This holds for every name. An empty name or a bare extension still loads:
            // DeSerializeCollection reads no such file and gives a fresh profile, which the
            // screen then shows.
            if (filename != m_profileExt || filename.Length != 0)
            {
				// The file is read into remoteProfile, then GetLocalProfile fills localProfile,
				// which DisplayProfile reads.
				remoteProfile.DeSerializeCollection(filename + m_profileExt);
                GetLocalProfile();

                if (lstProfiles.Items.Count != 0)
                    DisplayProfile();
            }
        }

        private void DisplayProfile()
        {
            // The mode combo's index picks the profileAlarms entry to show, so it must be a valid
            // mode index, not -1, when this runs.
            int i = cmbProfileMode.SelectedIndex;
            // An empty ChannelPlan clears the plan selection; otherwise the plan is selected by
            // its name.
            if (localProfile.ChannelPlan.Length < 1)
            {
                lstProfilePlan.SelectedIndex = -1;
            }
            else
            {
                lstProfilePlan.SelectedItem = localProfile.ChannelPlan;
            }
            txtAIDesc.Text = localProfile.ProfileDesc;
            // Each alarm control shows only the bounds it edits: RF and pilot show low and upper
            // fail, MER and margin show low fail, and EVM and both BER controls show upper fail.
            // All values are formatted with VelnoTraCulture.
            a2vRFLevel.Name = localProfile.profileAlarms[i].alarms[(int)TestType.RFLevel].OptionName;
            a2vRFLevel.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.RFLevel].Enabled;
            a2vRFLevel.Low = localProfile.profileAlarms[i].alarms[(int)TestType.RFLevel].LowFail.ToString(Types.VelnoTraCulture);
            a2vRFLevel.High = localProfile.profileAlarms[i].alarms[(int)TestType.RFLevel].UpperFail.ToString(Types.VelnoTraCulture);
            a2vPilotLevel.Name = localProfile.profileAlarms[i].alarms[(int)TestType.PilotLevel].OptionName;
            a2vPilotLevel.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.PilotLevel].Enabled;
            a2vPilotLevel.Low = localProfile.profileAlarms[i].alarms[(int)TestType.PilotLevel].LowFail.ToString(Types.VelnoTraCulture);
            a2vPilotLevel.High = localProfile.profileAlarms[i].alarms[(int)TestType.PilotLevel].UpperFail.ToString(Types.VelnoTraCulture);
            a1lMER.Name = localProfile.profileAlarms[i].alarms[(int)TestType.Mer].OptionName;
            a1lMER.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.Mer].Enabled;
            a1lMER.Low = localProfile.profileAlarms[i].alarms[(int)TestType.Mer].LowFail.ToString(Types.VelnoTraCulture);
            a1lMargin.Name = localProfile.profileAlarms[i].alarms[(int)TestType.Margin].OptionName;
            a1lMargin.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.Margin].Enabled;
            a1lMargin.Low = localProfile.profileAlarms[i].alarms[(int)TestType.Margin].LowFail.ToString(Types.VelnoTraCulture);
            a1uEVM.Name = localProfile.profileAlarms[i].alarms[(int)TestType.Evm].OptionName;
            a1uEVM.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.Evm].Enabled;
            a1uEVM.High = localProfile.profileAlarms[i].alarms[(int)TestType.Evm].UpperFail.ToString(Types.VelnoTraCulture);
            a1lPreFecBer.Name = localProfile.profileAlarms[i].alarms[(int)TestType.PreFecBer].OptionName;
            a1lPreFecBer.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.PreFecBer].Enabled;
            a1lPreFecBer.High = localProfile.profileAlarms[i].alarms[(int)TestType.PreFecBer].UpperFail.ToString(Types.VelnoTraCulture);
            a1lPostFecBer.Name = localProfile.profileAlarms[i].alarms[(int)TestType.PostFecBer].OptionName;
            a1lPostFecBer.Enable = localProfile.profileAlarms[i].alarms[(int)TestType.PostFecBer].Enabled;
            a1lPostFecBer.High = localProfile.profileAlarms[i].alarms[(int)TestType.PostFecBer].UpperFail.ToString(Types.VelnoTraCulture);
        }

        /// <summary>
        /// Triggers the update to the profile if anything has changed.
        /// </summary>
        private void TriggerUpdateProfile()
        {
            // Nothing is compared when no plan is selected, so saveProfile is left as it was.
            if (lstProfilePlan.SelectedItem != null)
            {
                // These checks only raise saveProfile. Only the saveProfileCancel path below
                // lowers it, so a change found earlier stays pending.
                if (localProfile.ChannelPlan != lstProfilePlan.SelectedItem.ToString())
                    saveProfile = true;

                if (localProfile.ProfileDesc != txtAIDesc.Text)
                    saveProfile = true;

                // Alarm values are compared for prevProfileMode, the mode whose values the
                // controls show, after converting the control text with VelnoTraCulture.
                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.RFLevel].Enabled != a2vRFLevel.Enable)
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.RFLevel].LowFail != Convert.ToDouble(a2vRFLevel.Low, Types.VelnoTraCulture))
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.RFLevel].UpperFail != Convert.ToDouble(a2vRFLevel.High, Types.VelnoTraCulture))
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.PilotLevel].Enabled != a2vPilotLevel.Enable)
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.PilotLevel].LowFail != Convert.ToDouble(a2vPilotLevel.Low, Types.VelnoTraCulture))
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.PilotLevel].UpperFail != Convert.ToDouble(a2vPilotLevel.High, Types.VelnoTraCulture))
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.Mer].Enabled != a1lMER.Enable)
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.Mer].LowFail != Convert.ToDouble(a1lMER.Low, Types.VelnoTraCulture))
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.Margin].Enabled != a1lMargin.Enable)
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.Margin].LowFail != Convert.ToDouble(a1lMargin.Low, Types.VelnoTraCulture))
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.Evm].Enabled != a1uEVM.Enable)
                    saveProfile = true;

                if (localProfile.profileAlarms[prevProfileMode].alarms[(int)TestType.Evm].UpperFail != Convert.ToDouble(a1uEVM.High, Types.VelnoTraCulture))
                    saveProfile = true;

                // When saveProfileCancel is set, UpdateLocalProfile(true) is called and the
                // pending save is dropped. The flag is cleared either way, so it affects one
                // comparison only.
                if (saveProfileCancel)
                {
                    UpdateLocalProfile(true);
                    saveProfile = false;
                }

                saveProfileCancel = false;
            }
         }


        private void ResetProfile()
        {
            // The first plan is preselected when any exist; otherwise the selection is cleared.
            if (lstProfilePlan.Items.Count != 0)
                lstProfilePlan.SelectedIndex = 0;
            else
                lstProfilePlan.SelectedIndex = -1;
                            
            txtAIDesc.Text = "";
            a2vRFLevel.Enable = false;
            a2vRFLevel.Low = "0";
            a2vRFLevel.High = "0";
            a2vPilotLevel.Enable = false;
            a2vPilotLevel.Low = "0";
            a2vPilotLevel.High = "0";
            a1lMER.Enable = false;
            a1lMER.Low = "0";
            a1lMargin.Enable = false;
            a1lMargin.Low = "0";
            a1uEVM.Enable = false;
            a1uEVM.High = "0";
            // The blank screen is not treated as an unsaved change.
            saveProfile = false;
        }

        private void EmptyProfileListToggle(bool flag)
        {
            // One flag enables or disables all profile controls together, used when the profile
            // list becomes empty or non-empty.
            lstProfiles.Enabled = flag;
            lstProfilePlan.Enabled = flag;
            txtAIDesc.Enabled = flag;
            btnSave.Enabled = flag;
            btnAIChange.Enabled = flag;
            btnAIDelete.Enabled = flag;
            pnlMode.Enabled = flag;
        }

        /// <summary>
        /// Whenever a new profile or plan are created or deleted, this method will
        /// automatically redisplay the list.
        /// </summary>
        /// <param name="list">"plans" for ChannelPlans, "profiles" for AutoInspectProfiles.</param>
        private void RedisplayList(string list)
        {
            // An unrecognized list name does nothing. Each branch clears its list before refilling
            // it, since ListProfiles appends.
            if (list == "plans")
            {
                lstChannelPlan.Items.Clear();
                ListChannelPlans();
            }
            else if (list == "profiles")
            {
                lstProfiles.Items.Clear();
                ListProfiles();
            }
            else if (list == "channels")
            {
                lstChannel.Items.Clear();
                // Channel numbers are added in cPlan order, so list index i matches cPlan[i].
                for (int i = 0; i < cPlan.Count; i++)
                {
                    lstChannel.Items.Add(cPlan[i].ChannelNumber);
                }
                // After a rebuild, the first channel, if any, is selected so a channel is active.
                if (lstChannel.Items.Count > 0)
                    lstChannel.SelectedIndex = 0;
            }
        }

        #endregion

        /// <summary>
        /// Checks to see if the field contains a value that is an integer.
        /// </summary>
        /// <param name="sender">Control with focus to be checked.</param>
        /// <param name="e">Flag indicating whether the supplied object should be re-evaluated.</param>
        private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Meant as a Validating handler; the cast requires the sender to be a TextBox.
            TextBox tb = (TextBox)sender;

            // Disabled boxes are never checked. Setting e.Cancel keeps focus in the box until
            // Types.IsInteger accepts its text.
            if (tb.Enabled)
            {
                if (!Solvelix.Products.VelnoTra.Settings.Types.IsInteger(tb.Text))
                {
                    e.Cancel = true;
                    MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Checks to see if the field contains a value that is a number.
        /// </summary>
        /// <param name="sender">Control with focus to be checked.</param>
        /// <param name="e">Flag indicating whether the supplied object should be re-evaluated.</param>
        private void TextValidatingDouble(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = (TextBox)sender;

            if (tb.Enabled)
            {
                // Types.IsNumber decides what counts as a number. On failure the box keeps focus
                // and the message is shown.
                if (!Solvelix.Products.VelnoTra.Settings.Types.IsNumber(tb.Text))
                {
                    e.Cancel = true;
                    MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Checks to see if the field contains a value that is a number and then
        /// limits it to the tuner's frequency range.
        /// </summary>
        /// <param name="sender">Control with focus to be checked.</param>
        /// <param name="e">Flag indicating whether the supplied object should be re-evaluated.</param>
        private void FrequencyValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Non-numeric text is rejected first, so the range check below only parses text that
            // passed IsNumber.
            TextValidatingDouble(sender, e);
            if (!e.Cancel)
            {
                TextBox tb = (TextBox)sender;

                if (tb.Enabled)
                {
                    // Out-of-range values are clamped, not rejected. Example: with TunerMaximum
                    // 1000, the text "1200" becomes "1000.000".
                    if (Double.Parse(tb.Text, Types.VelnoTraCulture) < device.TunerMinimum)
                    {
                        tb.Text = device.TunerMinimum.ToString("##0.000", Types.VelnoTraCulture);
                    }
                    else if (Double.Parse(tb.Text, Types.VelnoTraCulture) > device.TunerMaximum)
                    {
                        tb.Text = device.TunerMaximum.ToString("##0.000", Types.VelnoTraCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Checks to see if the field contains a value that is a number and then
        /// verifies that it is between the hard limits of the tuner.
        /// </summary>
        /// <param name="sender">Control with focus to be checked.</param>
        /// <returns>False if the value is not a number, is zero or is outside the tuner limits, True
        /// otherwise.</returns>
        private bool CNFrequencyValidating(object sender)
        {
            // A new CancelEventArgs lets the event validator run outside a Validating event. Its
            // Cancel reports the numeric check, and the validator's message box still appears on
            // failure.
            System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
            TextValidatingDouble(sender, e);

            if (!e.Cancel)
            {
                TextBox tb = (TextBox)sender;

                if (tb.Enabled)
                {
                    // An empty box is filled with TunerMinimum divided by 1000000, formatted
                    // "###.000", before the checks below.
                    if(tb.Text.Length<1)
                        tb.Text = (device.TunerMinimum/1000000).ToString("###.000", Types.VelnoTraCulture);
                    // Zero, or a value outside TunerMinimum to TunerMaximum, returns false without
                    // a message and leaves the text as it is.
                    if (Double.Parse(tb.Text, Types.VelnoTraCulture) == 0)
                        return false;
                    if (Double.Parse(tb.Text, Types.VelnoTraCulture) < device.TunerMinimum)
                        return false;
                    if (Double.Parse(tb.Text, Types.VelnoTraCulture) > device.TunerMaximum)
                        return false;
                }
            }
            else
                return false;
			// A disabled box, or an enabled box whose value passed every check, reports true.
			return true;
        }

		/// <summary>
		/// Records the current state of the timer, FCR2, alarm-log and logging controls in each
		/// control's own Tag, as Text, Checked or SelectedIndex. It also stores a Clone of every
		/// localThresholds entry in cloneThresholds, which must be at least as long as
		/// localThresholds.
		/// </summary>
		private void UpdateTags()
		{
			// ADV FCR PRE/POST AND ERRORED TIMERS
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

			// FCR2
			txtBEHrs.Tag = txtBEHrs.Text;
			txtBEMin.Tag = txtBEMin.Text;
			txtBESec.Tag = txtBESec.Text;
			txtPN23Hrs.Tag = txtPN23Hrs.Text;
			txtPN23Min.Tag = txtPN23Min.Text;
			txtPN23Sec.Tag = txtPN23Sec.Text;
			txtNoiseFloor.Tag = txtNoiseFloor.Text;
			txtBECount.Tag = txtBECount.Text;
			chkEnableAlarmLog.Tag = chkEnableAlarmLog.Checked;
			cmbStoreAlarmLog.Tag = cmbStoreAlarmLog.SelectedIndex;
			cmbAlarmInterval.Tag = cmbAlarmInterval.SelectedIndex;

			//Alarms
			for (int i = 0; i < localThresholds.Length; i++)
				cloneThresholds[i] = (Thresholds) localThresholds[i].Clone();
			
			// LOGGING
			chkEnableLog.Tag = chkEnableLog.Checked;
			chkLogRF.Tag = chkLogRF.Checked;
			chkLogPilot.Tag = chkLogPilot.Checked;
			chkLogMER.Tag = chkLogMER.Checked;
			chkLogMargin.Tag = chkLogMargin.Checked;
			chkLogEVM.Tag = chkLogEVM.Checked;
			chkLogPER.Tag = chkLogPER.Checked;
			chkLogError.Tag = chkLogError.Checked;
			chkLogBurst.Tag = chkLogBurst.Checked;
			chkLogPre.Tag = chkLogPre.Checked;
			chkLogPost.Tag = chkLogPost.Checked;
			chkLogPN.Tag = chkLogPN.Checked;
			// Combo indexes are stored boxed as int, so code that reads these Tags must unbox them
			// as int.
			cmbLogInterval.Tag = (int)cmbLogInterval.SelectedIndex;
			cmbLogStore.Tag = (int)cmbLogStore.SelectedIndex;
			
		}
	}
}
