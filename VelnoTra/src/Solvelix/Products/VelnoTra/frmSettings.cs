/*
 * Builds a settings dialog for an IVelnoTraDevice and prepares it before it is shown. The
 * constructor binds four combo boxes to fixed arrays of labelled TimeSpan choices, tags the
 * level-unit radio buttons with their units, and picks a profile file extension from the device
 * model. It also sizes two Thresholds arrays to the model's modulation-type count and attaches a
 * shared tooltip to the test point controls. Public fields expose the profiles, settings,
 * thresholds and channel plan, while private fields hold previous selections and state flags.
 * Dispose releases the component container before the base form's cleanup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Products.VelnoTra;

namespace Solvelix.Products.VelnoTra
{
    public partial class frmSettings : Form
    {
        #region Constructors

        /// <summary>
        /// Requires a non-null device. The device's model decides the profile extension and the
        /// length of both threshold arrays, so these are fixed when the form is built.
        /// </summary>
        public frmSettings(IVelnoTraDevice device)
        {
            // Creates the controls that the lines below bind, tag and give tooltips. Any control
            // touched before this call would still be a null field.
            InitializeComponent();

            // The check runs after InitializeComponent, so a null device still builds the controls
            // before the exception leaves the constructor.
            if (null == device) throw new ArgumentNullException("device");

            this.device = device;

            // The three-argument TimeSpan constructor is hours, minutes, seconds, so TimeSpan(0,
            // 1, 0) is one minute and TimeSpan(1, 0, 0) is the 60 minute entry.
            TimeCollections[] alarmTime = {
                                              new TimeCollections("5 sec.", new TimeSpan(0, 0, 5)), 
                                              new TimeCollections("10 sec.", new TimeSpan(0, 0, 10)), 
                                              new TimeCollections("30 sec.", new TimeSpan(0, 0, 30)), 
                                              new TimeCollections("1 min.", new TimeSpan(0, 1, 0)), 
                                              new TimeCollections("5 min.", new TimeSpan(0, 5, 0)), 
                                              new TimeCollections("10 min.", new TimeSpan(0, 10, 0)), 
                                              new TimeCollections("30 min.", new TimeSpan(0, 30, 0)), 
                                              new TimeCollections("60 min.", new TimeSpan(1, 0, 0))
                                          };
            // DataSource is set before the member names. DisplayMember and ValueMember are
            // property names resolved by reflection at runtime, so TimeCollections must expose
            // public Name and Time properties. A misspelling fails only when the form is built.
            cmbAlarmInterval.DataSource = alarmTime;
            // Name is the text shown in the list. Time becomes SelectedValue, so choosing "5 min."
            // yields a SelectedValue of TimeSpan 00:05:00.
            cmbAlarmInterval.DisplayMember = "Name";
            cmbAlarmInterval.ValueMember = "Time";

            // The four-argument TimeSpan constructor is days, hours, minutes, seconds. The entry
            // labelled "90" is therefore 90 days. The labels carry no unit text.
            TimeCollections[] alarmDays = {
                                              new TimeCollections("30", new TimeSpan(30, 0, 0, 0)), 
                                              new TimeCollections("90", new TimeSpan(90, 0, 0, 0)), 
                                              new TimeCollections("180", new TimeSpan(180, 0, 0, 0)), 
                                              new TimeCollections("270", new TimeSpan(270, 0, 0, 0)), 
                                              new TimeCollections("365", new TimeSpan(365, 0, 0, 0))
                                          };
            // Same Name/Time binding as the alarm interval list. SelectedValue is a retention span
            // from 30 to 365 days.
            cmbStoreAlarmLog.DataSource = alarmDays;
            cmbStoreAlarmLog.DisplayMember = "Name";
            cmbStoreAlarmLog.ValueMember = "Time";

            // TimeSpan(24, 0, 0) is valid even though 24 exceeds a clock hour and equals exactly
            // one day. Likewise TimeSpan(5, 0, 0) is five hours.
            TimeCollections[] logTime = {
                                            new TimeCollections("1 min.", new TimeSpan(0, 1, 0)), 
                                            new TimeCollections("5 min.", new TimeSpan(0, 5, 0)), 
                                            new TimeCollections("10 min.", new TimeSpan(0, 10, 0)), 
                                            new TimeCollections("30 min.", new TimeSpan(0, 30, 0)), 
                                            new TimeCollections("1 hrs.", new TimeSpan(1, 0, 0)), 
                                            new TimeCollections("5 hrs.", new TimeSpan(5, 0, 0)), 
                                            new TimeCollections("10 hrs.", new TimeSpan(10, 0, 0)), 
                                            new TimeCollections("24 hrs.", new TimeSpan(24, 0, 0))
                                        };
            // Binds the logging interval list, one minute to 24 hours, using the same Name/Time
            // members.
            cmbLogInterval.DataSource = logTime;
            cmbLogInterval.DisplayMember = "Name";
            cmbLogInterval.ValueMember = "Time";

            // This holds the same five values as alarmDays but is a separate array. Two controls
            // on one form bound to the same list share a position in the form's BindingContext. A
            // shared array would make changing one retention combo move the other.
            TimeCollections[] logDays = {
                                            new TimeCollections("30", new TimeSpan(30, 0, 0, 0)), 
                                            new TimeCollections("90", new TimeSpan(90, 0, 0, 0)), 
                                            new TimeCollections("180", new TimeSpan(180, 0, 0, 0)), 
                                            new TimeCollections("270", new TimeSpan(270, 0, 0, 0)), 
                                            new TimeCollections("365", new TimeSpan(365, 0, 0, 0))
                                        };
            // SelectedValue of this combo is a TimeSpan of whole days, from 30 to 365.
            cmbLogStore.DataSource = logDays;
            cmbLogStore.DisplayMember = "Name";
            cmbLogStore.ValueMember = "Time";

            // Each Tag carries the unit its button stands for. Reading Tag from whichever button
            // is checked gives a Types.LevelMeasurementUnits value without mapping by button name.
            rdoDbm.Tag = Types.LevelMeasurementUnits.dBm;
            rdoDbmv.Tag = Types.LevelMeasurementUnits.dBmV;
            rdoDbuv.Tag = Types.LevelMeasurementUnits.dBuV;

            // Three models get their own profile extension. Every other DeviceModel value,
            // including any added to the enum later, falls to the default and gets Types.AIext.
            switch (device.DeviceModel)
            {
                case Types.DemodType.Board1077:
                    this.m_profileExt = Types.A2ext;
                    break;
                case Types.DemodType.AD1300:
                    this.m_profileExt = Types.A3ext;
                    break;
                case Types.DemodType.DTU236A:
                    this.m_profileExt = Types.A4ext;
                    break;
                default:
                    this.m_profileExt = Types.AIext;
                    break;
            }

            // Both arrays get one slot per modulation type the model offers. For example, a model
            // with 4 types gives two arrays of length 4. Their elements stay null here, so readers
            // must not assume they are filled.
            localThresholds = new Thresholds[DemodModeManager.GetAvailableModTypes(device.DeviceModel).Length];
            cloneThresholds = new Thresholds[DemodModeManager.GetAvailableModTypes(device.DeviceModel).Length];

            // One message is shared by the label, the checkbox and the offset spinner. Hovering
            // any of the three test point controls shows the same explanation.
            string ttMessage = "When Test Point Mode is enabled, this value will be added to all RF Level values";
            ttTestPointModeInfo.SetToolTip(lblTestPointDB, ttMessage);
            ttTestPointModeInfo.SetToolTip(chkTestPointEnabled, ttMessage);
            ttTestPointModeInfo.SetToolTip(nudTestPointOffset, ttMessage);
        }

        #endregion

        #region Public Variables

        /// <summary>
        /// Both profiles start as empty instances rather than null. remoteSettings and cPlan below
        /// are not assigned in the constructor and stay null until set elsewhere.
        /// </summary>
        public Profiles remoteProfile = new Profiles();
        public Profiles localProfile = new Profiles();
        public MasterSettings remoteSettings;
        /// <summary>
        /// Public and reassignable. A caller that replaces either array can give it a length that
        /// no longer matches the model's modulation-type count.
        /// </summary>
        public Thresholds[] localThresholds;
        public Thresholds[] cloneThresholds;
        public ChannelPlan cPlan;

		#endregion

		#region Private Variables

		/// <summary>
		/// remoteIO, remoteHost and clientSettings are not set by the constructor and keep their
		/// defaults, null for the reference types.
		/// </summary>
		private RemoteTypes remoteIO;
        private string remoteHost;
        private ClientSettings clientSettings;
        /// <summary>
        /// Starts at -1, which no ListBox item index takes. prevProfileMode follows the same rule.
        /// </summary>
        private int prevChanNum = -1;
        private IVelnoTraDevice device;
        /// <summary>
        /// prevMode is an enum and starts at its zero value, which looks like a real mode. This
        /// flag, false at start, says whether prevMode holds a recorded choice.
        /// </summary>
        private bool hasPrevMode = false;
        private Types.ModulationType prevMode;
        private string prevChanPlan;
        private string prevProfile;
        private int prevProfileMode = -1;
        /// <summary>
        /// Unlike most flags here, this starts true. measureFirstTime below also starts true, and
        /// the remaining bools start false.
        /// </summary>
        private bool saveProfileCancel = true;
        private Types.LevelMeasurementUnits m_prevLevelMeasurementUnit;
        private bool alreadySubtracted;
        private bool errorFlag;
        private bool deleteFlag;
        private bool savePlan;
        private bool createPlan;
        private bool saveProfile;
        private bool measureFirstTime = true;
        private bool channelPlanChanged;
        /// <summary>
        /// Starts at MaximumLikelihood rather than the enum's zero value.
        /// </summary>
        private Types.DifferentialDecoder m_differentialDecoder = Types.DifferentialDecoder.MaximumLikelihood;
        private const double ROLLOFF_A = 1.15; //Rolloff Factor used when rolloff = Type A in Spectral Density
        private const double ROLLOFF_C = 1.13; //Rolloff Factor used when rolloff = Type C in Spectral Density
        private const Types.InterleaverDepth m_iDepth = Types.InterleaverDepth.ID_12_17; //Interleave Depth used in Spectral Density
        // Test Point Mode
        private bool m_testPointEnabled;
        /// <summary>
        /// The integer offset added to RF Level values when m_testPointEnabled is true, as the
        /// tooltip text states. nudTestPointOffset is the matching spinner.
        /// </summary>
        private int m_testPointOffset;
		private bool m_DisableUpdate;
        /// <summary>
        /// Set exactly once in the constructor switch, from the device model. It is one of A2ext,
        /// A3ext, A4ext or AIext.
        /// </summary>
        private string m_profileExt;
        /// <summary>
        /// Both inhibit flags start false.
        /// </summary>
        private bool m_InhibitBandwidthChange;
        private bool m_InhibitSymbolChange;

        #endregion

        #region Controls

        /// <summary>
        /// Container for designer-created components such as the tooltip. It is disposed in Dispose
        /// when non-null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The control fields are declared here and assigned by InitializeComponent. They are null
        /// before that call runs.
        /// </summary>
        private TabControl tbcMain;
        private GroupBox grpBEROptions;
        private GroupBox grpSecs;
        private GroupBox grpMins;
        private GroupBox grpHours;
        private GroupBox grpSettings;
        private Button btnOk;
        private Button btnCancel;
        private CheckBox chkEnableLog;
        private TextBox txtPERSec;
        private TextBox txtPERMin;
        private TextBox txtPERHrs;
        private TextBox txtPreFECHrs;
        private Label lblPilotLevel;
        private Label lblStoreLogs;
        private Label lblDays2;
        private Label lblBESWindow;
        private Label lblESWindow;
        private Label lblPERWindow;
        private Label lblPreFECWindow;
        private Label lblRFLevel;
        private Label lblEnable;
        private Label lblPassFailLimits;
        private Label lblWarnLow;
        private Label lblOK;
        private Label lblFailHigh;
        private Label lblWarnHigh;
        private Label lblFailLow;
        private Label lblMeasurement;
        private Label lblHistoryInterval;
        private Threshold4Val v4tRFLevel;
        private Threshold4Val v4tPilotLevel;
        private CheckBox chkEnableAlarmLog;
        private ComboBox cmbAlarmInterval;
        private ComboBox cmbStoreAlarmLog;
        private GroupBox grpLogOptions;
        private Label lblDays;
        private ComboBox cmbLogStore;
        private Label lblLogStore;
        private ComboBox cmbLogInterval;
        private Label lblLogInterval;
        private CheckBox chkLogRF;
        private CheckBox chkLogPilot;
        private CheckBox chkLogMER;
        private CheckBox chkLogMargin;
        private CheckBox chkLogEVM;
        private CheckBox chkLogPER;
        private CheckBox chkLogError;
        private CheckBox chkLogBurst;
        private CheckBox chkLogPre;
        private CheckBox chkLogPost;
        private CheckBox chkLogPN;
        private TextBox txtPreFECSec;
        private TextBox txtPreFECMin;
        private TextBox txtErrorSec;
        private TextBox txtErrorMin;
        private TextBox txtErrorHrs;
        private GroupBox grpChannelPlans;
        private TextBox txtPN23Hrs;
        private TextBox txtPostFECHrs;
        private TextBox txtPostFECMin;
        private TextBox txtPostFECSec;
        private TextBox txtPN23Min;
        private TextBox txtPN23Sec;
        private Label lblPostFECWindow;
        private Label lblPN23Window;
        private Button btnChangeName;
        private Button btnCreatePlan;
        private GroupBox grpEditChannel;
        private ComboBox cmbModType;
        private Label lblModType;
        private Label lblFreq;
        private Label lblChanDesc;
        private TextBox txtFreq;
        private TextBox txtChanDesc;
        private Button btnRemoveChan;
        private Label lblChannel;
        private ListBox lstChannel;
        private Button btnAddChan;
        private TextBox txtBESec;
        private TextBox txtBEHrs;
        private TabPage tbpAlarms;
        private TabPage tbpLogging;
        private TabPage tbpGeneral;
        private TabPage tbpAutoInspect;
        private GroupBox grpAutoInspect;
        private GroupBox grpAIEdit;
        private Button btnAIChange;
        private Button btnAICreate;
        private Button btnAIDelete;
        private TextBox txtAIDesc;
        private Label lblAIProfile;
        private Label lblAIChanPlan;
        private Label lblAIProfDesc;
        private Button btnDelete;
        private Button btnSave;
        private Button btnSavePlan;
        private Button btnRestoreDefaults;
        private Label lblMode;
        private ComboBox cmbMode;
        private Panel pnlDigital;
        private Threshold2UVal v2uEVM;
        private Threshold2LVal v2lMER;
        private Threshold2LVal v2lMargin;
        private Threshold2VVal v2vPreFEC;
        private Threshold2VVal v2vPostFEC;
        private Threshold2UVal v2uPER;
        private Threshold2UVal v2uErrorSec;
        private Threshold2VVal v2vPN23;
        private Threshold2UVal v2uBurstErrorSec;
        private Label lblPostFEC;
        private Label lblPreFEC;
        private Label lblEVM;
        private Label lblMargin;
        private Label lblPER;
        private Label lblBurstErrorSec;
        private Label lblWarn2;
        private Label lblOK2;
        private Label lblMER;
        private Label lblErrorSec;
        private Label lblPN23;
        private Label lblFail2;
        private Button btnChannelDetect;
        private Label lblLogPathDesc;
        private Button btnViewLogs;
        private Button btnApply;
        private TextBox txtLogPath;
        private FolderBrowserDialog fbdLogPath;
        private Button btnSetPath;
        private Panel pnlMode;
        private Panel pnlProfile;
        private AIThreshold1LVal a1lMER;
        private AIThreshold1LVal a1lMargin;
        private AIThreshold1UVal a1uEVM;
        private Label lblAIEvm;
        private Label lblAIMargin;
        private Label lblAIMer;
        private AIThreshold2Val a2vRFLevel;
        private AIThreshold2Val a2vPilotLevel;
        private Label lblAIFail2;
        private Label lblAIOk;
        private Label lblAIFail;
        private Label lblAIPassFail;
        private Label lblAIEnable;
        private Label lblAIMeasure;
        private Label lblAIPilot;
        private Label lblAIRfLevel;
        private Label lblProfMode;
        private GroupBox grpBECount;
        private TextBox txtBECount;
        private Label label6;
        private Label label1;
        private Label lbCnFreq;
        private TextBox txtNoiseFloor;
        private GroupBox grpCNFreq;
        private Label label2;
        private GroupBox grpDbmMode;
        private RadioButton rdoDbm;
        private RadioButton rdoDbmv;
        private RadioButton rdoDbuv;
        private ListBox lstProfiles;
        private ListBox lstChannelPlan;
        private ListBox lstProfilePlan;
        private ComboBox cmbProfileMode;
        private GroupBox grpQam;
        private Label lblDiffDecoder;
        private ComboBox cmbDifferentialDecoder;
        private Label lblBandwidth;
        private ComboBox cmbChannelWidth;
        private NumericUpDown spnSymbolRate;
        private Label lblSymRate;
        private TextBox txtBEMin;
        private GroupBox grpTestPoint;
        private CheckBox chkTestPointEnabled;
        private Label lblTestPointDB;
        private NumericUpDown nudTestPointOffset;
        private ToolTip ttTestPointModeInfo;
        private Label lblTestPointInfo;
        private AIThreshold2Val aiThreshold2Val1;
        private ThresholdIndicator thresholdIndicator;
        private Label label3;
        private Label label4;
        private AIThreshold1LEVal a1lPostFecBer;
        private AIThreshold1LEVal a1lPreFecBer;

        #endregion

        #region Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, when disposing is true.
            // The null test covers a form whose container was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always runs, whatever disposing is. The base Form releases its child controls and
            // window handle here.
            base.Dispose(disposing);
        }

        #endregion
    }
}
