using System;
using System.Threading;
using System.Windows.Forms;

using VelnoTra.Devices;
using VelnoTra.Devices.Shared.DeviceArgs;
using VelnoTra.Devices.Shared.DeviceTypes;

using VelnoTra.Settings;
using VelnoTra.Settings.Types;
using VelnoTra.Settings.Configuration;

using VelnoTra.Log;

namespace VelnoTra.Components
{
	public class SpectrumManagerDualTuner : SpectrumManager
	{
        // Spectrum ranges
        private static Level MIN_Y = new Level(-88.75);
        private static Level MAX_Y = new Level(11.25);

        // Used for adjusting the spectrum to cover the Pilot Tone.
        private const int PILOT_OFFSET = 2700000;

        // Used for adjusting the graph size to accurately comprehend the max and min points of the data-set
        private const double CHART_OFFSET = 2.5;

        // The current point index on the graph
        private int m_pointIndex = 0;

        // A reference to the spectrumParams held in this class.
        // since we need to remove it before adding a new one, we need to access the spectrumParams instance
        // in a way to be able to remove it from the RfDevice spectrum progress event.
        private SpectrumProgressHandler spectrumParams;

        /// <summary>
        /// Constructor for the Spectrum Manager object.
        /// </summary>
        /// <param name="device">GenericDevice of the SpectrumManager on which it should be running.</param>
        /// <param name="spectrumDisplay">Spectrum display the points are drawn on.</param>
		public SpectrumManagerDualTuner(IDevice device, Spectrum spectrumDisplay)
			: base(device, spectrumDisplay)
		{
            // Start the continuious loop on a thread
            spectrumParams = DrawSpectrum;
            rfxDevice.SpectrumProgHandler += spectrumParams;

            pollingThread = new Thread(SpectrumManagerThread);
            pollingThread.Name = "SpectrumManagerDtu236a - Main Thread";
            pollingThread.IsBackground = true;
            pollingThread.Start();

            // Fixed 2-unit ticks. Turning Automatic off lets SetGraphSize set the axis limits.
            displayObj.Chart.Chart.Axes.Left.Increment = 2;
            displayObj.Chart.Chart.Axes.Left.Automatic = false;
        }

        /// <summary>
        /// The main continuous loop for the spectrum manager. It should be running and sleeping all the time
        /// to avoid possible race conditions.
        /// </summary>
        private void SpectrumManagerThread()
        {
            m_pointIndex = 0;

            // Continually update the spectrum until the object is destroyed.
            while (threadShouldBeRunning)
            {
                // Some good conditions to sleep - don't waste the cpu
                if ((Step == 0 || baseFrequency == 0 || maximum == minimum) && Mode != SpectrumMode.System || shouldBeAsleep)
                {
                    Thread.Sleep(50);
                    continue;
                }

                mutex.WaitOne();

                // Should we reset the data?
                if (reset)
                {
                    // We are resetting, so we want to ignore stray points that may have come in
                    m_pointIndex = 0;

                    // Clear the reset flag, we've done it
                    reset = false;

                    // Calculate my ranges
                    SetRangesBasedOnType(false);
                    // The zoom is undone before clearing, so the new sweep is shown at the full
                    // axis range.
                    displayObj.Chart.BeginInvoke((MethodInvoker)delegate
                    {
                        displayObj.Chart.Chart.Zoom.Undo();
                        displayObj.Chart.Chart.Series[0].Clear();
                        displayObj.Chart.Chart.Series[1].Clear();

                        // Process pending events so those clears finish up and the next sweep will be good.
                        Application.DoEvents();
                    });
                }

                if (!shouldBeAsleep)
                {

                    Thread.Sleep(50);

                    int tempMinimum = 0;
                    int tempMaximum = 0;
                    int tempStep = 0;

                    // Set to a default value
                    int test = 6;

                    // Set before the sweep starts, and cleared only when DrawSpectrum sees "Done".
                    // Until then this loop sleeps, so only one sweep runs at a time.
                    shouldBeAsleep = true;

                    // Set the captions on the unit scale.
                    SetUnitCaption();

                    for (int i = 0; i < displayObj.Chart.Chart.Series.Count; i++)
                    {
                        displayObj.Chart.Chart.Series[i].ColorEach = true;
                        for (int j = 0; j < displayObj.Chart.Chart.Series[i].Colors.Count; j++)
                        {
                            displayObj.Chart.Chart.Series[i].Colors[j] = System.Drawing.Color.Blue;
                        }

                        displayObj.Chart.Chart.Series[i].Repaint();
                    }

                    if (Mode == SpectrumMode.System)
                    {
                        // The System mode sweep always covers 44 MHz to 999 MHz, whatever minimum
                        // and maximum hold.
                        tempMinimum = 44000000;
                        tempMaximum = 999000000;
                        test = 5;
                    }
                    else
                    {
                        tempMinimum = minimum;
                        tempMaximum = maximum;
                        test = 6;
                    }

                    // The step is copied under the mutex, together with the bounds, so one sweep
                    // starts with a consistent set of values.
                    tempStep = Step;
                    
                    // Now start the spectrum
                    rfxDevice.StartSpectrum(
                        tempMinimum,
                        tempMaximum,
                        test,
                        tempStep
                        );

                }

                // Every path past WaitOne reaches this release. An exception in between would
                // leave the mutex held.
                mutex.ReleaseMutex();
            }
        }

