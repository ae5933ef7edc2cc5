using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solvelix.GuiComponents.Diagrams
{
    /// <summary>
    /// The spectrum display a SpectrumManager sweeps into. Chart.Series[0] holds the channel and
    /// adjacent sweeps, Series[1] the system (band) sweep; both are bars standing on Origin, the
    /// lowest level shown. The manager sets the frequency axis (MHz), the level caption and the
    /// header.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Spectrum : UserControl
    {
        private Steema.TeeChart.TChart spectrumChart;
        private Steema.TeeChart.Styles.Bar channelSweep;
        private Steema.TeeChart.Styles.Bar bandSweep;

        public Spectrum()
        {
            InitializeComponent();
        }

        public Steema.TeeChart.TChart Chart
        {
            get { return spectrumChart; }
        }

        /// <summary>
        /// Level the bars of both sweeps stand on. A sweep sets it from its own thread: the
        /// series' repaint posts it to the chart's thread.
        /// </summary>
        public double Origin
        {
            get { return channelSweep.Origin; }
            set
            {
                channelSweep.Origin = value;
                bandSweep.Origin = value;
                channelSweep.Repaint();
            }
        }

        public void Clear()
        {
            foreach (Steema.TeeChart.Styles.Series series in spectrumChart.Series)
            {
                series.Clear();
            }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.spectrumChart = new Steema.TeeChart.TChart();
            this.channelSweep = new Steema.TeeChart.Styles.Bar();
            this.bandSweep = new Steema.TeeChart.Styles.Bar();
            this.SuspendLayout();
            //
            // spectrumChart
            //
            this.spectrumChart.Axes.Bottom.Automatic = false;
            this.spectrumChart.Axes.Bottom.Minimum = 0;
            this.spectrumChart.Axes.Bottom.Maximum = 1000;
            this.spectrumChart.Axes.Bottom.AxisPen.Color = Color.White;
            this.spectrumChart.Axes.Bottom.Labels.Font.Brush.Color = Color.White;
            this.spectrumChart.Axes.Bottom.Title.Caption = "Frequency (MHz)";
            this.spectrumChart.Axes.Bottom.Title.Font.Brush.Color = Color.White;
            this.spectrumChart.Axes.Left.AxisPen.Color = Color.White;
            this.spectrumChart.Axes.Left.Labels.Font.Brush.Color = Color.White;
            this.spectrumChart.Axes.Left.Title.Font.Brush.Color = Color.White;
            this.spectrumChart.Dock = DockStyle.Fill;
            this.spectrumChart.Header.Font.Bold = true;
            this.spectrumChart.Header.Font.Brush.Color = Color.White;
            this.spectrumChart.Header.Font.Size = 11;
            this.spectrumChart.Header.Lines = new string[] { "Spectrum" };
            this.spectrumChart.Legend.Visible = false;
            this.spectrumChart.Name = "spectrumChart";
            this.spectrumChart.Panel.Brush.Color = Color.Black;
            this.spectrumChart.Series.Add(this.channelSweep);
            this.spectrumChart.Series.Add(this.bandSweep);
            //
            // channelSweep
            //
            this.channelSweep.Brush.Color = Color.Red;
            this.channelSweep.Pen.Visible = false;
            this.channelSweep.Title = "channelSweep";
            this.channelSweep.UseOrigin = true;
            this.channelSweep.Origin = -40D;
            //
            // bandSweep
            //
            this.bandSweep.Brush.Color = Color.Yellow;
            this.bandSweep.Pen.Visible = false;
            this.bandSweep.Title = "bandSweep";
            this.bandSweep.UseOrigin = true;
            this.bandSweep.Origin = -40D;
            //
            // Spectrum
            //
            this.Controls.Add(this.spectrumChart);
            this.Name = "Spectrum";
            this.Size = new Size(456, 300);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
