using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.GuiComponents.Diagrams
{
    /// <summary>
    /// History of the readings of each measurement, one bar per timer tick. Draw collects the
    /// readings of a series (a HistogramType value); each tick closes the bin of every series that
    /// got readings since the last tick, as their mean, and keeps the newest HISTORY_LENGTH bins.
    /// The chart shows the bins of CurrentSeries, oldest on the left.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Histogram : UserControl
    {
        #region constants
        /// <summary>
        /// Bins kept per series: two minutes at one tick a second.
        /// </summary>
        public const int HISTORY_LENGTH = 120;
        private const int TICK_INTERVAL = 1000;
        #endregion

        #region private variable declarations
        private List<float>[] history;
        private double[] binSum;
        private int[] binCount;
        private int currentSeries;
        private Steema.TeeChart.Styles.Bar bars;
        private System.Windows.Forms.Timer binTimer;
        private System.ComponentModel.IContainer histogramComponents;
        protected Steema.TeeChart.TChart HistogramChart;
        #endregion

        #region constructor
        public Histogram()
        {
            InitializeComponent();
            // One series for every HistogramType value, so any of them can be drawn or shown.
            int count = 0;
            foreach (int value in Enum.GetValues(typeof(HistogramType)))
                count = Math.Max(count, value + 1);
            history = new List<float>[count];
            for (int i = 0; i < count; i++)
                history[i] = new List<float>();
            binSum = new double[count];
            binCount = new int[count];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (histogramComponents != null))
            {
                histogramComponents.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The series shown; setting it shows that series' bins at once.
        /// </summary>
        public int CurrentSeries
        {
            get { return currentSeries; }
            set
            {
                currentSeries = value;
                ShowCurrentSeries();
            }
        }

        public string Title
        {
            get { return string.Join(" ", HistogramChart.Header.Lines); }
            set { HistogramChart.Header.Lines = new string[] { value }; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a reading to the open bin of a series.
        /// </summary>
        public void Draw(int series, float value)
        {
            binSum[series] += value;
            binCount[series]++;
        }

        /// <summary>
        /// Empties every series and its open bin.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < history.Length; i++)
            {
                history[i].Clear();
                binSum[i] = 0;
                binCount[i] = 0;
            }
            bars.Clear();
        }

        /// <summary>
        /// Starts or stops the ticks that close the bins.
        /// </summary>
        public void EnableTimer(bool enable)
        {
            binTimer.Enabled = enable;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// One tick: a series with readings gets their mean as its newest bin, and its oldest bin
        /// goes once it holds more than HISTORY_LENGTH. A series without readings is left as it is.
        /// </summary>
        internal void CloseBins()
        {
            for (int i = 0; i < history.Length; i++)
            {
                if (binCount[i] == 0)
                    continue;
                history[i].Add((float)(binSum[i] / binCount[i]));
                if (history[i].Count > HISTORY_LENGTH)
                    history[i].RemoveAt(0);
                binSum[i] = 0;
                binCount[i] = 0;
            }
            ShowCurrentSeries();
        }

        private void ShowCurrentSeries()
        {
            bars.Clear();
            if (currentSeries < 0 || currentSeries >= history.Length)
                return;
            List<float> bins = history[currentSeries];
            for (int i = 0; i < bins.Count; i++)
                bars.Add(i, bins[i]);
            bars.Repaint();
        }

        private void binTimer_Tick(object sender, EventArgs e)
        {
            CloseBins();
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.histogramComponents = new System.ComponentModel.Container();
            this.HistogramChart = new Steema.TeeChart.TChart();
            this.bars = new Steema.TeeChart.Styles.Bar();
            this.binTimer = new System.Windows.Forms.Timer(this.histogramComponents);
            this.SuspendLayout();
            //
            // HistogramChart
            //
            this.HistogramChart.Axes.Bottom.Automatic = false;
            this.HistogramChart.Axes.Bottom.Minimum = -1;
            this.HistogramChart.Axes.Bottom.Maximum = HISTORY_LENGTH;
            this.HistogramChart.Axes.Bottom.AxisPen.Color = Color.White;
            this.HistogramChart.Axes.Bottom.Grid.Visible = false;
            this.HistogramChart.Axes.Bottom.Labels.Visible = false;
            this.HistogramChart.Axes.Left.Automatic = false;
            this.HistogramChart.Axes.Left.Minimum = 0;
            this.HistogramChart.Axes.Left.Maximum = 100;
            this.HistogramChart.Axes.Left.AxisPen.Color = Color.White;
            this.HistogramChart.Axes.Left.Labels.Font.Brush.Color = Color.White;
            this.HistogramChart.Axes.Left.Title.Font.Brush.Color = Color.White;
            this.HistogramChart.Dock = DockStyle.Fill;
            this.HistogramChart.Header.Font.Bold = true;
            this.HistogramChart.Header.Font.Brush.Color = Color.White;
            this.HistogramChart.Header.Font.Size = 11;
            this.HistogramChart.Header.Lines = new string[] { "" };
            this.HistogramChart.Legend.Visible = false;
            this.HistogramChart.Name = "HistogramChart";
            this.HistogramChart.Panel.Brush.Color = Color.Black;
            this.HistogramChart.Series.Add(this.bars);
            //
            // bars
            //
            this.bars.Brush.Color = Color.Red;
            this.bars.Pen.Visible = false;
            this.bars.BarWidthPercent = 80;
            this.bars.Title = "bars";
            //
            // binTimer
            //
            this.binTimer.Interval = TICK_INTERVAL;
            this.binTimer.Tick += new System.EventHandler(this.binTimer_Tick);
            //
            // Histogram
            //
            this.Controls.Add(this.HistogramChart);
            this.Name = "Histogram";
            this.Size = new Size(376, 288);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
