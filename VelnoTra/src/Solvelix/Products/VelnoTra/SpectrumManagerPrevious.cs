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
  /// Sub-class of <see cref="SpectrumManager"/> when the device is not a 206e/avcdiv or a 203b/206d/236a. 
  /// When not using a 206e/avcdiv or a 203b/206d/236a, the device will not do a sweep; so the approach 
  /// here is to re-tune the device for every different freqency. The freqency offset used here
  /// is OFFSET_DIGITAL or OFFSET_ANALOG when in RF In mode.
  /// </summary>
  public class SpectrumManagerPrevious : SpectrumManager
  {

    // What to scan for FCC Mode
    // Here are the frequencies we're going to use for digital channels
    #region digital vhf freq table (no longer reference CommonFreqs, use 706d style freq table)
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
				885000000
			};
    #endregion


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SpectrumManagerPrevious"/> class; starts the 
    /// polling thread, which runs in the background at all times.
    /// </summary>
    /// <param name="device">An instance of a device that implements the IVelnoTraDevice. This is 
    /// the device communicating with the hardware being tested.</param>
    /// <param name="spectrumDisplay">The spectrum display that is being managed.</param>
    public SpectrumManagerPrevious(IVelnoTraDevice device, Spectrum spectrumDisplay) : base(device, spectrumDisplay)
    {
      // Set up the thead to run at all times
      pollingThread = new Thread(new ThreadStart(SpectrumManagerThread));
      // The thread is a background thread, so it does not block process exit.
      pollingThread.Name = "SpectrumManagerPrevious - Main Thread";
      pollingThread.IsBackground = true;
      pollingThread.Start();

    }
    #endregion


    #region Threaded Polling Code

    /// <summary>
    /// Each frequency is tuned separately, with no device sweep. At 600 ms settle plus 100 ms idle,
    /// each point takes about 0.7 s.
    /// </summary>
    private void SpectrumManagerThread()
    {
      int freq = minimum;
      int index = 0;
      while (threadShouldBeRunning)
      {
        // Sweep modes idle until step, base frequency and span are set. FCC mode needs only its
        // table.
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
          // if we're going to use the offset, get the offset
          if (m_UseOffset)
          {
            // The offset is re-read every step, so changes to m_UseOffset or the device family
            // take effect on the next point.
            offset = OFFSET_DIGITAL;
            if (m_DeviceFamily == DeviceFamily.Cofdm)
              offset = OFFSET_COFDM;
          }
          else { offset = 0; }

          // This restarts at minimum with cleared series and zoom after a range change.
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

          if (!shouldBeAsleep)
          {
            // Set the specified freq. Get the level. Plot it.

            if ((m_Mode == SpectrumMode.Channel) || (m_Mode == SpectrumMode.Adjacent))
            {
              // In sweep modes freq is advanced before tuning, so minimum itself is plotted only
              // after a wrap.
              if (freq < maximum)
              {
                freq += m_Step;
                index++;
              }
              else
              {
                // Reset the path back to the Low Freq RF Input when in RF In mode
                rfxDevice.TunerFrequencyHz = baseFrequency;

                freq = minimum;

                System.Threading.Thread.Sleep(1000);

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
            else
            {
              // In FCC mode the index advances before use. Entry 0 is reached only after the first
              // wrap.
              if (index < (FCCFreqs.Length - 1))
              {
                index++;
              }
              else
              {
                // Reset the path back to the Low Freq RF Input when in RF In mode
                if (FCCFreqs != null && FCCFreqs.Length > 0)
                {
                  rfxDevice.TunerFrequencyHz = FCCFreqs[0];
                }
                index = 0;

                System.Threading.Thread.Sleep(1000);

                // Reset the color of the points and fire a repaint
                RunOnUi(delegate(object state)
                {
                  displayObj.Chart.Chart.Series[1].ColorEach = true;
                  for (int i = 0; i < displayObj.Chart.Chart.Series[1].Colors.Count; i++) { displayObj.Chart.Chart.Series[1].Colors[i] = Color.Blue; }
                  displayObj.Chart.Chart.Series[1].Repaint();
                });
              }

              freq = FCCFreqs[index];

            }

            // Sleep may have been requested during the 1 s waits above, so the flag is checked
            // again before tuning.
            if (!shouldBeAsleep)
            {

              SetUnitCaption();
              double levelOffset = GetUnitValue();
              if (TestPointModeManager.Enabled) levelOffset -= TestPointModeManager.Offset;
              minimumLevel = -40 - levelOffset;
              displayObj.Origin = minimumLevel;

              // FCC mode tunes with the same offset as the sweep modes.
              rfxDevice.TunerFrequencyHz = freq + offset;

              // The tuner is given 600 ms to settle before the level is read.
              System.Threading.Thread.Sleep(600);

              if (points.Length > index)
              {
                points[index].X = freq / 1000000.0f;

                // Only this device model in FCC mode with non-QAM modulation reads the channel
                // level, with the TPM offset added. All other cases use the narrowband level.
                if ((rfxDevice.DeviceModel == DemodType.BELVUE) && (ModulationType != ModulationType.QAM) && (m_Mode == SpectrumMode.System))
                {

                  // Apply TPM offset to readings if needed
                  double level = rfxDevice.RfChannelLevel;
                  if (TestPointModeManager.Enabled) level += TestPointModeManager.Offset;

                  // Store in points array
                  points[index].Y = Convert.ToSingle(level - levelOffset);
                }
                else
                {
                  points[index].Y = (float)(rfxDevice.RfNbLevel - levelOffset);
                }
                DrawPoint(index, points[index]);
              }
            }
          }
          else
          {
            System.Threading.Thread.Sleep(100);
          }
          mutex.ReleaseMutex();
          System.Threading.Thread.Sleep(100);
        }
      }
    }
    #endregion //  Threaded Polling Code

  }
}
