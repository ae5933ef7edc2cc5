/*
 * Windows Forms dialog for a demodulator device's settings. On load it fills its combo boxes,
 * builds local threshold sets from the master settings, and pushes the stored settings into its
 * controls. While it is open, switching the mode combo first writes the on-screen threshold
 * controls back into the local entry for the mode that was showing, then displays the new one.
 * prevMode and hasPrevMode therefore always have to say which entry the controls currently
 * reflect. OK and Apply fold the profile controls into localProfile and call SaveChanges, Restore
 * Defaults reloads the master settings from a default file and then runs Apply, and channel
 * detection can write and select a new channel plan. The caller reads the outcome through
 * properties such as ChannelPlanChanged and ChannelRetuneNeeded.
 */
namespace VelnoTra
{
    using VelnoTra.Components;
    using VelnoTra.Settings;
    using VelnoTra.Properties;
    using System;

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
using EA = VelnoTra.EventArgumentsAndExceptions;
using ET = VelnoTra.EventDelegatesAndTypes;
using NetMate.Collections;

    public partial class SettingsVsbQamDialog : Form
    {
        /// <summary>
        /// Fills all three modulation combos with the same names, in the order GetAvailableModTypes
        /// returns for the device model. cmbMode's SelectedIndex is later cast straight to
        /// ModulationType, so this list order is what that cast turns into a threshold index. A
        /// null array leaves all three combos empty.
        /// </summary>
        private void configureModulationType_Combo()
        {
            // Clearing first keeps a repeated call from appending a second copy of every name.
            cmbModType.Items.Clear();
            cmbMode.Items.Clear();
            cmbProfileMode.Items.Clear();
            VelnoTra.Settings.Types.ModulationType[] modTypes = DemodModeManager.GetAvailableModTypes(device.DeviceModel);
            if (modTypes != null)
            {
                for (int i = 0; i < modTypes.Length; i++)
                {
                    cmbModType.Items.Add(DemodModeManager.GetName(modTypes[i]));
                    cmbMode.Items.Add(DemodModeManager.GetName(modTypes[i]));
                    cmbProfileMode.Items.Add(DemodModeManager.GetName(modTypes[i]));
                }
            }
        }

        /// <summary>
        /// Lists a description for every DifferentialDecoder value, in the order Enum.GetValues
        /// returns them (sorted by underlying value), so item i matches the i-th value in that
        /// order.
        /// </summary>
        private void configureDifferentialDecoder_Combo()
        {
            cmbDifferentialDecoder.Items.Clear();
            foreach (VelnoTra.Settings.Types.DifferentialDecoder type in (VelnoTra.Settings.Types.DifferentialDecoder[])Enum.GetValues(typeof(VelnoTra.Settings.Types.DifferentialDecoder)))
            {
                cmbDifferentialDecoder.Items.Add(type.GetEnumDescription());
            }
        }

        /// <summary>
        /// Offers the descriptions of Mhz6, Mhz7 and Mhz8, in that order.
        /// </summary>
        private void configureChannelWidth_Combo()
        {
            // Only fill the combo box once, so that repeated invocations don't stack up the entries
            if (cmbChannelWidth.Items.Count < 1)
            {
                cmbChannelWidth.Items.AddRange(new string[] { VelnoTra.Settings.Types.Bandwidth.Mhz6.GetEnumDescription(), VelnoTra.Settings.Types.Bandwidth.Mhz7.GetEnumDescription(), VelnoTra.Settings.Types.Bandwidth.Mhz8.GetEnumDescription() });
            }
        }
        /// <summary>
        /// Suffix appended to plan names before they are passed to DeSerializeDefaultPlan and
        /// SerializeCollection during channel detection. It is C4ext for DTU_236A, C2ext for
        /// DTU_238 and CPext for any other model.
        /// </summary>
        private string CPext
        {
            get
            {
                switch (device.DeviceModel)
                {
                    case Types.DemodType.DTU_236A:
                        return Types.C4ext;
                    case Types.DemodType.DTU_238:
                        return Types.C2ext;
                    default:
                        return Types.CPext;
                }
            }
        }
        /// <summary>
        /// Set true when the form is shown and false once it has closed, so a caller can ask
        /// whether the dialog is currently on screen.
        /// </summary>
        public bool IsOpen { get; set; }
        protected override void OnShown(EventArgs e)
        {
            IsOpen = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            IsOpen = false;
        }

        public bool TestPointEnabled
        {
            get
            {
                return m_testPointEnabled;
            }
            set
            {
                m_testPointEnabled = value;
            }
        }

        /// <summary>
        /// Clamps the stored offset to the range 0 to 90. For example, -5 stores 0, 120 stores 90
        /// and 45 is kept as 45.
        /// </summary>
        public int TestPointOffset
        {
            get
            {
                return m_testPointOffset;
            }
            set
            {
                if (value < 0)
                {
                    m_testPointOffset = 0;
                }
                else if (value > 90)
                {
                    m_testPointOffset = 90;
                }
                else
                {
                    m_testPointOffset = value;
                }
            }
        }

