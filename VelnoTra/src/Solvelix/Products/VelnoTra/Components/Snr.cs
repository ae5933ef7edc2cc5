/*
 * Shows signal-to-noise readings as one bar per carrier, with a running average in the chart's
 * subheader. Start launches a background poller. While Frequency is nonzero and a device is set,
 * the poller tunes the device, reads one SNR measurement and posts the chart and average updates
 * to the UI thread with BeginInvoke. One mutex is shared by the poller's tune-read block, Stop and
 * SetGraphRange, so a Frequency or Bandwidth change clears the bars outside a measurement. The
 * poller reads Device and Frequency on every pass, so they may be set before or after Start.
 */
using System;
using System.Collections;
using System.Threading;

using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using Steema.TeeChart.Drawing;

namespace Solvelix.Products.VelnoTra.Components
{
	public class Snr : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Carrier numbers run from 100 to 6000, the same range the designer fixes on the bottom
		/// axis.
		/// </summary>
		private const int CARRIER_MINUMUM = 100;
		private const int CARRIER_MAXIMUM = 6000;

		private IVelnoTraDevice device;
		private Thread poller;
		private int frequency;
		private int bandwidth;
		private bool isRunning;
		private System.ComponentModel.IContainer components;
		private Steema.TeeChart.TChart snrGraph;
		private Steema.TeeChart.Styles.Bar bar1;
		private System.Threading.Mutex mutex = new System.Threading.Mutex();
		private System.Drawing.Color color = System.Drawing.Color.Red;
		/// <summary>
		/// Holds boxed double SNR values since the last carrier-maximum reading, and
		/// UpdateSnrAverage averages all of them. A carrier read twice therefore counts twice:
		/// carrier 200 read as 10.0 then 12.0, plus carrier 300 at 20.0, averages 14.0, while the
		/// two bars show 12.0 and 20.0.
		/// </summary>
		private ArrayList snrValues = new ArrayList();

		public IVelnoTraDevice Device
		{
			set { device = value; }
		}

		public int Frequency
		{
			// Frequency is in Hz
			get { return frequency; }
			set
			{
				frequency = value;
				// Changing the frequency clears the bars.
				SetGraphRange();
			}
		}

		public int Bandwidth
		{
			get { return bandwidth; }
			set
			{
				bandwidth = value;
				SetGraphRange();
			}
		}

		public bool IsRunning
		{
			get { return isRunning; }
		}

		public Snr()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Leaves snrValues untouched, so the subheader average keeps counting the earlier
		/// readings.
		/// </summary>
		public void Clear() { snrGraph.Chart.Series[0].Clear(); }

		public void Start()
		{
			poller = new Thread(new ThreadStart(SnrThread));
			poller.Name = "Signal-To-Noise";
			poller.IsBackground = true;
			// Set before the thread starts, since SnrThread exits as soon as it sees isRunning
			// false.
			isRunning = true;
			poller.Start();
		}

		public void Stop()
		{
			if ((poller != null) && (isRunning))
			{
				// Holding the mutex while aborting means the poller can't be inside its locked
				// tune-read block, so the abort never lands partway through a measurement.
				mutex.WaitOne();
				poller.Abort();
				mutex.ReleaseMutex();
			}

			// Cleared even when no poller ran, so IsRunning reports false after any Stop call.
			isRunning = false;
		}

