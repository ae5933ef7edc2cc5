/*
 * Holds the state of the demodulator's main window: its designer-created controls, the measurement
 * buffers, and the fields that track the device connection, the current and previous channel,
 * settings, alarms and pollers. The constructor lets the designer code build the controls first.
 * It then allocates the fixed-size threshold and histogram buffers, adjusts a few controls, and
 * finally arranges the tab pages, which needs the controls to exist already. Dispose releases the
 * designer's component container and the spectrum manager together, then hands off to the base
 * form to tear down the window.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using Solvelix;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.Components;
using Solvelix.GuiComponents;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Components;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Main Form of the Demodulator Software.
    /// All members 'writing' to the screen, controlling polling or interacting with any 
    /// device's API directly are defined in this form
    /// The remaining members controlling the business rules & other logical functions are
    /// included in the classes & subroutines (clients) these members call.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class frmMain : Form
	{
		/////////////////////////////////////////////////////////////////////////////
		// Class Level Fields
		/////////////////////////////////////////////////////////////////////////////
		#region Class Level Fields
		private const int DESIRED_TITLEBAR_HEIGHT = 25;

        private ToolBarButton tbbScreenSnap;
        private ToolBarButton tbbAutoInspect;
        private ToolBarButton tbbSettings;
        TabPage tbLiveMonitoring;
        TabPage tbSymbolData;
        TabPage tbSpectrum;
        LED testLED;
        ToolBar tbMainToolBar;
        EyeDiagram EyeDiagram;
        ConstellationDiagram ConstellationDiagram;
        MultipathEchoProfile MultiPathEchoProfile;
        ToolBarButton tbbConnect;
        ToolBarButton tbbDisconnect;
        ToolBarButton tbbDivider0;
        private System.ComponentModel.IContainer components;
        private EnablingTabControl tcTabControl;

        /// <summary>
        /// Jagged buffer of 10 rows with 120 samples each, allocated in full by the constructor, so
        /// every row can be indexed right away without a null check.
        /// </summary>
        private float[][] HistogramData;
        private ChannelStatusBar sbStatusBar;
        private GroupBox groupBox3;
        private ValueWithBar vwbMargin1;
        private ValueWithBar vwbMer1;
        private ValueWithBar vwbEvm1;
        private GroupBox groupBox4;
        private Label lblEqualizer;
        private ValueWithBar vwbEqualizerLoad;
        private SelectableHistogram Histogram1;
        private SelectableHistogram Histogram2;

        MasterSettings m_Settings;
        MasterAlarms alarms;
        /// <summary>
        /// Allocated with 14 slots in the constructor; the array elements start as null until
        /// thresholds are assigned to them.
        /// </summary>
        Thresholds[] localThresholds;
        RemoteTypes remoteIO;
        AdditionalDeviceSettings additionalDeviceSettings;
        /// <summary>
        /// Created by its field initializer, which runs before the constructor body and before
        /// InitializeComponent.
        /// </summary>
        MasterLogs logs = new MasterLogs();
        string DeviceIPAddress = "";
        bool IsConnected;
        bool m_WasConnected;
        bool IsFreeVersion;
        string SettingsExtension = Types.MSext;
        string ProfileExtension = Types.AIext;
        /// <summary>
        /// Starts at -1 and keeps that value until a serial is assigned.
        /// </summary>
        long DeviceSerial = -1;
        /// <summary>
        /// Built at field initialization with a null argument, before any control of the form
        /// exists.
        /// </summary>
        RecordPrompt recordprompt = new RecordPrompt(null);
		double qefValue;
        int PriorMode;
        string ChannelPlanExtension;
		Types.DemodType DeviceType;
        private ImageList imageList;
		private DemodChannel currentChannel;
        private DemodChannel previousChannel;
        /// <summary>
        /// Starts at -1, which no tab page index can equal, so the first tab selected never matches
        /// it.
        /// </summary>
        int lastTab = -1;

        private ContextMenu cmChannelList;

        private bool isQam;
        private int noiseFreqCache;
        private ContextMenu cmBerResetAll;
        private MasterAlarmDisplay madAlarm;
        private TabPage tbSpectrumDetail;
        private Spectrum spectrumDetail;
        private FlatButton cmdSpectrumChannel;
        private FlatButton cmdSpectrumAdjacent;
        private FlatButton systemSpectrumSystem;
        private ToolBarButton tbbDivider1;
        private ToolBarButton tbbLockEQTaps;
        private GroupBox groupBox1;
        private ValueWithBar vwbPilotLevel;
        private ValueWithBar vwbChannelLevel;
        private GroupBox gbEvmMerMargin;
        private ValueWithBar vwbMargin;
        private ValueWithBar vwbMer;
        private ValueWithBar vwbEvm;
        private ToolBarButton tbbRecord;
        private GroupBox gbBer;
        private TabPage tbAbout;
        private ToolBarButton tbbDivider2;
        private ToolBarButton tbbDongle;
        private OpenFileDialog openFileDialog;
        private Timer ActivatedHardwareTimer;
        private Panel pnlSysMon;
        private Panel pnlMultipath;
        private Panel pnlModulation;
        private Timer BerResetTimer;
        private Panel pnlLoad;
        private Label MirroringDisplay;
        private Label HierarchyDisplay;
        private Label CodeRateDisplay;
        private Label ConstellationDisplay;
        private Label GuardIntervalDisplay;
        private Label TransmissionDisplay;
        private Label lblMirroring;
        private Label lblHierarchy;
        private Label lblCodeRate;
        private Label lblConstellation;
        private Label lblGuardInterval;
        private Label lblTransmission;
        private TabPage tbModulationScheme;
        private GroupBox groupBox2;
        private Label deviceNameLabel;
        private Label lblAboutProductName;
        private Label lblAboutApplicationVersionSmall;
        private Label softwareVendorPart;
        private Label lblAboutDeviceDotNetAssembly;
        private Label lblAboutApplicationVersion;
        private Label lblAboutApplcationDisplay;
        private Label lblAboutDeviceDotNetAssemblyDisplay;
        private Label lblAboutDeviceDll;
        private Label lblAboutDeviceDotNetFramework;
        private Label lblAboutDeviceDllDisplay;
        private Label lblAboutDeviceDotNetFrameworkDisplay;
        private Label label5;
        private Label lblAboutDeviceDriver;
        private Label lblAboutDeviceDriverDisplay;
        private Label lblAboutDeviceDisplay;
        private Label lblAboutDeviceFirmware;
        private Label lblAboutDeviceFirmwareDisplay;
        private Label lblAboutDeviceCalDate;
        private Label lblAboutDeviceCalDateDisplay;
        private Label lblAboutDeviceSerial;
        private Label lblAboutDeviceSerialDisplay;
        private Label label3;
        private Label lblAboutDevice;
        private PictureBox garleRioLogoPictureBox;
        private PictureBox solvelixLogoPictureBox;
        private TestPointModeStatus m_TestPointModeStatusIndicator;
        private TabPage tbSnr;
        private Snr graphSnr;
        private FrequencyEventHandler m_FrequencyClientHandler;
        private FrequencyEventHandler m_DisconnectClientHandler;
        private bool m_BlockFunction;
        private float m_LastHistogramValueRf;
        private int m_WinPowerEventCustomFrequency;
        private int m_WinPowerEventChannel;
        private TabPage [] m_TabCofdm;
        private TabPage [] m_TabNtsc;
        private TabPage [] m_TabVsb;
        private Label label2;
        private Label label1;
        private Label lblBerWindow;
        private BitError bePostFEC;
        private BitError beBurstES;
        private BitError bePN23;
        private BitError beErrorSec;
        private BitError bePER;
        private BitError bePreFEC;
        private Timer timerFreezeAttenuation;
        private ClientSettings clientSettings;
        private Types.DeviceFamily deviceFamily;
        /// <summary>
        /// Holds a .NET Remoting channel, the transport named by the
        /// System.Runtime.Remoting.Channels namespaces imported above.
        /// </summary>
        private System.Runtime.Remoting.Channels.IChannel returnChannel;
        private TabPage [] m_TabQam;
		/// <summary>
		/// Starts as null; code that uses the device, poller or BER manager has to allow for them
		/// not being created yet.
		/// </summary>
		private IVelnoTraDevice rfmDevice = null;
        private RfmPoller mainPoller = null;
		private IBerManager myBerManager = null;
		private ChannelPlan channelPlan;
		private ChannelPlan serverPlan;
        private SpectrumManager spectrumManager;
        private ComErrorEventHandler comErrServerHandler;
        #endregion
        /////////////////////////////////////////////////////////////////////////////
        // class initialization
        /////////////////////////////////////////////////////////////////////////////
        public frmMain()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // Allocates only the array of 14 references; no Thresholds object is created here.
            localThresholds = new Thresholds[14];
            HistogramData = new float[10][];

            // Fills each of the 10 rows with a zeroed 120-element float array, so histogram code
            // can write any index from 0 to 119 of any row.
            for (int i = 0; i < 10; i++)
            {
                HistogramData[i] = new float[120];
            }
            // This is a static property of Control, so the setting applies to every control in the
            // process, not only to this form. With it off, controls touched from a non-UI thread
            // no longer raise the debugger's cross-thread InvalidOperationException.
            CheckForIllegalCrossThreadCalls = false;
            Histogram1.Title = "";
            Histogram2.Title = "";

            // Gives the alarm display the system's standard control text color.
            madAlarm.ForeColor = SystemColors.ControlText;

            // Must come after InitializeComponent, because the tab pages it works with are created
            // there.
            LoadTabPages();
        }

        /// <summary>
        /// Follows the standard Form dispose pattern, where disposing is true for an explicit
        /// Dispose call and false on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            // Managed objects are released only on the explicit path; on the finalizer path they
            // may already have been finalized.
            if (disposing && components != null)
            {
                components.Dispose();
                // The spectrum manager can still be null here if it was never created, so it is
                // checked before Dispose is called.
                if (spectrumManager != null)
                    spectrumManager.Dispose();
            }
            // Always runs, whatever the value of disposing, so the base Form can release its
            // window handle and its own resources.
            base.Dispose(disposing);
        }
    }
}
