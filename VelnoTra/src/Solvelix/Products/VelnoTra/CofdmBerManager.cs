/*
 * Collects error counts from a receiver and turns them into windowed averages that are shown on
 * the main form. AddErrors stores each sample in four history lists under a shared mutex, then
 * trims the oldest entries once each window's time since the last Reset has passed. A background
 * thread, started by the constructor, runs about once a second while the manager is enabled and
 * not asleep. On each pass it averages the lists under the same mutex and hands each value, with
 * the seconds since its window started, to the form. Reset empties all lists and restarts every
 * window clock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
    public class CofdmBerManager : IBerManager
    {
        /// <summary>
        /// The form's Invoke moves the computed values onto the UI thread, because the polling
        /// thread cannot touch controls directly.
        /// </summary>
        private frmMain m_parentForm = null;
        /// <summary>
        /// If m_sleep is true or m_enabled is false, the polling loop idles in 500 ms sleeps. Both
        /// flags are read without taking the mutex.
        /// </summary>
        private bool m_sleep = false;
        private bool m_enabled = false;

        /// <summary>
        /// Hold the most recent raw sample only. Each AddErrors call overwrites them.
        /// </summary>
        private double m_rawPreFEC = 0.0;
        private double m_rawPostFEC = 0.0;

        private Thread m_pollingThread = null;
        /// <summary>
        /// Hold one entry per AddErrors call, oldest first. Every read and write of these lists is
        /// guarded by mutex.
        /// </summary>
        private List<double> m_preViterbiBers;
        private List<double> m_postViterbiBers;
        private List<long> m_packetErrs;
        private List<long> m_errSecs;
        /// <summary>
        /// Pause, in milliseconds, between computing passes while the loop is active.
        /// </summary>
        private short m_sleepTime = 1000;
        private bool m_shouldBeAlive = true;
        /// <summary>
        /// Window lengths of 10, 15, 20 and 25 seconds. After this much time since the matching
        /// reset, ClipTimeWindow starts dropping old entries.
        /// </summary>
        private TimeSpan m_resetTimePreViterbiBER = new TimeSpan(0, 0, 0, 10);
        private TimeSpan m_resetTimePostViterbiBER = new TimeSpan(0, 0, 0, 15);
        private TimeSpan m_resetTimePER = new TimeSpan(0, 0, 0, 20);
        private TimeSpan m_resetTimeErrSec = new TimeSpan(0, 0, 0, 25);
        /// <summary>
        /// Window start times. They are set at construction and changed only by Reset.
        /// </summary>
        private DateTime m_lastResetTimePreViterbiBER = DateTime.Now;
        private DateTime m_lastResetTimePostViterbiBER = DateTime.Now;
        private DateTime m_lastResetTimePER = DateTime.Now;
        private DateTime m_lastResetTimeErrSec = DateTime.Now;
        /// <summary>
        /// Shared by AddErrors, Reset, ClipTimeWindow and the polling thread. A Mutex can be
        /// re-entered by the thread that owns it, so AddErrors can call ClipTimeWindow while
        /// already holding it, as long as each WaitOne is paired with a ReleaseMutex.
        /// </summary>
        private Mutex mutex = new Mutex();

        public CofdmBerManager(frmMain parent)
        {
            m_parentForm = parent;
            m_preViterbiBers = new List<double>();
            m_postViterbiBers = new List<double>();
            m_packetErrs = new List<long>();
            m_errSecs = new List<long>();
            // The thread starts as soon as the object is built, before Enabled is set, so it idles
            // until enabled. As a background thread it does not keep the process alive on exit.
            m_pollingThread = new Thread(CalculateBerValuesThread);

            m_pollingThread.Name = "CofdmBerManager - CalculateBerValuesThread";
            m_pollingThread.IsBackground = true;
            m_pollingThread.Start();
        }


        #region IBerManager Members

        public bool Sleep
        {
            set 
            {
                m_sleep = value;
            }
            get
            {
                return m_sleep;
            }
        }

        public bool Enabled
        {
            set
            {
                m_enabled = value;
            }
            get
            {
                return m_enabled;
            }
        }

        public TimeSpan WindowTimePreFec
        {
            set
            {
                m_resetTimePreViterbiBER = value;
            }
            get
            {
                return m_resetTimePreViterbiBER;
            }
        }

        public TimeSpan WindowTimePostFec
        {
            set
            {
                m_resetTimePostViterbiBER = value;
            }
            get
            {
                return m_resetTimePostViterbiBER;
            }
        }

        public TimeSpan WindowTimePer
        {
            set
            {
                m_resetTimePER = value;
            }
            get
            {
                return m_resetTimePER;
            }
        }

        public TimeSpan WindowTimeErrSec
        {
            set
            {
                m_resetTimeErrSec = value;
            }
            get
            {
                return m_resetTimeErrSec;
            }
        }

        /// <summary>
        /// Setting true ends the loop and aborts the polling thread. The getter returns
        /// m_shouldBeAlive, so it reads false after a kill.
        /// </summary>
        public bool KillThread
        {
            set
            {
                m_shouldBeAlive = !value;
                if (value)
                {
                    m_pollingThread.Abort();
                }
            }
            get
            {
                return m_shouldBeAlive;
            }
        }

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

        public TimeSpan WindowTimePN23
        {
            set
            {
                //not implemented
            }
            get
            {
                return new TimeSpan(0);
            }
        }

        public TimeSpan WindowTimeBurstES
        {
            set
            {
                //not implemented
            }
            get
            {
                return new TimeSpan(0);
            }
        }

        public double RawPN23
        {
            get
            {
                //not implemented
                return 0;
            }
        }

        public short BurstErrs
        {
            set
            {
                //not implemented
            }
            get
            {
                return 0;
            }
        }

        public void SetResetWindowSeconds(int seconds)
        {
        }

        #endregion

        private static double ArrayTotal(List<double> list)
        {
            double retVal = 0;

            foreach (double value in list)
            {
                retVal += value;
            }

            return retVal;
        }

        private static long ArrayTotal(List<long> list)
        {
            long retVal = 0;

            foreach (long value in list)
            {
                retVal += value;
            }

            return retVal;
        }

        private static int ArrayTotal(List<int> list)
        {
            int retVal = 0;

            foreach (int value in list)
            {
                retVal += value;
            }

            return retVal;
        }

        /// <summary>
        /// Counts entries strictly greater than threshold. For example, {0, 3, 0, 1} with threshold
        /// 0 gives 2.
        /// </summary>
        private static int ArrayCount(List<long> list, long threshold)
        {
            int retVal = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] > threshold)
                    retVal++;
            }

            return retVal;
        }

        #region "N.ing data"
        /// <summary>
        /// Runs on the caller's thread and holds the mutex while it stores the sample and trims the
        /// windows.
        /// </summary>
        public void AddErrors(object[] errorCounts, long symbolRate)
        {
            mutex.WaitOne();
            DateTime now = DateTime.Now;
            // Elements 0 and 1 must be boxed doubles and element 2 a boxed long. These unboxing
            // casts throw InvalidCastException for any other boxed type, such as an int.
            m_rawPreFEC = (double)errorCounts[0];
            m_rawPostFEC = (double)errorCounts[1];
            m_preViterbiBers.Add(m_rawPreFEC);
            m_postViterbiBers.Add(m_rawPostFEC);
            m_packetErrs.Add((long)errorCounts[2]);
            // The same count goes into both lists. The polling thread averages m_packetErrs, but
            // for m_errSecs it only counts the nonzero entries.
            m_errSecs.Add((long)errorCounts[2]);
            // Trimming happens after the new sample is added, while the mutex is still held.
            ClipTimeWindow(now);

            mutex.ReleaseMutex();
        }
        #endregion

        public void Reset()
        {
            mutex.WaitOne();
            //do the reset;
            DateTime now = DateTime.Now;

            // Giving all four window starts the same instant restarts every window together.
            m_lastResetTimePreViterbiBER = now;
            m_lastResetTimePostViterbiBER = now;
            m_lastResetTimePER = now;
            m_lastResetTimeErrSec = now;

            m_preViterbiBers.Clear();
            m_postViterbiBers.Clear();
            m_packetErrs.Clear();
            m_errSecs.Clear();

            mutex.ReleaseMutex();
        }

        private void ClipTimeWindow(DateTime curTime)
        {
            mutex.WaitOne();
            //now there will be more data than we want, get rid of it
            if (m_resetTimePreViterbiBER <= curTime.Subtract(m_lastResetTimePreViterbiBER)
                && (m_preViterbiBers.Count > 0))
            {
                m_preViterbiBers.RemoveAt(0);
            }
            if (m_resetTimePostViterbiBER <= curTime.Subtract(m_lastResetTimePostViterbiBER)
                && (m_postViterbiBers.Count > 0))
            {
                m_postViterbiBers.RemoveAt(0);
            }
            if (m_resetTimePER <= curTime.Subtract(m_lastResetTimePER)
                && (m_packetErrs.Count > 0))
            {
                m_packetErrs.RemoveAt(0);
            }
            if (m_resetTimeErrSec <= curTime.Subtract(m_lastResetTimeErrSec)
                && (m_errSecs.Count > 0))
            {
                m_errSecs.RemoveAt(0);
            }

            mutex.ReleaseMutex();
        }

        private void CalculateBerValuesThread()
        {
            while (m_shouldBeAlive)
            {
                if (m_sleep || (!m_enabled))
                {
                    Thread.Sleep(500); //in case we're asleep, don't spin
                }
                else
                {
                    DateTime now = DateTime.Now;
                    //now do the math!
                    int preFecSeconds = 0;
                    int postFecSeconds = 0;
                    int perSeconds = 0;
                    int errorSeconds = 0;
                    // Elapsed time is cut to whole seconds, so 12.8 s gives 12. This is computed
                    // before taking the lock.
                    preFecSeconds = (int) (now.Subtract(m_lastResetTimePreViterbiBER)).TotalSeconds;
                    postFecSeconds = (int) (now.Subtract(m_lastResetTimePostViterbiBER)).TotalSeconds;
                    perSeconds = (int) (now.Subtract(m_lastResetTimePER)).TotalSeconds;
                    errorSeconds = (int) (now.Subtract(m_lastResetTimeErrSec)).TotalSeconds;
                    mutex.WaitOne();
                    // Each value is the mean over the current window: the sum divided by the entry
                    // count, with the count passed through Tools.NotZero. Math.Abs reports only
                    // the magnitude.
                    double preFec = Math.Abs(ArrayTotal(m_preViterbiBers) / Tools.NotZero(m_preViterbiBers.Count));
                    double postFec = Math.Abs(ArrayTotal(m_postViterbiBers) / Tools.NotZero(m_postViterbiBers.Count));
                    double per = Math.Abs((double)ArrayTotal(m_packetErrs) / Tools.NotZero(m_packetErrs.Count));
                    // Error seconds is the number of stored samples with a nonzero count, not
                    // their sum.
                    int errorsec = ArrayCount(m_errSecs, 0);
                    // The lock is released before calling Invoke, so AddErrors is not blocked
                    // while the UI thread handles the update.
                    mutex.ReleaseMutex();

                    try
                    {
                        // Invoke waits until the UI thread has run each setter. Any exception
                        // here, for example after the form is disposed, is swallowed, so the loop
                        // keeps running.
                        m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPreFec), new object[] { preFec, new TimeSpan(0, 0, preFecSeconds) });
                        m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPostFec), new object[] { postFec, new TimeSpan(0, 0, postFecSeconds) });
                        m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetPer), new object[] { per, new TimeSpan(0, 0, perSeconds) });
                        m_parentForm.Invoke(new frmMain.SetValue2(m_parentForm.SetErrorSec), new object[] { errorsec, new TimeSpan(0, 0, errorSeconds) });
                    
                    }
                    catch (ArgumentOutOfRangeException) { /* Later in time the parent form is disposed but we're still executing */ }
                    catch { }

                    // Sleeps only after an active pass. The idle branch above sleeps 500 ms
                    // instead.
                    Thread.Sleep((int)m_sleepTime);
                }
            }
        }
    }
}
