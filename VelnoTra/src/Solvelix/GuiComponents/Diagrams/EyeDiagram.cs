/*
 * Plots eye-diagram traces from arrays of short samples on a TeeChart chart that fills the
 * control. The constructor builds a fixed pool of MAX_SERIES line series once, and the Load
 * handler then sets the filter taps that both drawing paths read. Each path interleaves raw
 * samples with filtered values, cuts the result into overlapping five-point traces at x 0 to 4,
 * scales them by ScalingFactor and writes them into pooled series. DrawInterpolatedEye, and Draw
 * through it, write at an index that wraps and persists between calls. DrawProgressive redraws
 * from trace 0 using the last ProgressiveDepth captures, and Clear empties every trace and that
 * history.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.GuiComponents.Diagrams
{
	/// <summary>
	/// This user control is a wrapper around TeeChart.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EyeDiagram : UserControl
	{
		#region Private Member Variables

		private Container components;
        /// <summary>
        /// The pool of traces, indexed the same way as EyeDiagramChart.Series because every series
        /// is added in array order.
        /// </summary>
        private Line[] series;
        private Steema.TeeChart.TChart EyeDiagramChart;
        /// <summary>
        /// Null until the Load event fires.
        /// </summary>
        double[] FilTaps;
        /// <summary>
        /// Stays 0 until set, which plots every point at zero.
        /// </summary>
        private double scalingFactor;
        /// <summary>
        /// Size of the trace pool and the bound at which CurrentSeriesIndex wraps.
        /// </summary>
        private static int MAX_SERIES = 200;
        /// <summary>
        /// Next trace for DrawInterpolatedEye to overwrite. It is shared across calls and is not
        /// used by DrawProgressive.
        /// </summary>
        private int m_seriesIndex;
        /// <summary>
        /// Number of most recent captures DrawProgressive joins and plots.
        /// </summary>
        private int progressiveDepth = 5;
        /// <summary>
        /// Holds the short[] captures given to DrawProgressive, oldest first.
        /// </summary>
        private ArrayList pointHistory = new ArrayList();

		#endregion Private Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:EyeDiagram"/> class.
		/// </summary>
		public EyeDiagram()
		{
			// Must run before the loop, because it creates EyeDiagramChart, which receives each
			// series.
			InitializeComponent();
            // All traces are created once; drawing only clears and refills them.
            series = new Line[MAX_SERIES];
            for (int x = 0; x < series.Length; x++)
            {
                series[x] = new Line();

                series[x].Brush.Color = Color.Red;
                series[x].ClickableLine = false;
                series[x].HorizAxis = HorizontalAxis.Both;
                series[x].Marks.Callout.ArrowHead = ArrowHeadStyles.None;
                series[x].Marks.Callout.ArrowHeadSize = 8;
                series[x].Marks.Callout.Brush.Color = System.Drawing.Color.Black;
                series[x].Marks.Callout.Distance = 0;
                series[x].Marks.Callout.Draw3D = false;
                series[x].Marks.Callout.Length = 10;
                series[x].Marks.Callout.Style = PointerStyles.Rectangle;
                series[x].Marks.Font.Shadow.Visible = false;
                series[x].Marks.Font.Unit = System.Drawing.GraphicsUnit.World;
                series[x].Pointer.Brush.Color = System.Drawing.Color.Red;
                series[x].Pointer.Dark3D = false;
                series[x].Pointer.Draw3D = false;
                series[x].Pointer.InflateMargins = false;
                series[x].Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
                series[x].Title = string.Format(Types.VelnoTraCulture, "series[{0}]", x);
                series[x].XValues.DataMember = "X";
                // Points are added at x 0, 1, 2, 3, 4 in that order, which matches the ascending
                // order declared here.
                series[x].XValues.Order = ValueListOrder.Ascending;
                series[x].YValues.DataMember = "Y";
                EyeDiagramChart.Series.Add(series[x]);
            }
		}

		#endregion Constructors

		#region Public Methods and Properties

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // This covers all MAX_SERIES traces, since the constructor added each of them to the
            // chart.
            for (int x = 0; x < EyeDiagramChart.Series.Count; x++)
            {
                EyeDiagramChart.Series[x].Clear();
            }
            // CurrentSeriesIndex is not reset, so the next Draw continues from the trace where the
            // last one stopped.
            this.pointHistory.Clear();
        }

        /// <summary>
        /// Gets or sets the scaling factor.
        /// </summary>
        /// <value>The scaling factor.</value>
        public double ScalingFactor
        {
            get { return this.scalingFactor; }
            // Applied only when points are added, so a new value affects only traces drawn
            // afterwards.
            set { this.scalingFactor = value; }
        }

        /// <summary>
        /// Gets or sets the progressive depth.
        /// </summary>
        /// <value>The progressive depth.</value>
        public int ProgressiveDepth
        {
            get { return this.progressiveDepth; }
            // At 0 or below, DrawProgressive removes the capture it has just added, leaves the
            // history empty and draws nothing.
            set { this.progressiveDepth = value; }
        }

		#endregion Public Methods and Properties

		/// <summary>
		/// Handles the Load event of the ucEyeDiagram control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void ucEyeDiagram_Load(object sender, System.EventArgs e)
        {
            // Must run before any Draw call, since the drawing methods read these 18 taps.
            FilTaps = new double[18]{0.023743, -0.012939, 0.016846, -0.021973, 0.029114, 
            -0.039856, 0.058472, -0.10052, 0.30618, 0.30618, -0.10052, 0.058472, -0.039856, 
            0.029114, -0.021973, 0.016846, -0.012939, 0.023743};
        }


        /// <summary>
        /// Gets or sets the index of the current series.
        /// </summary>
        /// <value>The index of the current series.</value>
        private int CurrentSeriesIndex
        {
            get { return m_seriesIndex; }
            set
            {
                // Wraps to 0 after the last of the MAX_SERIES traces, so the oldest trace is
                // reused next.
                if (value > MAX_SERIES - 1)
                {
                    m_seriesIndex = 0;
                }
                else
                {
                    m_seriesIndex = value;
                }
            }
        }
        

        /// <summary>
        /// Draws the interpolated eye.
        /// </summary>
        /// <param name="symbolData">The symbol data.</param>
        public void DrawInterpolatedEye(short[] symbolData)
        {
            // Holds raw and filtered values alternately: even positions are raw samples, odd
            // positions are filtered values.
            List<double> eyeX = new List<double>();

            // i advances by two per pass, so only even-indexed samples k are read: each pass adds
            // sample k+18, then a filtered value from samples k+2 to k+36 in steps of two. The
            // bound keeps k+36 inside the array.
            for (int i = 0; i < symbolData.Length - 36; i++)
            {
                eyeX.Add(symbolData[i + 18]);
                i++;
                double tapSum = 0;
                for (int j = 0; j < 18; j++)
                {
                    tapSum = tapSum + FilTaps[j] * symbolData[j * 2 + i + 1];
                }
                eyeX.Add(tapSum * 2.075);
            }

            // Each trace takes five values at x 0..4, starting every fourth value, so neighbouring
            // traces share an end point; the -1 keeps j*4+4 in range. Example: 100 samples give 64
            // values and 15 traces. Under 37 samples nothing is drawn.
            int symbols = Math.Min(eyeX.Count / 4 - 1, MAX_SERIES);
            for (int j = 0; j < symbols; j++)
            {
                EyeDiagramChart.Series[CurrentSeriesIndex].Clear();
                for (int i = 0; i < 5; i++)
                {
                    // The x values 0 to 4 match the fixed bottom axis range, and each point is
                    // given its own blue colour. Scaled y values beyond the fixed left axis range
                    // of -176 to 175 fall outside the plot.
                    EyeDiagramChart.Series[CurrentSeriesIndex].Add(i, eyeX[j * 4 + i] * this.scalingFactor, Color.Blue);
                }
                // The index persists across calls, so each capture overwrites the oldest traces
                // and earlier captures stay visible.
                CurrentSeriesIndex++;
            }
        }


        /// <summary>
        /// Draws the specified data.
        /// </summary>
        /// <param name="symbolData">The symbol data.</param>
        public void Draw(short[] symbolData)
        {
            // Takes the rolling-index path, so it neither reads nor adds to the progressive
            // history.
            this.DrawInterpolatedEye(symbolData);
        }


        /// <summary>
        /// Draws the progressive.
        /// </summary>
        /// <param name="symbolData">The symbol data.</param>
        public void DrawProgressive(short[] symbolData)
        {
            try
            {
                // The array is stored by reference, so later changes the caller makes to it show
                // up when the history is joined on later calls.
                this.pointHistory.Add(symbolData);
                // Removes at most one entry per call, so lowering ProgressiveDepth shrinks the
                // history over several calls.
                if (this.pointHistory.Count > this.progressiveDepth)
                {
                    this.pointHistory.RemoveAt(0);
                }
                ArrayList points = new ArrayList();
                foreach (short[] symbol in pointHistory)
                {
                    // Captures are joined end to end, so filter windows near a boundary mix
                    // samples from two captures.
                    points.AddRange(symbol);
                }
                // The parameter is reused to hold all retained captures as one short[].
                symbolData = (short[])points.ToArray(typeof(short));
                // Sized to the whole joined input, but only indices below about Length - 36 are
                // written.
                double[] eyeX = new double[symbolData.Length];
                int j = 0;

                for (int i = 0; i < symbolData.Length - 36; i++)
                {
                    eyeX[i] = symbolData[i + 18];
                    i++;
                    double tapSum = 0;
                    for (int ij = 0; ij < 18; ij++)
                    {
                        tapSum = tapSum + FilTaps[ij] * symbolData[ij * 2 + i + 1];
                    }
                    tapSum = tapSum * 2.075;
                    eyeX[i] = tapSum;
                    // Records the odd index just written, so after the loop it holds the last
                    // filtered position.
                    j = i;
                }
                // j is the last index written, so this keeps everything before the final filtered
                // value.
                System.Array.Resize(ref eyeX, j);
                // Example: 100 joined samples give passes at i 0 to 62, so j is 63. That leaves 63
                // values, 63/4 - 1 = 14 traces.
                int symbols = eyeX.Length / 4 < MAX_SERIES ? eyeX.Length / 4 - 1 : MAX_SERIES;

                // Always fills from trace 0; traces beyond symbols keep whatever earlier calls
                // drew.
                for (int j1 = 0; j1 < symbols; j1++)
                {
                    // Uses j1 directly rather than CurrentSeriesIndex, so this path leaves the
                    // rolling index used by DrawInterpolatedEye unchanged.
                    EyeDiagramChart.Series[j1].Clear();
                    for (int i = 0; i < 5; i++)
                    {
                        EyeDiagramChart.Series[j1].Add(i, eyeX[j1 * 4 + i] * this.scalingFactor, Color.Blue);
                    }
                }
                eyeX = null;
            }
            catch
            { }
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) 
		{
			// The component container is released only on a managed Dispose call. The base call
			// also disposes child controls, which include the chart.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer supporter.
		/// </summary>
		private void InitializeComponent() 
		{
            this.EyeDiagramChart = new Steema.TeeChart.TChart();
            this.SuspendLayout();
            // 
            // EyeDiagramChart
            // 
            this.EyeDiagramChart.Aspect.ElevationFloat = 345;
            this.EyeDiagramChart.Aspect.RotationFloat = 345;
            this.EyeDiagramChart.Aspect.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            this.EyeDiagramChart.Aspect.View3D = false;
            this.EyeDiagramChart.Axes.Bottom.AutomaticMaximum = false;
            this.EyeDiagramChart.Axes.Bottom.AutomaticMinimum = false;
            this.EyeDiagramChart.Axes.Bottom.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Axes.Bottom.AxisPen.Visible = false;
            this.EyeDiagramChart.Axes.Bottom.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.EyeDiagramChart.Axes.Bottom.Grid.ZPosition = 0;
            this.EyeDiagramChart.Axes.Bottom.Increment = 2;
            this.EyeDiagramChart.Axes.Bottom.Labels.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Bottom.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Bottom.Labels.OnAxis = false;
            this.EyeDiagramChart.Axes.Bottom.Labels.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Bottom.Labels.Visible = false;
            this.EyeDiagramChart.Axes.Bottom.Maximum = 4;
            this.EyeDiagramChart.Axes.Bottom.Minimum = 0;
            this.EyeDiagramChart.Axes.Bottom.MinorTicks.Length = 0;
            this.EyeDiagramChart.Axes.Bottom.TickOnLabelsOnly = false;
            this.EyeDiagramChart.Axes.Bottom.Ticks.Length = 0;
            this.EyeDiagramChart.Axes.Bottom.TicksInner.Length = 1;
            this.EyeDiagramChart.Axes.Bottom.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Bottom.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Bottom.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Depth.Automatic = true;
            this.EyeDiagramChart.Axes.Depth.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Axes.Depth.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.EyeDiagramChart.Axes.Depth.Grid.ZPosition = 0;
            this.EyeDiagramChart.Axes.Depth.Labels.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Depth.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Depth.Labels.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Depth.TickOnLabelsOnly = false;
            this.EyeDiagramChart.Axes.Depth.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Depth.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Depth.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.DepthTop.Automatic = true;
            this.EyeDiagramChart.Axes.DepthTop.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.EyeDiagramChart.Axes.DepthTop.Grid.ZPosition = 0;
            this.EyeDiagramChart.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.DepthTop.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.DepthTop.Labels.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.DepthTop.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.DepthTop.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.DepthTop.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Left.AutomaticMaximum = false;
            this.EyeDiagramChart.Axes.Left.AutomaticMinimum = false;
            this.EyeDiagramChart.Axes.Left.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Axes.Left.AxisPen.Visible = false;
            this.EyeDiagramChart.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.EyeDiagramChart.Axes.Left.Grid.Visible = false;
            this.EyeDiagramChart.Axes.Left.Grid.ZPosition = 0;
            this.EyeDiagramChart.Axes.Left.Labels.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Left.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Left.Labels.OnAxis = false;
            this.EyeDiagramChart.Axes.Left.Labels.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Left.Labels.Visible = false;
            this.EyeDiagramChart.Axes.Left.Maximum = 175;
            this.EyeDiagramChart.Axes.Left.Minimum = -176;
            this.EyeDiagramChart.Axes.Left.MinorTicks.Length = 3;
            this.EyeDiagramChart.Axes.Left.MinorTicks.Visible = false;
            this.EyeDiagramChart.Axes.Left.TickOnLabelsOnly = false;
            this.EyeDiagramChart.Axes.Left.Ticks.Length = 1;
            this.EyeDiagramChart.Axes.Left.Ticks.Visible = false;
            this.EyeDiagramChart.Axes.Left.TicksInner.Visible = false;
            this.EyeDiagramChart.Axes.Left.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Left.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Left.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Left.Visible = false;
            this.EyeDiagramChart.Axes.Right.AutomaticMaximum = false;
            this.EyeDiagramChart.Axes.Right.AutomaticMinimum = false;
            this.EyeDiagramChart.Axes.Right.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Axes.Right.AxisPen.Visible = false;
            this.EyeDiagramChart.Axes.Right.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.EyeDiagramChart.Axes.Right.Grid.ZPosition = 0;
            this.EyeDiagramChart.Axes.Right.Labels.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Right.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Right.Labels.OnAxis = false;
            this.EyeDiagramChart.Axes.Right.Labels.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Right.Labels.Visible = false;
            this.EyeDiagramChart.Axes.Right.Maximum = 0;
            this.EyeDiagramChart.Axes.Right.Minimum = 0;
            this.EyeDiagramChart.Axes.Right.TickOnLabelsOnly = false;
            this.EyeDiagramChart.Axes.Right.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Right.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Right.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Right.Visible = false;
            this.EyeDiagramChart.Axes.Top.Automatic = true;
            this.EyeDiagramChart.Axes.Top.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Axes.Top.AxisPen.Visible = false;
            this.EyeDiagramChart.Axes.Top.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            this.EyeDiagramChart.Axes.Top.Grid.ZPosition = 0;
            this.EyeDiagramChart.Axes.Top.Labels.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Top.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Top.Labels.OnAxis = false;
            this.EyeDiagramChart.Axes.Top.Labels.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Top.Labels.Visible = false;
            this.EyeDiagramChart.Axes.Top.TickOnLabelsOnly = false;
            this.EyeDiagramChart.Axes.Top.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Top.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Axes.Top.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Axes.Top.Visible = false;
            this.EyeDiagramChart.BackColor = System.Drawing.Color.Transparent;
            this.EyeDiagramChart.Cursor = System.Windows.Forms.Cursors.Default;
            this.EyeDiagramChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EyeDiagramChart.Footer.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Footer.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Footer.Shadow.Visible = false;
            this.EyeDiagramChart.Header.Font.Bold = true;
            this.EyeDiagramChart.Header.Font.Brush.Color = System.Drawing.Color.White;
            this.EyeDiagramChart.Header.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Header.Font.Size = 11;
            this.EyeDiagramChart.Header.Font.SizeFloat = 11F;
            this.EyeDiagramChart.Header.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Header.Lines = new string[] {
        "Eye Diagram"};
            this.EyeDiagramChart.Header.Shadow.Visible = false;
            this.EyeDiagramChart.Legend.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Legend.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Legend.Title.Font.Bold = true;
            this.EyeDiagramChart.Legend.Title.Font.Shadow.Visible = false;
            this.EyeDiagramChart.Legend.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.Legend.Title.Pen.Visible = false;
            this.EyeDiagramChart.Legend.Title.Shadow.Visible = false;
            this.EyeDiagramChart.Legend.Visible = false;
            this.EyeDiagramChart.Location = new System.Drawing.Point(0, 0);
            this.EyeDiagramChart.Name = "EyeDiagramChart";
            this.EyeDiagramChart.Panel.Bevel.ColorOne = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Panel.Bevel.ColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.EyeDiagramChart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.EyeDiagramChart.Panel.Shadow.Visible = false;
            this.EyeDiagramChart.Size = new System.Drawing.Size(192, 192);
            this.EyeDiagramChart.SubFooter.Font.Shadow.Visible = false;
            this.EyeDiagramChart.SubFooter.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.SubFooter.Shadow.Visible = false;
            this.EyeDiagramChart.SubHeader.Font.Shadow.Visible = false;
            this.EyeDiagramChart.SubHeader.Font.Unit = System.Drawing.GraphicsUnit.World;
            this.EyeDiagramChart.SubHeader.Shadow.Visible = false;
            this.EyeDiagramChart.TabIndex = 29;
            this.EyeDiagramChart.Walls.Back.AutoHide = false;
            this.EyeDiagramChart.Walls.Back.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Walls.Back.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.EyeDiagramChart.Walls.Back.Shadow.Visible = false;
            this.EyeDiagramChart.Walls.Bottom.AutoHide = false;
            this.EyeDiagramChart.Walls.Bottom.Shadow.Visible = false;
            this.EyeDiagramChart.Walls.Left.AutoHide = false;
            this.EyeDiagramChart.Walls.Left.Shadow.Visible = false;
            this.EyeDiagramChart.Walls.Right.AutoHide = false;
            this.EyeDiagramChart.Walls.Right.Shadow.Visible = false;
            // 
            // EyeDiagram
            // 
            this.Controls.Add(this.EyeDiagramChart);
            this.Name = "EyeDiagram";
            this.Size = new System.Drawing.Size(192, 192);
            this.Load += new System.EventHandler(this.ucEyeDiagram_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
