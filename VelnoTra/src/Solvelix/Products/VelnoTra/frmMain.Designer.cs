using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using Solvelix.GuiComponents;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Products.VelnoTra.Components;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        #region Private Members
        /// <summary>
        /// Builds all controls. Disconnect, Auto Inspect and Record start disabled, and layout
        /// stays suspended until every child control has been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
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
            this.cmChannelList = new System.Windows.Forms.ContextMenu();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.ActivatedHardwareTimer = new System.Windows.Forms.Timer(this.components);
            this.BerResetTimer = new System.Windows.Forms.Timer(this.components);
            this.deviceNameLabel = new System.Windows.Forms.Label();
            this.timerFreezeAttenuation = new System.Windows.Forms.Timer(this.components);
            this.m_TestPointModeStatusIndicator = new Solvelix.Products.VelnoTra.TestPointModeStatus();
            this.madAlarm = new Solvelix.Products.VelnoTra.MasterAlarmDisplay();
            this.sbStatusBar = new Solvelix.GuiComponents.ChannelStatusBar();
            this.tcTabControl = new Solvelix.GuiComponents.EnablingTabControl();
            this.tbLiveMonitoring = new System.Windows.Forms.TabPage();
            this.pnlSysMon = new System.Windows.Forms.Panel();
            this.Histogram1 = new Solvelix.GuiComponents.Diagrams.SelectableHistogram();
            this.Histogram2 = new Solvelix.GuiComponents.Diagrams.SelectableHistogram();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.vwbChannelLevel = new Solvelix.Components.ValueWithBar();
            this.vwbPilotLevel = new Solvelix.Components.ValueWithBar();
            this.gbBer = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblBerWindow = new System.Windows.Forms.Label();
            this.bePostFEC = new Solvelix.GuiComponents.BitError();
            this.beBurstES = new Solvelix.GuiComponents.BitError();
            this.bePN23 = new Solvelix.GuiComponents.BitError();
            this.beErrorSec = new Solvelix.GuiComponents.BitError();
            this.bePER = new Solvelix.GuiComponents.BitError();
            this.bePreFEC = new Solvelix.GuiComponents.BitError();
            this.gbEvmMerMargin = new System.Windows.Forms.GroupBox();
            this.vwbMargin = new Solvelix.Components.ValueWithBar();
            this.vwbMer = new Solvelix.Components.ValueWithBar();
            this.vwbEvm = new Solvelix.Components.ValueWithBar();
            this.pnlLoad = new System.Windows.Forms.Panel();
            this.tbSpectrumDetail = new System.Windows.Forms.TabPage();
            this.systemSpectrumSystem = new Solvelix.Components.FlatButton();
            this.cmdSpectrumAdjacent = new Solvelix.Components.FlatButton();
            this.cmdSpectrumChannel = new Solvelix.Components.FlatButton();
            this.spectrumDetail = new Solvelix.GuiComponents.Diagrams.Spectrum();
            this.tbSpectrum = new System.Windows.Forms.TabPage();
            this.pnlMultipath = new System.Windows.Forms.Panel();
            this.MultiPathEchoProfile = new Solvelix.GuiComponents.Diagrams.MultipathEchoProfile();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblEqualizer = new System.Windows.Forms.Label();
            this.vwbEqualizerLoad = new Solvelix.Components.ValueWithBar();
            this.tbModulationScheme = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.MirroringDisplay = new System.Windows.Forms.Label();
            this.TransmissionDisplay = new System.Windows.Forms.Label();
            this.ConstellationDisplay = new System.Windows.Forms.Label();
            this.lblTransmission = new System.Windows.Forms.Label();
            this.lblHierarchy = new System.Windows.Forms.Label();
            this.lblConstellation = new System.Windows.Forms.Label();
            this.lblMirroring = new System.Windows.Forms.Label();
            this.lblCodeRate = new System.Windows.Forms.Label();
            this.HierarchyDisplay = new System.Windows.Forms.Label();
            this.lblGuardInterval = new System.Windows.Forms.Label();
            this.GuardIntervalDisplay = new System.Windows.Forms.Label();
            this.CodeRateDisplay = new System.Windows.Forms.Label();
            this.tbSymbolData = new System.Windows.Forms.TabPage();
            this.pnlModulation = new System.Windows.Forms.Panel();
            this.EyeDiagram = new Solvelix.GuiComponents.Diagrams.EyeDiagram();
            this.ConstellationDiagram = new Solvelix.GuiComponents.Diagrams.ConstellationDiagram();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.vwbMargin1 = new Solvelix.Components.ValueWithBar();
            this.vwbMer1 = new Solvelix.Components.ValueWithBar();
            this.vwbEvm1 = new Solvelix.Components.ValueWithBar();
            this.tbSnr = new System.Windows.Forms.TabPage();
            this.graphSnr = new Solvelix.Products.VelnoTra.Components.Snr();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lblAboutProductName = new System.Windows.Forms.Label();
            this.lblAboutApplicationVersionSmall = new System.Windows.Forms.Label();
            this.softwareVendorPart = new System.Windows.Forms.Label();
            this.lblAboutDeviceDotNetAssembly = new System.Windows.Forms.Label();
            this.lblAboutApplicationVersion = new System.Windows.Forms.Label();
            this.lblAboutApplcationDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceDotNetAssemblyDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceDll = new System.Windows.Forms.Label();
            this.lblAboutDeviceDotNetFramework = new System.Windows.Forms.Label();
            this.lblAboutDeviceDllDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceDotNetFrameworkDisplay = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblAboutDeviceDriver = new System.Windows.Forms.Label();
            this.lblAboutDeviceDriverDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceFirmware = new System.Windows.Forms.Label();
            this.lblAboutDeviceFirmwareDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceCalDate = new System.Windows.Forms.Label();
            this.lblAboutDeviceCalDateDisplay = new System.Windows.Forms.Label();
            this.lblAboutDeviceSerial = new System.Windows.Forms.Label();
            this.lblAboutDeviceSerialDisplay = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblAboutDevice = new System.Windows.Forms.Label();
            this.garleRioLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.solvelixLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.testLED = new Solvelix.GuiComponents.LED();
            this.tcTabControl.SuspendLayout();
            this.tbLiveMonitoring.SuspendLayout();
            this.pnlSysMon.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbBer.SuspendLayout();
            this.gbEvmMerMargin.SuspendLayout();
            this.tbSpectrumDetail.SuspendLayout();
            this.tbSpectrum.SuspendLayout();
            this.pnlMultipath.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tbModulationScheme.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tbSymbolData.SuspendLayout();
            this.pnlModulation.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tbSnr.SuspendLayout();
            this.tbAbout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.garleRioLogoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.solvelixLogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // cmBerResetAll
            // 
            this.cmBerResetAll.Popup += new System.EventHandler(this.cmBerResetAll_Popup);
            // 
            // tbMainToolBar
            // 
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
            this.tbMainToolBar.Size = new System.Drawing.Size(940, 58);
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
            // cmChannelList
            // 
            this.cmChannelList.Popup += new System.EventHandler(this.cmChannelList_Popup);
            // 
            // ActivatedHardwareTimer
            // 
            this.ActivatedHardwareTimer.Interval = 5000;
            this.ActivatedHardwareTimer.Tick += new System.EventHandler(this.ActivatedHardwareTimer_Tick);
            // 
            // BerResetTimer
            // 
            this.BerResetTimer.Tick += new System.EventHandler(this.BerResetTimer_Tick);
            // 
            // deviceNameLabel
            // 
            this.deviceNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deviceNameLabel.Location = new System.Drawing.Point(669, 5);
            this.deviceNameLabel.Name = "deviceNameLabel";
            this.deviceNameLabel.Size = new System.Drawing.Size(128, 48);
            this.deviceNameLabel.TabIndex = 69;
            this.deviceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerFreezeAttenuation
            // 
            this.timerFreezeAttenuation.Interval = 2000;
            this.timerFreezeAttenuation.Tick += new System.EventHandler(this.timerFreezeAttenuation_Tick);
            // 
            // m_TestPointModeStatusIndicator
            // 
            this.m_TestPointModeStatusIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TestPointModeStatusIndicator.BackColor = System.Drawing.SystemColors.InfoText;
            this.m_TestPointModeStatusIndicator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_TestPointModeStatusIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TestPointModeStatusIndicator.ForeColor = System.Drawing.SystemColors.Info;
            this.m_TestPointModeStatusIndicator.Location = new System.Drawing.Point(804, 5);
            this.m_TestPointModeStatusIndicator.Name = "m_TestPointModeStatusIndicator";
            this.m_TestPointModeStatusIndicator.SecondaryColor = System.Drawing.SystemColors.InfoText;
            this.m_TestPointModeStatusIndicator.Size = new System.Drawing.Size(63, 52);
            this.m_TestPointModeStatusIndicator.TabIndex = 2;
            this.m_TestPointModeStatusIndicator.Text = "Test Point Mode Disabled";
            // 
            // madAlarm
            // 
            this.madAlarm.AlarmIndicator = false;
            this.madAlarm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.madAlarm.BackColor = System.Drawing.Color.Red;
            this.madAlarm.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.madAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.madAlarm.ForeColor = System.Drawing.SystemColors.ControlText;
            this.madAlarm.Location = new System.Drawing.Point(874, 5);
            this.madAlarm.Name = "madAlarm";
            this.madAlarm.SecondaryColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.madAlarm.Size = new System.Drawing.Size(63, 52);
            this.madAlarm.TabIndex = 4;
            this.madAlarm.Text = "Master Alarm";
            // 
            // sbStatusBar
            // 
            this.sbStatusBar.Bandwidth = Solvelix.Products.VelnoTra.Properties.Resources.strEmpty;
            this.sbStatusBar.ChannelButtonsEnabled = true;
            this.sbStatusBar.ContextMenu = this.cmChannelList;
            this.sbStatusBar.CurrentChannel = null;
            this.sbStatusBar.CustomFrequency = 0;
            this.sbStatusBar.DisableLocks = false;
            this.sbStatusBar.FecLocked = false;
            this.sbStatusBar.Location = new System.Drawing.Point(0, 597);
            this.sbStatusBar.Maximum = 100;
            this.sbStatusBar.Minimum = 0;
            this.sbStatusBar.ModulationType = 0;
            this.sbStatusBar.Name = "sbStatusBar";
            this.sbStatusBar.Param0 = 0;
            this.sbStatusBar.Param1 = 0;
            this.sbStatusBar.Param2 = 0;
            this.sbStatusBar.ReceiverLocked = false;
            this.sbStatusBar.SettingsMode = ((Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily)(0));
            this.sbStatusBar.ShowPanels = true;
            this.sbStatusBar.Size = new System.Drawing.Size(940, 23);
            this.sbStatusBar.SizingGrip = false;
            this.sbStatusBar.TabIndex = 0;
            this.sbStatusBar.Value = 0;
            this.sbStatusBar.ValueChanged += new System.EventHandler(this.sbStatusBar_ValueChanged);
            // 
            // tcTabControl
            // 
            this.tcTabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tcTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcTabControl.Controls.Add(this.tbLiveMonitoring);
            this.tcTabControl.Controls.Add(this.tbSpectrumDetail);
            this.tcTabControl.Controls.Add(this.tbSpectrum);
            this.tcTabControl.Controls.Add(this.tbModulationScheme);
            this.tcTabControl.Controls.Add(this.tbSymbolData);
            this.tcTabControl.Controls.Add(this.tbSnr);
            this.tcTabControl.Controls.Add(this.tbAbout);
            this.tcTabControl.ItemSize = new System.Drawing.Size(84, 18);
            this.tcTabControl.KeepEnabledTab = this.tbAbout;
            this.tcTabControl.Location = new System.Drawing.Point(0, 56);
            this.tcTabControl.Name = "tcTabControl";
            this.tcTabControl.SelectedIndex = 0;
            this.tcTabControl.Size = new System.Drawing.Size(940, 537);
            this.tcTabControl.TabIndex = 1;
            this.tcTabControl.TabStop = false;
            this.tcTabControl.SelectedIndexChanged += new System.EventHandler(this.tcTabControl_SelectedIndexChanged);
            this.tcTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tcTabControl_Selecting);
            // 
            // tbLiveMonitoring
            // 
            this.tbLiveMonitoring.BackColor = System.Drawing.Color.Black;
            this.tbLiveMonitoring.Controls.Add(this.pnlSysMon);
            this.tbLiveMonitoring.Controls.Add(this.groupBox1);
            this.tbLiveMonitoring.Controls.Add(this.gbBer);
            this.tbLiveMonitoring.Controls.Add(this.gbEvmMerMargin);
            this.tbLiveMonitoring.Controls.Add(this.pnlLoad);
            this.tbLiveMonitoring.Location = new System.Drawing.Point(4, 4);
            this.tbLiveMonitoring.Name = "tbLiveMonitoring";
            this.tbLiveMonitoring.Size = new System.Drawing.Size(932, 511);
            this.tbLiveMonitoring.TabIndex = 0;
            this.tbLiveMonitoring.Text = "System Monitor";
            this.tbLiveMonitoring.UseVisualStyleBackColor = true;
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
            this.pnlSysMon.Size = new System.Drawing.Size(918, 288);
            this.pnlSysMon.TabIndex = 17;
            this.pnlSysMon.Resize += new System.EventHandler(this.pnlSysMon_Resize);
            // 
            // Histogram1
            // 
            this.Histogram1.CurrentSeries = 0;
            this.Histogram1.DeviceFamily = ((Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily)(0));
            this.Histogram1.DisplayUnitsMode = ((Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits)(0));
            this.Histogram1.Dock = System.Windows.Forms.DockStyle.Left;
            this.Histogram1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Histogram1.HistogramIndex = 0;
            this.Histogram1.Location = new System.Drawing.Point(0, 0);
            this.Histogram1.MenuEnabled = true;
            this.Histogram1.Name = "Histogram1";
            this.Histogram1.Size = new System.Drawing.Size(376, 288);
            this.Histogram1.TabIndex = 12;
            this.Histogram1.Title = "System.String[]";
            // 
            // Histogram2
            // 
            this.Histogram2.CurrentSeries = 3;
            this.Histogram2.DeviceFamily = ((Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily)(0));
            this.Histogram2.DisplayUnitsMode = ((Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits)(0));
            this.Histogram2.Dock = System.Windows.Forms.DockStyle.Right;
            this.Histogram2.HistogramIndex = 3;
            this.Histogram2.Location = new System.Drawing.Point(541, 0);
            this.Histogram2.MenuEnabled = true;
            this.Histogram2.Name = "Histogram2";
            this.Histogram2.Size = new System.Drawing.Size(377, 288);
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
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(509, 85);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            // 
            // vwbChannelLevel
            // 
            this.vwbChannelLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbChannelLevel.ColorFail = System.Drawing.Color.Red;
            this.vwbChannelLevel.ColorizeBar = true;
            this.vwbChannelLevel.ColorPass = System.Drawing.Color.Green;
            this.vwbChannelLevel.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbChannelLevel.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbChannelLevel.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbChannelLevel.DisableLog = false;
            this.vwbChannelLevel.Floor = -40D;
            this.vwbChannelLevel.FloorEnabled = true;
            this.vwbChannelLevel.Format = "00.0";
            this.vwbChannelLevel.InHibitLogging = false;
            this.vwbChannelLevel.LimitHighFail = 50D;
            this.vwbChannelLevel.LimitHighPass = 30D;
            this.vwbChannelLevel.LimitLineEnable = true;
            this.vwbChannelLevel.LimitLowFail = -20D;
            this.vwbChannelLevel.LimitLowPass = -15D;
            this.vwbChannelLevel.Location = new System.Drawing.Point(8, 12);
            this.vwbChannelLevel.Mod = 0D;
            this.vwbChannelLevel.Name = "vwbChannelLevel";
            this.vwbChannelLevel.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.RFLevel;
            this.vwbChannelLevel.RangeMax = 55D;
            this.vwbChannelLevel.RangeMin = -40D;
            this.vwbChannelLevel.Size = new System.Drawing.Size(493, 32);
            this.vwbChannelLevel.Spacing = 0;
            this.vwbChannelLevel.StepHeight = 17;
            this.vwbChannelLevel.StepWidth = 1;
            this.vwbChannelLevel.TabIndex = 0;
            this.vwbChannelLevel.Text = "Level";
            this.vwbChannelLevel.Toggle = true;
            this.vwbChannelLevel.Unit = "dBmV";
            this.vwbChannelLevel.Value = 0D;
            // 
            // vwbPilotLevel
            // 
            this.vwbPilotLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbPilotLevel.ColorFail = System.Drawing.Color.Red;
            this.vwbPilotLevel.ColorizeBar = true;
            this.vwbPilotLevel.ColorPass = System.Drawing.Color.Green;
            this.vwbPilotLevel.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbPilotLevel.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbPilotLevel.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbPilotLevel.DisableLog = false;
            this.vwbPilotLevel.Floor = 0D;
            this.vwbPilotLevel.Format = "00.0";
            this.vwbPilotLevel.InHibitLogging = false;
            this.vwbPilotLevel.LimitHighFail = 50D;
            this.vwbPilotLevel.LimitHighPass = 30D;
            this.vwbPilotLevel.LimitLineEnable = true;
            this.vwbPilotLevel.LimitLowFail = -20D;
            this.vwbPilotLevel.LimitLowPass = -15D;
            this.vwbPilotLevel.Location = new System.Drawing.Point(8, 50);
            this.vwbPilotLevel.Mod = 0D;
            this.vwbPilotLevel.Name = "vwbPilotLevel";
            this.vwbPilotLevel.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.PilotLevel;
            this.vwbPilotLevel.RangeMax = 50D;
            this.vwbPilotLevel.RangeMin = -30D;
            this.vwbPilotLevel.Size = new System.Drawing.Size(493, 32);
            this.vwbPilotLevel.Spacing = 0;
            this.vwbPilotLevel.StepHeight = 17;
            this.vwbPilotLevel.StepWidth = 1;
            this.vwbPilotLevel.TabIndex = 1;
            this.vwbPilotLevel.Text = "Pilot Level";
            this.vwbPilotLevel.Toggle = true;
            this.vwbPilotLevel.Unit = "dBc";
            this.vwbPilotLevel.Value = 0D;
            // 
            // gbBer
            // 
            this.gbBer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbBer.BackColor = System.Drawing.Color.Black;
            this.gbBer.ContextMenu = this.cmBerResetAll;
            this.gbBer.Controls.Add(this.label2);
            this.gbBer.Controls.Add(this.label1);
            this.gbBer.Controls.Add(this.lblBerWindow);
            this.gbBer.Controls.Add(this.bePostFEC);
            this.gbBer.Controls.Add(this.beBurstES);
            this.gbBer.Controls.Add(this.bePN23);
            this.gbBer.Controls.Add(this.beErrorSec);
            this.gbBer.Controls.Add(this.bePER);
            this.gbBer.Controls.Add(this.bePreFEC);
            this.gbBer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbBer.Location = new System.Drawing.Point(523, 8);
            this.gbBer.Name = "gbBer";
            this.gbBer.Size = new System.Drawing.Size(401, 200);
            this.gbBer.TabIndex = 16;
            this.gbBer.TabStop = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(131, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 16);
            this.label2.TabIndex = 48;
            this.label2.Text = "Value";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(269, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 47;
            this.label1.Text = "Time";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBerWindow
            // 
            this.lblBerWindow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBerWindow.ForeColor = System.Drawing.Color.White;
            this.lblBerWindow.Location = new System.Drawing.Point(199, 16);
            this.lblBerWindow.Name = "lblBerWindow";
            this.lblBerWindow.Size = new System.Drawing.Size(64, 16);
            this.lblBerWindow.TabIndex = 46;
            this.lblBerWindow.Text = "Window";
            this.lblBerWindow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bePostFEC
            // 
            this.bePostFEC.BackColor = System.Drawing.SystemColors.WindowText;
            this.bePostFEC.ColorError = System.Drawing.Color.Red;
            this.bePostFEC.ColorNominal = System.Drawing.Color.Green;
            this.bePostFEC.ColorWarning = System.Drawing.Color.Yellow;
            this.bePostFEC.DisableLog = false;
            this.bePostFEC.FormatString = "0.0E-00";
            this.bePostFEC.InHibitLogging = false;
            this.bePostFEC.Location = new System.Drawing.Point(11, 64);
            this.bePostFEC.MinimumSize = new System.Drawing.Size(300, 0);
            this.bePostFEC.Name = "bePostFEC";
            this.bePostFEC.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.PostFec;
            this.bePostFEC.Size = new System.Drawing.Size(384, 24);
            this.bePostFEC.TabIndex = 45;
            this.bePostFEC.Text = "PostFEC BER";
            this.bePostFEC.ThresholdFail = 0D;
            this.bePostFEC.ThresholdWarn = 0D;
            this.bePostFEC.Toggle = true;
            this.bePostFEC.Value = 0D;
            // 
            // beBurstES
            // 
            this.beBurstES.BackColor = System.Drawing.SystemColors.WindowText;
            this.beBurstES.ColorError = System.Drawing.Color.Red;
            this.beBurstES.ColorNominal = System.Drawing.Color.Green;
            this.beBurstES.ColorWarning = System.Drawing.Color.Yellow;
            this.beBurstES.DisableLog = false;
            this.beBurstES.FormatString = null;
            this.beBurstES.InHibitLogging = false;
            this.beBurstES.Location = new System.Drawing.Point(11, 136);
            this.beBurstES.MinimumSize = new System.Drawing.Size(300, 0);
            this.beBurstES.Name = "beBurstES";
            this.beBurstES.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.BurstES;
            this.beBurstES.Size = new System.Drawing.Size(384, 24);
            this.beBurstES.TabIndex = 44;
            this.beBurstES.Text = "BurstES";
            this.beBurstES.ThresholdFail = 0D;
            this.beBurstES.ThresholdWarn = 0D;
            this.beBurstES.Toggle = true;
            this.beBurstES.Value = 0D;
            // 
            // bePN23
            // 
            this.bePN23.BackColor = System.Drawing.SystemColors.WindowText;
            this.bePN23.ColorError = System.Drawing.Color.Red;
            this.bePN23.ColorNominal = System.Drawing.Color.Green;
            this.bePN23.ColorWarning = System.Drawing.Color.Yellow;
            this.bePN23.DisableLog = false;
            this.bePN23.FormatString = "0.0E-00";
            this.bePN23.InHibitLogging = false;
            this.bePN23.Location = new System.Drawing.Point(11, 160);
            this.bePN23.MinimumSize = new System.Drawing.Size(300, 0);
            this.bePN23.Name = "bePN23";
            this.bePN23.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.PN23;
            this.bePN23.Size = new System.Drawing.Size(384, 24);
            this.bePN23.TabIndex = 43;
            this.bePN23.Text = "PN-23";
            this.bePN23.ThresholdFail = 0D;
            this.bePN23.ThresholdWarn = 0D;
            this.bePN23.Toggle = true;
            this.bePN23.Value = 0D;
            // 
            // beErrorSec
            // 
            this.beErrorSec.BackColor = System.Drawing.SystemColors.WindowText;
            this.beErrorSec.ColorError = System.Drawing.Color.Red;
            this.beErrorSec.ColorNominal = System.Drawing.Color.Green;
            this.beErrorSec.ColorWarning = System.Drawing.Color.Yellow;
            this.beErrorSec.DisableLog = false;
            this.beErrorSec.FormatString = null;
            this.beErrorSec.InHibitLogging = false;
            this.beErrorSec.Location = new System.Drawing.Point(11, 112);
            this.beErrorSec.MinimumSize = new System.Drawing.Size(300, 0);
            this.beErrorSec.Name = "beErrorSec";
            this.beErrorSec.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.ErrorSec;
            this.beErrorSec.Size = new System.Drawing.Size(384, 24);
            this.beErrorSec.TabIndex = 42;
            this.beErrorSec.Text = "ErrorSec";
            this.beErrorSec.ThresholdFail = 0D;
            this.beErrorSec.ThresholdWarn = 0D;
            this.beErrorSec.Toggle = true;
            this.beErrorSec.Value = 0D;
            // 
            // bePER
            // 
            this.bePER.BackColor = System.Drawing.SystemColors.WindowText;
            this.bePER.ColorError = System.Drawing.Color.Red;
            this.bePER.ColorNominal = System.Drawing.Color.Green;
            this.bePER.ColorWarning = System.Drawing.Color.Yellow;
            this.bePER.DisableLog = false;
            this.bePER.FormatString = "0.0";
            this.bePER.InHibitLogging = false;
            this.bePER.Location = new System.Drawing.Point(11, 88);
            this.bePER.MinimumSize = new System.Drawing.Size(300, 0);
            this.bePER.Name = "bePER";
            this.bePER.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Per;
            this.bePER.Size = new System.Drawing.Size(384, 24);
            this.bePER.TabIndex = 41;
            this.bePER.Text = "PER";
            this.bePER.ThresholdFail = 0D;
            this.bePER.ThresholdWarn = 0D;
            this.bePER.Toggle = true;
            this.bePER.Value = 0D;
            // 
            // bePreFEC
            // 
            this.bePreFEC.BackColor = System.Drawing.SystemColors.WindowText;
            this.bePreFEC.ColorError = System.Drawing.Color.Red;
            this.bePreFEC.ColorNominal = System.Drawing.Color.Green;
            this.bePreFEC.ColorWarning = System.Drawing.Color.Yellow;
            this.bePreFEC.DisableLog = false;
            this.bePreFEC.FormatString = "0.0E-00";
            this.bePreFEC.InHibitLogging = false;
            this.bePreFEC.Location = new System.Drawing.Point(11, 40);
            this.bePreFEC.MinimumSize = new System.Drawing.Size(300, 0);
            this.bePreFEC.Name = "bePreFEC";
            this.bePreFEC.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.PreFec;
            this.bePreFEC.Size = new System.Drawing.Size(384, 24);
            this.bePreFEC.TabIndex = 40;
            this.bePreFEC.Text = "PreFEC BER";
            this.bePreFEC.ThresholdFail = 0D;
            this.bePreFEC.ThresholdWarn = 0D;
            this.bePreFEC.Toggle = true;
            this.bePreFEC.Value = 0D;
            // 
            // gbEvmMerMargin
            // 
            this.gbEvmMerMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbEvmMerMargin.BackColor = System.Drawing.Color.Black;
            this.gbEvmMerMargin.Controls.Add(this.vwbMargin);
            this.gbEvmMerMargin.Controls.Add(this.vwbMer);
            this.gbEvmMerMargin.Controls.Add(this.vwbEvm);
            this.gbEvmMerMargin.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbEvmMerMargin.Location = new System.Drawing.Point(8, 96);
            this.gbEvmMerMargin.Name = "gbEvmMerMargin";
            this.gbEvmMerMargin.Size = new System.Drawing.Size(509, 112);
            this.gbEvmMerMargin.TabIndex = 14;
            this.gbEvmMerMargin.TabStop = false;
            // 
            // vwbMargin
            // 
            this.vwbMargin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbMargin.ColorFail = System.Drawing.Color.Red;
            this.vwbMargin.ColorizeBar = true;
            this.vwbMargin.ColorPass = System.Drawing.Color.Green;
            this.vwbMargin.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbMargin.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbMargin.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbMargin.DisableLog = false;
            this.vwbMargin.Floor = 0D;
            this.vwbMargin.Format = "00.0";
            this.vwbMargin.InHibitLogging = false;
            this.vwbMargin.LimitHighFail = 1000D;
            this.vwbMargin.LimitHighPass = 1000D;
            this.vwbMargin.LimitLineEnable = true;
            this.vwbMargin.LimitLowFail = 3D;
            this.vwbMargin.LimitLowPass = 8D;
            this.vwbMargin.Location = new System.Drawing.Point(8, 44);
            this.vwbMargin.Mod = 0D;
            this.vwbMargin.Name = "vwbMargin";
            this.vwbMargin.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Margin;
            this.vwbMargin.RangeMax = 25D;
            this.vwbMargin.RangeMin = 0D;
            this.vwbMargin.Size = new System.Drawing.Size(493, 32);
            this.vwbMargin.Spacing = 0;
            this.vwbMargin.StepHeight = 17;
            this.vwbMargin.StepWidth = 1;
            this.vwbMargin.TabIndex = 2;
            this.vwbMargin.Text = "Margin";
            this.vwbMargin.Toggle = true;
            this.vwbMargin.Unit = "dB";
            this.vwbMargin.Value = 0D;
            // 
            // vwbMer
            // 
            this.vwbMer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbMer.ColorFail = System.Drawing.Color.Red;
            this.vwbMer.ColorizeBar = true;
            this.vwbMer.ColorPass = System.Drawing.Color.Green;
            this.vwbMer.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbMer.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbMer.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbMer.DisableLog = false;
            this.vwbMer.Floor = 0D;
            this.vwbMer.Format = "00.0";
            this.vwbMer.InHibitLogging = false;
            this.vwbMer.LimitHighFail = 1000D;
            this.vwbMer.LimitHighPass = 1000D;
            this.vwbMer.LimitLineEnable = true;
            this.vwbMer.LimitLowFail = 18D;
            this.vwbMer.LimitLowPass = 23D;
            this.vwbMer.Location = new System.Drawing.Point(8, 14);
            this.vwbMer.Mod = 0D;
            this.vwbMer.Name = "vwbMer";
            this.vwbMer.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Mer;
            this.vwbMer.RangeMax = 40D;
            this.vwbMer.RangeMin = 10D;
            this.vwbMer.Size = new System.Drawing.Size(493, 32);
            this.vwbMer.Spacing = 0;
            this.vwbMer.StepHeight = 17;
            this.vwbMer.StepWidth = 1;
            this.vwbMer.TabIndex = 1;
            this.vwbMer.Text = "MER";
            this.vwbMer.Toggle = true;
            this.vwbMer.Unit = "dB";
            this.vwbMer.Value = 0D;
            // 
            // vwbEvm
            // 
            this.vwbEvm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbEvm.ColorFail = System.Drawing.Color.Red;
            this.vwbEvm.ColorizeBar = true;
            this.vwbEvm.ColorPass = System.Drawing.Color.Green;
            this.vwbEvm.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbEvm.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbEvm.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbEvm.DisableLog = false;
            this.vwbEvm.Floor = 0D;
            this.vwbEvm.Format = "00.0";
            this.vwbEvm.InHibitLogging = false;
            this.vwbEvm.LimitHighFail = 13.5D;
            this.vwbEvm.LimitHighPass = 11.6D;
            this.vwbEvm.LimitLineEnable = true;
            this.vwbEvm.LimitLowFail = 0D;
            this.vwbEvm.LimitLowPass = 0D;
            this.vwbEvm.Location = new System.Drawing.Point(8, 76);
            this.vwbEvm.Mod = 0D;
            this.vwbEvm.Name = "vwbEvm";
            this.vwbEvm.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Evm;
            this.vwbEvm.RangeMax = 15D;
            this.vwbEvm.RangeMin = 0D;
            this.vwbEvm.Size = new System.Drawing.Size(493, 32);
            this.vwbEvm.Spacing = 0;
            this.vwbEvm.StepHeight = 17;
            this.vwbEvm.StepWidth = 1;
            this.vwbEvm.TabIndex = 0;
            this.vwbEvm.Text = "EVM";
            this.vwbEvm.Toggle = true;
            this.vwbEvm.Unit = "%RMS";
            this.vwbEvm.Value = 0D;
            // 
            // pnlLoad
            // 
            this.pnlLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLoad.Location = new System.Drawing.Point(0, 0);
            this.pnlLoad.Name = "pnlLoad";
            this.pnlLoad.Size = new System.Drawing.Size(932, 511);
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
            this.tbSpectrumDetail.Size = new System.Drawing.Size(932, 511);
            this.tbSpectrumDetail.TabIndex = 3;
            this.tbSpectrumDetail.Text = "Spectrum Detail";
            this.tbSpectrumDetail.UseVisualStyleBackColor = true;
            // 
            // systemSpectrumSystem
            // 
            this.systemSpectrumSystem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.systemSpectrumSystem.BorderColor = System.Drawing.Color.White;
            this.systemSpectrumSystem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.systemSpectrumSystem.ForeColor = System.Drawing.Color.White;
            this.systemSpectrumSystem.Location = new System.Drawing.Point(540, 482);
            this.systemSpectrumSystem.Name = "systemSpectrumSystem";
            this.systemSpectrumSystem.Size = new System.Drawing.Size(75, 23);
            this.systemSpectrumSystem.TabIndex = 7;
            this.systemSpectrumSystem.Tag = "2";
            this.systemSpectrumSystem.Text = "System";
            this.systemSpectrumSystem.Click += new System.EventHandler(this.ChangeSpectrumMode_Click);
            // 
            // cmdSpectrumAdjacent
            // 
            this.cmdSpectrumAdjacent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.cmdSpectrumAdjacent.BorderColor = System.Drawing.Color.White;
            this.cmdSpectrumAdjacent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSpectrumAdjacent.ForeColor = System.Drawing.Color.White;
            this.cmdSpectrumAdjacent.Location = new System.Drawing.Point(451, 482);
            this.cmdSpectrumAdjacent.Name = "cmdSpectrumAdjacent";
            this.cmdSpectrumAdjacent.Size = new System.Drawing.Size(75, 23);
            this.cmdSpectrumAdjacent.TabIndex = 6;
            this.cmdSpectrumAdjacent.Tag = "1";
            this.cmdSpectrumAdjacent.Text = "Adjacent";
            this.cmdSpectrumAdjacent.Click += new System.EventHandler(this.ChangeSpectrumMode_Click);
            // 
            // cmdSpectrumChannel
            // 
            this.cmdSpectrumChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.cmdSpectrumChannel.BackColor = System.Drawing.Color.Black;
            this.cmdSpectrumChannel.BorderColor = System.Drawing.Color.White;
            this.cmdSpectrumChannel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdSpectrumChannel.ForeColor = System.Drawing.Color.White;
            this.cmdSpectrumChannel.Location = new System.Drawing.Point(364, 482);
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
            this.spectrumDetail.Origin = -40D;
            this.spectrumDetail.Size = new System.Drawing.Size(916, 474);
            this.spectrumDetail.TabIndex = 4;
            // 
            // tbSpectrum
            // 
            this.tbSpectrum.BackColor = System.Drawing.Color.Black;
            this.tbSpectrum.Controls.Add(this.pnlMultipath);
            this.tbSpectrum.Controls.Add(this.groupBox4);
            this.tbSpectrum.Location = new System.Drawing.Point(4, 4);
            this.tbSpectrum.Name = "tbSpectrum";
            this.tbSpectrum.Size = new System.Drawing.Size(932, 511);
            this.tbSpectrum.TabIndex = 2;
            this.tbSpectrum.Text = "Multipath Detail";
            this.tbSpectrum.UseVisualStyleBackColor = true;
            // 
            // pnlMultipath
            // 
            this.pnlMultipath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMultipath.Controls.Add(this.MultiPathEchoProfile);
            this.pnlMultipath.Location = new System.Drawing.Point(8, 88);
            this.pnlMultipath.Name = "pnlMultipath";
            this.pnlMultipath.Size = new System.Drawing.Size(916, 412);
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
            this.MultiPathEchoProfile.Size = new System.Drawing.Size(916, 333);
            this.MultiPathEchoProfile.TabIndex = 4;
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.BackColor = System.Drawing.Color.Black;
            this.groupBox4.Controls.Add(this.lblEqualizer);
            this.groupBox4.Controls.Add(this.vwbEqualizerLoad);
            this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox4.Location = new System.Drawing.Point(8, 0);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(916, 80);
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
            this.lblEqualizer.Size = new System.Drawing.Size(901, 16);
            this.lblEqualizer.TabIndex = 1;
            this.lblEqualizer.Text = "Equalizer";
            this.lblEqualizer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // vwbEqualizerLoad
            // 
            this.vwbEqualizerLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbEqualizerLoad.ColorFail = System.Drawing.Color.Red;
            this.vwbEqualizerLoad.ColorizeBar = false;
            this.vwbEqualizerLoad.ColorPass = System.Drawing.Color.Green;
            this.vwbEqualizerLoad.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbEqualizerLoad.DefaultBarColorHighlighted = System.Drawing.Color.DodgerBlue;
            this.vwbEqualizerLoad.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbEqualizerLoad.DisableLog = false;
            this.vwbEqualizerLoad.Floor = 0D;
            this.vwbEqualizerLoad.Format = "000.0";
            this.vwbEqualizerLoad.InHibitLogging = false;
            this.vwbEqualizerLoad.LimitHighFail = 13.5D;
            this.vwbEqualizerLoad.LimitHighPass = 11.6D;
            this.vwbEqualizerLoad.LimitLineEnable = false;
            this.vwbEqualizerLoad.LimitLowFail = 0D;
            this.vwbEqualizerLoad.LimitLowPass = 0D;
            this.vwbEqualizerLoad.Location = new System.Drawing.Point(8, 40);
            this.vwbEqualizerLoad.Mod = 0D;
            this.vwbEqualizerLoad.Name = "vwbEqualizerLoad";
            this.vwbEqualizerLoad.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.RFLevel;
            this.vwbEqualizerLoad.RangeMax = 20D;
            this.vwbEqualizerLoad.RangeMin = 0D;
            this.vwbEqualizerLoad.Size = new System.Drawing.Size(901, 32);
            this.vwbEqualizerLoad.Spacing = 0;
            this.vwbEqualizerLoad.StepHeight = 17;
            this.vwbEqualizerLoad.StepWidth = 1;
            this.vwbEqualizerLoad.TabIndex = 0;
            this.vwbEqualizerLoad.Text = "Loading";
            this.vwbEqualizerLoad.Toggle = true;
            this.vwbEqualizerLoad.Unit = "%RMS";
            this.vwbEqualizerLoad.Value = 1D;
            // 
            // tbModulationScheme
            // 
            this.tbModulationScheme.BackColor = System.Drawing.Color.Black;
            this.tbModulationScheme.Controls.Add(this.groupBox2);
            this.tbModulationScheme.ForeColor = System.Drawing.Color.White;
            this.tbModulationScheme.Location = new System.Drawing.Point(4, 4);
            this.tbModulationScheme.Name = "tbModulationScheme";
            this.tbModulationScheme.Size = new System.Drawing.Size(932, 511);
            this.tbModulationScheme.TabIndex = 5;
            this.tbModulationScheme.Text = "Modulation Scheme";
            this.tbModulationScheme.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Black;
            this.groupBox2.Controls.Add(this.MirroringDisplay);
            this.groupBox2.Controls.Add(this.TransmissionDisplay);
            this.groupBox2.Controls.Add(this.ConstellationDisplay);
            this.groupBox2.Controls.Add(this.lblTransmission);
            this.groupBox2.Controls.Add(this.lblHierarchy);
            this.groupBox2.Controls.Add(this.lblConstellation);
            this.groupBox2.Controls.Add(this.lblMirroring);
            this.groupBox2.Controls.Add(this.lblCodeRate);
            this.groupBox2.Controls.Add(this.HierarchyDisplay);
            this.groupBox2.Controls.Add(this.lblGuardInterval);
            this.groupBox2.Controls.Add(this.GuardIntervalDisplay);
            this.groupBox2.Controls.Add(this.CodeRateDisplay);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(256, 248);
            this.groupBox2.TabIndex = 68;
            this.groupBox2.TabStop = false;
            // 
            // MirroringDisplay
            // 
            this.MirroringDisplay.BackColor = System.Drawing.Color.Black;
            this.MirroringDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MirroringDisplay.ForeColor = System.Drawing.Color.White;
            this.MirroringDisplay.Location = new System.Drawing.Point(144, 216);
            this.MirroringDisplay.Name = "MirroringDisplay";
            this.MirroringDisplay.Size = new System.Drawing.Size(100, 23);
            this.MirroringDisplay.TabIndex = 67;
            this.MirroringDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TransmissionDisplay
            // 
            this.TransmissionDisplay.BackColor = System.Drawing.Color.Black;
            this.TransmissionDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TransmissionDisplay.ForeColor = System.Drawing.Color.White;
            this.TransmissionDisplay.Location = new System.Drawing.Point(144, 136);
            this.TransmissionDisplay.Name = "TransmissionDisplay";
            this.TransmissionDisplay.Size = new System.Drawing.Size(100, 23);
            this.TransmissionDisplay.TabIndex = 62;
            this.TransmissionDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConstellationDisplay
            // 
            this.ConstellationDisplay.BackColor = System.Drawing.Color.Black;
            this.ConstellationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConstellationDisplay.ForeColor = System.Drawing.Color.White;
            this.ConstellationDisplay.Location = new System.Drawing.Point(144, 16);
            this.ConstellationDisplay.Name = "ConstellationDisplay";
            this.ConstellationDisplay.Size = new System.Drawing.Size(100, 23);
            this.ConstellationDisplay.TabIndex = 64;
            this.ConstellationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTransmission
            // 
            this.lblTransmission.BackColor = System.Drawing.Color.Black;
            this.lblTransmission.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTransmission.ForeColor = System.Drawing.Color.White;
            this.lblTransmission.Location = new System.Drawing.Point(8, 136);
            this.lblTransmission.Name = "lblTransmission";
            this.lblTransmission.Size = new System.Drawing.Size(128, 23);
            this.lblTransmission.TabIndex = 51;
            this.lblTransmission.Text = "Transmission:";
            this.lblTransmission.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHierarchy
            // 
            this.lblHierarchy.BackColor = System.Drawing.Color.Black;
            this.lblHierarchy.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHierarchy.ForeColor = System.Drawing.Color.White;
            this.lblHierarchy.Location = new System.Drawing.Point(8, 176);
            this.lblHierarchy.Name = "lblHierarchy";
            this.lblHierarchy.Size = new System.Drawing.Size(128, 23);
            this.lblHierarchy.TabIndex = 59;
            this.lblHierarchy.Text = "Hierarchy";
            this.lblHierarchy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConstellation
            // 
            this.lblConstellation.BackColor = System.Drawing.Color.Black;
            this.lblConstellation.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConstellation.ForeColor = System.Drawing.Color.White;
            this.lblConstellation.Location = new System.Drawing.Point(8, 16);
            this.lblConstellation.Name = "lblConstellation";
            this.lblConstellation.Size = new System.Drawing.Size(128, 23);
            this.lblConstellation.TabIndex = 55;
            this.lblConstellation.Text = "Constellation";
            this.lblConstellation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMirroring
            // 
            this.lblMirroring.BackColor = System.Drawing.Color.Black;
            this.lblMirroring.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMirroring.ForeColor = System.Drawing.Color.White;
            this.lblMirroring.Location = new System.Drawing.Point(8, 216);
            this.lblMirroring.Name = "lblMirroring";
            this.lblMirroring.Size = new System.Drawing.Size(128, 23);
            this.lblMirroring.TabIndex = 61;
            this.lblMirroring.Text = "Mirroring:";
            this.lblMirroring.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeRate
            // 
            this.lblCodeRate.BackColor = System.Drawing.Color.Black;
            this.lblCodeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeRate.ForeColor = System.Drawing.Color.White;
            this.lblCodeRate.Location = new System.Drawing.Point(8, 56);
            this.lblCodeRate.Name = "lblCodeRate";
            this.lblCodeRate.Size = new System.Drawing.Size(128, 23);
            this.lblCodeRate.TabIndex = 57;
            this.lblCodeRate.Text = "Code Rate:";
            this.lblCodeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HierarchyDisplay
            // 
            this.HierarchyDisplay.BackColor = System.Drawing.Color.Black;
            this.HierarchyDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HierarchyDisplay.ForeColor = System.Drawing.Color.White;
            this.HierarchyDisplay.Location = new System.Drawing.Point(144, 176);
            this.HierarchyDisplay.Name = "HierarchyDisplay";
            this.HierarchyDisplay.Size = new System.Drawing.Size(100, 23);
            this.HierarchyDisplay.TabIndex = 66;
            this.HierarchyDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGuardInterval
            // 
            this.lblGuardInterval.BackColor = System.Drawing.Color.Black;
            this.lblGuardInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGuardInterval.ForeColor = System.Drawing.Color.White;
            this.lblGuardInterval.Location = new System.Drawing.Point(8, 96);
            this.lblGuardInterval.Name = "lblGuardInterval";
            this.lblGuardInterval.Size = new System.Drawing.Size(128, 23);
            this.lblGuardInterval.TabIndex = 53;
            this.lblGuardInterval.Text = "Guard Interval:";
            this.lblGuardInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GuardIntervalDisplay
            // 
            this.GuardIntervalDisplay.BackColor = System.Drawing.Color.Black;
            this.GuardIntervalDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GuardIntervalDisplay.ForeColor = System.Drawing.Color.White;
            this.GuardIntervalDisplay.Location = new System.Drawing.Point(144, 96);
            this.GuardIntervalDisplay.Name = "GuardIntervalDisplay";
            this.GuardIntervalDisplay.Size = new System.Drawing.Size(100, 23);
            this.GuardIntervalDisplay.TabIndex = 63;
            this.GuardIntervalDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CodeRateDisplay
            // 
            this.CodeRateDisplay.BackColor = System.Drawing.Color.Black;
            this.CodeRateDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CodeRateDisplay.ForeColor = System.Drawing.Color.White;
            this.CodeRateDisplay.Location = new System.Drawing.Point(144, 56);
            this.CodeRateDisplay.Name = "CodeRateDisplay";
            this.CodeRateDisplay.Size = new System.Drawing.Size(100, 23);
            this.CodeRateDisplay.TabIndex = 65;
            this.CodeRateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbSymbolData
            // 
            this.tbSymbolData.BackColor = System.Drawing.Color.Black;
            this.tbSymbolData.Controls.Add(this.pnlModulation);
            this.tbSymbolData.Controls.Add(this.groupBox3);
            this.tbSymbolData.Location = new System.Drawing.Point(4, 4);
            this.tbSymbolData.Name = "tbSymbolData";
            this.tbSymbolData.Size = new System.Drawing.Size(932, 511);
            this.tbSymbolData.TabIndex = 1;
            this.tbSymbolData.Text = "Modulation Detail";
            this.tbSymbolData.UseVisualStyleBackColor = true;
            this.tbSymbolData.Visible = false;
            // 
            // pnlModulation
            // 
            this.pnlModulation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlModulation.Controls.Add(this.EyeDiagram);
            this.pnlModulation.Controls.Add(this.ConstellationDiagram);
            this.pnlModulation.Location = new System.Drawing.Point(8, 120);
            this.pnlModulation.Name = "pnlModulation";
            this.pnlModulation.Size = new System.Drawing.Size(916, 383);
            this.pnlModulation.TabIndex = 7;
            this.pnlModulation.Resize += new System.EventHandler(this.pnlModulation_Resize);
            // 
            // EyeDiagram
            // 
            this.EyeDiagram.Location = new System.Drawing.Point(408, 0);
            this.EyeDiagram.Name = "EyeDiagram";
            this.EyeDiagram.ProgressiveDepth = 4;
            this.EyeDiagram.ScalingFactor = 0D;
            this.EyeDiagram.Size = new System.Drawing.Size(300, 300);
            this.EyeDiagram.TabIndex = 2;
            // 
            // ConstellationDiagram
            // 
            this.ConstellationDiagram.Location = new System.Drawing.Point(48, 0);
            this.ConstellationDiagram.Mode = Solvelix.GuiComponents.Diagrams.ConstellationMode.EightVsb;
            this.ConstellationDiagram.Name = "ConstellationDiagram";
            this.ConstellationDiagram.ProgressiveDepth = 10;
            this.ConstellationDiagram.ScalingFactor = 1D;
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
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(8, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(916, 112);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            // 
            // vwbMargin1
            // 
            this.vwbMargin1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbMargin1.ColorFail = System.Drawing.Color.Red;
            this.vwbMargin1.ColorizeBar = true;
            this.vwbMargin1.ColorPass = System.Drawing.Color.Green;
            this.vwbMargin1.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbMargin1.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbMargin1.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbMargin1.DisableLog = false;
            this.vwbMargin1.Floor = 0D;
            this.vwbMargin1.Format = "00.0";
            this.vwbMargin1.InHibitLogging = false;
            this.vwbMargin1.LimitHighFail = 1000D;
            this.vwbMargin1.LimitHighPass = 1000D;
            this.vwbMargin1.LimitLineEnable = true;
            this.vwbMargin1.LimitLowFail = 3D;
            this.vwbMargin1.LimitLowPass = 8D;
            this.vwbMargin1.Location = new System.Drawing.Point(8, 44);
            this.vwbMargin1.Mod = 0D;
            this.vwbMargin1.Name = "vwbMargin1";
            this.vwbMargin1.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Margin;
            this.vwbMargin1.RangeMax = 25D;
            this.vwbMargin1.RangeMin = 0D;
            this.vwbMargin1.Size = new System.Drawing.Size(901, 32);
            this.vwbMargin1.Spacing = 0;
            this.vwbMargin1.StepHeight = 17;
            this.vwbMargin1.StepWidth = 1;
            this.vwbMargin1.TabIndex = 2;
            this.vwbMargin1.Text = "Margin";
            this.vwbMargin1.Toggle = true;
            this.vwbMargin1.Unit = "dB";
            this.vwbMargin1.Value = 0D;
            // 
            // vwbMer1
            // 
            this.vwbMer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbMer1.ColorFail = System.Drawing.Color.Red;
            this.vwbMer1.ColorizeBar = true;
            this.vwbMer1.ColorPass = System.Drawing.Color.Green;
            this.vwbMer1.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbMer1.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbMer1.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbMer1.DisableLog = false;
            this.vwbMer1.Floor = 0D;
            this.vwbMer1.Format = "00.0";
            this.vwbMer1.InHibitLogging = false;
            this.vwbMer1.LimitHighFail = 1000D;
            this.vwbMer1.LimitHighPass = 1000D;
            this.vwbMer1.LimitLineEnable = true;
            this.vwbMer1.LimitLowFail = 18D;
            this.vwbMer1.LimitLowPass = 23D;
            this.vwbMer1.Location = new System.Drawing.Point(8, 14);
            this.vwbMer1.Mod = 0D;
            this.vwbMer1.Name = "vwbMer1";
            this.vwbMer1.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Mer;
            this.vwbMer1.RangeMax = 40D;
            this.vwbMer1.RangeMin = 10D;
            this.vwbMer1.Size = new System.Drawing.Size(901, 32);
            this.vwbMer1.Spacing = 0;
            this.vwbMer1.StepHeight = 17;
            this.vwbMer1.StepWidth = 1;
            this.vwbMer1.TabIndex = 1;
            this.vwbMer1.Text = "MER";
            this.vwbMer1.Toggle = true;
            this.vwbMer1.Unit = "dB";
            this.vwbMer1.Value = 0D;
            // 
            // vwbEvm1
            // 
            this.vwbEvm1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vwbEvm1.ColorFail = System.Drawing.Color.Red;
            this.vwbEvm1.ColorizeBar = true;
            this.vwbEvm1.ColorPass = System.Drawing.Color.Green;
            this.vwbEvm1.ColorWarn = System.Drawing.Color.Yellow;
            this.vwbEvm1.DefaultBarColorHighlighted = System.Drawing.Color.Green;
            this.vwbEvm1.DefaultBarColorNonHighlighted = System.Drawing.Color.Gray;
            this.vwbEvm1.DisableLog = false;
            this.vwbEvm1.Floor = 0D;
            this.vwbEvm1.Format = "00.0";
            this.vwbEvm1.InHibitLogging = false;
            this.vwbEvm1.LimitHighFail = 13.5D;
            this.vwbEvm1.LimitHighPass = 11.6D;
            this.vwbEvm1.LimitLineEnable = true;
            this.vwbEvm1.LimitLowFail = 0D;
            this.vwbEvm1.LimitLowPass = 0D;
            this.vwbEvm1.Location = new System.Drawing.Point(8, 76);
            this.vwbEvm1.Mod = 0D;
            this.vwbEvm1.Name = "vwbEvm1";
            this.vwbEvm1.Option = Solvelix.Products.VelnoTra.Settings.HistogramType.Evm;
            this.vwbEvm1.RangeMax = 15D;
            this.vwbEvm1.RangeMin = 0D;
            this.vwbEvm1.Size = new System.Drawing.Size(901, 32);
            this.vwbEvm1.Spacing = 0;
            this.vwbEvm1.StepHeight = 17;
            this.vwbEvm1.StepWidth = 1;
            this.vwbEvm1.TabIndex = 0;
            this.vwbEvm1.Text = "EVM";
            this.vwbEvm1.Toggle = true;
            this.vwbEvm1.Unit = "%RMS";
            this.vwbEvm1.Value = 0D;
            // 
            // tbSnr
            // 
            this.tbSnr.BackColor = System.Drawing.Color.Black;
            this.tbSnr.Controls.Add(this.graphSnr);
            this.tbSnr.Location = new System.Drawing.Point(4, 4);
            this.tbSnr.Name = "tbSnr";
            this.tbSnr.Size = new System.Drawing.Size(932, 511);
            this.tbSnr.TabIndex = 6;
            this.tbSnr.Text = "SNR Detail";
            this.tbSnr.UseVisualStyleBackColor = true;
            // 
            // graphSnr
            // 
            this.graphSnr.Bandwidth = 0;
            this.graphSnr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphSnr.Frequency = 0;
            this.graphSnr.Location = new System.Drawing.Point(0, 0);
            this.graphSnr.Margin = new System.Windows.Forms.Padding(4);
            this.graphSnr.Name = "graphSnr";
            this.graphSnr.Size = new System.Drawing.Size(932, 511);
            this.graphSnr.TabIndex = 0;
            // 
            // tbAbout
            // 
            this.tbAbout.BackColor = System.Drawing.Color.Black;
            this.tbAbout.Controls.Add(this.lblAboutProductName);
            this.tbAbout.Controls.Add(this.lblAboutApplicationVersionSmall);
            this.tbAbout.Controls.Add(this.softwareVendorPart);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDotNetAssembly);
            this.tbAbout.Controls.Add(this.lblAboutApplicationVersion);
            this.tbAbout.Controls.Add(this.lblAboutApplcationDisplay);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDotNetAssemblyDisplay);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDll);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDotNetFramework);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDllDisplay);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDotNetFrameworkDisplay);
            this.tbAbout.Controls.Add(this.label5);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDriver);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDriverDisplay);
            this.tbAbout.Controls.Add(this.lblAboutDeviceDisplay);
            this.tbAbout.Controls.Add(this.lblAboutDeviceFirmware);
            this.tbAbout.Controls.Add(this.lblAboutDeviceFirmwareDisplay);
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
            this.tbAbout.Size = new System.Drawing.Size(932, 511);
            this.tbAbout.TabIndex = 4;
            this.tbAbout.Text = "About";
            this.tbAbout.UseVisualStyleBackColor = true;
            // 
            // lblAboutProductName
            // 
            this.lblAboutProductName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutProductName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAboutProductName.Location = new System.Drawing.Point(600, 181);
            this.lblAboutProductName.Name = "lblAboutProductName";
            this.lblAboutProductName.Size = new System.Drawing.Size(100, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutProductName.TabIndex = 43;
            this.lblAboutProductName.Text = "VelnoTra";
            this.lblAboutProductName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutApplicationVersionSmall
            // 
            this.lblAboutApplicationVersionSmall.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutApplicationVersionSmall.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAboutApplicationVersionSmall.Location = new System.Drawing.Point(551, 213);
            this.lblAboutApplicationVersionSmall.Name = "lblAboutApplicationVersionSmall";
            this.lblAboutApplicationVersionSmall.Size = new System.Drawing.Size(185, 22);
            this.lblAboutApplicationVersionSmall.TabIndex = 45;
            this.lblAboutApplicationVersionSmall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // softwareVendorPart
            // 
            this.softwareVendorPart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.softwareVendorPart.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.softwareVendorPart.Location = new System.Drawing.Point(216, 181);
            this.softwareVendorPart.Name = "softwareVendorPart";
            this.softwareVendorPart.Size = new System.Drawing.Size(100, DESIRED_TITLEBAR_HEIGHT);
            this.softwareVendorPart.TabIndex = 51;
            this.softwareVendorPart.Text = "DTC-340";
            this.softwareVendorPart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceDotNetAssembly
            // 
            this.lblAboutDeviceDotNetAssembly.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDotNetAssembly.Location = new System.Drawing.Point(320, 373);
            this.lblAboutDeviceDotNetAssembly.Name = "lblAboutDeviceDotNetAssembly";
            this.lblAboutDeviceDotNetAssembly.Size = new System.Drawing.Size(100, 22);
            this.lblAboutDeviceDotNetAssembly.TabIndex = 42;
            this.lblAboutDeviceDotNetAssembly.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutApplicationVersion
            // 
            this.lblAboutApplicationVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutApplicationVersion.Location = new System.Drawing.Point(320, 300);
            this.lblAboutApplicationVersion.Name = "lblAboutApplicationVersion";
            this.lblAboutApplicationVersion.Size = new System.Drawing.Size(141, 24);
            this.lblAboutApplicationVersion.TabIndex = 28;
            this.lblAboutApplicationVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutApplcationDisplay
            // 
            this.lblAboutApplcationDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutApplcationDisplay.Location = new System.Drawing.Point(216, 300);
            this.lblAboutApplcationDisplay.Name = "lblAboutApplcationDisplay";
            this.lblAboutApplcationDisplay.Size = new System.Drawing.Size(95, 24);
            this.lblAboutApplcationDisplay.TabIndex = 27;
            this.lblAboutApplcationDisplay.Text = "Application:";
            this.lblAboutApplcationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceDotNetAssemblyDisplay
            // 
            this.lblAboutDeviceDotNetAssemblyDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDotNetAssemblyDisplay.Location = new System.Drawing.Point(216, 373);
            this.lblAboutDeviceDotNetAssemblyDisplay.Name = "lblAboutDeviceDotNetAssemblyDisplay";
            this.lblAboutDeviceDotNetAssemblyDisplay.Size = new System.Drawing.Size(95, 22);
            this.lblAboutDeviceDotNetAssemblyDisplay.TabIndex = 41;
            this.lblAboutDeviceDotNetAssemblyDisplay.Text = ".NET Assembly:";
            this.lblAboutDeviceDotNetAssemblyDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceDll
            // 
            this.lblAboutDeviceDll.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDll.Location = new System.Drawing.Point(320, 324);
            this.lblAboutDeviceDll.Name = "lblAboutDeviceDll";
            this.lblAboutDeviceDll.Size = new System.Drawing.Size(100, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutDeviceDll.TabIndex = 38;
            this.lblAboutDeviceDll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceDotNetFramework
            // 
            this.lblAboutDeviceDotNetFramework.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDotNetFramework.Location = new System.Drawing.Point(320, 396);
            this.lblAboutDeviceDotNetFramework.Name = "lblAboutDeviceDotNetFramework";
            this.lblAboutDeviceDotNetFramework.Size = new System.Drawing.Size(100, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutDeviceDotNetFramework.TabIndex = 50;
            this.lblAboutDeviceDotNetFramework.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceDllDisplay
            // 
            this.lblAboutDeviceDllDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDllDisplay.Location = new System.Drawing.Point(216, 324);
            this.lblAboutDeviceDllDisplay.Name = "lblAboutDeviceDllDisplay";
            this.lblAboutDeviceDllDisplay.Size = new System.Drawing.Size(95, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutDeviceDllDisplay.TabIndex = 37;
            this.lblAboutDeviceDllDisplay.Text = "Dll:";
            this.lblAboutDeviceDllDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceDotNetFrameworkDisplay
            // 
            this.lblAboutDeviceDotNetFrameworkDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDotNetFrameworkDisplay.Location = new System.Drawing.Point(216, 396);
            this.lblAboutDeviceDotNetFrameworkDisplay.Name = "lblAboutDeviceDotNetFrameworkDisplay";
            this.lblAboutDeviceDotNetFrameworkDisplay.Size = new System.Drawing.Size(95, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutDeviceDotNetFrameworkDisplay.TabIndex = 49;
            this.lblAboutDeviceDotNetFrameworkDisplay.Text = ".NET Framework:";
            this.lblAboutDeviceDotNetFrameworkDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(216, 269);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 23);
            this.label5.TabIndex = 46;
            this.label5.Text = "Software:";
            // 
            // lblAboutDeviceDriver
            // 
            this.lblAboutDeviceDriver.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDriver.Location = new System.Drawing.Point(320, 350);
            this.lblAboutDeviceDriver.Name = "lblAboutDeviceDriver";
            this.lblAboutDeviceDriver.Size = new System.Drawing.Size(100, 21);
            this.lblAboutDeviceDriver.TabIndex = 32;
            this.lblAboutDeviceDriver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceDriverDisplay
            // 
            this.lblAboutDeviceDriverDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDriverDisplay.Location = new System.Drawing.Point(216, 350);
            this.lblAboutDeviceDriverDisplay.Name = "lblAboutDeviceDriverDisplay";
            this.lblAboutDeviceDriverDisplay.Size = new System.Drawing.Size(95, 21);
            this.lblAboutDeviceDriverDisplay.TabIndex = 31;
            this.lblAboutDeviceDriverDisplay.Text = "Driver:";
            this.lblAboutDeviceDriverDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceDisplay
            // 
            this.lblAboutDeviceDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceDisplay.Location = new System.Drawing.Point(471, 300);
            this.lblAboutDeviceDisplay.Name = "lblAboutDeviceDisplay";
            this.lblAboutDeviceDisplay.Size = new System.Drawing.Size(100, 24);
            this.lblAboutDeviceDisplay.TabIndex = 29;
            this.lblAboutDeviceDisplay.Text = "Device:";
            this.lblAboutDeviceDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceFirmware
            // 
            this.lblAboutDeviceFirmware.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceFirmware.Location = new System.Drawing.Point(576, 373);
            this.lblAboutDeviceFirmware.Name = "lblAboutDeviceFirmware";
            this.lblAboutDeviceFirmware.Size = new System.Drawing.Size(100, 22);
            this.lblAboutDeviceFirmware.TabIndex = 40;
            this.lblAboutDeviceFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceFirmwareDisplay
            // 
            this.lblAboutDeviceFirmwareDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceFirmwareDisplay.Location = new System.Drawing.Point(471, 373);
            this.lblAboutDeviceFirmwareDisplay.Name = "lblAboutDeviceFirmwareDisplay";
            this.lblAboutDeviceFirmwareDisplay.Size = new System.Drawing.Size(100, 22);
            this.lblAboutDeviceFirmwareDisplay.TabIndex = 39;
            this.lblAboutDeviceFirmwareDisplay.Text = "Firmware:";
            this.lblAboutDeviceFirmwareDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceCalDate
            // 
            this.lblAboutDeviceCalDate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceCalDate.Location = new System.Drawing.Point(576, 350);
            this.lblAboutDeviceCalDate.Name = "lblAboutDeviceCalDate";
            this.lblAboutDeviceCalDate.Size = new System.Drawing.Size(100, 21);
            this.lblAboutDeviceCalDate.TabIndex = 36;
            this.lblAboutDeviceCalDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceCalDateDisplay
            // 
            this.lblAboutDeviceCalDateDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceCalDateDisplay.Location = new System.Drawing.Point(471, 350);
            this.lblAboutDeviceCalDateDisplay.Name = "lblAboutDeviceCalDateDisplay";
            this.lblAboutDeviceCalDateDisplay.Size = new System.Drawing.Size(100, 21);
            this.lblAboutDeviceCalDateDisplay.TabIndex = 35;
            this.lblAboutDeviceCalDateDisplay.Text = "Cal Date:";
            this.lblAboutDeviceCalDateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAboutDeviceSerial
            // 
            this.lblAboutDeviceSerial.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceSerial.Location = new System.Drawing.Point(576, 324);
            this.lblAboutDeviceSerial.Name = "lblAboutDeviceSerial";
            this.lblAboutDeviceSerial.Size = new System.Drawing.Size(100, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutDeviceSerial.TabIndex = 34;
            this.lblAboutDeviceSerial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAboutDeviceSerialDisplay
            // 
            this.lblAboutDeviceSerialDisplay.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDeviceSerialDisplay.Location = new System.Drawing.Point(471, 324);
            this.lblAboutDeviceSerialDisplay.Name = "lblAboutDeviceSerialDisplay";
            this.lblAboutDeviceSerialDisplay.Size = new System.Drawing.Size(100, DESIRED_TITLEBAR_HEIGHT);
            this.lblAboutDeviceSerialDisplay.TabIndex = 33;
            this.lblAboutDeviceSerialDisplay.Text = "Hardware #:";
            this.lblAboutDeviceSerialDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(464, 269);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 23);
            this.label3.TabIndex = 44;
            this.label3.Text = "Hardware:";
            // 
            // lblAboutDevice
            // 
            this.lblAboutDevice.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblAboutDevice.Location = new System.Drawing.Point(576, 300);
            this.lblAboutDevice.Name = "lblAboutDevice";
            this.lblAboutDevice.Size = new System.Drawing.Size(100, 24);
            this.lblAboutDevice.TabIndex = 30;
            this.lblAboutDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // garleRioLogoPictureBox
            // 
            this.garleRioLogoPictureBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.garleRioLogoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("garleRioLogoPictureBox.Image")));
            this.garleRioLogoPictureBox.Location = new System.Drawing.Point(311, 45);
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
            this.solvelixLogoPictureBox.Location = new System.Drawing.Point(197, 38);
            this.solvelixLogoPictureBox.Name = "solvelixLogoPictureBox";
            this.solvelixLogoPictureBox.Size = new System.Drawing.Size(524, 127);
            this.solvelixLogoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.solvelixLogoPictureBox.TabIndex = 47;
            this.solvelixLogoPictureBox.TabStop = false;
            this.solvelixLogoPictureBox.Visible = false;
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
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(940, 620);
            this.Controls.Add(this.m_TestPointModeStatusIndicator);
            this.Controls.Add(this.deviceNameLabel);
            this.Controls.Add(this.madAlarm);
            this.Controls.Add(this.tbMainToolBar);
            this.Controls.Add(this.sbStatusBar);
            this.Controls.Add(this.tcTabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(790, 567);
            this.Name = "frmMain";
            this.Text = "Solvelix VelnoTra";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.tcTabControl.ResumeLayout(false);
            this.tbLiveMonitoring.ResumeLayout(false);
            this.pnlSysMon.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbBer.ResumeLayout(false);
            this.gbEvmMerMargin.ResumeLayout(false);
            this.tbSpectrumDetail.ResumeLayout(false);
            this.tbSpectrum.ResumeLayout(false);
            this.pnlMultipath.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.tbModulationScheme.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tbSymbolData.ResumeLayout(false);
            this.pnlModulation.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tbSnr.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.tbAbout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.garleRioLogoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.solvelixLogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
