using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using Solvelix;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using Solvelix.Products.VelnoTra;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.GuiComponents.Diagrams;

namespace Solvelix.Products.VelnoTra
{
  /// <summary>
  /// Sub-class of <see cref="SpectrumManager"/> when the device is from the family 203b/206d/236a  ; 
  /// the frequency offset used is PILOT_OFFSET.
  /// </summary>
  public class SpectrumManager236a : SpectrumManager
  {
    /// <summary>
    /// Subtracted from every swept frequency before it is sent to the tuner. For example, a 100 MHz
    /// plot point is tuned as 97,300,000 Hz. FCC mode tunes the table values as they are.
    /// </summary>
    private const int PILOT_OFFSET = 2700000;

    // What to scan for FCC Mode
    #region digital vhf freq table
    private int[] FCCFreqs = new int[] 
			{ 
				44000000,  
				57000000,  
				63000000,  
				69000000,  
				79000000,  
				85000000,  
				93000000,  
				99000000,  
				105000000, 
				111000000, 
				117000000, 
				123000000, 
				129000000, 
				135000000, 
				141000000, 
				147000000, 
				153000000, 
				159000000, 
				165000000, 
				171000000, 
				177000000, 
				183000000, 
				189000000, 
				195000000, 
				201000000, 
				207000000, 
				213000000, 
				219000000, 
				225000000, 
				231000000, 
				237000000, 
				243000000, 
				249000000, 
				255000000, 
				261000000, 
				267000000, 
				273000000, 
				279000000, 
				285000000, 
				291000000, 
				297000000, 
				303000000, 
				309000000, 
				315000000, 
				321000000, 
				327000000, 
				333000000, 
				339000000, 
				345000000, 
				351000000, 
				357000000, 
				363000000, 
				369000000, 
				375000000, 
				381000000, 
				387000000, 
				393000000, 
				399000000, 
				405000000, 
				411000000, 
				417000000, 
				423000000, 
				429000000, 
				435000000, 
				441000000, 
				447000000, 
				453000000, 
				459000000, 
				465000000, 
				471000000, 
				477000000, 
				483000000, 
				489000000, 
				495000000, 
				501000000, 
				507000000, 
				513000000, 
				519000000, 
				525000000, 
				531000000, 
				537000000, 
				543000000, 
				549000000, 
				555000000, 
				561000000, 
				567000000, 
				573000000, 
				579000000, 
				585000000, 
				591000000, 
				597000000, 
				603000000, 
				609000000, 
				615000000, 
				621000000, 
				627000000, 
				633000000, 
				639000000, 
				645000000, 
				651000000, 
				657000000, 
				663000000, 
				669000000, 
				675000000, 
				681000000, 
				687000000, 
				693000000, 
				699000000, 
				705000000, 
				711000000, 
				717000000, 
				723000000, 
				729000000, 
				735000000, 
				741000000, 
				747000000, 
				753000000, 
				759000000, 
				765000000, 
				771000000, 
				777000000, 
				783000000, 
				789000000, 
				795000000, 
				801000000, 
				807000000, 
				813000000, 
				819000000, 
				825000000, 
				831000000, 
				837000000, 
				843000000, 
				849000000, 
				855000000, 
				861000000, 
				867000000, 
				873000000, 
				879000000, 
				885000000,  
				891000000, 
				897000000, 
				903000000, 
				909000000, 
				915000000, 
				921000000, 
				927000000, 
				933000000, 
				939000000, 
				945000000, 
				951000000, 
				957000000, 
				963000000, 
				969000000, 
				975000000, 
				981000000, 
				987000000, 
				993000000, 
				999000000 
			};
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SpectrumManager236a"/> class; starts the 
    /// polling thread, which runs in the background at all times.
    /// </summary>
    /// <param name="device">An instance of a device that implements the IVelnoTraDevice. This is 
    /// the device communicating with the hardware being tested.</param>
    /// <param name="spectrumDisplay">The spectrum display that is being managed.</param>
    public SpectrumManager236a(IVelnoTraDevice device, Spectrum spectrumDisplay) : base(device, spectrumDisplay)
    {
      // Set up the thead to run at all times
      pollingThread = new Thread(new ThreadStart(SpectrumManagerThread));
      // The thread is a background thread, so it does not keep the process alive after the forms
      // close.
      pollingThread.Name = "SpectrumManager236a - Main Thread";
      pollingThread.IsBackground = true;
      pollingThread.Start();
    }
    #endregion

    #region Properties

