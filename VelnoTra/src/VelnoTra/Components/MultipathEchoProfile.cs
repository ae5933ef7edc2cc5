/*
 * A WinForms control that shows equalizer echo taps as a bar chart and can write the raw taps to a
 * file. Draw asks the device in rfmDevice to turn the raw taps into x/y rows and a bottom-axis
 * range, then rebuilds the single series from those rows. The Save menu handler only stores a file
 * name and sets saveTaps. The caller's next UpdateRawTaps then has the device write the file.
 * rfmDevice must be assigned before Draw or UpdateRawTaps. Draw catches its own exceptions, but
 * UpdateRawTaps lets them reach the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;
using Steema.TeeChart;
using VelnoTra.Devices;

namespace VelnoTra.Components
{
    /// <summary>
    /// Bar chart of equalizer echo taps, one red bar per point. Its context menu arms a save of the
    /// raw taps for the next update.
    /// </summary>
    [ComVisible(false)]
    public class MultipathEchoProfile : UserControl
    {
        private Steema.TeeChart.TChart tChart2;
        /// <summary>
        /// Passed to every device call here: chart data, grid range and taps file.
        /// </summary>
        private bool isQam = false;
        /// <summary>
        /// Set by the first Draw; until then Clear does nothing.
        /// </summary>
        private bool isDirty = false;

        private ContextMenu cmMEOpts;
        private System.Windows.Forms.ToolStripMenuItem saveTapsToFileToolStripMenuItem;
        /// <summary>
        /// Set only for the span of a write, so a call made during that write returns at once.
        /// </summary>
        private bool savingTaps;
        /// <summary>
        /// Set by the Save dialog and cleared after a successful write.
        /// </summary>
        private bool saveTaps;
        /// <summary>
        /// Holds the last chosen path and is read only when saveTaps is set.
        /// </summary>
        private String strTapsFileName;
        private Bar bar1;

        /// <summary>
        /// Supplies the chart rows and the axis range, and writes the taps file.
        /// </summary>
        private IDevice m_DtuDevice;

        /// <summary>
        /// Axis limits are fixed rather than automatic and start at -6..35. Only changed values are
        /// written.
        /// </summary>
        public void SetGridRange(int min, int max)
        {
            if (this.tChart2.Axes.Bottom.Minimum != min)
            {
                this.tChart2.Axes.Bottom.Minimum = min;
            }

            if (this.tChart2.Axes.Bottom.Maximum != max)
            {
                this.tChart2.Axes.Bottom.Maximum = max;
            }
        }

        public bool IsQam
        {
            get { return isQam; }
            set { isQam = value; }
        }

        public IDevice rfmDevice
        {
            set { this.m_DtuDevice = value; }
            get { return this.m_DtuDevice; }
        }

        public MultipathEchoProfile()
            : base()
        {   // Constructor
            InitializeComponent();

            // Must follow InitializeComponent: SeriesColor reads Series[0], which exists only once
            // bar1 is added.
            this.SeriesColor = Color.Red;

            // Shares its click handler with the designer's saveTapsToFileToolStripMenuItem.
            this.cmMEOpts.MenuItems.Add(new MenuItem(("Save..."),
                                            new EventHandler(this.saveTapsToFileToolStripMenuItem_Click)));
        }   // End of Constructor

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VelnoTra.Components.MultipathEchoProfile));
            this.tChart2 = new Steema.TeeChart.TChart();
            this.bar1 = new Steema.TeeChart.Styles.Bar();
            this.cmMEOpts = new System.Windows.Forms.ContextMenu();
            this.saveTapsToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // tChart2
            // 
            this.tChart2.Aspect.ElevationFloat = 345;
            this.tChart2.Aspect.RotationFloat = 345;
            this.tChart2.Aspect.View3D = false;
            this.tChart2.Axes.Bottom.AutomaticMaximum = false;
            this.tChart2.Axes.Bottom.AutomaticMinimum = false;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.AxisPen)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.AxisPen)).Width = 0;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.Grid)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Bottom.Grid.ZPosition = 0D;
            this.tChart2.Axes.Bottom.Increment = 1;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Labels)).Font.Brush.Color = System.Drawing.Color.White;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Bottom.Labels)).Shadow.Visible = false;
            this.tChart2.Axes.Bottom.Labels.ValueFormat = "0";
            this.tChart2.Axes.Bottom.Maximum = 35;
            this.tChart2.Axes.Bottom.Minimum = -6;
            this.tChart2.Axes.Bottom.MinorGrid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.tChart2.Axes.Bottom.MinorGrid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.MinorTicks)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.tChart2.Axes.Bottom.Title.Caption = "Delay (uS)";
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Title)).Font.Brush.Color = System.Drawing.Color.White;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Bottom.Title)).Lines = new string[] {
        "Delay (uS)"};
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Bottom.Title)).Shadow.Visible = false;
            this.tChart2.Axes.Depth.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Depth.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Depth.Grid.ZPosition = 0D;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Depth.Labels)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Depth.Title)).Shadow.Visible = false;
            this.tChart2.Axes.DepthTop.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.DepthTop.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.DepthTop.Grid.ZPosition = 0D;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.DepthTop.Labels)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.DepthTop.Title)).Shadow.Visible = false;
            this.tChart2.Axes.Left.AutomaticMaximum = false;
            this.tChart2.Axes.Left.AutomaticMinimum = false;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.AxisPen)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.AxisPen)).Width = 1;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.Grid)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Left.Grid.ZPosition = 0D;
            this.tChart2.Axes.Left.Increment = 20;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Labels)).Font.Brush.Color = System.Drawing.Color.White;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Labels)).Font.Size = 9;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Labels)).Font.SizeFloat = 9F;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Left.Labels)).Shadow.Visible = false;
            this.tChart2.Axes.Left.Maximum = 105;
            this.tChart2.Axes.Left.Minimum = 0;
            this.tChart2.Axes.Left.MinorGrid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.tChart2.Axes.Left.MinorGrid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
            this.tChart2.Axes.Left.MinorGrid.Visible = true;
            this.tChart2.Axes.Left.MinorTickCount = 0;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.MinorTicks)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.Ticks)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.tChart2.Axes.Left.Ticks.Length = 2;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.TicksInner)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Title)).Font.Size = 9;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Title)).Font.SizeFloat = 9F;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Left.Title)).Lines = new string[] {
        ""};
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Left.Title)).Shadow.Visible = false;
            this.tChart2.Axes.Left.ZPosition = 72D;
            this.tChart2.Axes.Right.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Right.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Right.Grid.ZPosition = 0D;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Labels)).Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Labels)).Font.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Labels)).Font.Size = 12;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Labels)).Font.SizeFloat = 12F;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Right.Labels)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Right.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Right.Title)).Shadow.Visible = false;
            this.tChart2.Axes.Top.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Top.AxisPen)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Top.AxisPen)).Width = 1;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Top.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Top.Grid.ZPosition = 0D;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Top.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Top.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Top.Labels)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Top.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Top.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Top.Title)).Shadow.Visible = false;
            this.tChart2.Cursor = System.Windows.Forms.Cursors.Default;
            this.tChart2.Dock = System.Windows.Forms.DockStyle.Fill;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Footer)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Footer)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Footer)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Font.Bold = true;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Font.Brush.Color = System.Drawing.Color.White;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Font.Size = 11;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Font.SizeFloat = 11F;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Header)).Lines = new string[] {
        "Multipath Echo Profile"};
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Header)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Legend)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Legend)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Legend)).Shadow.Height = 0;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Legend)).Shadow.Width = 0;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Legend.Title)).Font.Bold = true;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Legend.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Legend.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Legend.Title)).Pen.Visible = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Legend.Title)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Legend)).Visible = false;
            this.tChart2.Location = new System.Drawing.Point(0, 0);
            this.tChart2.Name = "tChart2";
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Pen.Visible = true;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Shadow.Height = 1;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Shadow.Width = 1;
            this.tChart2.Series.Add(this.bar1);
            this.tChart2.Size = new System.Drawing.Size(456, 184);
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.SubFooter)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.SubFooter)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.SubFooter)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.SubHeader)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.SubHeader)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.SubHeader)).Shadow.Visible = false;
            this.tChart2.TabIndex = 28;
            this.tChart2.Walls.Back.AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Back)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Back)).Shadow.Visible = false;
            this.tChart2.Walls.Bottom.AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Bottom)).Shadow.Visible = false;
            this.tChart2.Walls.Left.AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Left)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Left)).Shadow.Visible = false;
            this.tChart2.Walls.Right.AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Right)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Right)).Shadow.Visible = false;
            // 
            // bar1
            // 
            this.bar1.BarWidthPercent = 1;
            ((Steema.TeeChart.Styles.CustomBar)(this.bar1)).Brush.Color = System.Drawing.Color.Red;
            ((Steema.TeeChart.Styles.Callout)(this.bar1.Marks.Callout)).ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            ((Steema.TeeChart.Styles.Callout)(this.bar1.Marks.Callout)).ArrowHeadSize = 8;
            ((Steema.TeeChart.Styles.SeriesPointer)(this.bar1.Marks.Callout)).Brush.Color = System.Drawing.Color.Black;
            ((Steema.TeeChart.Styles.Callout)(this.bar1.Marks.Callout)).Distance = 0;
            ((Steema.TeeChart.Styles.SeriesPointer)(this.bar1.Marks.Callout)).Draw3D = false;
            this.bar1.Marks.Callout.Length = 20;
            ((Steema.TeeChart.Styles.SeriesPointer)(this.bar1.Marks.Callout)).Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            ((Steema.TeeChart.Drawing.TextShape)(this.bar1.Marks)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.bar1.Marks)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.bar1.Marks)).Visible = false;
            ((Steema.TeeChart.Styles.CustomBar)(this.bar1)).Pen.Color = System.Drawing.Color.Red;
            ((Steema.TeeChart.Styles.CustomBar)(this.bar1)).Pen.DashCap = System.Drawing.Drawing2D.DashCap.Round;
            this.bar1.Title = "bar1";
            this.bar1.XValues.DataMember = "X";
            this.bar1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.bar1.YValues.DataMember = "Y";
            // 
            // saveTapsToFileToolStripMenuItem
            // 
            this.saveTapsToFileToolStripMenuItem.Name = "saveTapsToFileToolStripMenuItem";
            this.saveTapsToFileToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.saveTapsToFileToolStripMenuItem.Text = "Save Taps to File";
            this.saveTapsToFileToolStripMenuItem.Click += new System.EventHandler(this.saveTapsToFileToolStripMenuItem_Click);
            // 
            // MultipathEchoProfile
            // 
            this.ContextMenu = this.cmMEOpts;
            this.Controls.Add(this.tChart2);
            this.Name = "MultipathEchoProfile";
            this.Size = new System.Drawing.Size(456, 184);
            this.ResumeLayout(false);

        }   // End of InitializeComponent()


        #region Public Methods and Properties

        /// <summary>
        /// Removes the bars only and leaves the axis range as the last Draw set it.
        /// </summary>
        public void Clear()
        {
            if (isDirty == true)
            {
                tChart2.Series[0].Clear();
            }
        }

        /// <summary>
        /// Series[0] is bar1, the only series added in InitializeComponent.
        /// </summary>
        public Color SeriesColor
        {
            set { tChart2.Series[0].Color = value; }
            get { return tChart2.Series[0].Color; }
        }

        /// <summary>
        /// Writes one file per Save request. saveTaps clears only on success, so a failed write
        /// lets the exception out and retries with the same name on the next call. savingTaps drops
        /// calls made while a write is in progress.
        /// </summary>
        public void UpdateRawTaps(short[] echoTaps)
        {
            if (this.saveTaps == true)
            {
                if (this.savingTaps == true)
                {
                    return; // already saving taps
                }
                this.savingTaps = true;
                try
                {
                    // rfmDevice must be set before saving; it is dereferenced without a check.
                    this.rfmDevice.CreateTapsFile(this.strTapsFileName, VelnoTra.Settings.Types.VelnoTraCulture, echoTaps, IsQam);
                    this.saveTaps = false;
                }
                finally
                {
                    this.savingTaps = false;
                }
            }
        }

        public void Draw(short[] echoTaps, int symbolRate)
        {
            try
            {

                Int32 nLower = 0;
                Int32 nCount = 0;
                // The device replaces this through ref with rows of two columns, read as x and y.
                Double[,] echoChartData = new Double[0, 2];
                this.rfmDevice.GetEqEchoChartData(echoTaps, IsQam, symbolRate, ref echoChartData);

                // Set before the grid range and series are touched, so Clear works even if a later
                // step throws.
                isDirty = true;
                this.rfmDevice.GetEqEchoGridRange(ref nLower, ref nCount, IsQam);
                // A range is applied only when nLower is below nCount. For example, -6 and 35 give
                // an axis from -6 to 35. Equal or reversed values keep the previous range.
                if (nLower < nCount)
                    SetGridRange(nLower, nCount);
                // Old bars are removed before adding, so each Draw replaces the plot rather than
                // appending to it.
                tChart2.Series[0].Clear();
                // Length counts all cells, so halving gives rows: a 10x2 array yields 10 bars.
                for (int i = 0; i < echoChartData.Length / 2; i++)
                {
                    tChart2.Series[0].Add(echoChartData[i, 0], echoChartData[i, 1], System.Drawing.Color.Red);
                }

            }
            catch (Exception e)
            {
                // Failures are only logged; the chart keeps whatever points were added before the
                // error.
                Console.WriteLine("Error: {0}", e.Message);
            }
        } // End of Draw


        #endregion //Public Methods and Properties

        private void saveTapsToFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.DefaultExt = "tap";
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.Filter = "Tap Files (*.tap)|*.tap|All files (*.*)|*.*";
            saveFileDialog1.Title = "Save raw tap values";

            DialogResult result = saveFileDialog1.ShowDialog();
            // On Cancel, saveTaps and the earlier file name stay as they were.
            if (result == DialogResult.OK)
            {
                // Only records the request; the file is written by the next UpdateRawTaps call.
                this.strTapsFileName = saveFileDialog1.FileName.ToString(VelnoTra.Settings.Types.VelnoTraCulture);
                this.saveTaps = true;
            }
        }
    } // End of class


}
