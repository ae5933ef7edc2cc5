/*
 * Runs a modal dialog that records a transport stream from a device into a file on a server,
 * limited either by a duration or by a size. Duration and size are kept in step through a
 * packets-per-second rate derived from a bitrate. A background thread fetches that bitrate from
 * the device, or estimates it from the modulation settings, when the form is shown and on each
 * Bitrate click, then applies it on the form's thread through UpdateBitrates and Init.
 * General_TextChanged recomputes packetCount on every edit, using each box's Tag to stop re-entry.
 * Record validates the input, subscribes to the device's progress and status events and starts the
 * recording; RecordComplete undoes this, and closing is refused while isRecording is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// Summary description for RecordPrompt.
    /// </summary>
    public class RecordPrompt : System.Windows.Forms.Form
    {
        /// <summary>
        /// Duration and size are kept in step through PACKETS_PER_SECOND. Sizes are counted in
        /// 188-byte transport stream packets and shown in MB of 1024 × 1024 bytes.
        /// </summary>
        private const long MIN_PACKETS = 0;
        private const long DEFAULT_PACKETS = 128941;
        /// <summary>
        /// UpdateBitrates replaces this with the number of packets in MAX_TIME at the current
        /// bitrate.
        /// </summary>
        private long MAX_PACKETS = 1114033416;
        /// <summary>
        /// One second under a day keeps TimeSpan.Days at zero. The hours field and the hh:mm:ss
        /// label then show the whole duration.
        /// </summary>
        private const int MAX_TIME = (1 * 60 * 60 * 24) - 1;//23:59:59
        /// <summary>
        /// Fixed bitrates in bits per second, picked by modulation type in GetConstantBitrate.
        /// Index 0 is also the result for every case that can't be estimated.
        /// </summary>
        private static readonly int[] BIT_RATES = new int[] { 19392658, 26970360, 38810700 };

        /// <summary>
        /// This is zero until UpdateBitrates runs. Until then, time mode yields zero packets.
        /// </summary>
        private double PACKETS_PER_SECOND;
        /// <summary>
        /// Passed in by the constructor. It answers the file-exists check before recording and is
        /// handed to the remote folder browser.
        /// </summary>
        private Solvelix.Products.VelnoTra.Settings.RemoteTypes remoteIO;
        #region IDs for the controls on the form

        /// <summary>
        /// Choose which quantity the user types. The other is derived and shown in a read-only
        /// label.
        /// </summary>
        private System.Windows.Forms.RadioButton optTime;
        private System.Windows.Forms.RadioButton optSize;

        /// <summary>
        /// The three time fields hold at most two characters each. General_TextChanged rewrites
        /// them in normalised form, so 90 minutes becomes 1 hour 30.
        /// </summary>
        private System.Windows.Forms.TextBox txtHours;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.TextBox txtSec;
        /// <summary>
        /// Size in MB. It is hidden in time mode but still kept current, so switching modes shows a
        /// matching value.
        /// </summary>
        private System.Windows.Forms.TextBox txtSize;

        /// <summary>
        /// Only one of these is enabled at a time; ButtonStateRecord swaps them when recording
        /// starts or ends.
        /// </summary>
        private System.Windows.Forms.Button cmdRecord;
        private System.Windows.Forms.Button cmdStop;
        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Driven by device progress events through SetProgressBarPosition, and reset to 0 by
        /// RecordComplete.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.StatusBar statusBar1;
        /// <summary>
        /// Directory on the server. It is read and written through RecordPath, which keeps a
        /// trailing backslash on it.
        /// </summary>
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.StatusBarPanel statusPanel;
        private System.Windows.Forms.Button browseButton;
        /// <summary>
        /// Shows the last bitrate applied by ApplyBitrate, in bits per second as the device or
        /// estimate reported it.
        /// </summary>
        private System.Windows.Forms.TextBox txtBitrate;
        private System.Windows.Forms.Button cmdBitRate;
        #endregion
        /// <summary>
        /// A null device makes GetBitrate return 0, so the packet rate and packetCount stay zero.
        /// </summary>
        private Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice rfxDevice;
        #region - VARS -
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// Set by RecordStart and cleared only by RecordComplete. RecordPrompt_Closing cancels any
        /// close while it is true.
        /// </summary>
        private bool isRecording = false;
        /// <summary>
        /// Number of 188-byte packets to record, handed to ExecuteRecord. General_TextChanged,
        /// UpdateBitrates and Init all write it, and Init caps it at MAX_PACKETS.
        /// </summary>
        private long packetCount = 0;
        /// <summary>
        /// Holds the exact delegates added to the device events, so that RecordComplete can remove
        /// the same instances.
        /// </summary>
        private RecordProgressEventHandler recProgServerHanler = null;
        private RecordStatEventHandler recErrServerHanler = null;
        private Solvelix.Products.VelnoTra.Settings.Types.ModulationType modType;
        private Solvelix.Products.VelnoTra.Settings.AdditionalDeviceSettings deviceSettings = null;
        private Solvelix.Products.VelnoTra.Settings.Types.Bandwidth bandwidth;
        #endregion
        #region - CONSTRUCTOR -

        /// <summary>
        /// The controls are built before remoteIO is stored. Nothing uses remoteIO until a button
        /// is clicked, so this order is harmless.
        /// </summary>
        public RecordPrompt(Solvelix.Products.VelnoTra.Settings.RemoteTypes remoteIO)
        {
            InitializeComponent();
            this.remoteIO = remoteIO;
        }

        #endregion
        #region - DESTRUCTOR -
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region - INITIALIZE -

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordPrompt));
            this.optTime = new System.Windows.Forms.RadioButton();
            this.optSize = new System.Windows.Forms.RadioButton();
            this.txtHours = new System.Windows.Forms.TextBox();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.txtSec = new System.Windows.Forms.TextBox();
            this.txtSize = new System.Windows.Forms.TextBox();
            this.cmdRecord = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cmdStop = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdBitRate = new System.Windows.Forms.Button();
            this.txtBitrate = new System.Windows.Forms.TextBox();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statusPanel = new System.Windows.Forms.StatusBarPanel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // optTime
            // 
            this.optTime.ForeColor = System.Drawing.Color.Black;
            this.optTime.Location = new System.Drawing.Point(8, 16);
            this.optTime.Name = "optTime";
            this.optTime.Size = new System.Drawing.Size(48, 16);
            this.optTime.TabIndex = 4;
            this.optTime.Text = "Time";
            this.optTime.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // optSize
            // 
            this.optSize.ForeColor = System.Drawing.Color.Black;
            this.optSize.Location = new System.Drawing.Point(8, 48);
            this.optSize.Name = "optSize";
            this.optSize.Size = new System.Drawing.Size(56, 16);
            this.optSize.TabIndex = 5;
            this.optSize.Text = "Size";
            this.optSize.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            // 
            // txtHours
            // 
            this.txtHours.ForeColor = System.Drawing.Color.Black;
            this.txtHours.Location = new System.Drawing.Point(72, 16);
            this.txtHours.MaxLength = 2;
            this.txtHours.Name = "txtHours";
            this.txtHours.Size = new System.Drawing.Size(24, 20);
            this.txtHours.TabIndex = 6;
            this.txtHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtHours.TextChanged += new System.EventHandler(this.General_TextChanged);
            // 
            // txtMin
            // 
            this.txtMin.ForeColor = System.Drawing.Color.Black;
            this.txtMin.Location = new System.Drawing.Point(96, 16);
            this.txtMin.MaxLength = 2;
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(24, 20);
            this.txtMin.TabIndex = 7;
            this.txtMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMin.TextChanged += new System.EventHandler(this.General_TextChanged);
            // 
            // txtSec
            // 
            this.txtSec.ForeColor = System.Drawing.Color.Black;
            this.txtSec.Location = new System.Drawing.Point(120, 16);
            this.txtSec.MaxLength = 2;
            this.txtSec.Name = "txtSec";
            this.txtSec.Size = new System.Drawing.Size(24, 20);
            this.txtSec.TabIndex = 8;
            this.txtSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSec.TextChanged += new System.EventHandler(this.General_TextChanged);
            // 
            // txtSize
            // 
            this.txtSize.ForeColor = System.Drawing.Color.Black;
            this.txtSize.Location = new System.Drawing.Point(72, 48);
            this.txtSize.MaxLength = 10;
            this.txtSize.Name = "txtSize";
            this.txtSize.Size = new System.Drawing.Size(72, 20);
            this.txtSize.TabIndex = 9;
            this.txtSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSize.TextChanged += new System.EventHandler(this.General_TextChanged);
            // 
            // cmdRecord
            // 
            this.cmdRecord.BackColor = System.Drawing.SystemColors.Control;
            this.cmdRecord.ForeColor = System.Drawing.Color.Black;
            this.cmdRecord.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdRecord.ImageIndex = 0;
            this.cmdRecord.ImageList = this.imageList1;
            this.cmdRecord.Location = new System.Drawing.Point(16, 224);
            this.cmdRecord.Name = "cmdRecord";
            this.cmdRecord.Size = new System.Drawing.Size(75, 23);
            this.cmdRecord.TabIndex = 10;
            this.cmdRecord.Text = "Record";
            this.cmdRecord.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdRecord.UseVisualStyleBackColor = false;
            this.cmdRecord.Click += new System.EventHandler(this.cmdRecord_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Black;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // cmdStop
            // 
            this.cmdStop.BackColor = System.Drawing.SystemColors.Control;
            this.cmdStop.Enabled = false;
            this.cmdStop.ForeColor = System.Drawing.Color.Black;
            this.cmdStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdStop.ImageIndex = 1;
            this.cmdStop.ImageList = this.imageList1;
            this.cmdStop.Location = new System.Drawing.Point(16, 256);
            this.cmdStop.Name = "cmdStop";
            this.cmdStop.Size = new System.Drawing.Size(75, 23);
            this.cmdStop.TabIndex = 11;
            this.cmdStop.Text = "Stop";
            this.cmdStop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdStop.UseVisualStyleBackColor = false;
            this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(152, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.TabIndex = 10;
            this.label1.Text = "HH:MM:SS";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFileName
            // 
            this.txtFileName.ForeColor = System.Drawing.Color.Black;
            this.txtFileName.Location = new System.Drawing.Point(8, 80);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(328, 20);
            this.txtFileName.TabIndex = 2;
            this.txtFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFileName_KeyDown);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(152, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 20);
            this.label2.TabIndex = 12;
            this.label2.Text = "MB";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSize
            // 
            this.lblSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSize.ForeColor = System.Drawing.Color.Black;
            this.lblSize.Location = new System.Drawing.Point(72, 48);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(72, 20);
            this.lblSize.TabIndex = 14;
            this.lblSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTime
            // 
            this.lblTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTime.ForeColor = System.Drawing.Color.Black;
            this.lblTime.Location = new System.Drawing.Point(72, 16);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(72, 20);
            this.lblTime.TabIndex = 15;
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 17;
            this.label3.Text = "File Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(112, 240);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(264, 24);
            this.progressBar.TabIndex = 18;
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(8, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(216, 16);
            this.label6.TabIndex = 25;
            this.label6.Text = "Path  (On the Server):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pathTextBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtFileName);
            this.groupBox1.Controls.Add(this.browseButton);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(376, 112);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Record Location";
            // 
            // pathTextBox
            // 
            this.pathTextBox.ForeColor = System.Drawing.Color.Black;
            this.pathTextBox.Location = new System.Drawing.Point(8, 32);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(328, 20);
            this.pathTextBox.TabIndex = 28;
            this.pathTextBox.TabStop = false;
            // 
            // browseButton
            // 
            this.browseButton.BackColor = System.Drawing.SystemColors.Control;
            this.browseButton.ForeColor = System.Drawing.Color.Black;
            this.browseButton.Location = new System.Drawing.Point(344, 32);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(24, 23);
            this.browseButton.TabIndex = 1;
            this.browseButton.Text = "...";
            this.browseButton.UseVisualStyleBackColor = false;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdBitRate);
            this.groupBox2.Controls.Add(this.txtBitrate);
            this.groupBox2.Controls.Add(this.optSize);
            this.groupBox2.Controls.Add(this.txtSize);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.txtHours);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.lblSize);
            this.groupBox2.Controls.Add(this.txtMin);
            this.groupBox2.Controls.Add(this.txtSec);
            this.groupBox2.Controls.Add(this.optTime);
            this.groupBox2.Controls.Add(this.lblTime);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(8, 128);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(376, 80);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Settings";
            // 
            // cmdBitRate
            // 
            this.cmdBitRate.BackColor = System.Drawing.SystemColors.Control;
            this.cmdBitRate.Enabled = true;
            this.cmdBitRate.ForeColor = System.Drawing.Color.Black;
            this.cmdBitRate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdBitRate.Location = new System.Drawing.Point(248, 15);
            this.cmdBitRate.Name = "cmdBitRate";
            this.cmdBitRate.Size = new System.Drawing.Size(88, 23);
            this.cmdBitRate.TabIndex = 28;
            this.cmdBitRate.Text = "Bitrate";
            this.cmdBitRate.UseVisualStyleBackColor = false;
            this.cmdBitRate.Click += new System.EventHandler(this.cmdBitrate_Click);
            // 
            // txtBitrate
            // 
            this.txtBitrate.ForeColor = System.Drawing.Color.Black;
            this.txtBitrate.Location = new System.Drawing.Point(248, 49);
            this.txtBitrate.MaxLength = 10;
            this.txtBitrate.Name = "txtBitrate";
            this.txtBitrate.ReadOnly = true;
            this.txtBitrate.Size = new System.Drawing.Size(88, 20);
            this.txtBitrate.TabIndex = 16;
            this.txtBitrate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 289);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusPanel});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(394, 22);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 27;
            this.statusBar1.Text = "statusBar1";
            // 
            // statusPanel
            // 
            this.statusPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Text = "Status:";
            this.statusPanel.Width = 394;
            // 
            // RecordPrompt
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(394, 311);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cmdStop);
            this.Controls.Add(this.cmdRecord);
            this.Controls.Add(this.groupBox2);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecordPrompt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Record";
            this.Load += new System.EventHandler(this.RecordPrompt_Load);
            this.Shown += new System.EventHandler(this.RecordPrompt_Shown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RecordPrompt_Closing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPanel)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
        #region - PROPERTIES -
        /// <summary>
        /// store the unit to record
        /// </summary>
        public Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice RecordingDevice
        {
            get { return this.rfxDevice; }
            set { this.rfxDevice = value; }
        }

        /// <summary>
        /// ModType, DeviceSettings and Bandwidth are read only by the bitrate estimate in
        /// GetConstantBitrate.
        /// </summary>
        public Solvelix.Products.VelnoTra.Settings.Types.ModulationType ModType
        {
            get { return modType; }
            set { modType = value; }
        }

        public Solvelix.Products.VelnoTra.Settings.AdditionalDeviceSettings DeviceSettings
        {
            get { return deviceSettings; }
            set { deviceSettings = value; }
        }

        public Solvelix.Products.VelnoTra.Settings.Types.Bandwidth Bandwidth
        {
            get { return bandwidth; }
            set { bandwidth = value; }
        }
        #endregion
        #region - PUBLIC METHODS -
        /// <summary>
        /// This reads and writes text boxes, so it must run on the form's thread. ApplyBitrate
        /// calls it there through BeginInvoke.
        /// </summary>
        public void UpdateBitrates(int bitRate)
        {
            // Dividing by 8.0 keeps the fraction, so bitrates that aren't multiples of 8 still
            // give an exact byte rate.
            double bytesPerSecond = bitRate / 8.0;
            int totalSeconds = 0;

            // A transport stream packet is 188 bytes. For example, 18800000 bit/s is 2350000
            // bytes/s, which is 12500 packets/s. MAX_PACKETS is then 12500 × 86399 = 1079987500.
            PACKETS_PER_SECOND = bytesPerSecond / 188;
            // The cast truncates, so MAX_PACKETS never exceeds the packets that fit in MAX_TIME.
            MAX_PACKETS = (long)(PACKETS_PER_SECOND * MAX_TIME);
            // The packet count is rebuilt from the current time fields, so the entered duration is
            // kept and the size follows the new bitrate. A bitrate of zero makes the rate, the
            // limit and the count all zero.
            totalSeconds = GetSecondsTotal();
            packetCount = (long)(PACKETS_PER_SECOND * totalSeconds);

            // Init then clamps packetCount and rewrites the labels and all four text boxes to
            // match the new rate.
            this.Init(); // Call initilization.
        }

        #endregion
        #region - PRIVATE METHODS -
        /// <summary>
        /// This reads the time fields whatever mode is checked. In size mode those fields hold the
        /// duration derived from the size, so the result still matches what is shown.
        /// </summary>
        private int GetSecondsTotal()
        {
            int totalSeconds = 0;

            // Normalising each field first lets the Parse calls below read plain numbers. A
            // rewrite raises TextChanged, so General_TextChanged may run from inside these calls.
            RecordPrompt.IsValidNumber(txtHours);
            RecordPrompt.IsValidNumber(txtMin);
            RecordPrompt.IsValidNumber(txtSec);
            // Any field that isn't a number has already been reset to "0". For example, 1, 30 and
            // 5 give 3600 + 1800 + 5 = 5405 seconds, capped at MAX_TIME.
            double seconds = double.Parse(txtHours.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) * 60 * 60 +
                           double.Parse(txtMin.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) * 60 +
                           double.Parse(txtSec.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
            // Fractional input, such as 1.5 seconds, is truncated by the int cast.
            totalSeconds = (seconds > MAX_TIME) ? MAX_TIME : (int)seconds;

            return totalSeconds;
        }

        /// <summary>
        /// This estimates a bitrate from the modulation settings when the device reports none.
        /// Unmatched modulation types and a missing DVB-T settings object fall back to
        /// BIT_RATES[0].
        /// </summary>
        private int GetConstantBitrate()
        {
            // Each DVB-S variant maps directly to one table entry. Only COFDM is computed from its
            // settings.
            int bitrate = 0;

            if (this.modType == Solvelix.Products.VelnoTra.Settings.Types.ModulationType.DVBS)
            {
                bitrate = BIT_RATES[0];
            }
            else if (this.modType == Solvelix.Products.VelnoTra.Settings.Types.ModulationType.DVBS2)
            {
                bitrate = BIT_RATES[1];
            }
            else if (this.modType == Solvelix.Products.VelnoTra.Settings.Types.ModulationType.DVBS2_S3)
            {
                bitrate = BIT_RATES[2];
            }
            else if (this.ModType == Solvelix.Products.VelnoTra.Settings.Types.ModulationType.COFDM)
            {
                // The as cast yields null for any other settings type, which leads to the
                // BIT_RATES[0] branch below.
                Board1077AdditionalDeviceSettings settings = this.deviceSettings as Board1077AdditionalDeviceSettings;

                int bandwidthFactor = 0;
                int constellationFactor = 0;
                double codeRateFactor = 0.0;
                double guardFactor = 0.0;

                if (settings != null)
                {
                    // The bandwidth is taken in Hz. Any other bandwidth value leaves the factor at
                    // zero.
                    if (this.bandwidth == Solvelix.Products.VelnoTra.Settings.Types.Bandwidth._8MHz)
                        bandwidthFactor = 8000000;
                    else if (this.bandwidth == Solvelix.Products.VelnoTra.Settings.Types.Bandwidth._7MHz)
                        bandwidthFactor = 7000000;
                    else if (this.bandwidth == Solvelix.Products.VelnoTra.Settings.Types.Bandwidth._6MHz)
                        bandwidthFactor = 6000000;

                    // Bits carried per symbol: 2 for QPSK, 4 for 16-QAM and 6 for 64-QAM.
                    if (settings.Constellation == Solvelix.Products.VelnoTra.Settings.Types.Constellation.QPSK)
                        constellationFactor = 2;
                    else if (settings.Constellation == Solvelix.Products.VelnoTra.Settings.Types.Constellation.QAM16)
                        constellationFactor = 4;
                    else if (settings.Constellation == Solvelix.Products.VelnoTra.Settings.Types.Constellation.QAM64)
                        constellationFactor = 6;

                    // The fraction of coded bits that carry payload.
                    if (settings.CodeRate == Solvelix.Products.VelnoTra.Settings.Types.Coderate.Rate1_2)
                        codeRateFactor = 1.0 / 2.0;
                    else if (settings.CodeRate == Solvelix.Products.VelnoTra.Settings.Types.Coderate.Rate2_3)
                        codeRateFactor = 2.0 / 3.0;
                    else if (settings.CodeRate == Solvelix.Products.VelnoTra.Settings.Types.Coderate.Rate3_4)
                        codeRateFactor = 3.0 / 4.0;
                    else if (settings.CodeRate == Solvelix.Products.VelnoTra.Settings.Types.Coderate.Rate5_6)
                        codeRateFactor = 5.0 / 6.0;
                    else if (settings.CodeRate == Solvelix.Products.VelnoTra.Settings.Types.Coderate.Rate7_8)
                        codeRateFactor = 7.0 / 8.0;

                    // The useful share of each symbol once the guard interval is added, as
                    // 32/(32+k). For example, a guard of 1/4 gives 32/40 = 0.8.
                    if (settings.GuardInterval == Solvelix.Products.VelnoTra.Settings.Types.Guard.Div1_32)
                        guardFactor = 32.0 / (32.0 + 1.0);
                    else if (settings.GuardInterval == Solvelix.Products.VelnoTra.Settings.Types.Guard.Div1_16)
                        guardFactor = 32.0 / (32.0 + 2.0);
                    else if (settings.GuardInterval == Solvelix.Products.VelnoTra.Settings.Types.Guard.Div1_8)
                        guardFactor = 32.0 / (32.0 + 4.0);
                    else if (settings.GuardInterval == Solvelix.Products.VelnoTra.Settings.Types.Guard.Div1_4)
                        guardFactor = 32.0 / (32.0 + 8.0);

                    // Any setting that matches no branch leaves its factor at zero, which makes
                    // the product zero and selects the fallback. For example, EIGHT, QPSK,
                    // ONE_HALF and ONE_EIGHTH give (int)(0.7775735294117647 × 8000000 × 2 × 0.5 ×
                    // 32/33) = 6032085.
                    bitrate = (int)(0.7775735294117647 * bandwidthFactor * constellationFactor * codeRateFactor * guardFactor);
                    // A zero product means at least one setting matched no branch, so the table
                    // value is used instead of a zero rate.
                    if (bitrate == 0)
                    {
                        bitrate = BIT_RATES[0];
                    }
                }
                else
                {
                    // No COFDM settings object was supplied.
                    bitrate = BIT_RATES[0];
                }
            }
            else
            {
                // Any modulation type not tested above ends here.
                bitrate = BIT_RATES[0];
            }

            return bitrate;
        }

        /// <summary>
        /// Empty or non-numeric text is replaced with "0" so that the later parse has a number to
        /// read.
        /// </summary>
        private static void IsValidNumber(TextBox field)
        {
            try
            {
                double temp;
                // The parsed value is discarded. Only success or failure matters here.
                bool result = double.TryParse(field.Text, out temp);
                if (result == false)
                {
                    // Setting Text raises TextChanged on that box, so General_TextChanged runs
                    // again before this returns.
                    field.Text = "0";
                }
            }
            catch (ArgumentException)
            {
                field.Text = "0";
            }
        }

        #endregion
        #region - METHODS -
        /// <summary>
        /// The setter adds the trailing backslash too, so RecordPath + file name always forms a
        /// path under the chosen directory.
        /// </summary>
        public string RecordPath
        {
            get
            {
                // The getter writes the trailing backslash back into the text box, so the returned
                // path always ends in one.
                if (pathTextBox.Text.EndsWith("\\") == false)
                    pathTextBox.Text += '\\';

                return pathTextBox.Text;
            }
            set
            {
                if (value.EndsWith("\\") == false)
                    value += '\\';
                pathTextBox.Text = value;
            }
        }

        /// <summary>
        /// Each part is padded to two digits. For example, 5405 seconds shows as 01:30:05.
        /// </summary>
        private void SetTimeLabel(System.TimeSpan value)
        {
            lblTime.Text = value.Hours.ToString("00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) + ":" +
                value.Minutes.ToString("00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) + ":" +
                value.Seconds.ToString("00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
        }

        /// <summary>
        /// The MB value is returned so that callers write the same number into txtSize and its Tag.
        /// </summary>
        private double SetSizeLabel(long value)
        {
            // For example, 1000000 packets × 188 bytes / 1048576 is shown as 179.29.
            double mb = (double)value * 188 / 1024 / 1024;
            lblSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
            return mb;
        }
        #endregion
        #region - EVENT HANDLERS -

        /// <summary>
        /// This is wired to all four text boxes and is also called directly from Load. It acts on
        /// whichever mode is checked, not on which box changed, so a rewrite of a hidden box just
        /// recomputes the same values.
        /// </summary>
        private void General_TextChanged(object sender, System.EventArgs e)
        {
            double temp = 0.0;
            double totalSeconds = 0;
            long total;

            // Time is the source of truth here. packetCount follows the entered duration.
            if (optTime.Checked)
            {
                RecordPrompt.IsValidNumber(txtHours);
                RecordPrompt.IsValidNumber(txtMin);
                RecordPrompt.IsValidNumber(txtSec);

                // Empty Tags on the first call mean that all three branches below write their
                // fields, which fills every box.
                totalSeconds = double.Parse(txtHours.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) * 60.0 * 60.0 +
                    double.Parse(txtMin.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) * 60.0 +
                    double.Parse(txtSec.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                // Time mode: the fields may hold out-of-range parts such as 90 minutes. These are
                // summed to seconds, clamped to MAX_TIME, and then written back normalised through
                // the TimeSpan, so 0:90:0 becomes 1:30:0.
                total = ((long)totalSeconds > MAX_TIME) ? MAX_TIME : (long)totalSeconds;

                // For some weird reason, text was being updated too often which
                // caused an infinte loop (check is in place now to only update
                // on new values).
                packetCount = (long)Math.Round(total * PACKETS_PER_SECOND);

                // The total is capped at MAX_TIME (86399), so the int cast can't overflow and Days
                // stays zero.
                System.TimeSpan time = new System.TimeSpan(0, 0, (int)total);

                // lblTime is hidden in time mode, but it is kept current so switching to size mode
                // shows the right duration at once.
                SetTimeLabel(time);
                double mb = SetSizeLabel(packetCount);

                // The Tag holds the last value this handler wrote to a field. Text is rewritten
                // only when the computed value differs from that Tag, because setting Text raises
                // TextChanged again and re-enters this handler. The caret position is saved and
                // restored around each write so typing isn't disturbed.
                if (txtSec.Tag == null || time.Seconds != (int)txtSec.Tag)
                {
                    int selStart = txtSec.SelectionStart;
                    txtSec.Tag = time.Seconds;
                    txtSec.Text = time.Seconds.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    txtSec.SelectionStart = selStart;
                    // The size box is refreshed alongside any time field that changed, so it
                    // always shows the size for the current duration.
                    txtSize.Tag = mb;
                    txtSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                }

                if (txtMin.Tag == null || time.Minutes != (int)txtMin.Tag)
                {
                    int selStart = txtMin.SelectionStart;
                    txtMin.Tag = time.Minutes;
                    txtMin.Text = time.Minutes.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    txtMin.SelectionStart = selStart;
                    txtSize.Tag = mb;
                    txtSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                }

                if (txtHours.Tag == null || time.Hours != (int)txtHours.Tag)
                {
                    int selStart = txtHours.SelectionStart;
                    txtHours.Tag = time.Hours;
                    txtHours.Text = time.Hours.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    txtHours.SelectionStart = selStart;
                    txtSize.Tag = mb;
                    txtSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                }
            }
            else if (optSize.Checked)
            {
                // Size is the source of truth here. Duration follows from the rate.
                RecordPrompt.IsValidNumber(txtSize);

                // Size mode: megabytes are converted to packets, with the fraction dropped. For
                // example, 100 MB is 104857600 / 188 = 557753 packets. The count is capped at
                // MAX_PACKETS and the duration is derived from the rate.
                temp = double.Parse(txtSize.Text, Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture) * 1024.0 * 1024.0 / 188.0;
                // The cast truncates the fraction before the cap is applied.
                packetCount = (long)temp >= MAX_PACKETS ? MAX_PACKETS : (long)temp;

                // Time label
                System.TimeSpan time = new System.TimeSpan(0, 0, (int)Math.Round(packetCount / PACKETS_PER_SECOND));

                // The duration for the label is derived above from the rate. For example, 557753
                // packets at 12500 packets/s is 44.62 s, which rounds to 00:00:45.
                SetTimeLabel(time);
                double mb = SetSizeLabel(packetCount);

                // Typing 100 gives 557753 packets, which is 99.99996 MB, and that is written as
                // "100.00". The nested TextChanged parses 100.00, gets the same packetCount and
                // MB, matches the Tag, and stops.
                if (txtSize.Tag == null || mb != (double)txtSize.Tag)
                {
                    int selStart = txtSize.SelectionStart;
                    txtSize.Tag = mb;
                    txtSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    // Only the size caret is restored, because the time boxes are hidden in this
                    // mode.
                    txtSize.SelectionStart = selStart;
                    txtHours.Tag = time.Hours;
                    txtHours.Text = time.Hours.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    txtMin.Tag = time.Minutes;
                    txtMin.Text = time.Minutes.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    txtSec.Tag = time.Seconds;
                    txtSec.Text = time.Seconds.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                    txtSize.Tag = mb;
                    txtSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
                }
            }
        }

        /// <summary>
        /// This runs for both radio buttons whenever either changes, and only switches visibility.
        /// Each label sits at the same position as the text boxes it stands in for: lblTime over
        /// the time fields and lblSize over txtSize.
        /// </summary>
        private void CheckedChanged(object sender, System.EventArgs e)
        {
            if (optTime.Checked == true)
            {
                txtHours.Visible = true;
                txtMin.Visible = true;
                txtSec.Visible = true;
                txtSize.Visible = false;

                lblTime.Visible = false;
                lblSize.Visible = true;
            }
            else if (optSize.Checked == true)
            {
                txtHours.Visible = false;
                txtMin.Visible = false;
                txtSec.Visible = false;
                txtSize.Visible = true;

                lblTime.Visible = true;
                lblSize.Visible = false;
            }
        }

        /// <summary>
        /// Load happens before Shown, so these fields are filled while the rate is still zero and
        /// packetCount is 0. The bitrate thread starts only afterwards, from RecordPrompt_Shown.
        /// </summary>
        private void RecordPrompt_Load(object sender, System.EventArgs e)
        {
            // The explicit calls set field visibility and fill every field from empty Tags, so the
            // first display is consistent.
            optTime.Checked = true;
            CheckedChanged(this, System.EventArgs.Empty);
            General_TextChanged(null, System.EventArgs.Empty);
            // Status text starts as Ready. It changes only when recording starts or completes.
            statusPanel.Text = "Status: Ready";
        }

        /// <summary>
        /// Time is derived from packets here, the reverse of time mode. Each Text write re-enters
        /// General_TextChanged, which in time mode recomputes packetCount from the fields just
        /// written.
        /// </summary>
        private void Init()
        {
            // For example, 1079987500 packets at 12500 packets/s rounds to 86399 s, which is
            // 23:59:59.
            packetCount = packetCount >= MAX_PACKETS ? MAX_PACKETS : packetCount;
            System.TimeSpan time = new System.TimeSpan(0, 0, (int)Math.Round(packetCount / PACKETS_PER_SECOND));

            SetTimeLabel(time);
            double mb = SetSizeLabel(packetCount);
            // Each Tag is set before its Text, so the comparisons in General_TextChanged, which
            // run as each Text changes, see the new value.
            txtHours.Tag = time.Hours;
            txtHours.Text = time.Hours.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
            txtMin.Tag = time.Minutes;
            txtMin.Text = time.Minutes.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
            txtSec.Tag = time.Seconds;
            txtSec.Text = time.Seconds.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
            txtSize.Tag = mb;
            txtSize.Text = mb.ToString("0.00", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture);
        }

        /// <summary>
        /// The checks run in order and the first failure shows its message and stops. Lock comes
        /// first, then the file name, the UDP case, the path, the size, and finally the length and
        /// overwrite checks.
        /// </summary>
        private void cmdRecord_Click(object sender, System.EventArgs e)
        {
            // The lock check applies only when a device is set.
            if (this.rfxDevice != null &&
                this.rfxDevice.IsLocked != Solvelix.Products.VelnoTra.Settings.Types.LockMode.Locked)
            {
                MessageBox.Show("Please lock to a signal before a record.", "No Lock");
            }
            else if (txtFileName.Text.Length == 0)
            {
                MessageBox.Show("Please enter a filename", "No file name");
            }
            else if (txtFileName.Text.ToUpper().StartsWith("UDP,"))
            {
                // A name starting with "UDP," skips the path, size, extension and overwrite checks
                // and is recorded with a packet count of 0.
                if (this.rfxDevice == null)
                {
                    MessageBox.Show("No recording device is available.", "No device");
                }
                else
                {
                    this.RecordStart(txtFileName.Text, 0);
                }
            }
            else if (RecordPath == null || RecordPath.Length == 0)
            {
                MessageBox.Show("Please enter a path", "No path");
            }
            else if (packetCount <= 0)
            {
                // packetCount stays zero until a nonzero bitrate has been applied, so a file
                // recording cannot start before then.
                MessageBox.Show("Please choose a length/size to record", "No recording size specified");
            }
            else
            {
                // The extension is added to the text box itself, so the name the user sees matches
                // the file that is written.
                if (!(txtFileName.Text.ToLower(Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture)
                    .EndsWith(Solvelix.Products.VelnoTra.Settings.Types.RCext)))
                {
                    txtFileName.Text += Solvelix.Products.VelnoTra.Settings.Types.RCext;
                }
                // RecordPath always ends with a backslash, so plain concatenation joins the
                // directory and the name.
                string fullFilename = RecordPath + txtFileName.Text;

                // Over-long names are refused here, before any call reaches the server.
                if (fullFilename.Length > 260)
                {
                    MessageBox.Show("The filename you have selected is too long, please limit the entire name and path to less than 260 charactors", "File name/path too long");
                }
                else
                {
                    // The existence check runs on the server through remoteIO, because the path
                    // names a location there.
                    if (this.remoteIO.FileExists(fullFilename))
                    {

                        DialogResult result = MessageBox.Show(this, "A file already exists in the specified directory with this name.\n Overwrite the file?", "File Already Exists", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        if (result == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                    // This passes the packet count the fields currently show, capped by
                    // MAX_PACKETS.
                    this.RecordStart(fullFilename, packetCount);
                }
            }
        }

        /// <summary>
        /// Callers outside the form can end a recording without reaching the device directly.
        /// </summary>
        public void StopRecording()
        {
            // PerformClick goes through the Stop button. It therefore acts only while that button
            // is enabled, which is during a recording.
            this.cmdStop.PerformClick();
        }

        /// <summary>
        /// Stop is first sent to the device when one is set; the form then finishes as Done.
        /// </summary>
        private void cmdStop_Click(object sender, System.EventArgs e)
        {
            if (this.rfxDevice != null)
            {
                this.rfxDevice.ExecuteStop();
            }
            // A user stop is reported as Done, without waiting for a status event from the
            // device.
            this.RecordComplete(Common.DemodRecordStatus.Done);
        }

        /// <summary>
        /// Only top-level controls are visited. Disabling a group box also disables every control
        /// inside it, and the progress and status bars are disabled as well.
        /// </summary>
        private void ButtonStateRecord(bool value)
        {
            // Set record buttons
            foreach (Control x in this.Controls)
            {
                x.Enabled = (!value);
            }

            this.cmdRecord.Enabled = (!value);
            // This must come after the loop. The Stop button is one of this.Controls, so the loop
            // has just disabled it along with everything else.
            this.cmdStop.Enabled = (value);
        }

        /// <summary>
        /// The packetCount parameter hides the field of the same name. UDP starts pass 0 here,
        /// whatever the field holds.
        /// </summary>
        private void RecordStart(string filename, long packetCount)
        {
            this.isRecording = true;

            // The form's handler is wrapped, and it is the wrapper's ServerEventHandler that the
            // device sees.
            RecordProgressEventWrapper progressWrapper = new RecordProgressEventWrapper(
                new RecordProgressEventHandler(this.rfxDevice_RecProgHandler));
            // The delegates are kept in fields so that RecordComplete can unsubscribe the same
            // instances. Both subscriptions are made before ExecuteRecord, so events raised once
            // recording starts reach the form.
            this.recProgServerHanler = new RecordProgressEventHandler(progressWrapper.ServerEventHandler);
            this.rfxDevice.RecProgHandler += this.recProgServerHanler;

            RecordStatEventWrapper statWrapper = new RecordStatEventWrapper(
                new RecordStatEventHandler(this.rfxDevice_RecErrHandler));
            this.recErrServerHanler = new RecordStatEventHandler(statWrapper.ServerEventHandler);
            this.rfxDevice.RecStatHandler += this.recErrServerHanler;

            this.statusPanel.Text = "Status: Recording";
            // The controls are locked before ExecuteRecord, so no second click can start another
            // recording meanwhile.
            this.ButtonStateRecord(true);

            bool result = false;
            // UDP targets are upper-cased before they are sent; file paths keep their case.
            if (filename.ToUpper().StartsWith("UDP,"))
            {
                result = this.rfxDevice.ExecuteRecord(filename.ToUpper(), packetCount);
            }
            else
            {
                result = this.rfxDevice.ExecuteRecord(filename, packetCount);
            }
            if (result == false)
            {
                // A failed start goes through the same completion path. That path unsubscribes,
                // re-enables the controls and clears isRecording.
                this.RecordComplete(Common.DemodRecordStatus.CouldNotCreateFile);
            }
        }

        /// <summary>
        /// Lets a status event post RecordComplete to the form's thread through BeginInvoke.
        /// </summary>
        private delegate void RecordCompleteHandler(Common.DemodRecordStatus value);

        /// <summary>
        /// This is reached from the Stop button, from a device status event and from a failed
        /// start. Each path unlocks the controls, drops both subscriptions and clears isRecording.
        /// </summary>
        private void RecordComplete(Common.DemodRecordStatus value)
        {
            this.ButtonStateRecord(false);

            this.rfxDevice.RecStatHandler -= this.recErrServerHanler;
            this.rfxDevice.RecProgHandler -= this.recProgServerHanler;

            // The status bar shows the enum's description text, not its name.
            this.statusPanel.Text = "Status: " + Tools.GetEnumDescription(value);
            // The bar is emptied so a new recording starts from zero.
            this.progressBar.Value = 0;
            // Clearing isRecording is what allows the form to close again.
            this.isRecording = false;
        }

        /// <summary>
        /// Posting through BeginInvoke lets this handler be raised on any thread while the bar is
        /// updated only on the form's thread.
        /// </summary>
        private void rfxDevice_RecProgHandler(object sender, Common.RecordProgressEventArgs e)
        {
            SetProgressBarPositionHandler recProg = new SetProgressBarPositionHandler(this.SetProgressBarPosition);
            // BeginInvoke queues the update onto the form's thread without blocking the caller.
            this.BeginInvoke(recProg, new object[] { e.RecordProgress });
        }

        private delegate void SetProgressBarPositionHandler(int value);

        /// <summary>
        /// The device's progress is a percentage, and the bar keeps its default 0..100 range.
        /// </summary>
        private void SetProgressBarPosition(int value)
        {
            // ProgressBar throws ArgumentOutOfRangeException for a Value outside Minimum..Maximum,
            // which default to 0..100. Out-of-range progress is therefore clamped first.
            if (value < 0)
            {
                value = 0;
            }
            else if (value > 100)
            {
                value = 100;
            }
            this.progressBar.Value = value;
        }

        /// <summary>
        /// Any status event, not only an error, finishes the recording through RecordComplete.
        /// </summary>
        private void rfxDevice_RecErrHandler(object sender, Common.RecordStatEventArgs e)
        {
            RecordCompleteHandler recordComplete = new RecordCompleteHandler(this.RecordComplete);
            // A status event ends the recording. The status is cast to DemodRecordStatus and shown
            // through its enum description.
            this.BeginInvoke(recordComplete, new object[] { (Common.DemodRecordStatus)e.RecordStat });
        }

        /// <summary>
        /// Any close request is cancelled until RecordComplete has cleared isRecording.
        /// </summary>
        private void RecordPrompt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.isRecording == true)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only a bare Enter matches. With a modifier held, KeyData differs and the key is passed
        /// on.
        /// </summary>
        private void txtFileName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter in the file name starts recording instead of reaching the form. Handled stops
            // further processing of the key.
            if (e.KeyData == Keys.Return)
            {
                e.Handled = true;
                this.cmdRecord_Click(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The browser uses the same remoteIO, so it lists folders on the server rather than on
        /// this machine.
        /// </summary>
        private void browseButton_Click(object sender, System.EventArgs e)
        {
            RemoteFolderBrowserForm f = new RemoteFolderBrowserForm();
            f.RemoteIO = this.remoteIO;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // The chosen path is applied only when the browser closes with OK.
            f.ShowDialog(this);
            // Cancelling the browser leaves the current path unchanged.
            if (f.DialogResult == DialogResult.OK)
            {
                this.RecordPath = f.Path;
            }
        }

        /// <summary>
        /// Lets the user fetch the bitrate again, for example after the signal has changed.
        /// </summary>
        private void cmdBitrate_Click(object sender, System.EventArgs e)
        {
            this.SpawnBitrateThread();
        }

        /// <summary>
        /// Shown comes after Load, so the first bitrate is applied to fields that are already
        /// filled.
        /// </summary>
        private void RecordPrompt_Shown(object sender, System.EventArgs e)
        {
            this.SpawnBitrateThread();
        }

        /// <summary>
        /// Each call starts its own thread. Two quick requests run side by side, and each applies
        /// its result in turn.
        /// </summary>
        private void SpawnBitrateThread()
        {
            // A background thread keeps the device query off the form's thread and won't keep the
            // process alive. It is started both on Shown and from the Bitrate button.
            Thread thread = new Thread(new ThreadStart(this.UpdateBitrate));
            thread.Name = "Update Bitrate Thread";
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// This runs on the background thread. Only the device query happens here; the result is
        /// applied on the form's thread.
        /// </summary>
        private void UpdateBitrate()
        {
            int bitrate = GetBitrate();
            try
            {
                // BeginInvoke throws InvalidOperationException when the form no longer has a
                // window handle.
                this.BeginInvoke(new ApplyBitrateHandler(this.ApplyBitrate), new object[] { bitrate });
            }
            catch (InvalidOperationException)
            {
                // The prompt was closed while the device was asked.
            }
        }

        private delegate void ApplyBitrateHandler(int bitrate);

        /// <summary>
        /// The display is updated first, then the rate, limits and all fields are rebuilt from the
        /// new bitrate.
        /// </summary>
        private void ApplyBitrate(int bitrate)
        {
            this.txtBitrate.Text = bitrate.ToString();
            this.UpdateBitrates(bitrate);
        }

        /// <summary>
        /// This runs on the background thread and reads rfxDevice and the modulation properties as
        /// they stand at that moment.
        /// </summary>
        private int GetBitrate()
        {
            int bitrate = 0;

            // The device's own bitrate is preferred. A reading of zero falls back to the estimate,
            // and with no device the result is 0.
            if (this.rfxDevice != null)
            {
                bitrate = this.rfxDevice.GetBitrate();
                if (bitrate == 0)
                {
                    bitrate = GetConstantBitrate();
                }
            }

            return bitrate;
        }
        #endregion
    }
}
