/*
 * Gathers error count samples and turns them into error rates over six sliding time windows, which
 * a background thread sends to the main form about once a second. AddErrors is the producer: it
 * pushes each sample into all six ErrorCollection instances, updates the raw rates and drops the
 * oldest sample from any collection whose window has elapsed since its last reset. The polling
 * thread started in the constructor is the consumer: it sums each collection, divides by the
 * elapsed or window seconds and passes the results to the form through Invoke. Most list access is
 * guarded by a lock in each collection, while the window lengths, reset times and flags are plain
 * fields read by both threads.
 */
namespace Solvelix.Products.VelnoTra
{
  #region Using Directives


  using System;
  using System.Collections.Generic;
  using System.Threading;


  #endregion //Using Directives
  public class VsbQamBerManager : IBerManager
  {
    #region Public Constructors
    /// <summary>
    /// Builds the six collections before starting the thread, because the loop reads them on its
    /// first pass; as a background thread it does not keep the process alive once the foreground
    /// threads end.
    /// </summary>
    public VsbQamBerManager(frmMain parent)
    {
      m_parentForm = parent;


      //Construct our error collections
      m_errorCollections = new ErrorCollection[6];
      for (int i = 0; i < m_errorCollections.Length; i++)
        m_errorCollections[i] = new ErrorCollection();


      //Start the BER calculating thread
      m_pollingThread = new Thread(CalculateBerValuesThread);
      m_pollingThread.Name = "VsbQamBerManager - CalculateBerValuesThread";
      m_pollingThread.IsBackground = true;
      m_pollingThread.Start();
    }
    #endregion //Public Constructors


    #region Public Accessors
    /// <summary>
    /// While Sleep is true or Enabled is false, the polling loop skips calculating and reporting
    /// and checks again every 500 ms.
    /// </summary>
    public bool Sleep
    {
      get { return m_sleep; }
      set { m_sleep = value; }
    }


    public bool Enabled
    {
      get { return m_enabled; }
      set { m_enabled = value; }
    }


    /// <summary>
    /// Each window length decides both when samples start being popped and the largest divisor for
    /// its rate; setting it does not clear the collection, so the current contents were gathered
    /// under the old length.
    /// </summary>
    public TimeSpan WindowTimePreFec
    {
      get { return m_resetTimePreFEC; }
      set { m_resetTimePreFEC = value; }
    }


    public TimeSpan WindowTimePostFec
    {
      get { return m_resetTimePostFEC; }
      set { m_resetTimePostFEC = value; }
    }


    public TimeSpan WindowTimePer
    {
      get { return m_resetTimePER; }
      set { m_resetTimePER = value; }
    }


    public TimeSpan WindowTimeErrSec
    {
      get { return m_resetTimeErrSec; }
      set { m_resetTimeErrSec = value; }
    }


    public TimeSpan WindowTimePN23
    {
      get { return m_resetTimePN23; }
      set { m_resetTimePN23 = value; }
    }


    public TimeSpan WindowTimeBurstES
    {
      get { return m_resetTimeBurstES; }
      set { m_resetTimeBurstES = value; }
    }


    public bool KillThread
    {
      get { return m_shouldBeAlive; }
      // True clears the loop flag and aborts the polling thread; false only sets the flag again,
      // which cannot restart a thread that has already ended.
      set
      {
        m_shouldBeAlive = !value;
        if (value)
          m_pollingThread.Abort();
      }
    }


    /// <summary>
    /// Holds the value from the latest AddErrors call only, with zero or negative values reported
    /// as 0.
    /// </summary>
    public double RawPreFec
    {
      get
      {
        if (m_rawPreFEC <= 0)
          return 0;
        return m_rawPreFEC;
      }
    }


    public double RawPostFec
    {
      get
      {
        if (m_rawPostFEC <= 0)
          return 0;
        return m_rawPostFEC;
      }
    }


    public double RawPN23
    {
      get
      {
        if (m_rawPN23 <= 0)
          return 0;
        return m_rawPN23;
      }
    }


    /// <summary>
    /// Threshold for burst errored seconds: a sample counts only if its uncorrected count is
    /// strictly above this value, 10 by default.
    /// </summary>
    public short BurstErrs
    {
      get { return m_burstErrs; }
      set { m_burstErrs = value; }
    }


    #endregion //Public Accessors