		private void SnrThread()
		{
			while (isRunning)
			{
				// A frequency of zero means nothing to tune yet, so the device isn't touched.
				if (frequency == 0)
				{
					Thread.Sleep(500);
					continue;
				}

				if (device != null)
				{
					// The tune and read happen under one lock, so Stop can't fall between them;
					// the chart update is handed to the UI thread.
					mutex.WaitOne();

					device.TunerFrequencyHz = frequency;

					// Read here on the poller thread and captured, so the posted delegate labels
					// the chart with the units in force at measurement time.
					Types.LevelMeasurementUnits units = Measurement.Units;
					SnrMeasurement snr = device.GetSnr();

					// The lock stays held through this pause and the BeginInvoke post, and is
					// released only after the UI update has been queued.
					Thread.Sleep(10);
					try
					{
						BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate
						{
							snrGraph.Chart.Axes.Left.Title.Caption = GetUnitLabel(units);
							UpdateSnrGraph(snr);
							UpdateSnrAverage(snr, units);
						}));
					}
					catch (InvalidOperationException)
					{
						// The graph's window is gone: the program is closing.
					}

					mutex.ReleaseMutex();
				}
			}
		}

		private void SetGraphRange()
		{
			mutex.WaitOne();

			// Clear the current graph
			snrGraph.Chart.Series[0].Clear();

			mutex.ReleaseMutex();
		}

		/// <summary>
		/// Returns "dB" whatever units value is passed.
		/// </summary>
		private string GetUnitLabel(Types.LevelMeasurementUnits units)
		{
			return "dB";
		}

		private void UpdateSnrGraph(SnrMeasurement s)
		{
			// Update the points in the graph
			if (s.carrier == Snr.CARRIER_MAXIMUM)
			{
				// A reading at CARRIER_MAXIMUM starts a new sweep: the average restarts and the
				// bar colour swaps between Red and Blue, so each sweep's bars share one colour.
				snrValues.Clear();
				// Only Red and Blue alternate; color starts as Red, so the first maximum-carrier
				// reading turns the bars Blue.
				if (color == System.Drawing.Color.Blue)
					color = System.Drawing.Color.Red;
				else if (color == System.Drawing.Color.Red)
					color = System.Drawing.Color.Blue;
			}

			if (snrGraph.Chart.Series.Count > 0)
			{
				// Each carrier keeps one bar; a repeat reading overwrites its value and colour in
				// place.
				int index = snrGraph.Chart.Series[0].ValuesLists[0].IndexOf(s.carrier);

				// IndexOf looks up the carrier as an X value, so carrier 450 read twice keeps a
				// single bar at 450.
				if (index == -1)
				{
					// Gets here if this carrier doesn't exist in the series
					snrGraph.Chart.Series[0].Add(s.carrier, s.snr, color);
				}
				else
				{
					snrGraph.Chart.Series[0].XValues[index] = s.carrier;
					snrGraph.Chart.Series[0].YValues[index] = s.snr;
					snrGraph.Chart.Series[0].Colors[index] = color;
				}

				snrGraph.Chart.Series[0].Repaint();
			}
		}

		private void UpdateSnrAverage(SnrMeasurement s, Types.LevelMeasurementUnits units)
		{
			double average = 0.0;
			double sum = 0.0;

			snrValues.Add(s.snr);
			foreach (double value in snrValues)
			{
				sum = sum + value;
			}
			// The count is at least one because the new value was just added. Example: 20.0, 21.0
			// and 22.5 give 63.5 / 3, which rounds to 21.2.
			average = Math.Round(sum / snrValues.Count, 1);

			string unitsLabel = GetUnitLabel(units);
			// The "#.0" format keeps one decimal and drops a zero integer part, so an average of
			// 0.5 shows as ".5 dB" and 21.2 as "21.2 dB".
			snrGraph.Chart.SubHeader.Lines = new string[] { string.Format(Types.VelnoTraCulture, "SNR Average = {0} {1}", average.ToString("#.0", Types.VelnoTraCulture), unitsLabel) };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit Dispose, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Solvelix.Products.VelnoTra.Components.Snr));
			this.snrGraph = new Steema.TeeChart.TChart();
			this.bar1 = new Steema.TeeChart.Styles.Bar();
			this.SuspendLayout();
			// 
			// snrGraph
			// 
			// 
			// 
			// 
			this.snrGraph.Aspect.ElevationFloat = 345;
			this.snrGraph.Aspect.RotationFloat = 345;
			this.snrGraph.Aspect.View3D = false;
			this.snrGraph.Axes.Bottom.AutomaticMaximum = false;
			this.snrGraph.Axes.Bottom.AutomaticMinimum = false;
			this.snrGraph.Axes.Bottom.AxisPen.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Axes.Bottom.AxisPen.Width = 1;
			this.snrGraph.Axes.Bottom.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.snrGraph.Axes.Bottom.Grid.ZPosition = 0;
			this.snrGraph.Axes.Bottom.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Axes.Bottom.Labels.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Bottom.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Bottom.Labels.Shadow.Visible = false;
			this.snrGraph.Axes.Bottom.Labels.Style = Steema.TeeChart.AxisLabelStyle.None;
			this.snrGraph.Axes.Bottom.Labels.Visible = false;
			this.snrGraph.Axes.Bottom.Maximum = 6000;
			this.snrGraph.Axes.Bottom.Minimum = 100;
			this.snrGraph.Axes.Bottom.MinorGrid.Width = 0;
			this.snrGraph.Axes.Bottom.MinorTicks.Visible = false;
			this.snrGraph.Axes.Bottom.Ticks.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Axes.Bottom.TicksInner.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Axes.Bottom.Title.Caption = "Carriers";
			this.snrGraph.Axes.Bottom.Title.Font.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Axes.Bottom.Title.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Bottom.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Bottom.Title.Lines = new string[] {
        "Carriers"};
			this.snrGraph.Axes.Bottom.Title.Shadow.Visible = false;
			this.snrGraph.Axes.Depth.Automatic = true;
			this.snrGraph.Axes.Depth.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.snrGraph.Axes.Depth.Grid.ZPosition = 0;
			this.snrGraph.Axes.Depth.Labels.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Depth.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Depth.Labels.Shadow.Visible = false;
			this.snrGraph.Axes.Depth.Title.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Depth.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Depth.Title.Shadow.Visible = false;
			this.snrGraph.Axes.DepthTop.Automatic = true;
			this.snrGraph.Axes.DepthTop.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.snrGraph.Axes.DepthTop.Grid.ZPosition = 0;
			this.snrGraph.Axes.DepthTop.Labels.Font.Shadow.Visible = false;
			this.snrGraph.Axes.DepthTop.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.DepthTop.Labels.Shadow.Visible = false;
			this.snrGraph.Axes.DepthTop.Title.Font.Shadow.Visible = false;
			this.snrGraph.Axes.DepthTop.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.DepthTop.Title.Shadow.Visible = false;
			this.snrGraph.Axes.Left.AutomaticMinimum = false;
			this.snrGraph.Axes.Left.AxisPen.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Axes.Left.AxisPen.Width = 1;
			this.snrGraph.Axes.Left.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.snrGraph.Axes.Left.Grid.ZPosition = 0;
			this.snrGraph.Axes.Left.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Axes.Left.Labels.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Left.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Left.Labels.Shadow.Visible = false;
			this.snrGraph.Axes.Left.MaximumOffset = 40;
			this.snrGraph.Axes.Left.Minimum = 0;
			this.snrGraph.Axes.Left.Ticks.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Axes.Left.TicksInner.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Axes.Left.Title.Caption = "Units";
			this.snrGraph.Axes.Left.Title.Font.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Axes.Left.Title.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Left.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Left.Title.Lines = new string[] {
        "Units"};
			this.snrGraph.Axes.Left.Title.Shadow.Visible = false;
			this.snrGraph.Axes.Right.Automatic = true;
			this.snrGraph.Axes.Right.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.snrGraph.Axes.Right.Grid.ZPosition = 0;
			this.snrGraph.Axes.Right.Labels.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Right.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Right.Labels.Shadow.Visible = false;
			this.snrGraph.Axes.Right.Title.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Right.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Right.Title.Shadow.Visible = false;
			this.snrGraph.Axes.Right.Visible = false;
			this.snrGraph.Axes.Top.Automatic = true;
			this.snrGraph.Axes.Top.Grid.Style = System.Drawing.Drawing2D.DashStyle.Dash;
			this.snrGraph.Axes.Top.Grid.ZPosition = 0;
			this.snrGraph.Axes.Top.Labels.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Top.Labels.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Top.Labels.Shadow.Visible = false;
			this.snrGraph.Axes.Top.Title.Font.Shadow.Visible = false;
			this.snrGraph.Axes.Top.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Axes.Top.Title.Shadow.Visible = false;
			this.snrGraph.Axes.Top.Visible = false;
			this.snrGraph.Cursor = System.Windows.Forms.Cursors.Default;
			this.snrGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// 
			// 
			this.snrGraph.Footer.Font.Shadow.Visible = false;
			this.snrGraph.Footer.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Footer.Shadow.Visible = false;
			// 
			// 
			// 
			this.snrGraph.Header.Font.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.Header.Font.Shadow.Visible = false;
			this.snrGraph.Header.Font.Size = 11;
			this.snrGraph.Header.Font.SizeFloat = 11F;
			this.snrGraph.Header.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Header.Lines = new string[] {
        "SNR Detail"};
			this.snrGraph.Header.Shadow.Visible = false;
			// 
			// 
			// 
			this.snrGraph.Legend.Font.Shadow.Visible = false;
			this.snrGraph.Legend.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Legend.Title.Font.Bold = true;
			this.snrGraph.Legend.Title.Font.Shadow.Visible = false;
			this.snrGraph.Legend.Title.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.Legend.Title.Pen.Visible = false;
			this.snrGraph.Legend.Title.Shadow.Visible = false;
			this.snrGraph.Legend.Visible = false;
			this.snrGraph.Location = new System.Drawing.Point(0, 0);
			this.snrGraph.Name = "snrGraph";
			// 
			// 
			// 
			this.snrGraph.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
			this.snrGraph.Panel.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(0)), ((byte)(0)));
			this.snrGraph.Panel.Pen.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Panel.Shadow.Visible = false;
			this.snrGraph.Panning.Allow = Steema.TeeChart.ScrollModes.None;
			this.snrGraph.Series.Add(this.bar1);
			this.snrGraph.Size = new System.Drawing.Size(686, 397);
			// 
			// 
			// 
			this.snrGraph.SubFooter.Font.Shadow.Visible = false;
			this.snrGraph.SubFooter.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.SubFooter.Shadow.Visible = false;
			// 
			// 
			// 
			this.snrGraph.SubHeader.Font.Brush.Color = System.Drawing.Color.FromArgb(((byte)(0)), ((byte)(255)), ((byte)(0)));
			this.snrGraph.SubHeader.Font.Shadow.Visible = false;
			this.snrGraph.SubHeader.Font.Size = 9;
			this.snrGraph.SubHeader.Font.SizeFloat = 9F;
			this.snrGraph.SubHeader.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.snrGraph.SubHeader.Lines = new string[] {
        "SNR Average = "};
			this.snrGraph.SubHeader.Shadow.Visible = false;
			this.snrGraph.TabIndex = 0;
			// 
			// 
			// 
			this.snrGraph.Walls.Back.AutoHide = false;
			this.snrGraph.Walls.Back.Pen.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Walls.Back.Shadow.Visible = false;
			// 
			// 
			// 
			this.snrGraph.Walls.Bottom.AutoHide = false;
			this.snrGraph.Walls.Bottom.Shadow.Visible = false;
			// 
			// 
			// 
			this.snrGraph.Walls.Left.AutoHide = false;
			this.snrGraph.Walls.Left.Pen.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Walls.Left.Shadow.Visible = false;
			// 
			// 
			// 
			this.snrGraph.Walls.Right.AutoHide = false;
			this.snrGraph.Walls.Right.Pen.Color = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.snrGraph.Walls.Right.Shadow.Visible = false;
			this.snrGraph.Walls.Right.Visible = true;
			this.snrGraph.Walls.Visible = false;
			this.snrGraph.Zoom.Allow = false;
			// 
			// bar1
			// 
			this.bar1.BarStyle = Steema.TeeChart.Styles.BarStyles.RectGradient;
			this.bar1.BarWidthPercent = 1;
			this.bar1.Brush.Color = System.Drawing.Color.Red;
			this.bar1.Gradient.EndColor = System.Drawing.Color.Red;
			this.bar1.Gradient.Visible = true;
			this.bar1.Dark3D = false;
			// 
			// 
			// 
			this.bar1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
			this.bar1.Marks.Callout.ArrowHeadSize = 8;
			this.bar1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
			this.bar1.Marks.Callout.Distance = 0;
			this.bar1.Marks.Callout.Draw3D = false;
			this.bar1.Marks.Callout.Length = 20;
			this.bar1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
			// 
			// 
			// 
			this.bar1.Marks.Font.Shadow.Visible = false;
			this.bar1.Marks.Font.Unit = System.Drawing.GraphicsUnit.World;
			this.bar1.Marks.Visible = false;
			this.bar1.Pen.Color = System.Drawing.Color.FromArgb(((byte)(153)), ((byte)(0)), ((byte)(0)));
			this.bar1.ShowInLegend = false;
			this.bar1.SideMargins = false;
			this.bar1.Title = "bar1";
			// 
			// 
			// 
			this.bar1.XValues.DataMember = "X";
			this.bar1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
			// 
			// 
			// 
			this.bar1.YValues.DataMember = "Bar";
			// 
			// Snr
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.snrGraph);
			this.Name = "Snr";
			this.Size = new System.Drawing.Size(686, 397);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
