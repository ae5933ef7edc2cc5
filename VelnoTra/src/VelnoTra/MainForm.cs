/*
 * Holds the state of the main window as fields: program settings, alarms, the device manager, the
 * active device, the poller and the BER and spectrum managers, the channel plan and channel list,
 * connection and mode flags, cached measurement values, and every control on the form. Most
 * reference fields start as null and every flag starts as false, so each must be assigned before
 * it is read. The controls are typed by the project's own components and by System.Windows.Forms,
 * and sets of tab pages are grouped into arrays named after demodulation modes.
 */
using VelnoTra.Settings.Types;
using VelnoTra.Components;
using System;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using VelnoTra.Devices;
using VelnoTra.Settings;
using VelnoTra.Devices.Shared.DeviceTypes;
using VelnoTra.Devices.Shared;
using TestPointModeStatusIndicator = VelnoTra.Components.TestPointModeDisplay;

namespace VelnoTra
{
    /// <summary>
    /// The main VelnoTra Program Form
    /// </summary>
    [ComVisible(false)]
    public partial class MainForm : Form
    {
        /// <summary>
        /// Jagged array, so each inner float array can have its own length; it stays null until a
        /// histogram is stored.
        /// </summary>
        float[][] histogramData = null;

        #region Core Variables

        /// <summary>
        /// The Main program settings
        /// </summary>
        private MasterSettings settings = null;

        /// <summary>
        /// Master Alarms Object - this reflects whether any alarms have been triggered
        /// </summary>
        private MasterAlarms alarms = null;

        /// <summary>
        /// Spells out the full type name even though the Components namespace is already imported.
        /// </summary>
        private VelnoTra.Components.FilesystemUtil remoteIO;

        /// <summary>
        /// Settings for Device enhancements
        /// </summary>
        private DeviceSpecificSettings additionalDeviceSettings = null;

        /// <summary>
        /// Device Manager (Contains Active RFM Device)
        /// </summary>
        private DeviceManager devices = null;

        /// <summary>
        /// Boolean indicating if device is connected
        /// </summary>
        private bool isConnected = false;

        /// <summary>
        /// Kept apart from isConnected so that two connection states can be held at once; both
        /// start as false.
        /// </summary>
        private bool wasConnected = false;

        /// <summary>
        /// Both mode flags start as false until set.
        /// </summary>
        private bool isFreeVersion = false;
        private bool isCalMode = false;
        /// <summary>
        /// Neither prior value has an initializer, so the unit field starts at the enum's zero
        /// value and the offset at 0.0.
        /// </summary>
        private LevelMeasurementUnits priorMode;
        private double priorOffset;

        /// <summary>
        /// Stays null until a channel plan extension is assigned.
        /// </summary>
        private string channelPlanExtension = null;

        /// <summary>
        /// Starts as Vsb even though isQam below starts as false; the two fields are set
        /// separately.
        /// </summary>
        private DemodType deviceType = DemodType.Vsb;

        /// <summary>
        /// The current and previous channel are held side by side so the two can be compared or
        /// swapped.
        /// </summary>
        private Channel currentChannel;
        private Channel previousChannel;

        private bool isQam = false;
        /// <summary>
        /// Starts at 0, which is also what an unset int holds.
        /// </summary>
        private int noiseFreqCache = 0;
        private bool blockFunction = false;

        /// <summary>
        /// Starts at -1f rather than the float default of zero.
        /// </summary>
        float lastHistogramValueRf = -1f;

        #endregion Core Variables

        #region Members

        /// <summary>
        /// Device RFMaster Device object
        /// </summary>
        IDevice rfmDevice = null;

        /// <summary>
        /// Poller for the device; null until one is created.
        /// </summary>
        DevicePoller mainPoller = null;

        /// <summary>
        /// Thread for handling hardware activation on the main form
        /// </summary>
        System.Threading.Thread checkLicenseThread = null;

        /// <summary>
        /// Interface to the Ber Manager
        /// </summary>
        IBerManager berManager = null;

        /// <summary>
        /// Settings for the channel on which we will monitor
        /// </summary>
        ChannelPlan mainChannelPlan = null;

        /// <summary>
        /// Spectrum Manager
        /// </summary>
        VelnoTra.Components.SpectrumManager spectrumManager = null;

        /// <summary>
        /// Client Settings
        /// </summary>
        VelnoTra.Settings.ClientSettings clientSettings = null;

        /// <summary>
        /// Device Family as Enumerated type
        /// </summary>
        DeviceFamily deviceFamily;

        /// <summary>
        /// List object containing installed channels
        /// </summary>
        List<Channel> channelList;

        /// <summary>
        /// Lock Miss Counter
        /// </summary>
        int consecutiveLockMisses = 0;

