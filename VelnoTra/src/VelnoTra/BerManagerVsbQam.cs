using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using VelnoTra.BoardInterface;

namespace VelnoTra
{
    /// <summary>
    /// BerManager for VSB and QAM modulation modes.
    /// </summary>
    public class BerManagerVsbQam : Settings.IBerManager
    {
        /// <summary>
        /// Construct member variables and start thread.
        /// </summary>
        /// <param name="parent">MainForm object, used for Invoke calls.</param>
        public BerManagerVsbQam(MainForm parent)
        {
            m_parentForm = parent;

            m_errorCollections = new ErrorCollection[6];
            for (int i = 0; i < m_errorCollections.Length; ++i)
                m_errorCollections[i] = new ErrorCollection();

            m_pollingThread = new Thread(CalculateBerValuesThread);
            m_pollingThread.Name = "BerManagerVsbQam - CalculateBerValuesThread";
            m_pollingThread.IsBackground = true;
            m_pollingThread.Start();
        }

        /// <summary>
        /// Gets/Sets the state of the BER manager object.
        /// </summary>
        public bool Sleep
        {
            get { return m_sleep; }
            set { m_sleep = value; }
        }

        /// <summary>
        /// Gets/Sets algorithm enabled or disabled state.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>
        /// Gets/Sets the time window to use for calculating Pre-FEC BER.
        /// </summary>
        public TimeSpan WindowTimePreFec
        {
            get { return m_resetTimePreFEC; }
            set
            {
                // Changing the window clears only that window's history and restarts its clock.
                // Setting it to the same value keeps the history.
                mutex.WaitOne();
                if (m_resetTimePreFEC != value)
                {
                    m_resetTimePreFEC = value;
                    m_lastResetTimePreFEC = DateTime.Now;
                    m_errorCollections[(int)MainForm.ErrorType.PreFec].Reset();
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets/Sets the time window to use for calculating Post-FEC BER.
        /// </summary>
        public TimeSpan WindowTimePostFec
        {
            get { return m_resetTimePostFEC; }
            set
            {
                mutex.WaitOne();
                if (m_resetTimePostFEC != value)
                {
                    m_resetTimePostFEC = value;
                    m_lastResetTimePostFEC = DateTime.Now;
                    m_errorCollections[(int)MainForm.ErrorType.PostFec].Reset();
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets/Sets the time window to use for calculating Packet Error Ratio.
        /// </summary>
        public TimeSpan WindowTimePer
        {
            get { return m_resetTimePER; }
            set
            {
                mutex.WaitOne();
                if (m_resetTimePER != value)
                {
                    m_resetTimePER = value;
                    m_lastResetTimePER = DateTime.Now;
                    m_errorCollections[(int)MainForm.ErrorType.PacketErrors].Reset();
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets/Sets the time window to use for calculating Error Seconds.
        /// </summary>
        public TimeSpan WindowTimeErrSec
        {
            get { return m_resetTimeErrSec; }
            set
            {
                mutex.WaitOne();
                if (m_resetTimeErrSec != value)
                {
                    m_resetTimeErrSec = value;
                    m_lastResetTimeErrSec = DateTime.Now;
                    m_errorCollections[(int)MainForm.ErrorType.ErrorSec].Reset();
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets/Sets the time window to use for calculating PN23 error ratio.
        /// </summary>
        public TimeSpan WindowTimePN23
        {
            get { return m_resetTimePN23; }
            set
            {
                mutex.WaitOne();
                if (m_resetTimePN23 != value)
                {
                    m_resetTimePN23 = value;
                    m_lastResetTimePN23 = DateTime.Now;
                    m_errorCollections[(int)MainForm.ErrorType.PN23].Reset();
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets/Sets the time window to use for calculating burst error seconds.
        /// </summary>
        public TimeSpan WindowTimeBurstES
        {
            get { return m_resetTimeBurstES; }
            set
            {
                mutex.WaitOne();
                if (m_resetTimeBurstES != value)
                {
                    m_resetTimeBurstES = value;
                    m_lastResetTimeBurstES = DateTime.Now;
                    m_errorCollections[(int)MainForm.ErrorType.BurstES].Reset();
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Gets/Sets the algorithm thread alive setting.  Setting to true
        /// will kill the thread immediately.  Settings to false has no affect.
        /// </summary>
        public bool KillThread
        {
            get { return !m_shouldBeAlive; }
            set
            {
                // Abort stops the thread at once. If it lands while the thread holds the mutex,
                // the Mutex becomes abandoned, and the next WaitOne by another thread throws
                // AbandonedMutexException.
                m_shouldBeAlive = !value;
                if (value)
                    m_pollingThread.Abort();
            }
        }

        /// <summary>
        /// Gets the most recent Pre-FEC ratio.
        /// </summary>
        public double RawPreFec
        {
            // Negative or zero raw values are reported as 0.
            get { return (m_rawPreFEC <= 0 ? 0 : m_rawPreFEC); }
        }

        /// <summary>
        /// Gets the most recent Post-FEC ratio.
        /// </summary>
        public double RawPostFec
        {
            get { return (m_rawPostFEC <= 0 ? 0 : m_rawPostFEC); }
        }

        /// <summary>
        /// Gets the most recent PN23 ratio.
        /// </summary>
        public double RawPN23
        {
            get { return (m_rawPN23 <= 0 ? 0 : m_rawPN23); }
        }

        /// <summary>
        /// Gets/Sets the error count threshold used to determine if a second was a burst.
        /// </summary>
        public short BurstErrs
        {
            // A second counts as a burst only when its uncorrectable count is strictly greater
            // than this value, which is 10 by default.
            get { return m_burstErrs; }
            set { m_burstErrs = value; }
        }

        /// <summary>
        /// Add errors to the error collection list.
        /// </summary>
        /// <param name="errorCounts">Error counts from board (Correct, Uncorrect, BerErr).</param>
        /// <param name="symbolRate">Symbol rate used to calculate raw BER ratios.  This is NOT the data rate...</param>
        public void AddErrors(object[] errorCounts, long symbolRate)
        {
            mutex.WaitOne();

            // The casts unbox exactly, so element 0 and element 1 must be boxed shorts and element
            // 2 a boxed long. Any other boxed type throws InvalidCastException while the mutex is
            // held, and the mutex is never released.
            short correct = (short)errorCounts[0];
            short uncorrect = (short)errorCounts[1];
            long ber = (long)errorCounts[2];
            // Every window gets the same reading. The windows differ only in how often
            // ClipTimeWindow trims them.
            for (int i = 0; i < m_errorCollections.Length; ++i)
                m_errorCollections[i].Push(correct + uncorrect, correct, uncorrect, ber);

            m_symbolRate = symbolRate;
            // Raw ratios come from this one reading only, not from the window. Example: with
            // 5,381,000 symbols per second and 1000 total errors, 1000 / (5,381,000 * 3.98722) is
            // about 4.66e-5.
            m_rawPreFEC = (correct + uncorrect) / ((double)m_symbolRate * 3.98722);
            m_rawPostFEC = (uncorrect) / ((double)m_symbolRate * 3.98722);
            // The PN23 ratio uses its own scale factor of 3.603834 in place of 3.98722, and it
            // takes only the uncorrectable count.
            m_rawPN23 = (uncorrect) / ((double)m_symbolRate * 3.603834);
            ClipTimeWindow(DateTime.Now);
            
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Clear window time and error values.
        /// </summary>
        public void Reset()
        {
            // All six windows are cleared and restarted from the same instant, so their elapsed
            // times stay aligned.
            mutex.WaitOne();
            DateTime curTime = DateTime.Now;
            for (int i = 0; i < 6; ++i)
                m_errorCollections[i].Reset();
            m_lastResetTimePreFEC = curTime;
            m_lastResetTimePostFEC = curTime;
            m_lastResetTimePER = curTime;
            m_lastResetTimeErrSec = curTime;
            m_lastResetTimePN23 = curTime;
            m_lastResetTimeBurstES = curTime;
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Remove old BER values.  If the ms diff between the current time and the last reset
        /// is greater than the time window, we pop the oldest value(s) off the containers 
        /// until we are back within the time window.
        /// </summary>
        /// <param name="curTime">Time to clip to.</param>
        private void ClipTimeWindow(DateTime curTime)
        {
            // The mutex is re-entrant for the thread that owns it. AddErrors calls this method
            // while it already holds the mutex, and that does not deadlock.
            mutex.WaitOne();
            
            // At most one entry is removed per call, and only once the window time has passed
            // since the last reset. After that, each new reading pushes one entry and pops one, so
            // the list length stays fixed at the number of readings received during the first
            // window.
            if (m_resetTimePreFEC <= curTime.Subtract(m_lastResetTimePreFEC))
                m_errorCollections[(int)MainForm.ErrorType.PreFec].Pop();
            if (m_resetTimePostFEC <= curTime.Subtract(m_lastResetTimePostFEC))
                m_errorCollections[(int)MainForm.ErrorType.PostFec].Pop();
            if (m_resetTimePER <= curTime.Subtract(m_lastResetTimePER))
                m_errorCollections[(int)MainForm.ErrorType.PacketErrors].Pop();
            if (m_resetTimeErrSec <= curTime.Subtract(m_lastResetTimeErrSec))
                m_errorCollections[(int)MainForm.ErrorType.ErrorSec].Pop();
            if (m_resetTimePN23 <= curTime.Subtract(m_lastResetTimePN23))
                m_errorCollections[(int)MainForm.ErrorType.PN23].Pop();
            if (m_resetTimeBurstES <= curTime.Subtract(m_lastResetTimeBurstES))
                m_errorCollections[(int)MainForm.ErrorType.BurstES].Pop();

            mutex.ReleaseMutex();
        }

        /// <summary>
        /// Thread to calculate error ratios and update the GUI.
        /// </summary>
        private void CalculateBerValuesThread()
        {
            while (m_shouldBeAlive)
            {
                if (!m_sleep && m_enabled)
                {
                    DateTime curTime = DateTime.Now;
                    int preFecTime = (int)(curTime.Subtract(m_lastResetTimePreFEC).TotalSeconds);
                    int postFecTime = (int)(curTime.Subtract(m_lastResetTimePostFEC).TotalSeconds);
                    int perTime = (int)(curTime.Subtract(m_lastResetTimePER).TotalSeconds);
                    int ErrSecTime = (int)(curTime.Subtract(m_lastResetTimeErrSec).TotalSeconds);
                    int pn23Time = (int)(curTime.Subtract(m_lastResetTimePN23).TotalSeconds);
                    // Each elapsed value counts whole seconds since that window's last reset,
                    // truncated toward zero, so it reads 0 for the first second after a reset.
                    int burstESTime = (int)(curTime.Subtract(m_lastResetTimeBurstES).TotalSeconds);

                    //If the m_symbolRate is zero, then something's wrong, which means the BCM isn't up
                    //or we haven't received row 1 information yet.  We'll just set the symbol rate to 
                    //5.38Msps for the time being to keep us from getting a DivideByZero exception.
                    if (m_symbolRate == 0)
                        m_symbolRate = 5381000;

                    double preFecBerRatio, postFecBerRatio, pn23BerRatio;
                    long uncorrect;
                    float errSecRatio;
                    float burstESRate;
                    mutex.WaitOne();
                    preFecBerRatio = (double)m_errorCollections[(int)MainForm.ErrorType.PreFec].TErrors / ((double)m_symbolRate * 3.98722);
                    postFecBerRatio = (double)m_errorCollections[(int)MainForm.ErrorType.PostFec].UErrors / ((double)m_symbolRate * 3.98722);
                    uncorrect = m_errorCollections[(int)MainForm.ErrorType.PacketErrors].UErrors;
                    pn23BerRatio = (double)m_errorCollections[(int)MainForm.ErrorType.PN23].UErrors / ((double)m_symbolRate * 3.603834);
                    errSecRatio = m_errorCollections[(int)MainForm.ErrorType.ErrorSec].GetUErrorSecs(0);
                    burstESRate = m_errorCollections[(int)MainForm.ErrorType.BurstES].GetUErrorSecs(m_burstErrs);

                    // Avoid divide by zero issues.
                    double preFecTmp = Math.Abs(preFecBerRatio / Tools.NotZero(Math.Min(preFecTime, (int)m_resetTimePreFEC.TotalSeconds)));
                    double postFecTmp = Math.Abs(postFecBerRatio / Tools.NotZero(Math.Min(postFecTime, (int)m_resetTimePostFEC.TotalSeconds)));
                    // PER here is the uncorrectable packet count in the window divided by the
                    // elapsed seconds, or by the window once it has passed. It is not divided by
                    // the symbol rate.
                    double perTmp = Math.Abs((double)uncorrect / Tools.NotZero(Math.Min(perTime, (int)m_resetTimePER.TotalSeconds)));
                    double pn23Tmp = Math.Abs(pn23BerRatio/ Tools.NotZero(Math.Min(pn23Time, (int)m_resetTimePN23.TotalSeconds)));
                    mutex.ReleaseMutex();

                    try
                    {
                        // Invoke blocks until the UI thread runs the setter. If the form is
                        // disposed or closing, the exception is swallowed below and the loop keeps
                        // going.
                        m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPreFec), new object[] { preFecTmp, new TimeSpan(0, 0, preFecTime) });
                        m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPostFec), new object[] { postFecTmp, new TimeSpan(0, 0, postFecTime) });
                        m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPer), new object[] { perTmp, new TimeSpan(0, 0, perTime) });
                        m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetPN23), new object[] { pn23Tmp, new TimeSpan(0, 0, pn23Time) });
                        m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetErrorSec), new object[] { errSecRatio, new TimeSpan(0, 0, ErrSecTime) });
                        m_parentForm.Invoke(new MainForm.SetValue2(m_parentForm.SetBurstES), new object[] { burstESRate, new TimeSpan(0, 0, burstESTime) });
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    } 
                    catch //spurious threading errors...
                    {
                    }
                    // The loop sleeps for one period after each update, so updates come about once
                    // per second plus the time the work takes.
                    Thread.Sleep(m_sleepTime);
                }
                else
                {
                    // While asleep or disabled, the loop polls every 500 ms. The elapsed times
                    // keep growing, because the reset times are not touched here.
                    Thread.Sleep(500);
                }
            }
        }
        
        /// <summary>
        /// Container object that Holds TE, CE, UE, and BE error counts as separate containers, and keeps them sync'd.
        /// </summary>
        private class ErrorCollection
        {
            /// <summary>
            /// Constructs all containers.
            /// </summary>
            public ErrorCollection()
            {
                m_tErrors = new List<long>();
                m_cErrors = new List<short>();
                m_uErrors = new List<short>();
                m_bErrors = new List<long>();
            }

            /// <summary>
            /// Helper function to add all entries in an array.
            /// </summary>
            /// <param name="array">Array to total.</param>
            /// <returns>Sum of all array elements.</returns>
            private static long ArrayTotal(List<short> array)
            {
                long total = 0;
                for (int i = 0; i < array.Count; ++i)
                    total += array[i];
                return total;
            }

            /// <summary>
            /// Helper function to add all entries in an array.
            /// </summary>
            /// <param name="array">Array to total.</param>
            /// <returns>Sum of all array elements.</returns>
            private static long ArrayTotal(List<long> array)
            {
                long total = 0;
                for (int i = 0; i < array.Count; ++i)
                    total += array[i];
                return total;
            }
            
            /// <summary>
            /// Checks to make sure each container has the same amount of elements.
            /// </summary>
            public int Count
            {
                get
                {
                    // m_tErrors is not part of this check. -1 means the lists have gone out of
                    // step.
                    if (m_cErrors.Count == m_uErrors.Count && m_uErrors.Count == m_bErrors.Count)
                        return m_cErrors.Count;
                    else
                        return -1;
                }
            }
            
            /// <summary>
            /// Sums the total elements in the TE error container.
            /// </summary>
            public long TErrors
            {
                get { return ArrayTotal(m_tErrors); }
            }
            
            /// <summary>
            /// Sums the total elements in the CE error container.
            /// </summary>
            public long CErrors
            {
                get { return ArrayTotal(m_cErrors); }
            }
            
            /// <summary>
            /// Sums the total elements in the UE error container.
            /// </summary>
            public long UErrors
            {
                get { return ArrayTotal(m_uErrors); }
            }
            
            /// <summary>
            /// Sums the total elements in the BE error container.
            /// </summary>
            public long BErrors
            {
                get { return ArrayTotal(m_bErrors); }
            }
            
            /// <summary>
            /// Irregular accessor method to retrieve the error seconds.
            /// </summary>
            /// <param name="threshold">Threshold of errors to qualify as a burst error second.</param>
            /// <returns></returns>
            public int GetUErrorSecs(int threshold)
            {
                int errors=0;
                int index=0;
                // Entries are taken in groups of four, and each group counts as one second. Any
                // entry above the threshold marks that second as errored. Example: the values
                // 0,0,5,0 | 0,0,0,0 | 1 give 1 errored second with threshold 0, and a trailing
                // partial group still counts as a second.
                while(index<m_uErrors.Count)
                {
                    int ErrorSecs = 0;
                    for(int i=0;i<4 && index<m_uErrors.Count;index++,i++)
                    {
                        // With threshold 0, any nonzero uncorrectable count marks an errored
                        // second.
                        if(m_uErrors[index]>threshold)
                        {
                            ErrorSecs++;
                        }
                    }
                    if(ErrorSecs>0)
                    {
                        errors++;
                    }
                }
                return errors;
            }

            /// <summary>
            /// Flushes all containers.
            /// </summary>
            public void Reset()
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
            
            /// <summary>
            /// Inserts an error reading into each container.
            /// </summary>
            /// <param name="tError">TE error count to enter.</param>
            /// <param name="cError">CE error count to enter.</param>
            /// <param name="uError">UE error count to enter.</param>
            /// <param name="bError">BE error count to enter.</param>
            public void Push(long tError, short cError, short uError, long bError)
            {
                m_tErrors.Add(tError);
                m_cErrors.Add(cError);
                m_uErrors.Add(uError);
                m_bErrors.Add(bError);
            }

            /// <summary>
            /// Removes the oldest value in all containers.
            /// </summary>
            public void Pop()
            {
                // Each list is checked separately, so popping an empty collection does nothing.
                if (m_tErrors.Count > 0)
                    m_tErrors.RemoveAt(0);
                if (m_cErrors.Count > 0)
                    m_cErrors.RemoveAt(0);
                if (m_uErrors.Count > 0)
                    m_uErrors.RemoveAt(0);
                if (m_bErrors.Count > 0)
                    m_bErrors.RemoveAt(0); 
            }

            private List<long> m_tErrors;
            private List<short> m_cErrors;
            private List<short> m_uErrors;
            private List<long> m_bErrors;
        }

        private MainForm m_parentForm;
        private Thread m_pollingThread;
        private bool m_sleep, m_enabled, m_shouldBeAlive = true;
        /// <summary>
        /// The update period is in milliseconds, and this is also the default burst threshold.
        /// </summary>
        private short m_sleepTime = 1000, m_burstErrs = 10;

        private ErrorCollection[] m_errorCollections;
        private long m_symbolRate;
        private double m_rawPreFEC, m_rawPostFEC, m_rawPN23;

        /// <summary>
        /// These are the default windows of 10, 15, 20, 25, 30 and 35 seconds. A window of zero or
        /// less pops an entry on every reading, so that window holds at most the latest reading
        /// when the update thread reads it.
        /// </summary>
        private TimeSpan m_resetTimePreFEC = new TimeSpan(0, 0, 0, 10);
        private TimeSpan m_resetTimePostFEC = new TimeSpan(0, 0, 0, 15);
        private TimeSpan m_resetTimePER = new TimeSpan(0, 0, 0, 20);
        private TimeSpan m_resetTimeErrSec = new TimeSpan(0, 0, 0, 25);
        private TimeSpan m_resetTimePN23 = new TimeSpan(0, 0, 0, 30);
        private TimeSpan m_resetTimeBurstES = new TimeSpan(0, 0, 0, 35);
        
        /// <summary>
        /// Every window starts timing when the object is constructed, before any reading arrives.
        /// </summary>
        private DateTime m_lastResetTimePreFEC = System.DateTime.Now;
        private DateTime m_lastResetTimePostFEC = System.DateTime.Now;
        private DateTime m_lastResetTimePER = System.DateTime.Now;
        private DateTime m_lastResetTimeErrSec = System.DateTime.Now;
        private DateTime m_lastResetTimePN23 = System.DateTime.Now;
        private DateTime m_lastResetTimeBurstES = System.DateTime.Now;
        /// <summary>
        /// This mutex guards the collections, the window settings and the reset times. m_sleep,
        /// m_enabled and the raw values are read and written without it.
        /// </summary>
        private Mutex mutex = new Mutex();
    }
}