        /// <summary>
        /// Backs onto remoteSettings. It must be set before the form loads, because
        /// frmSettings_Load, LoadSettings and GetLocalThresholds all read from it.
        /// </summary>
        public VelnoTra.Settings.MasterSettings Settings
        {
            get
            {
                return remoteSettings;
            }
            set
            {
                remoteSettings = value;
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException once the form is disposed, so a caller must read it
        /// before disposing the dialog. frmSettings_Load resets it to false.
        /// </summary>
        public bool ChannelPlanChanged
        {
            get
            {
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException("This object has already been disposed");
                }
                return channelPlanChanged;
            }
        }
        /// <summary>
        /// Reset to false on load and set true when the channel detection dialog returns OK. Unlike
        /// ChannelPlanChanged, it does not check for disposal.
        /// </summary>
        public bool ChannelRetuneNeeded
        {
            get
            {
                return channelRetuneNeeded;
            }
        }

        /// <summary>
        /// Write-only. The value is handed to ChannelDetectDialog as its RemoteIO.
        /// </summary>
        public VelnoTra.Components.FilesystemUtil FilesystemUtilReference
        {
            set
            {
                remoteIO = value;
            }
        }

        /// <summary>
        /// Supplies the log path and test point parameters shown by LoadSettings, and receives the
        /// modulation types chosen in channel detection.
        /// </summary>
        public VelnoTra.Settings.ClientSettings ClientSettings
        {
            get
            {
                return clientSettings;
            }
            set
            {
                clientSettings = value;
            }
        }

        /// <summary>
        /// Write-only switch that enables or disables the whole grpCNFreq group.
        /// </summary>
        public bool CNEnabled
        {
            set
            {
                grpCNFreq.Enabled = value;
            }
        }

        /// <summary>
        /// The getter checks the radio buttons in the order dBm, dBmV, dBuV and falls back to dBm
        /// when none is checked. The setter checks the matching button, and any other value leaves
        /// the buttons as they are.
        /// </summary>
        public VelnoTra.Settings.Types.LevelMeasurementUnits LevelMeasurementUnit
        {
            get
            {
                if (rdoDbm.Checked)
                {
                    return VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
                }
                else if (rdoDbmv.Checked)
                {
                    return VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV;
                }
                else if (rdoDbuv.Checked)
                {
                    return VelnoTra.Settings.Types.LevelMeasurementUnits.dBuV;
                }
                return VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
            }
            set
            {
                switch (value)
                {
                    case VelnoTra.Settings.Types.LevelMeasurementUnits.dBm:
                        rdoDbm.Checked = true;
                        break;
                    case VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV:
                        rdoDbmv.Checked = true;
                        break;
                    case VelnoTra.Settings.Types.LevelMeasurementUnits.dBuV:
                        rdoDbuv.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        public VelnoTra.Settings.Types.DifferentialDecoder DifferentialDecoder
        {
            get
            {
                return m_differentialDecoder;
            }
            set
            {
                m_differentialDecoder = value;
            }
        }

        /// <summary>
        /// Builds the dialog's working state in a fixed order. The combos are filled before
        /// anything selects an index in them, and m_DisableUpdate stays true until the very last
        /// step.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            this.m_DisableUpdate = true;
            configureModulationType_Combo();
            configureDifferentialDecoder_Combo();
            configureChannelWidth_Combo();
            this.channelPlan = new ChannelPlan();
            // Keeps the plan name as it stood when the dialog opened.
            this.origCurrentPlan = this.Settings.CurrentPlan;
            // Loads the device's stored plan from device.DevicePlan into a fresh ChannelPlan.
            this.channelPlan.DeSerializeCollection(device.DevicePlan);
            this.remoteProfile = new Profiles();
            // Needs configureModulationType_Combo to have added at least one item; otherwise
            // setting index 0 throws ArgumentOutOfRangeException.
            this.cmbProfileMode.SelectedIndex = 0;
            this.LoadSettings();
            // Selects the current channel by comparing each item's text with ChannelNumber. If the
            // first match is immediately followed by another item with the same text, the loop
            // stops and leaves the selection unchanged; otherwise the first match becomes the only
            // selected item. For example, with channel 3, items 2, 3, 3 leave the selection as it
            // was, while items 2, 3, 4 select index 1.
            if (this.currentChannel != null)
            {
                for (int i = 0; i < this.lstChannel.Items.Count; i++)
                {
                    if (this.lstChannel.Items[i].ToString() == this.currentChannel.ChannelNumber)
                    {
                        if (((i + 1) < this.lstChannel.Items.Count) && (this.lstChannel.Items[i + 1].ToString() == this.currentChannel.ChannelNumber))
                        {
                            break;
                        }
                        this.lstChannel.ClearSelected();
                        this.lstChannel.SelectedIndex = i;
                        break;
                    }
                }
            }
            // Formats both tuner limits with three decimals in the current culture, so a minimum
            // of 1.5 shows as 1.500.
            lblCnMaxMin.Text = "Minimum:   " + device.TunerMinimum.ToString("F3") + "  Maximum:  " + device.TunerMaximum.ToString("F3");
            UpdateTags();
            // These snapshots of the channel, plan and profile selections are taken after all
            // loading steps, so they match what the user first sees.
            prevChanNum = this.lstChannel.SelectedIndex;
            prevChanPlan = this.lstChannelPlan.Text;
            prevProfile = this.lstProfiles.Text;
            // All three flags start false once loading has finished, whatever the earlier steps
            // did to them.
            this.channelPlanChanged = false;
            this.channelRetuneNeeded = false;
            this.saveProfile = false;
            UpdateGrpQam();
            this.m_DisableUpdate = false;
        }

        /// <summary>
        /// Blocks the close whenever errorFlag is true and allows it otherwise; btnCancel_Click
        /// clears the flag.
        /// </summary>
        private void frmSettings_Closing(object sender, CancelEventArgs e)
        {
            if (errorFlag == true)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }

        }

        /// <summary>
        /// Builds a new Thresholds for each entry, sized to the remote entry's thresholder count,
        /// and assigns every field from remoteSettings. Only min(available modulation count, stored
        /// set count) entries are handled; for example, 4 modes and 6 stored sets fill indexes 0 to
        /// 3. localThresholds must already have at least that many slots.
        /// </summary>
        private void GetLocalThresholds()
        {
            int len = Math.Min(DemodModeManager.GetAvailableModTypes(device.DeviceModel).Length, remoteSettings.thresholds.Length);
            for (int i = 0; i < len; i++)
            {
                Thresholds tempres = new Thresholds();
                tempres.Initialize(remoteSettings.thresholds[i].thresholder.Length);
                localThresholds[i] = tempres;
                localThresholds[i].Type = remoteSettings.thresholds[i].Type;
                for (int j = 0; j < remoteSettings.thresholds[i].thresholder.Length; j++)
                {
                    localThresholds[i].thresholder[j].Type = remoteSettings.thresholds[i].thresholder[j].Type;
                    localThresholds[i].thresholder[j].OptionName = remoteSettings.thresholds[i].thresholder[j].OptionName;
                    localThresholds[i].thresholder[j].Enabled = remoteSettings.thresholds[i].thresholder[j].Enabled;
                    localThresholds[i].thresholder[j].LowFail = remoteSettings.thresholds[i].thresholder[j].LowFail;
                    localThresholds[i].thresholder[j].LowWarn = remoteSettings.thresholds[i].thresholder[j].LowWarn;
                    localThresholds[i].thresholder[j].UpperWarn = remoteSettings.thresholds[i].thresholder[j].UpperWarn;
                    localThresholds[i].thresholder[j].UpperFail = remoteSettings.thresholds[i].thresholder[j].UpperFail;
                }
            }
            // Marks the local array as filled, which UpdateLocalThresholds requires before it
            // writes anything.
            hasPrevMode = true;
        }

        /// <summary>
        /// Replaces localProfile with remoteProfile.Clone(). UpdateLocalProfile then writes the
        /// control values into this object.
        /// </summary>
        private void GetLocalProfile()
        {
            localProfile = (Profiles)this.remoteProfile.Clone();

        }

        //Active form - cursor
        private void frmSettings_Activated(object sender, EventArgs e)
        {
            // Shows the wait cursor each time the form is activated.
            Cursor.Current = Cursors.WaitCursor;
        }
        /// <summary>
        /// Updates local thresholds with current controls
        /// </summary>
        /// <param name="modeType">Index of the thresholds to update</param>
        private void UpdateLocalThresholds(VelnoTra.Settings.Types.ModulationType modeType)
        {
            // Does nothing until the local array is filled, or when given a negative mode.
            // Controls map to fixed slots: 0 RF level, 10 pilot level, 1 EVM, 2 MER, 3 margin, 4
            // and 5 the two BER controls, 6 PER, 7 error seconds, 8 burst error seconds and 9
            // PN23. Each thresholder array therefore needs at least 11 entries.
            if (hasPrevMode && modeType >= 0)
            {
                localThresholds[(int)modeType].thresholder[0].OptionName = v4tRFLevel.Tag.ToString();
                localThresholds[(int)modeType].thresholder[0].Enabled = v4tRFLevel.Enable;
                localThresholds[(int)modeType].thresholder[0].LowFail = v4tRFLevel.Low;
                localThresholds[(int)modeType].thresholder[0].LowWarn = v4tRFLevel.LowWarn;
                localThresholds[(int)modeType].thresholder[0].UpperWarn = v4tRFLevel.HighWarn;
                localThresholds[(int)modeType].thresholder[0].UpperFail = v4tRFLevel.High;

                localThresholds[(int)modeType].thresholder[10].OptionName = v4tPilotLevel.Tag.ToString();
                localThresholds[(int)modeType].thresholder[10].Enabled = v4tPilotLevel.Enable;
                localThresholds[(int)modeType].thresholder[10].LowFail = v4tPilotLevel.Low;
                localThresholds[(int)modeType].thresholder[10].LowWarn = v4tPilotLevel.LowWarn;
                localThresholds[(int)modeType].thresholder[10].UpperWarn = v4tPilotLevel.HighWarn;
                localThresholds[(int)modeType].thresholder[10].UpperFail = v4tPilotLevel.High;

                // Upper-bound measurements store 0 for both low limits, and only the upper warn
                // and fail values come from the control.
                localThresholds[(int)modeType].thresholder[1].OptionName = v2uEVM.Tag.ToString();
                localThresholds[(int)modeType].thresholder[1].Enabled = v2uEVM.Enable;
                localThresholds[(int)modeType].thresholder[1].LowFail = 0;
                localThresholds[(int)modeType].thresholder[1].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[1].UpperWarn = Convert.ToDouble(v2uEVM.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[1].UpperFail = Convert.ToDouble(v2uEVM.High, VelnoTra.Settings.Types.VelnoTraCulture);

                // MER and margin are lower-bound checks: their upper limits are fixed at 100, and
                // only the low limits come from the control.
                localThresholds[(int)modeType].thresholder[2].OptionName = v2lMER.Tag.ToString();
                localThresholds[(int)modeType].thresholder[2].Enabled = v2lMER.Enable;
                localThresholds[(int)modeType].thresholder[2].LowFail = Convert.ToDouble(v2lMER.Low, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[2].LowWarn = Convert.ToDouble(v2lMER.LowWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[2].UpperWarn = 100;
                localThresholds[(int)modeType].thresholder[2].UpperFail = 100;

                localThresholds[(int)modeType].thresholder[3].OptionName = v2lMargin.Tag.ToString();
                localThresholds[(int)modeType].thresholder[3].Enabled = v2lMargin.Enable;
                localThresholds[(int)modeType].thresholder[3].LowFail = Convert.ToDouble(v2lMargin.Low, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[3].LowWarn = Convert.ToDouble(v2lMargin.LowWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[3].UpperWarn = 100;
                localThresholds[(int)modeType].thresholder[3].UpperFail = 100;

                localThresholds[(int)modeType].thresholder[4].OptionName = v2vBer1.Tag.ToString();
                localThresholds[(int)modeType].thresholder[4].Enabled = v2vBer1.Enable;
                localThresholds[(int)modeType].thresholder[4].LowFail = 0;
                localThresholds[(int)modeType].thresholder[4].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[4].UpperWarn = Convert.ToDouble(v2vBer1.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[4].UpperFail = Convert.ToDouble(v2vBer1.High, VelnoTra.Settings.Types.VelnoTraCulture);

                localThresholds[(int)modeType].thresholder[5].OptionName = v2vBer2.Tag.ToString();
                localThresholds[(int)modeType].thresholder[5].Enabled = v2vBer2.Enable;
                localThresholds[(int)modeType].thresholder[5].LowFail = 0;
                localThresholds[(int)modeType].thresholder[5].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[5].UpperWarn = Convert.ToDouble(v2vBer2.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[5].UpperFail = Convert.ToDouble(v2vBer2.High, VelnoTra.Settings.Types.VelnoTraCulture);

                localThresholds[(int)modeType].thresholder[6].OptionName = v2uPER.Tag.ToString();
                localThresholds[(int)modeType].thresholder[6].Enabled = v2uPER.Enable;
                localThresholds[(int)modeType].thresholder[6].LowFail = 0;
                localThresholds[(int)modeType].thresholder[6].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[6].UpperWarn = Convert.ToDouble(v2uPER.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[6].UpperFail = Convert.ToDouble(v2uPER.High, VelnoTra.Settings.Types.VelnoTraCulture);

                localThresholds[(int)modeType].thresholder[7].OptionName = v2uErrorSec.Tag.ToString();
                localThresholds[(int)modeType].thresholder[7].Enabled = v2uErrorSec.Enable;
                localThresholds[(int)modeType].thresholder[7].LowFail = 0;
                localThresholds[(int)modeType].thresholder[7].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[7].UpperWarn = Convert.ToDouble(v2uErrorSec.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[7].UpperFail = Convert.ToDouble(v2uErrorSec.High, VelnoTra.Settings.Types.VelnoTraCulture);

                localThresholds[(int)modeType].thresholder[9].OptionName = v2vPN23.Tag.ToString();
                localThresholds[(int)modeType].thresholder[9].Enabled = v2vPN23.Enable;
                localThresholds[(int)modeType].thresholder[9].LowFail = 0;
                localThresholds[(int)modeType].thresholder[9].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[9].UpperWarn = Convert.ToDouble(v2vPN23.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[9].UpperFail = Convert.ToDouble(v2vPN23.High, VelnoTra.Settings.Types.VelnoTraCulture);

                localThresholds[(int)modeType].thresholder[8].OptionName = v2uBurstErrorSec.Tag.ToString();
                localThresholds[(int)modeType].thresholder[8].Enabled = v2uBurstErrorSec.Enable;
                localThresholds[(int)modeType].thresholder[8].LowFail = 0;
                localThresholds[(int)modeType].thresholder[8].LowWarn = 0;
                localThresholds[(int)modeType].thresholder[8].UpperWarn = Convert.ToDouble(v2uBurstErrorSec.HighWarn, VelnoTra.Settings.Types.VelnoTraCulture);
                localThresholds[(int)modeType].thresholder[8].UpperFail = Convert.ToDouble(v2uBurstErrorSec.High, VelnoTra.Settings.Types.VelnoTraCulture);
            }

        }

        /// <summary>
        /// Writes the alarm controls into localProfile.profileAlarms[prevProfileMode]. A
        /// prevProfileMode of -1 means no mode is selected, and then nothing is written. When flag
        /// is false, TriggerUpdateProfile runs first; OK and Apply both pass false.
        /// </summary>
        private void UpdateLocalProfile(bool flag)
        {
            //Update local profile based on input from controls
            if (prevProfileMode != -1)
            {
                if (flag == false)
                {
                    TriggerUpdateProfile();
                }

                // The profile's plan changes only when a non-empty item is selected; otherwise the
                // existing plan name stays.
                if (this.lstProfilePlan.SelectedItem != null && !String.IsNullOrEmpty(this.lstProfilePlan.SelectedItem.ToString()))
                {
                    localProfile.ChannelPlan = this.lstProfilePlan.SelectedItem.ToString();
                }
                localProfile.ProfileDesc = this.txtAIDesc.Text;
                //update the profile structure

                localProfile.profileAlarms[prevProfileMode].alarms[0].OptionName = a2vRFLevel.Tag.ToString();
                // Alarm slots are 0 RF level, 1 pilot level, 2 MER, 3 EVM, 4 margin, and 5 and 6
                // the two BER controls. Slots 2 and 4 become TwoLow and take only LowFail. Slots
                // 3, 5 and 6 become TwoHigh and take only UpperFail. Slots 0 and 1 keep their type
                // and take both limits.
                localProfile.profileAlarms[prevProfileMode].alarms[0].Enabled = a2vRFLevel.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[0].LowFail = a2vRFLevel.Low;
                localProfile.profileAlarms[prevProfileMode].alarms[0].UpperFail = a2vRFLevel.High;

                localProfile.profileAlarms[prevProfileMode].alarms[1].OptionName = a2vPilotLevel.Tag.ToString();
                localProfile.profileAlarms[prevProfileMode].alarms[1].Enabled = a2vPilotLevel.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[1].LowFail = a2vPilotLevel.Low;
                localProfile.profileAlarms[prevProfileMode].alarms[1].UpperFail = a2vPilotLevel.High;


                localProfile.profileAlarms[prevProfileMode].alarms[2].Type = Thresholds.eType.TwoLow;
                localProfile.profileAlarms[prevProfileMode].alarms[2].OptionName = a1lMER.Tag.ToString();
                localProfile.profileAlarms[prevProfileMode].alarms[2].Enabled = a1lMER.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[2].LowFail = a1lMER.Low;

                localProfile.profileAlarms[prevProfileMode].alarms[4].Type = Thresholds.eType.TwoLow;
                localProfile.profileAlarms[prevProfileMode].alarms[4].OptionName = a1lMargin.Tag.ToString();
                localProfile.profileAlarms[prevProfileMode].alarms[4].Enabled = a1lMargin.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[4].LowFail = a1lMargin.Low;

                localProfile.profileAlarms[prevProfileMode].alarms[3].Type = Thresholds.eType.TwoHigh;
                localProfile.profileAlarms[prevProfileMode].alarms[3].OptionName = a1uEVM.Tag.ToString();
                localProfile.profileAlarms[prevProfileMode].alarms[3].Enabled = a1uEVM.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[3].UpperFail = a1uEVM.High;

                localProfile.profileAlarms[prevProfileMode].alarms[5].Type = Thresholds.eType.TwoHigh;
                localProfile.profileAlarms[prevProfileMode].alarms[5].OptionName = a1lBer1.Tag.ToString();
                localProfile.profileAlarms[prevProfileMode].alarms[5].Enabled = a1lBer1.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[5].UpperFail = a1lBer1.High;

                localProfile.profileAlarms[prevProfileMode].alarms[6].Type = Thresholds.eType.TwoHigh;
                localProfile.profileAlarms[prevProfileMode].alarms[6].OptionName = a1lBer2.Tag.ToString();
                localProfile.profileAlarms[prevProfileMode].alarms[6].Enabled = a1lBer2.Enable;
                localProfile.profileAlarms[prevProfileMode].alarms[6].UpperFail = a1lBer2.High;
            }
        }

        /// <summary>
        /// Order matters here. The controls still show prevMode's values, so they are written into
        /// that entry before SetThresholds loads the new mode, and prevMode is updated only at the
        /// end.
        /// </summary>
        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Update local thresholds with changes occurring on the current control
            UpdateLocalThresholds(prevMode);
            //Update controls with thresholds and profile for currently selected controls
            SetThresholds();


            //Hide certain controls based on the current modulation
            if (cmbMode.Text.Equals("NTSC"))
            {
                // For the NTSC entry the pilot control stays visible with its items shown, the
                // digital panel is hidden, and both rows are relabelled as video carrier level and
                // carrier/noise ratio.
                v4tPilotLevel.Visible = true; //visible for threshold color bar
                lblPilotLevel.Visible = true;
                v4tPilotLevel.HideItems(false);
                pnlDigital.Visible = false;

                lblRFLevel.Text = "Video Carrier Level";
                lblPilotLevel.Text = "Carrier/Noise Ratio";
            }
            else
            {
                // Other modes hide the pilot control's items, and only EightVsb keeps the pilot
                // row visible.
                v4tPilotLevel.HideItems(true);
                if (DemodModeManager.GetEnum(cmbMode.Text) == VelnoTra.Settings.Types.ModulationType.EightVsb)
                {
                    v4tPilotLevel.Visible = true;
                    lblPilotLevel.Visible = true;
                }
                else
                {
                    v4tPilotLevel.Visible = false;
                    lblPilotLevel.Visible = false;
                }

                pnlDigital.Visible = true;

                // The RF label names the unit of the checked radio button; if none is checked, the
                // label keeps its previous text.
                if (rdoDbm.Checked)
                {
                    lblRFLevel.Text = String.Format(VelnoTra.Settings.Types.VelnoTraCulture, "RF Level ({0})", VelnoTra.Properties.Resources.strDbmName);
                }
                else if (rdoDbuv.Checked)
                {

                    lblRFLevel.Text = String.Format(VelnoTra.Settings.Types.VelnoTraCulture, "RF Level ({0})", VelnoTra.Properties.Resources.strDbuvName);
                }
                else if (rdoDbmv.Checked)
                {
                    lblRFLevel.Text = String.Format(VelnoTra.Settings.Types.VelnoTraCulture, "RF Level ({0})", VelnoTra.Properties.Resources.strDbmvName);
                }
                lblPilotLevel.Text = "Pilot Level (dBc)";
            }
            // The index is cast directly to ModulationType, so it relies on cmbMode's item order.
            // A SelectedIndex of -1 gives a negative mode, which UpdateLocalThresholds skips on
            // the next change.
            prevMode = (VelnoTra.Settings.Types.ModulationType)cmbMode.SelectedIndex;
            hasPrevMode = true;
			// Refreshes the enabled state of each threshold control after the new values are in
			// place.
			EnableControls();
        }

        /// <summary>
        /// Calls UpdateEnabled on all eleven threshold controls, the same set that
        /// UpdateLocalThresholds reads.
        /// </summary>
        private void EnableControls()
        {
            this.v4tRFLevel.UpdateEnabled();
            this.v4tPilotLevel.UpdateEnabled();
            this.v2uEVM.UpdateEnabled();
            this.v2lMER.UpdateEnabled();
            this.v2lMargin.UpdateEnabled();
            this.v2vBer1.UpdateEnabled();
            this.v2vBer2.UpdateEnabled();
            this.v2uPER.UpdateEnabled();
            this.v2uErrorSec.UpdateEnabled();
            this.v2uBurstErrorSec.UpdateEnabled();
            this.v2vPN23.UpdateEnabled();
        }

        /// <summary>
        /// Suffix of the default settings file read by Restore Defaults. It is M2ext for DTU_238
        /// and M4ext for DTU_236A and any other model.
        /// </summary>
        private string SettingsExtention
        {
            get
            {
                switch (device.DeviceModel)
                {
                    case Types.DemodType.DTU_236A:
                        return Types.M4ext;
                    case Types.DemodType.DTU_238:
                        return Types.M2ext;
                    default:
                        return Types.M4ext;
                }
            }
        }
        
        /// <summary>
        /// After the user confirms, reloads remoteSettings from the default file under APP_PATH and
        /// MSPath and rebuilds the plan and profile lists. It then tries to reselect the plan that
        /// was selected before and runs btnApply_Click.
        /// </summary>
        private void btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Are you sure that you want to restore the default settings?\n\nThis will overwrite all settings but will not delete your Channel Plans or Auto Inspect Profiles.", "Restore Defaults", MessageBoxButtons.YesNo))
            {
                String curChanPlan = "";
                Cursor.Current = Cursors.WaitCursor;
                // SelectedItem is read only when something is selected, so curChanPlan stays empty
                // otherwise.
                if (lstChannelPlan.SelectedIndex > -1)
                {
                    curChanPlan = lstChannelPlan.SelectedItem.ToString();
                }
                remoteSettings.DeSerializeCollection(Types.APP_PATH + "\\" + Types.MSPath, "default" + SettingsExtention, Types.DeviceFamily.QamVsb1GHz);
                // Both lists are cleared before LoadSettings refills them.
                lstChannelPlan.Items.Clear();
                lstProfiles.Items.Clear();
                LoadSettings();
                if (lstChannelPlan.Items.Count <= 0)
                {
                    lstChannelPlan.SelectedIndex = -1;
                }
                else
                {
                    // A matching name overrides the selection LoadSettings made, and the last
                    // match wins. Without a match, that selection stays, and index 0 is used only
                    // if nothing is selected. For example, old plan B in A, B, C selects index 1.
                    for (int i = 0; i < lstChannelPlan.Items.Count; i++)
                    {
                        if (curChanPlan == lstChannelPlan.Items[i].ToString())
                        {
                            lstChannelPlan.SelectedIndex = i;
                        }
                    }
                    if (lstChannelPlan.SelectedIndex == -1)
                    {
                        lstChannelPlan.SelectedIndex = 0;
                    }
                }
                // Clears both pending-save flags before btnApply_Click runs, so that call starts
                // with no plan or profile save pending.
                saveProfile = savePlan = false;

                btnApply_Click(sender, e);
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Same steps as btnApply_Click, except that UpdateTags is not called.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // This must be set first, because UpdateLocalProfile indexes profileAlarms with it and
            // skips everything when it is -1.
            prevProfileMode = cmbProfileMode.SelectedIndex;
            UpdateLocalProfile(false);
            SaveChanges();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            prevProfileMode = cmbProfileMode.SelectedIndex;
            UpdateLocalProfile(false);
            SaveChanges();
            UpdateTags();
        }

        /// <summary>
        /// Clears errorFlag so that frmSettings_Closing lets the form close, and shows the wait
        /// cursor.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            errorFlag = false;
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Runs channel detection in stages. It saves any pending plan edit, shows
        /// ChannelDetectDialog to choose the plan, units and minimum level, then runs ChannelDetect
        /// on the device. If any channel is found, the result is saved under the new plan name and
        /// selected.
        /// </summary>
        private void btnChannelDetect_Click(object sender, EventArgs e)
        {
            UpdateChannel();
            //check to see if anything has changed and then ask the user to save their original plan
            if (savePlan && lstChannelPlan.Items.Count > 0)
            {
                // Needs a selected plan whenever the list is non-empty, since SelectedItem is used
                // as the name.
                SaveChannelPlan(lstChannelPlan.SelectedItem.ToString(), true);
                savePlan = false;
            }

            ChannelPlan curChanPlan = new ChannelPlan();
            
            //set up channel detection dialog
            ChannelDetectDialog chanDetectDialog = new ChannelDetectDialog(curChanPlan);
            // Only DTU_236A and DTU_238 set a SettingsMode; other models leave the dialog's own
            // value.
            switch (device.DeviceModel)
            {
                case Types.DemodType.DTU_236A:
                    chanDetectDialog.SettingsMode = Types.DeviceFamily.QamVsb1GHz;
                    break;
                case Types.DemodType.DTU_238:
                    chanDetectDialog.SettingsMode = Types.DeviceFamily.Cofdm;
                    break;
            }
            chanDetectDialog.RemoteIO = remoteIO;
            chanDetectDialog.MeasurementUnits = LevelMeasurementUnit;
            // The suggested minimum is -20 dBmV, converted to the unit currently chosen in this
            // dialog.
            chanDetectDialog.MinLevel = new Level(-20, VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV).Get(LevelMeasurementUnit);
            chanDetectDialog.ShowDialog();
            // The chosen modulation types reach clientSettings whether the dialog returned OK or
            // not.
            clientSettings.SetModulationTypes(chanDetectDialog.ModulationTypes);
            if (chanDetectDialog.DialogResult == DialogResult.OK)
            {
                channelRetuneNeeded = true;
                // Maps the chosen plan name to a band. Any name not listed stays BAND_BROADCAST,
                // the same as Broadcast.
                Types.ChannelBand bandPlan = Types.ChannelBand.BAND_BROADCAST;
                if (chanDetectDialog.PlanName == "FCC Cable")
                {
                    bandPlan = Types.ChannelBand.BAND_CABLE;
                }
                else if (chanDetectDialog.PlanName == "HRC Cable")
                {
                    bandPlan = Types.ChannelBand.BAND_HRC;
                }
                else if (chanDetectDialog.PlanName == "IRC Cable")
                {
                    bandPlan = Types.ChannelBand.BAND_IRC;
                }
                else if (chanDetectDialog.PlanName == "Broadcast")
                {
                    bandPlan = Types.ChannelBand.BAND_BROADCAST;
                }
                // planManager holds the Clone() result taken before DeSerializeDefaultPlan loads
                // the default file into the dialog's plan. Its m_Channels are then assigned back
                // onto that plan.
                ChannelPlan planManager = (ChannelPlan)chanDetectDialog.Plan.Clone();
                createPlan = true;
                savePlan = true;

                //get plan
                ChannelPlan detectedChanPlan = chanDetectDialog.Plan;
                detectedChanPlan.DeSerializeDefaultPlan(chanDetectDialog.PlanName + CPext);
                detectedChanPlan.m_Channels = planManager.m_Channels;
                //just pass the collection not the detect object.
                ChannelDetect chanDetect = new ChannelDetect();
                // ChannelDetect takes its minimum in dBmV, so the dialog's value is converted from
                // the dialog's unit.
                chanDetect.MinLevel = new Level(chanDetectDialog.MinLevel, chanDetectDialog.MeasurementUnits).Get(VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV);

                chanDetect.Plan = detectedChanPlan;
                chanDetect.Device = device;
                chanDetect.SetModulationTypes (clientSettings.ModulationTypes);
                chanDetect.BeginDetection();
                // Whether anything was found is judged from the plan count straight after
                // BeginDetection returns.
                if (chanDetect.Plan.Count > 0)
                {
                    detectedChanPlan.Template = bandPlan;
                    if (detectedChanPlan.ContainsChannelType(VelnoTra.Settings.Types.ModulationType.Ntsc)) //ask user for frequency as this will involve retuning device
                    {
                        CarrierNoiseSetFrequencyDialog dlg = new CarrierNoiseSetFrequencyDialog(device);
                        dlg.ShowDialog();
                        // The dialog frequency is multiplied by 1000000 and truncated to int; for
                        // example, 55.25 gives 55250000.
                        detectedChanPlan.CarrierSignal = (int)(dlg.Frequency * 1000000);
                    }
                    // Saved under the new plan name plus CPext. The plans list is then rebuilt and
                    // the new plan selected.
                    detectedChanPlan.SerializeCollection(chanDetectDialog.NewPlan + CPext);
                    RedisplayList("plans");
                    if (lstChannelPlan.Items.Count > 0)
                    {
                        EmptyChannelPlanListToggle(true);
                        lstChannelPlan.SelectedItem = chanDetectDialog.NewPlan;
                    }
                }
                else //no channels detected
                {
                    // Both flags are cleared so a detection that found nothing leaves no plan to
                    // create or save.
                    createPlan = false;
                    savePlan = false;
                    MessageBox.Show(this, "No channels were detected, please check your source and make sure you are looking for the correct types of channels.", "No Channels Found");
                }
            }
        }

        /// <summary>
        /// Load settings into the dialog controls from settings objects
        /// </summary>
        private void LoadSettings()
        {
            SetLevelMeasurementUnit(remoteSettings);
            GetLocalThresholds();
            // GetLocalThresholds has just set this true. Clearing it stops the mode change below
            // from writing the controls' stale values over the freshly built thresholds.
            hasPrevMode = false;
            cmbMode.SelectedIndex = 0;
            // Set explicitly because assigning index 0 raises SelectedIndexChanged only when the
            // index actually changes.
            prevMode = (VelnoTra.Settings.Types.ModulationType)cmbMode.SelectedIndex;
            SetThresholds();
            ListChannelPlans();
            ListProfiles();
            SetAlarmSettings(remoteSettings);
            SetBerWindowReset(remoteSettings);
            SetLogSettings(remoteSettings);
            SetAutoInspectProfile(remoteSettings);
            SetCurrentLogPath(clientSettings);
            SetTestPointParameters(clientSettings);
            if (lstChannelPlan.Items.Count <= 0)
            {
                EmptyChannelPlanListToggle(false);
            }
            else
            {
                // Clearing first means a CurrentPlan missing from the list leaves nothing
                // selected, and the toggle then receives false, as it does for an empty list.
                lstChannelPlan.SelectedItem = null;
                lstChannelPlan.SelectedItem = remoteSettings.CurrentPlan;
                EmptyChannelPlanListToggle(!(lstChannelPlan.SelectedItem == null));
            }
            if (lstProfiles.Items.Count <= 0)
            {
                EmptyProfileListToggle(false);
            }
            measureFirstTime = false;
        }

        /// <summary>
        /// The alarm combos are set through SelectedValue, so the match is made on their value
        /// member rather than on their display text.
        /// </summary>
        private void SetAlarmSettings(VelnoTra.Settings.MasterSettings cs)
        {
            chkEnableAlarmLog.Checked = cs.alarmSettings.Enabled;
            cmbAlarmInterval.SelectedValue = cs.alarmSettings.Interval;
            cmbStoreAlarmLog.SelectedValue = cs.alarmSettings.StoreFor;
        }
    }
}