        /// <summary>
        /// Tuning Params update event handler
        /// </summary>
        TuningParamsEventHandler tuningParams;
        #endregion Members
        /// <summary>
        /// Control fields follow; the ones marked internal can be reached by other types in this
        /// assembly, while the private ones can be reached only inside the form.
        /// </summary>
        private LED testLED;
        /// <summary>
        /// Tab control of the project's own type; the tab pages declared below are its pages.
        /// </summary>
        internal EnablingTabControl tcTabControl;
        internal ChannelStatusBar sbStatusBar;
        private BitError beBer2;
        private BitError beBurstES;
        private BitError bePN23;
        private BitError beErrorSec;
        private BitError bePER;
        private ToolBarButton tbbScreenSnap;
        private ToolBarButton tbbAutoInspect;
        private ToolBarButton tbbSettings;
        internal TabPage tbSystemMonitor;
        internal TabPage tbModulationDetail;
        internal TabPage tbMultipathDetail;
        private ToolBar tbMainToolBar;
        private ToolBarButton tbbConnect;
        private ToolBarButton tbbDisconnect;
        private BitError beBer1;
        private ToolBarButton tbbDivider0;
        internal GroupBox groupBox3;
        internal GroupBox groupBox4;
        internal Label lblEqualizer;
        internal EyeDiagram EyeDiagram;
        internal Constellation ConstellationDiagram;
        internal MultipathEchoProfile MultiPathEchoProfile;
        internal SelectableHistogram Histogram1;
        internal SelectableHistogram Histogram2;
        internal Spectrum spectrumDetail;
        /// <summary>
        /// Runs work off the UI thread; it reports back through the BackgroundWorker's events.
        /// </summary>
        private System.ComponentModel.BackgroundWorker firmwareBackgroundWorker;
        internal MasterAlarmDisplay madAlarm;
        /// <summary>
        /// Container typed as IContainer for components that are not controls, such as the image
        /// list and the timers.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Context menu of the ContextMenu type from System.Windows.Forms.
        /// </summary>
        private ContextMenu cmBerResetAll;
        internal TabPage tbSpectrumDetail;

        private ToolBarButton tbbDivider1;
        private ToolBarButton tbbLockEQTaps;
        internal GroupBox groupBox1;
        private Panel panel1;
        private Label label2;
        private Label label1;
        private Label lblBerWindow;
        private GroupBox gbEvmMerMargin;
        private ToolBarButton tbbRecord;
        private GroupBox gbBer;
        internal TabPage tbAbout;
        private ToolBarButton tbbDivider2;
        private ToolBarButton tbbDongle;
        /// <summary>
        /// Declared with the full type name that the alias at the top of the file also names.
        /// </summary>
        internal VelnoTra.Components.TestPointModeDisplay m_TestPointModeStatusIndicator;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Timer resolves to System.Windows.Forms.Timer here, because System.Windows.Forms is
        /// imported and no other Timer namespace is, so its Tick event runs on the UI thread.
        /// </summary>
        private Timer ActivatedHardwareTimer;
        private Panel pnlSysMon;
        private Panel pnlMultipath;
        private Panel pnlModulation;
        /// <summary>
        /// Same forms Timer type as the one above.
        /// </summary>
        private Timer BerResetTimer;
        private Panel pnlLoad;
        private ThresholdBarGraph vwbPilotLevel;
        private ThresholdBarGraph vwbChannelLevel;
        internal ThresholdBarGraph vwbMargin;
        internal ThresholdBarGraph vwbMer;
        internal ThresholdBarGraph vwbEvm;
        internal ThresholdBarGraph vwbMargin1;
        internal ThresholdBarGraph vwbMer1;
        internal ThresholdBarGraph vwbEvm1;
        internal ThresholdBarGraph vwbEqualizerLoad;
        private TabPage tbModulationScheme;
        private Label deviceNameLabel;
        internal FlatButton cmdSpectrumChannel;
        internal FlatButton cmdSpectrumAdjacent;
        internal FlatButton systemSpectrumSystem;
        private Label lblAboutProductName;
        private Label lblAboutApplicationVersionSmall;
        private Label softwareVendorPart;
        private Label lblAboutApplicationVersion;
        private Label lblAboutApplicationDisplay;
        private Label lblAboutDeviceDotNetFramework;
        private Label lblAboutDeviceDotNetFrameworkDisplay;
        private Label label5;
        private Label lblAboutDeviceDriver;
        private Label lblAboutDeviceDriverDisplay;
        private Label lblAboutDeviceDisplay;
        private Label lblAboutDeviceCalDate;
        private Label lblAboutDeviceCalDateDisplay;
        private Label lblAboutDeviceSerial;
        private Label lblAboutDeviceSerialDisplay;
        private Label label3;
        private Label lblAboutDevice;
        private PictureBox garleRioLogoPictureBox;
        private PictureBox solvelixLogoPictureBox;
        /// <summary>
        /// Tab page arrays, one for each mode name; each is null until it is filled with pages.
        /// </summary>
        private TabPage[] m_TabDefault;
        private TabPage[] m_TabCal;
        private TabPage[] m_TabCofdm;
        private TabPage[] m_TabNtsc;
        private TabPage[] m_TabVsb;
        private TabPage[] m_TabQam;
        private TabPage[] m_TabDvbc;
        private OfdmStatus ofdmStatusComponent;
        private TabPage tbCalibration;
        private TabPage tbQa;
        private CalibrationComponent calControl;
        private TabPage tbImpulseResponse;
        private Panel pnlImpulse;
        private Components.ImpulseResponseGraph ImpulseResponse;
        private GroupBox groupBox2;
        private ThresholdBarGraph vwbMargin2;
        private ThresholdBarGraph vwbMer2;
        private ThresholdBarGraph vwbEvm2;
        private Label lblAboutDTAPIServiceDisplay;
        private Label lblAboutDTAPIService;
        private QaComponent qaControl;
        /// <summary>
        /// Public rather than internal, so these dialog fields can also be reached from outside
        /// this assembly.
        /// </summary>
        public SettingsCofdmDialog m_CofdmDialog;
        public SettingsVsbQamDialog m_VsbQamDialog;
      }
}
