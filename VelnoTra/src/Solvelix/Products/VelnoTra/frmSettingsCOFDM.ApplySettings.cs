/*
 * Moves settings between the stored settings objects and this settings form, and manages channel
 * plans and log options from the form. The Set methods fill controls from a settings object or
 * from the threshold set of the selected mode. ApplyChanges runs the Get methods in a fixed order.
 * Each Get method compares a control's Tag with its current value and writes only the values that
 * differ into remoteSettings or clientSettings, then saves remoteSettings under the device's
 * serial. The event handlers share the savePlan, createPlan and prevChanPlan flags, so that plan
 * edits are saved under the right name when the selected plan changes, is created, deleted or
 * renamed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Solvelix.Products.VelnoTra.Settings;
using System.ComponentModel;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.Products.VelnoTra.Properties;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmSettingsCOFDM : Form
    {
        /// <summary>
        /// Fills the eight threshold controls from the localThresholds entry of the mode named in
        /// cmbMode, mapped to an index by BroadcastToIndex. The thresholder slots used are 0 RF
        /// level, 2 EVM, 3 MER, 4 margin, 5 pre-FEC, 6 post-FEC, 7 SER and 8 error seconds; slot 1
        /// is not shown here.
        /// </summary>
        private void SetThresholds()
        {
            this.v4tRFLevel.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[0].Enabled;
            // Values are formatted with VelnoTraCulture so they parse back the same way whatever
            // the machine's regional settings are.
            this.v4tRFLevel.Low = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[0].LowFail.ToString(VelnoTraCulture);
            this.v4tRFLevel.LowWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[0].LowWarn.ToString(VelnoTraCulture);
            this.v4tRFLevel.HighWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[0].UpperWarn.ToString(VelnoTraCulture);
            this.v4tRFLevel.High = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[0].UpperFail.ToString(VelnoTraCulture);
            // EVM, SER and error-seconds controls take only the upper limits, and MER and margin
            // below take only the lower ones; the other limits of those slots are left out of the
            // UI.
            this.v2uEVM.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[2].Enabled;
            this.v2uEVM.HighWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[2].UpperWarn.ToString(VelnoTraCulture);
            this.v2uEVM.High = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[2].UpperFail.ToString(VelnoTraCulture);

            this.v2lMER.Enable = this.localThresholds[this.BroadcastToIndex(cmbMode.Text)].thresholder[3].Enabled;
            this.v2lMER.Low = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[3].LowFail.ToString(VelnoTraCulture);
            this.v2lMER.LowWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[3].LowWarn.ToString(VelnoTraCulture);
            this.v2lMargin.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[4].Enabled;
            this.v2lMargin.Low = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[4].LowFail.ToString(VelnoTraCulture);
            this.v2lMargin.LowWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[4].LowWarn.ToString(VelnoTraCulture);

            this.v2vPreFEC.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[5].Enabled;
            // The pre-FEC control has two high pairs, so all four stored limits are used: LowFail
            // goes to HighWarn1, LowWarn to HighWarn2, UpperWarn to High1 and UpperFail to High2.
            this.v2vPreFEC.HighWarn1 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[5].LowFail.ToString(VelnoTraCulture);
            this.v2vPreFEC.HighWarn2 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[5].LowWarn.ToString(VelnoTraCulture);
            this.v2vPreFEC.High1 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[5].UpperWarn.ToString(VelnoTraCulture);
            this.v2vPreFEC.High2 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[5].UpperFail.ToString(VelnoTraCulture);
            // Post-FEC uses the same four-way mapping as pre-FEC, on slot 6.
            this.v2vPostFEC.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[6].Enabled;
            this.v2vPostFEC.HighWarn1 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[6].LowFail.ToString(VelnoTraCulture);
            this.v2vPostFEC.HighWarn2 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[6].LowWarn.ToString(VelnoTraCulture);
            this.v2vPostFEC.High1 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[6].UpperWarn.ToString(VelnoTraCulture);
            this.v2vPostFEC.High2 = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[6].UpperFail.ToString(VelnoTraCulture);
            this.v2uSER.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[7].Enabled;
            this.v2uSER.HighWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[7].UpperWarn.ToString(VelnoTraCulture);
            this.v2uSER.High = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[7].UpperFail.ToString(VelnoTraCulture);
            this.v2uErrorSec.Enable = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[8].Enabled;
            this.v2uErrorSec.HighWarn = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[8].UpperWarn.ToString(VelnoTraCulture);
            this.v2uErrorSec.High = this.localThresholds[this.BroadcastToIndex(this.cmbMode.Text)].thresholder[8].UpperFail.ToString(VelnoTraCulture);
        }

        /// <summary>
        /// Loads the profile before selecting it in lstProfiles, so the list shows the profile
        /// whose data is already loaded.
        /// </summary>
        private void SetAutoInspectProfile(MasterSettings cs)
        {
            LoadProfile(cs.CurrentProfile);
            this.lstProfiles.SelectedItem = cs.CurrentProfile;
        }

        private void SetCurrentLogPath(ClientSettings cs)
        {
            this.txtLogPath.Text = cs.LogPath;
        }

        /// <summary>
        /// If LimitMeasureUnits matches none of the three units, no radio button is changed and the
        /// previous choice stays checked.
        /// </summary>
        private void SetLevelMeasurementUnit(MasterSettings cs)
        {
            if (cs.LimitMeasureUnits == LevelMeasurementUnits.dBmV)
            {
                this.rdoDbmv.Checked = true;
            }
            else if (cs.LimitMeasureUnits == LevelMeasurementUnits.dBm)
            {
                this.rdoDbm.Checked = true;
            }
            else if (cs.LimitMeasureUnits == LevelMeasurementUnits.dBuV)
            {
                this.rdoDbuv.Checked = true;
            }
        }

        /// <summary>
        /// Stores both values first and then calls UpdateTestPointParametersUI, so the UI refresh
        /// reads the new values.
        /// </summary>
        private void SetTestPointParameters(ClientSettings clientSettings)
        {
            TestPointEnabled = clientSettings.TestPointModeEnabled;
            TestPointOffset = clientSettings.TestPointOffset;
            UpdateTestPointParametersUI();
        }

        /// <summary>
        /// Gathers every section in order, then writes remoteSettings to disk. Threshold limits are
        /// written only when one of the three unit buttons is checked, because GetThresholds is
        /// called only inside those branches.
        /// </summary>
        private void ApplyChanges()
        {
            GetAlarmSettings();
            GetLogSettings();
            // Convert.ToInt32 throws here on non-numeric text in any reset-window box. The user is
            // told, and the remaining settings are still written.
            try
            {
                // Earlier reset windows already written stay written if a later box fails to
                // parse. The windows after it are skipped.
                GetBerResetWindow();
            }
            catch (FormatException)
            {
                MessageBox.Show("A reset window value is not a valid number and was not changed.", "Invalid Reset Window", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            GetTestPointParameters();
            // The RF level offset depends on the unit shown. dBmV adds 0, so typed values are
            // stored as they are. dBuV adds the negated RFLevel.MEASURE_DBUV, which subtracts that
            // constant from each changed RF limit.
            if (this.rdoDbmv.Checked)
            {
                GetThresholds(0);
            }
            else if (this.rdoDbuv.Checked)
            {
                GetThresholds(-RFLevel.MEASURE_DBUV);
            }
            else if (this.rdoDbm.Checked)
            {
                // For dBm the offset depends on the device impedance: MEASURE_75OHM for 75-ohm
                // devices, MEASURE_50OHM for all others.
                if (remoteSettings.DeviceOhm == DeviceOhm.Device75Ohm)
                {
                    GetThresholds(RFLevel.MEASURE_75OHM);
                }
                else
                {
                    GetThresholds(RFLevel.MEASURE_50OHM);
                }
            }
            GetRemainingSettings();
            // Called after GetThresholds, so the stored unit and the offset applied to the RF
            // limits come from the same radio button.
            GetLevelMeasurementUnit();
            
            GetAdditionalDeviceSettings();
            // Without a device nothing is written to disk. The changes stay only in the in-memory
            // settings objects.
            if (device != null)
            {
                // Each device has its own folder named by its serial under the settings directory;
                // the file is "settings" plus M2ext.
                string path = SettingsManager.SettingsDirectory + "\\" + device.DeviceSerial;
                try
                {
                    // A failure to save is reported to the user.
                    remoteSettings.SerializeCollection(path, "settings" + Types.M2ext);
                }
                catch
                {
                    // Any exception from serialization is caught here, so a failed save does not
                    // close or break the form.
                    MessageBox.Show("The device settings could not be saved.", "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Each combo's Tag must hold a boxed int, and only combos whose index differs from that
        /// Tag are copied into board1077Settings. For most combos index 0 means HardwareDefault and
        /// index n maps to enum value n-1, so index 3 gives enum value 2.
        /// </summary>
        private void GetAdditionalDeviceSettings()
        {
            bool isChanged = false;
            if (((int)cmbTransmission.Tag) != cmbTransmission.SelectedIndex)
            {
                isChanged = true;
                if (cmbTransmission.SelectedIndex == 0)
                {
                    board1077Settings.Fft = Solvelix.Products.VelnoTra.Settings.Types.Fft.HardwareDefault;
                }
                else
                {
                    board1077Settings.Fft = (Solvelix.Products.VelnoTra.Settings.Types.Fft)(cmbTransmission.SelectedIndex - 1);
                }
            }
            if (((int)cmbGuardInterval.Tag) != cmbGuardInterval.SelectedIndex)
            {
                isChanged = true;
                if (cmbGuardInterval.SelectedIndex == 0)
                {
                    board1077Settings.GuardInterval = Solvelix.Products.VelnoTra.Settings.Types.Guard.HardwareDefault;
                }
                else
                {
                    board1077Settings.GuardInterval = (Solvelix.Products.VelnoTra.Settings.Types.Guard)(cmbGuardInterval.SelectedIndex - 1);
                }
            }
            // Constellation uses an explicit mapping: 1 QPSK, 2 QAM16, 3 QAM64. Any other index, 0
            // included, selects HardwareDefault.
            if (((int)cmbConstellation.Tag) != cmbConstellation.SelectedIndex)
            {
                isChanged = true;
                if (cmbConstellation.SelectedIndex == 1)
                {
                    board1077Settings.Constellation = Solvelix.Products.VelnoTra.Settings.Types.Constellation.QPSK;
                }
                else if (cmbConstellation.SelectedIndex == 2)
                {
                    board1077Settings.Constellation = Solvelix.Products.VelnoTra.Settings.Types.Constellation.QAM16;
                }
                else if (cmbConstellation.SelectedIndex == 3)
                {
                    board1077Settings.Constellation = Solvelix.Products.VelnoTra.Settings.Types.Constellation.QAM64;
                }
                else
                {
                    board1077Settings.Constellation = Solvelix.Products.VelnoTra.Settings.Types.Constellation.HardwareDefault;
                }
            }
            if (((int)cmbCodeRate.Tag) != cmbCodeRate.SelectedIndex)
            {
                isChanged = true;
                if (cmbCodeRate.SelectedIndex == 0)
                {
                    board1077Settings.CodeRate = Solvelix.Products.VelnoTra.Settings.Types.Coderate.HardwareDefault;
                }
                else
                {
                    board1077Settings.CodeRate = (Solvelix.Products.VelnoTra.Settings.Types.Coderate)(cmbCodeRate.SelectedIndex - 1);
                }
            }
            if (((int)cmbHierarchy.Tag) != cmbHierarchy.SelectedIndex)
            {
                isChanged = true;
                if (cmbHierarchy.SelectedIndex == 0)
                {
                    board1077Settings.Hierarchy = Solvelix.Products.VelnoTra.Settings.Types.Hierarchy.HardwareDefault;
                }
                else
                {
                    board1077Settings.Hierarchy = (Solvelix.Products.VelnoTra.Settings.Types.Hierarchy)(cmbHierarchy.SelectedIndex - 1);
                }
            }
            if (((int)cmbMirroring.Tag) != cmbMirroring.SelectedIndex)
            {
                isChanged = true;
                if (cmbMirroring.SelectedIndex == 0)
                {
                    board1077Settings.Mirror = Solvelix.Products.VelnoTra.Settings.Types.Mirror.HardwareDefault;
                }
                else
                {
                    board1077Settings.Mirror = (Solvelix.Products.VelnoTra.Settings.Types.Mirror)(cmbMirroring.SelectedIndex - 1);
                }
            }
            // board1077Settings is handed to remoteSettings only when at least one combo changed,
            // so untouched device settings are not reassigned.
            if (isChanged) { remoteSettings.DeviceSettings = board1077Settings; }
        }

        /// <summary>
        /// Copies alarm options whose control differs from its Tag. The two combos are skipped
        /// while disabled, and EnableButtons disables them when alarm logging is unchecked, so
        /// their stored intervals stay unchanged then. Their SelectedValue must be a TimeSpan.
        /// </summary>
        private void GetAlarmSettings()
        {
            if ((bool)chkEnableAlarmLog.Tag != chkEnableAlarmLog.Checked)
            {
                remoteSettings.alarmSettings.Enabled = chkEnableAlarmLog.Checked;
            }

            if ((int)cmbStoreAlarmLog.Tag != cmbStoreAlarmLog.SelectedIndex && cmbStoreAlarmLog.Enabled)
            {
                remoteSettings.alarmSettings.StoreFor = (TimeSpan)cmbStoreAlarmLog.SelectedValue;
            }
            if ((int)cmbAlarmInterval.Tag != cmbAlarmInterval.SelectedIndex && cmbAlarmInterval.Enabled)
            {
                remoteSettings.alarmSettings.Interval = (TimeSpan)cmbAlarmInterval.SelectedValue;
            }
        }

        /// <summary>
        /// Each log checkbox owns a fixed LogSettingsObj slot: RF 0, MER 2, margin 3, EVM 4, SER 5,
        /// error 6, pre-FEC 8, post-FEC 9. When a checkbox changed, its caption is stored as the
        /// slot's Name along with the checked state.
        /// </summary>
        private void GetLogSettings()
        {
            if ((bool)chkEnableLog.Tag != chkEnableLog.Checked)
            {
                remoteSettings.logSettings.LogEnabled = chkEnableLog.Checked;
            }

            if ((bool)chkLogRF.Tag != chkLogRF.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[0].Name = chkLogRF.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[0].Enabled = chkLogRF.Checked;
            }
            if ((bool)chkLogMER.Tag != chkLogMER.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[2].Name = chkLogMER.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[2].Enabled = chkLogMER.Checked;
            }
            if ((bool)chkLogMargin.Tag != chkLogMargin.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[3].Name = chkLogMargin.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[3].Enabled = chkLogMargin.Checked;
            }
            if ((bool)chkLogEVM.Tag != chkLogEVM.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[4].Name = chkLogEVM.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[4].Enabled = chkLogEVM.Checked;
            }
            if ((bool)chkLogSER.Tag != chkLogSER.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[5].Name = chkLogSER.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[5].Enabled = chkLogSER.Checked;
            }

            if ((bool)chkLogError.Tag != chkLogError.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[6].Name = chkLogError.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[6].Enabled = chkLogError.Checked;
            }
            if ((bool)chkLogPre.Tag != chkLogPre.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[8].Name = chkLogPre.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[8].Enabled = chkLogPre.Checked;
            }
            if ((bool)chkLogPost.Tag != chkLogPost.Checked)
            {
                remoteSettings.logSettings.LogSettingsObj[9].Name = chkLogPost.Text.ToString(VelnoTraCulture);
                remoteSettings.logSettings.LogSettingsObj[9].Enabled = chkLogPost.Checked;
            }
            // Like the alarm combos, both log combos are written only while enabled and only if
            // their index differs from the Tag.
            if ((int)cmbLogInterval.Tag != cmbLogInterval.SelectedIndex && cmbLogInterval.Enabled)
            {
                remoteSettings.logSettings.LogInterval = (TimeSpan)cmbLogInterval.SelectedValue;
            }

            if ((int)cmbLogStore.Tag != cmbLogStore.SelectedIndex && cmbLogStore.Enabled)
            {
                remoteSettings.logSettings.LogStoreFor = (TimeSpan)cmbLogStore.SelectedValue;
            }
        }

        /// <summary>
        /// Rebuilds a reset window when any of its hour, minute or second boxes differs from its
        /// string Tag. All three boxes are then parsed with Convert.ToInt32, so one edited box
        /// makes the other two be parsed too.
        /// </summary>
        private void GetBerResetWindow()
        {
            if ((string)txtPreFECHrs.Tag != txtPreFECHrs.Text || (string)txtPreFECMin.Tag != txtPreFECMin.Text || (string)txtPreFECSec.Tag != txtPreFECSec.Text)
            {
                // TimeSpan normalises the parts, so 0 hours, 90 minutes and 0 seconds is stored as
                // 1:30:00.
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.PreFec].BerTimeObjects =
                    new TimeSpan(Convert.ToInt32(txtPreFECHrs.Text, VelnoTraCulture), Convert.ToInt32(txtPreFECMin.Text, VelnoTraCulture), Convert.ToInt32(txtPreFECSec.Text, VelnoTraCulture)
                    );
                // The display name is set again on every change, so the entry is named even if it
                // was created without one.
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.PreFec].Name = "Pre-FEC";
            }
            if ((string)txtPostFECHrs.Tag != txtPostFECHrs.Text || (string)txtPostFECMin.Tag != txtPostFECMin.Text || (string)txtPostFECSec.Tag != txtPostFECSec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.PostFec].BerTimeObjects =
                    new TimeSpan(Convert.ToInt32(txtPostFECHrs.Text, VelnoTraCulture), Convert.ToInt32(txtPostFECMin.Text, VelnoTraCulture), Convert.ToInt32(txtPostFECSec.Text, VelnoTraCulture)
                    );
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.PostFec].Name = "Post-FEC";
            }
            if ((string)txtPERHrs.Tag != txtPERHrs.Text || (string)txtPERMin.Tag != txtPERMin.Text || (string)txtPERSec.Tag != txtPERSec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.Per].BerTimeObjects =
                    new TimeSpan(Convert.ToInt32(txtPERHrs.Text, VelnoTraCulture), Convert.ToInt32(txtPERMin.Text, VelnoTraCulture), Convert.ToInt32(txtPERSec.Text, VelnoTraCulture)
                    );
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.Per].Name = "P.E.R.";
            }
            if ((string)txtErrorHrs.Tag != txtErrorHrs.Text || (string)txtErrorMin.Tag != txtErrorMin.Text || (string)txtErrorSec.Tag != txtErrorSec.Text)
            {
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.ErrorSec].BerTimeObjects =
                    new TimeSpan(Convert.ToInt32(txtErrorHrs.Text, VelnoTraCulture), Convert.ToInt32(txtErrorMin.Text, VelnoTraCulture), Convert.ToInt32(txtErrorSec.Text, VelnoTraCulture)
                    );
                remoteSettings.berResetWindow.TimeCollections[(int)BerType.ErrorSec].Name = "Error Secs.";
            }
        }

        /// <summary>
        /// Writes to remoteSettings only the threshold fields where localThresholds differs from
        /// cloneThresholds, across every mode and slot, not only the selected mode.
        /// UpdateLocalThresholds runs first with cmbMode's index. remoteSettings.thresholds and
        /// localThresholds must have at least the shape of cloneThresholds.
        /// </summary>
        private void GetThresholds(double measure)
        {
            UpdateLocalThresholds(cmbMode.SelectedIndex);
            for (int x = 0; x < cloneThresholds.Length; ++x)
            {
                for (int y = 0; y < cloneThresholds[x].thresholder.Length; ++y)
                {
                    // Enabled is copied as it is. The offset applies only to numeric limits.
                    if (cloneThresholds[x].thresholder[y].Enabled != localThresholds[x].thresholder[y].Enabled)
                    {
                        remoteSettings.thresholds[x].thresholder[y].Enabled = localThresholds[x].thresholder[y].Enabled;
                    }
                    // Limits are compared with exact double equality, so any change in the parsed
                    // value counts as an edit.
                    if (cloneThresholds[x].thresholder[y].LowFail != localThresholds[x].thresholder[y].LowFail)
                    {
                        // RF level entries are found by OptionName against the resource label, not
                        // by slot index. Each changed RF limit gets measure added. With dBmV,
                        // measure is 0 and a LowFail of 45 is stored as 45.
                        if (localThresholds[x].thresholder[y].OptionName == Resources.strRFLevelLabel)
                        {
                            remoteSettings.thresholds[x].thresholder[y].LowFail = localThresholds[x].thresholder[y].LowFail + measure;
                        }
                        else
                        {
                            remoteSettings.thresholds[x].thresholder[y].LowFail = localThresholds[x].thresholder[y].LowFail;
                        }
                    }
                    if (cloneThresholds[x].thresholder[y].LowWarn != localThresholds[x].thresholder[y].LowWarn)
                    {
                        if (localThresholds[x].thresholder[y].OptionName == Resources.strRFLevelLabel)
                        {
                            remoteSettings.thresholds[x].thresholder[y].LowWarn = localThresholds[x].thresholder[y].LowWarn + measure;
                        }
                        else
                        {
                            remoteSettings.thresholds[x].thresholder[y].LowWarn = localThresholds[x].thresholder[y].LowWarn;
                        }
                    }
                    if (cloneThresholds[x].thresholder[y].UpperWarn != localThresholds[x].thresholder[y].UpperWarn)
                    {
                        if (localThresholds[x].thresholder[y].OptionName == Resources.strRFLevelLabel)
                        {
                            remoteSettings.thresholds[x].thresholder[y].UpperWarn = localThresholds[x].thresholder[y].UpperWarn + measure;
                        }
                        else
                        {
                            remoteSettings.thresholds[x].thresholder[y].UpperWarn = localThresholds[x].thresholder[y].UpperWarn;
                        }
                    }
                    if (cloneThresholds[x].thresholder[y].UpperFail != localThresholds[x].thresholder[y].UpperFail)
                    {
                        if (localThresholds[x].thresholder[y].OptionName == Resources.strRFLevelLabel)
                        {
                            remoteSettings.thresholds[x].thresholder[y].UpperFail = localThresholds[x].thresholder[y].UpperFail + measure;
                        }
                        else
                        {
                            remoteSettings.thresholds[x].thresholder[y].UpperFail = localThresholds[x].thresholder[y].UpperFail;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plan and profile come from the lists' displayed text and go to remoteSettings. The log
        /// path goes to clientSettings.
        /// </summary>
        private void GetRemainingSettings()
        {
            remoteSettings.CurrentPlan = this.lstChannelPlan.Text;
            remoteSettings.CurrentProfile = this.lstProfiles.Text;
            this.clientSettings.LogPath = this.txtLogPath.Text;
        }

        /// <summary>
        /// Reverse of SetTestPointParameters: the form's current test-point values go back into
        /// clientSettings.
        /// </summary>
        private void GetTestPointParameters()
        {
            this.clientSettings.TestPointModeEnabled = TestPointEnabled;
            this.clientSettings.TestPointOffset = TestPointOffset;
        }

        /// <summary>
        /// If no unit button is checked, LimitMeasureUnits keeps its previous value.
        /// </summary>
        private void GetLevelMeasurementUnit()
        {
            if (this.rdoDbmv.Checked == true)
            {
                remoteSettings.LimitMeasureUnits = LevelMeasurementUnits.dBmV;
            }
            else if (this.rdoDbm.Checked)
            {
                remoteSettings.LimitMeasureUnits = LevelMeasurementUnits.dBm;
            }
            else if (this.rdoDbuv.Checked == true)
            {
                remoteSettings.LimitMeasureUnits = LevelMeasurementUnits.dBuV;
            }
        }

        /// <summary>
        /// The log options group follows the checkbox, so its controls can't be edited while
        /// logging is off. GetLogSettings still compares them with their Tags.
        /// </summary>
        private void chkEnableLog_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkEnableLog.Checked)
            {
                this.grpLogOptions.Enabled = true;
            }
            else
            {
                this.grpLogOptions.Enabled = false;
            }
        }

        private void chkEnableAlarmLog_CheckedChanged(object sender, EventArgs e)
        {
            EnableButtons(chkEnableAlarmLog.Checked);
        }

        /// <summary>
        /// Alarm intervals and every threshold control's check box are switched together. Disabled
        /// combos are skipped by GetAlarmSettings.
        /// </summary>
        private void EnableButtons(bool enabled)
        {
            this.cmbAlarmInterval.Enabled = enabled;
            this.cmbStoreAlarmLog.Enabled = enabled;
            this.v4tRFLevel.CheckEnabled = enabled;
            this.v2uEVM.CheckEnabled = enabled;
            this.v2lMER.CheckEnabled = enabled;
            this.v2lMargin.CheckEnabled = enabled;
            this.v2vPreFEC.CheckEnabled = enabled;
            this.v2vPostFEC.CheckEnabled = enabled;
            this.v2uSER.CheckEnabled = enabled;
            this.v2uErrorSec.CheckEnabled = enabled;
        }

        /// <summary>
        /// The folder dialog opens at the current path. Cancelling leaves txtLogPath unchanged.
        /// </summary>
        private void btnSetPath_Click(object sender, EventArgs e)
        {
            fbdLogPath.SelectedPath = this.txtLogPath.Text;
            if (fbdLogPath.ShowDialog() == DialogResult.OK)
            {
                this.txtLogPath.Text = fbdLogPath.SelectedPath;
            }
        }

        /// <summary>
        /// Starts a process with the log path as the file name. Native error 2 gives a not-found
        /// message and error 5 an access-denied one. Other Win32 errors are caught without a
        /// message, and other exception types are not caught.
        /// </summary>
        private void btnViewLogs_Click_1(object sender, EventArgs e)
        {
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            const int FILE_NOT_FOUND_ERROR = 2;
            const int ACCESS_DENIED = 5;
            try
            {
                p.StartInfo.FileName = this.txtLogPath.Text;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
            }
            catch (System.ComponentModel.Win32Exception er)
            {
                if (er.NativeErrorCode == FILE_NOT_FOUND_ERROR)
                {
                    MessageBox.Show("The path to the file was not found.", "Path Not Found", MessageBoxButtons.OK);
                }
                else if (er.NativeErrorCode == ACCESS_DENIED)
                {
                    MessageBox.Show("You do not have access to this file. Check with your administrator.", "Access Denied", MessageBoxButtons.OK);
                }
            }
        }

        private void lstChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With one channel selected, the edit boxes are enabled and UpdateChannel runs before
            // prevChanNum is updated, so it still sees the previously selected channel. Several
            // selected disables editing; none selected changes nothing.
            if (this.lstChannel.SelectedIndices.Count == 1)
            {
                this.txtChanDesc.Enabled = true;
                this.txtFreq.Enabled = true;
                UpdateChannel();
                // Reset before DisplayChannel shows the newly selected channel.
                alreadySubtracted = false;
                DisplayChannel();
                prevChanNum = lstChannel.SelectedIndex;
            }
            else if (this.lstChannel.SelectedIndices.Count > 1)
            {
                this.txtChanDesc.Enabled = false;
                this.txtFreq.Enabled = false;
            }
        }

        /// <summary>
        /// Switching plans first runs UpdateChannel, then saves the previous plan under its old
        /// name if edits are pending and no plan is being created. After that it loads and shows
        /// the new plan.
        /// </summary>
        private void lstChannelPlan_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            UpdateChannel();
            if (savePlan && !createPlan && prevChanPlan != null)
            {
                // savePlan becomes the negation of SaveChannelPlan's result. It is cleared on a
                // true result and stays set for a later attempt on false.
                savePlan = !SaveChannelPlan(prevChanPlan, true);
            }
            prevChanPlan = lstChannelPlan.Text;
            LoadChannelPlan(lstChannelPlan.Text);
            DisplayChannel();
            // createPlan is cleared only after the selection switch, so the new plan's first
            // selection skips saving the plan left behind.
            createPlan = false;
            channelPlanChanged = true;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// savePlan stays set when SaveChannelPlan returns false, so the plan is offered for saving
        /// again on the next plan switch.
        /// </summary>
        private void btnSavePlan_Click(object sender, EventArgs e)
        {
            savePlan = !SaveChannelPlan(this.lstChannelPlan.Text, false);
        }

        /// <summary>
        /// Any pending edits are saved before the dialog opens. On OK, the chosen template plan is
        /// loaded, marked Custom, written under the new name and selected. createPlan stops the
        /// selection handler from saving the previous plan, and savePlan leaves the new plan
        /// pending.
        /// </summary>
        private void btnCreatePlan_Click(object sender, EventArgs e)
        {
            if (savePlan == true)
            {
                SaveChannelPlan(lstChannelPlan.SelectedItem.ToString(), true);
            }
            dlgChannelPlan dialogChannelPlan = new dlgChannelPlan();
            dialogChannelPlan.SettingsMode = DeviceFamily.Cofdm;
            dialogChannelPlan.RemoteIO = remoteIO;
            dialogChannelPlan.DefaultPlanDirectory = cPlan.DefaultDir;
            dialogChannelPlan.ShowDialog();
            if (dialogChannelPlan.DialogResult == DialogResult.OK)
            {
                createPlan = true;
                savePlan = true;
                cPlan.DeSerializeDefaultPlan(dialogChannelPlan.PlanName + Types.C2ext);
                cPlan.Template = ChannelBand.Custom;
                cPlan.SerializeCollection(dialogChannelPlan.NewPlan + Types.C2ext);
                RedisplayList("plans");
                // Only when the list holds at least one plan are the plan controls turned back on
                // and the new plan selected.
                if (lstChannelPlan.Items.Count > 0)
                {
                    EmptyChannelPlanListToggle(true);
                    lstChannelPlan.SelectedItem = dialogChannelPlan.NewPlan;
                }
            }
        }

        /// <summary>
        /// Deletes the plan file after confirmation. savePlan is cleared first so the next
        /// selection change does not write the deleted plan back. An empty list clears all channel
        /// fields. Otherwise the first plan is selected, which runs the selection handler.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to remove this?", "Delete Channel Plan", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.OK)
            {
                remoteIO.DeleteFile(cPlan.DefaultDir + "\\" + Types.CPPath + lstChannelPlan.Text + Types.C2ext);
                savePlan = false;
                RedisplayList("plans");

                // With no plans left, CurrentPlan is blanked and channelPlanChanged is set,
                // because the selection handler won't run.
                if (lstChannelPlan.Items.Count <= 0)
                {
                    remoteSettings.CurrentPlan = "";
                    lstChannel.Items.Clear();
                    txtFreq.Text = "";
                    cmbBroadcast.SelectedIndex = -1;
                    cmbBandwidth.SelectedIndex = -1;
                    EmptyChannelPlanListToggle(false);
                    channelPlanChanged = true;
                }
                else
                {
                    lstChannelPlan.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Renames a plan file to the name from the dialog. A missing source file is created empty
        /// so Move has something to move. An existing file with the target name is deleted, so it
        /// is replaced.
        /// </summary>
        private void btnChangeName_Click(object sender, EventArgs e)
        {
            dlgEditPlan editPlan = new dlgEditPlan();
            editPlan.CurrentPlan = lstChannelPlan.Text;
            editPlan.Text = "Change Channel Plan Name";
            editPlan.ShowDialog();
            if (editPlan.DialogResult == DialogResult.OK)
            {
                string oldFile, newFile;

                // Plan files live at DefaultDir, then CPPath, the plan name and C2ext; the new
                // name only replaces the plan name part.
                oldFile = cPlan.DefaultDir + "\\" + Types.CPPath + lstChannelPlan.Text + Types.C2ext;
                newFile = cPlan.DefaultDir + "\\" + Types.CPPath + editPlan.ChangePlan + Types.C2ext;
                if (!remoteIO.FileExists(oldFile))
                {
                    remoteIO.Create(oldFile);
                }
                if (remoteIO.FileExists(newFile))
                {
                    remoteIO.DeleteFile(newFile);
                }
                remoteIO.Move(oldFile, newFile);
                // prevChanPlan is set to the new name before the list is refreshed, so any save
                // from the selection handler goes to the renamed file.
                prevChanPlan = editPlan.ChangePlan.ToString(VelnoTraCulture);
                RedisplayList("plans");
                // Selecting the renamed item reloads it. If savePlan is set, the handler saves the
                // pending edits under the new name.
                lstChannelPlan.SelectedItem = editPlan.ChangePlan.ToString(VelnoTraCulture);
            }
        }
    }
}
