/*
 * Builds the settings dialog's combo lists, exposes its values as properties, and moves threshold
 * and alarm-profile limits between the remote settings, two local working copies and the on-screen
 * controls. On load, the combos are filled first. The channel plan and profile are then taken from
 * the device, LoadSettings and UpdateTags populate the form, and the current selections are
 * recorded as the "previous" state. GetLocalThresholds and GetLocalProfile copy remote values into
 * localThresholds and localProfile, converting the RF-level row from dBmV into whichever unit
 * radio button is checked. UpdateLocalThresholds and UpdateLocalProfile copy in the other
 * direction, from the controls, and a change in cmbMode saves the old mode's row before showing
 * the new one.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Properties;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.Products.VelnoTra
{
	public partial class frmSettings : Form
	{
        /// <summary>
        /// Fills cmbModType, cmbMode and cmbProfileMode with the same names in the same order, so a
        /// given index means the same modulation type in all three lists.
        /// cmbMode_SelectedIndexChanged casts cmbMode's SelectedIndex straight to ModulationType,
        /// so it relies on this order lining up with the enum numbering. If the device model
        /// reports no types (null), the three lists stay empty after the clear.
        /// </summary>
        private void configureModulationType_Combo()
        {
            // Clearing first lets the method run again without doubling the entries in any of the
            // three lists.
            this.cmbModType.Items.Clear();
            this.cmbMode.Items.Clear();
            this.cmbProfileMode.Items.Clear();
            ModulationType[] availableModTypes = DemodModeManager.GetAvailableModTypes(this.device.DeviceModel);
            if (availableModTypes != null)
            {
                int index = 0;
                while (index < availableModTypes.Length)
                {
                    this.cmbModType.Items.Add(DemodModeManager.GetName(availableModTypes[index]));
                    this.cmbMode.Items.Add(DemodModeManager.GetName(availableModTypes[index]));
                    this.cmbProfileMode.Items.Add(DemodModeManager.GetName(availableModTypes[index]));
                    unchecked { ++index; }
                }
            }
        }

        /// <summary>
        /// Adds one entry per DifferentialDecoder value, using each value's description text.
        /// Enum.GetValues returns the values sorted by their underlying number, so combo index i is
        /// the i-th value in that order, not necessarily the value whose number is i.
        /// </summary>
        private void configureDifferentialDecoder_Combo()
        {
            this.cmbDifferentialDecoder.Items.Clear();
            DifferentialDecoder[] enumList = (DifferentialDecoder[])Enum.GetValues(typeof(DifferentialDecoder));
            int index = 0;
            while (index < enumList.Length)
            {
                this.cmbDifferentialDecoder.Items.Add(Tools.GetEnumDescription(enumList[index]));
                unchecked { ++index; }
            }
        }

        /// <summary>
        /// Unlike the two combos above, this one is never cleared. The count check makes the method
        /// add the three widths only on the first call: a second call sees Count 3 and returns, so
        /// repeated loads produce no duplicates.
        /// </summary>
        private void configureChannelWidth_Combo()
        {
            if (cmbChannelWidth.Items.Count >= 1)
                return;
            cmbChannelWidth.Items.AddRange(new object[] { "6MHz", "7MHz", "8MHz" });
        }
		
		/// <summary>
		/// Picks one of four Types values by device model. Board1077, AD1300 and DTU236A each map
		/// to their own value, and every other model falls back to Types.CPext.
		/// </summary>
		private string CPext
		{
			get
			{
				switch (this.device.DeviceModel)
				{
					case Solvelix.Products.VelnoTra.Settings.Types.DemodType.Board1077:
						return Types.C2ext;
					case Solvelix.Products.VelnoTra.Settings.Types.DemodType.AD1300:
						return Types.C3ext;
					case Solvelix.Products.VelnoTra.Settings.Types.DemodType.DTU236A:
						return Types.C4ext;
					default:
						return Types.CPext;
				}
					
			}
		}

		///<summary>Get/set the test point enable state</summary>
		public bool TestPointEnabled
		{
			get
			{
				return this.m_testPointEnabled;
			}
			set
			{
				this.m_testPointEnabled = value;
			}
		}

		///<summary>Get/set the test point carrier offset value</summary>
		public int TestPointOffset
		{
			get
			{
				return this.m_testPointOffset;
			}
			// Clamps into the range 0 to 90 instead of rejecting the value: setting -5 stores 0,
			// setting 120 stores 90, and 45 is kept as it is.
			set
			{
				if (value < 0)
				{
					this.m_testPointOffset = 0;
				}
				else if (value > 90)
				{
					this.m_testPointOffset = 90;
				}
				else
				{
					this.m_testPointOffset = value;
				}
			}
		}

		///<summary>Get/set the remote settings</summary>
		public MasterSettings Settings
		{
			get
			{
				return this.remoteSettings;
			}
			set
			{
				this.remoteSettings = value;
			}
		}

		
		
		///<summary>Get if the channel plan for the device has changed, all remote settings should not be sent back </summary>
		public bool ChannelPlanChanged
		{
			get
			{
				// Reading this after the form is disposed throws, so callers must read it before
				// disposing the dialog. frmSettings_Load resets it to false, so it only reflects
				// changes made after loading.
				if (this.IsDisposed)
                {
                    throw new ObjectDisposedException("This object has already been disposed");
				}
				return this.channelPlanChanged;
			}
		}
		
		///<summary>Get/set the device reference</summary>
		public RemoteTypes RemoteTypesReference
		{
			// Write-only: the reference is stored in remoteIO and cannot be read back through this
			// property.
			set
			{
                this.remoteIO = value;
			}
		}

        public string RemoteHost
        {
            get
            {
                return this.remoteHost;
            }
            set
            {
                this.remoteHost = value;
            }
        }


        public ClientSettings ClientSettings
        {
            get
            {
                return this.clientSettings;
            }
            set
            {
                this.clientSettings = value;
            }
        }
		

		public bool CNEnabled
		{
			// Write-only; it enables or disables the whole grpCNFreq group box, and with it every
			// control inside.
			set
			{
				this.grpCNFreq.Enabled = value;
			}
		}

        public LevelMeasurementUnits LevelMeasurementUnit
        {
            get
            {
                // Checks the buttons in the order dBm, dBmV, dBuV and returns Unknown when none of
                // them is checked.
                if (this.rdoDbm.Checked)
                    return LevelMeasurementUnits.dBm;
                else if (this.rdoDbmv.Checked)
                    return LevelMeasurementUnits.dBmV;
                else if (this.rdoDbuv.Checked)
                    return LevelMeasurementUnits.dBuV;
                else
                    return LevelMeasurementUnits.Unknown;
            }
            set
            {
                // Only the three known units check a button; Unknown or any other value falls to
                // default and leaves the current selection unchanged.
                switch (value)
                {
                    case LevelMeasurementUnits.dBm:
                        this.rdoDbm.Checked = true;
                        break;
                    case LevelMeasurementUnits.dBmV:
                        this.rdoDbmv.Checked = true;
                        break;
                    case LevelMeasurementUnits.dBuV:
                        this.rdoDbuv.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        public DifferentialDecoder DifferentialDecoder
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

        private void frmSettings_Load(object sender, EventArgs e)
        {
            // Raised for the whole load and lowered only at the very end. If a step in between
            // throws, the flag is not lowered.
            m_DisableUpdate = true;

            // The combos are filled before anything selects in them. cmbProfileMode.SelectedIndex
            // = 0 below needs at least one entry, so the device must report at least one
            // modulation type.
            configureModulationType_Combo();
            configureDifferentialDecoder_Combo();
            configureChannelWidth_Combo();
            
            this.cPlan = this.device.remoteSettingsChannelPlan;
            // The profile is built from device.remoteProfile. Its DefaultDir is then taken from
            // the channel plan read on the line before.
            this.remoteProfile = new Profiles(this.device.remoteProfile);
            this.cmbProfileMode.SelectedIndex = 0;
            this.remoteProfile.DefaultDir = this.cPlan.DefaultDir;
            // Processes pending window messages before the LoadSettings work starts.
            Application.DoEvents();
            this.LoadSettings();
            this.UpdateTags();
            // The previous channel, plan and profile are recorded only after LoadSettings and
            // UpdateTags have set the lists. They therefore describe the loaded state that later
            // changes are compared against.
            this.prevChanNum = this.lstChannel.SelectedIndex;
            this.prevChanPlan = this.lstChannelPlan.Text;
            this.prevProfile = this.lstProfiles.Text;
            // Both flags are cleared after loading, so anything set while the form was being
            // filled does not count as a user change.
            this.channelPlanChanged = false;
            this.saveProfile = false;
            this.updateGrpQam();
            SplashScreen.CloseForm();

            m_DisableUpdate = false;
        }

        private void frmSettings_Closing(object sender, CancelEventArgs e)
        {
            // While errorFlag is set the close is cancelled and the dialog stays open. Otherwise
            // Cancel is set to false explicitly, which allows the close.
            if (this.errorFlag)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }
        }

		/// <summary>
		/// Copies each modulation mode's remote thresholds into a new Thresholds in
		/// localThresholds. The number of modes copied is the smaller of the device's mode count
		/// and the remote array length: with 5 available types and 8 remote entries, only indices 0
		/// to 4 are filled. localThresholds must have room for that many entries, and each new
		/// Thresholds must hold ThresholdType.Count rows.
		/// </summary>
		private void GetLocalThresholds()
		{
			int numOfModes = Math.Min(DemodModeManager.GetAvailableModTypes(this.device.DeviceModel).Length, this.remoteSettings.thresholds.Length);
			for (int i = 0; i < numOfModes; i++)
			{
                // The new object replaces whatever was in the slot, so earlier local edits for
                // these modes are discarded.
                this.localThresholds[i] = new Thresholds();
                this.localThresholds[i].Type = this.remoteSettings.thresholds[i].Type;

				for (int j = 0; j < (int)ThresholdType.Count; j++)
				{
                    this.localThresholds[i].thresholder[j].OptionName = this.remoteSettings.thresholds[i].thresholder[j].OptionName;
                    this.localThresholds[i].thresholder[j].Enabled = this.remoteSettings.thresholds[i].thresholder[j].Enabled;
					// Row 0 is the RF level, stored remotely in dBmV. It is converted to dBm,
					// which needs the device impedance DeviceOhm, or to dBuV to match the checked
					// unit, and is copied unchanged when dBmV is checked. All other rows are
					// copied as they are.
					if (j == 0 && !this.rdoDbmv.Checked)
					{
						if (this.rdoDbm.Checked)
						{
                            this.localThresholds[i].thresholder[j].LowFail = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteSettings.thresholds[i].thresholder[j].LowFail);
                            this.localThresholds[i].thresholder[j].LowWarn = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteSettings.thresholds[i].thresholder[j].LowWarn);
                            this.localThresholds[i].thresholder[j].UpperWarn = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteSettings.thresholds[i].thresholder[j].UpperWarn);
                            this.localThresholds[i].thresholder[j].UpperFail = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteSettings.thresholds[i].thresholder[j].UpperFail);
						}
						else if (this.rdoDbuv.Checked)
						{
                            this.localThresholds[i].thresholder[j].LowFail = RFLevel.convertDbmv2Dbuv(this.remoteSettings.thresholds[i].thresholder[j].LowFail);
                            this.localThresholds[i].thresholder[j].LowWarn = RFLevel.convertDbmv2Dbuv(this.remoteSettings.thresholds[i].thresholder[j].LowWarn);
                            this.localThresholds[i].thresholder[j].UpperWarn = RFLevel.convertDbmv2Dbuv(this.remoteSettings.thresholds[i].thresholder[j].UpperWarn);
                            this.localThresholds[i].thresholder[j].UpperFail = RFLevel.convertDbmv2Dbuv(this.remoteSettings.thresholds[i].thresholder[j].UpperFail);
						}
                    }
                    else
                    {
                        this.localThresholds[i].thresholder[j].LowFail = this.remoteSettings.thresholds[i].thresholder[j].LowFail;
                        this.localThresholds[i].thresholder[j].LowWarn = this.remoteSettings.thresholds[i].thresholder[j].LowWarn;
                        this.localThresholds[i].thresholder[j].UpperWarn = this.remoteSettings.thresholds[i].thresholder[j].UpperWarn;
                        this.localThresholds[i].thresholder[j].UpperFail = this.remoteSettings.thresholds[i].thresholder[j].UpperFail;
                    }
                }
			}
            // Setting hasPrevMode lets UpdateLocalThresholds write the controls back into these
            // rows.
            this.hasPrevMode = true;
		}

		/// <summary>
		/// Copies the remote profile into localProfile in place, without creating new objects.
		/// localProfile and its profileAlarms array must therefore already exist with an entry for
		/// every available modulation type. remoteProfile.profileAlarms must also have those
		/// entries, since i is not checked against its length.
		/// </summary>
		private void GetLocalProfile()
		{
            this.localProfile.ChannelPlan = this.remoteProfile.ChannelPlan;
            this.localProfile.DefaultDir = this.remoteProfile.DefaultDir;
            this.localProfile.ProfileDesc = this.remoteProfile.ProfileDesc;
			for (int i = 0; i < DemodModeManager.GetAvailableModTypes(this.device.DeviceModel).Length; i++)
			{
				for (int j = 0; j < (int)TestType.Count; j++)
				{
					// Alarm slots missing from the remote row are zeroed rather than skipped. If
					// the remote row held 5 alarms and TestType.Count were 7, slots 5 and 6 would
					// get 0.0 for all four limits, while their Enabled, OptionName and Type stay
					// unchanged.
					if (j < this.remoteProfile.profileAlarms[i].alarms.Length)
					{
                        this.localProfile.profileAlarms[i].alarms[j].Enabled = this.remoteProfile.profileAlarms[i].alarms[j].Enabled;
                        this.localProfile.profileAlarms[i].alarms[j].OptionName = this.remoteProfile.profileAlarms[i].alarms[j].OptionName;
                        this.localProfile.profileAlarms[i].alarms[j].Type = this.remoteProfile.profileAlarms[i].alarms[j].Type;
						// As in GetLocalThresholds, only slot 0 (the RF level) is converted out of
						// dBmV into the checked unit, using the remote settings' DeviceOhm for
						// dBm.
						if (j == 0 && !this.rdoDbmv.Checked)
						{
							if (this.rdoDbm.Checked)
							{
                                this.localProfile.profileAlarms[i].alarms[j].LowFail = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteProfile.profileAlarms[i].alarms[j].LowFail);
                                this.localProfile.profileAlarms[i].alarms[j].LowWarn = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteProfile.profileAlarms[i].alarms[j].LowWarn);
                                this.localProfile.profileAlarms[i].alarms[j].UpperWarn = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteProfile.profileAlarms[i].alarms[j].UpperWarn);
                                this.localProfile.profileAlarms[i].alarms[j].UpperFail = RFLevel.convertDbmv2Dbm(this.remoteSettings.DeviceOhm, this.remoteProfile.profileAlarms[i].alarms[j].UpperFail);
							}
							else if (this.rdoDbuv.Checked)
							{
                                this.localProfile.profileAlarms[i].alarms[j].LowFail = RFLevel.convertDbmv2Dbuv(this.remoteProfile.profileAlarms[i].alarms[j].LowFail);
                                this.localProfile.profileAlarms[i].alarms[j].LowWarn = RFLevel.convertDbmv2Dbuv(this.remoteProfile.profileAlarms[i].alarms[j].LowWarn);
                                this.localProfile.profileAlarms[i].alarms[j].UpperWarn = RFLevel.convertDbmv2Dbuv(this.remoteProfile.profileAlarms[i].alarms[j].UpperWarn);
                                this.localProfile.profileAlarms[i].alarms[j].UpperFail = RFLevel.convertDbmv2Dbuv(this.remoteProfile.profileAlarms[i].alarms[j].UpperFail);
							}
                        }
                        else
                        {
                            this.localProfile.profileAlarms[i].alarms[j].LowFail = this.remoteProfile.profileAlarms[i].alarms[j].LowFail;
                            this.localProfile.profileAlarms[i].alarms[j].LowWarn = this.remoteProfile.profileAlarms[i].alarms[j].LowWarn;
                            this.localProfile.profileAlarms[i].alarms[j].UpperWarn = this.remoteProfile.profileAlarms[i].alarms[j].UpperWarn;
                            this.localProfile.profileAlarms[i].alarms[j].UpperFail = this.remoteProfile.profileAlarms[i].alarms[j].UpperFail;
                        }
					}
					else
					{
                        this.localProfile.profileAlarms[i].alarms[j].LowFail = 0.0;
                        this.localProfile.profileAlarms[i].alarms[j].LowWarn = 0.0;
                        this.localProfile.profileAlarms[i].alarms[j].UpperWarn = 0.0;
                        this.localProfile.profileAlarms[i].alarms[j].UpperFail = 0.0;
					}
                }
            }
		}

        private void frmSettings_Activated(object sender, EventArgs e)
        {
            // The wait cursor is set on every activation, not only the first.
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Writes the current threshold controls back into row modeType of localThresholds. Nothing
        /// happens until hasPrevMode is set, or when modeType is negative, as it is when cast from
        /// a SelectedIndex of -1. Values are stored as displayed, so the RF row stays in the
        /// on-screen unit and is not converted back to dBmV here. Every control's Tag must be
        /// non-null for Tag.ToString().
        /// </summary>
        private void UpdateLocalThresholds(ModulationType modeType)
        {
            if (this.hasPrevMode && (int)modeType >= 0)
            {
                this.localThresholds[(int)modeType].thresholder[0].OptionName = this.v4tRFLevel.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[0].Enabled = this.v4tRFLevel.Enable;
                // Values are parsed with VelnoTraCulture so the decimal separator matches how the
                // controls were filled. Text that cannot be parsed throws.
                this.localThresholds[(int)modeType].thresholder[0].LowFail = Convert.ToDouble(this.v4tRFLevel.Low, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[0].LowWarn = Convert.ToDouble(this.v4tRFLevel.LowWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[0].UpperWarn = Convert.ToDouble(this.v4tRFLevel.HighWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[0].UpperFail = Convert.ToDouble(this.v4tRFLevel.High, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[1].OptionName = this.v4tPilotLevel.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[1].Enabled = this.v4tPilotLevel.Enable;
                this.localThresholds[(int)modeType].thresholder[1].LowFail = Convert.ToDouble(this.v4tPilotLevel.Low, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[1].LowWarn = Convert.ToDouble(this.v4tPilotLevel.LowWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[1].UpperWarn = Convert.ToDouble(this.v4tPilotLevel.HighWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[1].UpperFail = Convert.ToDouble(this.v4tPilotLevel.High, VelnoTraCulture);
                // Upper-only controls (v2u prefix) have no low limits, so LowFail and LowWarn are
                // stored as 0.0. MER and margin below are low-only, and both of their upper limits
                // are stored as 100.0.
                this.localThresholds[(int)modeType].thresholder[2].OptionName = this.v2uEVM.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[2].Enabled = this.v2uEVM.Enable;
                this.localThresholds[(int)modeType].thresholder[2].LowFail = 0.0;
                this.localThresholds[(int)modeType].thresholder[2].LowWarn = 0.0;
                this.localThresholds[(int)modeType].thresholder[2].UpperWarn = Convert.ToDouble(this.v2uEVM.HighWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[2].UpperFail = Convert.ToDouble(this.v2uEVM.High, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[3].OptionName = this.v2lMER.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[3].Enabled = this.v2lMER.Enable;
                this.localThresholds[(int)modeType].thresholder[3].LowFail = Convert.ToDouble(this.v2lMER.Low, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[3].LowWarn = Convert.ToDouble(this.v2lMER.LowWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[3].UpperWarn = 100.0;
                this.localThresholds[(int)modeType].thresholder[3].UpperFail = 100.0;
                this.localThresholds[(int)modeType].thresholder[4].OptionName = this.v2lMargin.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[4].Enabled = this.v2lMargin.Enable;
                this.localThresholds[(int)modeType].thresholder[4].LowFail = Convert.ToDouble(this.v2lMargin.Low, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[4].LowWarn = Convert.ToDouble(this.v2lMargin.LowWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[4].UpperWarn = 100.0;
                this.localThresholds[(int)modeType].thresholder[4].UpperFail = 100.0;
                // For the four-value v2v controls the mapping is HighWarn1 to LowFail, HighWarn2
                // to LowWarn, High1 to UpperWarn and High2 to UpperFail.
                this.localThresholds[(int)modeType].thresholder[5].OptionName = this.v2vPreFEC.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[5].Enabled = this.v2vPreFEC.Enable;
                this.localThresholds[(int)modeType].thresholder[5].LowFail = Convert.ToDouble(this.v2vPreFEC.HighWarn1, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[5].LowWarn = Convert.ToDouble(this.v2vPreFEC.HighWarn2, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[5].UpperWarn = Convert.ToDouble(this.v2vPreFEC.High1, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[5].UpperFail = Convert.ToDouble(this.v2vPreFEC.High2, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[6].OptionName = this.v2vPostFEC.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[6].Enabled = this.v2vPostFEC.Enable;
                this.localThresholds[(int)modeType].thresholder[6].LowFail = Convert.ToDouble(this.v2vPostFEC.HighWarn1, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[6].LowWarn = Convert.ToDouble(this.v2vPostFEC.HighWarn2, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[6].UpperWarn = Convert.ToDouble(this.v2vPostFEC.High1, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[6].UpperFail = Convert.ToDouble(this.v2vPostFEC.High2, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[7].OptionName = this.v2uPER.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[7].Enabled = this.v2uPER.Enable;
                this.localThresholds[(int)modeType].thresholder[7].LowFail = 0.0;
                this.localThresholds[(int)modeType].thresholder[7].LowWarn = 0.0;
                this.localThresholds[(int)modeType].thresholder[7].UpperWarn = Convert.ToDouble(this.v2uPER.HighWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[7].UpperFail = Convert.ToDouble(this.v2uPER.High, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[8].OptionName = this.v2uErrorSec.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[8].Enabled = this.v2uErrorSec.Enable;
                this.localThresholds[(int)modeType].thresholder[8].LowFail = 0.0;
                this.localThresholds[(int)modeType].thresholder[8].LowWarn = 0.0;
                this.localThresholds[(int)modeType].thresholder[8].UpperWarn = Convert.ToDouble(this.v2uErrorSec.HighWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[8].UpperFail = Convert.ToDouble(this.v2uErrorSec.High, VelnoTraCulture);
                // Row 10 is written before row 9; the rows are independent, so the order has no
                // effect.
                this.localThresholds[(int)modeType].thresholder[10].OptionName = this.v2vPN23.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[10].Enabled = this.v2vPN23.Enable;
                this.localThresholds[(int)modeType].thresholder[10].LowFail = Convert.ToDouble(this.v2vPN23.HighWarn1, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[10].LowWarn = Convert.ToDouble(this.v2vPN23.HighWarn2, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[10].UpperWarn = Convert.ToDouble(this.v2vPN23.High1, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[10].UpperFail = Convert.ToDouble(this.v2vPN23.High2, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[9].OptionName = this.v2uBurstErrorSec.Tag.ToString();
                this.localThresholds[(int)modeType].thresholder[9].Enabled = this.v2uBurstErrorSec.Enable;
                this.localThresholds[(int)modeType].thresholder[9].LowFail = 0.0;
                this.localThresholds[(int)modeType].thresholder[9].LowWarn = 0.0;
                this.localThresholds[(int)modeType].thresholder[9].UpperWarn = Convert.ToDouble(this.v2uBurstErrorSec.HighWarn, VelnoTraCulture);
                this.localThresholds[(int)modeType].thresholder[9].UpperFail = Convert.ToDouble(this.v2uBurstErrorSec.High, VelnoTraCulture);
            }
        }

        /// <summary>
        /// Saves the profile controls into localProfile's row for prevProfileMode, the mode that
        /// was on screen; -1 means no mode has been shown yet, and then nothing is saved.
        /// TriggerUpdateProfile runs first only when flag is false. Only the limits the controls
        /// show are assigned: LowFail and UpperFail for RF and pilot, LowFail for the TwoLow rows
        /// and UpperFail for the TwoHigh rows. All other limits keep their earlier values.
        /// </summary>
        private void UpdateLocalProfile(bool flag)
        {
            if (this.prevProfileMode != -1)
            {
                if (!flag)
                {
                    this.TriggerUpdateProfile();
                }
                // An empty or missing selection keeps the channel plan already in localProfile
                // instead of blanking it.
                if (this.lstProfilePlan.SelectedItem != null && this.lstProfilePlan.SelectedItem.ToString().Length > 0)
                {
                    this.localProfile.ChannelPlan = this.lstProfilePlan.SelectedItem.ToString();
                }
                this.localProfile.ProfileDesc = this.txtAIDesc.Text;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[0].OptionName = this.a2vRFLevel.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[0].Enabled = this.a2vRFLevel.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[0].LowFail = Convert.ToDouble(this.a2vRFLevel.Low, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[0].UpperFail = Convert.ToDouble(this.a2vRFLevel.High, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[1].OptionName = this.a2vPilotLevel.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[1].Enabled = this.a2vPilotLevel.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[1].LowFail = Convert.ToDouble(this.a2vPilotLevel.Low, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[1].UpperFail = Convert.ToDouble(this.a2vPilotLevel.High, VelnoTraCulture);
                // Profile slots are ordered differently from threshold rows. Here MER is slot 2
                // and EVM slot 3, the reverse of localThresholds, where EVM is row 2 and MER row
                // 3; margin is 4 in both.
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[2].Type = Thresholds.eType.TwoLow;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[2].OptionName = this.a1lMER.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[2].Enabled = this.a1lMER.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[2].LowFail = Convert.ToDouble(this.a1lMER.Low, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[4].Type = Thresholds.eType.TwoLow;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[4].OptionName = this.a1lMargin.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[4].Enabled = this.a1lMargin.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[4].LowFail = Convert.ToDouble(this.a1lMargin.Low, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[3].Type = Thresholds.eType.TwoHigh;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[3].OptionName = this.a1uEVM.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[3].Enabled = this.a1uEVM.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[3].UpperFail = Convert.ToDouble(this.a1uEVM.High, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[5].Type = Thresholds.eType.TwoHigh;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[5].OptionName = this.a1lPreFecBer.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[5].Enabled = this.a1lPreFecBer.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[5].UpperFail = Convert.ToDouble(this.a1lPreFecBer.High, VelnoTraCulture);
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[6].Type = Thresholds.eType.TwoHigh;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[6].OptionName = this.a1lPostFecBer.Tag.ToString();
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[6].Enabled = this.a1lPostFecBer.Enable;
                this.localProfile.profileAlarms[this.prevProfileMode].alarms[6].UpperFail = Convert.ToDouble(this.a1lPostFecBer.High, VelnoTraCulture);
            }
        }

        /// <summary>
        /// The controls are saved into the previous mode's row before SetThresholds loads the new
        /// one. In the other order, the new mode's values would overwrite the previous mode's row.
        /// </summary>
        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateLocalThresholds(this.prevMode);
            this.SetThresholds();
            // The analog layout is chosen by the displayed text "NTSC". The digital panel is
            // hidden, and the RF and pilot rows are relabelled as video carrier level and
            // carrier/noise ratio.
            if (this.cmbMode.Text.Equals("NTSC"))
            {
                this.v4tPilotLevel.Visible = true;
                this.lblPilotLevel.Visible = true;
                this.v4tPilotLevel.HideItems(state: false);
                this.pnlDigital.Visible = false;
                this.lblRFLevel.Text = "Video Carrier Level";
                this.lblPilotLevel.Text = "Carrier/Noise Ratio";
            }
            else
            {
                this.v4tPilotLevel.HideItems(state: true);
                // 8VSB keeps the pilot-level row visible in the digital layout.
                if (DemodModeManager.GetEnum(cmbMode.Text) == ModulationType.VSB8)
                {
                    this.v4tPilotLevel.Visible = true;
                    this.lblPilotLevel.Visible = true;
                }
                else
                {
                    this.v4tPilotLevel.Visible = false;
                    this.lblPilotLevel.Visible = false;
                }
                this.pnlDigital.Visible = true;
                // The unit in the RF label follows the checked radio button; with none checked,
                // the label keeps its previous text.
                if (this.rdoDbm.Checked)
                {
                    this.lblRFLevel.Text = string.Format(VelnoTraCulture, "RF Level ({0})", Resources.strDbmName);
                }
                else if (this.rdoDbuv.Checked)
                {
                    this.lblRFLevel.Text = string.Format(VelnoTraCulture, "RF Level ({0})", Resources.strDbuvName);
                }
                else if (this.rdoDbmv.Checked)
                {
                    this.lblRFLevel.Text = string.Format(VelnoTraCulture, "RF Level ({0})", Resources.strDbmvName);
                }
                this.lblPilotLevel.Text = "Pilot Level (dBc)";
            }
            // The new index becomes prevMode, so the next change saves into this mode's row; the
            // combo index is used directly as the enum value.
            this.prevMode = (ModulationType) this.cmbMode.SelectedIndex;
            this.hasPrevMode = true;
            this.EnableControls();
        }

        /// <summary>
        /// Asks each of the eleven threshold controls to refresh its enabled state. They are the
        /// same eleven that UpdateLocalThresholds reads, and this runs after every mode change.
        /// </summary>
        private void EnableControls()
        {
            this.v4tRFLevel.UpdateEnabled();
            this.v4tPilotLevel.UpdateEnabled();
            this.v2uEVM.UpdateEnabled();
            this.v2lMER.UpdateEnabled();
            this.v2lMargin.UpdateEnabled();
            this.v2vPreFEC.UpdateEnabled();
            this.v2vPostFEC.UpdateEnabled();
            this.v2uPER.UpdateEnabled();
            this.v2uErrorSec.UpdateEnabled();
            this.v2uBurstErrorSec.UpdateEnabled();
            this.v2vPN23.UpdateEnabled();
        }
    }
}
