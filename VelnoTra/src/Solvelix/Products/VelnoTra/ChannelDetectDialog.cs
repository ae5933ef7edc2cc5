/*
 * Lets the user set up an automatic channel search: a plan name, a band read from a plan file, a
 * minimum level, the modulation types to look for and the channels to scan. Before the dialog is
 * shown, the caller sets the device family, plan directory, remote IO, units, device ohm, level
 * and modulation table. On Load the dialog lists matching plan files through the remote IO, and
 * selecting the first band fills the channel list from that plan with every channel selected.
 * Shown writes the level in the chosen unit. Begin Search validates the entries, converts the
 * level back to dBmV and refills the caller's plan with the selected channels. ErrorFlag carries
 * the outcome of the accept and cancel handlers to the Closing handler.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.Products.VelnoTra
{
	public class ChannelDetectDialog : Form
	{
		private Button btnAccept;
		private Button btnCancel;
		private Label label1;
		private TextBox txtAddPlan;
		private ComboBox cmbAddBand;
		private Label label3;
		private TextBox txtMinLevel;
		/// <summary>
		/// Default minimum level in dBmV, the unit in which it is always held.
		/// </summary>
		private double m_minLevel = -20.0; //DBmV
		private CheckBox eightVsbCheckBox;
		private CheckBox ntscCheckBox;
		private CheckBox qam256bCheckBox;
		private CheckBox qam64bCheckBox;
		private ListBox lbAtscQam;
		/// <summary>
		/// Set true by a failed validation in btnAccept_Click and false by a successful accept or
		/// by Cancel; dlgChannelDetect_Closing reads it to decide whether closing is allowed.
		/// </summary>
		private bool ErrorFlag;
		private Label lblMode;
		private GroupBox grpModulation;
		private GroupBox grpBroadcast;
		private CheckBox cofdmCheckBox;
		private CheckBox palCheckBox;
		/// <summary>
		/// Null until SetModulationTypes or the ModulationTypes getter runs; keys are
		/// ModulationType names and values are boxed bools.
		/// </summary>
		private Hashtable m_modulationTypes;
		private ListBox lbChannelsToScan;
		private Label lblChannelsToScan;
		private CheckBox qam16ACheckBox;
		private CheckBox qam32ACheckBox;
		private CheckBox qam64ACheckBox;
		private CheckBox qam128ACheckBox;
		private CheckBox qam256ACheckBox;
		private CheckBox qam64CCheckBox;
		private CheckBox qam256CCheckBox;
		private NumericUpDown upDownSymbolRate;
		private Label lblSymRate;

		/// <summary>
		/// These three fields are only written by their setters and are read on Load, so the
		/// defaults apply if the caller skips a setter.
		/// </summary>
		private string defaultPlanDirectory;
		private DeviceFamily settingsMode;
		private RemoteTypes remoteIO;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private LevelMeasurementUnits m_measurementUnit;
		private DeviceOhm m_deviceOhm;
		/// <summary>
		/// The plan passed to the constructor or Plan; loadChannelPlan and
		/// calculateSelectedChannels change its contents in place rather than replacing it.
		/// </summary>
		private ChannelPlan m_channelPlan;

		/// <summary>
		/// Kept for the forms designer. Callers use the constructor that takes a plan.
		/// </summary>
		private ChannelDetectDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public ChannelDetectDialog(ChannelPlan plan)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The caller keeps the same object, so it sees the channels chosen here without
			// reading Plan again.
			m_channelPlan = plan;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnAccept = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cmbAddBand = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtAddPlan = new System.Windows.Forms.TextBox();
			this.lblMode = new System.Windows.Forms.Label();
			this.txtMinLevel = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.grpModulation = new System.Windows.Forms.GroupBox();
			this.qam256CCheckBox = new System.Windows.Forms.CheckBox();
			this.qam64CCheckBox = new System.Windows.Forms.CheckBox();
			this.qam16ACheckBox = new System.Windows.Forms.CheckBox();
			this.qam32ACheckBox = new System.Windows.Forms.CheckBox();
			this.qam64ACheckBox = new System.Windows.Forms.CheckBox();
			this.qam128ACheckBox = new System.Windows.Forms.CheckBox();
			this.qam256ACheckBox = new System.Windows.Forms.CheckBox();
			this.qam256bCheckBox = new System.Windows.Forms.CheckBox();
			this.qam64bCheckBox = new System.Windows.Forms.CheckBox();
			this.ntscCheckBox = new System.Windows.Forms.CheckBox();
			this.eightVsbCheckBox = new System.Windows.Forms.CheckBox();
			this.lbAtscQam = new System.Windows.Forms.ListBox();
			this.grpBroadcast = new System.Windows.Forms.GroupBox();
			this.palCheckBox = new System.Windows.Forms.CheckBox();
			this.cofdmCheckBox = new System.Windows.Forms.CheckBox();
			this.lbChannelsToScan = new System.Windows.Forms.ListBox();
			this.lblChannelsToScan = new System.Windows.Forms.Label();
			this.upDownSymbolRate = new System.Windows.Forms.NumericUpDown();
			this.lblSymRate = new System.Windows.Forms.Label();
			this.grpModulation.SuspendLayout();
			this.grpBroadcast.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDownSymbolRate)).BeginInit();
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			this.btnAccept.Location = new System.Drawing.Point(223, 263);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(88, 23);
			this.btnAccept.TabIndex = 6;
			this.btnAccept.Text = "Begin Search";
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(223, 292);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// cmbAddBand
			// 
			this.cmbAddBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAddBand.Items.AddRange(new object[] {
															"FCC Cable",
															"HRC Cable",
															"IRC Cable",
															"Broadcast (8-VSB)"});
			this.cmbAddBand.Location = new System.Drawing.Point(88, 48);
			this.cmbAddBand.Name = "cmbAddBand";
			this.cmbAddBand.Size = new System.Drawing.Size(128, 21);
			this.cmbAddBand.TabIndex = 2;
			this.cmbAddBand.SelectedIndexChanged += new System.EventHandler(this.cmbAddBand_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = "Plan Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAddPlan
			// 
			this.txtAddPlan.Location = new System.Drawing.Point(88, 16);
			this.txtAddPlan.Name = "txtAddPlan";
			this.txtAddPlan.Size = new System.Drawing.Size(128, 20);
			this.txtAddPlan.TabIndex = 1;
			// 
			// lblMode
			// 
			this.lblMode.Location = new System.Drawing.Point(16, 48);
			this.lblMode.Name = "lblMode";
			this.lblMode.Size = new System.Drawing.Size(72, 23);
			this.lblMode.TabIndex = 5;
			this.lblMode.Text = "Band:";
			this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMinLevel
			// 
			this.txtMinLevel.Location = new System.Drawing.Point(136, 80);
			this.txtMinLevel.Name = "txtMinLevel";
			this.txtMinLevel.Size = new System.Drawing.Size(80, 20);
			this.txtMinLevel.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(127, 23);
			this.label3.TabIndex = 7;
			this.label3.Text = "Minimum Level (dBmV):";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grpModulation
			// 
			this.grpModulation.Controls.Add(this.qam256CCheckBox);
			this.grpModulation.Controls.Add(this.qam64CCheckBox);
			this.grpModulation.Controls.Add(this.qam16ACheckBox);
			this.grpModulation.Controls.Add(this.qam32ACheckBox);
			this.grpModulation.Controls.Add(this.qam64ACheckBox);
			this.grpModulation.Controls.Add(this.qam128ACheckBox);
			this.grpModulation.Controls.Add(this.qam256ACheckBox);
			this.grpModulation.Controls.Add(this.qam256bCheckBox);
			this.grpModulation.Controls.Add(this.qam64bCheckBox);
			this.grpModulation.Controls.Add(this.ntscCheckBox);
			this.grpModulation.Controls.Add(this.eightVsbCheckBox);
			this.grpModulation.Location = new System.Drawing.Point(16, 112);
			this.grpModulation.Name = "grpModulation";
			this.grpModulation.Size = new System.Drawing.Size(200, 153);
			this.grpModulation.TabIndex = 4;
			this.grpModulation.TabStop = false;
			this.grpModulation.Text = "Modulation Types";
			// 
			// qam256CCheckBox
			// 
			this.qam256CCheckBox.Location = new System.Drawing.Point(6, 129);
			this.qam256CCheckBox.Name = "qam256CCheckBox";
			this.qam256CCheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam256CCheckBox.TabIndex = 15;
			this.qam256CCheckBox.Text = "QAM-256C";
			this.qam256CCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam64CCheckBox
			// 
			this.qam64CCheckBox.Location = new System.Drawing.Point(6, 107);
			this.qam64CCheckBox.Name = "qam64CCheckBox";
			this.qam64CCheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam64CCheckBox.TabIndex = 14;
			this.qam64CCheckBox.Text = "QAM-64C";
			this.qam64CCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam16ACheckBox
			// 
			this.qam16ACheckBox.Location = new System.Drawing.Point(92, 19);
			this.qam16ACheckBox.Name = "qam16ACheckBox";
			this.qam16ACheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam16ACheckBox.TabIndex = 14;
			this.qam16ACheckBox.Text = "QAM-16A";
			this.qam16ACheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam32ACheckBox
			// 
			this.qam32ACheckBox.Location = new System.Drawing.Point(92, 41);
			this.qam32ACheckBox.Name = "qam32ACheckBox";
			this.qam32ACheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam32ACheckBox.TabIndex = 14;
			this.qam32ACheckBox.Text = "QAM-32A";
			this.qam32ACheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam64ACheckBox
			// 
			this.qam64ACheckBox.Location = new System.Drawing.Point(92, 63);
			this.qam64ACheckBox.Name = "qam64ACheckBox";
			this.qam64ACheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam64ACheckBox.TabIndex = 13;
			this.qam64ACheckBox.Text = "QAM-64A";
			this.qam64ACheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam128ACheckBox
			// 
			this.qam128ACheckBox.Location = new System.Drawing.Point(92, 85);
			this.qam128ACheckBox.Name = "qam128ACheckBox";
			this.qam128ACheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam128ACheckBox.TabIndex = 13;
			this.qam128ACheckBox.Text = "QAM-128A";
			this.qam128ACheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam256ACheckBox
			// 
			this.qam256ACheckBox.Location = new System.Drawing.Point(92, 107);
			this.qam256ACheckBox.Name = "qam256ACheckBox";
			this.qam256ACheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam256ACheckBox.TabIndex = 13;
			this.qam256ACheckBox.Text = "QAM-256A";
			this.qam256ACheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam256bCheckBox
			// 
			this.qam256bCheckBox.Location = new System.Drawing.Point(6, 85);
			this.qam256bCheckBox.Name = "qam256bCheckBox";
			this.qam256bCheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam256bCheckBox.TabIndex = 12;
			this.qam256bCheckBox.Text = "QAM-256B";
			this.qam256bCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// qam64bCheckBox
			// 
			this.qam64bCheckBox.Location = new System.Drawing.Point(6, 63);
			this.qam64bCheckBox.Name = "qam64bCheckBox";
			this.qam64bCheckBox.Size = new System.Drawing.Size(80, 16);
			this.qam64bCheckBox.TabIndex = 11;
			this.qam64bCheckBox.Text = "QAM-64B";
			this.qam64bCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// ntscCheckBox
			// 
			this.ntscCheckBox.Location = new System.Drawing.Point(6, 41);
			this.ntscCheckBox.Name = "ntscCheckBox";
			this.ntscCheckBox.Size = new System.Drawing.Size(80, 16);
			this.ntscCheckBox.TabIndex = 10;
			this.ntscCheckBox.Text = "NTSC";
			this.ntscCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// eightVsbCheckBox
			// 
			this.eightVsbCheckBox.Location = new System.Drawing.Point(6, 19);
			this.eightVsbCheckBox.Name = "eightVsbCheckBox";
			this.eightVsbCheckBox.Size = new System.Drawing.Size(80, 16);
			this.eightVsbCheckBox.TabIndex = 9;
			this.eightVsbCheckBox.Text = "8VSB";
			this.eightVsbCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
			// 
			// lbAtscQam
			// 
			this.lbAtscQam.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbAtscQam.Location = new System.Drawing.Point(3, 16);
			this.lbAtscQam.Name = "lbAtscQam";
			this.lbAtscQam.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.lbAtscQam.Size = new System.Drawing.Size(194, 56);
			this.lbAtscQam.TabIndex = 0;
			// 
			// grpBroadcast
			// 
			this.grpBroadcast.Controls.Add(this.palCheckBox);
			this.grpBroadcast.Controls.Add(this.cofdmCheckBox);
			this.grpBroadcast.Location = new System.Drawing.Point(16, 114);
			this.grpBroadcast.Name = "grpBroadcast";
			this.grpBroadcast.Size = new System.Drawing.Size(200, 80);
			this.grpBroadcast.TabIndex = 5;
			this.grpBroadcast.TabStop = false;
			this.grpBroadcast.Text = "Broadcast Type:";
			this.grpBroadcast.Visible = false;
			// 
			// palCheckBox
			// 
			this.palCheckBox.Location = new System.Drawing.Point(104, 35);
			this.palCheckBox.Name = "palCheckBox";
			this.palCheckBox.Size = new System.Drawing.Size(80, 16);
			this.palCheckBox.TabIndex = 1;
			this.palCheckBox.Text = "PAL";
			// 
			// cofdmCheckBox
			// 
			this.cofdmCheckBox.Location = new System.Drawing.Point(16, 35);
			this.cofdmCheckBox.Name = "cofdmCheckBox";
			this.cofdmCheckBox.Size = new System.Drawing.Size(80, 16);
			this.cofdmCheckBox.TabIndex = 0;
			this.cofdmCheckBox.Text = "COFDM";
			// 
			// lbChannelsToScan
			// 
			this.lbChannelsToScan.FormattingEnabled = true;
			this.lbChannelsToScan.Location = new System.Drawing.Point(223, 32);
			this.lbChannelsToScan.Name = "lbChannelsToScan";
			this.lbChannelsToScan.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbChannelsToScan.Size = new System.Drawing.Size(88, 225);
			this.lbChannelsToScan.TabIndex = 8;
			// 
			// lblChannelsToScan
			// 
			this.lblChannelsToScan.AutoSize = true;
			this.lblChannelsToScan.Location = new System.Drawing.Point(220, 16);
			this.lblChannelsToScan.Name = "lblChannelsToScan";
			this.lblChannelsToScan.Size = new System.Drawing.Size(94, 13);
			this.lblChannelsToScan.TabIndex = 9;
			this.lblChannelsToScan.Text = "Channels to Scan:";
			// 
			// upDownSymbolRate
			// 
			this.upDownSymbolRate.Increment = new decimal(new int[] {
																		1000,
																		0,
																		0,
																		0});
			this.upDownSymbolRate.Location = new System.Drawing.Point(96, 270);
			this.upDownSymbolRate.Maximum = new decimal(new int[] {
																	  7000000,
																	  0,
																	  0,
																	  0});
			this.upDownSymbolRate.Minimum = new decimal(new int[] {
																	  1000000,
																	  0,
																	  0,
																	  0});
			this.upDownSymbolRate.Name = "upDownSymbolRate";
			this.upDownSymbolRate.Size = new System.Drawing.Size(120, 20);
			this.upDownSymbolRate.TabIndex = 10;
			this.upDownSymbolRate.Value = new decimal(new int[] {
																	5274000,
																	0,
																	0,
																	0});
			// 
			// lblSymRate
			// 
			this.lblSymRate.AutoSize = true;
			this.lblSymRate.Location = new System.Drawing.Point(16, 272);
			this.lblSymRate.Name = "lblSymRate";
			this.lblSymRate.Size = new System.Drawing.Size(67, 13);
			this.lblSymRate.TabIndex = 11;
			this.lblSymRate.Text = "Symbol Rate";
			// 
			// ChannelDetectDialog
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(326, 322);
			this.ControlBox = false;
			this.Controls.Add(this.lblSymRate);
			this.Controls.Add(this.upDownSymbolRate);
			this.Controls.Add(this.grpModulation);
			this.Controls.Add(this.lblChannelsToScan);
			this.Controls.Add(this.lbChannelsToScan);
			this.Controls.Add(this.txtMinLevel);
			this.Controls.Add(this.grpBroadcast);
			this.Controls.Add(this.txtAddPlan);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lblMode);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmbAddBand);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAccept);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChannelDetectDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auto Channel Search";
			this.Load += new System.EventHandler(this.dlgChannelDetect_Load);
			this.Shown += new System.EventHandler(this.dlgChannelDetect_Shown);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgChannelDetect_Closing);
			this.grpModulation.ResumeLayout(false);
			this.grpBroadcast.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.upDownSymbolRate)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public DeviceOhm DeviceOhm
		{
			// Used only by the dBm conversions in SetMinLevel and dlgChannelDetect_Shown.
			set { m_deviceOhm = value; }
		}

		/// <summary>
		/// Picks both the label unit on Load and the conversion used on Shown and on accept, so it
		/// must be set before the dialog is shown.
		/// </summary>
		public LevelMeasurementUnits MeasurementUnits
		{
			set { m_measurementUnit = value; }
		}

		public ChannelPlan Plan
		{
			get { return m_channelPlan; }
			// Replacing the plan after Load leaves the list box holding channels from the old plan
			// until the band changes.
			set { m_channelPlan = value; }
		}

		public ArrayList Channels
		{
			// This returns the plan's own list, not a copy.
			get { return m_channelPlan.m_Channels; }
		}
			
		public DeviceFamily SettingsMode
		{
			get { return settingsMode; }
			set { settingsMode = value; }
		}

		public string PlanName
		{
			// This returns the selected band, not the typed plan name (see NewPlan). It throws if
			// no band is selected.
			get { return cmbAddBand.SelectedItem.ToString(); }
		}

		public string DefaultPlanDirectory
		{
			set { defaultPlanDirectory = value; }
		}

		public RemoteTypes RemoteIO
		{
			set { remoteIO =  value; }
		}

		/// <summary>
		/// Every one of the thirteen boxes is written, hidden ones included, so a table read from
		/// ModulationTypes always holds every key that LoadModulationTypes needs.
		/// </summary>
		private void PopulateModulationTypes()
		{
			if (this.m_modulationTypes == null)
			{
				this.m_modulationTypes = new Hashtable();
			}
			// Keys are the enum names as strings. The table is the one given to
			// SetModulationTypes, so reading ModulationTypes writes into the caller's table.
			this.m_modulationTypes[ModulationType.VSB8.ToString()] = this.eightVsbCheckBox.Checked;
			this.m_modulationTypes[ModulationType.NTSC.ToString()] = this.ntscCheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM64B.ToString()] = this.qam64bCheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM256B.ToString()] = this.qam256bCheckBox.Checked;
			this.m_modulationTypes[ModulationType.COFDM.ToString()] = this.cofdmCheckBox.Checked;
			this.m_modulationTypes[ModulationType.PAL.ToString()] = this.palCheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM16A.ToString()] = this.qam16ACheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM32A.ToString()] = this.qam32ACheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM64A.ToString()] = this.qam64ACheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM128A.ToString()] = this.qam128ACheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM256A.ToString()] = this.qam256ACheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM64C.ToString()] = this.qam64CCheckBox.Checked;
			this.m_modulationTypes[ModulationType.QAM256C.ToString()] = this.qam256CCheckBox.Checked;
  
		}

		private void LoadModulationTypes()
		{
			if (this.m_modulationTypes == null)
			{
				SetAllModulationTypes(true);
				return;
			}
			// Unboxing a missing key throws, so a table passed to SetModulationTypes needs an
			// entry for every type read here.
			this.eightVsbCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.VSB8.ToString()];
			this.ntscCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.NTSC.ToString()];
			this.qam64bCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM64B.ToString()];
			this.qam256bCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM256B.ToString()];
			this.cofdmCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.COFDM.ToString()];
			this.palCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.PAL.ToString()];
			this.qam16ACheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM16A.ToString()];
			this.qam32ACheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM32A.ToString()];
			this.qam64ACheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM64A.ToString()];
			this.qam128ACheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM128A.ToString()];
			this.qam256ACheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM256A.ToString()];
			this.qam64CCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM64C.ToString()];
			this.qam256CCheckBox.Checked = (bool)this.m_modulationTypes[ModulationType.QAM256C.ToString()];
			
			// When the stored table has no type ticked, the dialog falls back to checking them
			// rather than opening with no selection.
			if(!ModulationTypeSelected())
			{
				SetAllModulationTypes(true);
			}

		}

		/// <summary>
		/// Each assignment that changes a box in the modulation group raises CheckedChanged and so
		/// updateSymbolRate.
		/// </summary>
		private void SetAllModulationTypes(bool value)
		{
			this.eightVsbCheckBox.Checked = value;
			this.ntscCheckBox.Checked = value;
			this.qam64bCheckBox.Checked = value;
			this.qam256bCheckBox.Checked = value;
			this.cofdmCheckBox.Checked = value;
			this.palCheckBox.Checked = value;
			this.qam16ACheckBox.Checked = value;
			this.qam32ACheckBox.Checked = value;
			this.qam64ACheckBox.Checked = value;
			this.qam128ACheckBox.Checked = value;
			this.qam256ACheckBox.Checked = value;
			this.qam64CCheckBox.Checked = value;
			this.qam256CCheckBox.Checked = value;
		}

		public Hashtable ModulationTypes
		{
			get
			{
				// The table is refreshed from the boxes on every read, so it reflects the state at
				// the moment of the call.
				PopulateModulationTypes();
				return this.m_modulationTypes;
			}
		}

		/// <summary>
		/// Can be called any time after construction, since the boxes exist once
		/// InitializeComponent has run; Load changes only visibility, not these ticks.
		/// </summary>
		public void SetModulationTypes(Hashtable modulationTypes)
		{ 
			m_modulationTypes = modulationTypes;
			LoadModulationTypes();
		}

		/// <summary>
		/// Checks all thirteen boxes whether or not the current family shows them.
		/// </summary>
		private bool ModulationTypeSelected()
		{
			return (this.eightVsbCheckBox.Checked || 
							this.ntscCheckBox.Checked || 
							this.qam64bCheckBox.Checked || 
							this.qam256bCheckBox.Checked || 
							this.cofdmCheckBox.Checked || 
							this.palCheckBox.Checked ||
							this.qam16ACheckBox.Checked ||
							this.qam32ACheckBox.Checked ||
							this.qam64ACheckBox.Checked ||
							this.qam128ACheckBox.Checked ||
							this.qam256ACheckBox.Checked ||
							this.qam64CCheckBox.Checked ||
							this.qam256CCheckBox.Checked);
		}
		/// <summary>
		/// Begin Search has no DialogResult of its own, so a failed check leaves the dialog open
		/// with the entries intact.
		/// </summary>
		private void btnAccept_Click(object sender, System.EventArgs e)
		{		
			// A minimum level that is not a number is refused here, before SetMinLevel parses it.
			double minLevel;
			// The TryParse styles match the ones Double.Parse uses by default, so text accepted
			// here also parses in SetMinLevel.
			if (txtAddPlan.Text.Length == 0 || !Double.TryParse(txtMinLevel.Text, NumberStyles.Float | NumberStyles.AllowThousands, VelnoTraCulture, out minLevel) || !ModulationTypeSelected())
			{
				MessageBox.Show("You have not set the proper values for the plan. All are required.",
					"Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ErrorFlag=true;
				return;
			}
			ErrorFlag = false;
			SetMinLevel();
			// This runs after SetMinLevel; both must succeed before DialogResult is set, or the
			// caller would get OK with a half-built plan.
			calculateSelectedChannels();
			// The dialog closes from here, once the entry is taken: under Mono a button's
			// DialogResult closes its form before the Click handler has run.
			DialogResult = DialogResult.OK;
		}

		private void calculateSelectedChannels()
		{
		  // The plan is emptied and refilled with only the selected channels. The list box keeps
		  // its own items, so SelectedItems still yields them after the clear.
		  m_channelPlan.Clear();
		  // The items are the plan's own channel objects added in loadChannelPlan, so setting
		  // SymbolRate below also changes the object the list box shows. A second accept then
		  // starts from the overwritten rate.
		  foreach (DemodChannel channel in this.lbChannelsToScan.SelectedItems)
		  {
		  	// Channels keep the symbol rate they were loaded with unless the symbol rate is shown
		  	// and an A or C QAM type is ticked; boxes the family hides do not count. The up-down
		  	// range of 1,000,000 to 7,000,000 always fits a UInt32.
		  	if(upDownSymbolRate.Visible && (qamASelected() || qamCSelected()))
		  	{
				// For example, with QAM-64A ticked and the up-down at 5,274,000, every selected
				// channel is given 5274000.
				channel.SymbolRate = Convert.ToUInt32(this.upDownSymbolRate.Value);
		  	}
			m_channelPlan.Add(channel);
		  }
		}

		private void loadChannelPlan()
		{
		  // Items is never null on a ListBox, so in practice only the count decides whether the
		  // list is cleared.
		  if (this.lbChannelsToScan.Items != null && this.lbChannelsToScan.Items.Count > 0)
		  {
		    // This runs on every band change, so old channels are removed before the new plan is
		    // listed.
		    this.lbChannelsToScan.Items.Clear();
		  }
		  if (this.cmbAddBand.Items != null && this.cmbAddBand.Items.Count > 0)
		  {
			// Families not listed below fall back to the VelnoTra extension.
			string ext = Solvelix.Products.VelnoTra.Settings.Types.CPext;
			// This mapping must stay the same as the one in dlgChannelDetect_Load, or a listed
			// band name would be joined to the wrong extension and not find its file.
			switch (settingsMode)
			{
			  case DeviceFamily.EdgeFamily:
				ext =  Solvelix.Products.VelnoTra.Settings.Types.CPext;
				break;

   			  case DeviceFamily.Cofdm:
				ext = Solvelix.Products.VelnoTra.Settings.Types.C2ext;
				break;

   			  case DeviceFamily.ATSC_QAM_B_ON_LAN:
				ext = Solvelix.Products.VelnoTra.Settings.Types.C3ext;
				break;

  			  case DeviceFamily.ATSC_QAM_B:
				ext = Solvelix.Products.VelnoTra.Settings.Types.C4ext;
				break;

			}

			m_channelPlan.m_Channels.Clear();
		    // The plan file name is the shown band name plus the extension, for example "FCC
		    // Cable" with the family's extension appended.
		    m_channelPlan.DeSerializeDefaultPlan(this.cmbAddBand.Text + ext);
		  }
		  if (m_channelPlan != null)
		  {
		    // BeginUpdate and EndUpdate hold off redrawing while every channel is added and
		    // selected.
		    lbChannelsToScan.BeginUpdate();
		    // Every channel of a freshly loaded plan starts selected.
		    for (int i = 0; i < m_channelPlan.Count; i++)
		    {
		      this.lbChannelsToScan.Items.Add(m_channelPlan[i]);
			  // The list box is MultiExtended, so each SetSelected adds to the selection instead
			  // of replacing it.
			  lbChannelsToScan.SetSelected(i, true);
		    }
		    if (lbChannelsToScan.Items.Count > 0)
		    {
		      lbChannelsToScan.SetSelected(0, true);
		    }
		    lbChannelsToScan.EndUpdate();
		  }
		  else
		  {
		    lbChannelsToScan.Items.Add("error");
		  }
		}

		/// <summary>
		/// This only hides or shows the boxes; their Checked state is kept and still counts in
		/// ModulationTypeSelected and qamASelected.
		/// </summary>
		private void setQamAEnabled(bool enable)
		{
			qam16ACheckBox.Visible = enable;
			qam32ACheckBox.Visible = enable;  
			qam64ACheckBox.Visible = enable;  
			qam128ACheckBox.Visible = enable;  
			qam256ACheckBox.Visible = enable;  
		}

		private void setQamCEnabled(bool enable)
		{
			qam64CCheckBox.Visible = enable;  
			qam256CCheckBox.Visible = enable;  
		}

		private void updateModulationTypeSelections()
		{	
			// A family not listed here keeps whatever visibility the controls already had, which
			// on first Load is the designer layout with every box and the symbol rate shown.
			switch (settingsMode)
			{			
				case DeviceFamily.Cofdm:
					// C2 shows the broadcast group in place of the modulation group and hides the
					// symbol rate.
					grpBroadcast.Visible = true;
					grpModulation.Visible = false;
					upDownSymbolRate.Visible = false;
					lblSymRate.Visible = false;
					break;
				case DeviceFamily.ATSC_QAM_B_ON_LAN:
				case DeviceFamily.ATSC_QAM_B:
					grpBroadcast.Visible = false;
					grpModulation.Visible = true;
					setQamAEnabled(true);
					setQamCEnabled(true);
					upDownSymbolRate.Visible = true;
					lblSymRate.Visible = true;
					break;
				case DeviceFamily.EdgeFamily:
					grpBroadcast.Visible = false;
					grpModulation.Visible = true;
					setQamAEnabled(false);
					setQamCEnabled(false);
					upDownSymbolRate.Visible = false;
					lblSymRate.Visible = false;
					break;
			}
			// This runs after the visibility changes because showing or hiding boxes does not
			// raise CheckedChanged.
			updateSymbolRate();
		}
		
		private void dlgChannelDetect_Load(object sender, System.EventArgs e)
		{
			// Tools.GetEnumDescription supplies the unit text in the label, so the label matches
			// the unit used on Shown and in SetMinLevel.
			this.label3.Text = String.Format(Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture, "Minimum Level ({0}):", Tools.GetEnumDescription(m_measurementUnit));
			// The designer's fixed band names are discarded. Only plan files with the current
			// family's extension are offered.
			cmbAddBand.Items.Clear();
			// Settings mode, plan directory and remote IO must be set before the dialog is shown,
			// because they are read here on Load.
			string[] files = remoteIO.ListFiles(defaultPlanDirectory + "\\" + Solvelix.Products.VelnoTra.Settings.Types.TMPath);
			// This comes before the file check so the controls suit the family even when no plan
			// files are found.
			updateModulationTypeSelections();
			if (files.Length != 0)
			{
				string ext = Solvelix.Products.VelnoTra.Settings.Types.CPext;
				switch (settingsMode)
				{
					case DeviceFamily.EdgeFamily:
						ext =  Solvelix.Products.VelnoTra.Settings.Types.CPext;
						break;
					case DeviceFamily.Cofdm:
						ext = Solvelix.Products.VelnoTra.Settings.Types.C2ext;
						break;
					case DeviceFamily.ATSC_QAM_B_ON_LAN:
						ext = Solvelix.Products.VelnoTra.Settings.Types.C3ext;
						break;
					case DeviceFamily.ATSC_QAM_B:
						ext = Solvelix.Products.VelnoTra.Settings.Types.C4ext;
						break;
				}
				if (settingsMode == DeviceFamily.Cofdm)
				{
					this.lblMode.Text = "Region:";
				}
				else
				{
					this.lblMode.Text = "Band:";
				}
				// GetUpperBound(0) is Length - 1, so the loop visits each file once.
				for (int i=0;i<=files.GetUpperBound(0);i++)
				{
					// Path.GetExtension returns the leading dot and == compares case-sensitively,
					// so each extension constant must match the file names exactly, dot included.
					if (Path.GetExtension(files[i])==ext)
					{
						// Only the bare file name is listed; loadChannelPlan adds the extension
						// back to rebuild the file name.
						this.cmbAddBand.Items.Add(Path.GetFileNameWithoutExtension(files[i]));
					}
				}
			}
			if (cmbAddBand.Items.Count != 0)
			{
				// Selecting an index raises SelectedIndexChanged, which loads the first plan. With
				// no matching files the channel list stays empty.
				cmbAddBand.SelectedIndex = 0;
			}
		}

		private void dlgChannelDetect_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Set by the validation message in btnAccept_Click, this flag keeps the dialog open
			// when it is closed otherwise (Cancel clears it first).
			if (ErrorFlag == true)
			{
				e.Cancel = true;
			}
			else
			{
				e.Cancel = false;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The flag is cleared before Close so the Closing handler does not cancel this close;
			// the button's DialogResult makes the dialog return Cancel.
			ErrorFlag = false;
			Close();
		}

		public string NewPlan
		{
			get{return this.txtAddPlan.Text;}
		}

		/// <summary>
		/// SelectedIndex is -1 when no band is selected, for example when no plan files matched on
		/// Load.
		/// </summary>
		public int NewBand
		{
			get{return this.cmbAddBand.SelectedIndex;}
		}

		/// <summary>
		/// The value is always in dBmV; set it before the dialog is shown so Shown can display it
		/// in the chosen unit.
		/// </summary>
		public double MinLevel
		{
			get{return m_minLevel;}
			set{m_minLevel = value;}
		}

		private void SetMinLevel()
		{
			// A unit not listed here leaves m_minLevel at its previous value.
			switch (m_measurementUnit)
			{
				case LevelMeasurementUnits.dBmV:
                    // The minimum level is always stored in dBmV, whatever unit the user typed it
                    // in. Parsing uses the same culture as the display in dlgChannelDetect_Shown.
                    m_minLevel = Double.Parse(this.txtMinLevel.Text, VelnoTraCulture);
					break;
				case LevelMeasurementUnits.dBm:
					// The dBm conversion needs the device ohm, so DeviceOhm must be set when the
					// unit is dBm.
					m_minLevel = RFLevel.convertDbm2Dbmv(m_deviceOhm, double.Parse(this.txtMinLevel.Text, VelnoTraCulture));
                        break;
				case LevelMeasurementUnits.dBuV:
                    m_minLevel = RFLevel.convertDbuv2Dbmv( double.Parse(this.txtMinLevel.Text, VelnoTraCulture));
                    break;
			}
		}

		/// <summary>
		/// The level text is filled in on Shown rather than in the constructor, so MinLevel and
		/// MeasurementUnits set after construction are shown in the chosen unit, with one decimal
		/// place.
		/// </summary>
		private void dlgChannelDetect_Shown(object sender, System.EventArgs e)
		{
			switch (m_measurementUnit)
			{
				case LevelMeasurementUnits.dBmV:
					// For example, the default -20.0 shows as "-20.0" and -5.04 as "-5.0".
					this.txtMinLevel.Text = m_minLevel.ToString("#0.0", VelnoTraCulture);
					break;
				case LevelMeasurementUnits.dBm:
					this.txtMinLevel.Text = RFLevel.convertDbmv2Dbm(m_deviceOhm, m_minLevel).ToString("#0.0", VelnoTraCulture);
					break;
				case LevelMeasurementUnits.dBuV:
					this.txtMinLevel.Text = RFLevel.convertDbmv2Dbuv(m_minLevel).ToString("#0.0", VelnoTraCulture);
					break;
			}
		}

		private void cmbAddBand_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			loadChannelPlan();
		}

		/// <summary>
		/// These boxes are read whether or not they are visible; calculateSelectedChannels pairs
		/// this test with the symbol-rate control's visibility.
		/// </summary>
		private bool qamASelected()
		{
			return (this.qam16ACheckBox.Checked ||
				this.qam32ACheckBox.Checked ||
				this.qam64ACheckBox.Checked ||
				this.qam128ACheckBox.Checked ||
				this.qam256ACheckBox.Checked);
		}

		private bool qamCSelected()
		{
			return (this.qam64CCheckBox.Checked ||
				this.qam256CCheckBox.Checked);
		}

		private void updateSymbolRate()
		{
			// The symbol rate only applies to A and C QAM types, so the control is enabled only
			// while one of them is ticked.
			this.upDownSymbolRate.Enabled = (qamASelected() || qamCSelected());
		}

		/// <summary>
		/// Wired to the eleven boxes in the modulation group; the COFDM and PAL boxes do not raise
		/// it.
		/// </summary>
		private void CheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			updateSymbolRate();
		}
	}
}
