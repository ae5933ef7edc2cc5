/*
 * Connects the settings form's controls to remoteSettings, clientSettings and the channel plan
 * held in cPlan. The Get* methods copy edited values into those settings objects: BER reset
 * windows, alarm thresholds with an RF level offset, test point values, the current plan and
 * profile, the log path and the level units. The event handlers manage plan files through remoteIO
 * under cPlan.DefaultDir plus CPPath, and add, remove and display channels of the loaded plan.
 * Several flags are shared between the handlers: savePlan marks unsaved plan edits, createPlan
 * suppresses one save after a plan is created, prevChanPlan and prevChanNum remember the previous
 * selection, and alreadySubtracted records whether txtFreq currently shows the 1.75 MHz lowered
 * carrier value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using System.Diagnostics;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmSettings : System.Windows.Forms.Form
    {
        /// <summary>
        /// Writes each of six reset-window slots only when at least one of its hours, minutes or
        /// seconds boxes has Text that differs from its Tag. Slots that are unchanged keep whatever
        /// remoteSettings already held. Slot indexes 0 to 5 are fixed to the Pre-FEC, Post-FEC,
        /// PER, error seconds, burst error seconds and PN23 box groups, in that order.
        /// </summary>
        private void GetBerResetWindow()
        {
            // The Tag is cast to string, so a Tag holding any other type throws
            // InvalidCastException. Both operands are typed string, so != compares their contents,
            // not their references.
            if ((string)txtPreFECHrs.Tag != txtPreFECHrs.Text || (string)txtPreFECMin.Tag != txtPreFECMin.Text || (string)txtPreFECSec.Tag != txtPreFECSec.Text)
            {
                // Convert.ToInt32 throws FormatException for empty or non-integer text such as
                // "1.5". TimeSpan normalises the parts: hours 1, minutes 75, seconds 0 gives
                // 02:15:00.
                remoteSettings.berResetWindow.TimeCollections[0].BerTimeObjects = new TimeSpan(Convert.ToInt32(txtPreFECHrs.Text, Types.VelnoTraCulture) , Convert.ToInt32(txtPreFECMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPreFECSec.Text, Types.VelnoTraCulture));
                // The Name is written together with the time, so a slot that is never edited keeps
                // its earlier name as well.
                remoteSettings.berResetWindow.TimeCollections[0].Name = "Pre-FEC";
            }
            if ((string)txtPostFECHrs.Tag != txtPostFECHrs.Text || (string)txtPostFECMin.Tag != txtPostFECMin.Text || (string)txtPostFECSec.Tag != txtPostFECSec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[1].BerTimeObjects = new TimeSpan(Convert.ToInt32(txtPostFECHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPostFECMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPostFECSec.Text, Types.VelnoTraCulture));
                remoteSettings.berResetWindow.TimeCollections[1].Name = "Post-FEC";
            }
            if ((string)txtPERHrs.Tag != txtPERHrs.Text || (string)txtPERMin.Tag != txtPERMin.Text || (string)txtPERSec.Tag != txtPERSec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[2].BerTimeObjects = new TimeSpan(Convert.ToInt32(txtPERHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPERMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPERSec.Text, Types.VelnoTraCulture));
                remoteSettings.berResetWindow.TimeCollections[2].Name = "P.E.R.";
            }
            if ((string)txtErrorHrs.Tag != txtErrorHrs.Text || (string)txtErrorMin.Tag != txtErrorMin.Text || (string)txtErrorSec.Tag != txtErrorSec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[3].BerTimeObjects = new TimeSpan(Convert.ToInt32(txtErrorHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtErrorMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtErrorSec.Text, Types.VelnoTraCulture));
                remoteSettings.berResetWindow.TimeCollections[3].Name = "Error Secs.";
            }
            if ((string)txtBEHrs.Tag != txtBEHrs.Text || (string)txtBEMin.Tag != txtBEMin.Text || (string)txtBESec.Tag != txtBESec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[4].BerTimeObjects = new TimeSpan(Convert.ToInt32(txtBEHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBEMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBESec.Text, Types.VelnoTraCulture));
                remoteSettings.berResetWindow.TimeCollections[4].Name = "Burst Error Secs.";
            }
            if ((string)txtPN23Hrs.Tag != txtPN23Hrs.Text || (string)txtPN23Min.Tag != txtPN23Min.Text || (string)txtPN23Sec.Tag != txtPN23Sec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[5].BerTimeObjects = new TimeSpan(Convert.ToInt32(txtPN23Hrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPN23Min.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPN23Sec.Text, Types.VelnoTraCulture));
                // This slot takes its Name from a literal string like the other slots.
                remoteSettings.berResetWindow.TimeCollections[5].Name = "PN23";
            }
            // The burst error count is checked on its own, apart from the burst error time slot,
            // so either one can change without the other.
            if ((string)txtBECount.Tag != txtBECount.Text)
            {
                remoteSettings.berResetWindow.BurstErrorCount = Convert.ToInt32(txtBECount.Text, Types.VelnoTraCulture);
            }
        }

        /// <summary>
        /// Brings localThresholds up to date for the current mode, then copies into
        /// remoteSettings.thresholds only those fields that differ between localThresholds and the
        /// cloneThresholds copy. The three arrays are indexed in parallel: k selects a collection
        /// and q selects a metric within it, with the bounds taken from cloneThresholds.
        /// </summary>
        private void GetThresholds(double measure)
        {
            //Store all changed Thresholds from local set to commit to
            //remote device.
            UpdateLocalThresholds((ModulationType)cmbMode.SelectedIndex);

            for (int k = 0; k < cloneThresholds.Length; k++)		//Cycle thru the collections that make up the device family.
            {
                for (int q = 0; q < cloneThresholds[k].thresholder.Length; q++)	//Cycle thru the metrics in the collection.
                {
                    // Enabled is copied without any offset, unlike the four limit fields below.
                    if (cloneThresholds[k].thresholder[q].Enabled != localThresholds[k].thresholder[q].Enabled)
                    {
                        remoteSettings.thresholds[k].thresholder[q].Enabled = localThresholds[k].thresholder[q].Enabled;
                    }
                    // Remote limits that were not changed are left as they are, so measure is
                    // added only to values the user actually edited.
                    if (cloneThresholds[k].thresholder[q].LowFail != localThresholds[k].thresholder[q].LowFail)
                    {
                        // The RF level row is found by comparing OptionName with the resource
                        // string, so the two must match exactly. For that row measure is added: a
                        // LowFail of -10 with measure 3 is stored as -7.
                        if (localThresholds[k].thresholder[q].OptionName == Properties.Resources.strRFLevelLabel)
                            remoteSettings.thresholds[k].thresholder[q].LowFail = localThresholds[k].thresholder[q].LowFail + measure;
                        else
                            remoteSettings.thresholds[k].thresholder[q].LowFail = localThresholds[k].thresholder[q].LowFail;  
                    }
                    if (cloneThresholds[k].thresholder[q].LowWarn != localThresholds[k].thresholder[q].LowWarn)
                    {
                        if (localThresholds[k].thresholder[q].OptionName == Properties.Resources.strRFLevelLabel)
                            remoteSettings.thresholds[k].thresholder[q].LowWarn = localThresholds[k].thresholder[q].LowWarn + measure;
                        else
                            remoteSettings.thresholds[k].thresholder[q].LowWarn = localThresholds[k].thresholder[q].LowWarn;
                    }
                    if (cloneThresholds[k].thresholder[q].UpperWarn != localThresholds[k].thresholder[q].UpperWarn)
                    {
                        if (localThresholds[k].thresholder[q].OptionName == Properties.Resources.strRFLevelLabel)
                            remoteSettings.thresholds[k].thresholder[q].UpperWarn = localThresholds[k].thresholder[q].UpperWarn + measure;
                        else
                            remoteSettings.thresholds[k].thresholder[q].UpperWarn = localThresholds[k].thresholder[q].UpperWarn;
                    }
                    if (cloneThresholds[k].thresholder[q].UpperFail != localThresholds[k].thresholder[q].UpperFail)
                    {
                        if (localThresholds[k].thresholder[q].OptionName == Properties.Resources.strRFLevelLabel)
                            remoteSettings.thresholds[k].thresholder[q].UpperFail = localThresholds[k].thresholder[q].UpperFail + measure;
                        else
                            remoteSettings.thresholds[k].thresholder[q].UpperFail = localThresholds[k].thresholder[q].UpperFail;
                    }
                }
            }
        }

        /// <summary>
        /// Test point values go to clientSettings, not remoteSettings.
        /// </summary>
        private void GetTestPointParameters()
        {
            clientSettings.TestPointModeEnabled = TestPointEnabled;
            clientSettings.TestPointOffset = TestPointOffset;
        }

        /// <summary>
        /// Stores the names shown for the selected channel plan and profile, and the log folder
        /// text exactly as typed.
        /// </summary>
        private void GetRemainingSettings()
        {
            remoteSettings.CurrentPlan = lstChannelPlan.Text;
            remoteSettings.CurrentProfile = lstProfiles.Text;
            clientSettings.LogPath = txtLogPath.Text;
        }

        /// <summary>
        /// Casting each enum member to int and back in GetLevelMeasurementUnit gives the same
        /// member again.
        /// </summary>
        const int DBMV_LEVEL = (int)LevelMeasurementUnits.dBmV;
        const int DBM_LEVEL = (int)LevelMeasurementUnits.dBm;
        const int DBUV_LEVEL = (int)LevelMeasurementUnits.dBuV;
        /// <summary>
        /// The radio buttons are tested in order and the first checked one wins. If none is
        /// checked, LimitMeasureUnits is left unchanged.
        /// </summary>
        private void GetLevelMeasurementUnit()
        {
            if (rdoDbmv.Checked)
            {
                remoteSettings.LimitMeasureUnits = (LevelMeasurementUnits)DBMV_LEVEL;
            }
            else if (rdoDbm.Checked)
            {
                remoteSettings.LimitMeasureUnits = (LevelMeasurementUnits)DBM_LEVEL;
            }
            else if (rdoDbuv.Checked)
            {
                remoteSettings.LimitMeasureUnits = (LevelMeasurementUnits)DBUV_LEVEL;
            }
        }

        /// <summary>
        /// Win32 native error codes for file not found (2) and access denied (5), checked in
        /// btnViewLogs_Click_1.
        /// </summary>
        const int ERROR_FILE_NOT_FOUND = 2;
        const int ERROR_ACCESS_DENIED = 5;
        /// <summary>
        /// The log options group is enabled exactly when the checkbox is checked, whatever its
        /// state was before.
        /// </summary>
        private void chkEnableLog_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkEnableLog.Checked)
            {
                grpLogOptions.Enabled = true;
            }
            else
            {
                grpLogOptions.Enabled = false;
            }
        }

        private void chkEnableAlarmLog_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableButtons(chkEnableAlarmLog.Checked);
        }

        /// <summary>
        /// Turns the alarm interval and store combos and the CheckEnabled state of every alarm
        /// metric control on or off together.
        /// </summary>
        private void EnableButtons(bool enabled)
        {
            cmbAlarmInterval.Enabled = enabled;
            cmbStoreAlarmLog.Enabled = enabled;
            v4tRFLevel.CheckEnabled = enabled;
            v4tPilotLevel.CheckEnabled = enabled;
            v2uEVM.CheckEnabled = enabled;
            v2lMER.CheckEnabled = enabled;
            v2lMargin.CheckEnabled = enabled;
            v2vPreFEC.CheckEnabled = enabled;
            v2vPostFEC.CheckEnabled = enabled;
            v2uPER.CheckEnabled = enabled;
            v2uErrorSec.CheckEnabled = enabled;
            v2uBurstErrorSec.CheckEnabled = enabled;
            v2vPN23.CheckEnabled = enabled;
        }

        /// <summary>
        /// The folder dialog opens at the current log path. Cancelling leaves txtLogPath unchanged.
        /// </summary>
        private void btnSetPath_Click(object sender, System.EventArgs e)
        {
            fbdLogPath.SelectedPath = txtLogPath.Text;
            if (fbdLogPath.ShowDialog() == DialogResult.OK)
            {
                txtLogPath.Text = fbdLogPath.SelectedPath;
            }
        }

        /// <summary>
        /// Hands the text of txtLogPath to Process.Start. Only Win32Exception is caught: codes 2
        /// and 5 show a message, and any other native code is ignored without a message. An empty
        /// path makes Start throw InvalidOperationException, which is not caught.
        /// </summary>
        private void btnViewLogs_Click_1(object sender, System.EventArgs e)
        {
            Process p = new Process();
            try
            {
                p.StartInfo.FileName = txtLogPath.Text;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
            }
            catch (Win32Exception ex)
            {
                if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                {
                    MessageBox.Show("The path to the file was not found.", "Path Not Found", MessageBoxButtons.OK);
                }
                else if (ex.NativeErrorCode == ERROR_ACCESS_DENIED)
                {
                    MessageBox.Show("You do not have access to this file. Check with your administrator.", "Access Denied", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Runs only for a single selection. UpdateChannel runs before DisplayChannel, and
        /// prevChanNum is assigned last, so the update still sees the previously selected channel's
        /// index. With several channels selected, the description and frequency boxes are disabled.
        /// With none selected, only the QAM group visibility is refreshed.
        /// </summary>
        private void lstChannel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lstChannel.SelectedIndices.Count == 1)
            {
                txtChanDesc.Enabled = true;
                txtFreq.Enabled = true;
                UpdateChannel();
                // Cleared before DisplayChannel so that an NTSC channel's stored frequency is
                // shown lowered by 1.75 MHz, instead of being skipped as if already adjusted.
                alreadySubtracted = false;
                DisplayChannel();
                prevChanNum = lstChannel.SelectedIndex; 
            }
            else if (lstChannel.SelectedIndices.Count > 1)
            {
                txtChanDesc.Enabled = false;
                txtFreq.Enabled = false;
			}
			updateGrpQam();
        }

        /// <summary>
        /// Returns true only for QAM64C and QAM256C. Any exception, such as the
        /// NullReferenceException from having no selected item, is swallowed and false is returned.
        /// </summary>
        private bool IsAnnexC()
        {
            bool m = false;
            try
            {
                switch (DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()))
                {
                    case ModulationType.QAM64C:
                    case ModulationType.QAM256C:
                        m = true;
                        break;
                }
            }
            catch
            { 
            }
            return m;
        }

        /// <summary>
        /// Same pattern as IsAnnexC, using DemodModeManager.IsQamA. A missing selection or any
        /// failure gives false.
        /// </summary>
        private bool IsAnnexA()
        {
            bool m = false;
            try
            {
                m = DemodModeManager.IsQamA(DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()));
            }
            catch
            { 
            }
            return m;
        }

        /// <summary>
        /// Tests a given mode, independent of any control, and is used by IsQamSelected.
        /// </summary>
        private bool IsAnnexAOrC(ModulationType modType)
        {
            return DemodModeManager.IsQamA(modType) || modType == ModulationType.QAM64C || modType == ModulationType.QAM256C;
        }

        /// <summary>
        /// Returns false unless the device is QAM_LAB or QAM_FIELD and a mode is selected. The
        /// SelectedIndex test keeps SelectedItem non-null. There is no try block, so exceptions
        /// from GetEnum propagate.
        /// </summary>
        private bool IsQamSelected()
        {
            if ((device.DeviceModel != DemodType.QAM_LAB && device.DeviceModel != DemodType.QAM_FIELD) || 
                   (cmbModType.SelectedIndex < 0))
                return false;

            return IsAnnexAOrC(DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()));
        }

        /// <summary>
        /// Order matters here. The edits to the current channel are stored first. Then the outgoing
        /// plan is saved under prevChanPlan while cPlan still holds its channels. Only after that
        /// are prevChanPlan and cPlan switched to the newly selected plan.
        /// </summary>
        private void lstChannelPlan_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            UpdateChannel();

            if (savePlan && !createPlan && prevChanPlan != null)            //Save any changes before loading a new plan.
            {
                // savePlan stays true when SaveChannelPlan returns false, so the save is tried
                // again on the next plan change.
                savePlan = !SaveChannelPlan(prevChanPlan, true);
            }
            prevChanPlan = lstChannelPlan.Text;

            LoadChannelPlan(lstChannelPlan.Text);
            DisplayChannel();

            // createPlan suppresses the save for the one selection change that follows
            // btnCreatePlan_Click. That handler has already saved the previous plan and then
            // called DeSerializeDefaultPlan on cPlan. savePlan stays true, so the new plan is
            // saved on a later change.
            createPlan = false;
            channelPlanChanged = true;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows the QAM group only while IsQamSelected is true.
        /// </summary>
        private void updateGrpQam()
        {
            grpQam.Visible = IsQamSelected();
		}

        /// <summary>
        /// Besides the frequency conversion, it refreshes the settings, sets CNEnabled and shows
        /// grpCNFreq only while NTSC is the selected mode.
        /// </summary>
        private void cmbModType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateSettings();

            // ATSCCNR shows frequencies as carrier frequency rather than center frequency.
            // Switching to it or away from it moves the displayed value by 1.75 MHz exactly once,
            // tracked by alreadySubtracted.
            // Matched by mode, since GetIndex gives 0 for a mode the device lacks.
            if (cmbModType.SelectedItem != null && DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()) == ModulationType.NTSC)
            {
                CNEnabled = true;
                //The Carrier Frequency is equal to the Center Frequency - 1.75MHz.
                if (!alreadySubtracted)
                {
                    txtFreq.Text = (Convert.ToDouble(txtFreq.Text, Types.VelnoTraCulture) - 1.75).ToString("##0.000", Types.VelnoTraCulture);
                    alreadySubtracted = true;
                    lblFreq.Text = "Carrier Frequency (MHz):";
                }	
            }
            else if (cmbModType.SelectedIndex != -1)
            {
                CNEnabled = DemodModeManager.GetEnum(cmbModType.SelectedText) == ModulationType.NTSC;
                if (alreadySubtracted == true)
                {
                    // This reverses the earlier subtraction, so 55.250 returns to 57.000. Adding
                    // only while alreadySubtracted is true keeps repeated mode changes from
                    // shifting the value more than once.
                    txtFreq.Text = (Convert.ToDouble(txtFreq.Text, Types.VelnoTraCulture) + 1.75).ToString("##0.000", Types.VelnoTraCulture);
                    alreadySubtracted = false;
                    lblFreq.Text = "Center Frequency (MHz):";
                }
            }

            // With no selected item, for example after a plan or channel deletion sets
            // SelectedIndex to -1, the NTSC-only group is hidden.
            if (cmbModType.SelectedItem != null)
                grpCNFreq.Visible = (DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()) == ModulationType.NTSC);
            else
                grpCNFreq.Visible = false;

            updateGrpQam();
		}

        /// <summary>
        /// savePlan is cleared only when SaveChannelPlan reports success.
        /// </summary>
        private void btnSavePlan_Click(object sender, System.EventArgs e)
        {
            savePlan = !SaveChannelPlan(lstChannelPlan.Text, false);
        }

        /// <summary>
        /// Before creating anything, it saves pending edits to the current plan. The return value
        /// of that save is ignored, so savePlan is not changed there.
        /// </summary>
        private void btnCreatePlan_Click(object sender, System.EventArgs e)
        {
            if (savePlan)
            {
                SaveChannelPlan(lstChannelPlan.SelectedItem.ToString(), true);
            }

            dlgChannelPlan dlgCP = new dlgChannelPlan();
            // Device models not listed leave SettingsMode at the dialog's own value.
            switch (device.DeviceModel)
            {
                case DemodType.TVM:
                case DemodType.TVM8:
                    dlgCP.SettingsMode = DeviceFamily.TVM;
                    break;

                case DemodType.Galaxy:
                    dlgCP.SettingsMode = DeviceFamily.Galaxy;
                    break;

                case DemodType.QAM_LAB:
                    dlgCP.SettingsMode = DeviceFamily.QAM_LAB;
                    break;

                case DemodType.QAM_FIELD:
                    dlgCP.SettingsMode = DeviceFamily.QAM_FIELD;
                    break;
            }
            dlgCP.RemoteIO = remoteIO;
            dlgCP.DefaultPlanDirectory = cPlan.DefaultDir;
            dlgCP.ShowDialog();
            if (dlgCP.DialogResult == DialogResult.OK)
            {
                // The band follows the template plan's name: "HRC Cable" gives CABLE_HRC, while
                // "Broadcast" and any unrecognised name give ANTENNA.
                ChannelBand newBand = ChannelBand.ANTENNA;
                if (dlgCP.PlanName == "FCC Cable")
                {
                    newBand = ChannelBand.CABLE;
                }
                else if (dlgCP.PlanName == "HRC Cable")
                {
                    newBand = ChannelBand.CABLE_HRC;
                }
                else if (dlgCP.PlanName == "IRC Cable")
                {
                    newBand = ChannelBand.CABLE_IRC;
                }
                else if (dlgCP.PlanName == "Broadcast")
                {
                    newBand = ChannelBand.ANTENNA;
                }
                // Both flags are set before the new plan is selected. createPlan makes the
                // selection handler skip its save, and savePlan marks the new plan as unsaved.
                createPlan = true;
                savePlan = true;
                // The template plan's contents are written to a new file named after the new plan,
                // with its Template set to the chosen band.
                cPlan.DeSerializeDefaultPlan(dlgCP.PlanName + CPext);
                cPlan.Template = newBand;
                cPlan.SerializeCollection(dlgCP.NewPlan + CPext);
                RedisplayList("plans");

                // Setting SelectedItem raises lstChannelPlan_SelectedIndexChanged, which loads the
                // new file and clears createPlan.
                if (lstChannelPlan.Items.Count > 0)
                {
                    EmptyChannelPlanListToggle(true);
                    lstChannelPlan.SelectedItem = dlgCP.NewPlan;
                }
            }
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            DialogResult dlgResult = MessageBox.Show("Are you sure you want to remove this?", "Delete Channel Plan", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (dlgResult == DialogResult.OK)
            {
                // Uses the same path layout as ListChannelPlans and btnChangeName_Click:
                // DefaultDir, a backslash, CPPath, the plan name and CPext.
                remoteIO.DeleteFile(cPlan.DefaultDir + "\\" + Solvelix.Products.VelnoTra.Settings.Types.CPPath + lstChannelPlan.Text + CPext);
                // Cleared before the reselection below. prevChanPlan still holds the deleted name,
                // so without this the selection handler would call SaveChannelPlan for the deleted
                // plan.
                savePlan = false;
                RedisplayList("plans");

                // When no plans remain, the current plan name and the channel fields are blanked.
                // Otherwise selecting index 0 loads the first remaining plan through the selection
                // handler.
                if (lstChannelPlan.Items.Count <= 0)
                {
                    remoteSettings.CurrentPlan = "";
                    lstChannel.Items.Clear();
                    txtFreq.Text = "";
                    cmbModType.SelectedIndex = -1;
                    EmptyChannelPlanListToggle(false);
                }
                else
                    lstChannelPlan.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Renames the current plan file through remoteIO, then reselects the plan under its new
        /// name.
        /// </summary>
        private void btnChangeName_Click(object sender, System.EventArgs e)
        {
            dlgEditPlan editPlan = new dlgEditPlan();
            editPlan.CurrentPlan = lstChannelPlan.Text;
            editPlan.Text = "Change Channel Plan Name";
            editPlan.ShowDialog();
            if (editPlan.DialogResult == DialogResult.OK)
            {
                string fullNamePath = cPlan.DefaultDir + "\\" + Solvelix.Products.VelnoTra.Settings.Types.CPPath + lstChannelPlan.Text + CPext;
                string newNamePath = cPlan.DefaultDir + "\\" + Solvelix.Products.VelnoTra.Settings.Types.CPPath + editPlan.ChangePlan + CPext;
                if (!remoteIO.FileExists(fullNamePath))			//Save before renaming (just in case).
                    remoteIO.Create(fullNamePath);
                if (remoteIO.FileExists(newNamePath))			//Delete old file (if already existed) before 
                    remoteIO.DeleteFile(newNamePath);           //MOVE or else you'll get an exception.
                remoteIO.Move(fullNamePath, newNamePath);       //Rename it.
                // Pending edits are saved under the new name when the renamed item is selected.
                prevChanPlan = editPlan.ChangePlan.ToString(Types.VelnoTraCulture);
                // The list is rebuilt from the files now present, and selecting the new name
                // raises the plan selection handler.
                RedisplayList("plans");
                lstChannelPlan.SelectedItem = editPlan.ChangePlan.ToString(Types.VelnoTraCulture);
            }
        }

        private void btnAddChan_Click(object sender, System.EventArgs e)
        {
            dlgAdd dlgA = new dlgAdd(device);
            dlgA.ChannelBand = cPlan.Template;
            dlgA.ShowDialog();
            if (dlgA.DialogResult == DialogResult.OK)
            {
                ModulationType curType = ModulationType.NTSC;
                // NewType is an index into the modes available for this device model. The NTSC
                // value above is always replaced.
                curType = DemodModeManager.GetAvailableModTypes(device.DeviceModel)[(dlgA.NewType)];

                int newBand = dlgA.NewBand;
                switch (newBand)
                {
                    case 0:		//8MHz
                        newBand = 8;
                        break;
                    case 1:		//7MHz
                        newBand = 7;
                        break;
                    default:	//6MHz
                        newBand = 6;
                        break;
                }

                // The byte bandwidth of 6, 7 or 8 is later shown by DisplayChannel as combo index
                // 0, 1 or 2, by subtracting 6.
                cPlan.Add(new DemodChannel(curType, dlgA.NewChannel, dlgA.NewFreq, dlgA.NewDesc,
                          dlgA.DifferentialDecoder, (byte)newBand, dlgA.SymbolRate));
                // Sorting can move channels to other indexes, so prevChanNum is reset to -1
                // instead of pointing at the wrong entry.
                cPlan = ChannelPlan.SortChannels(cPlan);
                prevChanNum = -1;
                RedisplayList("channels");
                savePlan = true;
                channelPlanChanged = true;

                CNEnabled = (DemodModeManager.GetEnum(cmbModType.SelectedText) == ModulationType.NTSC);
                grpQam.Visible = IsQamSelected();
            }
        }

        /// <summary>
        /// Removes the selected channels from cPlan, rebuilds the list and selects the first
        /// remaining channel. If none remain, it blanks the fields.
        /// </summary>
        private void btnRemoveChan_Click(object sender, System.EventArgs e)
        {
            DialogResult result = MessageBox.Show("Delete Selected Channel(s)?", "Delete Channel",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (result == DialogResult.OK)
            {
                for (int i = 0; i < lstChannel.SelectedIndices.Count; i++)
                {
                    // SelectedIndices are read in ascending order from the list, which is not
                    // changed until later. Each earlier removal shifts later entries down by one,
                    // so i is subtracted. With 2 and 5 selected, entry 2 is removed first, then
                    // entry 4, which was originally entry 5.
                    cPlan.RemoveAt(lstChannel.SelectedIndices[i] - i);
                }
                lstChannel.Items.Clear();
                prevChanNum = -1;

                for (int c = 0; c < cPlan.Count; c++)
                {
                    lstChannel.Items.Add(cPlan[c].ChannelNumber);
                }
                if (lstChannel.Items.Count != 0)
                {
                    // Selecting index 0 raises lstChannel_SelectedIndexChanged, which calls
                    // UpdateChannel while prevChanNum is -1 and then displays the channel.
                    lstChannel.SelectedIndex = 0;
                }
                else
                {
                    txtChanDesc.Text = "";
                    txtFreq.Text = "";
                    cmbModType.SelectedIndex = -1;
                }
                savePlan = true;
                channelPlanChanged = true;

                CNEnabled = (DemodModeManager.GetEnum(cmbModType.SelectedText) == ModulationType.NTSC);
                grpQam.Visible = IsQamSelected();
            }

        }

        /// <summary>
        /// Lists the plan folder through remoteIO. It adds each file's name without its extension
        /// to both the channel plan list and the profile plan list.
        /// </summary>
        private void ListChannelPlans()
        {
            string path = cPlan.DefaultDir + "\\" + Solvelix.Products.VelnoTra.Settings.Types.CPPath;
            string[] files = remoteIO.ListFiles(path);

            lstProfilePlan.Items.Clear();

            if (files.Length > 0)
            {
                for (int k = 0; k <= files.GetUpperBound(0); k++)
                {
                    // GetExtension returns the extension with its leading dot, and the comparison
                    // is exact and case-sensitive. A file matches only when its extension is
                    // written exactly like CPext.
                    if (System.IO.Path.GetExtension(files[k]) == CPext)
                    {
                        lstChannelPlan.Items.Add(System.IO.Path.GetFileNameWithoutExtension(files[k]));
                        lstProfilePlan.Items.Add(System.IO.Path.GetFileNameWithoutExtension(files[k]));
                    }
                }
            }
        }

        private void LoadChannelPlan(string filename)
        {
            if (filename != CPext || filename.Length > 0)
            {
                // The channel list holds channel numbers at the same indexes as cPlan, which
                // DisplayChannel depends on.
                lstChannel.Items.Clear();

                cPlan.DeSerializeCollection(filename + CPext);
                prevChanNum = -1;

                for (int c = 0; c < cPlan.Count; c++)
                {
                    lstChannel.Items.Add(cPlan[c].ChannelNumber);
                }
                // Selecting the first channel raises lstChannel_SelectedIndexChanged, which shows
                // that channel. If the plan has no channels, the channel fields are cleared
                // instead.
                if (lstChannel.Items.Count != 0 && lstChannel.SelectedIndex < 0)
                {
                    lstChannel.SelectedIndex = 0;
                }
                else
                {
                    txtChanDesc.Text = "";
                    txtFreq.Text = "";
                    txtNoiseFloor.Text = "";
                    cmbModType.SelectedIndex = -1;
                }

                CNEnabled = (DemodModeManager.GetEnum(cmbModType.SelectedText) == ModulationType.NTSC);
            }

            // Runs whether or not a plan was loaded, so the QAM group always matches the current
            // mode.
            updateGrpQam();
        }


        /// <summary>
        /// The three inhibit flags stay true only while this method fills the controls, and are
        /// cleared at its end.
        /// </summary>
        private void DisplayChannel()
        {
            m_InhibitSymbolChange = true;
            m_InhibitBandwidthChange = true;
            m_DisableUpdate = true;
            if (lstChannel.SelectedIndex != -1)
            {
                txtChanDesc.Text = cPlan[lstChannel.SelectedIndex].Description;
                // Frequency is divided by one million for the MHz display: 57000000 becomes
                // 57.000.
                double dFreq = cPlan[lstChannel.SelectedIndex].Frequency / 1000000.0;

                if (cPlan[lstChannel.SelectedIndex].ModulationType == ModulationType.NTSC)
                {
                    // Subtracts only when no subtraction is recorded. Because alreadySubtracted is
                    // then true, the cmbModType handler raised below does not subtract a second
                    // time.
                    if (alreadySubtracted == false)
                    {
                        txtFreq.Text = (dFreq - 1.75).ToString("##0.000", Types.VelnoTraCulture);
                        alreadySubtracted = true;
                    }
					lblFreq.Text = "Carrier Frequency (MHz):";
					
                }
                else
                {
                    txtFreq.Text = dFreq.ToString("##0.000", Types.VelnoTraCulture);
                    lblFreq.Text = "Center Frequency (MHz):";
                }

                // The noise floor comes from the plan-level CarrierSignal, not from the selected
                // channel, and is scaled the same way as the frequency.
                double noise = cPlan.CarrierSignal / 1000000.0;
                txtNoiseFloor.Text = noise.ToString("##0.000", Types.VelnoTraCulture);
                // Setting SelectedItem raises cmbModType_SelectedIndexChanged when the mode
                // changes. That handler also updates the CN and QAM group visibility.
                cmbModType.SelectedItem = DemodModeManager.GetName(cPlan[lstChannel.SelectedIndex].ModulationType);

                if (IsQamSelected())
                {
                    cmbDifferentialDecoder.SelectedIndex = (int)cPlan[lstChannel.SelectedIndex].DifferentialDecoder;
                    // Bandwidths 6, 7 and 8 map to combo indexes 0, 1 and 2. For example, 8 gives
                    // index 2.
                    cmbChannelWidth.SelectedIndex = (int)cPlan[lstChannel.SelectedIndex].ChannelBandwidth - 6;
                    // NumericUpDown throws ArgumentOutOfRangeException if the stored rate lies
                    // outside its Minimum and Maximum.
                    spnSymbolRate.Value = (decimal)cPlan[lstChannel.SelectedIndex].SymbolRate;
                }
            }
            m_DisableUpdate = false;
            m_InhibitSymbolChange = false;
            m_InhibitBandwidthChange = false;
        }
    }
}
