using System;
using System.Windows.Forms;
using VelnoTra.Tools;
using VelnoTra.UserError;
using VelnoTra.Settings;
using VelnoTra.Stream;
using VelnoTra.Stream.ArgTypes;
using VelnoTra.Synchronization.Generic;
using VelnoTra.Stream.Data;
using VelnoTra.Synchronization.Generic.Snapshot;
using VelnoTra.Settings.Indicators;
using VelnoTra.Helpers;
using VelnoTra.Synchronization.Generic.RecordPlayback;
using VelnoTra.Settings.Types;
using VelnoTra.Stream.StreamStructs;
using System.Threading;

namespace VelnoTra
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.cmBerResetAll = new System.Windows.Forms.ContextMenu();
			this.tbMainToolBar = new System.Windows.Forms.ToolBar();
			this.tbbConnect = new System.Windows.Forms.ToolBarButton();
			this.tbbDisconnect = new System.Windows.Forms.ToolBarButton();
			this.tbbDivider0 = new System.Windows.Forms.ToolBarButton();
			this.tbbAutoInspect = new System.Windows.Forms.ToolBarButton();
			this.tbbSettings = new System.Windows.Forms.ToolBarButton();
			this.tbbScreenSnap = new System.Windows.Forms.ToolBarButton();
			this.tbbRecord = new System.Windows.Forms.ToolBarButton();
			this.tbbDivider1 = new System.Windows.Forms.ToolBarButton();
			this.tbbLockEQTaps = new System.Windows.Forms.ToolBarButton();
			this.tbbDivider2 = new System.Windows.Forms.ToolBarButton();
			this.tbbDongle = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.ActivatedHardwareTimer = new System.Windows.Forms.Timer(this.components);
			this.BerResetTimer = new System.Windows.Forms.Timer(this.components);
			this.deviceNameLabel = new System.Windows.Forms.Label();
			this.m_TestPointModeStatusIndicator = new Components.TestPointModeDisplay();
			this.madAlarm = new Components.MasterAlarmDisplay();
			this.sbStatusBar = new Components.ChannelStatusBar();
			this.tcTabControl = new Components.EnablingTabControl();
			this.tbSystemMonitor = new System.Windows.Forms.TabPage();
			this.pnlSysMon = new System.Windows.Forms.Panel();
			this.Histogram1 = new Components.SelectableHistogram();
			this.Histogram2 = new Components.SelectableHistogram();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.vwbChannelLevel = new Components.ThresholdBarGraph();
			this.vwbPilotLevel = new Components.ThresholdBarGraph();
			this.gbBer = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblBerWindow = new System.Windows.Forms.Label();
			this.beBer2 = new Components.BitError();
			this.beBurstES = new Components.BitError();
			this.bePN23 = new Components.BitError();
			this.beErrorSec = new Components.BitError();
			this.bePER = new Components.BitError();
			this.beBer1 = new Components.BitError();
			this.gbEvmMerMargin = new System.Windows.Forms.GroupBox();
			this.vwbMargin = new Components.ThresholdBarGraph();
			this.vwbMer = new Components.ThresholdBarGraph();
			this.vwbEvm = new Components.ThresholdBarGraph();
			this.pnlLoad = new System.Windows.Forms.Panel();
			this.tbSpectrumDetail = new System.Windows.Forms.TabPage();
			this.systemSpectrumSystem = new Components.FlatButton();
			this.cmdSpectrumAdjacent = new Components.FlatButton();
			this.cmdSpectrumChannel = new Components.FlatButton();
			this.spectrumDetail = new Components.Spectrum();
			this.tbMultipathDetail = new System.Windows.Forms.TabPage();
			this.pnlMultipath = new System.Windows.Forms.Panel();
			this.MultiPathEchoProfile = new Components.MultipathEchoProfile();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.lblEqualizer = new System.Windows.Forms.Label();
			this.vwbEqualizerLoad = new Components.ThresholdBarGraph();
			this.tbModulationScheme = new System.Windows.Forms.TabPage();
			this.ofdmStatusComponent = new Components.OfdmStatus();
			this.tbModulationDetail = new System.Windows.Forms.TabPage();
			this.pnlModulation = new System.Windows.Forms.Panel();
			this.EyeDiagram = new Components.EyeDiagram();
			this.ConstellationDiagram = new Components.Constellation();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.vwbMargin1 = new Components.ThresholdBarGraph();
			this.vwbMer1 = new Components.ThresholdBarGraph();
			this.vwbEvm1 = new Components.ThresholdBarGraph();
			this.tbImpulseResponse = new System.Windows.Forms.TabPage();
			this.pnlImpulse = new System.Windows.Forms.Panel();
			this.ImpulseResponse = new Components.ImpulseResponseGraph();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.vwbMargin2 = new Components.ThresholdBarGraph();
			this.vwbMer2 = new Components.ThresholdBarGraph();
			this.vwbEvm2 = new Components.ThresholdBarGraph();
			this.tbAbout = new System.Windows.Forms.TabPage();
			this.lblAboutDTAPIService = new System.Windows.Forms.Label();
			this.lblAboutDTAPIServiceDisplay = new System.Windows.Forms.Label();
			this.lblAboutProductName = new System.Windows.Forms.Label();
			this.lblAboutApplicationVersionSmall = new System.Windows.Forms.Label();
			this.softwareVendorPart = new System.Windows.Forms.Label();
			this.lblAboutApplicationVersion = new System.Windows.Forms.Label();
			this.lblAboutApplicationDisplay = new System.Windows.Forms.Label();
			this.lblAboutDeviceDotNetFramework = new System.Windows.Forms.Label();
			this.lblAboutDeviceDotNetFrameworkDisplay = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lblAboutDeviceDriver = new System.Windows.Forms.Label();
			this.lblAboutDeviceDriverDisplay = new System.Windows.Forms.Label();
			this.lblAboutDeviceDisplay = new System.Windows.Forms.Label();
			this.lblAboutDeviceCalDate = new System.Windows.Forms.Label();
			this.lblAboutDeviceCalDateDisplay = new System.Windows.Forms.Label();
			this.lblAboutDeviceSerial = new System.Windows.Forms.Label();
			this.lblAboutDeviceSerialDisplay = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lblAboutDevice = new System.Windows.Forms.Label();
			this.garleRioLogoPictureBox = new System.Windows.Forms.PictureBox();
			this.solvelixLogoPictureBox = new System.Windows.Forms.PictureBox();
			this.tbCalibration = new System.Windows.Forms.TabPage();
			this.calControl = new Components.CalibrationComponent();
			this.tbQa = new System.Windows.Forms.TabPage();
			this.qaControl = new Components.QaComponent();
			this.testLED = new Components.LED();
			this.tcTabControl.SuspendLayout();
			this.tbSystemMonitor.SuspendLayout();
			this.pnlSysMon.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbBer.SuspendLayout();
			this.panel1.SuspendLayout();
			this.gbEvmMerMargin.SuspendLayout();
			this.tbSpectrumDetail.SuspendLayout();
			this.tbMultipathDetail.SuspendLayout();
			this.pnlMultipath.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tbModulationScheme.SuspendLayout();
			this.tbModulationDetail.SuspendLayout();
			this.pnlModulation.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.tbImpulseResponse.SuspendLayout();
			this.pnlImpulse.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tbAbout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.garleRioLogoPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.solvelixLogoPictureBox)).BeginInit();
			this.tbCalibration.SuspendLayout();
			this.tbQa.SuspendLayout();
			this.SuspendLayout();
			//
			// cmBerResetAll
			//
			this.cmBerResetAll.Popup += new System.EventHandler(this.cmBerResetAll_Popup);
			//
			// tbMainToolBar
			//
			this.tbMainToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbMainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.tbbConnect,
			this.tbbDisconnect,
			this.tbbDivider0,
			this.tbbAutoInspect,
			this.tbbSettings,
			this.tbbScreenSnap,
			this.tbbRecord,
			this.tbbDivider1,
			this.tbbLockEQTaps,
			this.tbbDivider2,
			this.tbbDongle});
			this.tbMainToolBar.ButtonSize = new System.Drawing.Size(64, 55);
			this.tbMainToolBar.DropDownArrows = true;
			this.tbMainToolBar.ImageList = this.imageList;
			this.tbMainToolBar.Location = new System.Drawing.Point(0, 0);
			this.tbMainToolBar.Name = "tbMainToolBar";
			this.tbMainToolBar.ShowToolTips = true;
			this.tbMainToolBar.Size = new System.Drawing.Size(948, 58);
			this.tbMainToolBar.TabIndex = 2;
			this.tbMainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMainToolBar_ButtonClick);
			//
			// tbbConnect
			//
			this.tbbConnect.ImageIndex = 0;
			this.tbbConnect.Name = "tbbConnect";
			this.tbbConnect.Tag = "tbbConnect";
			this.tbbConnect.Text = "Connect";
			this.tbbConnect.ToolTipText = "Connect";
			//
			// tbbDisconnect
			//
			this.tbbDisconnect.Enabled = false;
			this.tbbDisconnect.ImageIndex = 1;
			this.tbbDisconnect.Name = "tbbDisconnect";
			this.tbbDisconnect.Tag = "tbbDisconnect";
			this.tbbDisconnect.Text = "Disconnect";
			this.tbbDisconnect.ToolTipText = "Disconnect";
			//
			// tbbDivider0
			//
			this.tbbDivider0.Name = "tbbDivider0";
			this.tbbDivider0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbbDivider0.Tag = "tbbDivider0";
			//
			// tbbAutoInspect
			//
			this.tbbAutoInspect.Enabled = false;
			this.tbbAutoInspect.ImageIndex = 2;
			this.tbbAutoInspect.Name = "tbbAutoInspect";
			this.tbbAutoInspect.Tag = "tbbAutoInspect";
			this.tbbAutoInspect.Text = "Auto Insp.";
			this.tbbAutoInspect.ToolTipText = "Auto Inspect";
			//
			// tbbSettings
			//
			this.tbbSettings.ImageIndex = 3;
			this.tbbSettings.Name = "tbbSettings";
			this.tbbSettings.Tag = "tbbSettings";
			this.tbbSettings.Text = "Settings";
			this.tbbSettings.ToolTipText = "Settings";
			//
			// tbbScreenSnap
			//
			this.tbbScreenSnap.ImageIndex = 4;
			this.tbbScreenSnap.Name = "tbbScreenSnap";
			this.tbbScreenSnap.Tag = "tbbScreenSnap";
			this.tbbScreenSnap.Text = "Snapshot";
			this.tbbScreenSnap.ToolTipText = "Take a snapshot";
			//
			// tbbRecord
			//
			this.tbbRecord.Enabled = false;
			this.tbbRecord.ImageIndex = 6;
			this.tbbRecord.Name = "tbbRecord";
			this.tbbRecord.Tag = "tbbRecord";
			this.tbbRecord.Text = "Record";
			this.tbbRecord.ToolTipText = "Record";
			//
			// tbbDivider1
			//
			this.tbbDivider1.Name = "tbbDivider1";
			this.tbbDivider1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbbDivider1.Tag = "tbbDivider1";
			//
			// tbbLockEQTaps
			//
			this.tbbLockEQTaps.ImageIndex = 5;
			this.tbbLockEQTaps.Name = "tbbLockEQTaps";
			this.tbbLockEQTaps.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbLockEQTaps.Tag = "tbbLockEQTaps";
			this.tbbLockEQTaps.Text = "Disable";
			this.tbbLockEQTaps.ToolTipText = "Toggle Equalizer";
			//
			// tbbDivider2
			//
			this.tbbDivider2.Name = "tbbDivider2";
			this.tbbDivider2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// tbbDongle
			//
			this.tbbDongle.ImageIndex = 7;
			this.tbbDongle.Name = "tbbDongle";
			this.tbbDongle.Tag = "tbbDongle";
			this.tbbDongle.Text = "Activate";
			this.tbbDongle.ToolTipText = "Activate Software";
			//
			// imageList
			//
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			//
			// ActivatedHardwareTimer
			//
			this.ActivatedHardwareTimer.Interval = 5000;
			this.ActivatedHardwareTimer.Tick += new System.EventHandler(this.ActivatedHardwareTimer_Tick);
			//
			// BerResetTimer
			//
			this.BerResetTimer.Interval = 3000;
			this.BerResetTimer.Tick += new System.EventHandler(this.BerResetTimer_Tick);
			//
			// deviceNameLabel
			//
			this.deviceNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.deviceNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.deviceNameLabel.Location = new System.Drawing.Point(677, 5);
			this.deviceNameLabel.Name = "deviceNameLabel";
			this.deviceNameLabel.Size = new System.Drawing.Size(128, 48);
			this.deviceNameLabel.TabIndex = 69;
			this.deviceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// m_TestPointModeStatusIndicator
			//
			this.m_TestPointModeStatusIndicator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.m_TestPointModeStatusIndicator.BackColor = System.Drawing.SystemColors.InfoText;
			this.m_TestPointModeStatusIndicator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_TestPointModeStatusIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_TestPointModeStatusIndicator.ForeColor = System.Drawing.SystemColors.Info;
			this.m_TestPointModeStatusIndicator.Location = new System.Drawing.Point(812, 5);
			this.m_TestPointModeStatusIndicator.Name = "m_TestPointModeStatusIndicator";
			this.m_TestPointModeStatusIndicator.SecondaryColor = System.Drawing.SystemColors.InfoText;
			this.m_TestPointModeStatusIndicator.Size = new System.Drawing.Size(63, 52);
			this.m_TestPointModeStatusIndicator.TabIndex = 2;
			this.m_TestPointModeStatusIndicator.Text = "Test Point Mode Disabled";
			//
			// madAlarm
			//
			this.madAlarm.AlarmIndicator = false;
			this.madAlarm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.madAlarm.BackColor = System.Drawing.Color.Red;
			this.madAlarm.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.madAlarm.Enabled = false;
			this.madAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.madAlarm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.madAlarm.Location = new System.Drawing.Point(882, 5);
			this.madAlarm.Name = "madAlarm";
			this.madAlarm.SecondaryColor = System.Drawing.Color.FromArgb(63, 0, 0);
			this.madAlarm.Size = new System.Drawing.Size(63, 52);
			this.madAlarm.TabIndex = 4;
			this.madAlarm.Text = "Master Alarm";
			//
			// sbStatusBar
			//
			this.sbStatusBar.Bandwidth = "";
			this.sbStatusBar.CurrentChannel = null;
			this.sbStatusBar.CustomFrequency = 0;
			this.sbStatusBar.DisableLocks = false;
			this.sbStatusBar.FecLocked = false;
			this.sbStatusBar.Location = new System.Drawing.Point(0, 606);
			this.sbStatusBar.Maximum = 100;
			this.sbStatusBar.Minimum = 0;
			this.sbStatusBar.ModulationType = VelnoTra.Components.ModulationTypeDisplay.ModulationType.None;
			this.sbStatusBar.Name = "sbStatusBar";
			this.sbStatusBar.Option = "";
			this.sbStatusBar.ReceiverLocked = false;
			this.sbStatusBar.SettingsMode = VelnoTra.Settings.Types.DeviceFamily.Unknown;
			this.sbStatusBar.ShowPanels = true;
			this.sbStatusBar.Size = new System.Drawing.Size(948, 23);
			this.sbStatusBar.SizingGrip = false;
			this.sbStatusBar.Stream = null;
			this.sbStatusBar.StreamIndex = 0;
			this.sbStatusBar.TabIndex = 0;
			this.sbStatusBar.Value = 0;
			this.sbStatusBar.ValueChanged += new System.EventHandler(this.sbStatusBar_ValueChanged);
			this.sbStatusBar.StreamChanged += new VelnoTra.Components.ChannelStatusBar.StreamChangedEventHandler(this.sbStatusBar_StreamChanged);
			this.sbStatusBar.OptionChanged += new System.EventHandler(this.sbStatusBar_OptionChanged);
			//
			// tcTabControl
			//
			this.tcTabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tcTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tcTabControl.Controls.Add(this.tbSystemMonitor);
			this.tcTabControl.Controls.Add(this.tbSpectrumDetail);
			this.tcTabControl.Controls.Add(this.tbMultipathDetail);
			this.tcTabControl.Controls.Add(this.tbModulationScheme);
			this.tcTabControl.Controls.Add(this.tbModulationDetail);
			this.tcTabControl.Controls.Add(this.tbImpulseResponse);
			this.tcTabControl.Controls.Add(this.tbAbout);
			this.tcTabControl.Controls.Add(this.tbCalibration);
			this.tcTabControl.Controls.Add(this.tbQa);
			this.tcTabControl.ItemSize = new System.Drawing.Size(84, 18);
			this.tcTabControl.KeepEnabledTab = this.tbAbout;
			this.tcTabControl.Location = new System.Drawing.Point(0, 58);
			this.tcTabControl.Name = "tcTabControl";
			this.tcTabControl.SelectedIndex = 0;
			this.tcTabControl.Size = new System.Drawing.Size(948, 546);
			this.tcTabControl.TabIndex = 1;
			this.tcTabControl.TabStop = false;
			this.tcTabControl.SelectedIndexChanged += new System.EventHandler(this.tcTabControl_SelectedIndexChanged);
			this.tcTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tcTabControl_Selecting);
			this.tcTabControl.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tcTabControl_Deselected);
			//
			// tbSystemMonitor
			//
			this.tbSystemMonitor.BackColor = System.Drawing.Color.Black;
			this.tbSystemMonitor.Controls.Add(this.pnlSysMon);
			this.tbSystemMonitor.Controls.Add(this.groupBox1);
			this.tbSystemMonitor.Controls.Add(this.gbBer);
			this.tbSystemMonitor.Controls.Add(this.gbEvmMerMargin);
			this.tbSystemMonitor.Controls.Add(this.pnlLoad);
			this.tbSystemMonitor.Location = new System.Drawing.Point(4, 4);
			this.tbSystemMonitor.Name = "tbSystemMonitor";
			this.tbSystemMonitor.Size = new System.Drawing.Size(940, 520);
			this.tbSystemMonitor.TabIndex = 0;
			this.tbSystemMonitor.Text = "System Monitor";
			this.tbSystemMonitor.UseVisualStyleBackColor = true;
			//
			// pnlSysMon
			//
			this.pnlSysMon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlSysMon.Controls.Add(this.Histogram1);
			this.pnlSysMon.Controls.Add(this.Histogram2);
			this.pnlSysMon.Location = new System.Drawing.Point(6, 218);
			this.pnlSysMon.Name = "pnlSysMon";
			this.pnlSysMon.Size = new System.Drawing.Size(926, 297);
			this.pnlSysMon.TabIndex = 17;
			this.pnlSysMon.Resize += new System.EventHandler(this.pnlSysMon_Resize);
			//
			// Histogram1
			//
			this.Histogram1.CurrentSeries = 0;
			this.Histogram1.Device = VelnoTra.Settings.Types.DemodType.DTU_238;
			this.Histogram1.DeviceFamily = VelnoTra.Settings.Types.DeviceFamily.Unknown;
			this.Histogram1.DisplayUnitsMode = VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV;
			this.Histogram1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.Histogram1.HistogramType = VelnoTra.Settings.Types.HistogramType.RFLevel;
			this.Histogram1.Location = new System.Drawing.Point(2, 0);
			this.Histogram1.MenuEnabled = true;
			this.Histogram1.Name = "Histogram1";
			this.Histogram1.Size = new System.Drawing.Size(454, 288);
			this.Histogram1.TabIndex = 12;
			this.Histogram1.Title = "System.String[]";
			//
			// Histogram2
			//
			this.Histogram2.CurrentSeries = 10;
			this.Histogram2.Device = VelnoTra.Settings.Types.DemodType.DTU_238;
			this.Histogram2.DeviceFamily = VelnoTra.Settings.Types.DeviceFamily.Unknown;
			this.Histogram2.DisplayUnitsMode = VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV;
			this.Histogram2.Dock = System.Windows.Forms.DockStyle.Right;
			this.Histogram2.HistogramType = VelnoTra.Settings.Types.HistogramType.PilotLevel;
			this.Histogram2.Location = new System.Drawing.Point(472, 0);
			this.Histogram2.MenuEnabled = true;
			this.Histogram2.Name = "Histogram2";
			this.Histogram2.Size = new System.Drawing.Size(454, 297);
			this.Histogram2.TabIndex = 13;
			this.Histogram2.Title = "System.String[]";
			//
			// groupBox1
			//
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.BackColor = System.Drawing.Color.Black;
			this.groupBox1.Controls.Add(this.vwbChannelLevel);
			this.groupBox1.Controls.Add(this.vwbPilotLevel);
			this.groupBox1.Location = new System.Drawing.Point(7, 2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(483, 85);
			this.groupBox1.TabIndex = 15;
			this.groupBox1.TabStop = false;
			//
			// vwbChannelLevel
			//
			this.vwbChannelLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbChannelLevel.BlockLogging = false;
			this.vwbChannelLevel.ColorFail = System.Drawing.Color.Red;
			this.vwbChannelLevel.ColorizeBar = true;
			this.vwbChannelLevel.ColorPass = System.Drawing.Color.Green;
			this.vwbChannelLevel.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbChannelLevel.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbChannelLevel.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbChannelLevel.DisableLog = false;
			this.vwbChannelLevel.Floor = -40;
			this.vwbChannelLevel.FloorEnabled = true;
			this.vwbChannelLevel.Format = "#0.0";
			this.vwbChannelLevel.IsBuffered = true;
			this.vwbChannelLevel.LimitHighFail = 30;
			this.vwbChannelLevel.LimitHighPass = 20;
			this.vwbChannelLevel.LimitLineEnable = true;
			this.vwbChannelLevel.LimitLowFail = -20;
			this.vwbChannelLevel.LimitLowPass = -10;
			this.vwbChannelLevel.Location = new System.Drawing.Point(8, 14);
			this.vwbChannelLevel.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbChannelLevel.Name = "vwbChannelLevel";
			this.vwbChannelLevel.Option = VelnoTra.Settings.Types.HistogramType.RFLevel;
			this.vwbChannelLevel.RangeMax = 20;
			this.vwbChannelLevel.RangeMin = 0;
			this.vwbChannelLevel.Size = new System.Drawing.Size(469, 32);
			this.vwbChannelLevel.Spacing = 0;
			this.vwbChannelLevel.StepWidth = 10;
			this.vwbChannelLevel.SubOption = VelnoTra.Settings.Types.HistogramType.RFLevel;
			this.vwbChannelLevel.TabIndex = 0;
			this.vwbChannelLevel.Text = "Level";
			this.vwbChannelLevel.Toggle = true;
			this.vwbChannelLevel.Unit = "dBmV";
			this.vwbChannelLevel.Value = 0;
			//
			// vwbPilotLevel
			//
			this.vwbPilotLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbPilotLevel.BlockLogging = false;
			this.vwbPilotLevel.ColorFail = System.Drawing.Color.Red;
			this.vwbPilotLevel.ColorizeBar = true;
			this.vwbPilotLevel.ColorPass = System.Drawing.Color.Green;
			this.vwbPilotLevel.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbPilotLevel.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbPilotLevel.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbPilotLevel.DisableLog = false;
			this.vwbPilotLevel.Floor = 0;
			this.vwbPilotLevel.Format = "#0.0";
			this.vwbPilotLevel.IsBuffered = true;
			this.vwbPilotLevel.LimitHighFail = 30;
			this.vwbPilotLevel.LimitHighPass = 20;
			this.vwbPilotLevel.LimitLineEnable = true;
			this.vwbPilotLevel.LimitLowFail = -20;
			this.vwbPilotLevel.LimitLowPass = -10;
			this.vwbPilotLevel.Location = new System.Drawing.Point(8, 45);
			this.vwbPilotLevel.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbPilotLevel.Name = "vwbPilotLevel";
			this.vwbPilotLevel.Option = VelnoTra.Settings.Types.HistogramType.PilotLevel;
			this.vwbPilotLevel.RangeMax = 20;
			this.vwbPilotLevel.RangeMin = 0;
			this.vwbPilotLevel.Size = new System.Drawing.Size(469, 32);
			this.vwbPilotLevel.Spacing = 0;
			this.vwbPilotLevel.StepWidth = 1;
			this.vwbPilotLevel.SubOption = VelnoTra.Settings.Types.HistogramType.PilotLevel;
			this.vwbPilotLevel.TabIndex = 1;
			this.vwbPilotLevel.Text = "Pilot Level";
			this.vwbPilotLevel.Toggle = true;
			this.vwbPilotLevel.Unit = "dBc";
			this.vwbPilotLevel.Value = 0;
			//
			// gbBer
			//
			this.gbBer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.gbBer.BackColor = System.Drawing.Color.Black;
			this.gbBer.ContextMenu = this.cmBerResetAll;
			this.gbBer.Controls.Add(this.panel1);
			this.gbBer.Location = new System.Drawing.Point(497, 2);
			this.gbBer.Name = "gbBer";
			this.gbBer.Size = new System.Drawing.Size(435, 200);
			this.gbBer.TabIndex = 16;
			this.gbBer.TabStop = false;
			//
			// panel1
			//
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.lblBerWindow);
			this.panel1.Controls.Add(this.beBer2);
			this.panel1.Controls.Add(this.beBurstES);
			this.panel1.Controls.Add(this.bePN23);
			this.panel1.Controls.Add(this.beErrorSec);
			this.panel1.Controls.Add(this.bePER);
			this.panel1.Controls.Add(this.beBer1);
			this.panel1.Location = new System.Drawing.Point(8, 12);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(421, 180);
			this.panel1.TabIndex = 31;
			//
			// label2
			//
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(141, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(85, 16);
			this.label2.TabIndex = 39;
			this.label2.Text = "Value";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// label1
			//
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(314, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 38;
			this.label1.Text = "Time";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblBerWindow
			//
			this.lblBerWindow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblBerWindow.ForeColor = System.Drawing.Color.White;
			this.lblBerWindow.Location = new System.Drawing.Point(231, 0);
			this.lblBerWindow.Name = "lblBerWindow";
			this.lblBerWindow.Size = new System.Drawing.Size(64, 16);
			this.lblBerWindow.TabIndex = 37;
			this.lblBerWindow.Text = "Window";
			this.lblBerWindow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// beBer2
			//
			this.beBer2.BackColor = System.Drawing.Color.Black;
			this.beBer2.BlockLogging = false;
			this.beBer2.ColorError = System.Drawing.Color.Red;
			this.beBer2.ColorNominal = System.Drawing.Color.Green;
			this.beBer2.ColorWarning = System.Drawing.Color.Yellow;
			this.beBer2.DisableLog = false;
			this.beBer2.FormatString = "0.0E-00";
			this.beBer2.Location = new System.Drawing.Point(0, 99);
			this.beBer2.Name = "beBer2";
			this.beBer2.Option = VelnoTra.Settings.Types.HistogramType.Ber2;
			this.beBer2.Size = new System.Drawing.Size(418, 24);
			this.beBer2.TabIndex = 36;
			this.beBer2.Text = "BER 2";
			this.beBer2.ThresholdFail = 0;
			this.beBer2.ThresholdWarn = 0;
			this.beBer2.Toggle = true;
			this.beBer2.Value = 0;
			//
			// beBurstES
			//
			this.beBurstES.BackColor = System.Drawing.Color.Black;
			this.beBurstES.BlockLogging = false;
			this.beBurstES.ColorError = System.Drawing.Color.Red;
			this.beBurstES.ColorNominal = System.Drawing.Color.Green;
			this.beBurstES.ColorWarning = System.Drawing.Color.Yellow;
			this.beBurstES.DisableLog = false;
			this.beBurstES.FormatString = null;
			this.beBurstES.Location = new System.Drawing.Point(0, 125);
			this.beBurstES.Name = "beBurstES";
			this.beBurstES.Option = VelnoTra.Settings.Types.HistogramType.BurstES;
			this.beBurstES.Size = new System.Drawing.Size(418, 24);
			this.beBurstES.TabIndex = 35;
			this.beBurstES.Text = "BurstES";
			this.beBurstES.ThresholdFail = 0;
			this.beBurstES.ThresholdWarn = 0;
			this.beBurstES.Toggle = true;
			this.beBurstES.Value = 0;
			//
			// bePN23
			//
			this.bePN23.BackColor = System.Drawing.Color.Black;
			this.bePN23.BlockLogging = false;
			this.bePN23.ColorError = System.Drawing.Color.Red;
			this.bePN23.ColorNominal = System.Drawing.Color.Green;
			this.bePN23.ColorWarning = System.Drawing.Color.Yellow;
			this.bePN23.DisableLog = false;
			this.bePN23.FormatString = "0.0E-00";
			this.bePN23.Location = new System.Drawing.Point(0, 151);
			this.bePN23.Name = "bePN23";
			this.bePN23.Option = VelnoTra.Settings.Types.HistogramType.PN23;
			this.bePN23.Size = new System.Drawing.Size(418, 24);
			this.bePN23.TabIndex = 34;
			this.bePN23.Text = "PN-23";
			this.bePN23.ThresholdFail = 0;
			this.bePN23.ThresholdWarn = 0;
			this.bePN23.Toggle = true;
			this.bePN23.Value = 0;
			//
			// beErrorSec
			//
			this.beErrorSec.BackColor = System.Drawing.Color.Black;
			this.beErrorSec.BlockLogging = false;
			this.beErrorSec.ColorError = System.Drawing.Color.Red;
			this.beErrorSec.ColorNominal = System.Drawing.Color.Green;
			this.beErrorSec.ColorWarning = System.Drawing.Color.Yellow;
			this.beErrorSec.DisableLog = false;
			this.beErrorSec.FormatString = null;
			this.beErrorSec.Location = new System.Drawing.Point(0, 47);
			this.beErrorSec.Name = "beErrorSec";
			this.beErrorSec.Option = VelnoTra.Settings.Types.HistogramType.ErrorSec;
			this.beErrorSec.Size = new System.Drawing.Size(418, 24);
			this.beErrorSec.TabIndex = 33;
			this.beErrorSec.Text = "ErrorSec";
			this.beErrorSec.ThresholdFail = 0;
			this.beErrorSec.ThresholdWarn = 0;
			this.beErrorSec.Toggle = true;
			this.beErrorSec.Value = 0;
			//
			// bePER
			//
			this.bePER.BackColor = System.Drawing.Color.Black;
			this.bePER.BlockLogging = false;
			this.bePER.ColorError = System.Drawing.Color.Red;
			this.bePER.ColorNominal = System.Drawing.Color.Green;
			this.bePER.ColorWarning = System.Drawing.Color.Yellow;
			this.bePER.DisableLog = false;
			this.bePER.FormatString = "0.0";
			this.bePER.Location = new System.Drawing.Point(0, 21);
			this.bePER.Name = "bePER";
			this.bePER.Option = VelnoTra.Settings.Types.HistogramType.Per;
			this.bePER.Size = new System.Drawing.Size(418, 24);
			this.bePER.TabIndex = 32;
			this.bePER.Text = "PER";
			this.bePER.ThresholdFail = 0;
			this.bePER.ThresholdWarn = 0;
			this.bePER.Toggle = true;
			this.bePER.Value = 0;
			//
			// beBer1
			//
			this.beBer1.BackColor = System.Drawing.Color.Black;
			this.beBer1.BlockLogging = false;
			this.beBer1.ColorError = System.Drawing.Color.Red;
			this.beBer1.ColorNominal = System.Drawing.Color.Green;
			this.beBer1.ColorWarning = System.Drawing.Color.Yellow;
			this.beBer1.DisableLog = false;
			this.beBer1.FormatString = "0.0E-00";
			this.beBer1.Location = new System.Drawing.Point(0, 73);
			this.beBer1.Name = "beBer1";
			this.beBer1.Option = VelnoTra.Settings.Types.HistogramType.Ber1;
			this.beBer1.Size = new System.Drawing.Size(418, 24);
			this.beBer1.TabIndex = 31;
			this.beBer1.Text = "BER 1";
			this.beBer1.ThresholdFail = 0;
			this.beBer1.ThresholdWarn = 0;
			this.beBer1.Toggle = true;
			this.beBer1.Value = 0;
			//
			// gbEvmMerMargin
			//
			this.gbEvmMerMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.gbEvmMerMargin.BackColor = System.Drawing.Color.Black;
			this.gbEvmMerMargin.Controls.Add(this.vwbMargin);
			this.gbEvmMerMargin.Controls.Add(this.vwbMer);
			this.gbEvmMerMargin.Controls.Add(this.vwbEvm);
			this.gbEvmMerMargin.Location = new System.Drawing.Point(7, 90);
			this.gbEvmMerMargin.Name = "gbEvmMerMargin";
			this.gbEvmMerMargin.Size = new System.Drawing.Size(483, 112);
			this.gbEvmMerMargin.TabIndex = 14;
			this.gbEvmMerMargin.TabStop = false;
			//
			// vwbMargin
			//
			this.vwbMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbMargin.BlockLogging = false;
			this.vwbMargin.ColorFail = System.Drawing.Color.Red;
			this.vwbMargin.ColorizeBar = true;
			this.vwbMargin.ColorPass = System.Drawing.Color.Green;
			this.vwbMargin.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbMargin.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbMargin.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbMargin.DisableLog = false;
			this.vwbMargin.Floor = 0;
			this.vwbMargin.Format = "#0.0";
			this.vwbMargin.IsBuffered = true;
			this.vwbMargin.LimitHighFail = 30;
			this.vwbMargin.LimitHighPass = 20;
			this.vwbMargin.LimitLineEnable = true;
			this.vwbMargin.LimitLowFail = -20;
			this.vwbMargin.LimitLowPass = -10;
			this.vwbMargin.Location = new System.Drawing.Point(8, 46);
			this.vwbMargin.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbMargin.Name = "vwbMargin";
			this.vwbMargin.Option = VelnoTra.Settings.Types.HistogramType.Margin;
			this.vwbMargin.RangeMax = 20;
			this.vwbMargin.RangeMin = 0;
			this.vwbMargin.Size = new System.Drawing.Size(469, 32);
			this.vwbMargin.Spacing = 0;
			this.vwbMargin.StepWidth = 1;
			this.vwbMargin.SubOption = VelnoTra.Settings.Types.HistogramType.Margin;
			this.vwbMargin.TabIndex = 2;
			this.vwbMargin.Text = "Margin";
			this.vwbMargin.Toggle = true;
			this.vwbMargin.Unit = "dB";
			this.vwbMargin.Value = 0;
			//
			// vwbMer
			//
			this.vwbMer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbMer.BlockLogging = false;
			this.vwbMer.ColorFail = System.Drawing.Color.Red;
			this.vwbMer.ColorizeBar = true;
			this.vwbMer.ColorPass = System.Drawing.Color.Green;
			this.vwbMer.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbMer.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbMer.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbMer.DisableLog = false;
			this.vwbMer.Floor = 1;
			this.vwbMer.FloorEnabled = false;
			this.vwbMer.Format = "#0.0";
			this.vwbMer.IsBuffered = true;
			this.vwbMer.LimitHighFail = 30;
			this.vwbMer.LimitHighPass = 20;
			this.vwbMer.LimitLineEnable = true;
			this.vwbMer.LimitLowFail = -20;
			this.vwbMer.LimitLowPass = -10;
			this.vwbMer.Location = new System.Drawing.Point(8, 14);
			this.vwbMer.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbMer.Name = "vwbMer";
			this.vwbMer.Option = VelnoTra.Settings.Types.HistogramType.Mer;
			this.vwbMer.RangeMax = 20;
			this.vwbMer.RangeMin = 0;
			this.vwbMer.Size = new System.Drawing.Size(469, 32);
			this.vwbMer.Spacing = 0;
			this.vwbMer.StepWidth = 1;
			this.vwbMer.SubOption = VelnoTra.Settings.Types.HistogramType.Mer;
			this.vwbMer.TabIndex = 1;
			this.vwbMer.Text = "MER";
			this.vwbMer.Toggle = true;
			this.vwbMer.Unit = "dB";
			this.vwbMer.Value = 0;
			//
			// vwbEvm
			//
			this.vwbEvm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbEvm.BlockLogging = false;
			this.vwbEvm.ColorFail = System.Drawing.Color.Red;
			this.vwbEvm.ColorizeBar = true;
			this.vwbEvm.ColorPass = System.Drawing.Color.Green;
			this.vwbEvm.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbEvm.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbEvm.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbEvm.DisableLog = false;
			this.vwbEvm.Floor = 0;
			this.vwbEvm.Format = "#0.0";
			this.vwbEvm.IsBuffered = true;
			this.vwbEvm.LimitHighFail = 30;
			this.vwbEvm.LimitHighPass = 20;
			this.vwbEvm.LimitLineEnable = true;
			this.vwbEvm.LimitLowFail = -20;
			this.vwbEvm.LimitLowPass = -10;
			this.vwbEvm.Location = new System.Drawing.Point(8, 78);
			this.vwbEvm.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbEvm.Name = "vwbEvm";
			this.vwbEvm.Option = VelnoTra.Settings.Types.HistogramType.Evm;
			this.vwbEvm.RangeMax = 20;
			this.vwbEvm.RangeMin = 0;
			this.vwbEvm.Size = new System.Drawing.Size(469, 32);
			this.vwbEvm.Spacing = 0;
			this.vwbEvm.StepWidth = 1;
			this.vwbEvm.SubOption = VelnoTra.Settings.Types.HistogramType.Evm;
			this.vwbEvm.TabIndex = 0;
			this.vwbEvm.Text = "EVM";
			this.vwbEvm.Toggle = true;
			this.vwbEvm.Unit = "%RMS";
			this.vwbEvm.Value = 0;
			//
			// pnlLoad
			//
			this.pnlLoad.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlLoad.Location = new System.Drawing.Point(0, 0);
			this.pnlLoad.Name = "pnlLoad";
			this.pnlLoad.Size = new System.Drawing.Size(940, 520);
			this.pnlLoad.TabIndex = 5;
			this.pnlLoad.Visible = false;
			//
			// tbSpectrumDetail
			//
			this.tbSpectrumDetail.BackColor = System.Drawing.Color.Black;
			this.tbSpectrumDetail.Controls.Add(this.systemSpectrumSystem);
			this.tbSpectrumDetail.Controls.Add(this.cmdSpectrumAdjacent);
			this.tbSpectrumDetail.Controls.Add(this.cmdSpectrumChannel);
			this.tbSpectrumDetail.Controls.Add(this.spectrumDetail);
			this.tbSpectrumDetail.Location = new System.Drawing.Point(4, 4);
			this.tbSpectrumDetail.Name = "tbSpectrumDetail";
			this.tbSpectrumDetail.Size = new System.Drawing.Size(940, 520);
			this.tbSpectrumDetail.TabIndex = 3;
			this.tbSpectrumDetail.Text = "Spectrum Detail";
			this.tbSpectrumDetail.UseVisualStyleBackColor = true;
			//
			// systemSpectrumSystem
			//
			this.systemSpectrumSystem.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.systemSpectrumSystem.BorderColor = System.Drawing.Color.White;
			this.systemSpectrumSystem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.systemSpectrumSystem.ForeColor = System.Drawing.Color.White;
			this.systemSpectrumSystem.Location = new System.Drawing.Point(544, 491);
			this.systemSpectrumSystem.Name = "systemSpectrumSystem";
			this.systemSpectrumSystem.Size = new System.Drawing.Size(75, 23);
			this.systemSpectrumSystem.TabIndex = 7;
			this.systemSpectrumSystem.Tag = "2";
			this.systemSpectrumSystem.Text = "System";
			this.systemSpectrumSystem.Click += new System.EventHandler(this.ChangeSpectrumMode_Click);
			//
			// cmdSpectrumAdjacent
			//
			this.cmdSpectrumAdjacent.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdSpectrumAdjacent.BorderColor = System.Drawing.Color.White;
			this.cmdSpectrumAdjacent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdSpectrumAdjacent.ForeColor = System.Drawing.Color.White;
			this.cmdSpectrumAdjacent.Location = new System.Drawing.Point(455, 491);
			this.cmdSpectrumAdjacent.Name = "cmdSpectrumAdjacent";
			this.cmdSpectrumAdjacent.Size = new System.Drawing.Size(75, 23);
			this.cmdSpectrumAdjacent.TabIndex = 6;
			this.cmdSpectrumAdjacent.Tag = "1";
			this.cmdSpectrumAdjacent.Text = "Adjacent";
			this.cmdSpectrumAdjacent.Click += new System.EventHandler(this.ChangeSpectrumMode_Click);
			//
			// cmdSpectrumChannel
			//
			this.cmdSpectrumChannel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmdSpectrumChannel.BackColor = System.Drawing.Color.Black;
			this.cmdSpectrumChannel.BorderColor = System.Drawing.Color.White;
			this.cmdSpectrumChannel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdSpectrumChannel.ForeColor = System.Drawing.Color.White;
			this.cmdSpectrumChannel.Location = new System.Drawing.Point(368, 491);
			this.cmdSpectrumChannel.Name = "cmdSpectrumChannel";
			this.cmdSpectrumChannel.Size = new System.Drawing.Size(75, 23);
			this.cmdSpectrumChannel.TabIndex = 5;
			this.cmdSpectrumChannel.Tag = "0";
			this.cmdSpectrumChannel.Text = "Channel";
			this.cmdSpectrumChannel.UseVisualStyleBackColor = false;
			this.cmdSpectrumChannel.Click += new System.EventHandler(this.ChangeSpectrumMode_Click);
			//
			// spectrumDetail
			//
			this.spectrumDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.spectrumDetail.Location = new System.Drawing.Point(8, 8);
			this.spectrumDetail.Name = "spectrumDetail";
			this.spectrumDetail.Origin = -40;
			this.spectrumDetail.Size = new System.Drawing.Size(924, 483);
			this.spectrumDetail.TabIndex = 4;
			//
			// tbMultipathDetail
			//
			this.tbMultipathDetail.BackColor = System.Drawing.Color.Black;
			this.tbMultipathDetail.Controls.Add(this.pnlMultipath);
			this.tbMultipathDetail.Controls.Add(this.groupBox4);
			this.tbMultipathDetail.Location = new System.Drawing.Point(4, 4);
			this.tbMultipathDetail.Name = "tbMultipathDetail";
			this.tbMultipathDetail.Size = new System.Drawing.Size(940, 520);
			this.tbMultipathDetail.TabIndex = 2;
			this.tbMultipathDetail.Text = "Multipath Detail";
			this.tbMultipathDetail.UseVisualStyleBackColor = true;
			//
			// pnlMultipath
			//
			this.pnlMultipath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMultipath.Controls.Add(this.MultiPathEchoProfile);
			this.pnlMultipath.Location = new System.Drawing.Point(8, 88);
			this.pnlMultipath.Name = "pnlMultipath";
			this.pnlMultipath.Size = new System.Drawing.Size(924, 421);
			this.pnlMultipath.TabIndex = 8;
			this.pnlMultipath.Resize += new System.EventHandler(this.pnlMultipath_Resize);
			//
			// MultiPathEchoProfile
			//
			this.MultiPathEchoProfile.Dock = System.Windows.Forms.DockStyle.Top;
			this.MultiPathEchoProfile.IsQam = false;
			this.MultiPathEchoProfile.Location = new System.Drawing.Point(0, 0);
			this.MultiPathEchoProfile.Name = "MultiPathEchoProfile";
			this.MultiPathEchoProfile.rfmDevice = null;
			this.MultiPathEchoProfile.SeriesColor = System.Drawing.Color.Red;
			this.MultiPathEchoProfile.Size = new System.Drawing.Size(924, 333);
			this.MultiPathEchoProfile.TabIndex = 4;
			//
			// groupBox4
			//
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.BackColor = System.Drawing.Color.Black;
			this.groupBox4.Controls.Add(this.lblEqualizer);
			this.groupBox4.Controls.Add(this.vwbEqualizerLoad);
			this.groupBox4.Location = new System.Drawing.Point(7, 2);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(925, 80);
			this.groupBox4.TabIndex = 7;
			this.groupBox4.TabStop = false;
			//
			// lblEqualizer
			//
			this.lblEqualizer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblEqualizer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblEqualizer.ForeColor = System.Drawing.Color.White;
			this.lblEqualizer.Location = new System.Drawing.Point(8, 16);
			this.lblEqualizer.Name = "lblEqualizer";
			this.lblEqualizer.Size = new System.Drawing.Size(910, 16);
			this.lblEqualizer.TabIndex = 1;
			this.lblEqualizer.Text = "Equalizer";
			this.lblEqualizer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// vwbEqualizerLoad
			//
			this.vwbEqualizerLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbEqualizerLoad.BlockLogging = false;
			this.vwbEqualizerLoad.ColorFail = System.Drawing.Color.Red;
			this.vwbEqualizerLoad.ColorizeBar = false;
			this.vwbEqualizerLoad.ColorPass = System.Drawing.Color.Green;
			this.vwbEqualizerLoad.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbEqualizerLoad.DefaultBarColorHighlighted = System.Drawing.Color.DodgerBlue;
			this.vwbEqualizerLoad.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbEqualizerLoad.DisableLog = false;
			this.vwbEqualizerLoad.Floor = 0;
			this.vwbEqualizerLoad.Format = "000.0";
			this.vwbEqualizerLoad.IsBuffered = true;
			this.vwbEqualizerLoad.LimitHighFail = 30;
			this.vwbEqualizerLoad.LimitHighPass = 20;
			this.vwbEqualizerLoad.LimitLineEnable = false;
			this.vwbEqualizerLoad.LimitLowFail = -20;
			this.vwbEqualizerLoad.LimitLowPass = -10;
			this.vwbEqualizerLoad.Location = new System.Drawing.Point(8, 40);
			this.vwbEqualizerLoad.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbEqualizerLoad.Name = "vwbEqualizerLoad";
			this.vwbEqualizerLoad.Option = VelnoTra.Settings.Types.HistogramType.RFLevel;
			this.vwbEqualizerLoad.RangeMax = 20;
			this.vwbEqualizerLoad.RangeMin = 0;
			this.vwbEqualizerLoad.Size = new System.Drawing.Size(910, 32);
			this.vwbEqualizerLoad.Spacing = 0;
			this.vwbEqualizerLoad.StepWidth = 1;
			this.vwbEqualizerLoad.SubOption = VelnoTra.Settings.Types.HistogramType.RFLevel;
			this.vwbEqualizerLoad.TabIndex = 0;
			this.vwbEqualizerLoad.Text = "Loading";
			this.vwbEqualizerLoad.Toggle = true;
			this.vwbEqualizerLoad.Unit = "%RMS";
			this.vwbEqualizerLoad.Value = 1;
			//
			// tbModulationScheme
			//
			this.tbModulationScheme.BackColor = System.Drawing.Color.Black;
			this.tbModulationScheme.Controls.Add(this.ofdmStatusComponent);
			this.tbModulationScheme.ForeColor = System.Drawing.Color.White;
			this.tbModulationScheme.Location = new System.Drawing.Point(4, 4);
			this.tbModulationScheme.Name = "tbModulationScheme";
			this.tbModulationScheme.Size = new System.Drawing.Size(940, 520);
			this.tbModulationScheme.TabIndex = 5;
			this.tbModulationScheme.Text = "Modulation Scheme";
			this.tbModulationScheme.UseVisualStyleBackColor = true;
			//
			// ofdmStatusComponent
			//
			this.ofdmStatusComponent.BackColor = System.Drawing.Color.Black;
			this.ofdmStatusComponent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ofdmStatusComponent.Location = new System.Drawing.Point(0, 0);
			this.ofdmStatusComponent.Name = "ofdmStatusComponent";
			this.ofdmStatusComponent.Size = new System.Drawing.Size(940, 520);
			this.ofdmStatusComponent.TabIndex = 0;
			//
			// tbModulationDetail
			//
			this.tbModulationDetail.BackColor = System.Drawing.Color.Black;
			this.tbModulationDetail.Controls.Add(this.pnlModulation);
			this.tbModulationDetail.Controls.Add(this.groupBox3);
			this.tbModulationDetail.Location = new System.Drawing.Point(4, 4);
			this.tbModulationDetail.Name = "tbModulationDetail";
			this.tbModulationDetail.Size = new System.Drawing.Size(940, 520);
			this.tbModulationDetail.TabIndex = 1;
			this.tbModulationDetail.Text = "Modulation Detail";
			this.tbModulationDetail.UseVisualStyleBackColor = true;
			this.tbModulationDetail.Visible = false;
			//
			// pnlModulation
			//
			this.pnlModulation.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)
			| System.Windows.Forms.AnchorStyles.Bottom)));
			this.pnlModulation.Controls.Add(this.EyeDiagram);
			this.pnlModulation.Controls.Add(this.ConstellationDiagram);
			this.pnlModulation.Location = new System.Drawing.Point(8, 120);
			this.pnlModulation.Name = "pnlModulation";
			this.pnlModulation.Size = new System.Drawing.Size(924, 392);
			this.pnlModulation.TabIndex = 7;
			this.pnlModulation.Resize += new System.EventHandler(this.pnlModulation_Resize);
			//
			// EyeDiagram
			//
			this.EyeDiagram.Location = new System.Drawing.Point(306, 3);
			this.EyeDiagram.Name = "EyeDiagram";
			this.EyeDiagram.ProgressiveDepth = 4;
			this.EyeDiagram.ScalingFactor = 0;
			this.EyeDiagram.Size = new System.Drawing.Size(300, 300);
			this.EyeDiagram.TabIndex = 2;
			//
			// ConstellationDiagram
			//
			this.ConstellationDiagram.Location = new System.Drawing.Point(3, 3);
			this.ConstellationDiagram.Name = "ConstellationDiagram";
			this.ConstellationDiagram.ProgressiveDepth = 20;
			this.ConstellationDiagram.Size = new System.Drawing.Size(300, 300);
			this.ConstellationDiagram.TabIndex = 3;
			//
			// groupBox3
			//
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.BackColor = System.Drawing.Color.Black;
			this.groupBox3.Controls.Add(this.vwbMargin1);
			this.groupBox3.Controls.Add(this.vwbMer1);
			this.groupBox3.Controls.Add(this.vwbEvm1);
			this.groupBox3.Location = new System.Drawing.Point(7, 2);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(925, 112);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			//
			// vwbMargin1
			//
			this.vwbMargin1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbMargin1.BlockLogging = false;
			this.vwbMargin1.ColorFail = System.Drawing.Color.Red;
			this.vwbMargin1.ColorizeBar = true;
			this.vwbMargin1.ColorPass = System.Drawing.Color.Green;
			this.vwbMargin1.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbMargin1.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbMargin1.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbMargin1.DisableLog = false;
			this.vwbMargin1.Floor = 0;
			this.vwbMargin1.Format = "#0.0";
			this.vwbMargin1.IsBuffered = true;
			this.vwbMargin1.LimitHighFail = 30;
			this.vwbMargin1.LimitHighPass = 20;
			this.vwbMargin1.LimitLineEnable = true;
			this.vwbMargin1.LimitLowFail = -20;
			this.vwbMargin1.LimitLowPass = -10;
			this.vwbMargin1.Location = new System.Drawing.Point(8, 44);
			this.vwbMargin1.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbMargin1.Name = "vwbMargin1";
			this.vwbMargin1.Option = VelnoTra.Settings.Types.HistogramType.Margin;
			this.vwbMargin1.RangeMax = 20;
			this.vwbMargin1.RangeMin = 0;
			this.vwbMargin1.Size = new System.Drawing.Size(910, 32);
			this.vwbMargin1.Spacing = 0;
			this.vwbMargin1.StepWidth = 1;
			this.vwbMargin1.SubOption = VelnoTra.Settings.Types.HistogramType.Margin;
			this.vwbMargin1.TabIndex = 2;
			this.vwbMargin1.Text = "Margin";
			this.vwbMargin1.Toggle = true;
			this.vwbMargin1.Unit = "dB";
			this.vwbMargin1.Value = 0;
			//
			// vwbMer1
			//
			this.vwbMer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbMer1.BlockLogging = false;
			this.vwbMer1.ColorFail = System.Drawing.Color.Red;
			this.vwbMer1.ColorizeBar = true;
			this.vwbMer1.ColorPass = System.Drawing.Color.Green;
			this.vwbMer1.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbMer1.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbMer1.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbMer1.DisableLog = false;
			this.vwbMer1.Floor = 1;
			this.vwbMer1.FloorEnabled = false;
			this.vwbMer1.Format = "#0.0";
			this.vwbMer1.IsBuffered = true;
			this.vwbMer1.LimitHighFail = 30;
			this.vwbMer1.LimitHighPass = 20;
			this.vwbMer1.LimitLineEnable = true;
			this.vwbMer1.LimitLowFail = -20;
			this.vwbMer1.LimitLowPass = -10;
			this.vwbMer1.Location = new System.Drawing.Point(8, 14);
			this.vwbMer1.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbMer1.Name = "vwbMer1";
			this.vwbMer1.Option = VelnoTra.Settings.Types.HistogramType.Mer;
			this.vwbMer1.RangeMax = 20;
			this.vwbMer1.RangeMin = 0;
			this.vwbMer1.Size = new System.Drawing.Size(910, 32);
			this.vwbMer1.Spacing = 0;
			this.vwbMer1.StepWidth = 1;
			this.vwbMer1.SubOption = VelnoTra.Settings.Types.HistogramType.Mer;
			this.vwbMer1.TabIndex = 1;
			this.vwbMer1.Text = "MER";
			this.vwbMer1.Toggle = true;
			this.vwbMer1.Unit = "dB";
			this.vwbMer1.Value = 0;
			//
			// vwbEvm1
			//
			this.vwbEvm1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbEvm1.BlockLogging = false;
			this.vwbEvm1.ColorFail = System.Drawing.Color.Red;
			this.vwbEvm1.ColorizeBar = true;
			this.vwbEvm1.ColorPass = System.Drawing.Color.Green;
			this.vwbEvm1.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbEvm1.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbEvm1.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbEvm1.DisableLog = false;
			this.vwbEvm1.Floor = 0;
			this.vwbEvm1.Format = "#0.0";
			this.vwbEvm1.IsBuffered = true;
			this.vwbEvm1.LimitHighFail = 30;
			this.vwbEvm1.LimitHighPass = 20;
			this.vwbEvm1.LimitLineEnable = true;
			this.vwbEvm1.LimitLowFail = -20;
			this.vwbEvm1.LimitLowPass = -10;
			this.vwbEvm1.Location = new System.Drawing.Point(8, 76);
			this.vwbEvm1.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbEvm1.Name = "vwbEvm1";
			this.vwbEvm1.Option = VelnoTra.Settings.Types.HistogramType.Evm;
			this.vwbEvm1.RangeMax = 20;
			this.vwbEvm1.RangeMin = 0;
			this.vwbEvm1.Size = new System.Drawing.Size(910, 32);
			this.vwbEvm1.Spacing = 0;
			this.vwbEvm1.StepWidth = 1;
			this.vwbEvm1.SubOption = VelnoTra.Settings.Types.HistogramType.Evm;
			this.vwbEvm1.TabIndex = 0;
			this.vwbEvm1.Text = "EVM";
			this.vwbEvm1.Toggle = true;
			this.vwbEvm1.Unit = "%RMS";
			this.vwbEvm1.Value = 0;
			//
			// tbImpulseResponse
			//
			this.tbImpulseResponse.BackColor = System.Drawing.Color.Black;
			this.tbImpulseResponse.Controls.Add(this.pnlImpulse);
			this.tbImpulseResponse.Controls.Add(this.groupBox2);
			this.tbImpulseResponse.Location = new System.Drawing.Point(4, 4);
			this.tbImpulseResponse.Name = "tbImpulseResponse";
			this.tbImpulseResponse.Padding = new System.Windows.Forms.Padding(3);
			this.tbImpulseResponse.Size = new System.Drawing.Size(940, 520);
			this.tbImpulseResponse.TabIndex = 9;
			this.tbImpulseResponse.Text = "Impulse Response";
			this.tbImpulseResponse.UseVisualStyleBackColor = true;
			//
			// pnlImpulse
			//
			this.pnlImpulse.Anchor = ((System.Windows.Forms.AnchorStyles)(((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)
			| System.Windows.Forms.AnchorStyles.Bottom)));
			this.pnlImpulse.Controls.Add(this.ImpulseResponse);
			this.pnlImpulse.Location = new System.Drawing.Point(8, 120);
			this.pnlImpulse.Name = "pnlImpulse";
			this.pnlImpulse.Size = new System.Drawing.Size(924, 392);
			this.pnlImpulse.TabIndex = 8;
			this.pnlImpulse.Resize += new System.EventHandler(this.pnlImpulse_Resize);
			//
			// ImpulseResponse
			//
			this.ImpulseResponse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.ImpulseResponse.BackColor = System.Drawing.Color.Gray;
			this.ImpulseResponse.Cursor = System.Windows.Forms.Cursors.Default;
			this.ImpulseResponse.Location = new System.Drawing.Point(7, 3);
			this.ImpulseResponse.Name = "ImpulseResponse";
			this.ImpulseResponse.ScalingFactor = 0;
			this.ImpulseResponse.SeriesColor = System.Drawing.Color.Red;
			this.ImpulseResponse.Size = new System.Drawing.Size(300, 309);
			this.ImpulseResponse.TabIndex = 4;
			//
			// groupBox2
			//
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.BackColor = System.Drawing.Color.Black;
			this.groupBox2.Controls.Add(this.vwbMargin2);
			this.groupBox2.Controls.Add(this.vwbMer2);
			this.groupBox2.Controls.Add(this.vwbEvm2);
			this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox2.Location = new System.Drawing.Point(7, 2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(925, 112);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			//
			// vwbMargin2
			//
			this.vwbMargin2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbMargin2.BlockLogging = false;
			this.vwbMargin2.ColorFail = System.Drawing.Color.Red;
			this.vwbMargin2.ColorizeBar = true;
			this.vwbMargin2.ColorPass = System.Drawing.Color.Green;
			this.vwbMargin2.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbMargin2.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbMargin2.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbMargin2.DisableLog = false;
			this.vwbMargin2.Floor = 0;
			this.vwbMargin2.Format = "#0.0";
			this.vwbMargin2.IsBuffered = true;
			this.vwbMargin2.LimitHighFail = 30;
			this.vwbMargin2.LimitHighPass = 20;
			this.vwbMargin2.LimitLineEnable = true;
			this.vwbMargin2.LimitLowFail = -20;
			this.vwbMargin2.LimitLowPass = -10;
			this.vwbMargin2.Location = new System.Drawing.Point(8, 44);
			this.vwbMargin2.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbMargin2.Name = "vwbMargin2";
			this.vwbMargin2.Option = VelnoTra.Settings.Types.HistogramType.Margin;
			this.vwbMargin2.RangeMax = 20;
			this.vwbMargin2.RangeMin = 0;
			this.vwbMargin2.Size = new System.Drawing.Size(910, 32);
			this.vwbMargin2.Spacing = 0;
			this.vwbMargin2.StepWidth = 1;
			this.vwbMargin2.SubOption = VelnoTra.Settings.Types.HistogramType.Margin;
			this.vwbMargin2.TabIndex = 2;
			this.vwbMargin2.Text = "Margin";
			this.vwbMargin2.Toggle = true;
			this.vwbMargin2.Unit = "dB";
			this.vwbMargin2.Value = 0;
			//
			// vwbMer2
			//
			this.vwbMer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbMer2.BlockLogging = false;
			this.vwbMer2.ColorFail = System.Drawing.Color.Red;
			this.vwbMer2.ColorizeBar = true;
			this.vwbMer2.ColorPass = System.Drawing.Color.Green;
			this.vwbMer2.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbMer2.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbMer2.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbMer2.DisableLog = false;
			this.vwbMer2.Floor = 1;
			this.vwbMer2.FloorEnabled = false;
			this.vwbMer2.Format = "#0.0";
			this.vwbMer2.IsBuffered = true;
			this.vwbMer2.LimitHighFail = 30;
			this.vwbMer2.LimitHighPass = 20;
			this.vwbMer2.LimitLineEnable = true;
			this.vwbMer2.LimitLowFail = -20;
			this.vwbMer2.LimitLowPass = -10;
			this.vwbMer2.Location = new System.Drawing.Point(8, 14);
			this.vwbMer2.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbMer2.Name = "vwbMer2";
			this.vwbMer2.Option = VelnoTra.Settings.Types.HistogramType.Mer;
			this.vwbMer2.RangeMax = 20;
			this.vwbMer2.RangeMin = 0;
			this.vwbMer2.Size = new System.Drawing.Size(910, 32);
			this.vwbMer2.Spacing = 0;
			this.vwbMer2.StepWidth = 1;
			this.vwbMer2.SubOption = VelnoTra.Settings.Types.HistogramType.Mer;
			this.vwbMer2.TabIndex = 1;
			this.vwbMer2.Text = "MER";
			this.vwbMer2.Toggle = true;
			this.vwbMer2.Unit = "dB";
			this.vwbMer2.Value = 0;
			//
			// vwbEvm2
			//
			this.vwbEvm2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vwbEvm2.BlockLogging = false;
			this.vwbEvm2.ColorFail = System.Drawing.Color.Red;
			this.vwbEvm2.ColorizeBar = true;
			this.vwbEvm2.ColorPass = System.Drawing.Color.Green;
			this.vwbEvm2.ColorWarn = System.Drawing.Color.Yellow;
			this.vwbEvm2.DefaultBarColorHighlighted = System.Drawing.Color.Green;
			this.vwbEvm2.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
			this.vwbEvm2.DisableLog = false;
			this.vwbEvm2.Floor = 0;
			this.vwbEvm2.Format = "#0.0";
			this.vwbEvm2.IsBuffered = true;
			this.vwbEvm2.LimitHighFail = 30;
			this.vwbEvm2.LimitHighPass = 20;
			this.vwbEvm2.LimitLineEnable = true;
			this.vwbEvm2.LimitLowFail = -20;
			this.vwbEvm2.LimitLowPass = -10;
			this.vwbEvm2.Location = new System.Drawing.Point(8, 76);
			this.vwbEvm2.MeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
			this.vwbEvm2.Name = "vwbEvm2";
			this.vwbEvm2.Option = VelnoTra.Settings.Types.HistogramType.Evm;
			this.vwbEvm2.RangeMax = 20;
			this.vwbEvm2.RangeMin = 0;
			this.vwbEvm2.Size = new System.Drawing.Size(910, 32);
			this.vwbEvm2.Spacing = 0;
			this.vwbEvm2.StepWidth = 1;
			this.vwbEvm2.SubOption = VelnoTra.Settings.Types.HistogramType.Evm;
			this.vwbEvm2.TabIndex = 0;
			this.vwbEvm2.Text = "EVM";
			this.vwbEvm2.Toggle = true;
			this.vwbEvm2.Unit = "%RMS";
			this.vwbEvm2.Value = 0;
			//
			// tbAbout
			//
			this.tbAbout.BackColor = System.Drawing.Color.Black;
			this.tbAbout.Controls.Add(this.lblAboutDTAPIService);
			this.tbAbout.Controls.Add(this.lblAboutDTAPIServiceDisplay);
			this.tbAbout.Controls.Add(this.lblAboutProductName);
			this.tbAbout.Controls.Add(this.lblAboutApplicationVersionSmall);
			this.tbAbout.Controls.Add(this.softwareVendorPart);
			this.tbAbout.Controls.Add(this.lblAboutApplicationVersion);
			this.tbAbout.Controls.Add(this.lblAboutApplicationDisplay);
			this.tbAbout.Controls.Add(this.lblAboutDeviceDotNetFramework);
			this.tbAbout.Controls.Add(this.lblAboutDeviceDotNetFrameworkDisplay);
			this.tbAbout.Controls.Add(this.label5);
			this.tbAbout.Controls.Add(this.lblAboutDeviceDriver);
			this.tbAbout.Controls.Add(this.lblAboutDeviceDriverDisplay);
			this.tbAbout.Controls.Add(this.lblAboutDeviceDisplay);
			this.tbAbout.Controls.Add(this.lblAboutDeviceCalDate);
			this.tbAbout.Controls.Add(this.lblAboutDeviceCalDateDisplay);
			this.tbAbout.Controls.Add(this.lblAboutDeviceSerial);
			this.tbAbout.Controls.Add(this.lblAboutDeviceSerialDisplay);
			this.tbAbout.Controls.Add(this.label3);
			this.tbAbout.Controls.Add(this.lblAboutDevice);
			this.tbAbout.Controls.Add(this.garleRioLogoPictureBox);
			this.tbAbout.Controls.Add(this.solvelixLogoPictureBox);
			this.tbAbout.ForeColor = System.Drawing.Color.White;
			this.tbAbout.Location = new System.Drawing.Point(4, 4);
			this.tbAbout.Name = "tbAbout";
			this.tbAbout.Size = new System.Drawing.Size(940, 520);
			this.tbAbout.TabIndex = 4;
			this.tbAbout.Text = "About";
			this.tbAbout.UseVisualStyleBackColor = true;
			//
			// lblAboutDTAPIService
			//
			this.lblAboutDTAPIService.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDTAPIService.Location = new System.Drawing.Point(321, 353);
			this.lblAboutDTAPIService.Name = "lblAboutDTAPIService";
			this.lblAboutDTAPIService.Size = new System.Drawing.Size(144, 21);
			this.lblAboutDTAPIService.TabIndex = 53;
			this.lblAboutDTAPIService.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutDTAPIServiceDisplay
			//
			this.lblAboutDTAPIServiceDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDTAPIServiceDisplay.Location = new System.Drawing.Point(224, 353);
			this.lblAboutDTAPIServiceDisplay.Name = "lblAboutDTAPIServiceDisplay";
			this.lblAboutDTAPIServiceDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutDTAPIServiceDisplay.TabIndex = 52;
			this.lblAboutDTAPIServiceDisplay.Text = "DTAPI Service:";
			this.lblAboutDTAPIServiceDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutProductName
			//
			this.lblAboutProductName.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAboutProductName.Location = new System.Drawing.Point(603, 174);
			this.lblAboutProductName.Name = "lblAboutProductName";
			this.lblAboutProductName.Size = new System.Drawing.Size(100, 25);
			this.lblAboutProductName.TabIndex = 43;
			this.lblAboutProductName.Text = "VelnoTra";
			this.lblAboutProductName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutApplicationVersionSmall
			//
			this.lblAboutApplicationVersionSmall.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutApplicationVersionSmall.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAboutApplicationVersionSmall.Location = new System.Drawing.Point(603, 202);
			this.lblAboutApplicationVersionSmall.Name = "lblAboutApplicationVersionSmall";
			this.lblAboutApplicationVersionSmall.Size = new System.Drawing.Size(100, 22);
			this.lblAboutApplicationVersionSmall.TabIndex = 45;
			this.lblAboutApplicationVersionSmall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// softwareVendorPart
			//
			this.softwareVendorPart.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.softwareVendorPart.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.softwareVendorPart.Location = new System.Drawing.Point(281, 174);
			this.softwareVendorPart.Name = "softwareVendorPart";
			this.softwareVendorPart.Size = new System.Drawing.Size(100, 25);
			this.softwareVendorPart.TabIndex = 51;
			this.softwareVendorPart.Text = "DTC-340";
			this.softwareVendorPart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutApplicationVersion
			//
			this.lblAboutApplicationVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutApplicationVersion.Location = new System.Drawing.Point(321, 305);
			this.lblAboutApplicationVersion.Name = "lblAboutApplicationVersion";
			this.lblAboutApplicationVersion.Size = new System.Drawing.Size(144, 21);
			this.lblAboutApplicationVersion.TabIndex = 28;
			this.lblAboutApplicationVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutApplicationDisplay
			//
			this.lblAboutApplicationDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutApplicationDisplay.Location = new System.Drawing.Point(224, 305);
			this.lblAboutApplicationDisplay.Name = "lblAboutApplicationDisplay";
			this.lblAboutApplicationDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutApplicationDisplay.TabIndex = 27;
			this.lblAboutApplicationDisplay.Text = "Application:";
			this.lblAboutApplicationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutDeviceDotNetFramework
			//
			this.lblAboutDeviceDotNetFramework.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceDotNetFramework.Location = new System.Drawing.Point(321, 329);
			this.lblAboutDeviceDotNetFramework.Name = "lblAboutDeviceDotNetFramework";
			this.lblAboutDeviceDotNetFramework.Size = new System.Drawing.Size(144, 21);
			this.lblAboutDeviceDotNetFramework.TabIndex = 50;
			this.lblAboutDeviceDotNetFramework.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutDeviceDotNetFrameworkDisplay
			//
			this.lblAboutDeviceDotNetFrameworkDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceDotNetFrameworkDisplay.Location = new System.Drawing.Point(224, 329);
			this.lblAboutDeviceDotNetFrameworkDisplay.Name = "lblAboutDeviceDotNetFrameworkDisplay";
			this.lblAboutDeviceDotNetFrameworkDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutDeviceDotNetFrameworkDisplay.TabIndex = 49;
			this.lblAboutDeviceDotNetFrameworkDisplay.Text = ".NET Framework:";
			this.lblAboutDeviceDotNetFrameworkDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label5
			//
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.Location = new System.Drawing.Point(224, 279);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(94, 21);
			this.label5.TabIndex = 46;
			this.label5.Text = "Software:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutDeviceDriver
			//
			this.lblAboutDeviceDriver.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceDriver.Location = new System.Drawing.Point(572, 377);
			this.lblAboutDeviceDriver.Name = "lblAboutDeviceDriver";
			this.lblAboutDeviceDriver.Size = new System.Drawing.Size(144, 21);
			this.lblAboutDeviceDriver.TabIndex = 32;
			this.lblAboutDeviceDriver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutDeviceDriverDisplay
			//
			this.lblAboutDeviceDriverDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceDriverDisplay.Location = new System.Drawing.Point(475, 377);
			this.lblAboutDeviceDriverDisplay.Name = "lblAboutDeviceDriverDisplay";
			this.lblAboutDeviceDriverDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutDeviceDriverDisplay.TabIndex = 31;
			this.lblAboutDeviceDriverDisplay.Text = "Driver:";
			this.lblAboutDeviceDriverDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutDeviceDisplay
			//
			this.lblAboutDeviceDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceDisplay.Location = new System.Drawing.Point(475, 305);
			this.lblAboutDeviceDisplay.Name = "lblAboutDeviceDisplay";
			this.lblAboutDeviceDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutDeviceDisplay.TabIndex = 29;
			this.lblAboutDeviceDisplay.Text = "Device:";
			this.lblAboutDeviceDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutDeviceCalDate
			//
			this.lblAboutDeviceCalDate.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceCalDate.Location = new System.Drawing.Point(572, 353);
			this.lblAboutDeviceCalDate.Name = "lblAboutDeviceCalDate";
			this.lblAboutDeviceCalDate.Size = new System.Drawing.Size(144, 21);
			this.lblAboutDeviceCalDate.TabIndex = 36;
			this.lblAboutDeviceCalDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutDeviceCalDateDisplay
			//
			this.lblAboutDeviceCalDateDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceCalDateDisplay.Location = new System.Drawing.Point(475, 353);
			this.lblAboutDeviceCalDateDisplay.Name = "lblAboutDeviceCalDateDisplay";
			this.lblAboutDeviceCalDateDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutDeviceCalDateDisplay.TabIndex = 35;
			this.lblAboutDeviceCalDateDisplay.Text = "Cal Date:";
			this.lblAboutDeviceCalDateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutDeviceSerial
			//
			this.lblAboutDeviceSerial.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceSerial.Location = new System.Drawing.Point(572, 329);
			this.lblAboutDeviceSerial.Name = "lblAboutDeviceSerial";
			this.lblAboutDeviceSerial.Size = new System.Drawing.Size(144, 21);
			this.lblAboutDeviceSerial.TabIndex = 34;
			this.lblAboutDeviceSerial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblAboutDeviceSerialDisplay
			//
			this.lblAboutDeviceSerialDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDeviceSerialDisplay.Location = new System.Drawing.Point(475, 329);
			this.lblAboutDeviceSerialDisplay.Name = "lblAboutDeviceSerialDisplay";
			this.lblAboutDeviceSerialDisplay.Size = new System.Drawing.Size(94, 21);
			this.lblAboutDeviceSerialDisplay.TabIndex = 33;
			this.lblAboutDeviceSerialDisplay.Text = "Hardware #:";
			this.lblAboutDeviceSerialDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label3
			//
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(475, 279);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(94, 21);
			this.label3.TabIndex = 44;
			this.label3.Text = "Hardware:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// lblAboutDevice
			//
			this.lblAboutDevice.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblAboutDevice.Location = new System.Drawing.Point(572, 305);
			this.lblAboutDevice.Name = "lblAboutDevice";
			this.lblAboutDevice.Size = new System.Drawing.Size(144, 21);
			this.lblAboutDevice.TabIndex = 30;
			this.lblAboutDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// garleRioLogoPictureBox
			//
			this.garleRioLogoPictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.garleRioLogoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("garleRioLogoPictureBox.Image")));
			this.garleRioLogoPictureBox.Location = new System.Drawing.Point(315, 50);
			this.garleRioLogoPictureBox.Name = "garleRioLogoPictureBox";
			this.garleRioLogoPictureBox.Size = new System.Drawing.Size(298, 112);
			this.garleRioLogoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.garleRioLogoPictureBox.TabIndex = 48;
			this.garleRioLogoPictureBox.TabStop = false;
			this.garleRioLogoPictureBox.Visible = false;
			//
			// solvelixLogoPictureBox
			//
			this.solvelixLogoPictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.solvelixLogoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("solvelixLogoPictureBox.Image")));
			this.solvelixLogoPictureBox.Location = new System.Drawing.Point(201, 43);
			this.solvelixLogoPictureBox.Name = "solvelixLogoPictureBox";
			this.solvelixLogoPictureBox.Size = new System.Drawing.Size(524, 127);
			this.solvelixLogoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.solvelixLogoPictureBox.TabIndex = 47;
			this.solvelixLogoPictureBox.TabStop = false;
			this.solvelixLogoPictureBox.Visible = false;
			//
			// tbCalibration
			//
			this.tbCalibration.BackColor = System.Drawing.Color.Black;
			this.tbCalibration.Controls.Add(this.calControl);
			this.tbCalibration.Location = new System.Drawing.Point(4, 4);
			this.tbCalibration.Name = "tbCalibration";
			this.tbCalibration.Size = new System.Drawing.Size(940, 520);
			this.tbCalibration.TabIndex = 7;
			this.tbCalibration.Text = "Calibration";
			//
			// calControl
			//
			this.calControl.BackColor = System.Drawing.Color.Black;
			this.calControl.Device = null;
			this.calControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.calControl.Location = new System.Drawing.Point(0, 0);
			this.calControl.Name = "calControl";
			this.calControl.Size = new System.Drawing.Size(940, 520);
			this.calControl.TabIndex = 0;
			//
			// tbQa
			//
			this.tbQa.BackColor = System.Drawing.Color.Black;
			this.tbQa.Controls.Add(this.qaControl);
			this.tbQa.Location = new System.Drawing.Point(4, 4);
			this.tbQa.Name = "tbQa";
			this.tbQa.Size = new System.Drawing.Size(940, 520);
			this.tbQa.TabIndex = 8;
			this.tbQa.Text = "QA";
			//
			// qaControl
			//
			this.qaControl.BackColor = System.Drawing.Color.Black;
			this.qaControl.Device = null;
			this.qaControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.qaControl.Location = new System.Drawing.Point(0, 0);
			this.qaControl.Name = "qaControl";
			this.qaControl.Size = new System.Drawing.Size(940, 520);
			this.qaControl.TabIndex = 0;
			//
			// testLED
			//
			this.testLED.BackColor = System.Drawing.Color.Black;
			this.testLED.LedOffColor = System.Drawing.Color.OliveDrab;
			this.testLED.LedOn = false;
			this.testLED.LedOnColor = System.Drawing.Color.Lime;
			this.testLED.Location = new System.Drawing.Point(152, 168);
			this.testLED.Name = "testLED";
			this.testLED.Size = new System.Drawing.Size(16, 16);
			this.testLED.TabIndex = 0;
			//
			// MainForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(948, 629);
			this.Controls.Add(this.m_TestPointModeStatusIndicator);
			this.Controls.Add(this.deviceNameLabel);
			this.Controls.Add(this.madAlarm);
			this.Controls.Add(this.tbMainToolBar);
			this.Controls.Add(this.sbStatusBar);
			this.Controls.Add(this.tcTabControl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(956, 658);
			this.Name = "MainForm";
			this.Text = "Solvelix VelnoTra";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.tcTabControl.ResumeLayout(false);
			this.tbSystemMonitor.ResumeLayout(false);
			this.pnlSysMon.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.gbBer.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.gbEvmMerMargin.ResumeLayout(false);
			this.tbSpectrumDetail.ResumeLayout(false);
			this.tbMultipathDetail.ResumeLayout(false);
			this.pnlMultipath.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tbModulationScheme.ResumeLayout(false);
			this.tbModulationDetail.ResumeLayout(false);
			this.pnlModulation.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.tbImpulseResponse.ResumeLayout(false);
			this.pnlImpulse.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.tbAbout.ResumeLayout(false);
			this.tbAbout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.garleRioLogoPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.solvelixLogoPictureBox)).EndInit();
			this.tbCalibration.ResumeLayout(false);
			this.tbQa.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
