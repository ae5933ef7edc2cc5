using System;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmSettingsCOFDM : Form
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fbdLogPath = new System.Windows.Forms.FolderBrowserDialog();
            this.tbcMain = new System.Windows.Forms.TabControl();
            this.tbpGeneral = new System.Windows.Forms.TabPage();
            this.tbpAlarms = new System.Windows.Forms.TabPage();
            this.tbpLogging = new System.Windows.Forms.TabPage();
            this.tbpAutoInspect = new System.Windows.Forms.TabPage();
            this.grpChannelPlans = new System.Windows.Forms.GroupBox();
            this.lstChannelPlan = new System.Windows.Forms.ListBox();
            this.btnCreatePlan = new System.Windows.Forms.Button();
            this.btnChangeName = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSavePlan = new System.Windows.Forms.Button();
            this.btnChannelDetect = new System.Windows.Forms.Button();
            this.grpEditChannel = new System.Windows.Forms.GroupBox();
            this.lblChannel = new System.Windows.Forms.Label();
            this.lstChannel = new System.Windows.Forms.ListBox();
            this.btnAddChan = new System.Windows.Forms.Button();
            this.btnRemoveChan = new System.Windows.Forms.Button();
            this.lblChanDesc = new System.Windows.Forms.Label();
            this.txtChanDesc = new System.Windows.Forms.TextBox();
            this.lblFreq = new System.Windows.Forms.Label();
            this.txtFreq = new System.Windows.Forms.TextBox();
            this.lblBroadcast = new System.Windows.Forms.Label();
            this.cmbBroadcast = new System.Windows.Forms.ComboBox();
            this.lblBandwidth = new System.Windows.Forms.Label();
            this.cmbBandwidth = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblTransmission = new System.Windows.Forms.Label();
            this.cmbTransmission = new System.Windows.Forms.ComboBox();
            this.lblGuardInterval = new System.Windows.Forms.Label();
            this.cmbGuardInterval = new System.Windows.Forms.ComboBox();
            this.lblConstellation = new System.Windows.Forms.Label();
            this.cmbConstellation = new System.Windows.Forms.ComboBox();
            this.lblCodeRate = new System.Windows.Forms.Label();
            this.cmbCodeRate = new System.Windows.Forms.ComboBox();
            this.lblHierarchy = new System.Windows.Forms.Label();
            this.cmbHierarchy = new System.Windows.Forms.ComboBox();
            this.lblMirroring = new System.Windows.Forms.Label();
            this.cmbMirroring = new System.Windows.Forms.ComboBox();
            this.grpDbmMode = new System.Windows.Forms.GroupBox();
            this.rdoDbm = new System.Windows.Forms.RadioButton();
            this.rdoDbmv = new System.Windows.Forms.RadioButton();
            this.rdoDbuv = new System.Windows.Forms.RadioButton();
            this.grpTestPoint = new System.Windows.Forms.GroupBox();
            this.chkTestPointEnabled = new System.Windows.Forms.CheckBox();
            this.nudTestPointOffset = new System.Windows.Forms.NumericUpDown();
            this.lblTestPointDB = new System.Windows.Forms.Label();
            this.lblTestPointInfo = new System.Windows.Forms.Label();
            this.chkEnableAlarmLog = new System.Windows.Forms.CheckBox();
            this.lblHistoryInterval = new System.Windows.Forms.Label();
            this.cmbAlarmInterval = new System.Windows.Forms.ComboBox();
            this.lblStoreLogs = new System.Windows.Forms.Label();
            this.cmbStoreAlarmLog = new System.Windows.Forms.ComboBox();
            this.lblDays2 = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.cmbMode = new System.Windows.Forms.ComboBox();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.lblMeasurement = new System.Windows.Forms.Label();
            this.lblPassFailLimits = new System.Windows.Forms.Label();
            this.lblEnable = new System.Windows.Forms.Label();
            this.lblFailLow = new System.Windows.Forms.Label();
            this.lblWarnLow = new System.Windows.Forms.Label();
            this.lblOK = new System.Windows.Forms.Label();
            this.lblWarnHigh = new System.Windows.Forms.Label();
            this.lblFailHigh = new System.Windows.Forms.Label();
            this.lblRFLevel = new System.Windows.Forms.Label();
            this.v4tRFLevel = new Solvelix.Products.VelnoTra.Threshold4Val();
            this.pnlDigital = new System.Windows.Forms.Panel();
            this.lblEVM = new System.Windows.Forms.Label();
            this.v2uEVM = new Solvelix.Products.VelnoTra.Threshold2UVal();
            this.lblMER = new System.Windows.Forms.Label();
            this.v2lMER = new Solvelix.Products.VelnoTra.Threshold2LVal();
            this.lblMargin = new System.Windows.Forms.Label();
            this.v2lMargin = new Solvelix.Products.VelnoTra.Threshold2LVal();
            this.lblSER = new System.Windows.Forms.Label();
            this.v2uSER = new Solvelix.Products.VelnoTra.Threshold2UVal();
            this.lblErrorSec = new System.Windows.Forms.Label();
            this.v2uErrorSec = new Solvelix.Products.VelnoTra.Threshold2UVal();
            this.lblOK2 = new System.Windows.Forms.Label();
            this.lblWarn2 = new System.Windows.Forms.Label();
            this.lblFail2 = new System.Windows.Forms.Label();
            this.lblPreFEC = new System.Windows.Forms.Label();
            this.v2vPreFEC = new Solvelix.Products.VelnoTra.Threshold2VVal();
            this.lblPostFEC = new System.Windows.Forms.Label();
            this.v2vPostFEC = new Solvelix.Products.VelnoTra.Threshold2VVal();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCalcB = new System.Windows.Forms.Button();
            this.chkEnableLog = new System.Windows.Forms.CheckBox();
            this.grpLogOptions = new System.Windows.Forms.GroupBox();
            this.chkLogRF = new System.Windows.Forms.CheckBox();
            this.chkLogMER = new System.Windows.Forms.CheckBox();
            this.chkLogMargin = new System.Windows.Forms.CheckBox();
            this.chkLogEVM = new System.Windows.Forms.CheckBox();
            this.chkLogSER = new System.Windows.Forms.CheckBox();
            this.chkLogError = new System.Windows.Forms.CheckBox();
            this.chkLogPre = new System.Windows.Forms.CheckBox();
            this.chkLogPost = new System.Windows.Forms.CheckBox();
            this.lblLogInterval = new System.Windows.Forms.Label();
            this.cmbLogInterval = new System.Windows.Forms.ComboBox();
            this.lblLogStore = new System.Windows.Forms.Label();
            this.cmbLogStore = new System.Windows.Forms.ComboBox();
            this.lblDays = new System.Windows.Forms.Label();
            this.lblLogPathDesc = new System.Windows.Forms.Label();
            this.txtLogPath = new System.Windows.Forms.TextBox();
            this.btnSetPath = new System.Windows.Forms.Button();
            this.btnViewLogs = new System.Windows.Forms.Button();
            this.grpBEROptions = new System.Windows.Forms.GroupBox();
            this.lblPreFECWindow = new System.Windows.Forms.Label();
            this.lblPostFECWindow = new System.Windows.Forms.Label();
            this.lblPERWindow = new System.Windows.Forms.Label();
            this.lblESWindow = new System.Windows.Forms.Label();
            this.grpHours = new System.Windows.Forms.GroupBox();
            this.txtPreFECHrs = new System.Windows.Forms.TextBox();
            this.txtPostFECHrs = new System.Windows.Forms.TextBox();
            this.txtPERHrs = new System.Windows.Forms.TextBox();
            this.txtErrorHrs = new System.Windows.Forms.TextBox();
            this.grpMins = new System.Windows.Forms.GroupBox();
            this.txtPreFECMin = new System.Windows.Forms.TextBox();
            this.txtPostFECMin = new System.Windows.Forms.TextBox();
            this.txtPERMin = new System.Windows.Forms.TextBox();
            this.txtErrorMin = new System.Windows.Forms.TextBox();
            this.grpSecs = new System.Windows.Forms.GroupBox();
            this.txtPreFECSec = new System.Windows.Forms.TextBox();
            this.txtPostFECSec = new System.Windows.Forms.TextBox();
            this.txtPERSec = new System.Windows.Forms.TextBox();
            this.txtErrorSec = new System.Windows.Forms.TextBox();
            this.grpAutoInspect = new System.Windows.Forms.GroupBox();
            this.lblAIProfile = new System.Windows.Forms.Label();
            this.lstProfiles = new System.Windows.Forms.ListBox();
            this.btnAICreate = new System.Windows.Forms.Button();
            this.btnAIChange = new System.Windows.Forms.Button();
            this.btnAIDelete = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.grpAIEdit = new System.Windows.Forms.GroupBox();
            this.lblAIProfDesc = new System.Windows.Forms.Label();
            this.txtAIDesc = new System.Windows.Forms.TextBox();
            this.lblAIChanPlan = new System.Windows.Forms.Label();
            this.lstProfilePlan = new System.Windows.Forms.ListBox();
            this.pnlMode = new System.Windows.Forms.Panel();
            this.lblProfMode = new System.Windows.Forms.Label();
            this.cmbProfileMode = new System.Windows.Forms.ComboBox();
            this.lblAIMeasure = new System.Windows.Forms.Label();
            this.lblAIPassFail = new System.Windows.Forms.Label();
            this.lblAIEnable = new System.Windows.Forms.Label();
            this.lblAIFail = new System.Windows.Forms.Label();
            this.lblAIOk = new System.Windows.Forms.Label();
            this.lblAIFail2 = new System.Windows.Forms.Label();
            this.lblAIRfLevel = new System.Windows.Forms.Label();
            this.a2vRFLevel = new Solvelix.Products.VelnoTra.AIThreshold2Val();
            this.pnlProfile = new System.Windows.Forms.Panel();
            this.lblAIMer = new System.Windows.Forms.Label();
            this.a1lMER = new Solvelix.Products.VelnoTra.AIThreshold1LVal();
            this.lblAIMargin = new System.Windows.Forms.Label();
            this.a1lMargin = new Solvelix.Products.VelnoTra.AIThreshold1LVal();
            this.lblAIEvm = new System.Windows.Forms.Label();
            this.a1uEVM = new Solvelix.Products.VelnoTra.AIThreshold1UVal();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCalcA = new System.Windows.Forms.Button();
            this.btnRestoreDefaults = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.tbcMain.SuspendLayout();
            this.tbpGeneral.SuspendLayout();
            this.tbpAlarms.SuspendLayout();
            this.tbpLogging.SuspendLayout();
            this.tbpAutoInspect.SuspendLayout();
            this.grpChannelPlans.SuspendLayout();
            this.grpEditChannel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpDbmMode.SuspendLayout();
            this.grpTestPoint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTestPointOffset)).BeginInit();
            this.grpSettings.SuspendLayout();
            this.pnlDigital.SuspendLayout();
            this.grpLogOptions.SuspendLayout();
            this.grpBEROptions.SuspendLayout();
            this.grpHours.SuspendLayout();
            this.grpMins.SuspendLayout();
            this.grpSecs.SuspendLayout();
            this.grpAutoInspect.SuspendLayout();
            this.grpAIEdit.SuspendLayout();
            this.pnlMode.SuspendLayout();
            this.pnlProfile.SuspendLayout();
            this.SuspendLayout();
            // 
            // fbdLogPath
            // 
            this.fbdLogPath.Description = "Select the folder the logs are written to.";
            // 
            // tbcMain
            // 
            this.tbcMain.Controls.Add(this.tbpGeneral);
            this.tbcMain.Controls.Add(this.tbpAlarms);
            this.tbcMain.Controls.Add(this.tbpLogging);
            this.tbcMain.Controls.Add(this.tbpAutoInspect);
            this.tbcMain.Location = new System.Drawing.Point(8, 8);
            this.tbcMain.Name = "tbcMain";
            this.tbcMain.Size = new System.Drawing.Size(672, 520);
            this.tbcMain.TabIndex = 0;
            // 
            // tbpGeneral
            // 
            this.tbpGeneral.Controls.Add(this.grpChannelPlans);
            this.tbpGeneral.Controls.Add(this.groupBox1);
            this.tbpGeneral.Controls.Add(this.grpDbmMode);
            this.tbpGeneral.Controls.Add(this.grpTestPoint);
            this.tbpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tbpGeneral.Name = "tbpGeneral";
            this.tbpGeneral.Size = new System.Drawing.Size(664, 494);
            this.tbpGeneral.TabIndex = 0;
            this.tbpGeneral.Text = "General";
            // 
            // tbpAlarms
            // 
            this.tbpAlarms.Controls.Add(this.chkEnableAlarmLog);
            this.tbpAlarms.Controls.Add(this.lblHistoryInterval);
            this.tbpAlarms.Controls.Add(this.cmbAlarmInterval);
            this.tbpAlarms.Controls.Add(this.lblStoreLogs);
            this.tbpAlarms.Controls.Add(this.cmbStoreAlarmLog);
            this.tbpAlarms.Controls.Add(this.lblDays2);
            this.tbpAlarms.Controls.Add(this.lblMode);
            this.tbpAlarms.Controls.Add(this.cmbMode);
            this.tbpAlarms.Controls.Add(this.grpSettings);
            this.tbpAlarms.Location = new System.Drawing.Point(4, 22);
            this.tbpAlarms.Name = "tbpAlarms";
            this.tbpAlarms.Size = new System.Drawing.Size(664, 494);
            this.tbpAlarms.TabIndex = 1;
            this.tbpAlarms.Text = "Alarms";
            // 
            // tbpLogging
            // 
            this.tbpLogging.Controls.Add(this.chkEnableLog);
            this.tbpLogging.Controls.Add(this.grpLogOptions);
            this.tbpLogging.Controls.Add(this.lblLogPathDesc);
            this.tbpLogging.Controls.Add(this.txtLogPath);
            this.tbpLogging.Controls.Add(this.btnSetPath);
            this.tbpLogging.Controls.Add(this.btnViewLogs);
            this.tbpLogging.Controls.Add(this.grpBEROptions);
            this.tbpLogging.Location = new System.Drawing.Point(4, 22);
            this.tbpLogging.Name = "tbpLogging";
            this.tbpLogging.Size = new System.Drawing.Size(664, 494);
            this.tbpLogging.TabIndex = 2;
            this.tbpLogging.Text = "Logging";
            // 
            // tbpAutoInspect
            // 
            this.tbpAutoInspect.Controls.Add(this.grpAutoInspect);
            this.tbpAutoInspect.Controls.Add(this.grpAIEdit);
            this.tbpAutoInspect.Location = new System.Drawing.Point(4, 22);
            this.tbpAutoInspect.Name = "tbpAutoInspect";
            this.tbpAutoInspect.Size = new System.Drawing.Size(664, 494);
            this.tbpAutoInspect.TabIndex = 3;
            this.tbpAutoInspect.Text = "Auto Inspect";
            // 
            // grpChannelPlans
            // 
            this.grpChannelPlans.Controls.Add(this.lstChannelPlan);
            this.grpChannelPlans.Controls.Add(this.btnCreatePlan);
            this.grpChannelPlans.Controls.Add(this.btnChangeName);
            this.grpChannelPlans.Controls.Add(this.btnDelete);
            this.grpChannelPlans.Controls.Add(this.btnSavePlan);
            this.grpChannelPlans.Controls.Add(this.btnChannelDetect);
            this.grpChannelPlans.Controls.Add(this.grpEditChannel);
            this.grpChannelPlans.Location = new System.Drawing.Point(8, 8);
            this.grpChannelPlans.Name = "grpChannelPlans";
            this.grpChannelPlans.Size = new System.Drawing.Size(648, 300);
            this.grpChannelPlans.TabIndex = 0;
            this.grpChannelPlans.Text = "Channel Plans";
            // 
            // lstChannelPlan
            // 
            this.lstChannelPlan.Location = new System.Drawing.Point(8, 20);
            this.lstChannelPlan.Name = "lstChannelPlan";
            this.lstChannelPlan.Size = new System.Drawing.Size(160, 134);
            this.lstChannelPlan.TabIndex = 0;
            this.lstChannelPlan.SelectedIndexChanged += new System.EventHandler(this.lstChannelPlan_SelectedIndexChanged);
            // 
            // btnCreatePlan
            // 
            this.btnCreatePlan.Location = new System.Drawing.Point(8, 156);
            this.btnCreatePlan.Name = "btnCreatePlan";
            this.btnCreatePlan.Size = new System.Drawing.Size(160, 23);
            this.btnCreatePlan.TabIndex = 1;
            this.btnCreatePlan.Text = "Create Plan";
            this.btnCreatePlan.Click += new System.EventHandler(this.btnCreatePlan_Click);
            // 
            // btnChangeName
            // 
            this.btnChangeName.Location = new System.Drawing.Point(8, 184);
            this.btnChangeName.Name = "btnChangeName";
            this.btnChangeName.Size = new System.Drawing.Size(160, 23);
            this.btnChangeName.TabIndex = 2;
            this.btnChangeName.Text = "Change Name";
            this.btnChangeName.Click += new System.EventHandler(this.btnChangeName_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(8, 212);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(160, 23);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete Plan";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSavePlan
            // 
            this.btnSavePlan.Location = new System.Drawing.Point(8, 240);
            this.btnSavePlan.Name = "btnSavePlan";
            this.btnSavePlan.Size = new System.Drawing.Size(160, 23);
            this.btnSavePlan.TabIndex = 4;
            this.btnSavePlan.Text = "Save Plan";
            this.btnSavePlan.Click += new System.EventHandler(this.btnSavePlan_Click);
            // 
            // btnChannelDetect
            // 
            this.btnChannelDetect.Location = new System.Drawing.Point(8, 268);
            this.btnChannelDetect.Name = "btnChannelDetect";
            this.btnChannelDetect.Size = new System.Drawing.Size(160, 23);
            this.btnChannelDetect.TabIndex = 5;
            this.btnChannelDetect.Text = "Channel Detect";
            this.btnChannelDetect.Click += new System.EventHandler(this.btnChannelDetect_Click);
            // 
            // grpEditChannel
            // 
            this.grpEditChannel.Controls.Add(this.lblChannel);
            this.grpEditChannel.Controls.Add(this.lstChannel);
            this.grpEditChannel.Controls.Add(this.btnAddChan);
            this.grpEditChannel.Controls.Add(this.btnRemoveChan);
            this.grpEditChannel.Controls.Add(this.lblChanDesc);
            this.grpEditChannel.Controls.Add(this.txtChanDesc);
            this.grpEditChannel.Controls.Add(this.lblFreq);
            this.grpEditChannel.Controls.Add(this.txtFreq);
            this.grpEditChannel.Controls.Add(this.lblBroadcast);
            this.grpEditChannel.Controls.Add(this.cmbBroadcast);
            this.grpEditChannel.Controls.Add(this.lblBandwidth);
            this.grpEditChannel.Controls.Add(this.cmbBandwidth);
            this.grpEditChannel.Location = new System.Drawing.Point(176, 12);
            this.grpEditChannel.Name = "grpEditChannel";
            this.grpEditChannel.Size = new System.Drawing.Size(464, 280);
            this.grpEditChannel.TabIndex = 6;
            this.grpEditChannel.Text = "Channels";
            // 
            // lblChannel
            // 
            this.lblChannel.Location = new System.Drawing.Point(8, 20);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(96, 16);
            this.lblChannel.TabIndex = 0;
            this.lblChannel.Text = "Channel:";
            // 
            // lstChannel
            // 
            this.lstChannel.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstChannel.Location = new System.Drawing.Point(8, 40);
            this.lstChannel.Name = "lstChannel";
            this.lstChannel.Size = new System.Drawing.Size(96, 173);
            this.lstChannel.TabIndex = 1;
            this.lstChannel.SelectedIndexChanged += new System.EventHandler(this.lstChannel_SelectedIndexChanged);
            // 
            // btnAddChan
            // 
            this.btnAddChan.Location = new System.Drawing.Point(8, 220);
            this.btnAddChan.Name = "btnAddChan";
            this.btnAddChan.Size = new System.Drawing.Size(96, 23);
            this.btnAddChan.TabIndex = 2;
            this.btnAddChan.Text = "Add";
            this.btnAddChan.Click += new System.EventHandler(this.btnAddChan_Click);
            // 
            // btnRemoveChan
            // 
            this.btnRemoveChan.Location = new System.Drawing.Point(8, 248);
            this.btnRemoveChan.Name = "btnRemoveChan";
            this.btnRemoveChan.Size = new System.Drawing.Size(96, 23);
            this.btnRemoveChan.TabIndex = 3;
            this.btnRemoveChan.Text = "Remove";
            this.btnRemoveChan.Click += new System.EventHandler(this.btnRemoveChan_Click);
            // 
            // lblChanDesc
            // 
            this.lblChanDesc.Location = new System.Drawing.Point(112, 42);
            this.lblChanDesc.Name = "lblChanDesc";
            this.lblChanDesc.Size = new System.Drawing.Size(136, 16);
            this.lblChanDesc.TabIndex = 4;
            this.lblChanDesc.Text = "Description:";
            // 
            // txtChanDesc
            // 
            this.txtChanDesc.Location = new System.Drawing.Point(248, 40);
            this.txtChanDesc.Name = "txtChanDesc";
            this.txtChanDesc.Size = new System.Drawing.Size(200, 20);
            this.txtChanDesc.TabIndex = 5;
            // 
            // lblFreq
            // 
            this.lblFreq.Location = new System.Drawing.Point(112, 70);
            this.lblFreq.Name = "lblFreq";
            this.lblFreq.Size = new System.Drawing.Size(136, 16);
            this.lblFreq.TabIndex = 6;
            this.lblFreq.Text = "Center Frequency (MHz):";
            // 
            // txtFreq
            // 
            this.txtFreq.Location = new System.Drawing.Point(248, 68);
            this.txtFreq.Name = "txtFreq";
            this.txtFreq.Size = new System.Drawing.Size(96, 20);
            this.txtFreq.TabIndex = 7;
            this.txtFreq.Validating += new System.ComponentModel.CancelEventHandler(this.FrequencyValidating);
            // 
            // lblBroadcast
            // 
            this.lblBroadcast.Location = new System.Drawing.Point(112, 98);
            this.lblBroadcast.Name = "lblBroadcast";
            this.lblBroadcast.Size = new System.Drawing.Size(136, 16);
            this.lblBroadcast.TabIndex = 8;
            this.lblBroadcast.Text = "Broadcast:";
            // 
            // cmbBroadcast
            // 
            this.cmbBroadcast.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBroadcast.Items.AddRange(new object[] {
            "COFDM",
            "PAL"});
            this.cmbBroadcast.Location = new System.Drawing.Point(248, 94);
            this.cmbBroadcast.Name = "cmbBroadcast";
            this.cmbBroadcast.Size = new System.Drawing.Size(96, 21);
            this.cmbBroadcast.TabIndex = 9;
            this.cmbBroadcast.SelectedIndexChanged += new System.EventHandler(this.cmbBroadcast_SelectedIndexChanged);
            // 
            // lblBandwidth
            // 
            this.lblBandwidth.Location = new System.Drawing.Point(112, 126);
            this.lblBandwidth.Name = "lblBandwidth";
            this.lblBandwidth.Size = new System.Drawing.Size(136, 16);
            this.lblBandwidth.TabIndex = 10;
            this.lblBandwidth.Text = "Bandwidth:";
            // 
            // cmbBandwidth
            // 
            this.cmbBandwidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBandwidth.Location = new System.Drawing.Point(248, 122);
            this.cmbBandwidth.Name = "cmbBandwidth";
            this.cmbBandwidth.Size = new System.Drawing.Size(96, 21);
            this.cmbBandwidth.TabIndex = 11;
            this.cmbBandwidth.SelectedIndexChanged += new System.EventHandler(this.cmbBandwidth_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblTransmission);
            this.groupBox1.Controls.Add(this.cmbTransmission);
            this.groupBox1.Controls.Add(this.lblGuardInterval);
            this.groupBox1.Controls.Add(this.cmbGuardInterval);
            this.groupBox1.Controls.Add(this.lblConstellation);
            this.groupBox1.Controls.Add(this.cmbConstellation);
            this.groupBox1.Controls.Add(this.lblCodeRate);
            this.groupBox1.Controls.Add(this.cmbCodeRate);
            this.groupBox1.Controls.Add(this.lblHierarchy);
            this.groupBox1.Controls.Add(this.cmbHierarchy);
            this.groupBox1.Controls.Add(this.lblMirroring);
            this.groupBox1.Controls.Add(this.cmbMirroring);
            this.groupBox1.Location = new System.Drawing.Point(8, 312);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(440, 112);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.Text = "COFDM Parameters";
            // 
            // lblTransmission
            // 
            this.lblTransmission.Location = new System.Drawing.Point(8, 24);
            this.lblTransmission.Name = "lblTransmission";
            this.lblTransmission.Size = new System.Drawing.Size(96, 16);
            this.lblTransmission.TabIndex = 0;
            this.lblTransmission.Text = "Transmission:";
            // 
            // cmbTransmission
            // 
            this.cmbTransmission.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTransmission.Items.AddRange(new object[] {
            "Auto",
            "2k",
            "8k",
            "4k"});
            this.cmbTransmission.Location = new System.Drawing.Point(104, 20);
            this.cmbTransmission.Name = "cmbTransmission";
            this.cmbTransmission.Size = new System.Drawing.Size(96, 21);
            this.cmbTransmission.TabIndex = 1;
            // 
            // lblGuardInterval
            // 
            this.lblGuardInterval.Location = new System.Drawing.Point(8, 52);
            this.lblGuardInterval.Name = "lblGuardInterval";
            this.lblGuardInterval.Size = new System.Drawing.Size(96, 16);
            this.lblGuardInterval.TabIndex = 2;
            this.lblGuardInterval.Text = "Guard Interval:";
            // 
            // cmbGuardInterval
            // 
            this.cmbGuardInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGuardInterval.Items.AddRange(new object[] {
            "Auto",
            "1/32",
            "1/16",
            "1/8",
            "1/4"});
            this.cmbGuardInterval.Location = new System.Drawing.Point(104, 48);
            this.cmbGuardInterval.Name = "cmbGuardInterval";
            this.cmbGuardInterval.Size = new System.Drawing.Size(96, 21);
            this.cmbGuardInterval.TabIndex = 3;
            // 
            // lblConstellation
            // 
            this.lblConstellation.Location = new System.Drawing.Point(8, 80);
            this.lblConstellation.Name = "lblConstellation";
            this.lblConstellation.Size = new System.Drawing.Size(96, 16);
            this.lblConstellation.TabIndex = 4;
            this.lblConstellation.Text = "Constellation:";
            // 
            // cmbConstellation
            // 
            this.cmbConstellation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConstellation.Items.AddRange(new object[] {
            "Auto",
            "QPSK",
            "16-QAM",
            "64-QAM"});
            this.cmbConstellation.Location = new System.Drawing.Point(104, 76);
            this.cmbConstellation.Name = "cmbConstellation";
            this.cmbConstellation.Size = new System.Drawing.Size(96, 21);
            this.cmbConstellation.TabIndex = 5;
            // 
            // lblCodeRate
            // 
            this.lblCodeRate.Location = new System.Drawing.Point(224, 24);
            this.lblCodeRate.Name = "lblCodeRate";
            this.lblCodeRate.Size = new System.Drawing.Size(96, 16);
            this.lblCodeRate.TabIndex = 6;
            this.lblCodeRate.Text = "Code Rate:";
            // 
            // cmbCodeRate
            // 
            this.cmbCodeRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCodeRate.Items.AddRange(new object[] {
            "Auto",
            "1/2",
            "2/3",
            "3/4",
            "4/5",
            "5/6",
            "6/7",
            "7/8"});
            this.cmbCodeRate.Location = new System.Drawing.Point(320, 20);
            this.cmbCodeRate.Name = "cmbCodeRate";
            this.cmbCodeRate.Size = new System.Drawing.Size(96, 21);
            this.cmbCodeRate.TabIndex = 7;
            // 
            // lblHierarchy
            // 
            this.lblHierarchy.Location = new System.Drawing.Point(224, 52);
            this.lblHierarchy.Name = "lblHierarchy";
            this.lblHierarchy.Size = new System.Drawing.Size(96, 16);
            this.lblHierarchy.TabIndex = 8;
            this.lblHierarchy.Text = "Hierarchy:";
            // 
            // cmbHierarchy
            // 
            this.cmbHierarchy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHierarchy.Items.AddRange(new object[] {
            "Auto",
            "None",
            "Alpha=1",
            "Alpha=2",
            "Alpha=4"});
            this.cmbHierarchy.Location = new System.Drawing.Point(320, 48);
            this.cmbHierarchy.Name = "cmbHierarchy";
            this.cmbHierarchy.Size = new System.Drawing.Size(96, 21);
            this.cmbHierarchy.TabIndex = 9;
            // 
            // lblMirroring
            // 
            this.lblMirroring.Location = new System.Drawing.Point(224, 80);
            this.lblMirroring.Name = "lblMirroring";
            this.lblMirroring.Size = new System.Drawing.Size(96, 16);
            this.lblMirroring.TabIndex = 10;
            this.lblMirroring.Text = "Mirroring:";
            // 
            // cmbMirroring
            // 
            this.cmbMirroring.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMirroring.Items.AddRange(new object[] {
            "Auto",
            "Normal",
            "Inverted"});
            this.cmbMirroring.Location = new System.Drawing.Point(320, 76);
            this.cmbMirroring.Name = "cmbMirroring";
            this.cmbMirroring.Size = new System.Drawing.Size(96, 21);
            this.cmbMirroring.TabIndex = 11;
            // 
            // grpDbmMode
            // 
            this.grpDbmMode.Controls.Add(this.rdoDbm);
            this.grpDbmMode.Controls.Add(this.rdoDbmv);
            this.grpDbmMode.Controls.Add(this.rdoDbuv);
            this.grpDbmMode.Location = new System.Drawing.Point(456, 312);
            this.grpDbmMode.Name = "grpDbmMode";
            this.grpDbmMode.Size = new System.Drawing.Size(200, 112);
            this.grpDbmMode.TabIndex = 2;
            this.grpDbmMode.Text = "Level Units";
            // 
            // rdoDbm
            // 
            this.rdoDbm.Location = new System.Drawing.Point(16, 20);
            this.rdoDbm.Name = "rdoDbm";
            this.rdoDbm.Size = new System.Drawing.Size(96, 24);
            this.rdoDbm.TabIndex = 0;
            this.rdoDbm.Text = "dBm";
            this.rdoDbm.CheckedChanged += new System.EventHandler(this.rdoLevelMeasurementUnit_CheckedChanged);
            // 
            // rdoDbmv
            // 
            this.rdoDbmv.Location = new System.Drawing.Point(16, 48);
            this.rdoDbmv.Name = "rdoDbmv";
            this.rdoDbmv.Size = new System.Drawing.Size(96, 24);
            this.rdoDbmv.TabIndex = 1;
            this.rdoDbmv.Text = "dBmV";
            this.rdoDbmv.CheckedChanged += new System.EventHandler(this.rdoLevelMeasurementUnit_CheckedChanged);
            // 
            // rdoDbuv
            // 
            this.rdoDbuv.Location = new System.Drawing.Point(16, 76);
            this.rdoDbuv.Name = "rdoDbuv";
            this.rdoDbuv.Size = new System.Drawing.Size(96, 24);
            this.rdoDbuv.TabIndex = 2;
            this.rdoDbuv.Text = "dBuV";
            this.rdoDbuv.CheckedChanged += new System.EventHandler(this.rdoLevelMeasurementUnit_CheckedChanged);
            // 
            // grpTestPoint
            // 
            this.grpTestPoint.Controls.Add(this.chkTestPointEnabled);
            this.grpTestPoint.Controls.Add(this.nudTestPointOffset);
            this.grpTestPoint.Controls.Add(this.lblTestPointDB);
            this.grpTestPoint.Controls.Add(this.lblTestPointInfo);
            this.grpTestPoint.Location = new System.Drawing.Point(8, 432);
            this.grpTestPoint.Name = "grpTestPoint";
            this.grpTestPoint.Size = new System.Drawing.Size(648, 56);
            this.grpTestPoint.TabIndex = 3;
            this.grpTestPoint.Text = "Test Point Mode";
            // 
            // chkTestPointEnabled
            // 
            this.chkTestPointEnabled.Location = new System.Drawing.Point(16, 20);
            this.chkTestPointEnabled.Name = "chkTestPointEnabled";
            this.chkTestPointEnabled.Size = new System.Drawing.Size(80, 24);
            this.chkTestPointEnabled.TabIndex = 0;
            this.chkTestPointEnabled.Text = "Enabled";
            this.chkTestPointEnabled.CheckedChanged += new System.EventHandler(this.chkTestPointEnabled_CheckedChanged);
            // 
            // nudTestPointOffset
            // 
            this.nudTestPointOffset.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            this.nudTestPointOffset.Location = new System.Drawing.Point(104, 22);
            this.nudTestPointOffset.Name = "nudTestPointOffset";
            this.nudTestPointOffset.Size = new System.Drawing.Size(56, 20);
            this.nudTestPointOffset.TabIndex = 1;
            this.nudTestPointOffset.ValueChanged += new System.EventHandler(this.nudTestPointOffset_ValueChanged);
            // 
            // lblTestPointDB
            // 
            this.lblTestPointDB.Location = new System.Drawing.Point(164, 24);
            this.lblTestPointDB.Name = "lblTestPointDB";
            this.lblTestPointDB.Size = new System.Drawing.Size(32, 16);
            this.lblTestPointDB.TabIndex = 2;
            this.lblTestPointDB.Text = "dB";
            // 
            // lblTestPointInfo
            // 
            this.lblTestPointInfo.Location = new System.Drawing.Point(208, 18);
            this.lblTestPointInfo.Name = "lblTestPointInfo";
            this.lblTestPointInfo.Size = new System.Drawing.Size(432, 32);
            this.lblTestPointInfo.TabIndex = 3;
            this.lblTestPointInfo.Text = "The offset is added to every RF Level value while Test Point Mode is enabled.";
            // 
            // chkEnableAlarmLog
            // 
            this.chkEnableAlarmLog.Location = new System.Drawing.Point(8, 8);
            this.chkEnableAlarmLog.Name = "chkEnableAlarmLog";
            this.chkEnableAlarmLog.Size = new System.Drawing.Size(136, 24);
            this.chkEnableAlarmLog.TabIndex = 0;
            this.chkEnableAlarmLog.Text = "Enable Alarm Log";
            this.chkEnableAlarmLog.CheckedChanged += new System.EventHandler(this.chkEnableAlarmLog_CheckedChanged);
            // 
            // lblHistoryInterval
            // 
            this.lblHistoryInterval.Location = new System.Drawing.Point(152, 12);
            this.lblHistoryInterval.Name = "lblHistoryInterval";
            this.lblHistoryInterval.Size = new System.Drawing.Size(88, 16);
            this.lblHistoryInterval.TabIndex = 1;
            this.lblHistoryInterval.Text = "Alarm Interval:";
            // 
            // cmbAlarmInterval
            // 
            this.cmbAlarmInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAlarmInterval.Location = new System.Drawing.Point(240, 8);
            this.cmbAlarmInterval.Name = "cmbAlarmInterval";
            this.cmbAlarmInterval.Size = new System.Drawing.Size(80, 21);
            this.cmbAlarmInterval.TabIndex = 2;
            // 
            // lblStoreLogs
            // 
            this.lblStoreLogs.Location = new System.Drawing.Point(336, 12);
            this.lblStoreLogs.Name = "lblStoreLogs";
            this.lblStoreLogs.Size = new System.Drawing.Size(104, 16);
            this.lblStoreLogs.TabIndex = 3;
            this.lblStoreLogs.Text = "Store Alarm Log:";
            // 
            // cmbStoreAlarmLog
            // 
            this.cmbStoreAlarmLog.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStoreAlarmLog.Location = new System.Drawing.Point(440, 8);
            this.cmbStoreAlarmLog.Name = "cmbStoreAlarmLog";
            this.cmbStoreAlarmLog.Size = new System.Drawing.Size(64, 21);
            this.cmbStoreAlarmLog.TabIndex = 4;
            // 
            // lblDays2
            // 
            this.lblDays2.Location = new System.Drawing.Point(508, 12);
            this.lblDays2.Name = "lblDays2";
            this.lblDays2.Size = new System.Drawing.Size(40, 16);
            this.lblDays2.TabIndex = 5;
            this.lblDays2.Text = "Days";
            // 
            // lblMode
            // 
            this.lblMode.Location = new System.Drawing.Point(8, 42);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(40, 16);
            this.lblMode.TabIndex = 6;
            this.lblMode.Text = "Mode:";
            // 
            // cmbMode
            // 
            this.cmbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMode.Items.AddRange(new object[] {
            "COFDM",
            "PAL"});
            this.cmbMode.Location = new System.Drawing.Point(48, 38);
            this.cmbMode.Name = "cmbMode";
            this.cmbMode.Size = new System.Drawing.Size(136, 21);
            this.cmbMode.TabIndex = 7;
            this.cmbMode.SelectedIndexChanged += new System.EventHandler(this.cmbMode_SelectedIndexChanged);
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.lblMeasurement);
            this.grpSettings.Controls.Add(this.lblPassFailLimits);
            this.grpSettings.Controls.Add(this.lblEnable);
            this.grpSettings.Controls.Add(this.lblFailLow);
            this.grpSettings.Controls.Add(this.lblWarnLow);
            this.grpSettings.Controls.Add(this.lblOK);
            this.grpSettings.Controls.Add(this.lblWarnHigh);
            this.grpSettings.Controls.Add(this.lblFailHigh);
            this.grpSettings.Controls.Add(this.lblRFLevel);
            this.grpSettings.Controls.Add(this.v4tRFLevel);
            this.grpSettings.Controls.Add(this.pnlDigital);
            this.grpSettings.Controls.Add(this.label1);
            this.grpSettings.Controls.Add(this.btnCalcB);
            this.grpSettings.Location = new System.Drawing.Point(8, 64);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(648, 360);
            this.grpSettings.TabIndex = 8;
            this.grpSettings.Text = "Thresholds";
            // 
            // lblMeasurement
            // 
            this.lblMeasurement.Location = new System.Drawing.Point(8, 20);
            this.lblMeasurement.Name = "lblMeasurement";
            this.lblMeasurement.Size = new System.Drawing.Size(128, 16);
            this.lblMeasurement.TabIndex = 0;
            this.lblMeasurement.Text = "Measurement";
            // 
            // lblPassFailLimits
            // 
            this.lblPassFailLimits.Location = new System.Drawing.Point(264, 20);
            this.lblPassFailLimits.Name = "lblPassFailLimits";
            this.lblPassFailLimits.Size = new System.Drawing.Size(304, 16);
            this.lblPassFailLimits.TabIndex = 1;
            this.lblPassFailLimits.Text = "Pass/Fail Limits";
            // 
            // lblEnable
            // 
            this.lblEnable.Location = new System.Drawing.Point(144, 40);
            this.lblEnable.Name = "lblEnable";
            this.lblEnable.Size = new System.Drawing.Size(48, 16);
            this.lblEnable.TabIndex = 2;
            this.lblEnable.Text = "Enable";
            // 
            // lblFailLow
            // 
            this.lblFailLow.Location = new System.Drawing.Point(264, 40);
            this.lblFailLow.Name = "lblFailLow";
            this.lblFailLow.Size = new System.Drawing.Size(48, 16);
            this.lblFailLow.TabIndex = 3;
            this.lblFailLow.Text = "Fail";
            // 
            // lblWarnLow
            // 
            this.lblWarnLow.Location = new System.Drawing.Point(344, 40);
            this.lblWarnLow.Name = "lblWarnLow";
            this.lblWarnLow.Size = new System.Drawing.Size(48, 16);
            this.lblWarnLow.TabIndex = 4;
            this.lblWarnLow.Text = "Warn";
            // 
            // lblOK
            // 
            this.lblOK.Location = new System.Drawing.Point(404, 40);
            this.lblOK.Name = "lblOK";
            this.lblOK.Size = new System.Drawing.Size(32, 16);
            this.lblOK.TabIndex = 5;
            this.lblOK.Text = "OK";
            // 
            // lblWarnHigh
            // 
            this.lblWarnHigh.Location = new System.Drawing.Point(440, 40);
            this.lblWarnHigh.Name = "lblWarnHigh";
            this.lblWarnHigh.Size = new System.Drawing.Size(48, 16);
            this.lblWarnHigh.TabIndex = 6;
            this.lblWarnHigh.Text = "Warn";
            // 
            // lblFailHigh
            // 
            this.lblFailHigh.Location = new System.Drawing.Point(520, 40);
            this.lblFailHigh.Name = "lblFailHigh";
            this.lblFailHigh.Size = new System.Drawing.Size(48, 16);
            this.lblFailHigh.TabIndex = 7;
            this.lblFailHigh.Text = "Fail";
            // 
            // lblRFLevel
            // 
            this.lblRFLevel.Location = new System.Drawing.Point(8, 64);
            this.lblRFLevel.Name = "lblRFLevel";
            this.lblRFLevel.Size = new System.Drawing.Size(128, 16);
            this.lblRFLevel.TabIndex = 8;
            this.lblRFLevel.Text = "RF Level (dBmV)";
            this.lblRFLevel.VisibleChanged += new System.EventHandler(this.lblRFLevel_VisibleChanged);
            // 
            // v4tRFLevel
            // 
            this.v4tRFLevel.Tag = "R.F. Level";
            this.v4tRFLevel.Location = new System.Drawing.Point(144, 60);
            this.v4tRFLevel.Name = "v4tRFLevel";
            this.v4tRFLevel.Size = new System.Drawing.Size(488, 24);
            this.v4tRFLevel.TabIndex = 9;
            // 
            // pnlDigital
            // 
            this.pnlDigital.Controls.Add(this.lblEVM);
            this.pnlDigital.Controls.Add(this.v2uEVM);
            this.pnlDigital.Controls.Add(this.lblMER);
            this.pnlDigital.Controls.Add(this.v2lMER);
            this.pnlDigital.Controls.Add(this.lblMargin);
            this.pnlDigital.Controls.Add(this.v2lMargin);
            this.pnlDigital.Controls.Add(this.lblSER);
            this.pnlDigital.Controls.Add(this.v2uSER);
            this.pnlDigital.Controls.Add(this.lblErrorSec);
            this.pnlDigital.Controls.Add(this.v2uErrorSec);
            this.pnlDigital.Controls.Add(this.lblOK2);
            this.pnlDigital.Controls.Add(this.lblWarn2);
            this.pnlDigital.Controls.Add(this.lblFail2);
            this.pnlDigital.Controls.Add(this.lblPreFEC);
            this.pnlDigital.Controls.Add(this.v2vPreFEC);
            this.pnlDigital.Controls.Add(this.lblPostFEC);
            this.pnlDigital.Controls.Add(this.v2vPostFEC);
            this.pnlDigital.Location = new System.Drawing.Point(4, 88);
            this.pnlDigital.Name = "pnlDigital";
            this.pnlDigital.Size = new System.Drawing.Size(640, 220);
            this.pnlDigital.TabIndex = 10;
            // 
            // lblEVM
            // 
            this.lblEVM.Location = new System.Drawing.Point(4, 4);
            this.lblEVM.Name = "lblEVM";
            this.lblEVM.Size = new System.Drawing.Size(132, 16);
            this.lblEVM.TabIndex = 0;
            this.lblEVM.Text = "E.V.M. (%)";
            // 
            // v2uEVM
            // 
            this.v2uEVM.Tag = "E.V.M";
            this.v2uEVM.Location = new System.Drawing.Point(140, 0);
            this.v2uEVM.Name = "v2uEVM";
            this.v2uEVM.Size = new System.Drawing.Size(488, 24);
            this.v2uEVM.TabIndex = 1;
            // 
            // lblMER
            // 
            this.lblMER.Location = new System.Drawing.Point(4, 32);
            this.lblMER.Name = "lblMER";
            this.lblMER.Size = new System.Drawing.Size(132, 16);
            this.lblMER.TabIndex = 2;
            this.lblMER.Text = "M.E.R. (dB)";
            // 
            // v2lMER
            // 
            this.v2lMER.Tag = "M.E.R";
            this.v2lMER.Location = new System.Drawing.Point(140, 28);
            this.v2lMER.Name = "v2lMER";
            this.v2lMER.Size = new System.Drawing.Size(488, 24);
            this.v2lMER.TabIndex = 3;
            // 
            // lblMargin
            // 
            this.lblMargin.Location = new System.Drawing.Point(4, 60);
            this.lblMargin.Name = "lblMargin";
            this.lblMargin.Size = new System.Drawing.Size(132, 16);
            this.lblMargin.TabIndex = 4;
            this.lblMargin.Text = "Margin (dB)";
            // 
            // v2lMargin
            // 
            this.v2lMargin.Tag = "Margin";
            this.v2lMargin.Location = new System.Drawing.Point(140, 56);
            this.v2lMargin.Name = "v2lMargin";
            this.v2lMargin.Size = new System.Drawing.Size(488, 24);
            this.v2lMargin.TabIndex = 5;
            // 
            // lblSER
            // 
            this.lblSER.Location = new System.Drawing.Point(4, 88);
            this.lblSER.Name = "lblSER";
            this.lblSER.Size = new System.Drawing.Size(132, 16);
            this.lblSER.TabIndex = 6;
            this.lblSER.Text = "S.E.R.";
            // 
            // v2uSER
            // 
            this.v2uSER.Tag = "S.E.R.";
            this.v2uSER.Location = new System.Drawing.Point(140, 84);
            this.v2uSER.Name = "v2uSER";
            this.v2uSER.Size = new System.Drawing.Size(488, 24);
            this.v2uSER.TabIndex = 7;
            // 
            // lblErrorSec
            // 
            this.lblErrorSec.Location = new System.Drawing.Point(4, 116);
            this.lblErrorSec.Name = "lblErrorSec";
            this.lblErrorSec.Size = new System.Drawing.Size(132, 16);
            this.lblErrorSec.TabIndex = 8;
            this.lblErrorSec.Text = "Errored Seconds";
            // 
            // v2uErrorSec
            // 
            this.v2uErrorSec.Tag = "Errored Seconds";
            this.v2uErrorSec.Location = new System.Drawing.Point(140, 112);
            this.v2uErrorSec.Name = "v2uErrorSec";
            this.v2uErrorSec.Size = new System.Drawing.Size(488, 24);
            this.v2uErrorSec.TabIndex = 9;
            // 
            // lblOK2
            // 
            this.lblOK2.Location = new System.Drawing.Point(220, 144);
            this.lblOK2.Name = "lblOK2";
            this.lblOK2.Size = new System.Drawing.Size(32, 16);
            this.lblOK2.TabIndex = 10;
            this.lblOK2.Text = "OK";
            // 
            // lblWarn2
            // 
            this.lblWarn2.Location = new System.Drawing.Point(396, 144);
            this.lblWarn2.Name = "lblWarn2";
            this.lblWarn2.Size = new System.Drawing.Size(40, 16);
            this.lblWarn2.TabIndex = 11;
            this.lblWarn2.Text = "Warn";
            // 
            // lblFail2
            // 
            this.lblFail2.Location = new System.Drawing.Point(572, 144);
            this.lblFail2.Name = "lblFail2";
            this.lblFail2.Size = new System.Drawing.Size(32, 16);
            this.lblFail2.TabIndex = 12;
            this.lblFail2.Text = "Fail";
            // 
            // lblPreFEC
            // 
            this.lblPreFEC.Location = new System.Drawing.Point(4, 168);
            this.lblPreFEC.Name = "lblPreFEC";
            this.lblPreFEC.Size = new System.Drawing.Size(132, 16);
            this.lblPreFEC.TabIndex = 13;
            this.lblPreFEC.Text = "Pre-Viterbi BER";
            // 
            // v2vPreFEC
            // 
            this.v2vPreFEC.Tag = "Pre-FEC BER";
            this.v2vPreFEC.Location = new System.Drawing.Point(140, 164);
            this.v2vPreFEC.Name = "v2vPreFEC";
            this.v2vPreFEC.Size = new System.Drawing.Size(488, 24);
            this.v2vPreFEC.TabIndex = 14;
            // 
            // lblPostFEC
            // 
            this.lblPostFEC.Location = new System.Drawing.Point(4, 196);
            this.lblPostFEC.Name = "lblPostFEC";
            this.lblPostFEC.Size = new System.Drawing.Size(132, 16);
            this.lblPostFEC.TabIndex = 15;
            this.lblPostFEC.Text = "Post-Viterbi BER";
            // 
            // v2vPostFEC
            // 
            this.v2vPostFEC.Tag = "Post-FEC BER";
            this.v2vPostFEC.Location = new System.Drawing.Point(140, 192);
            this.v2vPostFEC.Name = "v2vPostFEC";
            this.v2vPostFEC.Size = new System.Drawing.Size(488, 24);
            this.v2vPostFEC.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 324);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(400, 16);
            this.label1.TabIndex = 11;
            this.label1.Text = "C/N needed for Quasi Error Free reception:";
            // 
            // btnCalcB
            // 
            this.btnCalcB.Location = new System.Drawing.Point(448, 320);
            this.btnCalcB.Name = "btnCalcB";
            this.btnCalcB.Size = new System.Drawing.Size(96, 23);
            this.btnCalcB.TabIndex = 12;
            this.btnCalcB.Text = "QEF Chart...";
            this.btnCalcB.Click += new System.EventHandler(this.btnCalc_Click);
            // 
            // chkEnableLog
            // 
            this.chkEnableLog.Location = new System.Drawing.Point(8, 8);
            this.chkEnableLog.Name = "chkEnableLog";
            this.chkEnableLog.Size = new System.Drawing.Size(160, 24);
            this.chkEnableLog.TabIndex = 0;
            this.chkEnableLog.Text = "Enable Data Logging";
            this.chkEnableLog.CheckedChanged += new System.EventHandler(this.chkEnableLog_CheckedChanged);
            // 
            // grpLogOptions
            // 
            this.grpLogOptions.Controls.Add(this.chkLogRF);
            this.grpLogOptions.Controls.Add(this.chkLogMER);
            this.grpLogOptions.Controls.Add(this.chkLogMargin);
            this.grpLogOptions.Controls.Add(this.chkLogEVM);
            this.grpLogOptions.Controls.Add(this.chkLogSER);
            this.grpLogOptions.Controls.Add(this.chkLogError);
            this.grpLogOptions.Controls.Add(this.chkLogPre);
            this.grpLogOptions.Controls.Add(this.chkLogPost);
            this.grpLogOptions.Controls.Add(this.lblLogInterval);
            this.grpLogOptions.Controls.Add(this.cmbLogInterval);
            this.grpLogOptions.Controls.Add(this.lblLogStore);
            this.grpLogOptions.Controls.Add(this.cmbLogStore);
            this.grpLogOptions.Controls.Add(this.lblDays);
            this.grpLogOptions.Location = new System.Drawing.Point(8, 36);
            this.grpLogOptions.Name = "grpLogOptions";
            this.grpLogOptions.Size = new System.Drawing.Size(648, 140);
            this.grpLogOptions.TabIndex = 1;
            this.grpLogOptions.Text = "Log Options";
            // 
            // chkLogRF
            // 
            this.chkLogRF.Location = new System.Drawing.Point(16, 20);
            this.chkLogRF.Name = "chkLogRF";
            this.chkLogRF.Size = new System.Drawing.Size(184, 24);
            this.chkLogRF.TabIndex = 0;
            this.chkLogRF.Text = "R.F. Level";
            // 
            // chkLogMER
            // 
            this.chkLogMER.Location = new System.Drawing.Point(16, 44);
            this.chkLogMER.Name = "chkLogMER";
            this.chkLogMER.Size = new System.Drawing.Size(184, 24);
            this.chkLogMER.TabIndex = 1;
            this.chkLogMER.Text = "M.E.R.";
            // 
            // chkLogMargin
            // 
            this.chkLogMargin.Location = new System.Drawing.Point(16, 68);
            this.chkLogMargin.Name = "chkLogMargin";
            this.chkLogMargin.Size = new System.Drawing.Size(184, 24);
            this.chkLogMargin.TabIndex = 2;
            this.chkLogMargin.Text = "Margin";
            // 
            // chkLogEVM
            // 
            this.chkLogEVM.Location = new System.Drawing.Point(232, 20);
            this.chkLogEVM.Name = "chkLogEVM";
            this.chkLogEVM.Size = new System.Drawing.Size(184, 24);
            this.chkLogEVM.TabIndex = 3;
            this.chkLogEVM.Text = "E.V.M.";
            // 
            // chkLogSER
            // 
            this.chkLogSER.Location = new System.Drawing.Point(232, 44);
            this.chkLogSER.Name = "chkLogSER";
            this.chkLogSER.Size = new System.Drawing.Size(184, 24);
            this.chkLogSER.TabIndex = 4;
            this.chkLogSER.Text = "S.E.R.";
            // 
            // chkLogError
            // 
            this.chkLogError.Location = new System.Drawing.Point(232, 68);
            this.chkLogError.Name = "chkLogError";
            this.chkLogError.Size = new System.Drawing.Size(184, 24);
            this.chkLogError.TabIndex = 5;
            this.chkLogError.Text = "Errored Seconds";
            // 
            // chkLogPre
            // 
            this.chkLogPre.Location = new System.Drawing.Point(448, 20);
            this.chkLogPre.Name = "chkLogPre";
            this.chkLogPre.Size = new System.Drawing.Size(184, 24);
            this.chkLogPre.TabIndex = 6;
            this.chkLogPre.Text = "Pre-Viterbi BER";
            // 
            // chkLogPost
            // 
            this.chkLogPost.Location = new System.Drawing.Point(448, 44);
            this.chkLogPost.Name = "chkLogPost";
            this.chkLogPost.Size = new System.Drawing.Size(184, 24);
            this.chkLogPost.TabIndex = 7;
            this.chkLogPost.Text = "Post-Viterbi BER";
            // 
            // lblLogInterval
            // 
            this.lblLogInterval.Location = new System.Drawing.Point(16, 108);
            this.lblLogInterval.Name = "lblLogInterval";
            this.lblLogInterval.Size = new System.Drawing.Size(80, 16);
            this.lblLogInterval.TabIndex = 8;
            this.lblLogInterval.Text = "Log Interval:";
            // 
            // cmbLogInterval
            // 
            this.cmbLogInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogInterval.Location = new System.Drawing.Point(96, 104);
            this.cmbLogInterval.Name = "cmbLogInterval";
            this.cmbLogInterval.Size = new System.Drawing.Size(88, 21);
            this.cmbLogInterval.TabIndex = 9;
            // 
            // lblLogStore
            // 
            this.lblLogStore.Location = new System.Drawing.Point(232, 108);
            this.lblLogStore.Name = "lblLogStore";
            this.lblLogStore.Size = new System.Drawing.Size(96, 16);
            this.lblLogStore.TabIndex = 10;
            this.lblLogStore.Text = "Store Logs For:";
            // 
            // cmbLogStore
            // 
            this.cmbLogStore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogStore.Location = new System.Drawing.Point(328, 104);
            this.cmbLogStore.Name = "cmbLogStore";
            this.cmbLogStore.Size = new System.Drawing.Size(64, 21);
            this.cmbLogStore.TabIndex = 11;
            // 
            // lblDays
            // 
            this.lblDays.Location = new System.Drawing.Point(396, 108);
            this.lblDays.Name = "lblDays";
            this.lblDays.Size = new System.Drawing.Size(40, 16);
            this.lblDays.TabIndex = 12;
            this.lblDays.Text = "Days";
            // 
            // lblLogPathDesc
            // 
            this.lblLogPathDesc.Location = new System.Drawing.Point(8, 192);
            this.lblLogPathDesc.Name = "lblLogPathDesc";
            this.lblLogPathDesc.Size = new System.Drawing.Size(64, 16);
            this.lblLogPathDesc.TabIndex = 2;
            this.lblLogPathDesc.Text = "Log Path:";
            // 
            // txtLogPath
            // 
            this.txtLogPath.Location = new System.Drawing.Point(72, 188);
            this.txtLogPath.Name = "txtLogPath";
            this.txtLogPath.Size = new System.Drawing.Size(400, 20);
            this.txtLogPath.TabIndex = 3;
            // 
            // btnSetPath
            // 
            this.btnSetPath.Location = new System.Drawing.Point(480, 187);
            this.btnSetPath.Name = "btnSetPath";
            this.btnSetPath.Size = new System.Drawing.Size(80, 23);
            this.btnSetPath.TabIndex = 4;
            this.btnSetPath.Text = "Set Path...";
            this.btnSetPath.Click += new System.EventHandler(this.btnSetPath_Click);
            // 
            // btnViewLogs
            // 
            this.btnViewLogs.Location = new System.Drawing.Point(568, 187);
            this.btnViewLogs.Name = "btnViewLogs";
            this.btnViewLogs.Size = new System.Drawing.Size(88, 23);
            this.btnViewLogs.TabIndex = 5;
            this.btnViewLogs.Text = "View Logs";
            this.btnViewLogs.Click += new System.EventHandler(this.btnViewLogs_Click_1);
            // 
            // grpBEROptions
            // 
            this.grpBEROptions.Controls.Add(this.lblPreFECWindow);
            this.grpBEROptions.Controls.Add(this.lblPostFECWindow);
            this.grpBEROptions.Controls.Add(this.lblPERWindow);
            this.grpBEROptions.Controls.Add(this.lblESWindow);
            this.grpBEROptions.Controls.Add(this.grpHours);
            this.grpBEROptions.Controls.Add(this.grpMins);
            this.grpBEROptions.Controls.Add(this.grpSecs);
            this.grpBEROptions.Location = new System.Drawing.Point(8, 220);
            this.grpBEROptions.Name = "grpBEROptions";
            this.grpBEROptions.Size = new System.Drawing.Size(472, 148);
            this.grpBEROptions.TabIndex = 6;
            this.grpBEROptions.Text = "BER Reset Windows";
            // 
            // lblPreFECWindow
            // 
            this.lblPreFECWindow.Location = new System.Drawing.Point(8, 38);
            this.lblPreFECWindow.Name = "lblPreFECWindow";
            this.lblPreFECWindow.Size = new System.Drawing.Size(136, 16);
            this.lblPreFECWindow.TabIndex = 0;
            this.lblPreFECWindow.Text = "Pre-Viterbi BER";
            // 
            // lblPostFECWindow
            // 
            this.lblPostFECWindow.Location = new System.Drawing.Point(8, 62);
            this.lblPostFECWindow.Name = "lblPostFECWindow";
            this.lblPostFECWindow.Size = new System.Drawing.Size(136, 16);
            this.lblPostFECWindow.TabIndex = 1;
            this.lblPostFECWindow.Text = "Post-Viterbi BER";
            // 
            // lblPERWindow
            // 
            this.lblPERWindow.Location = new System.Drawing.Point(8, 86);
            this.lblPERWindow.Name = "lblPERWindow";
            this.lblPERWindow.Size = new System.Drawing.Size(136, 16);
            this.lblPERWindow.TabIndex = 2;
            this.lblPERWindow.Text = "S.E.R.";
            // 
            // lblESWindow
            // 
            this.lblESWindow.Location = new System.Drawing.Point(8, 110);
            this.lblESWindow.Name = "lblESWindow";
            this.lblESWindow.Size = new System.Drawing.Size(136, 16);
            this.lblESWindow.TabIndex = 3;
            this.lblESWindow.Text = "Errored Seconds";
            // 
            // grpHours
            // 
            this.grpHours.Controls.Add(this.txtPreFECHrs);
            this.grpHours.Controls.Add(this.txtPostFECHrs);
            this.grpHours.Controls.Add(this.txtPERHrs);
            this.grpHours.Controls.Add(this.txtErrorHrs);
            this.grpHours.Location = new System.Drawing.Point(152, 16);
            this.grpHours.Name = "grpHours";
            this.grpHours.Size = new System.Drawing.Size(96, 124);
            this.grpHours.TabIndex = 4;
            this.grpHours.Text = "Hours";
            // 
            // txtPreFECHrs
            // 
            this.txtPreFECHrs.Location = new System.Drawing.Point(16, 20);
            this.txtPreFECHrs.Name = "txtPreFECHrs";
            this.txtPreFECHrs.Size = new System.Drawing.Size(64, 20);
            this.txtPreFECHrs.TabIndex = 0;
            this.txtPreFECHrs.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtPostFECHrs
            // 
            this.txtPostFECHrs.Location = new System.Drawing.Point(16, 44);
            this.txtPostFECHrs.Name = "txtPostFECHrs";
            this.txtPostFECHrs.Size = new System.Drawing.Size(64, 20);
            this.txtPostFECHrs.TabIndex = 1;
            this.txtPostFECHrs.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtPERHrs
            // 
            this.txtPERHrs.Location = new System.Drawing.Point(16, 68);
            this.txtPERHrs.Name = "txtPERHrs";
            this.txtPERHrs.Size = new System.Drawing.Size(64, 20);
            this.txtPERHrs.TabIndex = 2;
            this.txtPERHrs.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtErrorHrs
            // 
            this.txtErrorHrs.Location = new System.Drawing.Point(16, 92);
            this.txtErrorHrs.Name = "txtErrorHrs";
            this.txtErrorHrs.Size = new System.Drawing.Size(64, 20);
            this.txtErrorHrs.TabIndex = 3;
            this.txtErrorHrs.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // grpMins
            // 
            this.grpMins.Controls.Add(this.txtPreFECMin);
            this.grpMins.Controls.Add(this.txtPostFECMin);
            this.grpMins.Controls.Add(this.txtPERMin);
            this.grpMins.Controls.Add(this.txtErrorMin);
            this.grpMins.Location = new System.Drawing.Point(256, 16);
            this.grpMins.Name = "grpMins";
            this.grpMins.Size = new System.Drawing.Size(96, 124);
            this.grpMins.TabIndex = 5;
            this.grpMins.Text = "Minutes";
            // 
            // txtPreFECMin
            // 
            this.txtPreFECMin.Location = new System.Drawing.Point(16, 20);
            this.txtPreFECMin.Name = "txtPreFECMin";
            this.txtPreFECMin.Size = new System.Drawing.Size(64, 20);
            this.txtPreFECMin.TabIndex = 0;
            this.txtPreFECMin.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtPostFECMin
            // 
            this.txtPostFECMin.Location = new System.Drawing.Point(16, 44);
            this.txtPostFECMin.Name = "txtPostFECMin";
            this.txtPostFECMin.Size = new System.Drawing.Size(64, 20);
            this.txtPostFECMin.TabIndex = 1;
            this.txtPostFECMin.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtPERMin
            // 
            this.txtPERMin.Location = new System.Drawing.Point(16, 68);
            this.txtPERMin.Name = "txtPERMin";
            this.txtPERMin.Size = new System.Drawing.Size(64, 20);
            this.txtPERMin.TabIndex = 2;
            this.txtPERMin.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtErrorMin
            // 
            this.txtErrorMin.Location = new System.Drawing.Point(16, 92);
            this.txtErrorMin.Name = "txtErrorMin";
            this.txtErrorMin.Size = new System.Drawing.Size(64, 20);
            this.txtErrorMin.TabIndex = 3;
            this.txtErrorMin.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // grpSecs
            // 
            this.grpSecs.Controls.Add(this.txtPreFECSec);
            this.grpSecs.Controls.Add(this.txtPostFECSec);
            this.grpSecs.Controls.Add(this.txtPERSec);
            this.grpSecs.Controls.Add(this.txtErrorSec);
            this.grpSecs.Location = new System.Drawing.Point(360, 16);
            this.grpSecs.Name = "grpSecs";
            this.grpSecs.Size = new System.Drawing.Size(96, 124);
            this.grpSecs.TabIndex = 6;
            this.grpSecs.Text = "Seconds";
            // 
            // txtPreFECSec
            // 
            this.txtPreFECSec.Location = new System.Drawing.Point(16, 20);
            this.txtPreFECSec.Name = "txtPreFECSec";
            this.txtPreFECSec.Size = new System.Drawing.Size(64, 20);
            this.txtPreFECSec.TabIndex = 0;
            this.txtPreFECSec.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtPostFECSec
            // 
            this.txtPostFECSec.Location = new System.Drawing.Point(16, 44);
            this.txtPostFECSec.Name = "txtPostFECSec";
            this.txtPostFECSec.Size = new System.Drawing.Size(64, 20);
            this.txtPostFECSec.TabIndex = 1;
            this.txtPostFECSec.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtPERSec
            // 
            this.txtPERSec.Location = new System.Drawing.Point(16, 68);
            this.txtPERSec.Name = "txtPERSec";
            this.txtPERSec.Size = new System.Drawing.Size(64, 20);
            this.txtPERSec.TabIndex = 2;
            this.txtPERSec.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // txtErrorSec
            // 
            this.txtErrorSec.Location = new System.Drawing.Point(16, 92);
            this.txtErrorSec.Name = "txtErrorSec";
            this.txtErrorSec.Size = new System.Drawing.Size(64, 20);
            this.txtErrorSec.TabIndex = 3;
            this.txtErrorSec.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
            // 
            // grpAutoInspect
            // 
            this.grpAutoInspect.Controls.Add(this.lblAIProfile);
            this.grpAutoInspect.Controls.Add(this.lstProfiles);
            this.grpAutoInspect.Controls.Add(this.btnAICreate);
            this.grpAutoInspect.Controls.Add(this.btnAIChange);
            this.grpAutoInspect.Controls.Add(this.btnAIDelete);
            this.grpAutoInspect.Controls.Add(this.btnSave);
            this.grpAutoInspect.Location = new System.Drawing.Point(8, 8);
            this.grpAutoInspect.Name = "grpAutoInspect";
            this.grpAutoInspect.Size = new System.Drawing.Size(200, 480);
            this.grpAutoInspect.TabIndex = 0;
            this.grpAutoInspect.Text = "Profiles";
            // 
            // lblAIProfile
            // 
            this.lblAIProfile.Location = new System.Drawing.Point(8, 20);
            this.lblAIProfile.Name = "lblAIProfile";
            this.lblAIProfile.Size = new System.Drawing.Size(120, 16);
            this.lblAIProfile.TabIndex = 0;
            this.lblAIProfile.Text = "Profiles:";
            // 
            // lstProfiles
            // 
            this.lstProfiles.Location = new System.Drawing.Point(8, 40);
            this.lstProfiles.Name = "lstProfiles";
            this.lstProfiles.Size = new System.Drawing.Size(184, 316);
            this.lstProfiles.TabIndex = 1;
            this.lstProfiles.SelectedIndexChanged += new System.EventHandler(this.lstProfiles_SelectedIndexChanged);
            // 
            // btnAICreate
            // 
            this.btnAICreate.Location = new System.Drawing.Point(8, 364);
            this.btnAICreate.Name = "btnAICreate";
            this.btnAICreate.Size = new System.Drawing.Size(184, 23);
            this.btnAICreate.TabIndex = 2;
            this.btnAICreate.Text = "Create Profile";
            this.btnAICreate.Click += new System.EventHandler(this.btnAICreate_Click);
            // 
            // btnAIChange
            // 
            this.btnAIChange.Location = new System.Drawing.Point(8, 392);
            this.btnAIChange.Name = "btnAIChange";
            this.btnAIChange.Size = new System.Drawing.Size(184, 23);
            this.btnAIChange.TabIndex = 3;
            this.btnAIChange.Text = "Change Name";
            this.btnAIChange.Click += new System.EventHandler(this.btnAIChange_Click);
            // 
            // btnAIDelete
            // 
            this.btnAIDelete.Location = new System.Drawing.Point(8, 420);
            this.btnAIDelete.Name = "btnAIDelete";
            this.btnAIDelete.Size = new System.Drawing.Size(184, 23);
            this.btnAIDelete.TabIndex = 4;
            this.btnAIDelete.Text = "Delete Profile";
            this.btnAIDelete.Click += new System.EventHandler(this.btnAIDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(8, 448);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(184, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save Profile";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // grpAIEdit
            // 
            this.grpAIEdit.Controls.Add(this.lblAIProfDesc);
            this.grpAIEdit.Controls.Add(this.txtAIDesc);
            this.grpAIEdit.Controls.Add(this.lblAIChanPlan);
            this.grpAIEdit.Controls.Add(this.lstProfilePlan);
            this.grpAIEdit.Controls.Add(this.pnlMode);
            this.grpAIEdit.Location = new System.Drawing.Point(216, 8);
            this.grpAIEdit.Name = "grpAIEdit";
            this.grpAIEdit.Size = new System.Drawing.Size(440, 480);
            this.grpAIEdit.TabIndex = 1;
            this.grpAIEdit.Text = "Edit Profile";
            // 
            // lblAIProfDesc
            // 
            this.lblAIProfDesc.Location = new System.Drawing.Point(8, 22);
            this.lblAIProfDesc.Name = "lblAIProfDesc";
            this.lblAIProfDesc.Size = new System.Drawing.Size(88, 16);
            this.lblAIProfDesc.TabIndex = 0;
            this.lblAIProfDesc.Text = "Description:";
            // 
            // txtAIDesc
            // 
            this.txtAIDesc.Location = new System.Drawing.Point(96, 20);
            this.txtAIDesc.Name = "txtAIDesc";
            this.txtAIDesc.Size = new System.Drawing.Size(336, 20);
            this.txtAIDesc.TabIndex = 1;
            // 
            // lblAIChanPlan
            // 
            this.lblAIChanPlan.Location = new System.Drawing.Point(8, 48);
            this.lblAIChanPlan.Name = "lblAIChanPlan";
            this.lblAIChanPlan.Size = new System.Drawing.Size(88, 16);
            this.lblAIChanPlan.TabIndex = 2;
            this.lblAIChanPlan.Text = "Channel Plan:";
            // 
            // lstProfilePlan
            // 
            this.lstProfilePlan.Location = new System.Drawing.Point(96, 48);
            this.lstProfilePlan.Name = "lstProfilePlan";
            this.lstProfilePlan.Size = new System.Drawing.Size(336, 95);
            this.lstProfilePlan.TabIndex = 3;
            // 
            // pnlMode
            // 
            this.pnlMode.Controls.Add(this.lblProfMode);
            this.pnlMode.Controls.Add(this.cmbProfileMode);
            this.pnlMode.Controls.Add(this.lblAIMeasure);
            this.pnlMode.Controls.Add(this.lblAIPassFail);
            this.pnlMode.Controls.Add(this.lblAIEnable);
            this.pnlMode.Controls.Add(this.lblAIFail);
            this.pnlMode.Controls.Add(this.lblAIOk);
            this.pnlMode.Controls.Add(this.lblAIFail2);
            this.pnlMode.Controls.Add(this.lblAIRfLevel);
            this.pnlMode.Controls.Add(this.a2vRFLevel);
            this.pnlMode.Controls.Add(this.pnlProfile);
            this.pnlMode.Controls.Add(this.label2);
            this.pnlMode.Controls.Add(this.btnCalcA);
            this.pnlMode.Location = new System.Drawing.Point(4, 148);
            this.pnlMode.Name = "pnlMode";
            this.pnlMode.Size = new System.Drawing.Size(432, 324);
            this.pnlMode.TabIndex = 4;
            // 
            // lblProfMode
            // 
            this.lblProfMode.Location = new System.Drawing.Point(4, 6);
            this.lblProfMode.Name = "lblProfMode";
            this.lblProfMode.Size = new System.Drawing.Size(40, 16);
            this.lblProfMode.TabIndex = 0;
            this.lblProfMode.Text = "Mode:";
            // 
            // cmbProfileMode
            // 
            this.cmbProfileMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProfileMode.Items.AddRange(new object[] {
            "COFDM",
            "PAL"});
            this.cmbProfileMode.Location = new System.Drawing.Point(48, 2);
            this.cmbProfileMode.Name = "cmbProfileMode";
            this.cmbProfileMode.Size = new System.Drawing.Size(136, 21);
            this.cmbProfileMode.TabIndex = 1;
            this.cmbProfileMode.SelectedIndexChanged += new System.EventHandler(this.cmbProfileMode_SelectedIndexChanged_1);
            // 
            // lblAIMeasure
            // 
            this.lblAIMeasure.Location = new System.Drawing.Point(4, 52);
            this.lblAIMeasure.Name = "lblAIMeasure";
            this.lblAIMeasure.Size = new System.Drawing.Size(128, 16);
            this.lblAIMeasure.TabIndex = 2;
            this.lblAIMeasure.Text = "Measurement";
            // 
            // lblAIPassFail
            // 
            this.lblAIPassFail.Location = new System.Drawing.Point(224, 32);
            this.lblAIPassFail.Name = "lblAIPassFail";
            this.lblAIPassFail.Size = new System.Drawing.Size(144, 16);
            this.lblAIPassFail.TabIndex = 3;
            this.lblAIPassFail.Text = "Pass/Fail Limits";
            // 
            // lblAIEnable
            // 
            this.lblAIEnable.Location = new System.Drawing.Point(136, 52);
            this.lblAIEnable.Name = "lblAIEnable";
            this.lblAIEnable.Size = new System.Drawing.Size(48, 16);
            this.lblAIEnable.TabIndex = 4;
            this.lblAIEnable.Text = "Enable";
            // 
            // lblAIFail
            // 
            this.lblAIFail.Location = new System.Drawing.Point(224, 52);
            this.lblAIFail.Name = "lblAIFail";
            this.lblAIFail.Size = new System.Drawing.Size(48, 16);
            this.lblAIFail.TabIndex = 5;
            this.lblAIFail.Text = "Fail";
            // 
            // lblAIOk
            // 
            this.lblAIOk.Location = new System.Drawing.Point(284, 52);
            this.lblAIOk.Name = "lblAIOk";
            this.lblAIOk.Size = new System.Drawing.Size(32, 16);
            this.lblAIOk.TabIndex = 6;
            this.lblAIOk.Text = "OK";
            // 
            // lblAIFail2
            // 
            this.lblAIFail2.Location = new System.Drawing.Point(320, 52);
            this.lblAIFail2.Name = "lblAIFail2";
            this.lblAIFail2.Size = new System.Drawing.Size(48, 16);
            this.lblAIFail2.TabIndex = 7;
            this.lblAIFail2.Text = "Fail";
            // 
            // lblAIRfLevel
            // 
            this.lblAIRfLevel.Location = new System.Drawing.Point(4, 76);
            this.lblAIRfLevel.Name = "lblAIRfLevel";
            this.lblAIRfLevel.Size = new System.Drawing.Size(128, 16);
            this.lblAIRfLevel.TabIndex = 8;
            this.lblAIRfLevel.Text = "RF Level (dBmV)";
            this.lblAIRfLevel.VisibleChanged += new System.EventHandler(this.lblAIRfLevel_VisibleChanged);
            // 
            // a2vRFLevel
            // 
            this.a2vRFLevel.Tag = "R.F. Level";
            this.a2vRFLevel.Location = new System.Drawing.Point(136, 72);
            this.a2vRFLevel.Name = "a2vRFLevel";
            this.a2vRFLevel.Size = new System.Drawing.Size(272, 24);
            this.a2vRFLevel.TabIndex = 9;
            // 
            // pnlProfile
            // 
            this.pnlProfile.Controls.Add(this.lblAIMer);
            this.pnlProfile.Controls.Add(this.a1lMER);
            this.pnlProfile.Controls.Add(this.lblAIMargin);
            this.pnlProfile.Controls.Add(this.a1lMargin);
            this.pnlProfile.Controls.Add(this.lblAIEvm);
            this.pnlProfile.Controls.Add(this.a1uEVM);
            this.pnlProfile.Location = new System.Drawing.Point(0, 100);
            this.pnlProfile.Name = "pnlProfile";
            this.pnlProfile.Size = new System.Drawing.Size(432, 84);
            this.pnlProfile.TabIndex = 10;
            // 
            // lblAIMer
            // 
            this.lblAIMer.Location = new System.Drawing.Point(4, 4);
            this.lblAIMer.Name = "lblAIMer";
            this.lblAIMer.Size = new System.Drawing.Size(128, 16);
            this.lblAIMer.TabIndex = 0;
            this.lblAIMer.Text = "M.E.R. (dB)";
            // 
            // a1lMER
            // 
            this.a1lMER.Tag = "M.E.R";
            this.a1lMER.Location = new System.Drawing.Point(136, 0);
            this.a1lMER.Name = "a1lMER";
            this.a1lMER.Size = new System.Drawing.Size(176, 24);
            this.a1lMER.TabIndex = 1;
            // 
            // lblAIMargin
            // 
            this.lblAIMargin.Location = new System.Drawing.Point(4, 32);
            this.lblAIMargin.Name = "lblAIMargin";
            this.lblAIMargin.Size = new System.Drawing.Size(128, 16);
            this.lblAIMargin.TabIndex = 2;
            this.lblAIMargin.Text = "Margin (dB)";
            // 
            // a1lMargin
            // 
            this.a1lMargin.Tag = "Margin";
            this.a1lMargin.Location = new System.Drawing.Point(136, 28);
            this.a1lMargin.Name = "a1lMargin";
            this.a1lMargin.Size = new System.Drawing.Size(176, 24);
            this.a1lMargin.TabIndex = 3;
            // 
            // lblAIEvm
            // 
            this.lblAIEvm.Location = new System.Drawing.Point(4, 60);
            this.lblAIEvm.Name = "lblAIEvm";
            this.lblAIEvm.Size = new System.Drawing.Size(128, 16);
            this.lblAIEvm.TabIndex = 4;
            this.lblAIEvm.Text = "E.V.M. (%)";
            // 
            // a1uEVM
            // 
            this.a1uEVM.Tag = "E.V.M";
            this.a1uEVM.Location = new System.Drawing.Point(136, 56);
            this.a1uEVM.Name = "a1uEVM";
            this.a1uEVM.Size = new System.Drawing.Size(280, 24);
            this.a1uEVM.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 196);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(296, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "C/N needed for Quasi Error Free reception:";
            // 
            // btnCalcA
            // 
            this.btnCalcA.Location = new System.Drawing.Point(320, 192);
            this.btnCalcA.Name = "btnCalcA";
            this.btnCalcA.Size = new System.Drawing.Size(96, 23);
            this.btnCalcA.TabIndex = 12;
            this.btnCalcA.Text = "QEF Chart...";
            this.btnCalcA.Click += new System.EventHandler(this.btnCalc_Click);
            // 
            // btnRestoreDefaults
            // 
            this.btnRestoreDefaults.Location = new System.Drawing.Point(8, 536);
            this.btnRestoreDefaults.Name = "btnRestoreDefaults";
            this.btnRestoreDefaults.Size = new System.Drawing.Size(112, 23);
            this.btnRestoreDefaults.TabIndex = 1;
            this.btnRestoreDefaults.Text = "Restore Defaults";
            this.btnRestoreDefaults.Click += new System.EventHandler(this.btnRestoreDefaults_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(440, 536);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(522, 536);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(604, 536);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // frmSettingsCOFDM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(688, 568);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Name = "frmSettingsCOFDM";
            this.Controls.Add(this.tbcMain);
            this.Controls.Add(this.btnRestoreDefaults);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSettings_Closing);
            this.Activated += new System.EventHandler(this.frmSettings_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.nudTestPointOffset)).EndInit();
            this.tbcMain.ResumeLayout(false);
            this.tbpGeneral.ResumeLayout(false);
            this.tbpGeneral.PerformLayout();
            this.tbpAlarms.ResumeLayout(false);
            this.tbpAlarms.PerformLayout();
            this.tbpLogging.ResumeLayout(false);
            this.tbpLogging.PerformLayout();
            this.tbpAutoInspect.ResumeLayout(false);
            this.tbpAutoInspect.PerformLayout();
            this.grpChannelPlans.ResumeLayout(false);
            this.grpChannelPlans.PerformLayout();
            this.grpEditChannel.ResumeLayout(false);
            this.grpEditChannel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpDbmMode.ResumeLayout(false);
            this.grpDbmMode.PerformLayout();
            this.grpTestPoint.ResumeLayout(false);
            this.grpTestPoint.PerformLayout();
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.pnlDigital.ResumeLayout(false);
            this.pnlDigital.PerformLayout();
            this.grpLogOptions.ResumeLayout(false);
            this.grpLogOptions.PerformLayout();
            this.grpBEROptions.ResumeLayout(false);
            this.grpBEROptions.PerformLayout();
            this.grpHours.ResumeLayout(false);
            this.grpHours.PerformLayout();
            this.grpMins.ResumeLayout(false);
            this.grpMins.PerformLayout();
            this.grpSecs.ResumeLayout(false);
            this.grpSecs.PerformLayout();
            this.grpAutoInspect.ResumeLayout(false);
            this.grpAutoInspect.PerformLayout();
            this.grpAIEdit.ResumeLayout(false);
            this.grpAIEdit.PerformLayout();
            this.pnlMode.ResumeLayout(false);
            this.pnlMode.PerformLayout();
            this.pnlProfile.ResumeLayout(false);
            this.pnlProfile.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