		/// <summary>
		/// Callback to draw a spectrum point.
		/// </summary>
		/// <param name="e">EventArgs object containing frequency, level and progress state.</param>
        protected void DrawSpectrum(SpectrumProgressArgs e)
        {
            // Points past the end of the buffer are dropped. Any progress other than "Running"
            // rewinds the index, so the next sweep draws from point 0 again.
            if (e.Progress == "Running" && m_pointIndex < points.Length)
            {
                // Get my point value and check that it isn't over my max/min
                int numVal = e.Frequency;
                // The level is clamped in dBm to the chart limits before unit conversion. For
                // example, a reading of 20 dBm plots as 11.25 dBm and -100 dBm plots as -88.75
                // dBm.
                Level level = new Level(Math.Max(MIN_Y.Get(LevelMeasurementUnits.dBm), 
                    Math.Min(MAX_Y.Get(LevelMeasurementUnits.dBm), e.Level)));
                
                // Get my value in the selected units
                float offset = (float)level.Get(Measurement.Units);
                if (TestPointModeManager.Enabled)
                {
                    // The test-point offset is added after the clamp, so an offset point can land
                    // outside MIN_Y..MAX_Y.
                    offset += TestPointModeManager.Offset;
                }

                // Set my point value and draw it
                points[m_pointIndex].X = (float)(numVal / 1e6f);
                points[m_pointIndex].Y = offset;

                // The point is stored in points first and then drawn, so the buffer always matches
                // what is on screen.
                DrawPoint(m_pointIndex, points[m_pointIndex]);

                // Set the graph size
                SetGraphSize();

                // Increment my point index
                m_pointIndex++;
            }
            else
            {
                // Reset my index
                m_pointIndex = 0;
                if (e.Progress == "Done")
                {
                    // We're done - tell the loop it can repeat itself
                    shouldBeAsleep = false;
                }
            }
        }

        /// <summary>
        /// To adjust the graph accurately to the level of the display values - this will
        /// traverse the display graph and set the maximum, minimum levels.
        /// </summary>
        private void SetGraphSize()
        {
            // Initial values
            double minY = MIN_Y.Get(Measurement.Units);
            double maxY = MAX_Y.Get(Measurement.Units);

            // Start with the global min & max.
            double adjustedMin = minY;
            double adjustedMax = maxY;

            // A user range autoscales to the data with a CHART_OFFSET margin on each side, held
            // inside the global limits. The System band keeps the full fixed range.
            if (Mode != SpectrumMode.System)
            {
                // Recover the min and max values from the SweepData.
                double currentMinimum = displayObj.Chart.Chart.Series[0].MinYValue();
                double currentMaximum = displayObj.Chart.Chart.Series[0].MaxYValue();

                // Start with the max of the global and current mins.
                adjustedMin = Math.Max(minY, currentMinimum - CHART_OFFSET);
                
                // End with the min of the new min and 5 less than the global max.
                adjustedMin = Math.Min(adjustedMin, maxY - 5);

                // Start with the min of the global and current maxes.
                adjustedMax = Math.Min(maxY, currentMaximum + CHART_OFFSET);
                
                // End with the max of the new max and 5 more than the global min.
                adjustedMax = Math.Max(adjustedMax, minY + 5);
            }
            else
            {
                displayObj.Origin = MIN_Y.Get(Measurement.Units);
            }

            // Adjust the chart size based on the values we've generated.
            displayObj.Chart.Chart.Axes.Left.Minimum = adjustedMin;
            displayObj.Chart.Chart.Axes.Left.Maximum = adjustedMax;
        }

        protected override void AdjustMinMax()
        {
            // The System band has fixed limits, so it is never widened.
            if (Mode != SpectrumMode.System)
            {
                // When a range starts at or above 995.5 MHz, its top is raised by PILOT_OFFSET
                // (2.7 MHz) so the pilot tone is included. For example, 995500000..998000000
                // becomes 995500000..1000700000.
                if (minimum >= 995500000)
                {
                    // This widens the stored range itself, so it should run only once per range
                    // change.
                    maximum += PILOT_OFFSET;
                }
            }
            // The base adjustment runs after the pilot widening, so it sees the widened maximum.
            base.AdjustMinMax();
        }

	}
}
