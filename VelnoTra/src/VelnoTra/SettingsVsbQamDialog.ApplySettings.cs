/*
 * Moves settings between settings objects and this dialog's controls in both directions. The Set
 * methods fill controls from a MasterSettings or ClientSettings. ApplyChanges runs the Get
 * methods, which copy into remoteSettings and clientSettings mostly the values that differ from a
 * baseline, and then writes remoteSettings to a file in the device's folder. For most controls the
 * baseline is the value stored in the control's Tag; for alarm thresholds it is cloneThresholds,
 * compared against localThresholds. Event handlers keep the enabled and visible state of controls
 * in step with checkboxes and the selected modulation, and they load, save and display channel
 * plans and channels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using VelnoTra.Settings;
using VelnoTra.Settings.LogSettings;

namespace VelnoTra
{
	/// <summary>
	/// Summary description for SettingsVsbQamDialog.
	/// </summary>
	public partial class SettingsVsbQamDialog : System.Windows.Forms.Form
	{
		#region Private Methods

		/// <summary>
		/// Fills the burst error count and the six reset windows from the settings, splitting each
		/// window's seconds into separate hours, minutes and seconds text fields.
		/// </summary>
		private void SetBerWindowReset(MasterSettings cs)
		{
			txtBECount.Text = cs.BerSettings.BurstErrorCount.ToString( Types.VelnoTraCulture );

			// The cast drops any fraction, so 3661.9 s becomes TimeSpan(0, 0, 3661), which shows
			// as 1 h, 1 min, 1 s; TimeSpan accepts seconds above 59 and carries them into minutes
			// and hours.
			TimeSpan BerTime1 = new TimeSpan( 0, 0, (int)cs.BerSettings.TimeCollections[0].BerValuesAsSeconds );
			TimeSpan BerTime2 = new TimeSpan( 0, 0, (int)cs.BerSettings.TimeCollections[1].BerValuesAsSeconds );
			TimeSpan PERTime = new TimeSpan( 0, 0, (int)cs.BerSettings.TimeCollections[2].BerValuesAsSeconds );
			TimeSpan ErrorTime = new TimeSpan( 0, 0, (int)cs.BerSettings.TimeCollections[3].BerValuesAsSeconds );
			// PN23 reads slot 5 and the burst error window reads slot 4, so the slot order is not
			// the order of these lines.
			TimeSpan PN23Time = new TimeSpan( 0, 0, (int)cs.BerSettings.TimeCollections[5].BerValuesAsSeconds );
			TimeSpan BurstErrorTime = new TimeSpan(0, 0, (int)cs.BerSettings.TimeCollections[4].BerValuesAsSeconds);

			// The hours field shows the whole hours of the window, so a window of a day or more
			// keeps its days as hours: 90000 s shows as 25 h, 0 min, 0 s.
			txtBer1Hrs.Text = ((int)BerTime1.TotalHours).ToString( Types.VelnoTraCulture );
			txtBer1Min.Text = BerTime1.Minutes.ToString( Types.VelnoTraCulture );
			txtBer1Sec.Text = BerTime1.Seconds.ToString( Types.VelnoTraCulture );
			txtBer2Hrs.Text = ((int)BerTime2.TotalHours).ToString( Types.VelnoTraCulture );
			txtBer2Min.Text = BerTime2.Minutes.ToString( Types.VelnoTraCulture );
			txtBer2Sec.Text = BerTime2.Seconds.ToString( Types.VelnoTraCulture );

			txtPERHrs.Text = ((int)PERTime.TotalHours).ToString( Types.VelnoTraCulture );
			txtPERMin.Text = PERTime.Minutes.ToString( Types.VelnoTraCulture );
			txtPERSec.Text = PERTime.Seconds.ToString( Types.VelnoTraCulture );

			txtErrorHrs.Text = ((int)ErrorTime.TotalHours).ToString( Types.VelnoTraCulture );
			txtErrorMin.Text = ErrorTime.Minutes.ToString( Types.VelnoTraCulture );
			txtErrorSec.Text = ErrorTime.Seconds.ToString( Types.VelnoTraCulture );

			txtPN23Hrs.Text = ((int)PN23Time.TotalHours).ToString( Types.VelnoTraCulture );
			txtPN23Min.Text = PN23Time.Minutes.ToString( Types.VelnoTraCulture );
			txtPN23Sec.Text = PN23Time.Seconds.ToString( Types.VelnoTraCulture );

			txtBEHrs.Text = ((int)BurstErrorTime.TotalHours).ToString(Types.VelnoTraCulture);
			txtBEMin.Text = BurstErrorTime.Minutes.ToString(Types.VelnoTraCulture);
			txtBESec.Text = BurstErrorTime.Seconds.ToString(Types.VelnoTraCulture);
		}

		/// <summary>
		/// For each checkbox in grpLogOptions, finds the log entry whose Name equals the checkbox's
		/// short name and copies that entry's Enabled flag. A checkbox with no matching entry keeps
		/// its current state. Controls that are not checkboxes are skipped.
		/// </summary>
		private void SetLogSettings(MasterSettings cs)
		{
			foreach (Control c in grpLogOptions.Controls)
			{
				CheckBox chk = c as CheckBox;
				if (chk != null)
				{
					String tmpName = GetLogShortName(chk);

					for (int i = 0; i < cs.logSettings.LogSettingsObj.Length; i++)
					{
						if (tmpName == cs.logSettings.LogSettingsObj[i].Name)
						{
							// The break means only the first entry with a matching name is used,
							// even if the array holds duplicates.
							chk.Checked = cs.logSettings.LogSettingsObj[i].Enabled;
							break;
						}
					}
				}
			}

			chkEnableLog.Checked = cs.logSettings.LogEnabled;
			cmbLogInterval.SelectedValue = cs.logSettings.LogInterval;
			cmbLogStore.SelectedValue = cs.logSettings.LogStoreFor;
		}

		/// <summary>
		/// Returns "BER 1" or "BER 2" when the checkbox text contains that string, and otherwise
		/// the whole text. Both SetLogSettings and GetLogSettings name entries through this method,
		/// so reading and writing agree. For example, a text of "BER 2 Log" gives "BER 2". Because
		/// "BER 1" is tried first, a text containing both strings gives "BER 1".
		/// </summary>
		private String GetLogShortName(CheckBox cb)
		{
			string [] list = { "BER 1", "BER 2" };

			foreach( string item in list )
			{
				if( cb.Text.Contains( item ) )
				{
					return item;
				}
			}
			return cb.Text;
		}

		/// <summary>
		/// Loads all eleven threshold controls from the set in localThresholds for the mode
		/// selected in cmbMode. The combo's index is used directly as the array index, so the
		/// combo's item order must match the order of localThresholds. A mode must be selected,
		/// because an index of -1 cannot address the array.
		/// </summary>
		private void SetThresholds()
		{
			int modType = cmbMode.SelectedIndex;

			// RF Level
			v4tRFLevel.MeasurementUnits = this.LevelMeasurementUnit;
			// The RF level control shows values in the unit chosen in the dialog, while the pilot
			// level control is fixed to dBc.
			v4tRFLevel.Enable = localThresholds[modType].thresholder[0].Enabled;
			v4tRFLevel.Low = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.DemodIfLevelAlarm].LowFail;
			v4tRFLevel.LowWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.DemodIfLevelAlarm].LowWarn;
			v4tRFLevel.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.DemodIfLevelAlarm].UpperWarn;
			v4tRFLevel.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.DemodIfLevelAlarm].UpperFail;

			// Pilot Level
			v4tPilotLevel.MeasurementUnits = Types.LevelMeasurementUnits.dBc;
			v4tPilotLevel.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PILOT_LEVEL].Enabled;
			v4tPilotLevel.Low = localThresholds[modType].thresholder[(int) Types.MonitorAlarmType.PILOT_LEVEL].LowFail;
			v4tPilotLevel.LowWarn = localThresholds[modType].thresholder[(int) Types.MonitorAlarmType.PILOT_LEVEL].LowWarn;
			v4tPilotLevel.HighWarn = localThresholds[modType].thresholder[(int) Types.MonitorAlarmType.PILOT_LEVEL].UpperWarn;
			v4tPilotLevel.High = localThresholds[modType].thresholder[(int) Types.MonitorAlarmType.PILOT_LEVEL].UpperFail;

			//EVM
			v2uEVM.MeasurementUnits = Types.LevelMeasurementUnits.pRMS;
			// EVM, both BER controls, PER, errored seconds, PN23 and burst error seconds take only
			// the upper warn and fail limits. MER and the margin take only the lower ones. Limits
			// that are not assigned here keep whatever value the control already holds.
			v2uEVM.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.EVM].Enabled;
			v2uEVM.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.EVM].UpperWarn;
			v2uEVM.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.EVM].UpperFail;

			//MER
			v2lMER.MeasurementUnits = Types.LevelMeasurementUnits.dB;
			v2lMER.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.MER].Enabled;
			v2lMER.Low = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.MER].LowFail;
			v2lMER.LowWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.MER].LowWarn;

			//No FEC MER Margin
			v2lMargin.MeasurementUnits = Types.LevelMeasurementUnits.dB;
			v2lMargin.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.MERMargin].Enabled;
			v2lMargin.Low = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.MERMargin].LowFail;
			v2lMargin.LowWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.MERMargin].LowWarn;

			//Pre-FEC BER
			v2vBer1.MeasurementUnits = Types.LevelMeasurementUnits.Unknown;
			v2vBer1.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PreFECBERAlarm].Enabled;
			v2vBer1.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PreFECBERAlarm].UpperWarn;
			v2vBer1.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PreFECBERAlarm].UpperFail;

			//Post-FEC BER
			v2vBer2.MeasurementUnits = Types.LevelMeasurementUnits.Unknown;
			v2vBer2.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PostFECBERAlarm].Enabled;
			v2vBer2.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PostFECBERAlarm].UpperWarn;
			v2vBer2.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PostFECBERAlarm].UpperFail;

			//PER
			v2uPER.MeasurementUnits = Types.LevelMeasurementUnits.Unknown;
			v2uPER.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PER_Alarm].Enabled;
			v2uPER.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PER_Alarm].UpperWarn;
			v2uPER.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PER_Alarm].UpperFail;

			//Errored Seconds
			v2uErrorSec.MeasurementUnits = Types.LevelMeasurementUnits.Unknown;
			v2uErrorSec.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.ErroredSecondsAlarm].Enabled;
			v2uErrorSec.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.ErroredSecondsAlarm].UpperWarn;
			v2uErrorSec.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.ErroredSecondsAlarm].UpperFail;

			//PN23
			v2vPN23.MeasurementUnits = Types.LevelMeasurementUnits.Unknown;
			v2vPN23.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PN23_Alarm].Enabled;
			v2vPN23.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PN23_Alarm].UpperWarn;
			v2vPN23.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.PN23_Alarm].UpperFail;

			//Burst Error Seconds
			v2uBurstErrorSec.MeasurementUnits = Types.LevelMeasurementUnits.Unknown;
			v2uBurstErrorSec.Enable = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.BurstErroredSecondsAlarm].Enabled;
			v2uBurstErrorSec.HighWarn = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.BurstErroredSecondsAlarm].UpperWarn;
			v2uBurstErrorSec.High = localThresholds[modType].thresholder[(int)Types.MonitorAlarmType.BurstErroredSecondsAlarm].UpperFail;
		}

		/// <summary>
		/// Selects the settings' current profile in lstProfiles. If that leaves nothing selected,
		/// an empty list gets a new Profiles object sized by the modulation count and the profile
		/// alarm count, followed by GetLocalProfile. A list with entries falls back to its first
		/// entry instead.
		/// </summary>
		private void SetAutoInspectProfile(MasterSettings cs)
		{
			lstProfiles.SelectedItem = null; // clears the current selection
			// Clearing the selection first means a profile that is not in the list cannot leave
			// the earlier selection in place, so the null check below reflects only this
			// assignment.
			lstProfiles.SelectedItem = cs.CurrentProfile;
			if (lstProfiles.SelectedItem == null)
			{
				if (lstProfiles.Items.Count == 0)
				{
					remoteProfile = new Profiles((int) Types.VSBQAM1GHZ_MODULATION_COUNT,
						(int) Types.VSBQAM1GHZ_PROFILE_ALARMS_COUNT);
					GetLocalProfile();
				}
				else
				{
					lstProfiles.SelectedIndex = 0;
				}
			}
		}

		private void SetCurrentLogPath(ClientSettings cs)
		{
			txtLogPath.Text = cs.LogPath;
		}

		/// <summary>
		/// Checks the radio button for dBmV, dBm or dBuV. Any other unit leaves all three buttons
		/// as they were. GetLevelMeasurementUnit reads them back in the same order.
		/// </summary>
		private void SetLevelMeasurementUnit(MasterSettings cs)
		{
			if (cs.LimitMeasureUnits == Types.LevelMeasurementUnits.dBmV)
			{
				rdoDbmv.Checked = true;
			}
			else if (cs.LimitMeasureUnits == Types.LevelMeasurementUnits.dBm)
			{
				rdoDbm.Checked = true;
			}
			else if (cs.LimitMeasureUnits == Types.LevelMeasurementUnits.dBuV)
			{
				rdoDbuv.Checked = true;
			}
		}

		/// <summary>
		/// The two properties must be set before UpdateTestPointParametersUI runs, because the UI
		/// is refreshed from them.
		/// </summary>
		private void SetTestPointParameters(ClientSettings clientSettings)
		{
			this.TestPointEnabled = clientSettings.TestPointModeEnabled;
			this.TestPointOffset = clientSettings.TestPointOffset;
			this.UpdateTestPointParametersUI();
		}

		/// <summary>
		/// Collects every setting from the dialog into remoteSettings and clientSettings, then
		/// saves remoteSettings when a device is present. Without a device, the changes stay only
		/// in the in-memory objects.
		/// </summary>
		private void ApplyChanges()
		{
			GetAlarmSettings();
			GetLogSettings();
			try
			{
				// A FormatException stops GetBerSettings at the first field that is not a number,
				// and an empty field counts as one. Windows handled before that field keep their
				// new values; later windows and the burst count are left as they were. The
				// remaining Get steps still run.
				GetBerSettings();
			}
			catch (FormatException)
			{
				MessageBox.Show("A reset window value is not a valid number and was not changed.", "Invalid Reset Window", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			GetTestPointParameters();
			GetThresholds();
			// GetRemainingSettings must run before the save, because it sets the CurrentPlan that
			// is compared with origCurrentPlan below.
			GetRemainingSettings();
			GetLevelMeasurementUnit();

			if (device != null)
			{
				try
				{
					// The file is saved in a folder named by the device serial. An error in saving
					// is shown to the user, and it also skips the channel plan check below.
					remoteSettings.SerializeCollection(Paths.Settings + @"\" + device.DeviceSerial, "settings" + SettingsExtention);
					// channelPlanChanged is only ever set to true here, and only after the save
					// succeeded.
					if (remoteSettings.CurrentPlan != origCurrentPlan)
						channelPlanChanged = true;
				}
				catch (Exception ex)
				{
					MessageBox.Show("The settings could not be saved: " + ex.Message, "Save Failed",
									MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// Writes each alarm log value only when it differs from the control's Tag. The checkbox
		/// Tag is cast to bool, and each combo Tag is cast to int and compared with SelectedIndex.
		/// A Tag that is null or of another type makes the cast throw. Each combo's SelectedValue
		/// must be a TimeSpan.
		/// </summary>
		private void GetAlarmSettings()
		{
			//Alarm Log
			if ((bool)chkEnableAlarmLog.Tag != chkEnableAlarmLog.Checked)
			{
				remoteSettings.alarmSettings.Enabled = chkEnableAlarmLog.Checked;
			}

			if ((int)cmbStoreAlarmLog.Tag != cmbStoreAlarmLog.SelectedIndex)
			{
				remoteSettings.alarmSettings.StoreFor = (TimeSpan)cmbStoreAlarmLog.SelectedValue;
			}
			if ((int)cmbAlarmInterval.Tag != cmbAlarmInterval.SelectedIndex)
			{
				remoteSettings.alarmSettings.Interval = (TimeSpan)cmbAlarmInterval.SelectedValue;
			}
		}

		/// <summary>
		/// Unlike the other Get methods, this rewrites every log entry from the checkboxes each
		/// time it runs, with no Tag comparison. Only the overall enable flag, the interval and the
		/// storage period are compared with their Tags.
		/// </summary>
		private void GetLogSettings()
		{
			//Logging Options
			if ((bool)chkEnableLog.Tag != chkEnableLog.Checked)
			{
				remoteSettings.logSettings.LogEnabled = chkEnableLog.Checked;
			}

			// Counts only checkboxes. With 5 checkboxes and an array of 3 entries, a new array of
			// 5 fresh entries replaces the old one.
			int i = 0;
			foreach (Control c in grpLogOptions.Controls)
			{
				CheckBox chk = c as CheckBox;
				if (chk != null)
				{
					i++;
				}
			}
			if (remoteSettings.logSettings.LogSettingsObj.Length != i) // Only create a new object if the number of checkboxes has changed.
			{
				remoteSettings.logSettings.LogSettingsObj = new IndLogSettings[i];
				for (int j = 0; j < i; j++)
				{
					remoteSettings.logSettings.LogSettingsObj[j] = new IndLogSettings();
				}
			}
			// Entries are filled in the order the checkboxes appear in grpLogOptions.Controls.
			// When the array was kept, its existing entries are overwritten in place.
			int iCount = 0;
			foreach (Control c in grpLogOptions.Controls)
			{
				CheckBox chk = c as CheckBox;
				if (chk != null)
				{
					remoteSettings.logSettings.LogSettingsObj[iCount].Name = GetLogShortName(chk);
					remoteSettings.logSettings.LogSettingsObj[iCount].Enabled = chk.Checked;
					iCount++;
				}
			}

			if ((int)cmbLogInterval.Tag != cmbLogInterval.SelectedIndex)
			{
				remoteSettings.logSettings.LogInterval = (TimeSpan)cmbLogInterval.SelectedValue;
			}
			if ((int)cmbLogStore.Tag != cmbLogStore.SelectedIndex)
			{
				remoteSettings.logSettings.LogStoreFor = (TimeSpan)cmbLogStore.SelectedValue;
			}
		}

		/// <summary>
		/// For each reset window, a change to any one of its three text fields rebuilds the whole
		/// TimeSpan from all three fields and stores it with a fixed name. String != compares text,
		/// so typing the same value back counts as unchanged. For example, fields "0", "90", "0"
		/// give 1 h 30 min, because TimeSpan carries minutes above 59 into hours.
		/// </summary>
		private void GetBerSettings()
		{
			if (((string)txtBer1Hrs.Tag != txtBer1Hrs.Text) || ((string)txtBer1Min.Tag != txtBer1Min.Text) || ((string)txtBer1Sec.Tag != txtBer1Sec.Text))
			{
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PreFec].BerTimeObjects
					= new TimeSpan(Convert.ToInt32(txtBer1Hrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBer1Min.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBer1Sec.Text, Types.VelnoTraCulture));

				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PreFec].Name = "Pre-FEC";
			}

			if (((string)txtBer2Hrs.Tag != txtBer2Hrs.Text) || ((string)txtBer2Min.Tag != txtBer2Min.Text) || ((string)txtBer2Sec.Tag != txtBer2Sec.Text))
			{
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PostFec].BerTimeObjects
					= new TimeSpan(Convert.ToInt32(txtBer2Hrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBer2Min.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBer2Sec.Text, Types.VelnoTraCulture));

				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PostFec].Name = "Post-FEC";
			}

			if (((string)txtPERHrs.Tag != txtPERHrs.Text) || ((string)txtPERMin.Tag != txtPERMin.Text) || ((string)txtPERSec.Tag != txtPERSec.Text))
			{
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PER].BerTimeObjects
					= new TimeSpan(Convert.ToInt32(txtPERHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPERMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPERSec.Text, Types.VelnoTraCulture));

				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PER].Name = "P.E.R.";
			}

			if (((string)txtErrorHrs.Tag != txtErrorHrs.Text) || ((string)txtErrorMin.Tag != txtErrorMin.Text) || ((string)txtErrorSec.Tag != txtErrorSec.Text))
			{
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.ERROR_SECONDS].BerTimeObjects
					= new TimeSpan(Convert.ToInt32(txtErrorHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtErrorMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtErrorSec.Text, Types.VelnoTraCulture));

				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.ERROR_SECONDS].Name = "Error Secs.";
			}

			if (((string)txtBEHrs.Tag != txtBEHrs.Text) || ((string)txtBEMin.Tag != txtBEMin.Text) || ((string)txtBESec.Tag != txtBESec.Text))
			{
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.BURST_ERROR_SECONDS].BerTimeObjects
					= new TimeSpan(Convert.ToInt32(txtBEHrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBEMin.Text, Types.VelnoTraCulture), Convert.ToInt32(txtBESec.Text, Types.VelnoTraCulture));

				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.BURST_ERROR_SECONDS].Name = "Burst Error Secs.";
			}

			if (((string)txtPN23Hrs.Tag != txtPN23Hrs.Text) || ((string)txtPN23Min.Tag != txtPN23Min.Text) || ((string)txtPN23Sec.Tag != txtPN23Sec.Text))
			{
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PN23].BerTimeObjects
					= new TimeSpan(Convert.ToInt32(txtPN23Hrs.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPN23Min.Text, Types.VelnoTraCulture), Convert.ToInt32(txtPN23Sec.Text, Types.VelnoTraCulture));

				// The PN23 entry takes its name from a fixed string like the other windows.
				remoteSettings.BerSettings.TimeCollections[(int)Types.CollectionMethod.PN23].Name = "PN23";
			}

			// The burst error count is handled last, so a bad window field throws before the count
			// is reached.
			if ((string)txtBECount.Tag != txtBECount.Text)
			{
				remoteSettings.BerSettings.BurstErrorCount = Convert.ToInt32(txtBECount.Text, Types.VelnoTraCulture);
			}
		}

		/// <summary>
		/// UpdateLocalThresholds runs for the selected mode before the comparison. Then every field
		/// of every alarm in every mode is compared between cloneThresholds and localThresholds,
		/// and only fields that differ are copied into remoteSettings.thresholds. Changing only
		/// LowWarn therefore leaves the other limits of that alarm in remoteSettings untouched. The
		/// loop bounds come from cloneThresholds, so localThresholds and remoteSettings.thresholds
		/// must have at least as many modes and alarms.
		/// </summary>
		private void GetThresholds()
		{
			UpdateLocalThresholds((Types.ModulationType)cmbMode.SelectedIndex);
			for (int i = 0; i < cloneThresholds.Length; i++)
			{
				for (int j = 0; j < cloneThresholds[i].thresholder.Length; j++)
				{
					if (cloneThresholds[i].thresholder[j].Enabled != localThresholds[i].thresholder[j].Enabled)
					{
						remoteSettings.thresholds[i].thresholder[j].Enabled = localThresholds[i].thresholder[j].Enabled;
					}
					if (cloneThresholds[i].thresholder[j].LowFail != localThresholds[i].thresholder[j].LowFail)
					{
						remoteSettings.thresholds[i].thresholder[j].LowFail = localThresholds[i].thresholder[j].LowFail;
					}
					if (cloneThresholds[i].thresholder[j].LowWarn != localThresholds[i].thresholder[j].LowWarn)
					{
						remoteSettings.thresholds[i].thresholder[j].LowWarn = localThresholds[i].thresholder[j].LowWarn;
					}
					if (cloneThresholds[i].thresholder[j].UpperWarn != localThresholds[i].thresholder[j].UpperWarn)
					{
						remoteSettings.thresholds[i].thresholder[j].UpperWarn = localThresholds[i].thresholder[j].UpperWarn;
					}
					if (cloneThresholds[i].thresholder[j].UpperFail != localThresholds[i].thresholder[j].UpperFail)
					{
						remoteSettings.thresholds[i].thresholder[j].UpperFail = localThresholds[i].thresholder[j].UpperFail;
					}
				}
			}
		}

		/// <summary>
		/// These values go into clientSettings, which the save in ApplyChanges does not write.
		/// </summary>
		private void GetTestPointParameters()
		{
			this.clientSettings.TestPointModeEnabled = this.TestPointEnabled;
			this.clientSettings.TestPointOffset = this.TestPointOffset;
		}

		/// <summary>
		/// The plan and profile names are taken from the lists' Text and are written every time,
		/// with no change check.
		/// </summary>
		private void GetRemainingSettings()
		{
			remoteSettings.CurrentPlan = lstChannelPlan.Text;
			remoteSettings.CurrentProfile = lstProfiles.Text;
			clientSettings.LogPath = txtLogPath.Text;
		}
		
		/// <summary>
		/// If none of the three buttons is checked, remoteSettings keeps its previous unit.
		/// </summary>
		private void GetLevelMeasurementUnit()
		{
			if (rdoDbmv.Checked)
			{
				remoteSettings.LimitMeasureUnits = Types.LevelMeasurementUnits.dBmV;
			}
			else if (rdoDbm.Checked)
			{
				remoteSettings.LimitMeasureUnits = Types.LevelMeasurementUnits.dBm;
			}
			else if (rdoDbuv.Checked)
			{
				remoteSettings.LimitMeasureUnits = Types.LevelMeasurementUnits.dBuV;
			}
		}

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

		/// <summary>
		/// The alarm log checkbox controls both the alarm combos and the check state of all eleven
		/// threshold controls that SetThresholds loads.
		/// </summary>
		private void chkEnableAlarmLog_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableButtons(chkEnableAlarmLog.Checked);
		}

		private void EnableButtons(bool enabled)
		{
			cmbAlarmInterval.Enabled = enabled;
			cmbStoreAlarmLog.Enabled = enabled;

			v4tRFLevel.CheckEnabled = enabled;
			v4tPilotLevel.CheckEnabled = enabled;
			v2uEVM.CheckEnabled = enabled;
			v2lMER.CheckEnabled = enabled;
			v2lMargin.CheckEnabled = enabled;
			v2vBer1.CheckEnabled = enabled;
			v2vBer2.CheckEnabled = enabled;
			v2uPER.CheckEnabled = enabled;
			v2uErrorSec.CheckEnabled = enabled;
			v2uBurstErrorSec.CheckEnabled = enabled;
			v2vPN23.CheckEnabled = enabled;
		}

	
		private void btnSetPath_Click(object sender, System.EventArgs e)
		{
            // The folder browser starts at the current path, and the text changes only when the
            // user confirms with OK.
            fbdLogPath.SelectedPath = this.txtLogPath.Text;

            if (this.fbdLogPath.ShowDialog() == DialogResult.OK)
                txtLogPath.Text = this.fbdLogPath.SelectedPath;
		}

		/// <summary>
		/// Starts a process with the log path as its file name. Native error 2 shows the path
		/// message and native error 5 shows the access message. Any other Win32 error code is
		/// caught without a message.
		/// </summary>
		private void btnViewLogs_Click_1(object sender, System.EventArgs e)
		{
			Process myProcess = new Process();
			int win32NoAssociationError = 2;
			int win32AccessDeniedError = 5;

			//try to open the file from the given location
			try
			{
				myProcess.StartInfo.FileName = txtLogPath.Text;
				myProcess.StartInfo.CreateNoWindow = true;
				myProcess.Start();
			}
			catch(System.ComponentModel.Win32Exception exception)
			{
				//catch the path not found error					  
				if (exception.NativeErrorCode == win32NoAssociationError)
				{
					MessageBox.Show("The path to the file was not found.","Path Not Found",
									MessageBoxButtons.OK);
				}
					//catch the access denied error
				else if (exception.NativeErrorCode == win32AccessDeniedError)
				{
					MessageBox.Show("You do not have access to this file. Check with your administrator.","Access Denied",
									MessageBoxButtons.OK);
				}
			}
		}
		
		private void lstChannel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With exactly one channel selected, the fields become editable and UpdateChannel runs
			// while prevChanNum still holds the previous channel's index; prevChanNum is updated
			// only after DisplayChannel. With several channels selected, the fields are disabled.
			// With none selected, they are left as they were.
			if (this.lstChannel.SelectedIndices.Count == 1)
			{
				this.txtChanDesc.Enabled = true;;
				this.txtFreq.Enabled = true;
				UpdateChannel();
				// alreadySubtracted is cleared before DisplayChannel, so the 1.75 MHz NTSC
				// adjustment in cmbModType_SelectedIndexChanged can be applied again to the newly
				// shown channel.
				alreadySubtracted = false;
				DisplayChannel();
				this.prevChanNum = this.lstChannel.SelectedIndex;
			}
			else if (this.lstChannel.SelectedIndices.Count > 1)
			{
				this.txtChanDesc.Enabled = false;;
				this.txtFreq.Enabled = false;
			}

			// The QAM group's visibility is refreshed whatever the selection count is.
			UpdateGrpQam();
		}

		private bool IsAnnexC()
		{
			bool isAnnexC = false;
			// Any exception, such as one raised when no item is selected, makes the method return
			// false.
			try
			{
				Types.ModulationType modType = DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString());

				if (modType == Types.ModulationType.Qam64C || modType == Types.ModulationType.Qam256C)
				{
					isAnnexC = true;
				}
			}
			catch
			{
			}

			return isAnnexC;
		}

		private bool IsAnnexA()
		{
			bool isAnnexA = false;
			try
			{
				// Returns true only for the five Annex A QAM types, and false when the lookup
				// throws.
				Types.ModulationType modType = DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString());

				switch (modType)
				{
					case Types.ModulationType.Qam16A:
					case Types.ModulationType.Qam32A:
					case Types.ModulationType.Qam64A:
					case Types.ModulationType.Qam128A:
					case Types.ModulationType.Qam256A:
						isAnnexA = true;
						break;
				}
			}
			catch
			{
			}

			return isAnnexA;
		}

		private bool IsAnnexAOrC(Types.ModulationType modType)
		{
			bool isAnnexAOrC = false;
			try
			{
				Types.ModulationType curModType = modType;

				// Returns true for the five Annex A and the two Annex C QAM types, and false for
				// every other type.
				switch (curModType)
				{
					case Types.ModulationType.Qam16A:
					case Types.ModulationType.Qam32A:
					case Types.ModulationType.Qam64A:
					case Types.ModulationType.Qam128A:
					case Types.ModulationType.Qam256A:
					case Types.ModulationType.Qam64C:
					case Types.ModulationType.Qam256C:
						isAnnexAOrC = true;
						break;
				}
			}
			catch
			{
			}

			return isAnnexAOrC;
		}

		//This function will determine whether a QAM mode is selected.
		//It is based on the part type and the modulation type.
		private bool IsQamSelected()
		{
			// Only the DTU_236A model can report a QAM mode; every other model returns false
			// before the combo is read.
			if(device.DeviceModel != Types.DemodType.DTU_236A)
				return false;

			// This check keeps SelectedItem from being read when nothing is selected.
			if(this.cmbModType.SelectedIndex < 0 )
				return false;

			switch(DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()))
			{
				case Types.ModulationType.Qam16A:
				case Types.ModulationType.Qam32A:
				case Types.ModulationType.Qam64A:
				case Types.ModulationType.Qam128A:
				case Types.ModulationType.Qam256A:
				case Types.ModulationType.Qam64C:
				case Types.ModulationType.Qam256C:
					return true;
				default:
					return false;
			}

		}

		private void lstChannelPlan_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The wait cursor stays on from the save of the old plan through the loading and
			// display of the new one.
			Cursor.Current = Cursors.WaitCursor;

			UpdateChannel();

			// if we are loading new plan, finish up and save the old plan
			if(savePlan && !createPlan && prevChanPlan != null)
				SaveChannelPlan(prevChanPlan, true);

			// prevChanPlan is updated only after the save above, because until then it names the
			// plan being saved. Afterwards it names the plan just loaded, which the next plan
			// change will save if savePlan is set.
			prevChanPlan = lstChannelPlan.Text;

			LoadChannelPlan(lstChannelPlan.Text);
			DisplayChannel();

			createPlan = savePlan = false;
			Cursor.Current = Cursors.Default;

			// The toggle receives whether any plan is still selected after loading.
			EmptyChannelPlanListToggle(lstChannelPlan.SelectedItem != null);
		}

		private void UpdateGrpQam()
		{
			grpQam.Visible = IsQamSelected();
		}

		private void cmbModType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Types.ModulationType oldModType;

			// With no channel selected, the old type is taken as EightVsb, which is not Annex A or
			// C, so choosing a QAM mode resets the differential decoder below.
			if(lstChannel.SelectedIndex >= 0)
				oldModType = channelPlan[lstChannel.SelectedIndex].ModulationType;
			else
				oldModType = Types.ModulationType.EightVsb;

			UpdateSettings();

			// For NTSC the frequency is lowered by 1.75 MHz only once, guarded by
			// alreadySubtracted, and the label changes to carrier frequency. For example, 57.000
			// becomes 55.250, and switching back to a non-NTSC type restores 57.000.
			if(cmbModType.SelectedIndex == DemodModeManager.GetIndex(Types.ModulationType.Ntsc))
			{
				CNEnabled = true;
				if(!alreadySubtracted)
				{
					txtFreq.Text = (Convert.ToDouble(txtFreq.Text,Types.VelnoTraCulture) - 1.75).ToString("##0.000", Types.VelnoTraCulture);
					this.lblFreq.Text = "Carrier Frequency (MHz):";
					alreadySubtracted = true;
				}
			}
			else if(cmbModType.SelectedIndex != -1)
			{
				CNEnabled = DemodModeManager.GetEnum(cmbModType.SelectedText) == Types.ModulationType.Ntsc;
				// Adds back the 1.75 MHz taken off for NTSC, restoring the center frequency, and
				// resets the label and the flag.
				if(alreadySubtracted)
				{
					txtFreq.Text = (Convert.ToDouble(txtFreq.Text,Types.VelnoTraCulture) + 1.75).ToString("##0.000", Types.VelnoTraCulture);
					lblFreq.Text = "Center Frequency (MHz):";
					alreadySubtracted = false;
				}
			}

			if (cmbModType.SelectedItem != null)
				grpCNFreq.Visible = DemodModeManager.GetEnum(cmbModType.SelectedItem.ToString()) == Types.ModulationType.Ntsc;
			else
				grpCNFreq.Visible = false;
			UpdateGrpQam();

			// m_DisableUpdate is set while this block changes other combos, so any nested run of
			// this handler skips the block and does not reset the decoder or the width again.
			if(!m_DisableUpdate)
			{
				m_DisableUpdate = true;

				if(IsQamSelected())
				{
					// The differential decoder is reset to Normal only when coming from a type
					// that is not Annex A or C; moving between QAM types keeps the user's decoder
					// choice.
					if(!IsAnnexAOrC(oldModType))
					{
						cmbDifferentialDecoder.SelectedItem = Tools.GetEnumDescription(Types.DifferentialDecoder.Normal);
					}

					//Clear the channel bandwidth while inhibiting the bandwidth change handling.
					m_InhibitBandwidthChange = true;
					// The width is cleared with m_InhibitBandwidthChange set, so that emptying it
					// is not handled as a bandwidth change. Then 6 MHz is chosen for Annex C and 8
					// MHz for every other QAM type. For example, going from EightVsb to Qam256C
					// sets the decoder to Normal and the width to 6 MHz.
					cmbChannelWidth.SelectedItem = null;
					m_InhibitBandwidthChange = false;

					if(IsAnnexC())
					{
						cmbChannelWidth.SelectedItem = Tools.GetEnumDescription(Types.Bandwidth.Mhz6);
					}
					else
					{
						cmbChannelWidth.SelectedItem = Tools.GetEnumDescription(Types.Bandwidth.Mhz8);
					}
				}

				m_DisableUpdate = false;
				// UpdateSettings runs a second time after the decoder and width may have changed,
				// and only after m_DisableUpdate is cleared.
				UpdateSettings();
			}
		}

		private void btnSavePlan_Click(object sender, System.EventArgs e)
		{
			// savePlan becomes the opposite of SaveChannelPlan's result. A false result leaves it
			// true, so the next plan change saves this plan again before loading another, unless
			// createPlan is set.
			savePlan = !SaveChannelPlan(lstChannelPlan.Text, false);
		}
		#endregion
	}
}
