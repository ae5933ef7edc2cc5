using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.GuiComponents.Diagrams;
using Solvelix.BoardsAndChips.RFXDevice;
using Steema.TeeChart.Styles;

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// Holds the swept frequency range, the point buffer sized from it and the chart state; the
    /// mutex serialises mode changes against the sleep flag.
    /// </summary>
    public abstract class SpectrumManager : IDisposable {
        #region Private background variables...
        /// <summary>
        /// All frequencies in this class are in Hz, so this is 0.5 MHz added on each side of the
        /// channel.
        /// </summary>
        protected const int EXTRA_FREQ_OFFSET = 500000; // Frequency extra span, added to the calculated span for the analog modes.
        protected const int OFFSET_DIGITAL = 2700000; // still needed for Ku-band
        protected const int OFFSET_COFDM = -434500; // still needed for OFDM

        protected Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice rfxDevice;

        protected System.Threading.Thread pollingThread;
        protected Solvelix.GuiComponents.Diagrams.Spectrum displayObj;      //The object that the class will manipulate is passed in through the constructor to the class.
        protected System.Threading.Mutex mutex;   //Provides thread synchronization.
        // Context of the thread that created this manager, used for chart updates.
        private readonly System.Threading.SynchronizationContext uiContext = System.Threading.SynchronizationContext.Current;

        private bool disposed = false;

        protected bool reset = true;                                            // Flag used to let internal variables know that the display object has been changed somehow.

        protected System.ComponentModel.Component component = new System.ComponentModel.Component();
        #endregion
        #region Protected variables
   
        /// <summary>
        /// Sized by AdjustMinMax to one slot per step across the current range.
        /// </summary>
        protected PointF[] points;

        protected bool m_UseOffset;
        protected int offset;

        /// <summary>
        /// Both start at 0, so the first AdjustMinMax with a nonzero range always sizes the buffer.
        /// </summary>
        protected int lastMaximum;                                              // Safe place to store the last maximum frequency.
        protected int lastMinimum;                                              // Safe place to store the last minimun frequency.

        protected int maximum;                                                  // Stores the current maximum frequency.
        protected int minimum;                                                  // Stores the current minimum frequency.

        protected int m_Step = 100;                                               // Step of frequency. Number that is added to the current frquency to reach the next one to be sampled.
        protected short m_SleepTime = 100;                                       // Amount of miliseconds to sleep in between Power measurements.

        protected bool threadShouldBeRunning = true;                             // Flag used to terminate the thread in a safe manner.
        protected bool shouldBeAsleep = true;                                   // Flag used to determine when the thread is idle.

        protected double minimumLevel = -40.0;                                                  // Lowest displayed level.

        protected int m_ChannelWidth;                                            
        protected Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily m_DeviceFamily;

        protected Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode m_Mode;
        protected int baseFrequency;
        protected int m_centerFrequency;
        protected Solvelix.Products.VelnoTra.Settings.Types.ModulationType m_ModulationType;
        #endregion
        #region Public properties
        public bool UseOffset
        {
            get { return this.m_UseOffset; }
            set { this.m_UseOffset = value; }
        }

        /// <summary>Gets and sets the step of frequency between power measurements.</summary>
        public int Step
        {
            get
            {
                return this.m_Step;
            }
            set
            {
                this.m_Step = value;
            }
        }

        /// <summary>Gets and sets the amount of miliseconds the thread will sleep after each power measurement.</summary>
        /// <remarks>This property is initialized to 100 miliseconds.</remarks>
        public short SleepTime
        {
            get
            {
                return this.m_SleepTime;
            }
            set
            {
                this.m_SleepTime = value;
            }
        }

        /// <summary>Gets and sets whether the thread controlling the refreshing of the spectrum should be running or not.</summary>
        /// <remarks>This property controls the flag that will terminate the refreshing thread when it is set to false.</remarks>
        public bool ShouldBeRunning
        {
            get
            {
                return this.threadShouldBeRunning;
            }
            set
            {
                // Logs only on the running-to-stopped transition, not on repeated false
                // assignments.
                if (this.threadShouldBeRunning && !value) {
                    Console.Out.WriteLine("ShouldBeRunning");
                }
                this.threadShouldBeRunning = value;
            }
        }

        /// <summary>Gets and sets whether the refreshing thread should take a break or not.</summary>
        /// <remarks>This can be used to avoid a situation where two objects are trying to control the power meter at the same time.</remarks>
        public virtual bool Sleep {
            get {
                return this.shouldBeAsleep;
            }
            set {
                // Mutex is reentrant for its owning thread, so SetSpectrumMode can set this while
                // already holding the mutex.
                mutex.WaitOne();

                if (this.shouldBeAsleep != value) {
                    this.shouldBeAsleep = value;

                    // The chart is refreshed only when waking up, not when already awake.
                    if (!this.shouldBeAsleep)
                        this.displayObj.Chart.Refresh();
                }

                mutex.ReleaseMutex();
            }
        }

        public virtual Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode Mode
        {
            get
            {
                return this.m_Mode;
            }
            set
            {
                this.m_Mode = value;
            }
        }

        public virtual void SetSpectrumMode(Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode mode)
        {
            // Set before taking the mutex because the setter takes and releases it itself.
            this.Sleep = true;

            mutex.WaitOne();

            this.m_Mode = mode;
            if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.Channel) {
                // Step is set before the ranges are recomputed, because the buffer size and title
                // text depend on it.
                this.m_Step = 100000; //100 KHz
            }
            else if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.Adjacent) {
                this.m_Step = 200000; // 200 KHz
            }
            else if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.System) {
                this.m_Step = 1000000; // 1 MHz
            }
            else {
                this.m_Step = 100000;
            }

            this.SetRangesBasedOnType(true);

            this.Sleep = false;

            mutex.ReleaseMutex();
        }

        public int Frequency
        {
            get
            {
                return this.baseFrequency;
            }
            set
            {
                // Center and base frequency are always set together; the range is rebuilt from the
                // base.
                this.m_centerFrequency = value;
                this.baseFrequency = value;
                this.SetRangesBasedOnType(true);
            }
        }

        public Solvelix.Products.VelnoTra.Settings.Types.ModulationType ModulationType
        {
            get
            {
                return this.m_ModulationType;
            }
            set
            {
                this.m_ModulationType = value;
                this.SetRangesBasedOnType(true);
            }
        }

        public int ChannelWidth
        {
            get
            {
                return this.m_ChannelWidth;
            }
            set
            {
                this.m_ChannelWidth = value;
                this.SetRangesBasedOnType(true);
            }
        }

        /// <summary>Gets and sets whether the thread controlling the refreshing of the spectrum should be running or not.</summary>
        /// <remarks>This can be used to terminate the thread that controls the spectrum. Setting it to
        /// false just means that the loop controlling the thread in the ThreadWork() method will
        ///  exit the next time 'around'. Setting it to true aborts the thread in support of the above finding.</remarks>
        public bool KillThread
        {
            get
            {
                return this.threadShouldBeRunning;
            }
            set
            {
                this.threadShouldBeRunning = value;
                // Only true aborts the thread, so pollingThread must already be assigned or this
                // throws.
                if (this.threadShouldBeRunning)
                    this.pollingThread.Abort();
            }
        }

        public Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily DeviceFamily
        {
            get
            {
                return this.m_DeviceFamily;
            }
            set
            {
                this.m_DeviceFamily = value;
                this.SetRangesBasedOnType(true);
            }
        }
        #endregion

        /// <summary>
        /// Example, Hi_Sweep with base 100 MHz and width 6 MHz: half width 3,000,000 plus 500,000
        /// gives 96.5 to 103.5 MHz. Lo_Sweep triples the half width: 90.5 to 109.5 MHz. An odd
        /// width loses 1 Hz to integer division.
        /// </summary>
        protected void SetRangesBasedOnType(bool shouldReset)
        {
            if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.Channel) {
                this.minimum = this.baseFrequency - ((this.m_ChannelWidth / 2) + EXTRA_FREQ_OFFSET);
                this.maximum = this.baseFrequency + ((this.m_ChannelWidth / 2) + EXTRA_FREQ_OFFSET);
            }
            else if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.Adjacent) {
                this.minimum = this.baseFrequency - (((this.m_ChannelWidth / 2) * 3) + EXTRA_FREQ_OFFSET);
                this.maximum = this.baseFrequency + (((this.m_ChannelWidth / 2) * 3) + EXTRA_FREQ_OFFSET);
            }
            else if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.System) {
                this.minimum = Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum;
                this.maximum = Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum;
            }
            else
            {
                this.minimum = this.baseFrequency - ((this.m_ChannelWidth / 2) + EXTRA_FREQ_OFFSET);
                this.maximum = this.baseFrequency + ((this.m_ChannelWidth / 2) + EXTRA_FREQ_OFFSET);
            }

            // Every mode is clamped to the tuner limits, so the range never leaves the tuner band.
            if (this.minimum < Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum)
                this.minimum = Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMinimum;

            if (this.maximum > Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum)
                this.maximum = Solvelix.BoardsAndChips.RFXDevice.DeviceSettings.TunerMaximum;

            // Axis is in MHz with a 2 MHz margin each side; the example above shows 94.5 to 105.5.
            this.displayObj.Chart.Chart.Axes.Bottom.Minimum = ((double)this.minimum) / 1000000 - 2;
            this.displayObj.Chart.Chart.Axes.Bottom.Maximum = ((double)this.maximum) / 1000000 + 2;

            this.SetTitleText();
            // The chart must hold at least two series: index 0 for channel sweeps, index 1 for
            // band sweep.
            this.displayObj.Chart.Chart.Series[0].Clear();
            this.displayObj.Chart.Chart.Series[1].Clear();

            // Set before AdjustMinMax so the flag is in place before the buffer is resized.
            this.reset = shouldReset;
            this.AdjustMinMax();
        }

        protected virtual void AdjustMinMax()
        {
            // A step change with unchanged bounds does not resize the buffer here.
            if (this.minimum != lastMinimum || this.maximum != lastMaximum)                                           // Lets make sure something changed before getting down to work.
            {
                this.lastMinimum = this.minimum;                                      // Update 'old' values.
                this.lastMaximum = this.maximum;

                // Example: 7,000,000 Hz at a 100,000 Hz step gives 71 points; 19,000,000 at
                // 200,000 gives 96.
                if (points == null || points.Length != ((maximum - minimum) / m_Step) + 1)    // Looks like we need to resize our array of fequencies.
                {
                    // An empty or inverted range, or a step of zero or less, falls back to 1024
                    // slots.
                    if (minimum < maximum && this.m_Step > 0)
                        points = new PointF[((maximum - minimum) / this.m_Step) + 1];                        // Fit it to the right size.
                    else
                        points = new PointF[1024];

                    for (int i = 0; i < points.Length; i++) // And initialize our array to zeros.
                        points[i] = new PointF(0, 0);
                }
            }
        }

        /// <summary>Sets the text that indicates the range and sanpling variables of this Spectrum.</summary>
        protected void SetTitleText()
        {
            // Sampling steps in KHz.
            double step = this.m_Step / 1000.0;

            // Calculate current range this spectrum is measuring in.
            double span = (this.maximum - this.minimum) - 1000000;
            // The 1 MHz subtracted above removes the two 500 kHz extras, so a 7 MHz range is shown
            // as 6.0 MHz.
            span /= 1000000;

            // Set the text.
            if (this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.Channel || this.m_Mode == Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.Adjacent) {
                // Format index {1} is the span and {0} the interval, matching the argument order
                // below.
                this.displayObj.Chart.Chart.Header.Lines = new string[] { Tools.GetEnumDescription(this.m_Mode),
					string.Format(Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture,"Span = {1} MHz, Interval = {0} KHz, RBW = 280 KHz",step.ToString("0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture), span.ToString("0.0", Solvelix.Products.VelnoTra.Settings.Types.VelnoTraCulture)) };
            }
            else {
                // Other modes keep two header lines, the second one empty.
                this.displayObj.Chart.Chart.Header.Lines = new string[] { Tools.GetEnumDescription(this.m_Mode),
					""};
            }
        }

        /// <summary>
        /// Hands a chart update to the thread that created this manager.
        /// </summary>
        protected void RunOnUi(System.Threading.SendOrPostCallback work)
        {
            if (uiContext != null) uiContext.Post(work, null);
            else work(null);
        }

        /// <summary>
        /// The display must be non-null, since every range setter writes to its chart.
        /// </summary>
        public SpectrumManager(Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice device, Solvelix.GuiComponents.Diagrams.Spectrum spectrumDisplay)
		{
            this.rfxDevice = device;
			this.displayObj = spectrumDisplay;
			this.mutex = new System.Threading.Mutex();
		}

		/// <summary>
		/// The finalizer path only marks the object disposed and touches no managed objects.
		/// </summary>
		~SpectrumManager()
		{
			Dispose(false);
        }

        /// <summary>
        /// Double buffers Chart objects
        /// </summary>
        protected void DrawPoint(int index, PointF point)
        {
            // Return if any values are NaN
            if (double.IsNaN(points[index].X) ||
                double.IsNaN(points[index].Y))
            {
                return;
            }

            // Band sweep uses the yellow series and clamps levels below minimumLevel (-40.0) to
            // that floor; other modes use the red series unclamped.
            int seriesIndex;
            if (this.m_Mode != Solvelix.Products.VelnoTra.Settings.Types.SpectrumMode.System)
            {
                seriesIndex = 0;
            }
            else
            {
                seriesIndex = 1;
                // account for display limits
                if (point.Y < minimumLevel)
                {
                    point.Y = (float)minimumLevel;
                }
            }

            Color color = seriesIndex == 0 ? Color.Red : Color.Yellow;

            SeriesCollection seriesCollection = this.displayObj.Chart.Chart.Series;

            // Return unless series is correct
            if (seriesIndex >= seriesCollection.Count)
            {
                // A chart lacking the needed series is left untouched.
                return;
            }

            Series series = seriesCollection[seriesIndex];

            // Series have pre-allocated point and color values
            // where index is the existing allocated point count
            // update for existing points, add if needed
            if (index < series.Count)
            {
                // Update value for index point
                series.XValues[index] = point.X;
                series.YValues[index] = point.Y;
                series.Colors[index] = color;
            }
            else
            {
                // Add new point
                series.Add(point.X, point.Y, color);
            }

            // Required by Double Buffering
            series.Repaint();
        }

        /// <summary>
        /// dBmV is the reference unit, so it needs no conversion value. Any unit other than dBmV
        /// and dBuV gets the dBmV-to-dBm value.
        /// </summary>
        protected double GetUnitValue() {
            double value = 0;
            if (Measurement.Units == Settings.Types.LevelMeasurementUnits.dBmV) {
                value = 0;
            }
            else if (Measurement.Units == Settings.Types.LevelMeasurementUnits.dBuV) {
                value = Settings.RFLevel.getConversion(
                   Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV,
                   Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBuV, Measurement.Device);
            }
            else {
                value = Settings.RFLevel.getConversion(
                  Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBmV,
                  Solvelix.Products.VelnoTra.Settings.Types.LevelMeasurementUnits.dBm, Measurement.Device);
            }
            return value;
        }

        /// <summary>
        /// Uses the same three-way split as GetUnitValue, so the caption always matches the
        /// conversion in use.
        /// </summary>
        protected void SetUnitCaption() {
            if (Measurement.Units == Settings.Types.LevelMeasurementUnits.dBmV) {
                this.displayObj.Chart.Chart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmvName;
            }
            else if (Measurement.Units == Settings.Types.LevelMeasurementUnits.dBuV) {
                this.displayObj.Chart.Chart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbuvName;
            }
            else {
                this.displayObj.Chart.Chart.Axes.Left.Title.Caption = Solvelix.Products.VelnoTra.Properties.Resources.strDbmName;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing) {
            // Check to see if Dispose has already been called.
            if (!this.disposed) {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing) {
                    // Dispose our components.
                    component.Dispose();

                    // Release the mutex for the thread.
                    if (this.mutex != null) {
                        try {
                            // ReleaseMutex throws ApplicationException when this thread does not
                            // own the mutex; the catch then also skips Close and clearing the
                            // field.
                            mutex.ReleaseMutex();
                            mutex.Close();
                            mutex = null;
                        }
                        catch (ApplicationException) {
                        }
                    }
                }
            }
            // Set on both paths, so a later Dispose call does nothing.
            this.disposed = true;
        }
    }
}