    /// <summary>
    /// In addition to the sleep mode of the base class, the polling thread for the device's 
    /// statistics is put to sleep.
    /// </summary>
    public override bool Sleep
    {
      get
      {
        return shouldBeAsleep;
      }
      set
      {
        // The polling thread takes the same mutex for each step. Changing state under it means a
        // step never sees a half-applied sleep change. SetSpectrumMode sets Sleep while it already
        // holds the mutex; this works because the mutex can be re-entered by its owning thread.
        mutex.WaitOne();

        if (shouldBeAsleep != value)
        {
          shouldBeAsleep = value;

          // Going to sleep
          if (shouldBeAsleep)
          {
            // FCC mode sets its own inversion in SetSpectrumMode, so sleeping leaves it untouched.
            if (Mode != SpectrumMode.System)
            {
              rfxDevice.InvertMeasurementSpectrum(true);
            }

            // Start the statistics polling if not running
            if (!rfxDevice.IsStatisticsPollingEnabled())
            {
              // While the spectrum view sleeps, statistics polling is handed back on, so the
              // device keeps reporting for other displays.
              rfxDevice.StatisticsPollingEnable(true);
            }
          }
          // Waking up
          else
          {
            // The chart is redrawn on wake so points drawn before sleeping show again.
            displayObj.Chart.Refresh();
          }
        }
        mutex.ReleaseMutex();
      }
    }

    #endregion Properties

    /// <summary>
    /// Set the spectrum mode to either Rf_In (lotus/mctdviii) or Video In (236a). The FCC Mode is off by default.
    /// </summary>
    /// <param name="mode">Spectrum mode</param>
    public override void SetSpectrumMode(SpectrumMode mode)
    {
      // The polling thread is parked first, so no sweep step runs while the mode and step size
      // change.
      Sleep = true;
      mutex.WaitOne();
      
      m_Mode = mode;                // Update the spectrum mode

      // Halt the statistics polling thread
      if (rfxDevice.IsStatisticsPollingEnabled())
      {
        rfxDevice.StatisticsPollingEnable(false);
        // This gives the device time to stop statistics polling before the tuner is retuned.
        System.Threading.Thread.Sleep(250);
      }

      //-->The following reset of the tuner frequency is necessary because the middlefrequency command
      //    is sent only when not running (pressing the Start button in this case).
      if ((m_Mode == SpectrumMode.Channel) || (m_Mode == SpectrumMode.Adjacent))
      {
        rfxDevice.SetMeasurementFrequency(baseFrequency - PILOT_OFFSET);
        System.Threading.Thread.Sleep(250);

        // The first call to GetLevels is needed for the device 'handshake' to run properly; perform it from here
        double rfLevel = 0;
        double nbLevel = 0;
        double pilotLevel = 0;
        // The levels read here are discarded; only the call itself matters.
        rfxDevice.GetLevels(ref rfLevel, ref nbLevel, ref pilotLevel);
        GetUnitValue();
      }

      // Update the threshold frequency points
      if ((m_Mode == SpectrumMode.Channel) || (m_Mode == SpectrumMode.Adjacent))
      {
        // Sweep step in Hz. For example, a 50 MHz span takes 500 steps.
        m_Step = 100000; //-->100kHz acceleration - 236a is slower 
        rfxDevice.InvertMeasurementSpectrum(false);
      }
      else if (m_Mode == SpectrumMode.System)
      {
        m_Step = 1000000;
        rfxDevice.InvertMeasurementSpectrum(true);
      }

      // This recomputes minimum and maximum for the new mode before polling resumes.
      SetRangesBasedOnType(true);

      // Waking triggers a chart refresh in the Sleep setter.
      Sleep = false;
      mutex.ReleaseMutex();
    }

    #region Threaded Polling Code

