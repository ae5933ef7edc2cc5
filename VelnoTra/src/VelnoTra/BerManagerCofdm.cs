/*
 * Keeps moving averages of COFDM error figures over time windows and pushes them to the main form
 * about once per second. Callers feed samples through AddErrors, which appends to four lists and
 * trims each list once its window has elapsed. Reset and the window setters restart the window
 * timers and empty the lists. A background thread started by the constructor averages the lists
 * under the shared mutex and invokes the form's setters with each value and the seconds since its
 * window started. The thread idles while Sleep is true or Enabled is false, and stops when
 * KillThread is set to true.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VelnoTra
{
  public class BerManagerCofdm : VelnoTra.Settings.IBerManager
  {
    /*
     * Begin constructors, destructors, etc
     */
    public BerManagerCofdm(MainForm parent)
    {
      m_parentForm = parent;
      m_preViterbiBers = new List<double>();
      m_postViterbiBers = new List<double>();
      m_packetErrs = new List<long>();
      m_errSecs = new List<long>();
      // The polling thread starts here, before any caller can set Enabled; since Enabled starts
      // false, it idles in 500 ms sleeps until enabled. As a background thread it does not keep
      // the process running on exit.
      m_pollingThread = new Thread(new ThreadStart(CalculateBerValuesThread));
      m_pollingThread.Name = "BerManagerCofdm - CalculateBerValuesThread";
      m_pollingThread.IsBackground = true;
      m_pollingThread.Start();
    }

    /// <summary>
    /// Setting true clears the loop flag and aborts the polling thread; the getter returns the loop
    /// flag itself, so it reads false after the thread has been told to stop.
    /// </summary>
    public bool KillThread
    {
      set
      {
        m_shouldBeAlive = !value;
        if (value)
          m_pollingThread.Abort();
      }
      get
      {
        return m_shouldBeAlive;
      }
    }

    /*
     * End constructors, destructors, etc
     */


    /*
     * Begin IBerManager Interface
     */ 
    public bool Sleep { get; set; }

    public bool Enabled{get; set;}

    public double RawPreFec
    {
      get
      {
        return m_rawPreFEC;
      }
    }

    public double RawPostFec
    {
      get
      {
        return m_rawPostFEC;
      } 
    }

    /// <summary>
    /// Changing a window restarts that window's timer and empties only its own sample list;
    /// assigning the current value leaves both untouched. The other three window setters follow the
    /// same pattern.
    /// </summary>
    public TimeSpan WindowTimePreFec
    {
      get
      {
        return m_resetTimePreFEC;
      }
      set
      {
        mutex.WaitOne();
        if (m_resetTimePreFEC != value)
        {
          m_resetTimePreFEC = value;
          m_lastResetTimePreViterbiBER = System.DateTime.Now;
          m_preViterbiBers.Clear();
        }
        mutex.ReleaseMutex();
      }
    }

    public TimeSpan WindowTimePostFec
    {
      get
      {
        return m_resetTimePostFEC;
      }
      set
      {
        mutex.WaitOne();
        if (m_resetTimePostFEC != value)
        {
          m_resetTimePostFEC = value;
          m_lastResetTimePostViterbiBER = System.DateTime.Now;
          m_postViterbiBers.Clear();
        }
        mutex.ReleaseMutex();
      }
    }
    public TimeSpan WindowTimePer
    {
      get
      {
        return m_resetTimePER;
      }
      set
      {
        mutex.WaitOne();
        if (m_resetTimePER != value)
        {
          m_resetTimePER = value;
          m_lastResetTimePER = System.DateTime.Now;
          m_packetErrs.Clear();
        }
        mutex.ReleaseMutex();
      }
    }

    public TimeSpan WindowTimeErrSec
    {
      get
      {
        return m_resetTimeErrSec;
      }
      set
      {
        mutex.WaitOne();
        if (m_resetTimeErrSec != value)
        {
          m_resetTimeErrSec = value;
          m_lastResetTimeErrSec = System.DateTime.Now;
          m_errSecs.Clear();
        }
        mutex.ReleaseMutex();
      }
    }


    public TimeSpan WindowTimePN23
    {
      get 
      {
        return new TimeSpan(0);
      }
      set
      {
      }
    }

    public TimeSpan WindowTimeBurstES
    {
      get 
      {
        return new TimeSpan(0);
      }
      set 
      { 
      }
    }


    public double RawPN23 
    { 
      get 
      { 
        return 0; 
      } 
    }


    public short BurstErrs 
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    /*
     * End IBerManager Interface
     */

    private MainForm m_parentForm;
    private short m_sleepTime = 1000; //milliseconds
    private double m_rawPreFEC;
    private double m_rawPostFEC;
    private bool m_shouldBeAlive = true;
    private Thread m_pollingThread;
    private DateTime m_lastResetTimePreViterbiBER = System.DateTime.Now;
    private DateTime m_lastResetTimePostViterbiBER = System.DateTime.Now;
    private DateTime m_lastResetTimePER = System.DateTime.Now;
    private DateTime m_lastResetTimeErrSec = System.DateTime.Now;
    /// <summary>
    /// Guards the four sample lists and the window lengths; the window setters, Reset, AddErrors
    /// and the polling thread each take it. A Mutex can be re-entered by the thread that holds it,
    /// so ClipTimeWindow can take it again while AddErrors already holds it.
    /// </summary>
    private System.Threading.Mutex mutex = new System.Threading.Mutex();

    // Moving average data
    private List<double> m_preViterbiBers;
    /// <summary>
    /// Every window starts at ten seconds.
    /// </summary>
    private TimeSpan m_resetTimePreFEC = new TimeSpan(0,0,0,10);
    private TimeSpan m_resetTimePostFEC = new TimeSpan(0, 0, 0, 10);
    private TimeSpan m_resetTimePER = new TimeSpan(0, 0, 0, 10);
    private TimeSpan m_resetTimeErrSec = new TimeSpan(0, 0, 0, 10);
    private List<double> m_postViterbiBers;
    private List<long> m_packetErrs;
    private List<long> m_errSecs;

    /// <summary>
    /// All four timers get the same instant, so the elapsed times shown on the form restart
    /// together.
    /// </summary>
    public void Reset()
    {
      mutex.WaitOne();
      DateTime curTime = System.DateTime.Now;
      m_lastResetTimePreViterbiBER = curTime;
      m_lastResetTimePostViterbiBER = curTime;
      m_lastResetTimePER = curTime;
      m_lastResetTimeErrSec = curTime;
      m_preViterbiBers.Clear();
      m_postViterbiBers.Clear();
      m_packetErrs.Clear();
      m_errSecs.Clear();
      mutex.ReleaseMutex();
    }



    /// <summary>
    /// The array is unboxed by position: items 0 and 1 must be boxed doubles for the pre- and
    /// post-Viterbi rates, and item 2 a boxed long that feeds both the packet-error and
    /// errored-second lists. Each call adds one sample per list before trimming.
    /// </summary>
    public void AddErrors(object[] errorCounts, long symbolRate)
    {
      mutex.WaitOne();
      DateTime curTime = System.DateTime.Now;
      m_rawPreFEC = (double)errorCounts[0];
      m_rawPostFEC = (double)errorCounts[1];
      m_preViterbiBers.Add(m_rawPreFEC);
      m_postViterbiBers.Add(m_rawPostFEC);
      m_packetErrs.Add((long)errorCounts[2]);
      m_errSecs.Add((long)errorCounts[2]);

      ClipTimeWindow(curTime);
      mutex.ReleaseMutex();
    }

    /// <summary>
    /// Drops the oldest sample of each list whose time window has elapsed
    /// </summary>
    private void ClipTimeWindow(DateTime curTime)
    {
      // At most one sample per list is dropped per call, so a list grows until its window has
      // elapsed and then keeps a fixed length. Example: with one sample per second and a 10 s
      // window, about ten samples accumulate, after which each add is followed by one removal.
      mutex.WaitOne();
      if (WindowTimePreFec <= curTime.Subtract(m_lastResetTimePreViterbiBER) && m_preViterbiBers.Count > 0)
      {
        m_preViterbiBers.RemoveAt(0);
      }
      if (WindowTimePostFec <= curTime.Subtract(m_lastResetTimePostViterbiBER) && m_postViterbiBers.Count > 0)
      {
        m_postViterbiBers.RemoveAt(0);
      }
      if (WindowTimePer <= curTime.Subtract(m_lastResetTimePER) && m_packetErrs.Count > 0)
      {
        m_packetErrs.RemoveAt(0);
      }
      if (WindowTimeErrSec <= curTime.Subtract(m_lastResetTimeErrSec) && m_errSecs.Count > 0)
      {
        m_errSecs.RemoveAt(0);
      }
      mutex.ReleaseMutex();
    }

    /// <summary>
    /// Sum of all values in the list
    /// </summary>
    private static double ArrayTotal(List<double> list)
    {
      double totalBitErrors = 0.0;

      foreach (double i in list)
      {
        totalBitErrors += i;
      }

      return totalBitErrors;
    }

    /// <summary>
    /// This overload sums m_packetErrs for the packet error rate.
    /// </summary>
    private static Int64 ArrayTotal(List<Int64> list)
    {
      Int64 totalBitErrors = 0;

      foreach (Int64 i in list)
      {
        totalBitErrors += i;
      }

      return totalBitErrors;
    }

    private static Int32 ArrayTotal(List<Int32> list)
    {
      Int32 totalBitErrors = 0;

      foreach (Int32 i in list)
      {
        totalBitErrors += i;
      }

      return totalBitErrors;
    }

    private static Int32 ArrayCount(List<Int64> list, Int64 threshold)
    {
      Int32 totalBitErrors = 0;

      for (int i = 0; i < list.Count; i++)
      {
        if (list[i] > threshold)
        {
          totalBitErrors += 1;
        }
      }

      return totalBitErrors;
    }

    /// <summary>
    /// Treats each run of four consecutive samples as one second and counts the groups holding any
    /// non-zero sample; a trailing partial group counts too. Example: samples 0,0,3,0, 0,0,0,0, 1
    /// form groups of 4, 4 and 1, of which the first and last contain errors, giving 2. The polling
    /// thread calls it while holding the mutex, so the list cannot change mid-count.
    /// </summary>
    public Int32 GetErroredSeconds()
    {
      Int32 totalBitErrors = 0;
      int i = 0;
      while (i < m_errSecs.Count)
      {
        int errorsInCurrentSeconds = 0;

        for (int j = 0; j < 4 && i < m_errSecs.Count; i++, j++)
        {
          if (m_errSecs[i] > 0)
          {
            errorsInCurrentSeconds += 1;
          }
        }
        if (errorsInCurrentSeconds > 0)
        {
          totalBitErrors += 1;
        }
        
      }

      return totalBitErrors;
    }


    /// <summary>
    /// Thread to continuously run and calculate the BER rate as a function of bits errors
    /// and bits sent. Also updates the main window.
    /// </summary>
    private void CalculateBerValuesThread()
    {
      while (m_shouldBeAlive)
      {
        if (Sleep || !Enabled)
        {
          Thread.Sleep(500);
          continue;
        }

        DateTime curTime = System.DateTime.Now;
        // Seconds elapsed since each window restarted, truncated to whole seconds, are passed to
        // the form alongside each value.
        int preTimeBER = (int)(curTime.Subtract(m_lastResetTimePreViterbiBER)).TotalSeconds;
        int postTimeBER = (int)(curTime.Subtract(m_lastResetTimePostViterbiBER)).TotalSeconds;
        int pkErrTimeBER = (int)(curTime.Subtract(m_lastResetTimePER)).TotalSeconds;
        int errSecTimeBER = (int)(curTime.Subtract(m_lastResetTimeErrSec)).TotalSeconds;

        mutex.WaitOne();
        // Each rate is the mean of the samples currently in its window; the count passes through
        // Tools.NotZero before dividing, and the result is taken as an absolute value.
        double preBER = Math.Abs(ArrayTotal(m_preViterbiBers) / (Tools.NotZero(m_preViterbiBers.Count)));
        double postBER = Math.Abs(ArrayTotal(m_postViterbiBers) / (Tools.NotZero(m_postViterbiBers.Count)));
        double per = Math.Abs((double)ArrayTotal(m_packetErrs) / (double)(Tools.NotZero(m_packetErrs.Count)));
        int errSecs = GetErroredSeconds();
        mutex.ReleaseMutex();

        try
        {
            // Invoke runs each setter on the form's UI thread and blocks until it returns. This
            // happens after the mutex is released, so AddErrors and the setters are not held up by
            // the UI.
            m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPreFec), preBER, new TimeSpan(0, 0, preTimeBER));
            m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPostFec), postBER, new TimeSpan(0, 0, postTimeBER));
            m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPer), per, new TimeSpan(0, 0, pkErrTimeBER));
            m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetErrorSec), errSecs, new TimeSpan(0, 0, errSecTimeBER));
        }
        catch (System.ArgumentOutOfRangeException)
        {
        }
        catch
        {
          // Happens when app is exiting
        }
        // When enabled, the loop updates once per second; the idle path above polls every 500 ms
        // instead.
        Thread.Sleep((int)m_sleepTime);
      }
    }
  }
}
