/*
 * Plots interleaved X,Y symbol samples as a scatter constellation on a TeeChart with fixed axes of
 * about ±135, with grid spacing set by Mode. The constructor builds the chart, clones the points1
 * template into progressiveDepth series, and applies the starting mode. Draw and AddPoints append
 * points into a ring of series, each holding up to 500 points. DrawProgressive instead keeps a
 * history of frames and redraws each frame into its own series, with newer frames in brighter red.
 * Changing Mode clears the points and the history, and changing ProgressiveDepth rebuilds the
 * series.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Steema.TeeChart.Styles;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Solvelix.GuiComponents.Diagrams
{
	[ComVisible(false)]
	public class ConstellationDiagram : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The ring in CurrentSeriesIndex wraps at this value, so with the default 30 series
		/// AddPoints only ever uses Series[0] to Series[9].
		/// </summary>
		private const int MAX_SERIES = 10;
		/// <summary>
		/// Points per series in AddPoints before it moves to the next series, so AddPoints shows at
		/// most 10 × 500 = 5000 points.
		/// </summary>
		private const int MAX_SERIES_POINTS = 500;

		private Steema.TeeChart.TChart ConstellationChart;
		private Steema.TeeChart.Styles.Points points1;
		private System.ComponentModel.Container components = null;
		private ConstellationMode constellationMode;
		/// <summary>
		/// The series that AddPoints writes into next, read and advanced only through
		/// CurrentSeriesIndex.
		/// </summary>
		private int m_seriesIndex = 0;
		/// <summary>
		/// Each raw sample is multiplied by this value in both drawing paths before it is plotted.
		/// </summary>
		private double scalingFactor = 1;
		/// <summary>
		/// Sets both the number of series and the number of frames DrawProgressive keeps.
		/// </summary>
		private int progressiveDepth = 30;
		/// <summary>
		/// Holds the short[] frames passed to DrawProgressive, oldest at index 0.
		/// </summary>
		private ArrayList pointHistory = new ArrayList();

		public ConstellationDiagram()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			// This call must follow InitializeComponent, because it clones points1, which
			// InitializeComponent creates.
			SetSeriesCount(progressiveDepth);
			// The control starts in 8VSB mode, and ChangeDrawMode applies the matching grid.
			constellationMode = ConstellationMode.EightVsb;
			ChangeDrawMode();
		}

		private void ChangeDrawMode()
		{
			// This replaces the designer header text for every mode.
			ConstellationChart.Header.Lines = new string[] { "Constellation" };
			// Qam32 and Qam64 use identical settings. Qam128 and Qam256 differ from them only in
			// turning the minor grids on.
			switch (constellationMode)
			{
				case ConstellationMode.Qpsk:
					ConstellationChart.Axes.Left.MinorGrid.Visible = false;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = false;
					ConstellationChart.Axes.Left.Grid.Visible = true;
					ConstellationChart.Axes.Left.Increment = 128;
					ConstellationChart.Axes.Bottom.Increment = 128;
					break;
				case ConstellationMode.Qam16:
					ConstellationChart.Axes.Left.MinorGrid.Visible = false;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = false;
					ConstellationChart.Axes.Left.Grid.Visible = true;
					ConstellationChart.Axes.Left.Increment = 64;
					ConstellationChart.Axes.Bottom.Increment = 64;
					break;
				case ConstellationMode.Qam32:
					ConstellationChart.Axes.Left.MinorGrid.Visible = false;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = false;
					ConstellationChart.Axes.Left.Grid.Visible = true;
					ConstellationChart.Axes.Left.Increment = 32;
					ConstellationChart.Axes.Bottom.Increment = 32;
					break;
				case ConstellationMode.Qam64:
					ConstellationChart.Axes.Left.MinorGrid.Visible = false;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = false;
					ConstellationChart.Axes.Left.Grid.Visible = true;
					ConstellationChart.Axes.Left.Increment = 32;
					ConstellationChart.Axes.Bottom.Increment = 32;
					break;
				case ConstellationMode.Qam128:
					ConstellationChart.Axes.Left.Grid.Visible = true;
					ConstellationChart.Axes.Left.MinorGrid.Visible = true;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = true;
					ConstellationChart.Axes.Left.Increment = 32;
					ConstellationChart.Axes.Bottom.Increment = 32;
					break;
				case ConstellationMode.Qam256:
					ConstellationChart.Axes.Left.Grid.Visible = true;
					ConstellationChart.Axes.Left.MinorGrid.Visible = true;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = true;
					ConstellationChart.Axes.Left.Increment = 32;
					ConstellationChart.Axes.Bottom.Increment = 32;
					break;
				// For 8VSB the major left grid and all minor grids are turned off.
				case ConstellationMode.EightVsb:
					ConstellationChart.Axes.Left.Grid.Visible = false;
					ConstellationChart.Axes.Bottom.MinorGrid.Visible = false;
					ConstellationChart.Axes.Left.Increment = 32;
					ConstellationChart.Axes.Bottom.Increment = 32;
					ConstellationChart.Axes.Left.MinorGrid.Visible = false;
					ConstellationChart.Axes.Bottom.Automatic = false;
					break;
				default:
					break;
			}

			// Points plotted under the previous mode are removed so they do not sit on the new
			// grid.
			Clear();
			// Forces a repaint so the emptied chart and the new grid show at once.
			ConstellationChart.Refresh();
		}

		public ConstellationMode Mode
		{
			get
			{
				return constellationMode;
			}
			set
			{
				constellationMode = value;
				// Even setting the current mode runs ChangeDrawMode, so every plotted point and
				// the frame history are cleared.
				ChangeDrawMode();
			}
		}

		public double ScalingFactor
		{
			get
			{
				return scalingFactor;
			}
			set
			{
				// Only points added after the change use the new factor, because plotted points
				// are not rescaled.
				scalingFactor = value;
			}
		}

		public int ProgressiveDepth
		{
			get
			{
				return progressiveDepth;
			}
			set
			{
				// Setting the same value does not rebuild the series, so points already plotted
				// are kept.
				if (progressiveDepth != value)
				{
					// The rebuild drops all plotted points, but pointHistory keeps its frames. The
					// next DrawProgressive redraws them and trims the history to the new depth.
					SetSeriesCount(value);
					progressiveDepth = value;
				}
			}
		}

		/// <summary>
		/// A count of 0 leaves the chart with no series. After this call points1 is kept only as
		/// the template and is no longer in the chart.
		/// </summary>
		private void SetSeriesCount(int count)
		{
			// This removes every series, including points1, and replaces them with count clones.
			ConstellationChart.Series.Clear();
			for (int x = 0; x < count; x++)
			{
				Points newPoint = (Points)points1.Clone();
				// Pointer and mark settings are copied one by one after Clone so each clone looks
				// like points1.
				newPoint.Pointer.Brush.Color = points1.Pointer.Brush.Color;
				newPoint.Pointer.Brush.ForegroundColor = points1.Pointer.Brush.ForegroundColor;
				newPoint.Pointer.Dark3D = points1.Pointer.Dark3D;
				newPoint.Pointer.Draw3D = points1.Pointer.Draw3D;
				newPoint.Pointer.HorizSize = points1.Pointer.HorizSize;
				newPoint.Pointer.InflateMargins = points1.Pointer.InflateMargins;
				newPoint.Pointer.Style = points1.Pointer.Style;
				newPoint.Pointer.VertSize = points1.Pointer.VertSize;
				newPoint.Pointer.Visible = points1.Pointer.Visible;
				newPoint.Marks.Gradient.UseMiddle = points1.Marks.Gradient.UseMiddle;
				newPoint.Marks.Pen.Color = points1.Marks.Pen.Color;
				newPoint.Marks.Pen.Width = points1.Marks.Pen.Width;
				newPoint.Marks.Shadow.Brush.Color = points1.Marks.Shadow.Brush.Color;
				newPoint.Marks.Shadow.Visible = points1.Marks.Shadow.Visible;
				ConstellationChart.Series.Add(newPoint);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here. The chart is a child control, so
			// base.Dispose handles it.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Fixes the bottom axis at -136..135 and the left axis at -134..135 with labels, ticks and
		/// legend hidden on a black panel. It also defines points1 as a 1×1 red square pointer that
		/// SetSeriesCount copies.
		/// </summary>
		private void InitializeComponent()
		{
			this.ConstellationChart = new Steema.TeeChart.TChart();
			this.points1 = new Steema.TeeChart.Styles.Points();
			this.SuspendLayout();
			// 
			// ConstellationChart
			// 
			this.ConstellationChart.Aspect.ElevationFloat = 345;
			this.ConstellationChart.Aspect.RotationFloat = 345;
			this.ConstellationChart.Aspect.View3D = false;
			this.ConstellationChart.Axes.Bottom.AutomaticMaximum = false;
			this.ConstellationChart.Axes.Bottom.AutomaticMinimum = false;
			this.ConstellationChart.Axes.Bottom.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Axes.Bottom.AxisPen.Visible = false;
			this.ConstellationChart.Axes.Bottom.AxisPen.Width = 0;
			this.ConstellationChart.Axes.Bottom.Grid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
			this.ConstellationChart.Axes.Bottom.Grid.ZPosition = 0;
			this.ConstellationChart.Axes.Bottom.Increment = 32;
			this.ConstellationChart.Axes.Bottom.Labels.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Bottom.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Bottom.Labels.OnAxis = false;
			this.ConstellationChart.Axes.Bottom.Labels.Separation = 0;
			this.ConstellationChart.Axes.Bottom.Labels.Shadow.Visible = false;
			this.ConstellationChart.Axes.Bottom.Labels.Visible = false;
			this.ConstellationChart.Axes.Bottom.Maximum = 135;
			this.ConstellationChart.Axes.Bottom.Minimum = -136;
			this.ConstellationChart.Axes.Bottom.MinorGrid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
			this.ConstellationChart.Axes.Bottom.MinorGrid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
			this.ConstellationChart.Axes.Bottom.MinorGrid.Visible = true;
			this.ConstellationChart.Axes.Bottom.MinorTickCount = 1;
			this.ConstellationChart.Axes.Bottom.MinorTicks.Length = 0;
			this.ConstellationChart.Axes.Bottom.TickOnLabelsOnly = false;
			this.ConstellationChart.Axes.Bottom.Ticks.Length = 0;
			this.ConstellationChart.Axes.Bottom.Ticks.Visible = false;
			this.ConstellationChart.Axes.Bottom.Ticks.Width = 0;
			this.ConstellationChart.Axes.Bottom.TicksInner.Length = 1;
			this.ConstellationChart.Axes.Bottom.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Bottom.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Bottom.Title.Shadow.Visible = false;
			this.ConstellationChart.Axes.Bottom.ZPosition = 48;
			this.ConstellationChart.Axes.Depth.Automatic = true;
			this.ConstellationChart.Axes.Depth.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Axes.Depth.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.ConstellationChart.Axes.Depth.Grid.ZPosition = 0;
			this.ConstellationChart.Axes.Depth.Labels.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Depth.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Depth.Labels.Shadow.Visible = false;
			this.ConstellationChart.Axes.Depth.TickOnLabelsOnly = false;
			this.ConstellationChart.Axes.Depth.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Depth.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Depth.Title.Shadow.Visible = false;
			this.ConstellationChart.Axes.DepthTop.Automatic = true;
			this.ConstellationChart.Axes.DepthTop.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.ConstellationChart.Axes.DepthTop.Grid.ZPosition = 0;
			this.ConstellationChart.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.DepthTop.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.DepthTop.Labels.Shadow.Visible = false;
			this.ConstellationChart.Axes.DepthTop.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.DepthTop.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.DepthTop.Title.Shadow.Visible = false;
			this.ConstellationChart.Axes.Left.AutomaticMaximum = false;
			this.ConstellationChart.Axes.Left.AutomaticMinimum = false;
			this.ConstellationChart.Axes.Left.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Axes.Left.AxisPen.Visible = false;
			this.ConstellationChart.Axes.Left.Grid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
			this.ConstellationChart.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
			this.ConstellationChart.Axes.Left.Grid.Visible = false;
			this.ConstellationChart.Axes.Left.Grid.ZPosition = 0;
			this.ConstellationChart.Axes.Left.Increment = 32;
			this.ConstellationChart.Axes.Left.Labels.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Left.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Left.Labels.OnAxis = false;
			this.ConstellationChart.Axes.Left.Labels.Shadow.Visible = false;
			this.ConstellationChart.Axes.Left.Labels.Visible = false;
			this.ConstellationChart.Axes.Left.Maximum = 135;
			this.ConstellationChart.Axes.Left.Minimum = -134;
			this.ConstellationChart.Axes.Left.MinorGrid.Color = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
			this.ConstellationChart.Axes.Left.MinorGrid.Style = System.Drawing.Drawing2D.DashStyle.Solid;
			this.ConstellationChart.Axes.Left.MinorGrid.Visible = true;
			this.ConstellationChart.Axes.Left.MinorTickCount = 1;
			this.ConstellationChart.Axes.Left.MinorTicks.Length = 3;
			this.ConstellationChart.Axes.Left.MinorTicks.Visible = false;
			this.ConstellationChart.Axes.Left.TickOnLabelsOnly = false;
			this.ConstellationChart.Axes.Left.Ticks.Visible = false;
			this.ConstellationChart.Axes.Left.TicksInner.Color = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
			this.ConstellationChart.Axes.Left.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Left.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Left.Title.Shadow.Visible = false;
			this.ConstellationChart.Axes.Right.AutomaticMaximum = false;
			this.ConstellationChart.Axes.Right.AutomaticMinimum = false;
			this.ConstellationChart.Axes.Right.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Axes.Right.AxisPen.Visible = false;
			this.ConstellationChart.Axes.Right.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.ConstellationChart.Axes.Right.Grid.ZPosition = 0;
			this.ConstellationChart.Axes.Right.Labels.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Right.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Right.Labels.OnAxis = false;
			this.ConstellationChart.Axes.Right.Labels.Shadow.Visible = false;
			this.ConstellationChart.Axes.Right.Labels.Visible = false;
			this.ConstellationChart.Axes.Right.Maximum = 0;
			this.ConstellationChart.Axes.Right.Minimum = 0;
			this.ConstellationChart.Axes.Right.TickOnLabelsOnly = false;
			this.ConstellationChart.Axes.Right.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Right.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Right.Title.Shadow.Visible = false;
			this.ConstellationChart.Axes.Right.Visible = false;
			this.ConstellationChart.Axes.Top.AutomaticMaximum = false;
			this.ConstellationChart.Axes.Top.AutomaticMinimum = false;
			this.ConstellationChart.Axes.Top.AxisPen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Axes.Top.AxisPen.Visible = false;
			this.ConstellationChart.Axes.Top.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.ConstellationChart.Axes.Top.Grid.ZPosition = 0;
			this.ConstellationChart.Axes.Top.Labels.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Top.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Top.Labels.OnAxis = false;
			this.ConstellationChart.Axes.Top.Labels.Shadow.Visible = false;
			this.ConstellationChart.Axes.Top.Labels.Visible = false;
			this.ConstellationChart.Axes.Top.Maximum = 0;
			this.ConstellationChart.Axes.Top.Minimum = 0;
			this.ConstellationChart.Axes.Top.TickOnLabelsOnly = false;
			this.ConstellationChart.Axes.Top.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Axes.Top.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Axes.Top.Title.Shadow.Visible = false;
			this.ConstellationChart.Axes.Top.Visible = false;
			this.ConstellationChart.BackColor = System.Drawing.Color.Transparent;
			this.ConstellationChart.Cursor = System.Windows.Forms.Cursors.Default;
			this.ConstellationChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ConstellationChart.Footer.Font.Shadow.Visible = false;
			this.ConstellationChart.Footer.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Footer.Shadow.Visible = false;
			this.ConstellationChart.Header.Font.Bold = true;
			this.ConstellationChart.Header.Font.Brush.Color = System.Drawing.Color.White;
			this.ConstellationChart.Header.Font.Shadow.Visible = false;
			this.ConstellationChart.Header.Font.Size = 11;
			this.ConstellationChart.Header.Font.SizeFloat = 11F;
			this.ConstellationChart.Header.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Header.Lines = new string[] {
        "VSB Constellation"};
			this.ConstellationChart.Header.Shadow.Visible = false;
			this.ConstellationChart.Legend.Font.Shadow.Visible = false;
			this.ConstellationChart.Legend.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Legend.Title.Font.Bold = true;
			this.ConstellationChart.Legend.Title.Font.Shadow.Visible = false;
			this.ConstellationChart.Legend.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.Legend.Title.Pen.Visible = false;
			this.ConstellationChart.Legend.Title.Shadow.Visible = false;
			this.ConstellationChart.Legend.Visible = false;
			this.ConstellationChart.Location = new System.Drawing.Point(0, 0);
			this.ConstellationChart.Name = "ConstellationChart";
			this.ConstellationChart.Panel.Bevel.ColorOne = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Panel.Bevel.ColorTwo = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.ConstellationChart.Panel.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.ConstellationChart.Panel.Shadow.Visible = false;
			this.ConstellationChart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
			this.ConstellationChart.Series.Add(this.points1);
			this.ConstellationChart.Size = new System.Drawing.Size(240, 240);
			this.ConstellationChart.SubFooter.Font.Shadow.Visible = false;
			this.ConstellationChart.SubFooter.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.SubFooter.Shadow.Visible = false;
			this.ConstellationChart.SubHeader.Font.Shadow.Visible = false;
			this.ConstellationChart.SubHeader.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.ConstellationChart.SubHeader.Shadow.Visible = false;
			this.ConstellationChart.TabIndex = 1;
			this.ConstellationChart.Walls.Back.AutoHide = false;
			this.ConstellationChart.Walls.Back.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Walls.Back.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.ConstellationChart.Walls.Back.Shadow.Visible = false;
			this.ConstellationChart.Walls.Bottom.AutoHide = false;
			this.ConstellationChart.Walls.Bottom.Shadow.Visible = false;
			this.ConstellationChart.Walls.Left.AutoHide = false;
			this.ConstellationChart.Walls.Left.Shadow.Visible = false;
			this.ConstellationChart.Walls.Right.AutoHide = false;
			this.ConstellationChart.Walls.Right.Shadow.Visible = false;
			this.ConstellationChart.Zoom.Allow = false;
			// 
			// points1
			// 
			this.points1.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.points1.Depth = 0;
			this.points1.Marks.Arrow.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.points1.Marks.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.points1.Marks.Gradient.UseMiddle = true;
			this.points1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
			this.points1.Marks.Callout.ArrowHeadSize = 8;
			this.points1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
			this.points1.Marks.Callout.Distance = 0;
			this.points1.Marks.Callout.Draw3D = false;
			this.points1.Marks.Callout.Length = 0;
			this.points1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			this.points1.Marks.Font.Shadow.Visible = false;
			this.points1.Marks.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.points1.Marks.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.points1.Marks.Pen.Width = 0;
			this.points1.Marks.Shadow.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.points1.Marks.Shadow.Visible = false;
			this.points1.Pointer.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.points1.Pointer.Brush.ForegroundColor = System.Drawing.Color.Empty;
			this.points1.Pointer.Dark3D = false;
			this.points1.Pointer.Draw3D = false;
			this.points1.Pointer.HorizSize = 1;
			this.points1.Pointer.InflateMargins = false;
			this.points1.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Square;
			this.points1.Pointer.VertSize = 1;
			this.points1.Pointer.Visible = true;
			this.points1.ShowInLegend = false;
			this.points1.Title = "points1";
			this.points1.XValues.DataMember = "X";
			this.points1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			this.points1.YValues.DataMember = "Y";
			// 
			// ConstellationDiagram
			// 
			this.Controls.Add(this.ConstellationChart);
			this.Name = "ConstellationDiagram";
			this.Size = new System.Drawing.Size(240, 240);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// m_seriesIndex is not reset, so AddPoints continues at the series it was last filling.
		/// </summary>
		public void Clear()
		{
			foreach (Series s in ConstellationChart.Series)
			{
				s.Clear();
			}
			// The history is cleared as well, so the progressive fade starts again from one frame.
			pointHistory.Clear();
		}

		/// <summary>
		/// The ++ in AddPoints reads the index and writes it back plus one. For example, 9 becomes
		/// 10, which reaches MAX_SERIES, so the index wraps to 0.
		/// </summary>
		private int CurrentSeriesIndex
		{
			get
			{
				return m_seriesIndex;
			}
			set
			{
				// Wraps the index back to 0 so it never goes past MAX_SERIES - 1 or the last series.
				if (value >= MAX_SERIES || value >= ConstellationChart.Series.Count)
				{
					m_seriesIndex = 0;
				}
				else
				{
					m_seriesIndex = value;
				}
			}
		}

		public void AddPoints(short[] symbols)
		{
			// Only TeeChart exceptions are caught. A null array still throws at symbols.Length,
			// and points added before a caught exception stay plotted.
			try
			{
				// Samples are interleaved X,Y pairs. An odd trailing value is ignored.
				for (int x = 0; x < symbols.Length / 2; x++)
				{
					ConstellationChart.Series[CurrentSeriesIndex].Add(symbols[x * 2] * scalingFactor, symbols[x * 2 + 1] * scalingFactor);
					// Once a series holds 500 points, the next series in the ring is emptied and
					// becomes the target. At most MAX_SERIES batches stay on screen, and the
					// oldest batch is replaced first.
					if (ConstellationChart.Series[CurrentSeriesIndex].Count >= MAX_SERIES_POINTS)
					{
						CurrentSeriesIndex++;
						// The next series may still hold a full batch from an earlier pass, so
						// clearing it here lets it take the newest points.
						ConstellationChart.Series[CurrentSeriesIndex].Clear();
					}
				}
			}
			catch (Steema.TeeChart.TeeChartException)
			{
				//This exception will occasionally be triggered while running the constellation. Just eat the exception
			}
		}

		/// <summary>
		/// Same as AddPoints: points accumulate across calls instead of replacing the previous
		/// frame.
		/// </summary>
		public void Draw(short[] symbolData)
		{
			AddPoints(symbolData);
		}

		public void DrawProgressive(short[] symbolData)
		{
			short xCoord;
			short yCoord;
			// Any exception here is swallowed. A failure partway through leaves the current redraw
			// only partly plotted.
			try
			{
				// Every frame is redrawn from the history, so all series are emptied first.
				foreach (Series s in ConstellationChart.Series)
				{
					s.Clear();
				}
				// The array is stored by reference, so it is drawn again on later calls until it
				// ages out.
				pointHistory.Add(symbolData);
				// Only the newest progressiveDepth frames are kept; the oldest is dropped first.
				while (pointHistory.Count > progressiveDepth)
				{
					pointHistory.RemoveAt(0);
				}
				// The step is 255 divided by the number of stored frames, so with 30 frames each
				// older frame is about 8.5 levels darker than the next. The oldest frame is
				// dimmest and the newest is close to full red, with 255 as the cap.
				float fullBrightness = (float)255 / (float)pointHistory.Count;
				Color seriesBrightness = Color.Black;

				// Frame x is drawn into Series[x], so the chart needs at least as many series as
				// there are stored frames. The constructor and ProgressiveDepth provide this
				// through SetSeriesCount.
				for (int x = 0; x < pointHistory.Count; x++)
				{
					symbolData = (short[])pointHistory[x];
					// Each frame's brightness builds on the previous frame's rounded red value,
					// and Convert.ToInt32 rounds halves to even. With 30 frames, 8.5 rounds to 8
					// and 16.5 to 16, giving 8, 16, … 240. With 3 frames the values are 85, 170
					// and 255.
					int intensity = Convert.ToInt32(seriesBrightness.R + fullBrightness);
					if (intensity > 255)
						intensity = 255;
					seriesBrightness = Color.FromArgb(intensity, 0, 0);
					for (int y = 0; y < symbolData.Length / 2; y++)
					{
						// The cast to short drops the fraction of the scaled value.
						xCoord = (short)(symbolData[y * 2] * scalingFactor);
						yCoord = (short)(symbolData[y * 2 + 1] * scalingFactor);
						// Points outside ±126/127, and points at the origin, are moved to 1024.
						// That is far outside the fixed axis range of about ±135, so they are
						// still added but never visible.
						if (xCoord > 126 || xCoord < -127 || yCoord > 126 || yCoord < -127)
						{
							yCoord = xCoord = 1024;
						}
						else if (xCoord == 0 && yCoord == 0)
						{
							yCoord = xCoord = 1024;
						}

						// The colour applies to the whole series, so every point of frame x shares
						// one shade. An empty frame never sets a colour.
						ConstellationChart.Series[x].Color = seriesBrightness;
						ConstellationChart.Series[x].Add(xCoord, yCoord);
					}
				}
			}
			catch
			{ //do nothing
			}		
		}
	}
}