    #region Public Methods
    /// <summary>
    /// errorCounts must hold a boxed short at index 0, a boxed short at 1 and a boxed long at 2;
    /// unboxing to any other type throws InvalidCastException.
    /// </summary>
    public void AddErrors(object[] errorCounts, long symbolRate)
    {
      short correctedErrors = (short)errorCounts[0];
      short uncorrectedErrors = (short)errorCounts[1];
      long totalErrors = (long)errorCounts[2];
      for (int i = 0; i < m_errorCollections.Length; i++)
        m_errorCollections[i].Push(correctedErrors + uncorrectedErrors, correctedErrors, uncorrectedErrors, totalErrors);
      m_symbolRate = symbolRate;
      // With symbolRate 5381000, 10 corrected and 5 uncorrected errors, the divisor is about
      // 21455231 and the pre-FEC raw rate about 7.0e-7.
      m_rawPreFEC = (correctedErrors + uncorrectedErrors) / (m_symbolRate * 3.98722);
      m_rawPostFEC = (uncorrectedErrors) / (m_symbolRate * 3.98722);
      m_rawPN23 = (uncorrectedErrors) / (m_symbolRate * 3.603834);
      // Pops at most one sample per collection per call, so once a window has elapsed each push is
      // matched by a pop and the length stays at about the number of samples that came in during
      // that window.
      ClipTimeWindow(DateTime.Now);
      // Inside the window opened by SetResetWindowSeconds, everything resets when the newest 8
      // pre-FEC uncorrected counts sum to zero while the post-FEC collection still holds some;
      // with fewer than 8 samples the sum is -1, so no reset happens.
      if (DateTime.Compare(DateTime.Now, m_ResetWindowEndpoint) <= 0)
      {
        long tempErrors = m_errorCollections[0].GetUncorrectedErrors(8);
        if (tempErrors == 0 && m_errorCollections[1].UErrors != 0)
          Reset();
      }
    }


    /// <summary>
    /// Clears everything first, then opens the auto-reset window that AddErrors checks, counted
    /// from this call.
    /// </summary>
    public void SetResetWindowSeconds(int seconds)
    {
      Reset();
      m_ResetWindowEndpoint = DateTime.Now.AddSeconds(seconds);
    }


    /// <summary>
    /// Restarts all six elapsed-time counters from one instant, so every reported duration returns
    /// to zero together.
    /// </summary>
    public void Reset()
    {
      DateTime curTime = DateTime.Now;
      for (int i = 0; i < 6; i++)
        m_errorCollections[i].Reset();
      m_lastResetTimePreFEC = curTime;
      m_lastResetTimePostFEC = curTime;
      m_lastResetTimePER = curTime;
      m_lastResetTimeErrSec = curTime;
      m_lastResetTimePN23 = curTime;
      m_lastResetTimeBurstES = curTime;
    }
    #endregion // Public Methods


    #region Private Methods
    /// <summary>
    /// Compares each window with the time since its last reset, not with the age of the oldest
    /// sample; PN23 trims collection 5 and burst errored seconds collection 4.
    /// </summary>
    private void ClipTimeWindow(DateTime curTime)
    {
      if (m_resetTimePreFEC <= curTime.Subtract(m_lastResetTimePreFEC))
        m_errorCollections[0].Pop();
      if (m_resetTimePostFEC <= curTime.Subtract(m_lastResetTimePostFEC))
        m_errorCollections[1].Pop();
      if (m_resetTimePER <= curTime.Subtract(m_lastResetTimePER))
        m_errorCollections[2].Pop();
      if (m_resetTimeErrSec <= curTime.Subtract(m_lastResetTimeErrSec))
        m_errorCollections[3].Pop();
      if (m_resetTimePN23 <= curTime.Subtract(m_lastResetTimePN23))
        m_errorCollections[5].Pop();
      if (m_resetTimeBurstES <= curTime.Subtract(m_lastResetTimeBurstES))
        m_errorCollections[4].Pop();
    }


