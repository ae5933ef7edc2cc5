/*
 * Draws a bar chart of an equalizer echo profile and saves raw taps to a file on request. Draw
 * hands the raw Int16 taps to the device in rfmDevice, which returns (delay, strength) rows and a
 * delay range, and those rows replace the bars of the chart's one series. Saving takes two steps:
 * the context menu's Save... entry records a file path and arms a flag, and the next UpdateRawTaps
 * call has the device write that file. IsQam is passed to the device in each of these device
 * calls, so it must match the signal before Draw or UpdateRawTaps runs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Steema.TeeChart.Styles;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.GuiComponents.Diagrams
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MultipathEchoProfile : UserControl
    {
        /// <summary>
        /// Hosts bar1 as its only series, so every Series[0] in this class is bar1.
        /// </summary>
        private Steema.TeeChart.TChart tChart2;
        private bool isQam;
        private bool isDirty;

        private System.Windows.Forms.ContextMenu cmMEOpts;
        private System.Windows.Forms.ToolStripMenuItem saveTapsToFileToolStripMenuItem;
        /// <summary>
        /// True only while UpdateRawTaps is inside its write, so a reentrant call returns without
        /// writing a second file.
        /// </summary>
        private Boolean savingTaps = false;
        /// <summary>
        /// Armed by a confirmed save dialog and cleared by UpdateRawTaps after one write attempt,
        /// whether it succeeds or not.
        /// </summary>
        private Boolean saveTaps = false;
        /// <summary>
        /// Path from the last confirmed save dialog; it stays set after the write and is replaced
        /// by the next confirmed dialog.
        /// </summary>
        private String strTapsFileName;
        private Steema.TeeChart.Styles.Bar bar1;

        /// <summary>
        /// Null until rfmDevice is set; Draw and UpdateRawTaps call into it without checking it
        /// first.
        /// </summary>
        private IVelnoTraDevice m_DtuDevice;

        /// <summary>
        /// Sets the grid range for X
        /// </summary>
        /// <param name="min">The minimum range</param>
        /// <param name="max">The maximum range</param>
        public void SetGridRange(int min, int max)
        {
            // Axis values are written only when they change. Automatic min/max are off, so these
            // limits stay until set again.
            if (tChart2.Axes.Bottom.Minimum != min)
            {
                // With the designer defaults of -6 to 35, a device range of -10 to 40 rewrites
                // both limits, while -6 to 40 rewrites only the maximum.
                tChart2.Axes.Bottom.Minimum = min;
            }

            if (tChart2.Axes.Bottom.Maximum != max)
            {
                tChart2.Axes.Bottom.Maximum = max;
            }
        } // End SetGridRange(int min, int max)

        public bool IsQam
        {
            get { return isQam; }
            set { isQam = value; }
        }

        public IVelnoTraDevice rfmDevice
        {
            get { return m_DtuDevice; }
            set { m_DtuDevice = value; }
        }

        public MultipathEchoProfile()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because Series[0] is bar1, which is added
            // there.
            this.SeriesColor = Color.Red;

            // Options Context Menu
            cmMEOpts.MenuItems.Add(new System.Windows.Forms.MenuItem("Save...",
                        new System.EventHandler(this.saveTapsToFileToolStripMenuItem_Click)));

        }

        /// <summary>
        /// Fixes the delay axis at -6 to 35 and the strength axis at 0 to 105 with automatic limits
        /// off; SetGridRange later replaces the delay limits.
        /// </summary>
        private void InitializeComponent()
        {
            this.tChart2 = new Steema.TeeChart.TChart();
            this.cmMEOpts = new System.Windows.Forms.ContextMenu();
            this.saveTapsToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bar1 = new Steema.TeeChart.Styles.Bar();
            this.SuspendLayout();
            // 
            // tChart2
            // 
            this.tChart2.Aspect.ElevationFloat = 345;
            this.tChart2.Aspect.RotationFloat = 345;
            this.tChart2.Aspect.View3D = false;
            // 
            // tChart2.Axes.Bottom
            // 
            this.tChart2.Axes.Bottom.AutomaticMaximum = false;
            this.tChart2.Axes.Bottom.AutomaticMinimum = false;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.AxisPen)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.AxisPen)).Width = 0;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.Grid)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Bottom.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Bottom.Grid.ZPosition = 0;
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
            // 
            // tChart2.Axes.Depth
            // 
            this.tChart2.Axes.Depth.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Depth.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Depth.Grid.ZPosition = 0;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Depth.Labels)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.Depth.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Depth.Title)).Shadow.Visible = false;
            // 
            // tChart2.Axes.DepthTop
            // 
            this.tChart2.Axes.DepthTop.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.DepthTop.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.DepthTop.Grid.ZPosition = 0;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Labels)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Labels)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.DepthTop.Labels)).Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Title)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.tChart2.Axes.DepthTop.Title)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.DepthTop.Title)).Shadow.Visible = false;
            // 
            // tChart2.Axes.Left
            // 
            this.tChart2.Axes.Left.AutomaticMaximum = false;
            this.tChart2.Axes.Left.AutomaticMinimum = false;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.AxisPen)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.AxisPen)).Width = 1;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.Grid)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Left.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Left.Grid.ZPosition = 0;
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
        global::Solvelix.Products.VelnoTra.Properties.Resources.strEmpty};
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Axes.Left.Title)).Shadow.Visible = false;
            this.tChart2.Axes.Left.ZPosition = 72;
            // 
            // tChart2.Axes.Right
            // 
            this.tChart2.Axes.Right.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Right.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Right.Grid.ZPosition = 0;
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
            // 
            // tChart2.Axes.Top
            // 
            this.tChart2.Axes.Top.Automatic = true;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Top.AxisPen)).Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Top.AxisPen)).Width = 1;
            ((Steema.TeeChart.Drawing.ChartPen)(this.tChart2.Axes.Top.Grid)).Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.tChart2.Axes.Top.Grid.ZPosition = 0;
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
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Panel)).Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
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
            ((Steema.TeeChart.Wall)(this.tChart2.Walls.Back)).AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Back)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Back)).Shadow.Visible = false;
            ((Steema.TeeChart.Wall)(this.tChart2.Walls.Bottom)).AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Bottom)).Shadow.Visible = false;
            ((Steema.TeeChart.Wall)(this.tChart2.Walls.Left)).AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Left)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Left)).Shadow.Visible = false;
            ((Steema.TeeChart.Wall)(this.tChart2.Walls.Right)).AutoHide = false;
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Right)).Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            ((Steema.TeeChart.Drawing.Shape)(this.tChart2.Walls.Right)).Shadow.Visible = false;
            // 
            // saveTapsToFileToolStripMenuItem
            // 
            this.saveTapsToFileToolStripMenuItem.Name = "saveTapsToFileToolStripMenuItem";
            this.saveTapsToFileToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.saveTapsToFileToolStripMenuItem.Text = "Save Taps to File";
            this.saveTapsToFileToolStripMenuItem.Click += new System.EventHandler(this.saveTapsToFileToolStripMenuItem_Click);
            // 
            // bar1
            // 
            this.bar1.BarWidthPercent = 1;
            this.bar1.Brush.Color = System.Drawing.Color.Red;
            this.bar1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.bar1.Marks.Callout.ArrowHeadSize = 8;
            this.bar1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.bar1.Marks.Callout.Distance = 0;
            this.bar1.Marks.Callout.Draw3D = false;
            this.bar1.Marks.Callout.Length = 20;
            this.bar1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            ((Steema.TeeChart.Drawing.TextShape)(this.bar1.Marks)).Font.Shadow.Visible = false;
            ((Steema.TeeChart.Drawing.TextShape)(this.bar1.Marks)).Font.Unit = System.Drawing.GraphicsUnit.World;
            ((Steema.TeeChart.Drawing.Shape)(this.bar1.Marks)).Visible = false;
            this.bar1.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.bar1.Title = "bar1";
            this.bar1.XValues.DataMember = "X";
            this.bar1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.bar1.YValues.DataMember = "Y";
            // 
            // MultipathEchoProfile
            // 
            this.ContextMenu = this.cmMEOpts;
            this.Controls.Add(this.tChart2);
            this.Name = "MultipathEchoProfile";
            this.Size = new System.Drawing.Size(456, 184);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clear does nothing until Draw has run at least once. isDirty is never reset.
        /// </summary>
        public void Clear()
        {
            if (this.isDirty == true)
                this.tChart2.Series[0].Clear();
        }



        /// <summary>
        /// Reads and writes the colour of bar1; the constructor sets it to red.
        /// </summary>
        public Color SeriesColor
        {
            get { return this.tChart2.Series[0].Color; }
            set { this.tChart2.Series[0].Color = value; }
        }


        /// <summary>
        /// Saving is deferred. The click handler only arms saveTaps, and the next taps update
        /// writes one file and then disarms. rfmDevice must be set.
        /// </summary>
        public void UpdateRawTaps(Int16[] echoTaps)
        {
            if (saveTaps == true)
            {
                // catch the user clicking the save option multiple times really fast
                if (savingTaps == true)
                    return;

                savingTaps = true;

                // The finally block disarms both flags even when CreateTapsFile throws, so a
                // failed write is not retried on the next update and the exception still reaches
                // the caller.
                try
                {
                    // Create a taps file based on the raw Int16's.  The taps file is
                    // for reference only and cannot be used to reload the actual waveform.
                    rfmDevice.CreateTapsFile(strTapsFileName, Types.VelnoTraCulture, echoTaps, this.IsQam);
                }
                finally
                {
                    this.saveTaps = false;
                    savingTaps = false;
                }
            }
        }



        /// <summary>
        /// rfmDevice must be set before Draw is called. Any exception goes to the console, which
        /// can leave the chart empty or partly filled.
        /// </summary>
        public void Draw(Int16[] echoTaps, int symbolRate)
        {
            try
            {
                int minGrid = 0, maxGrid = 0;
                // The device fills this through ref; if it returns no rows, the loop adds nothing
                // and the chart stays empty after the clear below.
                double[,] chartData = new double[0, 2];
                rfmDevice.GetEqEchoChartData(echoTaps, this.isQam, symbolRate, ref chartData);

              
                // Set before the range and clear steps, so Clear works even if a later step
                // throws.
                this.isDirty = true;
                rfmDevice.GetEqEchoGridRange(ref minGrid, ref maxGrid, this.IsQam);
                // Boards with no range of their own leave 0..0, and the axis keeps its own range.
                if (minGrid < maxGrid)
                    SetGridRange(minGrid, maxGrid);
                // Each call replaces the previous profile rather than appending to it.
                tChart2.Series[0].Clear();
                // chartData has two columns (delay, strength), so Length / 2 is the row count.
                for (int i = 0; i < (chartData.Length / 2); i++)
                {
                    double xval = chartData[i, 0];
                    double yval = chartData[i, 1];
                    // Points outside the Int32 range are dropped. NaN fails every comparison, so
                    // it is dropped too.
                    if ((xval > Int32.MinValue && xval < Int32.MaxValue) && (yval > Int32.MinValue && yval < Int32.MaxValue))
                        tChart2.Series[0].Add(xval, yval, Color.Red);
                }

            }
            catch (Exception exception)
            {
                Console.WriteLine("Error: {0}",exception.Message);
            }
        }

        /// <summary>
        /// Called when user selects 'Save Taps to File'.  Prompts user for location to save
        /// a taps file with the raw Int16 taps.
        /// </summary>
        private void saveTapsToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Set the save file dialog
            SaveFileDialog sfdSave = new SaveFileDialog();

            sfdSave.OverwritePrompt = true;
            sfdSave.DefaultExt = "tap";
            sfdSave.AddExtension = true;
            sfdSave.Filter = "Tap Files (*.tap)|*.tap|All files (*.*)|*.*";
            sfdSave.Title = "Save raw tap values";

            // Display the Save file dialog box
            DialogResult result = sfdSave.ShowDialog();

            // Save the raw tap values and enable flag
            if (result == DialogResult.OK)
            {
               // This only records the path. The file is written later by UpdateRawTaps.
               this.strTapsFileName = sfdSave.FileName.ToString(Types.VelnoTraCulture);
               this.saveTaps = true;
            }
         }

      } // end class MultipathEchoProfile
} // end namespace
