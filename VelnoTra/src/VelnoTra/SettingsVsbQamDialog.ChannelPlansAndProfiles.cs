/*
 * Runs the channel plan and Auto Inspect profile pages of the VSB/QAM settings dialog, keeping
 * each plan or profile as a file in a folder under Paths.Settings that is reached through
 * remoteIO. Channel edits live in channelPlan, and UpdateChannel copies the text boxes back into
 * the channel at prevChanNum, so it runs before any save, rename or new plan, and prevChanNum goes
 * back to -1 whenever the channel list is rebuilt. Profiles are read into remoteProfile and edited
 * through localProfile, and SaveProfile writes them by cloning localProfile over remoteProfile.
 * The savePlan and saveProfile flags mark unsaved edits and decide when the user is asked to save.
 * RedisplayList rebuilds a list box after each file change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using VelnoTra.Settings;

namespace VelnoTra
{
	public partial class SettingsVsbQamDialog : System.Windows.Forms.Form
	{
        #region Channel Plan related members

        /// <summary>
        /// Creates a new plan file by loading the default plan whose name the user picked as a
        /// template and writing it out under the new name. Pending edits to the current plan are
        /// folded in first and saved after a prompt, so they are not lost when the selection moves
        /// to the new plan.
        /// </summary>
        private void btnCreatePlan_Click(object sender, System.EventArgs e)
        {
            // Pulls the text box contents into the plan first, so savePlan reflects edits the user
            // has not yet committed.
            UpdateChannel();

            if (savePlan == true)
            {
                SaveChannelPlan(lstChannelPlan.SelectedItem.ToString(), true);
                savePlan = false;
            }

            ChannelPlanCreateDialog createPlanDialog = new ChannelPlanCreateDialog();

            // The device model decides which family of templates the create dialog offers; models
            // not listed here leave the dialog's own default in place.
            switch (device.DeviceModel)
            {
                case VelnoTra.Settings.Types.DemodType.DTU_236A:
                    createPlanDialog.SettingsMode = VelnoTra.Settings.Types.DeviceFamily.QamVsb1GHz;
                    break;
                case VelnoTra.Settings.Types.DemodType.DTU_238:
                    createPlanDialog.SettingsMode = VelnoTra.Settings.Types.DeviceFamily.Cofdm;
                    break;
                default:
                    //Maintain existing QamVSb1GHz as settings mode;
                    break;
            }
            createPlanDialog.RemoteIO = remoteIO;
            createPlanDialog.FileExtension = CPext;
            createPlanDialog.ShowDialog();
            if (createPlanDialog.DialogResult == DialogResult.OK)
            {
                // The template name picks the band stored with the plan. For example, "HRC Cable"
                // gives BAND_HRC, and any name not matched below keeps BAND_BROADCAST.
                VelnoTra.Settings.Types.ChannelBand channelBand = VelnoTra.Settings.Types.ChannelBand.BAND_BROADCAST;
                if (createPlanDialog.PlanName == "FCC Cable")
                {
                    channelBand = VelnoTra.Settings.Types.ChannelBand.BAND_CABLE;
                }
                else if (createPlanDialog.PlanName == "HRC Cable")
                {
                    channelBand = VelnoTra.Settings.Types.ChannelBand.BAND_HRC;
                }
                else if (createPlanDialog.PlanName == "IRC Cable")
                {
                    channelBand = VelnoTra.Settings.Types.ChannelBand.BAND_IRC;
                }
                else if (createPlanDialog.PlanName == "Broadcast")
                {
                    channelBand = VelnoTra.Settings.Types.ChannelBand.BAND_BROADCAST;
                }

                createPlan = true;
                savePlan = true;

                ChannelPlan localChannelPlan = channelPlan;
                // The default plan file is named after the template, so "FCC Cable" plus CPext is
                // read and then saved under the new plan name with its band set.
                localChannelPlan.DeSerializeDefaultPlan(createPlanDialog.PlanName + CPext);
                localChannelPlan.Template = channelBand;
                localChannelPlan.SerializeCollection(createPlanDialog.NewPlan + CPext);
                // The plan list is rebuilt from the files, so the new file appears before it is
                // selected.
                RedisplayList("plans");
                // Controls stay disabled while no plan file exists; a successful create re-enables
                // them.
                if (lstChannelPlan.Items.Count > 0)
                {
                    EmptyChannelPlanListToggle(true);
                    lstChannelPlan.SelectedItem = createPlanDialog.NewPlan;

                    if (localProfile != null)
                    {
                        // ListChannelPlans also rebuilds the profile's plan list, which drops its
                        // selection. Clearing and then setting the item selects the profile's plan
                        // again in the new list.
                        lstProfilePlan.SelectedItem = null;
                        lstProfilePlan.SelectedItem = localProfile.ChannelPlan;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected plan file after confirmation, then reselects the first remaining
        /// plan or clears and disables the channel controls when none are left.
        /// </summary>
        private void btnDelete_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult result;
            result = MessageBox.Show("Are you sure you want to remove channel plan " + lstChannelPlan.Text + "?", "Delete Channel Plan", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                // The name is kept because RedisplayList clears the list box, and with it
                // lstChannelPlan.Text.
                string currentPlan = lstChannelPlan.Text;
                remoteIO.DeleteFile(Paths.Settings + "\\" +
                    VelnoTra.Settings.Types.CPPath + lstChannelPlan.Text + CPext);
                // The deleted plan's edits are dropped so no later step asks to save a file that
                // no longer exists.
                savePlan = false;
                RedisplayList("plans");

                // Deleting the plan the settings point at clears that reference and flags the
                // change, so CurrentPlan does not name a missing file.
                if (currentPlan == origCurrentPlan)
                {
                    channelPlanChanged = true;
                    remoteSettings.CurrentPlan = "";
                }

                if (lstChannelPlan.Items.Count <= 0)
                {
                    lstChannel.Items.Clear();
                    txtFreq.Text = "";
                    cmbModType.SelectedIndex = -1;

                    EmptyChannelPlanListToggle(false);
                }
                else
                {
                    lstChannelPlan.SelectedIndex = 0;

                    if (localProfile != null)
                    {
                        lstProfilePlan.SelectedItem = null;
                        lstProfilePlan.SelectedItem = localProfile.ChannelPlan;
                    }

                }
            }
        }

        /// <summary>
        /// Renames the selected plan file. The plan is saved without a prompt first, so the renamed
        /// file holds the latest edits.
        /// </summary>
        private void btnChangeName_Click(object sender, System.EventArgs e)
        {
            UpdateChannel();
            if (savePlan)
            {
                this.SaveChannelPlan(lstChannelPlan.Text,false);
                savePlan = false;
            }

            ChannelPlanChangeNameDialog changeNameDialog = new ChannelPlanChangeNameDialog();
            
            changeNameDialog.CurrentPlan = lstChannelPlan.Text;
            changeNameDialog.Text = "Change Channel Plan Name";
            changeNameDialog.FileExtension = CPext;
            changeNameDialog.ShowDialog();

            if (changeNameDialog.DialogResult == DialogResult.OK)
            {
                string currentPlan, changePlan;
                currentPlan = Paths.Settings + "\\" + VelnoTra.Settings.Types.CPPath + lstChannelPlan.Text + CPext;
                changePlan = Paths.Settings + "\\" + VelnoTra.Settings.Types.CPPath + changeNameDialog.ChangePlan + CPext; 
                // A plan that is listed but has no file yet gets an empty one, so the move below
                // has a source.
                if (!remoteIO.FileExists(currentPlan))
                {
                    remoteIO.Create(currentPlan);
                }
                // An existing file with the new name is deleted, so the renamed plan takes its
                // place.
                if (remoteIO.FileExists(changePlan))
                {
                    remoteIO.DeleteFile(changePlan);
                }
                remoteIO.Move(currentPlan, changePlan);

                RedisplayList("plans");
                // The new name is selected in the rebuilt list, using the program's culture for
                // the string conversion.
                lstChannelPlan.SelectedItem = changeNameDialog.ChangePlan.ToString(VelnoTra.Settings.Types.VelnoTraCulture);

                if (localProfile != null)
                {
                    lstProfilePlan.SelectedItem = null;
                    lstProfilePlan.SelectedItem = localProfile.ChannelPlan;
                }
            }
        }

        /// <summary>
        /// Adds the channel from the dialog, re-sorts the plan and shows the list again with the
        /// first channel selected.
        /// </summary>
        private void btnAddChan_Click(object sender, System.EventArgs e)
        {
            ChannelAddDialog channelAddDialog = new ChannelAddDialog(device);
            // The dialog gets the plan's band so that it can offer channels from that band.
            channelAddDialog.ChannelBand = channelPlan.Template;
            channelAddDialog.ShowDialog();
            if (channelAddDialog.DialogResult == DialogResult.OK)
            {
                channelPlan.Add(new Channel(channelAddDialog.NewType, channelAddDialog.NewChannel, channelAddDialog.NewFreq,
                    channelAddDialog.NewDesc, channelAddDialog.DifferentialDecoder, channelAddDialog.NewBand, (long)channelAddDialog.SymbolRate));
                // Sorting can move channels to new indices, so prevChanNum is set to -1 next.
                // Otherwise UpdateChannel would write the text boxes into whatever channel now
                // sits at the old index.
                channelPlan = ChannelPlan.SortChannels(channelPlan);
                prevChanNum = -1;
                RedisplayList("channels");
                savePlan = true;
                // The C/N controls are enabled only while NTSC is the selected modulation, and the
                // QAM group is shown only for QAM.
                CNEnabled = DemodModeManager.GetEnum(cmbModType.SelectedText) == VelnoTra.Settings.Types.ModulationType.Ntsc;
                grpQam.Visible = this.IsQamSelected();
            }
        }

        /// <summary>
        /// Removes every selected channel after confirmation, then rebuilds the channel list from
        /// the plan.
        /// </summary>
        private void btnRemoveChan_Click(object sender, System.EventArgs e)
        {
            DialogResult result;
            result = MessageBox.Show("Delete Selected Channel(s)?", "Delete Channel", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                int i, j;
                                
                // Each removal shifts later channels down by one, so the j-th selected index is
                // lowered by j. For example, selected indices 2 and 5 remove index 2, then index 5
                // - 1 = 4, which is the channel that was at 5.
                for (j = 0; j < lstChannel.SelectedIndices.Count; j++)
                {
                    channelPlan.RemoveAt(lstChannel.SelectedIndices[j] - j);
                }
                
                lstChannel.Items.Clear();
                // The rebuilt list makes the old index meaningless, so no edits are written back
                // until a channel is selected again.
                prevChanNum = -1;
                for (i = 0; i < channelPlan.Count; i++)
                {
                    lstChannel.Items.Add(channelPlan[i].ChannelNumber);
                }
                // With no channels left the detail fields are blanked; otherwise the first channel
                // is selected.
                if (lstChannel.Items.Count == 0)
                {
                    txtChanDesc.Text = "";
                    txtFreq.Text = "";
                    cmbModType.SelectedIndex = -1;
                }
                else
                {
                    lstChannel.SelectedIndex = 0;
                }
                // Removing channels always marks the plan as changed, even though the file is not
                // written here.
                savePlan = true;
                CNEnabled = DemodModeManager.GetEnum(cmbModType.SelectedText) == VelnoTra.Settings.Types.ModulationType.Ntsc;
                grpQam.Visible = this.IsQamSelected();
            }
        }

		// Lists the channel plans
		private void ListChannelPlans() 
		{
            // Only files ending in CPext count as plans, and both plan lists are filled from the
            // same folder. Only lstProfilePlan is cleared here, so callers clear lstChannelPlan
            // first, as RedisplayList does.
            string folder = Paths.Settings + "\\" + VelnoTra.Settings.Types.CPPath;

            string[] files = remoteIO.ListFiles(folder);

            lstProfilePlan.Items.Clear();

            if (files.Length != 0)
            {
                for (int i = 0; i <= files.GetUpperBound(0); i++)
                {
                    if (Path.GetExtension(files[i]) == CPext)
                    {
                        lstChannelPlan.Items.Add(Path.GetFileNameWithoutExtension(files[i]));
                        lstProfilePlan.Items.Add(Path.GetFileNameWithoutExtension(files[i]));
                    }
                }
            }
		
		}

		// Load the Channel Plan selected from the List Box
		private void LoadChannelPlan(string filename) 
		{
			// Reads the plan file named by filename plus CPext into channelPlan and lists its
			// channel numbers.
			int i;
			
			if ((filename != CPext)||(filename.Length != 0))
			{
				
				lstChannel.Items.Clear();
				channelPlan.DeSerializeCollection(filename + CPext);
				// A freshly loaded plan has no channel whose edits are pending in the text boxes.
				prevChanNum = -1;

				for (i = 0 ; i < channelPlan.Count; i++)
				{
					lstChannel.Items.Add(channelPlan[i].ChannelNumber);
				}
				
				if ((lstChannel.Items.Count == 0)||(lstChannel.SelectedIndex >= 0))
				{
					txtChanDesc.Text = "";
					txtFreq.Text = "";
                    txtNoiseFloor.Text = "";
					cmbModType.SelectedIndex = -1;
				}
				else
				{
					lstChannel.SelectedIndex = 0;
				}
				CNEnabled = DemodModeManager.GetEnum(cmbModType.SelectedText) == VelnoTra.Settings.Types.ModulationType.Ntsc;
			}

            // The QAM group is updated in every case, including when no plan was loaded.
            UpdateGrpQam();
		}

		// Displays the channel parameters
		private void DisplayChannel() 
		{
            // These flags are raised while the controls are filled and cleared at the end, so code
            // that checks them can tell these changes apart from user edits.
            m_InhibitSymbolChange = true;
            m_InhibitBandwidthChange = true;

            m_DisableUpdate = true;
			if (lstChannel.SelectedIndex != -1)
			{
				txtChanDesc.Text = channelPlan[lstChannel.SelectedIndex].Description;				

                // Frequencies are stored in Hz and shown in MHz with three decimals; for example,
                // 615000000 is shown as "615.000".
                double mhz = Convert.ToInt32(channelPlan[lstChannel.SelectedIndex].Frequency) / 1e6;

                // For NTSC the box shows the carrier frequency, 1.750 MHz below the stored value:
                // 57000000 Hz is shown as "55.250". The subtraction is done only while
                // alreadySubtracted is false, and UpdateChannel adds the 1.750 MHz back only once
                // it is true.
                if (channelPlan[lstChannel.SelectedIndex].ModulationType == VelnoTra.Settings.Types.ModulationType.Ntsc)
                {
                    if (alreadySubtracted == false)
                    {
                        txtFreq.Text = (mhz - 1.750).ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
                        alreadySubtracted = true;
                    }

                    lblFreq.Text = "Carrier Frequency (MHz):";
                }
                else
                {
                    txtFreq.Text = mhz.ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);
                    lblFreq.Text = "Center Frequency (MHz):";
                }
                // The carrier noise frequency belongs to the whole plan rather than to a channel,
                // and it is also shown in MHz.
                double carrierNoise = Convert.ToInt32(channelPlan.CarrierSignal) / 1e6;
				txtNoiseFloor.Text = carrierNoise.ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);

				cmbModType.SelectedItem = DemodModeManager.GetName(channelPlan[lstChannel.SelectedIndex].ModulationType);

                // The decoder, width and symbol rate controls are filled only when QAM is
                // selected; otherwise they keep their previous values.
                if (this.IsQamSelected())
                {
                    cmbDifferentialDecoder.SelectedItem =
                        Tools.GetEnumDescription(channelPlan[lstChannel.SelectedIndex].DifferentialDecoder);

                    cmbChannelWidth.SelectedItem =
                        Tools.GetEnumDescription(channelPlan[lstChannel.SelectedIndex].ChannelBandwidth);

                    spnSymbolRate.Value =
                        (decimal)channelPlan[lstChannel.SelectedIndex].SymbolRate;
                }
			}

            m_DisableUpdate = false;
            m_InhibitSymbolChange = false;
            m_InhibitBandwidthChange = false;
		}

		// Updates the channel description of the selected channel number
		private void UpdateChannel()
		{
			// prevChanNum is the index of the channel whose values are in the text boxes; -1 means
			// none, and then nothing is written back. Each changed field sets savePlan.
			if (prevChanNum != -1)
			{
				if (channelPlan[prevChanNum].Description != txtChanDesc.Text)
				{    
					channelPlan[prevChanNum].Description = txtChanDesc.Text;
					savePlan = true;
				}

				// The MHz text is turned into whole Hz before comparing, so "615.000" becomes
				// 615000000 and is stored only when it differs from the channel's value. For NTSC
				// the 1.750 MHz offset is added back first, so "55.250" gives 57000000.
				if (txtFreq.Text.Length != 0)
				{
					if (((channelPlan[prevChanNum].ModulationType != VelnoTra.Settings.Types.ModulationType.Ntsc)  &&
                    (channelPlan[prevChanNum].Frequency != (int)(Double.Parse(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture) * 1e6))) ||
                    ((channelPlan[prevChanNum].ModulationType == VelnoTra.Settings.Types.ModulationType.Ntsc) &&
                    (alreadySubtracted == true) && (channelPlan[prevChanNum].Frequency != (int)((Double.Parse(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture) + 1.750) * 1e6))))
					{
                        if (channelPlan[prevChanNum].ModulationType == VelnoTra.Settings.Types.ModulationType.Ntsc)
                        {
                            channelPlan[prevChanNum].Frequency = (int)((Double.Parse(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture) + 1.750) * 1e6);
                        }
                        else
                        {
                            channelPlan[prevChanNum].Frequency = (int)(Double.Parse(txtFreq.Text, VelnoTra.Settings.Types.VelnoTraCulture) * 1e6);
                        }
						savePlan = true;
					}
				}
				// The noise floor is written into the plan only when CNFrequencyValidating accepts
				// the text. It is parsed again with thousands separators allowed, and a parse
				// failure shows a warning instead of changing the value.
				if (txtNoiseFloor.Text.Length > 0)
				{
					if (CNFrequencyValidating(txtNoiseFloor))
					{
		                if (channelPlan.CarrierSignal != (int)(Double.Parse(txtNoiseFloor.Text, VelnoTra.Settings.Types.VelnoTraCulture)*1e6))
		                {
                            try
                            {
                                double carrierNoise;
                                if (Double.TryParse(txtNoiseFloor.Text, NumberStyles.Float | NumberStyles.AllowThousands, VelnoTra.Settings.Types.VelnoTraCulture, out carrierNoise))
                                {
                                    channelPlan.CarrierSignal = (int)(carrierNoise * 1e6);
                                }
                                else
                                {
                                    MessageBox.Show("Error trying to parse floor", "VelnoTra Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            catch (ArgumentException e)
                            {
                                MessageBox.Show(String.Format(VelnoTra.Settings.Types.VelnoTraCulture, "VelnoTra Exception caught: {0}", e.Message));
                            }
		                    // savePlan is set once the value differs, even when the parse in the
		                    // try block showed a warning.
		                    savePlan = true;
		                }
					}
				}
			}

            // The QAM group and the test point controls are refreshed even when no channel was
            // selected.
            UpdateGrpQam();
            UpdateTestPointParametersUI();
		}

        // Saves all the parameters for the channel plan
		private bool SaveChannelPlan(string filename, bool prompt) 
		{
			bool Saved = false;
			DialogResult result = DialogResult.Cancel;
			if (prompt == true) 
			{				
				result = MessageBox.Show("Save changes to the " + filename + " channel plan?", "Save Channel Plan", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			}
			if ((!prompt)||(result == DialogResult.Yes))
			{			
				// Edits still in the text boxes are pulled into the plan before it is written.
				UpdateChannel();

                // A plan that holds an NTSC channel needs a valid carrier noise frequency. When
                // the box fails validation the user picks one in a dialog, and UpdateChannel runs
                // again so the new text reaches channelPlan.CarrierSignal before serialization.
                if (channelPlan.ContainsChannelType(VelnoTra.Settings.Types.ModulationType.Ntsc) &&
                    !this.CNFrequencyValidating(txtNoiseFloor))
                {
                    CarrierNoiseSetFrequencyDialog carNoiseDiag = new CarrierNoiseSetFrequencyDialog(device);
                    carNoiseDiag.ShowDialog();
                    txtNoiseFloor.Text = carNoiseDiag.Frequency.ToString("##0.000", VelnoTra.Settings.Types.VelnoTraCulture);

                    UpdateChannel();
                }

				channelPlan.SerializeCollection(filename + CPext);
				// Saving the plan the settings currently use flags the change so the caller can
				// act on it.
				if (origCurrentPlan == filename)
				{
					channelPlanChanged = true;
				}
				Saved = true;				
			}

			return(Saved);
		}

		/// <summary>
		/// Enables or disables the plan and channel editing controls together; it is called with
		/// false once the last plan is deleted.
		/// </summary>
		private void EmptyChannelPlanListToggle(bool flag)
		{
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

        #endregion

        #region Auto Inspect Profile related members

        /// <summary>
        /// Switching profiles first checks the controls against the profile being left and offers
        /// to save it under its old name, then loads and shows the newly selected one. The order
        /// matters, because LoadProfile replaces the data that TriggerUpdateProfile compares with.
        /// </summary>
        private void lstProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // After a delete the controls were reset, and on the first measurement nothing has
            // been shown yet, so the comparison is skipped in both cases.
            if (deleteFlag == false && measureFirstTime == false)
            {
                TriggerUpdateProfile();
            }

            if (saveProfile == true && !String.IsNullOrEmpty(prevProfile))
            {
                SaveProfile(prevProfile, true);
            }

            // prevProfile records the name just loaded, so the next switch knows which file to
            // save.
            prevProfile = lstProfiles.Text;
            LoadProfile(lstProfiles.Text);
            DisplayProfile();
            saveProfile = deleteFlag = false;
            
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Saves the selected profile without asking and clears the unsaved flag.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            SaveProfile(lstProfiles.Text, false);
            saveProfile = false;
        }

        /// <summary>
        /// Offers to save pending edits to the current profile, then builds a new profile from a
        /// reset clone of remoteProfile and writes it under the chosen name. A channel plan must
        /// exist, because the new profile starts with the first listed plan.
        /// </summary>
        private void btnAICreate_Click(object sender, System.EventArgs e)
        {
            if (lstProfiles.Items.Count != 0)
            {
                TriggerUpdateProfile();
                if (saveProfile == true)
                {
                    SaveProfile(lstProfiles.SelectedItem.ToString(), true);
                }
            }

            if (lstProfilePlan.Items.Count > 0)
            {
                ProfileCreateDialog profCreateDialog = new ProfileCreateDialog();
                profCreateDialog.ShowDialog();
                if (profCreateDialog.DialogResult == DialogResult.OK)
                {
                    // This local hides the field of the same name, so the profile on screen stays
                    // as it is until the new file is selected and loaded below.
                    Profiles localProfile = (Profiles)remoteProfile.Clone();
                    localProfile.Reset();
                    localProfile.ChannelPlan = lstProfilePlan.Items[0].ToString();
                    // One set of alarms is filled for each modulation type the device supports,
                    // taking its limits from the matching threshold set.
                    for (int index = 0; index < DemodModeManager.GetAvailableModTypes(this.device.DeviceModel).Length; index++)
                    {
                        localProfile.profileAlarms[index].alarms[0].LowFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.VideoLoss].LowFail;
                        localProfile.profileAlarms[index].alarms[0].UpperFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.VideoLoss].UpperFail;
                        localProfile.profileAlarms[index].alarms[1].LowFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.PilotDetect].LowFail;
                        localProfile.profileAlarms[index].alarms[1].UpperFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.PilotDetect].UpperFail;
                        localProfile.profileAlarms[index].alarms[2].LowFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.MULow].LowFail;
                        localProfile.profileAlarms[index].alarms[4].LowFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.MarginLow].LowFail;
                        localProfile.profileAlarms[index].alarms[3].UpperFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.MUHigh].UpperFail;
                        // The BER limit is stored as a mantissa in UpperWarn and an exponent in
                        // UpperFail. For example, 2 and 6 give 2 × 10^-6.
                        localProfile.profileAlarms[index].alarms[5].UpperFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.BER1Rate].UpperWarn * Math.Pow(10, (double)(-localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.BER1Rate].UpperFail));
                        localProfile.profileAlarms[index].alarms[6].UpperFail = localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.BER2Rate].UpperWarn * Math.Pow(10.0, (double)(-localThresholds[index].thresholder[(int)ThresholdsVSBQAM1GHzIndex.BER2Rate].UpperFail));
                    }
                    localProfile.SerializeCollection(profCreateDialog.ProfileName + m_profileExt);
                    saveProfile = false;
                    RedisplayList("profiles");
                    lstProfiles.SelectedItem = profCreateDialog.ProfileName;
                    EmptyProfileListToggle(true);
                }
            }
            else
            {
                MessageBox.Show("You must have at least one channel plan in order to create an Auto Inspect Profile.",
                    "No Channel Plans", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Saves the selected profile without a prompt, then renames its file the same way channel
        /// plans are renamed: the source is created if missing and any file with the new name is
        /// deleted first.
        /// </summary>
        private void btnAIChange_Click(object sender, System.EventArgs e)
        {
            saveProfile = true;
            Cursor.Current = Cursors.WaitCursor;
            SaveProfile(lstProfiles.SelectedItem.ToString(), false);
            Cursor.Current = Cursors.Default;
            
            ChannelPlanChangeNameDialog changeNameDialog = new ChannelPlanChangeNameDialog();
            
            changeNameDialog.CurrentPlan = lstProfiles.Text;
            changeNameDialog.Text = "Change Profile Name";
            changeNameDialog.ShowDialog();

            if (changeNameDialog.DialogResult == DialogResult.OK)
            {
                string currentPlan, changePlan;
                currentPlan = Paths.Settings + "\\" + VelnoTra.Settings.Types.AIPath + lstProfiles.Text + m_profileExt;
                changePlan = Paths.Settings + "\\" + VelnoTra.Settings.Types.AIPath + changeNameDialog.ChangePlan + m_profileExt;
                if (!remoteIO.FileExists(currentPlan))
                {
                    remoteIO.Create(currentPlan);
                }
                if (remoteIO.FileExists(changePlan))
                {
                    remoteIO.DeleteFile(changePlan);
                }
                remoteIO.Move(currentPlan, changePlan); 
                RedisplayList("profiles");
                lstProfiles.SelectedItem = changeNameDialog.ChangePlan;
            }
        }

        /// <summary>
        /// Deletes the selected profile file after confirmation, resets the controls and selects
        /// the first remaining profile. When none are left, the settings' current profile is
        /// cleared and the controls are disabled.
        /// </summary>
        private void btnAIDelete_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult result;
            result = MessageBox.Show("Are you sure you want to remove profile " + lstProfiles.Text + "?", "Delete Auto Inspect Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                remoteIO.DeleteFile(Paths.Settings + "\\" +
                    VelnoTra.Settings.Types.AIPath + lstProfiles.Text + m_profileExt);
                this.ResetProfile();
                RedisplayList("profiles");
                // Setting deleteFlag tells the selection handler not to compare the reset controls
                // with the profile being left.
                deleteFlag = true;
                if (lstProfiles.Items.Count <= 0)
                {
                    remoteSettings.CurrentProfile = "";
                    EmptyProfileListToggle(false);
                }
                else
                {
                    lstProfiles.SelectedIndex = 0;
                }
                saveProfile = false;
            }
        }
        /// <summary>
        /// prevProfileMode still holds the mode whose values are shown, so those edits are stored
        /// before DisplayProfile reads the newly selected mode. -1 means no mode has been shown
        /// yet.
        /// </summary>
        private void cmbProfileMode_SelectedIndexChanged_1(object sender, System.EventArgs e)
        {
            if (prevProfileMode != -1)
            {
                UpdateLocalProfile(false);
            }

            DisplayProfile();

            // NTSC reuses the pilot control for the carrier/noise ratio and hides the panel shown
            // for digital modes. Among the other modes, only 8VSB keeps the pilot level enabled.
            if (cmbProfileMode.Text == "NTSC")
            {
                a2vPilotLevel.Enabled = true;
                this.a2vPilotLevel.HideItems(false);
                this.pnlProfile.Visible = false;
                lblAIRfLevel.Text = "Video Carrier Level";
                lblAIPilot.Text = "Carrier/Noise Ratio";
            }
            else
            {
                this.a2vPilotLevel.HideItems(true);

                if (cmbProfileMode.Text != "8VSB")
                {
                    a2vPilotLevel.Enabled = false;
                }
                else
                {
                    a2vPilotLevel.Enabled = true;
                }

                this.pnlProfile.Visible = true;
                this.lblAIRfLevel.Text = String.Format(VelnoTra.Settings.Types.VelnoTraCulture, "RF Level ({0})", VelnoTra.Properties.Resources.strDbmvName);
                this.lblAIPilot.Text = "Pilot Level (dBc)";
            }

            prevProfileMode = cmbProfileMode.SelectedIndex;
        }

        // Lists the profiles
		private void ListProfiles() 
		{
            // Adds every file with the profile extension to lstProfiles without clearing it first,
            // so callers clear the list beforehand.
            string folder = Paths.Settings + "\\" + VelnoTra.Settings.Types.AIPath;

            //Retrieve list of AI profiles
            string[] files = remoteIO.ListFiles(folder);

            if (files.Length != 0)
            {
                for (int i = 0; i <= files.GetUpperBound(0); i++)
                {
                    if (Path.GetExtension(files[i]) == m_profileExt)
                    {
                        lstProfiles.Items.Add(Path.GetFileNameWithoutExtension(files[i]));
                    }
                }
            }
		}

        // Save profile
		private void SaveProfile(string filename, bool prompt) 
		{
			DialogResult result = DialogResult.Cancel;
			if (prompt == true) 
			{				
				result = MessageBox.Show("Save changes to profile " + filename + "?", "Save Auto Inspect Profile", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			}
			if ((!prompt)||(result == DialogResult.Yes))
			{
			
				if ((lstProfilePlan.SelectedItem == null) || (string.IsNullOrEmpty(lstProfilePlan.SelectedItem.ToString())))
				{
					if (lstProfilePlan.Items.Count > 0)
					{
						MessageBox.Show("No channel plan selected for profile " + filename + ".\r\n\r\nThe first plan in the list will be automatically selected.",
							"Save Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						lstProfilePlan.SelectedIndex = 0;
					}
					else
					{
						MessageBox.Show("No channel plans present for profile " + filename + ".\r\n\r\nYou will be unable to use this profile until you have created and selected a channel plan for it.",
							"Save Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}

				UpdateLocalProfile(false);
				SetProfile();
				remoteProfile.SerializeCollection(filename + m_profileExt);
				saveProfile = false;
			}
		}

		// Set the local profile to the remote profile
		public void SetProfile() 
		{
			// remoteProfile receives a clone, so later edits to localProfile do not change it
			// until the next call.
			remoteProfile = (Profiles) localProfile.Clone();
		}

        // Load profile from file
		private void LoadProfile(string filename) 
		{
			// An empty name loads nothing and leaves both profile objects as they were; otherwise
			// the file is read with the fixed counts of modulation modes and alarms.
			if (filename.Length != 0)
			{
				remoteProfile.DeSerializeCollection(filename + m_profileExt, 
												VelnoTra.Settings.Types.VSBQAM1GHZ_MODULATION_COUNT,
												VelnoTra.Settings.Types.VSBQAM1GHZ_PROFILE_ALARMS_COUNT);
                GetLocalProfile();
			}
		}

		// Load the profile into the controls
		private void DisplayProfile() 
		{
			// Every alarm control shows the values for the mode selected in cmbProfileMode, which
			// serves as the row index into profileAlarms.
			int modeIndex = this.cmbProfileMode.SelectedIndex;

			// Clearing the selection first forces the profile's plan to be selected again, even
			// when it was already selected.
			this.lstProfilePlan.SelectedItem = null;
			this.lstProfilePlan.SelectedItem = localProfile.ChannelPlan;
			
			this.txtAIDesc.Text = localProfile.ProfileDesc;

			this.a2vRFLevel.MeasurementUnits = LevelMeasurementUnit;
			this.a2vRFLevel.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].OptionName;
			this.a2vRFLevel.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].Enabled;
			this.a2vRFLevel.Low = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].LowFail;
			this.a2vRFLevel.High = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].UpperFail;

			this.a2vPilotLevel.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBc;
			this.a2vPilotLevel.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].OptionName;
			this.a2vPilotLevel.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].Enabled;
			this.a2vPilotLevel.Low = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].LowFail;
			this.a2vPilotLevel.High = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].UpperFail;

			this.a1lMER.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dB;
			this.a1lMER.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.MER].OptionName;
			this.a1lMER.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.MER].Enabled;
			this.a1lMER.Low = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.MER].LowFail;

			// The one-limit controls use only Low for MER and Margin and only High for EVM and the
			// two BER alarms.
			this.a1lMargin.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dB;
			this.a1lMargin.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.Margin].OptionName;
			this.a1lMargin.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.Margin].Enabled;
			this.a1lMargin.Low = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.Margin].LowFail;

			this.a1uEVM.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.pRMS;
			this.a1uEVM.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.EVM].OptionName;
			this.a1uEVM.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.EVM].Enabled;
			this.a1uEVM.High = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.EVM].UpperFail;

			this.a1lBer1.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.Unknown;
			this.a1lBer1.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PreBER1].OptionName;
			this.a1lBer1.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PreBER1].Enabled;
			this.a1lBer1.High = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PreBER1].UpperFail;

			this.a1lBer2.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.Unknown;
			this.a1lBer2.Name = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PreBER2].OptionName;
			this.a1lBer2.Enable = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PreBER2].Enabled;
			this.a1lBer2.High = localProfile.profileAlarms[modeIndex].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PreBER2].UpperFail;
		}
        
		// Actions to take when saving the profile
		private void TriggerUpdateProfile() 
		{
			if ((this.lstProfilePlan.SelectedItem != null) && (this.localProfile.ChannelPlan != this.lstProfilePlan.SelectedItem.ToString()))
			{
				saveProfile = true;
			}
			if (this.localProfile.ProfileDesc != this.txtAIDesc.Text)
			{
				saveProfile = true;
			}

			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].Enabled != this.a2vRFLevel.Enable)
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].LowFail != Convert.ToDouble(this.a2vRFLevel.Low,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.RFLevel].UpperFail != Convert.ToDouble(this.a2vRFLevel.High,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}

			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].Enabled != this.a2vPilotLevel.Enable)
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].LowFail != Convert.ToDouble(this.a2vPilotLevel.Low,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.PilotLev].UpperFail != Convert.ToDouble(this.a2vPilotLevel.High,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}

			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.MER].Enabled != this.a1lMER.Enable)
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.MER].LowFail != Convert.ToDouble(this.a1lMER.Low,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}

			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.Margin].Enabled != this.a1lMargin.Enable)
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.Margin].LowFail != Convert.ToDouble(this.a1lMargin.Low,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}

			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.EVM].Enabled != this.a1uEVM.Enable)
			{
				saveProfile = true;
			}
			if (this.localProfile.profileAlarms[prevProfileMode].alarms[(int)ProfileAlarmsVSBQAM1GHZIndex.EVM].UpperFail != Convert.ToDouble(this.a1uEVM.High,VelnoTra.Settings.Types.VelnoTraCulture))
			{
				saveProfile = true;
			}
		}

		// Reset the Profiles controls
		private void ResetProfile() 
		{

			if (lstProfilePlan.Items.Count != 0)
			{
				lstProfilePlan.SelectedIndex = 0;
			}
			else
			{
				lstProfilePlan.SelectedIndex = -1;
			}
			txtAIDesc.Text = "";
			a2vRFLevel.Enable = false;
			a2vRFLevel.Low = 0;
			a2vRFLevel.High = 0;

			a2vPilotLevel.Enable = false;
			a2vPilotLevel.Low = 0;
			a2vPilotLevel.High = 0;

			a1lMER.Enable = false;
			a1lMER.Low = 0;

			a1lMargin.Enable = false;
			a1lMargin.Low = 0;

			a1uEVM.Enable = false;
			a1uEVM.High =  0;

			saveProfile = false;
		}

		// Enables or Disables all the AI profile controls
		private void EmptyProfileListToggle(bool flag)
		{
			lstProfiles.Enabled = flag;
			lstProfilePlan.Enabled = flag;
			txtAIDesc.Enabled = flag;

			btnSave.Enabled = flag;
			btnAIChange.Enabled = flag;
			btnAIDelete.Enabled = flag;
            pnlMode.Enabled = flag;
		}
        #endregion

		/// <summary>
		/// Rebuilds one list selected by the key "plans", "profiles" or "channels"; any other key
		/// does nothing. Plans and profiles are reread from their folders, and channels are taken
		/// from channelPlan with the first one selected.
		/// </summary>
		private void RedisplayList(string list)
		{
			int i;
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
				for (i = 0; i < channelPlan.Count; i++)
				{
					lstChannel.Items.Add(channelPlan[i].ChannelNumber);
				}
				lstChannel.SelectedIndex = 0;
			}
		}
	}
}
