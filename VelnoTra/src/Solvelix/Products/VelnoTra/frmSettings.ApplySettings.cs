/*
 * Loads device and client settings into the form's controls, and copies edited control values back
 * into the remote settings object, which ApplyChanges then writes to a file in a folder named
 * after the device serial. LoadSettings fills the form from remoteSettings and clientSettings in a
 * fixed order. btnRestoreDefaults_Click reuses LoadSettings after reading the default collection,
 * then runs the Apply handler. GetAlarmSettings and GetLogSettings overwrite a setting only when
 * its control differs from the value kept in that control's Tag. Channel detection takes options
 * from a dialog, runs detection on the device, and saves any channels found as a new named plan.
 */
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using System;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
  public partial class frmSettings : Form
  {
    /// <summary>
    /// Chooses the settings file extension from the device model number. Models 0 and 1, and any
    /// model not listed, use MSext, while models 2, 3 and 4 each have their own. For model 3,
    /// restoring defaults reads "default" plus M3ext, and ApplyChanges writes "settings" plus
    /// M3ext.
    /// </summary>
    private string SettingsExtention
    {
      get
      {
        switch ((int) this.device.DeviceModel)
        {
          case 0:
          case 1:
            return Types.MSext;
          case 2:
            return Types.M2ext;
          case 3:
            return Types.M3ext;
          case 4:
            return Types.M4ext;
          default:
            return Types.MSext;
        }
      }
    }

    private void btnRestoreDefaults_Click(object sender, EventArgs e)
    {
      if (DialogResult.Yes != MessageBox.Show("Are you sure that you want to restore the default settings?\n\nThis will overwrite all settings but will not delete your Channel Plans or Auto Inspect Profiles.", "Restore Defaults", MessageBoxButtons.YesNo))
        return;
      // The selected plan name is saved first because both lists are cleared below, which loses
      // the current selection.
      string selectedPlan = "";
      Cursor.Current = Cursors.WaitCursor;
      if (this.lstChannelPlan.SelectedIndex > -1)
        selectedPlan = this.lstChannelPlan.SelectedItem.ToString();
      // The folder is always DefaultDir plus MSPath, but the file name changes with the device
      // model through SettingsExtention. The defaults replace the values in remoteSettings, which
      // LoadSettings then shows.
      this.remoteSettings.DeSerializeCollection(this.Settings.DefaultDir + "\\" + Types.MSPath, "default" + this.SettingsExtention);
      // Both lists are emptied before LoadSettings refills them from the restored settings.
      this.lstChannelPlan.Items.Clear();
      this.lstProfiles.Items.Clear();
      this.LoadSettings();
      if (this.lstChannelPlan.Items.Count <= 0)
      {
        this.lstChannelPlan.SelectedIndex = -1;
      }
      else
      {
        // The loop has no break, so if two items have the same name, the later one is selected.
        // For example, with items A, B, A and a saved name of A, the selected index ends at 2.
        for (int index = 0; index < this.lstChannelPlan.Items.Count; ++index)
        {
          if (selectedPlan == this.lstChannelPlan.Items[index].ToString())
            this.lstChannelPlan.SelectedIndex = index;
        }
        // When the saved plan is gone, or nothing was selected before, the first plan is selected.
        if (this.lstChannelPlan.SelectedIndex == -1)
          this.lstChannelPlan.SelectedIndex = 0;
      }
      // savePlan is cleared here, and btnChannelDetect_Click checks it before saving the selected
      // plan.
      this.savePlan = false;
      // The restored values are saved through the same steps as the Apply button, and the wait
      // cursor stays on until this returns.
      this.btnApply_Click(sender, e);
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Follows the same steps as btnApply_Click but does not call UpdateTags. The profile mode is
    /// recorded before the local profile is updated, and a profile is saved only when one is
    /// selected in the list.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      this.prevProfileMode = this.cmbProfileMode.SelectedIndex;
      this.UpdateLocalProfile(false);
      if (this.lstProfiles.SelectedItem != null)
        this.SaveProfile(this.lstProfiles.SelectedItem.ToString(), false);
      this.SaveChanges();
    }

    private void btnApply_Click(object sender, EventArgs e)
    {
      this.prevProfileMode = this.cmbProfileMode.SelectedIndex;
      this.UpdateLocalProfile(false);
      if (this.lstProfiles.SelectedItem != null)
        this.SaveProfile(this.lstProfiles.SelectedItem.ToString(), false);
      this.SaveChanges();
      this.UpdateTags();
    }

    /// <summary>
    /// Only clears the error and plan-changed flags, so none of the form's values reach the
    /// settings objects here.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.errorFlag = false;
      this.channelPlanChanged = false;
      Cursor.Current = Cursors.WaitCursor;
    }

    /// <summary>
    /// Runs channel detection in stages. First any pending plan edits are saved. Next the dialog
    /// collects options, the default plan named in the dialog is reloaded, and the dialog's
    /// channels are put back. Detection then runs on the device, and the plan is saved under the
    /// new name only if channels were found.
    /// </summary>
    private void btnChannelDetect_Click(object sender, EventArgs e)
    {
      // Edits to the selected plan are written before the dialog opens, so detection does not
      // discard them.
      if (this.savePlan && this.lstChannelPlan.Items.Count > 0)
        this.SaveChannelPlan(this.lstChannelPlan.SelectedItem.ToString(), true);
      ChannelPlan channelPlan = new ChannelPlan();
      channelPlan.DefaultDir = this.cPlan.DefaultDir;
      ChannelDetectDialog channelDetectDialog = new ChannelDetectDialog(channelPlan);
      // Maps the model number to a device family. For a model outside 0 to 4, SettingsMode keeps
      // whatever value the dialog already holds.
      switch ((int) this.device.DeviceModel)
      {
        case 0:
        case 1:
          channelDetectDialog.SettingsMode = DeviceFamily.EdgeFamily;
          break;
        case 2:
          channelDetectDialog.SettingsMode = DeviceFamily.Cofdm;
          break;
        case 3:
          channelDetectDialog.SettingsMode = DeviceFamily.ATSC_QAM_B_ON_LAN;
          break;
        case 4:
          channelDetectDialog.SettingsMode = DeviceFamily.ATSC_QAM_B;
          break;
      }
      channelDetectDialog.RemoteIO = this.remoteIO;
      channelDetectDialog.DefaultPlanDirectory = this.cPlan.DefaultDir;
      channelDetectDialog.DeviceOhm = this.Settings.DeviceOhm;
      channelDetectDialog.MeasurementUnits = this.LevelMeasurementUnit;
      channelDetectDialog.MinLevel = -20.0;
      channelDetectDialog.ShowDialog();
      // The modulation types are copied before the result check, so the user's choice is kept even
      // when the dialog is cancelled.
      this.clientSettings.SetModulationTypes(channelDetectDialog.ModulationTypes);
      if (channelDetectDialog.DialogResult != DialogResult.OK)
        return;
      // Any plan name not matched below, like "Broadcast", gives the ANTENNA band.
      ChannelBand channelBand = ChannelBand.ANTENNA;
      if (channelDetectDialog.PlanName == "FCC Cable")
        channelBand = ChannelBand.CABLE;
      else if (channelDetectDialog.PlanName == "HRC Cable")
        channelBand = ChannelBand.CABLE_HRC;
      else if (channelDetectDialog.PlanName == "IRC Cable")
        channelBand = ChannelBand.CABLE_IRC;
      else if (channelDetectDialog.PlanName == "Broadcast")
        channelBand = ChannelBand.ANTENNA;
      // The clone keeps the channel list the dialog built, because the next steps reload
      // plan (the same object as the dialog's Plan) from the default plan file.
      ChannelPlan detectedPlan = (ChannelPlan) channelDetectDialog.Plan.Clone();
      // Both flags are set before detection runs and are cleared again in the else branch when no
      // channels are found.
      this.createPlan = true;
      this.savePlan = true;
      ChannelPlan plan = channelDetectDialog.Plan;
      // Loading the default plan file replaces the plan's contents, so the channel list is
      // restored from the clone on the next line.
      plan.DeSerializeDefaultPlan(channelDetectDialog.PlanName + this.CPext);
      plan.m_Channels = detectedPlan.m_Channels;
      ChannelDetect channelDetect = new ChannelDetect();
      channelDetect.MinLevel = channelDetectDialog.MinLevel;
      channelDetect.Plan = plan;
      channelDetect.Device = this.device;
      channelDetect.SetModulationTypes(this.clientSettings.ModulationTypes);
      // Detection runs against this.device using the rebuilt plan, and the plan's count is checked
      // afterwards to decide whether anything was found.
      channelDetect.BeginDetection();
      if (channelDetect.Plan.Count > 0)
      {
        plan.Template = channelBand;
        if (plan.ContainsChannelType(ModulationType.NTSC))
        {
          // A plan with NTSC channels asks for a carrier frequency. The product is cast to int,
          // which truncates it, so 61.25 becomes 61250000.
          CNFreqPrompt cnFreqPrompt = new CNFreqPrompt(this.device);
          cnFreqPrompt.ShowDialog();
          plan.CarrierSignal = (int) (cnFreqPrompt.Frequency * 1000000.0);
        }
        // The plan is saved under the new name plus CPext, and the plan list is rebuilt so it can
        // include the new plan.
        plan.SerializeCollection(channelDetectDialog.NewPlan + this.CPext);
        this.RedisplayList("plans");
        // If the list is still empty, the method returns with createPlan and savePlan still set
        // and no plan selected.
        if (this.lstChannelPlan.Items.Count <= 0)
          return;
        this.EmptyChannelPlanListToggle(true);
        this.lstChannelPlan.SelectedItem = channelDetectDialog.NewPlan;
      }
      else
      {
        this.createPlan = false;
        this.savePlan = false;
        MessageBox.Show(this, "No channels were detected, please check your source and make sure you are looking for the correct types of channels.", "No Channels Found");
      }
    }

    /// <summary>
    /// The order matters here. Units are set before thresholds. localThresholds must be loaded
    /// before SetThresholds reads it. Both lists must be filled before a profile or plan is
    /// selected from them.
    /// </summary>
    private void LoadSettings()
    {
      this.SetLevelMeasurementUnit(this.remoteSettings);
      this.GetLocalThresholds();
      this.hasPrevMode = false;
      // The mode list starts at index 0, and prevMode is taken from that index by casting it to
      // ModulationType.
      this.cmbMode.SelectedIndex = 0;
      this.prevMode = (ModulationType) this.cmbMode.SelectedIndex;
      this.SetThresholds();
      this.ListChannelPlans();
      this.ListProfiles();
      this.GetLocalProfile();
      this.SetAlarmSettings(this.remoteSettings);
      this.SetBerWindowReset(this.remoteSettings);
      this.SetLogSettings(this.remoteSettings);
      this.SetAutoInspectProfile(this.remoteSettings);
      this.SetCurrentLogPath(this.clientSettings);
      this.SetTestPointParameters(this.clientSettings);
      // With no plans, the plan controls are toggled off. Otherwise the plan named in
      // remoteSettings.CurrentPlan is selected by value.
      if (this.lstChannelPlan.Items.Count <= 0)
        this.EmptyChannelPlanListToggle(false);
      else
        this.lstChannelPlan.SelectedItem = this.remoteSettings.CurrentPlan;
      if (this.lstProfiles.Items.Count <= 0)
        this.EmptyProfileListToggle(false);
      this.measureFirstTime = false;
    }

    /// <summary>
    /// The combo boxes are set by value, so the selection changes only when the stored TimeSpan
    /// matches an item value. GetAlarmSettings later casts those values back to TimeSpan.
    /// </summary>
    private void SetAlarmSettings(MasterSettings cs)
    {
      this.chkEnableAlarmLog.Checked = cs.alarmSettings.Enabled;
      this.cmbAlarmInterval.SelectedValue = cs.alarmSettings.Interval;
      this.cmbStoreAlarmLog.SelectedValue = cs.alarmSettings.StoreFor;
    }

    private void SetBerWindowReset(MasterSettings cs)
    {
      // The burst error count is shown using the product culture, so it matches how the other
      // fields are formatted.
      this.txtBECount.Text = cs.berResetWindow.BurstErrorCount.ToString(Types.VelnoTraCulture);
      // Each reset window is stored in seconds and shown as hours, minutes and seconds. For
      // example, 3725 s shows as 1 h, 2 min, 5 s. The hours are the whole hours, so a window of a
      // day or more keeps its days: 90000 s shows as 25 h.
      TimeSpan prefec = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[0].BerValuesAsSeconds);
      TimeSpan postfec = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[1].BerValuesAsSeconds);
      TimeSpan per = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[2].BerValuesAsSeconds);
      TimeSpan errorsec = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[3].BerValuesAsSeconds);
      // Slot 5 of TimeCollections feeds the PN23 fields and slot 4 feeds the burst fields. The
      // (int) cast drops fractional seconds, so 59.9 s shows as 0 h, 0 min, 59 s.
      TimeSpan pn23 = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[5].BerValuesAsSeconds);
      TimeSpan burstes = new TimeSpan(0, 0, (int) cs.berResetWindow.TimeCollections[4].BerValuesAsSeconds);
      this.txtPreFECHrs.Text = ((int) prefec.TotalHours).ToString(Types.VelnoTraCulture);
      this.txtPreFECMin.Text = prefec.Minutes.ToString(Types.VelnoTraCulture);
      this.txtPreFECSec.Text = prefec.Seconds.ToString(Types.VelnoTraCulture);
      this.txtPostFECHrs.Text = ((int) postfec.TotalHours).ToString(Types.VelnoTraCulture);
      this.txtPostFECMin.Text = postfec.Minutes.ToString(Types.VelnoTraCulture);
      this.txtPostFECSec.Text = postfec.Seconds.ToString(Types.VelnoTraCulture);
      this.txtPERHrs.Text = ((int) per.TotalHours).ToString(Types.VelnoTraCulture);
      this.txtPERMin.Text = per.Minutes.ToString(Types.VelnoTraCulture);
      this.txtPERSec.Text = per.Seconds.ToString(Types.VelnoTraCulture);
      this.txtErrorHrs.Text = ((int) errorsec.TotalHours).ToString(Types.VelnoTraCulture);
      this.txtErrorMin.Text = errorsec.Minutes.ToString(Types.VelnoTraCulture);
      this.txtErrorSec.Text = errorsec.Seconds.ToString(Types.VelnoTraCulture);
      this.txtPN23Hrs.Text = ((int) pn23.TotalHours).ToString(Types.VelnoTraCulture);
      this.txtPN23Min.Text = pn23.Minutes.ToString(Types.VelnoTraCulture);
      this.txtPN23Sec.Text = pn23.Seconds.ToString(Types.VelnoTraCulture);
      this.txtBEHrs.Text = ((int) burstes.TotalHours).ToString(Types.VelnoTraCulture);
      this.txtBEMin.Text = burstes.Minutes.ToString(Types.VelnoTraCulture);
      this.txtBESec.Text = burstes.Seconds.ToString(Types.VelnoTraCulture);
    }

    /// <summary>
    /// Checkboxes are matched to LogSettingsObj by their order in the group's Controls collection,
    /// and controls that are not checkboxes do not advance the index. That order has to match the
    /// slots GetLogSettings writes by name: RF 0, Pilot 1, MER 2, Margin 3, EVM 4, PER 5, Error 6,
    /// Burst 7, Pre 8, Post 9, PN 10.
    /// </summary>
    private void SetLogSettings(MasterSettings cs)
    {
      int index = 0;
      foreach (Control control in this.grpLogOptions.Controls)
      {
        CheckBox checkBox = control as CheckBox;
        if (checkBox != null)
        {
          checkBox.Checked = cs.logSettings.LogSettingsObj[index].Enabled;
          ++index;
        }
      }
      this.chkEnableLog.Checked = cs.logSettings.LogEnabled;
      this.cmbLogInterval.SelectedValue = cs.logSettings.LogInterval;
      this.cmbLogStore.SelectedValue = cs.logSettings.LogStoreFor;
    }

    /// <summary>
    /// Fills the threshold widgets from the localThresholds row chosen by the mode index.
    /// thresholder slots run 0 RF, 1 Pilot, 2 EVM, 3 MER, 4 Margin, 5 Pre-FEC, 6 Post-FEC, 7 PER, 8
    /// Error sec, 9 Burst, 10 PN23.
    /// </summary>
    private void SetThresholds()
    {
      int selectedIndex = this.cmbMode.SelectedIndex;
      this.v4tRFLevel.Enable = this.localThresholds[selectedIndex].thresholder[0].Enabled;
      this.v4tRFLevel.Low = this.localThresholds[selectedIndex].thresholder[0].LowFail.ToString(Types.VelnoTraCulture);
      this.v4tRFLevel.LowWarn = this.localThresholds[selectedIndex].thresholder[0].LowWarn.ToString(Types.VelnoTraCulture);
      this.v4tRFLevel.HighWarn = this.localThresholds[selectedIndex].thresholder[0].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v4tRFLevel.High = this.localThresholds[selectedIndex].thresholder[0].UpperFail.ToString(Types.VelnoTraCulture);
      this.v4tPilotLevel.Enable = this.localThresholds[selectedIndex].thresholder[1].Enabled;
      this.v4tPilotLevel.Low = this.localThresholds[selectedIndex].thresholder[1].LowFail.ToString(Types.VelnoTraCulture);
      this.v4tPilotLevel.LowWarn = this.localThresholds[selectedIndex].thresholder[1].LowWarn.ToString(Types.VelnoTraCulture);
      this.v4tPilotLevel.HighWarn = this.localThresholds[selectedIndex].thresholder[1].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v4tPilotLevel.High = this.localThresholds[selectedIndex].thresholder[1].UpperFail.ToString(Types.VelnoTraCulture);
      // EVM, PER, error seconds and burst errors show only the upper warn and fail values. MER and
      // margin, below, show only the lower pair.
      this.v2uEVM.Enable = this.localThresholds[selectedIndex].thresholder[2].Enabled;
      this.v2uEVM.HighWarn = this.localThresholds[selectedIndex].thresholder[2].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2uEVM.High = this.localThresholds[selectedIndex].thresholder[2].UpperFail.ToString(Types.VelnoTraCulture);
      this.v2lMER.Enable = this.localThresholds[selectedIndex].thresholder[3].Enabled;
      this.v2lMER.Low = this.localThresholds[selectedIndex].thresholder[3].LowFail.ToString(Types.VelnoTraCulture);
      this.v2lMER.LowWarn = this.localThresholds[selectedIndex].thresholder[3].LowWarn.ToString(Types.VelnoTraCulture);
      this.v2lMargin.Enable = this.localThresholds[selectedIndex].thresholder[4].Enabled;
      this.v2lMargin.Low = this.localThresholds[selectedIndex].thresholder[4].LowFail.ToString(Types.VelnoTraCulture);
      this.v2lMargin.LowWarn = this.localThresholds[selectedIndex].thresholder[4].LowWarn.ToString(Types.VelnoTraCulture);
      this.v2vPreFEC.Enable = this.localThresholds[selectedIndex].thresholder[5].Enabled;
      // The four-value widgets get LowFail in HighWarn1, LowWarn in HighWarn2, UpperWarn in High1
      // and UpperFail in High2.
      this.v2vPreFEC.HighWarn1 = this.localThresholds[selectedIndex].thresholder[5].LowFail.ToString(Types.VelnoTraCulture);
      this.v2vPreFEC.HighWarn2 = this.localThresholds[selectedIndex].thresholder[5].LowWarn.ToString(Types.VelnoTraCulture);
      this.v2vPreFEC.High1 = this.localThresholds[selectedIndex].thresholder[5].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2vPreFEC.High2 = this.localThresholds[selectedIndex].thresholder[5].UpperFail.ToString(Types.VelnoTraCulture);
      this.v2vPostFEC.Enable = this.localThresholds[selectedIndex].thresholder[6].Enabled;
      this.v2vPostFEC.HighWarn1 = this.localThresholds[selectedIndex].thresholder[6].LowFail.ToString(Types.VelnoTraCulture);
      this.v2vPostFEC.HighWarn2 = this.localThresholds[selectedIndex].thresholder[6].LowWarn.ToString(Types.VelnoTraCulture);
      this.v2vPostFEC.High1 = this.localThresholds[selectedIndex].thresholder[6].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2vPostFEC.High2 = this.localThresholds[selectedIndex].thresholder[6].UpperFail.ToString(Types.VelnoTraCulture);
      this.v2uPER.Enable = this.localThresholds[selectedIndex].thresholder[7].Enabled;
      this.v2uPER.HighWarn = this.localThresholds[selectedIndex].thresholder[7].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2uPER.High = this.localThresholds[selectedIndex].thresholder[7].UpperFail.ToString(Types.VelnoTraCulture);
      this.v2uErrorSec.Enable = this.localThresholds[selectedIndex].thresholder[8].Enabled;
      this.v2uErrorSec.HighWarn = this.localThresholds[selectedIndex].thresholder[8].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2uErrorSec.High = this.localThresholds[selectedIndex].thresholder[8].UpperFail.ToString(Types.VelnoTraCulture);
      // PN23 reads slot 10, which comes after burst errors in slot 9, even though PN23 is filled
      // first here.
      this.v2vPN23.Enable = this.localThresholds[selectedIndex].thresholder[10].Enabled;
      this.v2vPN23.HighWarn1 = this.localThresholds[selectedIndex].thresholder[10].LowFail.ToString(Types.VelnoTraCulture);
      this.v2vPN23.HighWarn2 = this.localThresholds[selectedIndex].thresholder[10].LowWarn.ToString(Types.VelnoTraCulture);
      this.v2vPN23.High1 = this.localThresholds[selectedIndex].thresholder[10].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2vPN23.High2 = this.localThresholds[selectedIndex].thresholder[10].UpperFail.ToString(Types.VelnoTraCulture);
      this.v2uBurstErrorSec.Enable = this.localThresholds[selectedIndex].thresholder[9].Enabled;
      this.v2uBurstErrorSec.HighWarn = this.localThresholds[selectedIndex].thresholder[9].UpperWarn.ToString(Types.VelnoTraCulture);
      this.v2uBurstErrorSec.High = this.localThresholds[selectedIndex].thresholder[9].UpperFail.ToString(Types.VelnoTraCulture);
    }

    private void SetAutoInspectProfile(MasterSettings cs)
    {
      // The profile is loaded first, then the same name is selected in the list, which
      // ListProfiles has already filled.
      this.LoadProfile(cs.CurrentProfile);
      this.lstProfiles.SelectedItem = cs.CurrentProfile;
    }

    private void SetCurrentLogPath(ClientSettings cs)
    {
      this.txtLogPath.Text = cs.LogPath;
    }

    /// <summary>
    /// If the stored unit is none of the three, no radio button is changed.
    /// </summary>
    private void SetLevelMeasurementUnit(MasterSettings cs)
    {
      if (cs.LimitMeasureUnits == LevelMeasurementUnits.dBmV)
        this.rdoDbmv.Checked = true;
      else if (cs.LimitMeasureUnits == LevelMeasurementUnits.dBm)
        this.rdoDbm.Checked = true;
      else if (cs.LimitMeasureUnits == LevelMeasurementUnits.dBuV)
        this.rdoDbuv.Checked = true;
    }

    private void SetTestPointParameters(ClientSettings clientSettings)
    {
      // Both values are stored before the UI refresh, which then shows them.
      this.TestPointEnabled = clientSettings.TestPointModeEnabled;
      this.TestPointOffset = clientSettings.TestPointOffset;
      this.UpdateTestPointParametersUI();
    }

    /// <summary>
    /// Copies every section from the form into remoteSettings, then writes the file. Alarm, log,
    /// reset window and test point settings come first, thresholds are converted by the selected
    /// unit, and the remaining settings and the unit follow.
    /// </summary>
    private void ApplyChanges()
    {
      this.GetAlarmSettings();
      this.GetLogSettings();
      // A bad reset window entry shows a warning and leaves the old value, while the remaining
      // sections are still gathered and saved.
      try
      {
        this.GetBerResetWindow();
      }
      catch (FormatException)
      {
        MessageBox.Show("A reset window value is not a valid number and was not changed.", "Invalid Reset Window", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      this.GetTestPointParameters();
      // The offset passed in depends on the unit. dBmV passes 0, dBuV passes the negated
      // MEASURE_DBUV, and dBm passes the 75-ohm or 50-ohm constant. If no unit radio is checked,
      // the thresholds are not gathered.
      if (this.rdoDbmv.Checked)
        this.GetThresholds(0.0);
      else if (this.rdoDbuv.Checked)
        this.GetThresholds(-RFLevel.MEASURE_DBUV);
      else if (this.rdoDbm.Checked)
      {
        // Only Device75Ohm uses the 75-ohm constant, and any other DeviceOhm value uses the 50-ohm
        // one.
        if (this.remoteSettings.DeviceOhm == DeviceOhm.Device75Ohm)
          this.GetThresholds(RFLevel.MEASURE_75OHM);
        else
          this.GetThresholds(RFLevel.MEASURE_50OHM);
      }
      this.GetRemainingSettings();
      this.GetLevelMeasurementUnit();
      // With no device, the new values stay in remoteSettings in memory but no file is written.
      if (this.device == null)
        return;
      // The path is SettingsDirectory, then a folder named by the device serial, then "settings"
      // plus the model extension.
      string folderPath = SettingsManager.SettingsDirectory + "\\" + this.device.DeviceSerial;
      try
      {
        this.remoteSettings.SerializeCollection(folderPath, "settings" + this.SettingsExtention);
      }
      catch
      {
        // Any exception from serializing ends in this error box, and the method returns normally.
        MessageBox.Show("The device settings could not be saved.", "Save Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Each Tag is unboxed to the type shown in its cast. A Tag of another type throws
    /// InvalidCastException, and a null Tag throws NullReferenceException. Only controls that
    /// differ from their Tag overwrite remoteSettings.
    /// </summary>
    private void GetAlarmSettings()
    {
      if ((bool) this.chkEnableAlarmLog.Tag != this.chkEnableAlarmLog.Checked)
        this.remoteSettings.alarmSettings.Enabled = this.chkEnableAlarmLog.Checked;
      if ((int) this.cmbAlarmInterval.Tag != this.cmbAlarmInterval.SelectedIndex)
        this.remoteSettings.alarmSettings.Interval = (TimeSpan) this.cmbAlarmInterval.SelectedValue;
      // This early return has the same effect as the if statements above: an unchanged store
      // period is skipped.
      if ((int) this.cmbStoreAlarmLog.Tag == this.cmbStoreAlarmLog.SelectedIndex)
        return;
      this.remoteSettings.alarmSettings.StoreFor = (TimeSpan) this.cmbStoreAlarmLog.SelectedValue;
    }

    /// <summary>
    /// Besides Enabled, a changed checkbox also rewrites that slot's Name from the checkbox text.
    /// Unchanged checkboxes leave both the name and the flag as they were.
    /// </summary>
    private void GetLogSettings()
    {
      if ((bool) this.chkEnableLog.Tag != this.chkEnableLog.Checked)
        this.remoteSettings.logSettings.LogEnabled = this.chkEnableLog.Checked;
      if ((bool) this.chkLogRF.Tag != this.chkLogRF.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[0].Name = this.chkLogRF.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[0].Enabled = this.chkLogRF.Checked;
      }
      if ((bool) this.chkLogPilot.Tag != this.chkLogPilot.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[1].Name = this.chkLogPilot.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[1].Enabled = this.chkLogPilot.Checked;
      }
      if ((bool) this.chkLogMER.Tag != this.chkLogMER.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[2].Name = this.chkLogMER.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[2].Enabled = this.chkLogMER.Checked;
      }
      if ((bool) this.chkLogMargin.Tag != this.chkLogMargin.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[3].Name = this.chkLogMargin.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[3].Enabled = this.chkLogMargin.Checked;
      }
      if ((bool) this.chkLogEVM.Tag != this.chkLogEVM.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[4].Name = this.chkLogEVM.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[4].Enabled = this.chkLogEVM.Checked;
      }
      if ((bool) this.chkLogPER.Tag != this.chkLogPER.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[5].Name = this.chkLogPER.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[5].Enabled = this.chkLogPER.Checked;
      }
      if ((bool) this.chkLogError.Tag != this.chkLogError.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[6].Name = this.chkLogError.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[6].Enabled = this.chkLogError.Checked;
      }
      if ((bool) this.chkLogBurst.Tag != this.chkLogBurst.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[7].Name = this.chkLogBurst.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[7].Enabled = this.chkLogBurst.Checked;
      }
      if ((bool) this.chkLogPre.Tag != this.chkLogPre.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[8].Name = this.chkLogPre.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[8].Enabled = this.chkLogPre.Checked;
      }
      if ((bool) this.chkLogPost.Tag != this.chkLogPost.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[9].Name = this.chkLogPost.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[9].Enabled = this.chkLogPost.Checked;
      }
      if ((bool) this.chkLogPN.Tag != this.chkLogPN.Checked)
      {
        this.remoteSettings.logSettings.LogSettingsObj[10].Name = this.chkLogPN.Text.ToString(Types.VelnoTraCulture);
        this.remoteSettings.logSettings.LogSettingsObj[10].Enabled = this.chkLogPN.Checked;
      }
      // The interval and store period are written only when the selected index differs from the
      // index kept in each combo's Tag.
      if ((int) this.cmbLogInterval.Tag != this.cmbLogInterval.SelectedIndex)
        this.remoteSettings.logSettings.LogInterval = (TimeSpan) this.cmbLogInterval.SelectedValue;
      if ((int) this.cmbLogStore.Tag == this.cmbLogStore.SelectedIndex)
        return;
      this.remoteSettings.logSettings.LogStoreFor = (TimeSpan) this.cmbLogStore.SelectedValue;
    }
  }
}
