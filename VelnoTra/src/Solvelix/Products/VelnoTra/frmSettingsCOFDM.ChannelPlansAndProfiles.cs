/*
 * Edits the channel plans and the Auto Inspect profiles of the COFDM settings form, with each plan
 * and profile kept as a file in a remote folder and reached through remoteIO. Channel edits go
 * into the in-memory cPlan, and profile edits go into localProfile. The booleans savePlan,
 * channelPlanChanged and saveProfile record unsaved changes, and prevChanNum and prevProfileMode
 * tell the update methods which channel or alarm mode the form fields still belong to. On saving,
 * UpdateChannel or UpdateLocalProfile must run before the collection is serialized.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Remoting;
using Microsoft.Win32;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
	public partial class frmSettingsCOFDM : System.Windows.Forms.Form
	{
        #region ChannelPlan

        private void btnAddChan_Click(object sender, System.EventArgs e)
        {
            // Open New Dialog
            dlgAdd frmAdd = new dlgAdd(device);
            // Set Default Board to highest
            frmAdd.ChannelBand = cPlan.Template;
            // The dialog's Board property is set to the fixed value 1 before it opens.
            frmAdd.Board = 1;
            // Pass Remote Host
            frmAdd.RemoteHost = remoteHost;
            // Set Up Default Dir
            frmAdd.DefaultDir = localProfile.DefaultDir;
            frmAdd.DefaultFile = cPlan.DefaultFile;
            frmAdd.ShowDialog();
            if (frmAdd.DialogResult == DialogResult.OK)
            {
                Types.ModulationType tempModType = Types.ModulationType.COFDM;
                Types.Bandwidth newBandwidth = Types.Bandwidth._6MHz;
                // A NewType of 1 gives PAL, and any other value leaves the COFDM default.
                if (frmAdd.NewType == 1)
                {
                    tempModType = Types.ModulationType.PAL;
                }
                // The dialog's band list runs 8, 7, 6 MHz, and a Bandwidth value is its MHz.
                newBandwidth = (Types.Bandwidth)(8 - frmAdd.NewBand);
                // The bandwidth comes from the cast above: for example, a NewBand of 1 gives 8 - 1
                // = 7, which is _7MHz, so the new channel is built as a 7 MHz channel.
                cPlan.Add(new CofdmDemodChannel(newBandwidth, tempModType, frmAdd.NewChannel, frmAdd.NewFreq, frmAdd.NewDesc));
                // SortChannels returns the plan that cPlan now refers to, so list positions follow
                // the sorted order rather than the order in which channels were added.
                cPlan = ChannelPlan.SortChannels(cPlan);
                // Sorting moves channels to new indices, so prevChanNum is cleared to stop
                // UpdateChannel from writing the form fields into whatever channel now sits at the
                // old index.
                prevChanNum = -1;
                RedisplayList("channels");
                savePlan = true;
                channelPlanChanged = true;
            }
        }

        private void btnRemoveChan_Click(object sender, System.EventArgs e)
        {
            DialogResult confirmDelete = MessageBox.Show("Delete Selected Channel(s)?", "Delete Channel", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (confirmDelete == DialogResult.OK)
            {
                // Remove this item from the original List
                for (int i = 0; i < lstChannel.SelectedIndices.Count; i++)
                {
                    // Each removal shifts every later channel down by one, so the i-th selected
                    // index is reduced by i. With the indices in ascending order, as this
                    // subtraction assumes, a selection of 2 and 5 removes index 2 and then index
                    // 4, which is the channel that was at 5.
                    cPlan.RemoveAt(lstChannel.SelectedIndices[i] - i);
                }
                // The list is rebuilt from cPlan so that list positions match plan indices again.
                lstChannel.Items.Clear();
                // The channel these fields belonged to may be gone, so no pending edit may be
                // written back.
                prevChanNum = -1;
                // Redisplay List
                for (int i = 0; i < cPlan.Count; i++)
                {
                    lstChannel.Items.Add(cPlan[i].ChannelNumber);
                }

                if (lstChannel.Items.Count != 0)
                {
                    // Selecting the first remaining channel puts a channel back in the fields, and
                    // the else branch blanks the fields when the plan is empty.
                    lstChannel.SelectedIndex = 0;
                }
                else
                {
                    txtChanDesc.Text = "";
                    txtFreq.Text = "";
                    cmbBroadcast.SelectedIndex = -1;
                    cmbBandwidth.SelectedIndex = -1;
                }
                savePlan = true;
                channelPlanChanged = true;
            }
        }

        private void ListChannelPlans()
        {
            string[] tempFiles;
            // Plans are listed from the CPPath folder under the plan's DefaultDir. Only
            // lstProfilePlan is cleared here, so callers must clear lstChannelPlan first, as
            // RedisplayList("plans") does, or the names are added twice.
            tempFiles = remoteIO.ListFiles(cPlan.DefaultDir + "\\" + Types.CPPath);
            lstProfilePlan.Items.Clear();
            if (tempFiles != null && tempFiles.Length != 0)
            {
                for (int i = 0; i <= tempFiles.GetUpperBound(0); i++)
                {
                    // Only interested in files with certain extension
                    if (Path.GetExtension(tempFiles[i]) == Types.C2ext)
                    {
                        // Both lists get the bare file name, and that name is what LoadChannelPlan
                        // and the profile's ChannelPlan field use.
                        lstChannelPlan.Items.Add(Path.GetFileNameWithoutExtension(tempFiles[i]));
                        lstProfilePlan.Items.Add(Path.GetFileNameWithoutExtension(tempFiles[i]));
                    }
                }
            }
        }

        private void LoadChannelPlan(string filename)
        {
            if ((filename != Types.C2ext) || (filename.Length != 0))
            {
                lstChannel.Items.Clear();
                // The file name is the list name with the extension added back, and the file is
                // read into cPlan.
                cPlan.DeSerializeCollection(filename + Types.C2ext);
                // The fields still show a channel of the previous plan, so they must not be
                // written into the newly loaded one.
                prevChanNum = -1;
                for (int i = 0; i < cPlan.Count; i++)
                {
                    lstChannel.Items.Add(cPlan[i].ChannelNumber);
                }
                // The first channel is selected only when the list has items and nothing is
                // selected yet. In any other case the channel fields are blanked.
                if (lstChannel.Items.Count != 0 && lstChannel.SelectedIndex < 0)
                {
                    lstChannel.SelectedIndex = 0;
                }
                else
                {
                    txtChanDesc.Text = "";
                    txtFreq.Text = "";
                    cmbBroadcast.SelectedIndex = -1;
                    cmbBandwidth.SelectedIndex = -1;
                }
            }
        }

        private void DisplayChannel()
        {
            if (lstChannel.SelectedIndex != -1)
            {
                CofdmDemodChannel tempCofdmChan;
                // The plan entry at the list's selected index is the channel shown, which relies
                // on lstChannel and cPlan having the same order.
                tempCofdmChan = cPlan[lstChannel.SelectedIndex] as CofdmDemodChannel;
                txtChanDesc.Text = tempCofdmChan.Description;

                // Frequencies are stored in Hz and shown in MHz: 474000000 becomes 474.0.
                double currFreq = tempCofdmChan.Frequency / 1000000.00;
                if (tempCofdmChan != null && tempCofdmChan.ModulationType == Types.ModulationType.PAL)
                {
                    lblFreq.Text = "Carrier Frequency (MHz):";
                }
                else
                {
                    // The format gives three decimals, so 474.0 is shown as 474.000, written with
                    // VelnoTraCulture to match the parse in UpdateChannel.
                    txtFreq.Text = currFreq.ToString("##0.000", Types.VelnoTraCulture);
                    lblFreq.Text = "Center Frequency (MHz):";
                }

                if (tempCofdmChan != null)
                {
                    Types.DvbtModes broadcastIndex = Types.DvbtModes.Dvbt;
                    if (tempCofdmChan.ModulationType == Types.ModulationType.PAL)
                    {
                        broadcastIndex = Types.DvbtModes.Pal;
                    }
                    // A change of broadcast type gives the selected channels the first bandwidth
                    // of the new list (cmbBroadcast_SelectedIndexChanged); the channel shown keeps
                    // its own.
                    Types.Bandwidth bandwidth = tempCofdmChan.Bandwidth;
                    // Casting the DvbtModes value to an index requires cmbBroadcast's item order
                    // to match that enum.
                    cmbBroadcast.SelectedIndex = (int)broadcastIndex;
                    tempCofdmChan.Bandwidth = bandwidth;
                    // The COFDM and PAL lists hold different bandwidths, so the entry is picked by
                    // its text, which BandwidthToEnum reads back.
                    cmbBandwidth.SelectedItem = Tools.GetEnumDescription(tempCofdmChan.Bandwidth);
                    if (cmbBandwidth.SelectedItem != null)
                    {
                        // prevBandwidth keeps the text of the bandwidth shown for this channel.
                        prevBandwidth = cmbBandwidth.SelectedItem.ToString();
                    }
                    if (tempCofdmChan.ModulationType == Types.ModulationType.PAL && cmbBandwidth.SelectedItem != null)
                    {
                        // The carrier is computed from the channel's own frequency with the
                        // bandwidth now shown, whatever the list handlers above left in the box.
                        txtFreq.Text = Tools.ConvertToPalFreq(currFreq, cmbBandwidth.SelectedItem.ToString()).ToString("##0.000", Types.VelnoTraCulture);
                        // alreadySubtracted marks txtFreq as holding a carrier value, so
                        // UpdateChannel converts it back before comparing or storing it.
                        alreadySubtracted = true;
                    }
                }
            }
        }

        private void UpdateChannel()
        {
            // -1 means the fields are not tied to any channel, so nothing is written.
            if (prevChanNum != -1)
            {

                CofdmDemodChannel tempCofdmChan = cPlan[prevChanNum] as CofdmDemodChannel;
                tempCofdmChan = (CofdmDemodChannel)cPlan[prevChanNum];
                // Each field is compared before it is written, so only a real change sets savePlan
                // and channelPlanChanged.
                if ((tempCofdmChan != null) && tempCofdmChan.Description != txtChanDesc.Text)
                {

                    tempCofdmChan.Description = txtChanDesc.Text;
                    savePlan = true;
                    channelPlanChanged = true;
                }
                if (cmbBroadcast.SelectedItem != null && tempCofdmChan != null && tempCofdmChan.ModulationType != BroadcastToEnum(cmbBroadcast.SelectedItem.ToString()))
                {
                    tempCofdmChan.ModulationType = BroadcastToEnum(cmbBroadcast.SelectedItem.ToString());
                    savePlan = true;
                    channelPlanChanged = true;
                }
                // The bandwidth is stored before the frequency because, for PAL, the frequency
                // below is converted using the bandwidth text in cmbBandwidth.
                if (cmbBandwidth.SelectedItem != null && tempCofdmChan != null && tempCofdmChan.Bandwidth != BandwidthToEnum(cmbBandwidth.SelectedItem.ToString()))
                {
                    tempCofdmChan.Bandwidth = BandwidthToEnum(cmbBandwidth.SelectedItem.ToString());
                    savePlan = true;
                    channelPlanChanged = true;
                }
                // An empty frequency box leaves the stored frequency unchanged.
                if (txtFreq.Text.Length != 0 && tempCofdmChan != null)
                {
                    // MHz text is scaled to whole Hz and truncated: "474.000" gives 474000000. For
                    // PAL, the text is compared only when alreadySubtracted is set, and it is
                    // first turned from a carrier value back into the stored frequency with
                    // ConvertFromPalFreq, so the same value shown and read back counts as no
                    // change.
                    if ((tempCofdmChan.ModulationType != Types.ModulationType.PAL && tempCofdmChan.Frequency != (int)(double.Parse(txtFreq.Text, Types.VelnoTraCulture) * 1000000)) || ((tempCofdmChan.ModulationType == Types.ModulationType.PAL) && alreadySubtracted && (tempCofdmChan.Frequency != (int)((Tools.ConvertFromPalFreq(double.Parse(txtFreq.Text, Types.VelnoTraCulture), cmbBandwidth.SelectedItem.ToString())) * 1000000))))
                    {
                        if (tempCofdmChan != null && tempCofdmChan.ModulationType == Types.ModulationType.PAL)
                        {
                            tempCofdmChan.Frequency = (int)(Tools.ConvertFromPalFreq(double.Parse(txtFreq.Text, Types.VelnoTraCulture), cmbBandwidth.SelectedItem.ToString()) * 1000000);
                        }
                        else
                        {
                            tempCofdmChan.Frequency = (int)(double.Parse(txtFreq.Text, Types.VelnoTraCulture) * 1000000);
                        }
                        savePlan = true;
                        channelPlanChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the broadcast combo text to a modulation type. Only "COFDM" and "PAL" are
        /// recognized, and any other text yields QAM256.
        /// </summary>
        private static Types.ModulationType BroadcastToEnum(string description)
        {
            Types.ModulationType modulationType = Types.ModulationType.QAM256;
            switch (description)
            {
                case ("COFDM"):
                    modulationType = Types.ModulationType.COFDM;
                    break;
                case ("PAL"):
                    modulationType = Types.ModulationType.PAL;
                    break;
            }
            return modulationType;
        }

        /// <summary>
        /// Maps bandwidth text back to the enum, so these strings must match what
        /// GetEnumDescription produces in DisplayChannel. Unknown text falls back to 8 MHz.
        /// </summary>
        private static Types.Bandwidth BandwidthToEnum(string description)
        {
            Types.Bandwidth bandwidth = Types.Bandwidth._8MHz;
            switch (description)
            {
                case ("8 MHz"):
                    bandwidth = Types.Bandwidth._8MHz;
                    break;
                case ("7 MHz"):
                    bandwidth = Types.Bandwidth._7MHz;
                    break;
                case ("6 MHz"):
                    bandwidth = Types.Bandwidth._6MHz;
                    break;
            }
            return bandwidth;
        }

        /// <summary>
        /// Returns true only when the plan was written. With prompt false it writes without asking,
        /// and with prompt true a Cancel leaves the file untouched.
        /// </summary>
        private bool SaveChannelPlan(string filename, bool prompt)
        {
            bool retValue = false;
            DialogResult confirm = DialogResult.Cancel;
            if (prompt)
            {
                confirm = MessageBox.Show("Save Changes to Channel Plan?", "Save Channel Plan Request", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            }
            if (!prompt || confirm == DialogResult.OK)
            {
                // Edits still sitting in the channel fields are copied into cPlan first, or the
                // file would miss the channel being edited.
                UpdateChannel();
                cPlan.SerializeCollection(filename + Types.C2ext);
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Enables or disables every channel-plan control together, so an empty plan list leaves
        /// nothing clickable that would need a plan.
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
            cmbBandwidth.Enabled = flag;
            cmbBroadcast.Enabled = flag;
        }

        #endregion

        #region AutoInspect

        /// <summary>
        /// At this point localProfile and the controls still describe the previous profile, so
        /// changes are checked and saved under prevProfile before the new one is loaded.
        /// </summary>
        private void lstProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // After a delete, or on the first measurement pass, the controls do not hold an edited
            // profile, so the change check is skipped.
            if (!deleteFlag && !measureFirstTime)
            {
                TriggerUpdateProfile();
            }
            if (saveProfile && !string.IsNullOrEmpty(prevProfile))
            {
                SaveProfile(prevProfile, true);
            }

            // The new name is recorded first so that the next selection change saves under it.
            prevProfile = lstProfiles.Text;
            LoadProfile(lstProfiles.Text);
            DisplayProfile();
            // Both flags are one-shot: they are cleared once the new profile has been shown.
            saveProfile = deleteFlag = false;
            Cursor = Cursors.Default;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Saves under the selected name without a prompt and then clears the pending-save
            // flag.
            SaveProfile(lstProfiles.Text, false);
            saveProfile = false;
        }

        private void btnAICreate_Click(object sender, System.EventArgs e)
        {
            // Any unsaved edit to the current profile is offered for saving before a new one is
            // made.
            if (lstProfiles.Items.Count != 0)
            {
                TriggerUpdateProfile();
                if (saveProfile)
                {
                    SaveProfile(lstProfiles.SelectedItem.ToString(), true);
                }
            }
            // A profile must name a channel plan, so creating one requires at least one plan.
            if (lstProfilePlan.Items.Count > 0)
            {
                dlgProfile frmProfile = new dlgProfile();
                frmProfile.ShowDialog();
                if (frmProfile.DialogResult == DialogResult.OK)
                {
                    // Reset clears the remote profile itself; the new file is written with default values.
                    remoteProfile.Reset();
                    remoteProfile.SerializeCollection(frmProfile.ProfileName + Types.A2ext);
                    saveProfile = false;
                    RedisplayList("profiles");
                    if (lstProfilePlan.Items.Count > 0)
                    {
                        lstProfilePlan.SelectedIndex = 0;
                        // The new profile is selected by the name entered in the dialog, which
                        // matches the file name just written.
                        lstProfiles.SelectedItem = frmProfile.ProfileName;
                    }
                    if (lstProfiles.Items.Count > 0)
                    {
                        EmptyProfileListToggle(true);
                    }
                    // The new profile is given the first plan in the list.
                    localProfile.ChannelPlan = lstProfilePlan.Items[0].ToString();
                    // Starting thresholds are copied for both modes (0 for COFDM, 1 for PAL, as in
                    // BroadcastToIndex). RF level takes thresholder 0, MER (alarm 1) takes
                    // thresholder 3, margin (alarm 3) takes thresholder 4, and EVM (alarm 2) takes
                    // thresholder 2.
                    for (int i = 0; i < 2; i++)
                    {
                        localProfile.profileAlarms[i].alarms[0].LowFail = localThresholds[i].thresholder[0].LowFail;
                        localProfile.profileAlarms[i].alarms[0].UpperFail = localThresholds[i].thresholder[0].UpperFail;
                        localProfile.profileAlarms[i].alarms[1].LowFail = localThresholds[i].thresholder[3].LowFail;
                        localProfile.profileAlarms[i].alarms[3].LowFail = localThresholds[i].thresholder[4].LowFail;
                        localProfile.profileAlarms[i].alarms[2].UpperFail = localThresholds[i].thresholder[2].UpperFail;
                    }
                    DisplayProfile();
                    // These values are only in localProfile, while the file still holds reset
                    // values, so the flag makes the next change of profile offer to save them.
                    saveProfile = true;
                }
            }
            else
            {
                MessageBox.Show("You must have at least one created in order to create an Auto Inspect Profile.", "No Channel Plans", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnAIChange_Click(object sender, System.EventArgs e)
        {
            // The profile is saved without a prompt before renaming, so the file that is moved
            // holds the current edits.
            saveProfile = true;
            Cursor.Current = Cursors.WaitCursor;
            SaveProfile(lstProfiles.SelectedItem.ToString(), false);
            Cursor.Current = Cursors.Default;
            dlgEditPlan frmEditPlan = new dlgEditPlan();
            frmEditPlan.CurrentPlan = lstProfiles.Text;
            frmEditPlan.Text = "Change Profile Name";
            frmEditPlan.ShowDialog();
            if (frmEditPlan.DialogResult == DialogResult.OK)
            {
                // Profile files live in the AIPath folder under DefaultDir, named after the
                // profile with the A2ext extension.
                string oldFile = cPlan.DefaultDir + "\\" + Types.AIPath + lstProfiles.Text + Types.A2ext;
                string newFile = cPlan.DefaultDir + "\\" + Types.AIPath + frmEditPlan.ChangePlan + Types.A2ext;
                // A missing source file is created so that the move below has something to move.
                if (!remoteIO.FileExists(oldFile))
                {
                    remoteIO.Create(oldFile);
                }
                // An existing file with the new name is deleted so that the move replaces it.
                if (remoteIO.FileExists(newFile))
                {
                    remoteIO.DeleteFile(newFile);
                }
                remoteIO.Move(oldFile, newFile);
                RedisplayList("profiles");
                // The renamed profile is selected again once the rebuilt list contains it.
                lstProfiles.SelectedItem = frmEditPlan.ChangePlan;

            }
        }

        private void btnAIDelete_Click(object sender, System.EventArgs e)
        {
            DialogResult confirmDelete = MessageBox.Show("Are you sure you want to remove this?", "Delete Channel Plan", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (confirmDelete == DialogResult.OK)
            {
                remoteIO.DeleteFile(cPlan.DefaultDir + "\\" + Types.AIPath + lstProfiles.Text + Types.A2ext);
                ResetProfile();
                // deleteFlag is set before the list is rebuilt and again before SelectedIndex
                // changes below, because both raise SelectedIndexChanged, and the handler must skip
                // the update and save of the deleted profile.
                deleteFlag = true;
                RedisplayList("profiles");
                deleteFlag = true;
                if (lstProfiles.Items.Count <= 0)
                {
                    // With no profiles left, the current profile is cleared and the profile
                    // controls are disabled.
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

        private void cmbProfileMode_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // -1 means no mode has been shown yet. Otherwise the controls still hold the previous
            // mode's alarms, so they are stored into localProfile before DisplayProfile redraws
            // them for the new mode.
            if (prevProfileMode != -1)
            {
                UpdateLocalProfile(false);
            }
            DisplayProfile();
            if (cmbProfileMode.Text == "PAL")
            {
                // In PAL mode the profile panel, its label and the calculate button are hidden.
                pnlProfile.Visible = false;
                label2.Visible      = false;
                btnCalcA.Visible    = false;
            }
            else
            {
                pnlProfile.Visible = true;
                label2.Visible = true;
                btnCalcA.Visible = true;
            }
            // TriggerUpdateProfile indexes profileAlarms by this combo index while DisplayProfile
            // uses BroadcastToIndex. The two agree only if PAL is item 1 in cmbProfileMode.
            prevProfileMode = cmbProfileMode.SelectedIndex;
        }

        private void ListProfiles()
        {
            string[] tempFiles;
            // lstProfiles is not cleared here, so callers clear it first, as
            // RedisplayList("profiles") does.
            tempFiles = remoteIO.ListFiles(cPlan.DefaultDir + "\\" + Types.AIPath);
            if (tempFiles != null && tempFiles.Length != 0)
            {
                for (int i = 0; i <= tempFiles.GetUpperBound(0); i++)
                {
                    // Only interested in files with certain extension
                    if (Path.GetExtension(tempFiles[i]) == Types.A2ext)
                    {
                        lstProfiles.Items.Add(Path.GetFileNameWithoutExtension(tempFiles[i]));
                    }
                }
            }
        }

        private void SaveProfile(string filename, bool prompt)
        {
            DialogResult confirm = DialogResult.Cancel;
            if (prompt)
            {
                confirm = MessageBox.Show("Save Changes to Auto Inspect Profile?", "Save Auto Inspect Profile Request", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            }
            if (!prompt || confirm == DialogResult.OK)
            {
                // A profile without a plan is still saved. The first plan is chosen when one
                // exists, and otherwise the user is warned.
                if (lstProfilePlan.SelectedItem == null || string.IsNullOrEmpty(lstProfilePlan.SelectedItem.ToString()))
                {
                    if (lstProfilePlan.Items.Count > 0)
                    {
                        MessageBox.Show("No Channel Plan Selected. The first Plan in the list will be chosen.", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        lstProfilePlan.SelectedIndex = 0;
                    }
                    else
                    {
                        MessageBox.Show("No Channel Plans Present. You will be unable to use this profile until you have created " +
                             "and selected a channel plan for it.", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                // The order matters: the controls go into localProfile, SetProfile copies
                // localProfile into remoteProfile, and only then is the file written.
                UpdateLocalProfile(false);
                SetProfile();
                remoteProfile.SerializeCollection(filename + Types.A2ext);
                saveProfile = false;
            }
        }

        /// <summary>
        /// Copies localProfile into remoteProfile for both modes and all five alarms. RF-level
        /// thresholds are converted to dBmV when dBm or dBµV is the selected unit, so the saved
        /// file holds RF levels in dBmV.
        /// </summary>
        public void SetProfile()
        {
            int i;
            int j;
            remoteProfile.ChannelPlan = localProfile.ChannelPlan;
            remoteProfile.DefaultDir = localProfile.DefaultDir;
            remoteProfile.ProfileDesc = localProfile.ProfileDesc;

            for (i = 0; i < 2; i++)
            {
                for (j = 0; j < 5; j++)
                {
                    remoteProfile.profileAlarms[i].alarms[j].Enabled = localProfile.profileAlarms[i].alarms[j].Enabled;
                    remoteProfile.profileAlarms[i].alarms[j].Type = localProfile.profileAlarms[i].alarms[j].Type;
                    // Option names are taken from mode 0 for both modes, so the two modes share
                    // their alarm names.
                    remoteProfile.profileAlarms[i].alarms[j].OptionName = localProfile.profileAlarms[0].alarms[j].OptionName;
                    if (remoteProfile.profileAlarms[i].alarms[j].OptionName == Properties.Resources.strRFLevelLabel && !rdoDbmv.Checked)
                    {
                        if (rdoDbm.Checked)
                        {
                            // The dBm-to-dBmV conversion depends on the device impedance in
                            // remoteSettings.DeviceOhm.
                            remoteProfile.profileAlarms[i].alarms[j].LowFail = RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].LowFail);
                            remoteProfile.profileAlarms[i].alarms[j].LowWarn = RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].LowWarn);
                            remoteProfile.profileAlarms[i].alarms[j].UpperWarn = RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].UpperWarn);
                            remoteProfile.profileAlarms[i].alarms[j].UpperFail = RFLevel.convertDbm2Dbmv(remoteSettings.DeviceOhm, localProfile.profileAlarms[i].alarms[j].UpperFail);
                        }
                        else if (rdoDbuv.Checked)
                        {
                            remoteProfile.profileAlarms[i].alarms[j].LowFail = RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].LowFail);
                            remoteProfile.profileAlarms[i].alarms[j].LowWarn = RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].LowWarn);
                            remoteProfile.profileAlarms[i].alarms[j].UpperWarn = RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].UpperWarn);
                            remoteProfile.profileAlarms[i].alarms[j].UpperFail = RFLevel.convertDbuv2Dbmv(localProfile.profileAlarms[i].alarms[j].UpperFail);
                        }
                    }
                    else
                    {
                        // Alarms other than RF level, and RF level when dBmV is selected, are
                        // copied unchanged.
                        remoteProfile.profileAlarms[i].alarms[j].LowFail = localProfile.profileAlarms[i].alarms[j].LowFail;
                        remoteProfile.profileAlarms[i].alarms[j].LowWarn = localProfile.profileAlarms[i].alarms[j].LowWarn;
                        remoteProfile.profileAlarms[i].alarms[j].UpperWarn = localProfile.profileAlarms[i].alarms[j].UpperWarn;
                        remoteProfile.profileAlarms[i].alarms[j].UpperFail = localProfile.profileAlarms[i].alarms[j].UpperFail;
                    }
                }
            }
        }

        private void LoadProfile(string filename)
        {
            if ((filename != Types.A2ext) || (filename.Length != 0))
            {
                // The file is read into remoteProfile, and GetLocalProfile then fills
                // localProfile, which the controls work from.
                remoteProfile.DeSerializeCollection(filename + Types.A2ext);
                GetLocalProfile();
                if (lstProfiles.Items.Count != 0)
                {
                    // The profile is displayed only when the list has entries to select from.
                    DisplayProfile();
                }
            }
        }

        private void DisplayProfile()
        {
            // An empty plan name clears the plan selection. Otherwise the plan is selected by
            // name, which fails silently if that plan no longer exists.
            if (string.IsNullOrEmpty(localProfile.ChannelPlan))
            {
                lstProfilePlan.SelectedIndex = -1;
            }
            else
            {
                lstProfilePlan.SelectedItem = localProfile.ChannelPlan;
            }
            txtAIDesc.Text = localProfile.ProfileDesc;

            // Alarms are read for the mode in cmbProfileMode: 0 for COFDM and 1 for PAL. Index 0
            // is RF level with low and high limits, 1 is MER low, 3 is margin low and 2 is EVM
            // high.
            a2vRFLevel.Name   = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[0].OptionName;
            a2vRFLevel.Enable = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[0].Enabled;
            a2vRFLevel.Low    = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[0].LowFail.ToString(Types.VelnoTraCulture);
            a2vRFLevel.High   = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[0].UpperFail.ToString(Types.VelnoTraCulture);

            a1lMER.Name   = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[1].OptionName;
            a1lMER.Enable = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[1].Enabled;
            a1lMER.Low    = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[1].LowFail.ToString(Types.VelnoTraCulture);

            a1lMargin.Name   = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[3].OptionName;
            a1lMargin.Enable = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[3].Enabled;
            a1lMargin.Low    = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[3].LowFail.ToString(Types.VelnoTraCulture);

            a1uEVM.Name   = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[2].OptionName;
            a1uEVM.Enable = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[2].Enabled;
            a1uEVM.High   = localProfile.profileAlarms[BroadcastToIndex(cmbProfileMode.Text)].alarms[2].UpperFail.ToString(Types.VelnoTraCulture);
        }

        private void TriggerUpdateProfile()
        {
            // Without a selected plan nothing is compared and no flag changes.
            if (lstProfilePlan.SelectedItem != null)
            {
                if ((localProfile.ChannelPlan != lstProfilePlan.SelectedItem.ToString()) ||
                        localProfile.ProfileDesc != txtAIDesc.Text ||
                        localProfile.profileAlarms[prevProfileMode].alarms[0].Enabled != a2vRFLevel.Enable ||
                        localProfile.profileAlarms[prevProfileMode].alarms[0].LowFail != Convert.ToDouble(a2vRFLevel.Low, Types.VelnoTraCulture) ||
                        localProfile.profileAlarms[prevProfileMode].alarms[0].UpperFail != Convert.ToDouble(a2vRFLevel.High, Types.VelnoTraCulture) ||
                        localProfile.profileAlarms[prevProfileMode].alarms[1].Enabled != a1lMER.Enable ||
                        localProfile.profileAlarms[prevProfileMode].alarms[1].LowFail != Convert.ToDouble(a1lMER.Low, Types.VelnoTraCulture) ||
                        localProfile.profileAlarms[prevProfileMode].alarms[1].LowFail != Convert.ToDouble(a1lMER.Low, Types.VelnoTraCulture) ||
                        localProfile.profileAlarms[prevProfileMode].alarms[3].Enabled != a1lMargin.Enable ||
                        localProfile.profileAlarms[prevProfileMode].alarms[3].LowFail != Convert.ToDouble(a1lMargin.Low, Types.VelnoTraCulture) ||
                        localProfile.profileAlarms[prevProfileMode].alarms[2].Enabled != a1uEVM.Enable ||
                        localProfile.profileAlarms[prevProfileMode].alarms[2].UpperFail != Convert.ToDouble(a1uEVM.High, Types.VelnoTraCulture))
                {
                    saveProfile = true;
                }
                // saveProfileCancel is one-shot: when set, the controls are written into
                // localProfile with the true flag, the pending save is dropped, and the flag is
                // cleared.
                if (saveProfileCancel)
                {
                    UpdateLocalProfile(true);
                    saveProfile = false;
                }
                saveProfileCancel = false;
            }
        }

        /// <summary>
        /// Blanks the profile controls to zeros with all alarms disabled, picks the first plan when
        /// there is one, and clears the pending-save flag.
        /// </summary>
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
            a2vRFLevel.Low = "0";
            a2vRFLevel.High = "0";
            a1lMER.Enable = false;
            a1lMER.Low = "0";
            a1lMargin.Enable = false;
            a1lMargin.Low = "0";
            a1uEVM.Enable = false;
            a1uEVM.High = "0";
            saveProfile = false;
        }

        /// <summary>
        /// Enables or disables all profile controls together, so they can be turned off when no
        /// profiles exist.
        /// </summary>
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

        /// <summary>
        /// Maps a mode name to an index into profileAlarms: "PAL" gives 1, and any other text gives
        /// 0.
        /// </summary>
        private int BroadcastToIndex(string mode)
        {
            int retIndex = 0;
            if (mode == "PAL")
            {
                retIndex = 1;
            }
            return retIndex;
        }

        /// <summary>
        /// Rebuilds one of three lists selected by name: "plans", "profiles" or "channels". Any
        /// other string does nothing.
        /// </summary>
        private void RedisplayList(string list)
        {
            // Redisplay List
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
                // The channel list is rebuilt from cPlan in plan order, so list positions stay
                // equal to plan indices.
                lstChannel.Items.Clear();
                for (int i = 0; i < cPlan.Count; i++)
                {
                    lstChannel.Items.Add(cPlan[i].ChannelNumber);
                }
                // After a rebuild, the first channel, if any, is selected so a channel is active.
                if (lstChannel.Items.Count > 0)
                    lstChannel.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Disabled boxes are skipped. For an enabled box, text that fails Types.IsInteger cancels
        /// validation, which keeps focus in the box until the value is corrected.
        /// </summary>
        private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.Enabled && !(Types.IsInteger(tb.Text)))
            {
                e.Cancel = true;
                MessageBox.Show("You have entered an invalid value. (Must be numeric.)", "Error Saving", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
	}
}