    /// <summary>
    /// Run this thread in the background all the time.
    /// </summary>
    private void SpectrumManagerThread()
    {
      // In sweep mode, freq is increased before tuning. The first point plotted is therefore
      // minimum + m_Step, and minimum itself only after a wrap.
      int freq = minimum;
      int index = 0;

      while (threadShouldBeRunning)
      {
        // Without a usable step, base frequency or span, a sweep cannot advance. FCC mode needs
        // none of these because it walks its fixed table.
        if (
            ((m_Step == 0) || (baseFrequency == 0) || (maximum == minimum)) && (m_Mode != SpectrumMode.System)
           || shouldBeAsleep
           )
        {
          System.Threading.Thread.Sleep(500);
        }
        else
        {
          mutex.WaitOne();

          // Sleep may have been set between the unlocked check and acquiring the mutex, so the
          // flag is checked again here.
          if (shouldBeAsleep)
          {
            mutex.ReleaseMutex();
            continue;
          }

          offset = 0;

          // This restarts the sweep from the low end and clears both series and the zoom, so old
          // points do not mix with the new range.
          if (reset)
          {
            reset = false;
            SetRangesBasedOnType(false);
            freq = minimum;
            index = 0;

            // Reset the zoom level
            RunOnUi(delegate(object state)
            {
              displayObj.Chart.Chart.Zoom.Undo();
              displayObj.Chart.Chart.Series[0].Clear();
              displayObj.Chart.Chart.Series[1].Clear();
            });
            Application.DoEvents();
          }

          try
          {
            // Set the specified freq. Get the level. Plot it.

              if (m_Mode == SpectrumMode.System)
              {
                // The index is advanced before use. On the first pass entry 0 is skipped, and each
                // later cycle starts from entry 0 after the wrap.
                if (index < (FCCFreqs.Length - 1))
                {
                  index++;
                }
                else
                {
                  // Reset the path back to the Low Freq RF Input when in RF In mode
                  rfxDevice.SetMeasurementFrequency(FCCFreqs[0] + offset);

                  // Reset the color of the points and fire a repaint
                  RunOnUi(delegate(object state)
                  {
                    displayObj.Chart.Chart.Series[1].ColorEach = true;
                    // Every point is recoloured blue at the start of each cycle. DrawPoint can then
                    // mark the current pass against the previous one.
                    for (int i = 0; i < displayObj.Chart.Chart.Series[1].Colors.Count; i++) { displayObj.Chart.Chart.Series[1].Colors[i] = Color.Blue; }
                    displayObj.Chart.Chart.Series[1].Repaint();
                  });

                  // Start the sequence back at the beginning
                  index = 0;
                }

                freq = FCCFreqs[index];
              }
              else
              {
                // The sweep wraps once freq reaches maximum. Because freq may step past maximum by
                // up to m_Step - 1, the last point can lie beyond the nominal range.
                if (freq < maximum)
                {
                  freq += m_Step;
                  index++;
                }
                else
                {
                  freq = minimum;
                  rfxDevice.SetMeasurementFrequency(freq + offset - PILOT_OFFSET);

                  // Reset the color of the points and fire a repaint
                  RunOnUi(delegate(object state)
                  {
                    for (int i = 0; i < displayObj.Chart.Chart.Series.Count; i++)
                    {
                      displayObj.Chart.Chart.Series[i].ColorEach = true;
                      for (int j = 0; j < displayObj.Chart.Chart.Series[i].Colors.Count; j++) { displayObj.Chart.Chart.Series[i].Colors[j] = Color.Blue; }
                      displayObj.Chart.Chart.Series[i].Repaint();
                    }
                  });

                  index = 0;
                }
              }

              SetUnitCaption();
              double levelOffset = GetUnitValue();
              // With test-point mode on, the axis offset is reduced. For example, unit value 0
              // with TPM offset 5 gives levelOffset -5 and a chart origin of -35.
              if (TestPointModeManager.Enabled) levelOffset -= TestPointModeManager.Offset;
              minimumLevel = -40 - levelOffset;
              displayObj.Origin = minimumLevel;

              if (m_Mode == SpectrumMode.System)
              {
                rfxDevice.SetMeasurementFrequency(freq + offset);
              }
              else
              {
                rfxDevice.SetMeasurementFrequency(freq + offset - PILOT_OFFSET);
              }

              // This gives the tuner time to settle before the level is read.
              System.Threading.Thread.Sleep(50);

              // Steps beyond the points buffer are tuned but not plotted.
              if (points.Length > index)
              {
                double rfLevel = 0;
                double nbLevel = 0;
                double pilotLevel = 0;
                points[index].X = freq / 1000000.0f;

                // Sweep levels are used for QAM or any non-FCC mode. Only FCC with another
                // modulation reads the channel level.
                if ((ModulationType == ModulationType.QAM) || (m_Mode != SpectrumMode.System))
                {
                  rfxDevice.GetSweepLevels(ref rfLevel, ref nbLevel);

                  // 236a: PILOT_OFFSET Hz offset is currently not applied 
                  points[index].Y = (float)(nbLevel - levelOffset);
                }
                else
                {
                  rfxDevice.GetLevels(ref rfLevel, ref nbLevel, ref pilotLevel);

                  // Apply TPM offset to readings if needed
                  double level = rfLevel;
                  // The TPM offset is added to the reading here, on top of its removal from
                  // levelOffset.
                  if (TestPointModeManager.Enabled) level += TestPointModeManager.Offset;

                  // Store in points array
                  points[index].Y = Convert.ToSingle(level - levelOffset);
                }
                DrawPoint(index, points[index]);
              }
          }
          catch
          {
          }

          mutex.ReleaseMutex();
          System.Threading.Thread.Sleep(25);
          // This runs pending UI messages from the polling thread between steps.
          Application.DoEvents();
        }
      }
    }
    #endregion // Threaded Polling Code

    #region Protected Methods
    /// <summary>
    /// Overriden to account for PILOT_OFFSET
    /// </summary>
    protected override void AdjustMinMax()
    {
      //-->The PILOT_OFFSET is substract in the function above, since we don't go below 50Mhz or so
      if ((m_Mode != SpectrumMode.System) && (minimum >= 995500000)) 
        maximum += PILOT_OFFSET;

      // When the sweep starts at or above 995.5 MHz outside FCC mode, the top is widened by
      // PILOT_OFFSET first. For example, a 1000 MHz maximum becomes 1002.7 MHz.
      base.AdjustMinMax();
    }
    #endregion // Protected Methods
  }
}