    private void CalculateBerValuesThread()
    {
      while (m_shouldBeAlive)
      {
        if (m_sleep || !m_enabled)
          Thread.Sleep(500);
        else
        {
          DateTime curTime = DateTime.Now;
          // Whole seconds since each reset; the cast truncates, so 9.9 s becomes 9, and these
          // values also become the reported TimeSpans.
          int preFecSecs = (int)curTime.Subtract(m_lastResetTimePreFEC).TotalSeconds;
          int postFecSecs = (int)curTime.Subtract(m_lastResetTimePostFEC).TotalSeconds;
          int perSecs = (int)curTime.Subtract(m_lastResetTimePER).TotalSeconds;
          int errSecSecs = (int)curTime.Subtract(m_lastResetTimeErrSec).TotalSeconds;
          int PN23Secs = (int)curTime.Subtract(m_lastResetTimePN23).TotalSeconds;
          int burstESSecs = (int)curTime.Subtract(m_lastResetTimeBurstES).TotalSeconds;
          // Uses a default rate until AddErrors has supplied one.
          if (m_symbolRate == 0)
            m_symbolRate = 5381000;


          double preFecErrors = m_errorCollections[0].TErrors / (m_symbolRate * 3.98722);
          double postFecErrors = (double)m_errorCollections[1].UErrors / (m_symbolRate * 3.98722);
          long perErrors = m_errorCollections[2].UErrors;
          double PN23Errors = (double)(m_errorCollections[5].UErrors) / (m_symbolRate * 3.603834);
          // Number of samples in the window with uncorrected errors above 0, and above BurstErrs.
          float errorSec = m_errorCollections[3].GetUErrorSecs(0);
          float burstESSec = m_errorCollections[4].GetUErrorSecs(m_burstErrs);
          // The sums cover at most the window, so they are divided by the window once more
          // time than that has passed since the reset.
          double preFec_BER = Math.Abs(preFecErrors / Tools.NotZero(Math.Min(preFecSecs, (int)m_resetTimePreFEC.TotalSeconds)));
          double postFec_BER = Math.Abs(postFecErrors / Tools.NotZero(Math.Min(postFecSecs, (int)m_resetTimePostFEC.TotalSeconds)));
          double per_BER = Math.Abs((double)perErrors / (double)Tools.NotZero(Math.Min(perSecs, (int)m_resetTimePER.TotalSeconds)) );
          double PN23_BER = Math.Abs(PN23Errors / Tools.NotZero(Math.Min(PN23Secs, (int)m_resetTimePN23.TotalSeconds)));
          try
          {
            // Invoke runs each setter on the form's thread and waits for it; every exception is
            // caught so the loop keeps running.
            m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPreFec), new object[] { preFec_BER, new TimeSpan(0, 0, preFecSecs) });
            m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPostFec), new object[] { postFec_BER, new TimeSpan(0, 0, postFecSecs) });
            m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPer), new object[] { per_BER, new TimeSpan(0, 0, perSecs) });
            m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPN23), new object[] { PN23_BER, new TimeSpan(0, 0, PN23Secs) });
            m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetErrorSec), new object[] { errorSec, new TimeSpan(0, 0, errSecSecs) });
            m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetBurstES), new object[] { burstESSec, new TimeSpan(0, 0, burstESSecs) });
          }
          catch (System.ArgumentOutOfRangeException) { }
          catch { }


          // m_sleepTime is 1000 ms, so updates come about once a second plus the time spent
          // calculating and invoking.
          Thread.Sleep(m_sleepTime);
        }
      }//End While.
    }//End Function.
    #endregion // Private Method


    #region Private Members
    private frmMain m_parentForm;
    private bool m_sleep;
    private bool m_enabled;
    /// <summary>
    /// Indexes: 0 pre-FEC, 1 post-FEC, 2 PER, 3 errored seconds, 4 burst errored seconds, 5 PN23.
    /// </summary>
    private ErrorCollection[] m_errorCollections;
    private long m_symbolRate;
    private double m_rawPreFEC;
    private double m_rawPostFEC;
    private double m_rawPN23;


    private Thread m_pollingThread;
    private short m_sleepTime = 1000;
    private bool m_shouldBeAlive = true;
    /// <summary>
    /// Default windows run from 10 to 35 seconds in 5 second steps.
    /// </summary>
    private TimeSpan m_resetTimePreFEC = new TimeSpan(0, 0, 0, 10);
    private TimeSpan m_resetTimePostFEC = new TimeSpan(0, 0, 0, 15);
    private TimeSpan m_resetTimePER = new TimeSpan(0, 0, 0, 20);
    private TimeSpan m_resetTimeErrSec = new TimeSpan(0, 0, 0, 25);
    private TimeSpan m_resetTimePN23 = new TimeSpan(0, 0, 0, 30);
    private TimeSpan m_resetTimeBurstES = new TimeSpan(0, 0, 0, 35);
    private DateTime m_lastResetTimePreFEC = DateTime.Now;
    private DateTime m_lastResetTimePostFEC = DateTime.Now;
    private DateTime m_lastResetTimePER = DateTime.Now;
    private DateTime m_lastResetTimeErrSec = DateTime.Now;
    private DateTime m_lastResetTimePN23 = DateTime.Now;
    private DateTime m_lastResetTimeBurstES = DateTime.Now;
    /// <summary>
    /// Starts at construction time, so the auto-reset check in AddErrors stays off until
    /// SetResetWindowSeconds moves it forward.
    /// </summary>
    private DateTime m_ResetWindowEndpoint = DateTime.Now;
    private short m_burstErrs = 10;
    #endregion //Private Members
    #region Private Types
    /// <summary>
    /// Keeps four parallel lists with one entry per AddErrors sample, oldest first; Push appends to
    /// each and Pop removes index 0 from each, which keeps them aligned.
    /// </summary>
    private class ErrorCollection
    {
      public ErrorCollection()
      {
        m_tErrors = new List<long>();
        m_cErrors = new List<short>();
        m_uErrors = new List<short>();
        m_bErrors = new List<long>();
      }


      /// <summary>
      /// Sums the newest numSamples uncorrected counts, so [0,2,0,1] with 2 gives 1; returns -1
      /// when there are fewer samples, and 0 for numSamples 0.
      /// </summary>
      public long GetUncorrectedErrors(int numSamples)
      {
        long sum = 0;
        if (m_uErrors.Count >= numSamples)
        {
          for (int i = m_uErrors.Count - 1; i >= m_uErrors.Count - numSamples; i--)
            sum += m_uErrors[i];
          return sum;
        }
        else
          return -1;
      }


      private static long ArrayTotal(List<short> array)
      {
        long retVal = 0;
        for (int i = 0; i < array.Count; i++)
          retVal += array[i];
        return retVal;
      }


      private static long ArrayTotal(List<long> array)
      {
        long retVal = 0;
        for (int i = 0; i < array.Count; i++)
          retVal += array[i];
        return retVal;
      }


      /// <summary>
      /// Gives the shared length when the corrected, uncorrected and bError lists agree, otherwise
      /// -1; the total list is not compared.
      /// </summary>
      public int Count
      {
        get
        {
          if (m_cErrors.Count == m_uErrors.Count && m_uErrors.Count == m_bErrors.Count)
            return m_cErrors.Count;
          return -1;
        }
      }


      public long TErrors
      {
        get { lock (m_sync) return ArrayTotal(m_tErrors); }
      }


      public long CErrors
      {
        get { return ArrayTotal(m_cErrors); }
      }


      public long UErrors
      {
        get { lock (m_sync) return ArrayTotal(m_uErrors); }
      }


      public long BErrors
      {
        get { return ArrayTotal(m_bErrors); }
      }


      /// <summary>
      /// The test is strictly greater, so threshold 0 counts every sample with a positive
      /// uncorrected count.
      /// </summary>
      public int GetUErrorSecs(int threshold)
      {
        int errRet = 0;
        lock (m_sync)
        {
          for (int i = 0; i < m_uErrors.Count; i++)
            if (m_uErrors[i] > threshold)
              errRet++;
        }
        return errRet;
      }


      public void Reset()
      {
        lock (m_sync)
        {
          if (m_tErrors.Count > 0)
            m_tErrors.Clear();
          if (m_cErrors.Count > 0)
            m_cErrors.Clear();
          if (m_uErrors.Count > 0)
            m_uErrors.Clear();
          if (m_bErrors.Count > 0)
            m_bErrors.Clear();
        }
      }


      public void Push(long tError, short cError, short uError, long bError)
      {
        lock (m_sync)
        {
          m_tErrors.Add(tError);
          m_cErrors.Add(cError);
          m_uErrors.Add(uError);
          m_bErrors.Add(bError);
        }
      }


      /// <summary>
      /// Removes the oldest entry from each list that has one, so an empty collection is left as it
      /// is.
      /// </summary>
      public void Pop()
      {
        lock (m_sync)
        {
          if (m_tErrors.Count > 0)
            m_tErrors.RemoveAt(0);
          if (m_cErrors.Count > 0)
            m_cErrors.RemoveAt(0);
          if (m_uErrors.Count > 0)
            m_uErrors.RemoveAt(0);
          if (m_bErrors.Count > 0)
            m_bErrors.RemoveAt(0);
        }
      }


      private List<long> m_tErrors;
      private List<short> m_cErrors;
      private List<short> m_uErrors;
      private List<long> m_bErrors;
      /// <summary>
      /// Shared by Push, Pop, Reset and the locked readers, so those readers never sum a list while
      /// AddErrors is changing it.
      /// </summary>
      private readonly object m_sync = new object();
    }
    #endregion //Private Types
  }
}
