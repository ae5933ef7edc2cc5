/*
 * Runs a background loop that keeps reading measurements from an IVelnoTraDevice and posts them to
 * the main form through BeginInvoke. The constructor starts the thread in the sleeping state. Once
 * Sleep is set to false, each pass does the work chosen by the Draw flags set from outside: lock
 * state, bit errors, MER/margin/EVM or a tuned channel-versus-noise level, symbol data, equalizer
 * taps and extra settings. Each pass is paced to about POLL_SLEEP_TIME milliseconds. A mutex is
 * shared between the Sleep setter and the tuning measurement, so going to sleep waits until a
 * measurement in progress has finished with the tuner.
 */
using System;
using System.Threading;
using System.Runtime.Remoting;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.Products.VelnoTra
{
	public class RfmPoller
	{
        /// <summary>
        /// Caches one noise-floor reading for a frequency, together with the time it was taken, so
        /// the tuning path can reuse it for SecondsValid seconds instead of retuning.
        /// </summary>
        private struct NoiseFloorMeasurement
        {
            public int Frequency;
            public int SecondsValid;
            public DateTime MeasurementTime;
            public double Level;
            public NoiseFloorMeasurement(int frequency, int secondsValid)
            {
                this.Frequency = frequency;
                this.SecondsValid = secondsValid;
                // The timestamp is backdated by the full validity window, so IsValid is false
                // right away and the first use forces a real measurement.
                this.MeasurementTime = DateTime.Now.AddSeconds(SecondsValid * -1);
                this.Level = -60.0;
            }

            public bool IsValid()
            {
                // The comparison is strict. With SecondsValid 10, a reading taken 9.5 s ago is
                // valid, but one taken exactly 10 s ago is not.
                return ((DateTime.Now - this.MeasurementTime).TotalSeconds < this.SecondsValid);
            }

            public void SetLevel(double level)
            {
                this.Level = level;
                // Stamping the current time starts a fresh validity window for this level.
                this.MeasurementTime = DateTime.Now;
            }
            public void SetFrequency(int frequency)
            {
                this.Frequency = frequency;
                // Changing the frequency backdates the timestamp just as the constructor does, so
                // the old level is no longer valid and the next use remeasures.
                this.MeasurementTime = DateTime.Now.AddSeconds(this.SecondsValid * -1);
            }
        } // NoiseFloorMeasurement

        /// <summary>
        /// Subtracted together with the 2700000 Hz offset when tuning for a channel level on models
        /// other than VELNOTRA8X1.
        /// </summary>
        const int OFFSET_AUDIO = 1750000;
        /// <summary>
        /// Added to Frequency to set the tuner for the channel level on VELNOTRA8X1.
        /// </summary>
        const int OFFSET_VIDEO = -1750000;
        /// <summary>
        /// Milliseconds to wait after each retune before RfNbLevel is read, so the reading reflects
        /// the new frequency.
        /// </summary>
        const int SLEEP_AFTER_TUNE = 1000;
        /// <summary>
        /// Target length of one polling pass in milliseconds. The finally block sleeps for whatever
        /// part of it the pass did not use.
        /// </summary>
        const int POLL_SLEEP_TIME = 250;
        const string m_evtSource = "VelnoTra";

		private frmMain m_ParentForm;
		private IVelnoTraDevice m_Device;
		private Thread m_pollingThread;
		private bool m_ShouldBeAlive;
        private bool m_isExiting = false;
		/// <summary>
		/// Requested sleep state, set from outside. The polling thread only reads it.
		/// </summary>
		private bool m_Sleep;
		private bool m_Enabled;
		private bool m_DrawLocks;
		private bool m_DrawEvmMerMargin;
        private bool m_EnableLevelCheck = true;
        private bool m_DrawBitError;
        private bool m_DrawSymbolData;
        private bool m_DrawOnlineSpectrumData;
		private bool m_DrawAdditionalDeviceSettings;
		private bool m_IsLocked;
        private ModulationType channelType;
        private int m_frequency;
        /// <summary>
        /// Frequency in Hz used for the noise-floor reading. The value 0 makes the loop adopt the
        /// frequency cached in noiseFloorMeasurement.
        /// </summary>
        private int m_noiseFreq = 425000000;
		/// <summary>
		/// Written only by the polling thread. It becomes true once the loop has reached its idle
		/// branch, and the Sleep setter waits on it.
		/// </summary>
		private bool m_isAsleep;
		/// <summary>
		/// Held by the noise/channel tuning branch and by the Sleep setter, so that a sleep request
		/// cannot finish while a retune and measurement is running.
		/// </summary>
		private Mutex m_Mutex = new Mutex();
        private NoiseFloorMeasurement noiseFloorMeasurement;

        public ModulationType ChannelType
        {
            get
            {
                return this.channelType;
            }
            set
            {
                this.channelType = value;
            }
        }
		public RfmPoller(frmMain parent, IVelnoTraDevice device)
		{
			if(parent == null)
			{
				throw new System.ArgumentNullException("device");
			}
			this.m_ParentForm = parent;
			this.m_Device = device;
            // The cache starts at 53000000 Hz with a 10-second validity window, and it is already
            // expired.
            noiseFloorMeasurement = new NoiseFloorMeasurement(53000000, 10);
			this.m_ShouldBeAlive = true;
			this.m_IsLocked = false;
			m_pollingThread = new Thread(new ThreadStart(threadStartFunc));
			m_pollingThread.Name = "RfmPoller - Polling Thread";
			// A background thread does not keep the process running once the foreground threads
			// end.
			m_pollingThread.IsBackground = true;
			// m_Sleep is true before the thread starts, so the loop idles until a caller sets
			// Sleep to false.
			this.m_Sleep = true;
			m_pollingThread.Start();
		}

		public bool IsThreadRunning
		{
			get { return m_pollingThread.IsAlive;}
		}
		public bool KillThread
		{
			get {return m_ShouldBeAlive;}
			set 
			{
                m_isExiting = value;
				m_ShouldBeAlive = value;
                if (m_ShouldBeAlive)
                {
                    m_pollingThread.Abort();
                }
			}
		}

		public bool Sleep 
		{
			get {return m_Sleep;} 
			set
			{
                // The device's signal monitor is on only while the poller is awake.
                m_Device.EnableSignalMonitor(!value);
				m_Sleep = value;

                // If the tuning branch holds the mutex, this blocks until that measurement has
                // posted its results.
                m_Mutex.WaitOne();

                if(m_Sleep)
                {
                    int x = 0;
                    // The wait polls every 10 ms and gives up after 501 tries, about 5 seconds, so
                    // a thread that has stopped cannot hang the caller.
                    while(!this.m_isAsleep)
                    {
                        x++;
                        Thread.Sleep(10);
                        if(x > 500)
                        {
                            //The thread has stopped this is the only way out
                            break;
                        }
                    }
                }
                
                // Once released, the polling thread can take the mutex again. When the wait
                // succeeded, it is already idling in the sleep branch.
                m_Mutex.ReleaseMutex();
			}
		}

		public bool IsAsleep { get {return m_isAsleep; } }

		public bool DrawLocks 
		{
			get {return m_DrawLocks;} 
			set {m_DrawLocks = value;}
		}
		public bool DrawEvmMerMargin 
		{
			get {return m_DrawEvmMerMargin;} 
			set {m_DrawEvmMerMargin = value;}
		}
        public bool EnableLevelCheck
        {
            get { return m_EnableLevelCheck; }
            set
            {
                // Only VELNOTRA236 can change the level-check flag. On other models the setter does
                // nothing.
                if (m_Device.DeviceModel == DemodType.DTU236A)
                {
                    m_EnableLevelCheck = value;
                }
            }
        }
		public bool DrawBitError 
		{
			get {return m_DrawBitError;} 
			set {m_DrawBitError = value;}
		}
        public bool DrawSymbolData
        {
            get { return m_DrawSymbolData; }
            set { m_DrawSymbolData = value; }
        }
		public bool DrawOnlineSpectrumData 
		{
			get {return m_DrawOnlineSpectrumData;} 
			set {m_DrawOnlineSpectrumData = value;}
		}
        public bool DrawAdditionalDeviceSettings 
		{
			get {return m_DrawAdditionalDeviceSettings;} 
			set {m_DrawAdditionalDeviceSettings = value;}
		}

		public bool Enabled
		{
			get { return this.m_Enabled; }
			set { this.m_Enabled = value; }
		}
        public int Frequency
        {
            get { return this.m_frequency; }
            set { this.m_frequency = value; }
        }
        public int NoiseFrequency
        {
            get { return this.m_noiseFreq; }
            set { this.m_noiseFreq = value; }
        }
        private void threadStartFunc()
		{
			// Carries the FEC lock result from one pass to the next. updateDrawLocks returns the
			// value it was given when no channel type is set.
			bool fecLock = false;
            try
            {
                // Failures here are passed to WriteEvent unless the poller is exiting, and the
                // loop starts anyway.
                m_Device.InformOfConnection();
            }
            catch (Exception ex)
            {
                if (!m_isExiting)
                {
                    WriteEvent(100, ex.Message);
                }
            }
            // Both flags are checked at the top of each pass, so the loop stops at a pass boundary
            // once either of them changes.
            while(this.m_ShouldBeAlive && !m_isExiting)
			{
				if(m_Sleep)
				{
					// While sleeping, the thread only sets this flag and checks m_Sleep again
					// every 100 ms. It does not touch the device.
					m_isAsleep = true;
					Thread.Sleep(100);
					continue;
				}
                m_isAsleep = false;
                // The start of the pass, used in the finally block to work out how much of the 250
                // ms budget is left.
                DateTime start = DateTime.Now;
                // Tracks whether this pass owns m_Mutex, so the finally block releases it only
                // when an exception left it held.
                bool mutexHeld = false;
				try
				{
					if(m_DrawLocks)
					{
						// Posts the receiver and FEC lock indicators to the form.
						fecLock = updateDrawLocks(fecLock);
					}

					if(m_DrawLocks)
					{
                        // The freeze message is sent only when the lock state changes. A LockMode
                        // of FrameLock, or any state other than Locked and Unlocked, leaves
                        // m_IsLocked as it was.
                        if (m_Device.IsLocked == LockMode.Locked && !m_IsLocked)
                        {
                            m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetFreezeAttenuation), new Object[] { true });
                            m_IsLocked = true; // We have to pass a bool object since the caller doesn't know to pass a ref to a bool.
                        }
                        else if (m_Device.IsLocked == LockMode.Unlocked && m_IsLocked)
                        {
                            m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetFreezeAttenuation), new Object[] { false });
                            m_IsLocked = false; // We have to pass a bool object since the caller doesn't know to pass a ref to a bool.
                        }
					}
					if(m_DrawBitError)
					{
						updateBitErrors();
					}

					if(m_DrawEvmMerMargin)
					{
                        // When a channel type is set, the demodulator supplies MER, margin, EVM
                        // and levels. When it is None, the else branch measures levels by retuning
                        // the tuner.
                        if (this.channelType != ModulationType.None)
                        {
                            if (this.m_Enabled)
                            {
                                this.updateMer();
                                this.updateMargin();
                                this.updateEVM();
                                // DTU236A reads all levels in one GetLevels call. Other models
                                // read the channel level and pilot separately.
                                if (this.m_EnableLevelCheck)
                                {
                                    if (m_Device.DeviceModel == DemodType.DTU236A)
                                    {
                                        this.UpdateLevels();
                                    }
                                    else
                                    {

                                        this.updateChannelLevel();
                                        this.updatePilot();
                                    }
                                }
                            }
                        }
                        else 
                        {
                            this.m_Mutex.WaitOne();
                            mutexHeld = true;
                            // Sleep may have been set while this thread waited for the mutex. It
                            // is released, and mutexHeld cleared, before continue, so the finally
                            // block does not release it a second time.
                            if (m_Sleep)
                            {
                                this.m_Mutex.ReleaseMutex();
                                mutexHeld = false;
                                continue;
                            }
                            double noiseLevel = 0.0;
                            // There are three cases. A value of 0 takes the cached frequency. A
                            // changed value, or any model other than DTU236A, calls SetFrequency,
                            // which expires the cache. So off DTU236A the noise floor is
                            // remeasured on every pass.
                            if (NoiseFrequency == 0)
                            {
                                NoiseFrequency = noiseFloorMeasurement.Frequency;
                            }
                            else if (NoiseFrequency != noiseFloorMeasurement.Frequency || m_Device.DeviceModel != DemodType.DTU236A)
                            {
                                //if it is not an hd-8vsb then we need to move it every 10 seconds because it will shut down
                                noiseFloorMeasurement.SetFrequency(NoiseFrequency);
                            }

                            // A valid cached level avoids a retune plus a 1000 ms settle. That is
                            // why the noise step is skipped within the 10-second window on
                            // VELNOTRA236.
                            if (noiseFloorMeasurement.IsValid())
                            {
                                noiseLevel = noiseFloorMeasurement.Level;
                            }
                            else
                            {
                                if (m_Device.DeviceModel == DemodType.VELNOTRA8X1)
                                {
                                    if (m_Device.TunerFrequencyHz != noiseFloorMeasurement.Frequency)
                                    {
                                        m_Device.TunerFrequencyHz = noiseFloorMeasurement.Frequency;
                                    }
                                }
                                else
                                {
                                    // On models other than VELNOTRA8X1 the tuner is set 2700000 Hz
                                    // above the nominal frequency. The channel tune below uses the
                                    // same offset, so noise and channel are read at matching
                                    // positions.
                                    if (m_Device.TunerFrequencyHz != noiseFloorMeasurement.Frequency + 2700000)
                                    {
                                        m_Device.TunerFrequencyHz = noiseFloorMeasurement.Frequency + 2700000;
                                    }
                                }

                                // Each retune in this branch costs a 1000 ms settle, so a pass
                                // that measures both noise and channel takes at least about 2
                                // seconds.
                                Thread.Sleep(SLEEP_AFTER_TUNE);

                                // The narrowband level read after settling becomes the new cached
                                // noise level and restarts its validity window.
                                noiseLevel = m_Device.RfNbLevel;

                                noiseFloorMeasurement.SetLevel(noiseLevel);
                            }

                            double channelLevel = 0.0;
                            // Example with Frequency 55250000: VELNOTRA8X1 tunes to 55250000 -
                            // 1750000 = 53500000 Hz. Other models tune to 55250000 + 2700000 -
                            // 1750000 = 56200000 Hz.
                            if (m_Device.DeviceModel == DemodType.VELNOTRA8X1)
                            {
                                if (m_Device.TunerFrequencyHz != this.Frequency + OFFSET_VIDEO)
                                {
                                    m_Device.TunerFrequencyHz = this.Frequency + OFFSET_VIDEO;
                                }
                            }
                            else
                            {
                                if (m_Device.TunerFrequencyHz != this.Frequency + 2700000 - OFFSET_AUDIO)
                                {
                                    m_Device.TunerFrequencyHz = this.Frequency + 2700000 - OFFSET_AUDIO;
                                }
                            }

                            Thread.Sleep(SLEEP_AFTER_TUNE);
                            channelLevel = m_Device.RfNbLevel;

                            // DTU236A readings are raised by 3 before they are posted and before
                            // the pilot difference below is taken.
                            if (m_Device.DeviceModel == DemodType.DTU236A)
                            {
                                channelLevel = channelLevel + 3;
                            }

                            // The pilot value here is the channel-to-noise difference. For
                            // example, channel -40 and noise -60 give 20. On VELNOTRA236 the 3
                            // added above is included, so -37 - (-60) gives 23.
                            double pilotLevel = channelLevel - noiseLevel;
                            // Both values are posted before the mutex is released, so a waiting
                            // Sleep setter returns only after this measurement has been handed to
                            // the form.
                            m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetChannelLevel), new Object[] { channelLevel });
                            m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetPilotLevel), new Object[] { pilotLevel });
                            this.m_Mutex.ReleaseMutex();
                            mutexHeld = false;
                            // This short pause comes after the release, which gives a waiting
                            // Sleep setter a chance to take the mutex.
                            Thread.Sleep(50);
                        }
					}
					if(m_DrawSymbolData)
					{
						updateConstellationAndEyeDiagrams();
					}
					if(m_DrawOnlineSpectrumData)
					{
                        // DTU236A and VELNOTRA8X1 read only corrected taps, over a range set by
                        // the channel type. Other models read both raw and corrected taps, 496 of
                        // each.
                        if (m_Device.DeviceModel == DemodType.DTU236A || m_Device.DeviceModel == DemodType.VELNOTRA8X1)
                        {
                            updateOnlineSpectrum236();
                        }
                        else
                        {
                            updateOnlineSpectrum();
                        }
					}
					if(m_DrawAdditionalDeviceSettings)
					{
						updateAdditionalSettings();
					}
                    // The 50-ohm input state is posted on every pass that reaches this point,
                    // whatever the Draw flags are.
                    m_ParentForm.BeginInvoke(new frmMain.SetOhmMode(m_ParentForm.SetIODeviceOhm), new Object[] { m_Device.Io50Ohm });
				}
				catch(System.Runtime.Remoting.RemotingException ex)
				{
                    // Remoting failures use event id 10. The other handlers use 100.
                    WriteEvent(10, String.Format(Settings.Types.VelnoTraCulture, "RFM Poller RemotingException: {0}", ex.Message));
				}
                catch (System.ObjectDisposedException ex)
                {
                    WriteEvent(100, ex.Message);
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    if (!m_isExiting)
                    {
                        WriteEvent(100, ex.Message);
                    }
                    // ResetAbort cancels the abort, so the thread keeps running. Whether it goes
                    // round the loop again then depends on m_ShouldBeAlive and m_isExiting.
                    Thread.ResetAbort();
                }
                catch(System.Exception ex)
				{
                    if (!m_isExiting)
                    {
                        WriteEvent(100, ex.Message);
                    }
				}
                finally
                {
                    // This is reached only when an exception escaped while the tuning branch held
                    // the mutex. Normal paths clear mutexHeld after releasing it.
                    if (mutexHeld)
                    {
                        this.m_Mutex.ReleaseMutex();
                    }
                    if (!m_Sleep)
                    {
                        TimeSpan timespent = DateTime.Now - start;
                        // Example: a pass that took 80 ms sleeps 170 ms. A tuning pass that took
                        // over 2000 ms gives a negative value, which is clamped to 0.
                        int sleeptime = POLL_SLEEP_TIME - (int)timespent.TotalMilliseconds;
                        if (sleeptime < 0)
                        {
                            sleeptime = 0;
                        }
                        // There is no pacing sleep once m_ShouldBeAlive is false.
                        if (this.m_ShouldBeAlive)
                        {
                            Thread.Sleep(sleeptime);
                        }
                    }
                }
			}
		} // threadStartFunc

        private static void WriteEvent(long Id, string message)
        {
        }

		private void updateAdditionalSettings()
		{
			AdditionalDeviceSettings deviceSettings = m_Device.DeviceSettings;
			// Only Board1077 has extra settings to show. A null settings object is not posted.
			if(m_Device.DeviceModel == DemodType.Board1077 && deviceSettings != null)
			{
				m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetBoard1077AdditionalDeviceSettings), new Object[]{deviceSettings});
			}
		}
		private void updateOnlineSpectrum()
		{
            short[] cTaps;
            short[] rTaps;
            string strTaps;
            // When the device object is a Form, it is used through IRemoteVelnoTraDevice, which
            // returns the taps as encoded strings that DecodeString turns into shorts.
            if (m_Device is System.Windows.Forms.Form)
            {
                strTaps = ((IRemoteVelnoTraDevice)m_Device).DemodGetCorrectedTapsEncoded(496);
                cTaps = RfmPoller.DecodeString(strTaps);

                strTaps = ((IRemoteVelnoTraDevice)m_Device).DemodGetRawTapsEncoded(496);
                rTaps = RfmPoller.DecodeString(strTaps);
            }
            else
            {
                m_Device.GetCorrectedTaps(out cTaps, 496);
                m_Device.GetRawTaps(out rTaps, 496);
            }
			
			int symbolRate = (int)m_Device.SymbolRate;

			// Raw taps are posted only when at least one was returned, so an empty read leaves the
			// form's display as it was.
			if(rTaps.Length > 0)
			{
				m_ParentForm.BeginInvoke(new frmMain.SetDualValues(m_ParentForm.SetRawTaps), new Object[]{rTaps, symbolRate});
			}
			
			// The corrected taps feed two views: the multipath echo profile with the symbol rate,
			// and the equalizer load on its own.
			if(cTaps.Length > 0)
			{
                m_ParentForm.BeginInvoke(new frmMain.SetDualValues(m_ParentForm.SetMultipathEchoProfileData), new Object[] { cTaps, symbolRate });

                m_ParentForm.BeginInvoke(new frmMain.SetValues(m_ParentForm.SetEqualizerLoad), new Object[] { cTaps });
            }
			return;
		}


        private void updateOnlineSpectrum236()
        {
            short[] cTaps;
            string strTaps;

            //For now the range is hard coded, longer for ATSC
            short range = 368;
            // ATSC channel types read 528 taps. All other types read 368.
            if (ChannelType == ModulationType.VSB8 || ChannelType == ModulationType.VSB16)
            {
                range = 528;
            }

            // This is the same remote-versus-local split as in updateOnlineSpectrum, but only
            // corrected taps are read.
            if (m_Device is System.Windows.Forms.Form)
            {
                strTaps = ((IRemoteVelnoTraDevice)m_Device).DemodGetCorrectedTapsEncoded(range);
                cTaps = RfmPoller.DecodeString(strTaps);
            }
            else
            {
                m_Device.GetCorrectedTaps(out cTaps, range);
            }
            
            int symbolRate = (int)m_Device.SymbolRate;
            
            // With no raw-tap read on these models, the corrected taps are also posted to the
            // raw-tap view. There is no empty check here, unlike updateOnlineSpectrum.
            m_ParentForm.BeginInvoke(new frmMain.SetDualValues(m_ParentForm.SetRawTaps), new Object[] { cTaps, symbolRate });
            

            m_ParentForm.BeginInvoke(new frmMain.SetDualValues(m_ParentForm.SetMultipathEchoProfileData), new Object[] { cTaps, symbolRate });

            m_ParentForm.BeginInvoke(new frmMain.SetValues(m_ParentForm.SetEqualizerLoad), new Object[] { cTaps });
            return;
        }

		private void updateConstellationAndEyeDiagrams()
		{
			short[] iqData;
			int iterCount = 0;
			short iterSize = 64;
            // -1 marks a model that could not be read. In that case iterCount stays 0 and
            // getIQData returns an empty array.
            DemodType model = (DemodType)(-1);
            try
            {
                model = m_Device.DeviceModel;
            }
            catch (Exception ex)
            {
                System.Console.Out.WriteLine(ex.Message);
            }
            // Board1077 reads 2 blocks of 64 symbols, 128 in total. Every other model reads 2
            // blocks of 60, 120 in total.
            if ((int)model != -1)
            {
                if (model == DemodType.Board1077)
                {
                    iterCount = 2;
                }
                else if (model == DemodType.DTU236A || model == DemodType.VELNOTRA8X1)
                {
                    iterCount = 2;
                    iterSize = 60;
                }
                else
                {
                    iterSize = 60;
                    iterCount = 2;
                }

            }
            // One symbol buffer feeds both the constellation and the eye diagram, so they show the
            // same samples.
            iqData = this.getIQData(iterSize,iterCount);
			this.writeConstellationDataToForm(iqData);
			this.writeEyeDiagramDataToForm(iqData);
		}
		private void writeEyeDiagramDataToForm(short[] iqData)
		{
			m_ParentForm.BeginInvoke(new frmMain.SetValues(m_ParentForm.SetEyeDiagramData),new Object[]{iqData});
		}
		private void writeConstellationDataToForm(short[] iqData)
		{
			m_ParentForm.BeginInvoke(new frmMain.SetValues(m_ParentForm.SetConstellationData),new Object[]{iqData});
		}


		private short[] getIQData(short iterSize, int iterCount)
		{
			// The buffer is sized for the full request, iterSize times iterCount, and is trimmed
			// below if the blocks come back shorter.
			short[] allData = new short[iterSize*iterCount];
            
			int j = 0;
			for(int i=0;i<iterCount;i++)
			{
				short[] iterData;
                if (this.m_Device is System.Windows.Forms.Form)
                {
                    string encodedString = ((IRemoteVelnoTraDevice)this.m_Device).DemodGetSymbolsEncoded(iterSize);
                    iterData = DecodeString(encodedString);
                }
                else
                {
                    // A failed local read counts as an empty block, so the pass goes on with
                    // whatever the other blocks returned.
                    if (!this.m_Device.DemodGetSymbols(out iterData, iterSize))
                    {
                        iterData = new short[0];
                    }
                }
				// Blocks are appended one after another, and j holds the count filled so far.
				Array.Copy(iterData,0,allData,j,iterData.Length);
				j = j + iterData.Length;
			}
			// Example: the first block returns 60 symbols and the second read fails, so j is 60
			// and the array is cut from 120 to 60 elements.
			if(j!=allData.Length)
			{
				// Resize array
				Array.Resize(ref allData , j);
			}
			return allData;
		}
		private void updatePilot()
		{
			double pilotLevel = 0;
			// Only an 8VSB channel that is fully Locked reports a device pilot level. Any other
			// case posts 0.
			if(this.channelType == ModulationType.VSB8)
			{
                if (m_Device.IsLocked == LockMode.Locked)
                {
                    pilotLevel = m_Device.RfPilotLevel;
                }
			}
			m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetPilotLevel), new Object[]{pilotLevel});
			return;
		}
        private void UpdateLevels()
        {
            double rfLevel = 0;
            double noiseLevel = 0;
            double pilotLevel = 0;

            // The device fills the three values in one call. The RF level is posted whatever the
            // lock state.
            this.m_Device.GetLevels(ref rfLevel, ref noiseLevel, ref pilotLevel);
            this.SetRfLevel(rfLevel);

            // The pilot is shown only while Locked. Any other lock mode posts 0.
            if (m_Device.IsLocked == LockMode.Locked)
            {    
                this.SetPilotLevel(pilotLevel);
            }
            else
            {
                this.SetPilotLevel(0);
            }
        }
        private void SetRfLevel(double rfLevel)
        {
            m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetChannelLevel), new Object[] { rfLevel });
        }

        private void SetPilotLevel(double pilotLevel)
        {
            m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetPilotLevel), new Object[] { pilotLevel });
        }
        private void updateChannelLevel()
		{
			m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetChannelLevel), new Object[]{m_Device.RfChannelLevel});
			return;
		}
		private void updateEVM()
		{
			m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetEvm), new Object[]{m_Device.Evm});
			return;
		}
		private void updateMargin()
		{
			m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetMargin), new Object[]{m_Device.Margin});
			return;
		}
		private void updateMer()
		{
			m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetMer), new Object[]{m_Device.Mer});
			return;
		}
        private void updateBitErrors()
        {
            double ber;
            double packetError;
            long totalPacketCount;
            // BER, packet error rate and packet count are read on every call, even when m_Enabled
            // is false and nothing is posted.
            m_Device.GetErrors(out ber, out packetError, out totalPacketCount);
            long symbolRate = (int)m_Device.SymbolRate;
            // NaN values are replaced with 0 before posting.
            if (double.IsNaN(ber))
            {
                ber = 0;
            }
            if (double.IsNaN(packetError))
            {
                packetError = 0;
            }
            // Board1077 posts the rates as doubles. Other models cast them to short, which drops
            // the fraction (3.7 becomes 3).
            if (this.m_Enabled)
            {
                if (m_Device.DeviceModel == DemodType.Board1077)
                {
                    m_ParentForm.BeginInvoke(new frmMain.SetValue4(m_ParentForm.SetBitErrors), new Object[] { ber, packetError, totalPacketCount, symbolRate });
                }
                else
                {
                    //236 and 8XVSB return the ber and per as shorts
                    m_ParentForm.BeginInvoke(new frmMain.SetValue4(m_ParentForm.SetBitErrors), new Object[] { (short)ber, (short)packetError, totalPacketCount, symbolRate });
                }
            }
        }
		private bool updateDrawLocks(bool fecLock)
		{
			// With no channel type, no indicators are posted and the caller's fecLock comes back
			// unchanged.
			if(channelType != ModulationType.None)
			{
				bool demodLock = false;
				bool fecLockC = false; 
                LockMode iLock = m_Device.IsLocked;
                // Both Locked and FrameLock count as receiver lock. For example, FrameLock shows
                // the receiver as locked and FEC as unlocked.
                if (iLock == LockMode.Locked || iLock == LockMode.FrameLock)
				{
					demodLock = true;
				}
				m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetRecvLock), new Object[]{demodLock});

                // FEC lock needs the full Locked state.
                if (iLock == LockMode.Locked)
				{
					fecLockC = true; // Fec lock
				}
				fecLock = fecLockC;
				m_ParentForm.BeginInvoke(new frmMain.SetValue(m_ParentForm.SetFecLock), new Object[]{fecLockC});
			}
			return fecLock;
		}
        private static short[] DecodeString(string EncodedString)
        {
            // The decoded bytes hold 16-bit values stored two bytes each, with the high byte
            // first.
            byte[] data = Convert.FromBase64String(EncodedString);
            
            //We know the format of the string is signed and 16-bit.
            //so we need to decode this back to what it should be.
            short[] shortArray = new short[data.Length / 2];
            for (int i = 0; i < shortArray.Length; i++)
            {
                byte value1 = data[i * 2];
                byte value2 = data[i * 2 + 1];
                // Example: bytes 0x01, 0x02 give 258, and 0xFF, 0xFF give 65535, which the cast
                // turns into -1. An odd trailing byte is ignored, because the length is
                // data.Length / 2 rounded down.
                shortArray[i] = (short)((value1 << 8) + value2);
            }
            return shortArray;
        }


        public void SetAttenuationFreeze(bool freeze)
        {
            // This is passed straight to the device, apart from the freeze messages that the
            // polling loop posts to the form.
            m_Device.SetFreezeAttenuation(freeze);
        }

    } // class RfmPoller
} // namespace
