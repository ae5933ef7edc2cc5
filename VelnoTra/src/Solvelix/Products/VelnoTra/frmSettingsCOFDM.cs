/*
 * Declares the controls and editing state of a COFDM settings dialog, and fills its fixed dropdown
 * lists. The form holds public settings, threshold and profile objects for outside code to assign
 * or read, plus private fields that remember earlier selections and mode flags. The constructor
 * calls InitializeComponent before touching any control, because the control fields have no
 * initializers and would otherwise still be null. It then binds four interval and retention combo
 * boxes to arrays of named TimeSpans and tags the three level-unit radio buttons with their units.
 * Dispose releases the designer's component container and then the base form.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

#endregion

namespace Solvelix.Products.VelnoTra
{
	public partial class frmSettingsCOFDM : System.Windows.Forms.Form
	{
		#region Constants

		/// <summary>
		/// Tuner range bounds are declared as double, so any comparison against them is done in
		/// floating point rather than integer arithmetic.
		/// </summary>
		private const double TUNER_MINIMUM = 50;
        private const double TUNER_MAXIMUM = 860;
 
        #endregion

        #region Private Members

        /// <summary>
        /// Container that Dispose releases when the form is disposed; it can stay null, which is
        /// why Dispose checks it first.
        /// </summary>
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tbcMain;
		private System.Windows.Forms.GroupBox grpBEROptions;
		private System.Windows.Forms.GroupBox grpSecs;
		private System.Windows.Forms.GroupBox grpMins;
		private System.Windows.Forms.GroupBox grpHours;
		private System.Windows.Forms.GroupBox grpSettings;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox chkEnableLog;
		private System.Windows.Forms.TextBox txtPERSec;
		private System.Windows.Forms.TextBox txtPERMin;
		private System.Windows.Forms.TextBox txtPERHrs;
		private System.Windows.Forms.TextBox txtPreFECHrs;
		private System.Windows.Forms.Label lblStoreLogs;
		private System.Windows.Forms.Label lblDays2;
		private System.Windows.Forms.Label lblESWindow;
		private System.Windows.Forms.Label lblPERWindow;
		private System.Windows.Forms.Label lblPreFECWindow;
		private System.Windows.Forms.Label lblRFLevel;
		private System.Windows.Forms.Label lblEnable;
		private System.Windows.Forms.Label lblPassFailLimits;
		private System.Windows.Forms.Label lblWarnLow;
		private System.Windows.Forms.Label lblOK;
		private System.Windows.Forms.Label lblFailHigh;
		private System.Windows.Forms.Label lblWarnHigh;
		private System.Windows.Forms.Label lblFailLow;
		private System.Windows.Forms.Label lblMeasurement;
		private System.Windows.Forms.Label lblHistoryInterval;
		private Threshold4Val v4tRFLevel;
		private System.Windows.Forms.CheckBox chkEnableAlarmLog;
		private System.Windows.Forms.ComboBox cmbAlarmInterval;
		private System.Windows.Forms.ComboBox cmbStoreAlarmLog;
		private System.Windows.Forms.GroupBox grpLogOptions;
		private System.Windows.Forms.Label lblDays;
		private System.Windows.Forms.ComboBox cmbLogStore;
		private System.Windows.Forms.Label lblLogStore;
		private System.Windows.Forms.ComboBox cmbLogInterval;
		private System.Windows.Forms.Label lblLogInterval;
		private System.Windows.Forms.CheckBox chkLogRF;
		private System.Windows.Forms.CheckBox chkLogMER;
		private System.Windows.Forms.CheckBox chkLogMargin;
		private System.Windows.Forms.CheckBox chkLogEVM;
		private System.Windows.Forms.CheckBox chkLogSER;
		private System.Windows.Forms.CheckBox chkLogError;
		private System.Windows.Forms.CheckBox chkLogPre;
		private System.Windows.Forms.CheckBox chkLogPost;
		private System.Windows.Forms.TextBox txtPreFECSec;
		private System.Windows.Forms.TextBox txtPreFECMin;
		private System.Windows.Forms.TextBox txtErrorSec;
		private System.Windows.Forms.TextBox txtErrorMin;
		private System.Windows.Forms.TextBox txtErrorHrs;
		private System.Windows.Forms.GroupBox grpChannelPlans;
		private System.Windows.Forms.TextBox txtPostFECHrs;
		private System.Windows.Forms.TextBox txtPostFECMin;
		private System.Windows.Forms.TextBox txtPostFECSec;
		private System.Windows.Forms.Label lblPostFECWindow;
		private System.Windows.Forms.Button btnChangeName;
		private System.Windows.Forms.Button btnCreatePlan;
		private System.Windows.Forms.TabPage tbpAlarms;
		private System.Windows.Forms.TabPage tbpLogging;
		private System.Windows.Forms.TabPage tbpGeneral;
		private System.Windows.Forms.TabPage tbpAutoInspect;
		private System.Windows.Forms.GroupBox grpAutoInspect;
		private System.Windows.Forms.GroupBox grpAIEdit;
		private System.Windows.Forms.Button btnAIChange;
		private System.Windows.Forms.Button btnAICreate;
		private System.Windows.Forms.Button btnAIDelete;
		private System.Windows.Forms.TextBox txtAIDesc;
		private System.Windows.Forms.Label lblAIProfile;
		private System.Windows.Forms.Label lblAIChanPlan;
		private System.Windows.Forms.Label lblAIProfDesc;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnSavePlan;
		private System.Windows.Forms.Button btnRestoreDefaults;
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.ComboBox cmbMode;
		private System.Windows.Forms.Panel pnlDigital;
		private Threshold2UVal v2uEVM;
		private Threshold2LVal v2lMER;
		private Threshold2LVal v2lMargin;
		private Threshold2VVal v2vPreFEC;
		private Threshold2VVal v2vPostFEC;
		private Threshold2UVal v2uSER;
		private Threshold2UVal v2uErrorSec;
		private System.Windows.Forms.Label lblPostFEC;
		private System.Windows.Forms.Label lblPreFEC;
		private System.Windows.Forms.Label lblEVM;
		private System.Windows.Forms.Label lblMargin;
		private System.Windows.Forms.Label lblSER;
		private System.Windows.Forms.Label lblWarn2;
		private System.Windows.Forms.Label lblOK2;
		private System.Windows.Forms.Label lblMER;
		private System.Windows.Forms.Label lblErrorSec;
		private System.Windows.Forms.Label lblFail2;
		private System.Windows.Forms.Button btnChannelDetect;
		private System.Windows.Forms.Label lblLogPathDesc;
		private System.Windows.Forms.Button btnViewLogs;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.TextBox txtLogPath;
		private System.Windows.Forms.FolderBrowserDialog fbdLogPath;
		private System.Windows.Forms.Button btnSetPath;
		private System.Windows.Forms.Panel pnlMode;
		private System.Windows.Forms.Panel pnlProfile;
		private AIThreshold1LVal a1lMER;
		private AIThreshold1LVal a1lMargin;
		private AIThreshold1UVal a1uEVM;
		private System.Windows.Forms.Label lblAIEvm;
		private System.Windows.Forms.Label lblAIMargin;
		private System.Windows.Forms.Label lblAIMer;
		private AIThreshold2Val a2vRFLevel;
		private System.Windows.Forms.Label lblAIFail2;
		private System.Windows.Forms.Label lblAIOk;
		private System.Windows.Forms.Label lblAIFail;
		private System.Windows.Forms.Label lblAIPassFail;
		private System.Windows.Forms.Label lblAIEnable;
		private System.Windows.Forms.Label lblAIMeasure;
		private System.Windows.Forms.Label lblAIRfLevel;
		private System.Windows.Forms.Label lblProfMode;
		private System.Windows.Forms.ListBox lstProfiles;
		private System.Windows.Forms.ListBox lstChannelPlan;
		private System.Windows.Forms.ListBox lstProfilePlan;
        private System.Windows.Forms.ComboBox cmbProfileMode;
		private System.Windows.Forms.GroupBox grpEditChannel;
		private System.Windows.Forms.Label lblFreq;
		private System.Windows.Forms.Label lblChanDesc;
		private System.Windows.Forms.TextBox txtFreq;
		private System.Windows.Forms.TextBox txtChanDesc;
		private System.Windows.Forms.Button btnRemoveChan;
		private System.Windows.Forms.Label lblChannel;
		private System.Windows.Forms.ListBox lstChannel;
		private System.Windows.Forms.Button btnAddChan;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox grpDbmMode;
		private System.Windows.Forms.RadioButton rdoDbm;
		private System.Windows.Forms.RadioButton rdoDbmv;
		private System.Windows.Forms.RadioButton rdoDbuv;
		private System.Windows.Forms.ComboBox cmbBroadcast;
        private System.Windows.Forms.ComboBox cmbBandwidth;
		private System.Windows.Forms.Label lblBroadcast;
		private System.Windows.Forms.Label lblBandwidth;
        private System.Windows.Forms.ComboBox cmbMirroring;
        private System.Windows.Forms.ComboBox cmbCodeRate;
        private System.Windows.Forms.ComboBox cmbConstellation;
        private System.Windows.Forms.ComboBox cmbGuardInterval;
        private System.Windows.Forms.ComboBox cmbTransmission;
		private System.Windows.Forms.Label lblMirroring;
		private System.Windows.Forms.Label lblHierarchy;
		private System.Windows.Forms.Label lblCodeRate;
		private System.Windows.Forms.Label lblConstellation;
		private System.Windows.Forms.Label lblGuardInterval;
		private System.Windows.Forms.Label lblTransmission;
		private System.Windows.Forms.Button btnCalcA;
		private System.Windows.Forms.Button btnCalcB;
        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
 		private System.Windows.Forms.GroupBox grpTestPoint;
 		private System.Windows.Forms.NumericUpDown nudTestPointOffset;
 		private System.Windows.Forms.Label lblTestPointDB;
 		private System.Windows.Forms.CheckBox chkTestPointEnabled;
 		private System.Windows.Forms.Label lblTestPointInfo;
        private System.Windows.Forms.ComboBox cmbHierarchy;

        public ChannelPlan cPlan;
        public Profiles remoteProfile;
        /// <summary>
        /// These fields are created up front, while cPlan and remoteProfile stay null until
        /// assigned from outside. The Settings property reads and replaces remoteSettings.
        /// </summary>
        public MasterSettings remoteSettings = new MasterSettings();
        /// <summary>
        /// Each array has two slots, but the Thresholds elements start as null; code must fill a
        /// slot before reading members from it.
        /// </summary>
        public Thresholds[] localThresholds = new Thresholds[2];
        public Thresholds[] cloneThresholds = new Thresholds[2];
        public Board1077AdditionalDeviceSettings board1077Settings = new Board1077AdditionalDeviceSettings();
        /// <summary>
        /// Unlike remoteProfile, which stays null until assigned, this profile exists from
        /// construction, so it can be read at once.
        /// </summary>
        public Profiles localProfile = new Profiles();
        private RemoteTypes remoteIO;
        private string remoteHost;
        private ClientSettings clientSettings;
        private Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice device;
        /// <summary>
        /// These three fields start at -1 to mean that no earlier selection or mode has been
        /// recorded yet.
        /// </summary>
        private int prevChanNum = -1;
        private int prevMode = -1;
        private int prevProfileMode = -1;
        /// <summary>
        /// These strings start as null, so comparisons against them must allow for null until a
        /// first value is stored.
        /// </summary>
        private string prevChanPlan;
        private string prevProfile;
        private string prevBandwidth;
        private string trackBandwidth;
        /// <summary>
        /// Starts at the enum's default value until code stores a unit here.
        /// </summary>
        private Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits m_prevLevelMeasurementUnit;
        /// <summary>
        /// This flag starts true, unlike the other bool flags below it, which start false except
        /// measureFirstTime.
        /// </summary>
        private bool saveProfileCancel = true;
        private bool alreadySubtracted;
        private bool errorFlag;
        private bool deleteFlag;
        private bool forceFlag;
        /// <summary>
        /// Starts true and, by its name, is the only first-pass marker among these flags; code that
        /// clears it decides when the first-time path ends.
        /// </summary>
        private bool measureFirstTime = true;
        private bool savePlan;
        private bool createPlan;
        private bool saveProfile;
        private bool channelPlanChanged;
        /// <summary>
        /// Test-point state starts disabled with a zero offset until it is loaded or edited.
        /// </summary>
        private bool m_testPointEnabled;
        private int m_testPointOffset;
		#endregion

		public frmSettingsCOFDM()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();

            // Eight alarm intervals, ordered from 5 seconds to 60 minutes; each pairs the text
            // shown in the list with the TimeSpan the list returns as its value.
            var alarmTime = new[]
                              {
                                  new TimeCollections("5 sec.", new TimeSpan(0, 0, 5)),
                                  new TimeCollections("10 sec.", new TimeSpan(0, 0, 10)),
                                  new TimeCollections("30 sec.", new TimeSpan(0, 0, 30)),
                                  new TimeCollections("1 min.", new TimeSpan(0, 1, 0)),
                                  new TimeCollections("5 min.", new TimeSpan(0, 5, 0)),
                                  new TimeCollections("10 min.", new TimeSpan(0, 10, 0)),
                                  new TimeCollections("30 min.", new TimeSpan(0, 30, 0)),
                                  new TimeCollections("60 min.", new TimeSpan(1, 0, 0))
                              };

            // DataSource is assigned first and the member names after it. The strings "Name" and
            // "Time" must match public property names on TimeCollections, because binding finds
            // them by name at run time and a rename is not caught when compiling. With this
            // binding, picking "5 min." makes SelectedValue a TimeSpan of 00:05:00, not the
            // display text.
            cmbAlarmInterval.DataSource = alarmTime;
            cmbAlarmInterval.DisplayMember = "Name";
            cmbAlarmInterval.ValueMember = "Time";

            // The four-argument TimeSpan constructor takes days first, so "90" maps to 90 days,
            // which is 2160 in TotalHours.
            var alarmDays = new[]
                           {
                               new TimeCollections("30", new TimeSpan(30, 0, 0, 0)),
                               new TimeCollections("90", new TimeSpan(90, 0, 0, 0)),
                               new TimeCollections("180", new TimeSpan(180, 0, 0, 0)),
                               new TimeCollections("270", new TimeSpan(270, 0, 0, 0)),
                               new TimeCollections("365", new TimeSpan(365, 0, 0, 0))
                           };

            // Same binding pattern as the alarm interval list, so SelectedValue here is a
            // retention period in days held as a TimeSpan.
            cmbStoreAlarmLog.DataSource = alarmDays;
            cmbStoreAlarmLog.DisplayMember = "Name";
            cmbStoreAlarmLog.ValueMember = "Time";

            // Eight logging intervals from 1 minute to 24 hours. The last entry, TimeSpan(24, 0,
            // 0), normalizes to one day, so its Hours property is 0 and Days is 1, while
            // TotalHours is 24; code reading the value must use the Total properties.
            var logTime = new[]
                               {
                                   new TimeCollections("1 min.", new TimeSpan(0, 1, 0)),
                                   new TimeCollections("5 min.", new TimeSpan(0, 5, 0)),
                                   new TimeCollections("10 min.", new TimeSpan(0, 10, 0)),
                                   new TimeCollections("30 min.", new TimeSpan(0, 30, 0)),
                                   new TimeCollections("1 hrs.", new TimeSpan(1, 0, 0)),
                                   new TimeCollections("5 hrs.", new TimeSpan(5, 0, 0)),
                                   new TimeCollections("10 hrs.", new TimeSpan(10, 0, 0)),
                                   new TimeCollections("24 hrs.", new TimeSpan(24, 0, 0))
                               };

            // Bound the same way as the alarm interval list, and to its own array, so its
            // selection moves independently of the other lists.
            cmbLogInterval.DataSource = logTime;
            cmbLogInterval.DisplayMember = "Name";
            cmbLogInterval.ValueMember = "Time";

            // This is a separate array with the same contents as alarmDays. If both combo boxes were
            // bound to one array, they would share a single CurrencyManager from the form's
            // BindingContext, and picking a retention period in one list would change the other.
            var logDays = new[]
                            {
                                new TimeCollections("30", new TimeSpan(30, 0, 0, 0)),
                                new TimeCollections("90", new TimeSpan(90, 0, 0, 0)),
                                new TimeCollections("180", new TimeSpan(180, 0, 0, 0)),
                                new TimeCollections("270", new TimeSpan(270, 0, 0, 0)),
                                new TimeCollections("365", new TimeSpan(365, 0, 0, 0))
                            };

            // Completes the binding of the second retention list to its own separate array.
            cmbLogStore.DataSource = logDays;
            cmbLogStore.DisplayMember = "Name";
            cmbLogStore.ValueMember = "Time";
            
            // Each radio button carries its unit in Tag, so code can map a checked button to a
            // unit by casting Tag instead of testing which button it is. Tag is typed object, so
            // the enum value is boxed and must be unboxed as LevelMeasurementUnits exactly.
            rdoDbm.Tag = Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBm;
            rdoDbmv.Tag = Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV;
            rdoDbuv.Tag = Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBuV;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only when called through Dispose, not from a finalizer, and only
			// then may other managed objects such as the component container be released.
			if( disposing )
			{
				// The container may be null, so it is checked before Dispose is called on it.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call runs whether disposing is true or false, so the form's own resources
			// and child controls are always passed on for release.
			base.Dispose( disposing );
		}
	}
}
