/*
 * Runs a background thread that polls a tuner or demodulator device about every 250 ms and sends
 * its readings to MainForm through BeginInvoke and Invoke. Each pass first runs UpdateTune, which
 * may wait for lock and retune, and then reads only the values whose Draw flags are set. For NTSC,
 * it measures two carrier levels itself, and it reuses a cached noise-floor level for up to 10
 * seconds. The Sleep setter and the NTSC branch share m_Mutex, so putting the poller to sleep
 * waits until any running NTSC measurement finishes. The thread starts in the constructor with
 * Sleep set, so it stays idle until Sleep is cleared.
 */
using System;
using System.Threading;
using VelnoTra.Settings;

namespace VelnoTra
{
    public class DevicePoller
    {
        private MainForm m_ParentForm;
        private Devices.IDevice m_Device;
        private Thread m_pollingThread;
        /// <summary>
        /// The loop runs only while this is true and m_isExiting is false; KillThread sets both
        /// flags to the same value.
        /// </summary>
        private bool m_ShouldBeAlive;
        private bool m_isExiting;
        private bool m_EnableLevelCheck = true;
        /// <summary>
        /// Held by the Sleep setter and by the NTSC measurement, so one of them never overlaps the
        /// other.
        /// </summary>
        private Mutex m_Mutex = new Mutex();

        #region different drawing
        /// <summary>
        /// The poll loop reads these flags on every pass, so changes take effect on the next pass
        /// without restarting the thread.
        /// </summary>
        public bool DrawLocks { get; set; }
        public bool DrawEvmMerMargin { get; set; }
        public bool DrawBitError { get; set; }
        public bool DrawSymbolData { get; set; }
        public bool DrawOnlineSpectrumData { get; set; }
        public bool DrawImpulseResponse { get; set; }
        public bool DrawAdditionalDeviceSettings { get; set; }
        #endregion

        /// <summary>
        /// When false, MER, margin, EVM, levels and bit errors are not sent to the form.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// In NTSC mode, the tuner is set to Frequency + 2700000 - OFFSET_AUDIO to read the video
        /// level.
        /// </summary>
        public int Frequency { get; set; }

        /// <summary>
        /// Zero means the current noise-measurement frequency is adopted and written back; any
        /// other value moves the measurement to that frequency.
        /// </summary>
        public int NoiseFrequency { get; set; }

        public Settings.Types.ModulationType ChannelType { get; set; }

        private const string m_evtSource = "VelnoTra";
        private bool m_Sleep;
        private bool m_isAsleep;

        /// <summary>
        /// UpdateTune sleeps this long between lock checks, up to 11 times, so one pass can stall
        /// for about 11 seconds.
        /// </summary>
        private const int SLEEP_AFTER_TUNE = 1000;
        private const int OFFSET_VIDEO = -1750000;
        private const int OFFSET_AUDIO = 1750000;
        /// <summary>
        /// The target length of one poll pass; the time a pass already took is subtracted from the
        /// sleep.
        /// </summary>
        private const int POLL_SLEEP_TIME = 250;

        /// <summary>
        /// Kept as a mutable struct field, so its method calls change this stored copy in place.
        /// </summary>
        private NoiseFloorMeasurement noiseFloorMeasurement;

        /// <summary>
        /// Only parent is checked for null; the thread starts before the constructor returns.
        /// </summary>
        public DevicePoller(MainForm parent, Devices.IDevice device) {
            if (parent == null) {
                throw new ArgumentNullException("No Application Detected");
            }
            m_ParentForm = parent;
            m_Device = device;

            // Starts at 44000000 Hz with a 10-second validity; the struct constructor backdates
            // the time stamp, so the first NTSC pass always measures.
            noiseFloorMeasurement = new NoiseFloorMeasurement(44000000, 10);

            m_ShouldBeAlive = true;
            m_pollingThread = new Thread(new ThreadStart(this.threadStartFunc));
            m_pollingThread.Name = "DevicePoller - Polling Thread";
            m_pollingThread.IsBackground = true;
            m_Sleep = true;
            m_pollingThread.Start();
        }

        public bool IsThreadRunning {
            get {
                return m_pollingThread.IsAlive;
            }
        }

        /// <summary>
        /// Setting true sets m_isExiting and m_ShouldBeAlive and aborts the thread; setting false
        /// clears both flags.
        /// </summary>
        public bool KillThread {
            get {
                return m_ShouldBeAlive;
            }
            set {
                m_isExiting = value;
                m_ShouldBeAlive = value;
                if (m_ShouldBeAlive) {
                    m_pollingThread.Abort();
                }
            }
        }

        /// <summary>
        /// Turns the signal monitor off when going to sleep and back on when waking. Going to sleep
        /// then waits, under the mutex, for the loop to report m_isAsleep, checking every 10 ms and
        /// giving up after 501 checks, about 5 seconds.
        /// </summary>
        public bool Sleep {
            get {
                return m_Sleep;
            }
            set {
                m_Device.EnableSignalMonitor(!value);
                m_Sleep = value;
                m_Mutex.WaitOne();
                if (m_Sleep) {
                    int counter = 0;
                    while (!m_isAsleep) {
                        counter++;
                        Thread.Sleep(10);
                        if (counter > 500) {
                            break;
                        }
                    }
                }
                m_Mutex.ReleaseMutex();
            }
        }

        public bool IsAsleep {
            get {
                return m_isAsleep;
            }
        }

        public bool EnableLevelCheck {
            get {
                return m_EnableLevelCheck;
            }
            set {
                m_EnableLevelCheck = value;
            }
        }

        private void threadStartFunc() {
            DateTime start;
            TimeSpan span;
            int remains;
            bool fecLock = false;
            bool holdsMutex = false;
            try {
                // Any failure to inform the device of the connection is ignored, and polling still
                // starts.
                m_Device.InformOfConnection();
            } catch { }

            while (m_ShouldBeAlive && !m_isExiting) {
                // While asleep, the loop only checks the flags every 100 ms; this continue skips
                // the try, so no pacing sleep follows.
                if (m_Sleep) {
                    m_isAsleep = true;
                    Thread.Sleep(100);
                    continue;
                }
                m_isAsleep = false;
                start = DateTime.Now;

                // An exception in any step ends the current pass. A ThreadAbortException is
                // cancelled with Thread.ResetAbort, so the loop goes on and checks its flags
                // again.
                try {
                    UpdateTune();
                    // fecLock is carried across passes, because updateDrawLocks returns the
                    // incoming value unchanged when the channel is NTSC.
                    if (DrawLocks) fecLock = updateDrawLocks(fecLock);
                    if (DrawBitError) updateBitErrors();
                    if (DrawEvmMerMargin) {
                        // Non-NTSC channels read device metrics. DTU_236A gets channel and pilot
                        // level from one GetLevels call; other models read them separately.
                        if (ChannelType != Settings.Types.ModulationType.Ntsc) {
                            if (Enabled) {
                                updateMer();
                                updateMargin();
                                updateEVM();
                                if (EnableLevelCheck) {
                                    if (m_Device.DeviceModel == Settings.Types.DemodType.DTU_236A) {
                                        UpdateLevels();
                                    } else {
                                        updateChannelLevel();
                                        updatePilot();
                                    }
                                }
                            }
                        } else {
                            // The flag is checked again after taking the mutex, because a Sleep
                            // request may have arrived while this thread waited for it; the
                            // continue still runs the finally block.
                            m_Mutex.WaitOne();
                            holdsMutex = true;
                            if (m_Sleep) {
                                holdsMutex = false;
                                m_Mutex.ReleaseMutex();
                                continue;
                            }
                            double noise = 0;
                            // A non-zero NoiseFrequency that differs from the measurement calls
                            // SetFrequency, which backdates the measurement and forces a new
                            // reading below.
                            if (NoiseFrequency == 0) {
                                NoiseFrequency = noiseFloorMeasurement.Frequency;
                            } else if (NoiseFrequency != noiseFloorMeasurement.Frequency) {
                                noiseFloorMeasurement.SetFrequency(NoiseFrequency);
                            }

                            // A level younger than 10 seconds is reused; otherwise the tuner is
                            // moved to the noise frequency plus 2700000, for example 44000000 to
                            // 46700000, and the new reading is cached.
                            if (noiseFloorMeasurement.IsValid()) {
                                noise = noiseFloorMeasurement.Level;
                            } else {
                                if (m_Device.TunerFrequencyHz != noiseFloorMeasurement.Frequency + 2700000) {
                                    m_Device.TunerFrequencyHz = noiseFloorMeasurement.Frequency + 2700000;
                                }
                                noise = m_Device.RfNbLevel;
                                noiseFloorMeasurement.SetLevel(noise);
                            }

                            double video = 0;
                            // With OFFSET_AUDIO at 1750000, the tuner goes to Frequency + 950000;
                            // for example 55250000 gives 56200000. The tuner is only written when
                            // it differs from that value.
                            if (m_Device.TunerFrequencyHz != Frequency + 2700000 - OFFSET_AUDIO) {
                                m_Device.TunerFrequencyHz = Frequency + 2700000 - OFFSET_AUDIO;
                            }
                            video = m_Device.RfNbLevel;

                            // The level difference is sent as the CNRatio histogram value through
                            // the pilot-level slot.
                            double snr = video - noise;

                            m_ParentForm.BeginInvoke(new MainForm.SetValue2(m_ParentForm.SetChannelLevel),
                                new object[] { video, Settings.Types.HistogramType.VideoCarrierLevel });
                            // for NTSC Application it sets here the SNR Value and this is shown as Margin!
                            m_ParentForm.BeginInvoke(new MainForm.SetValue2(m_ParentForm.SetPilotLevel),
                                        new object[] { snr, Settings.Types.HistogramType.CNRatio });
                            // The mutex is released before the 50 ms pause, so a waiting Sleep
                            // request is not held up.
                            holdsMutex = false;
                            m_Mutex.ReleaseMutex();
                            Thread.Sleep(50);
                        }
                    }
                    // The stop calls run on every pass while their flag is off; they only act on a
                    // DTU_238.
                    if (DrawSymbolData) updateConstellationAndEyeDiagrams(); else stopConstellationDiagram();
                    if (DrawImpulseResponse) updateImpulseResponseDiagram(); else stopImpulseResponseDiagram();
                    if (DrawOnlineSpectrumData) {
                        if (m_Device.DeviceModel == Settings.Types.DemodType.DTU_236A) {
                            updateOnlineSpectrum236();
                        } else {
                            updateOnlineSpectrum();
                        }
                    }
                    if (DrawAdditionalDeviceSettings) {
                        if (m_Device.DeviceModel == Settings.Types.DemodType.DTU_238) {
                            // callback for 238 reporting additional values...
                            m_ParentForm.BeginInvoke(new MainForm.SetValue1(m_ParentForm.SetOfdmDeviceSettings), new object[] { m_Device.DeviceSettings });
                        }
                    }
                } catch (ThreadAbortException) {
                    // Swallow the exception
                    Thread.ResetAbort();
                } catch (Exception) {
                    // Swallow the exception
                } finally {
                    // Releases the mutex if an exception left it held during the NTSC measurement.
                    if (holdsMutex) {
                        holdsMutex = false;
                        m_Mutex.ReleaseMutex();
                    }
                    // For example, a pass that took 180 ms sleeps 70 ms, and a pass that took 300
                    // ms does not sleep.
                    if (!m_Sleep) {
                        span = DateTime.Now - start;
                        remains = POLL_SLEEP_TIME - (int)span.TotalMilliseconds;
                        if (remains < 0) {
                            remains = 0;
                        }
                        if (m_ShouldBeAlive) {
                            Thread.Sleep(remains);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A DTU_238 returns taps as Base64 text that DecodeString unpacks; other models return
        /// arrays directly. Both ask for 496 taps. Raw taps go to SetRawTaps, and corrected taps go
        /// to the echo profile and equalizer load.
        /// </summary>
        private void updateOnlineSpectrum() {
            short[] correctedTaps, rawTaps;
            string tapsString;
            if (m_Device.DeviceModel == Settings.Types.DemodType.DTU_238) {
                tapsString = m_Device.DemodGetCorrectedTapsEncoded(496);
                correctedTaps = DecodeString(tapsString);
                tapsString = m_Device.DemodGetRawTapsEncoded(496);
                rawTaps = DecodeString(tapsString);
            } else {
                m_Device.GetCorrectedTaps(out correctedTaps, 496);
                m_Device.GetRawTaps(out rawTaps, 496);
            }

            int symbolRate = (int)m_Device.SymbolRate;
            m_ParentForm.BeginInvoke(new MainForm.SetDualValues(m_ParentForm.SetRawTaps), new object[] { rawTaps, symbolRate });

            m_ParentForm.BeginInvoke(new MainForm.SetDualValues(m_ParentForm.SetMultipathEchoProfileData),
                    new object[] { correctedTaps, symbolRate });

            m_ParentForm.BeginInvoke(new MainForm.SetValues1(m_ParentForm.SetEqualizerLoad),
                new object[] { correctedTaps });
        }

        /// <summary>
        /// Asks for 368 corrected taps, or 528 for 8VSB and 16VSB; the same corrected taps are also
        /// sent as raw taps.
        /// </summary>
        private void updateOnlineSpectrum236() {
            short[] correctedTaps;
            short count = 368;
            if (ChannelType == Settings.Types.ModulationType.EightVsb ||
                ChannelType == Settings.Types.ModulationType.SixteenVsb) {
                count = 528;
            }
            m_Device.GetCorrectedTaps(out correctedTaps, count);
            int symbolRate = (int)m_Device.SymbolRate;
            m_ParentForm.BeginInvoke(new MainForm.SetDualValues(m_ParentForm.SetRawTaps), new object[] { correctedTaps, symbolRate });

            m_ParentForm.BeginInvoke(new MainForm.SetDualValues(m_ParentForm.SetMultipathEchoProfileData),
                    new object[] { correctedTaps, symbolRate });

            m_ParentForm.BeginInvoke(new MainForm.SetValues1(m_ParentForm.SetEqualizerLoad),
                new object[] { correctedTaps });
            // so the 238 che have a chance...
            Thread.Sleep(10);
        }

        /// <summary>
        /// A DTU_238 registers the callback and opens its constellation stream on each call, then
        /// returns without reading symbols. DTU_236A reads 2 blocks of 60 symbols and other known
        /// models read 32 blocks of 64. Unknown leaves the count at 0, so an empty array is sent.
        /// </summary>
        private void updateConstellationAndEyeDiagrams() {
            short[] intIQData;
            int iterCount = 0;
            short iterSize = 64;

            Settings.Types.DemodType type = Settings.Types.DemodType.Unknown;
            try {
                type = m_Device.DeviceModel;
            }
            catch (Exception e) {
                Console.Out.WriteLine(e.Message);
            }
            if (type != Settings.Types.DemodType.Unknown) {
                if (type == Settings.Types.DemodType.DTU_238) {
                    Devices.Dtu238Device dev = m_Device as Devices.Dtu238Device;
                    dev.RegisterConstellationCallback(writeConstellationDataToForm);
                    dev.OpenConstellationStream();
                    return;
                } else if (type == Settings.Types.DemodType.DTU_236A) {
                    iterCount = 2;
                    iterSize = 60;
                } else {
                    iterCount = 32;
                }
            }
            intIQData = getIQData(iterSize, iterCount); 
            writeConstellationDataToForm(intIQData);
            writeEyeDiagramDataToForm(intIQData);
        }

        public void stopConstellationDiagram() {
            Settings.Types.DemodType type = Settings.Types.DemodType.Unknown;
            try {
                type = m_Device.DeviceModel;
            }
            catch (Exception e) {
                Console.Out.WriteLine(e.Message);
            }
            if (type == Settings.Types.DemodType.DTU_238) {
                Devices.Dtu238Device dev = m_Device as Devices.Dtu238Device;
                dev.CloseConstellationStream();
            }
        }
        public void stopImpulseResponseDiagram() {
            Settings.Types.DemodType type = Settings.Types.DemodType.Unknown;
            try {
                type = m_Device.DeviceModel;
            }
            catch (Exception e) {
                Console.Out.WriteLine(e.Message);
            }
            if (type == Settings.Types.DemodType.DTU_238) {
                Devices.Dtu238Device dev = m_Device as Devices.Dtu238Device;
                dev.CloseImpulseResponseStream();
            }
        }

        private void updateImpulseResponseDiagram() {
            Settings.Types.DemodType type = Settings.Types.DemodType.Unknown;
            try {
                type = m_Device.DeviceModel;
            }
            catch (Exception e) {
                Console.Out.WriteLine(e.Message);
            }
            if (type != Settings.Types.DemodType.Unknown) {
                if (type == Settings.Types.DemodType.DTU_238) {
                    Devices.Dtu238Device dev = m_Device as Devices.Dtu238Device;
                    dev.RegisterImpulseResponseCallback(writeImpulseResponseDataToForm);
                    dev.OpenImpulseResponseStream();
                }
            }
        }

        private void writeEyeDiagramDataToForm(short[] intIQData) {
            m_ParentForm.BeginInvoke(new MainForm.SetValues1(m_ParentForm.SetEyeDiagramData), new object[] { intIQData });
        }

        /// <summary>
        /// Invoke blocks the caller until the form has drawn the data; this is used both from the
        /// poll thread and from the DTU_238 stream callback.
        /// </summary>
        private void writeConstellationDataToForm(short[] intIQData) {
            if (IsThreadRunning) {
                m_ParentForm.Invoke(new MainForm.DrawConstellationData(m_ParentForm.SetConstellationData), new object[] { intIQData });
            }
        }

        private void writeImpulseResponseDataToForm(double[] Delays, double[] Powers) {
            if (IsThreadRunning) {
                m_ParentForm.Invoke(new MainForm.DrawImpulseResponseData(m_ParentForm.SetImpulseResponseData), new object[] { Delays, Powers });
            }
        }

        /// <summary>
        /// Reads iterCount blocks of up to iterSize values into one buffer of iterSize * iterCount.
        /// With one block, the read is returned as is. Short reads are compacted: for 2 blocks of
        /// 60 that return 60 and 40 values, 100 of the 120 slots are copied into the result.
        /// </summary>
        private short[] getIQData(short iterSize, int iterCount) {
            short[] intIQData = new short[iterSize * iterCount];

            int curLen = 0;
            for (int i = 0; i < iterCount; i++) {
                short[] intIQArr;
                m_Device.DemodGetSymbols(out intIQArr, iterSize);
                if (iterCount == 1) {
                    return intIQArr;
                }
                if (intIQArr.Length > 0) {
                    Array.Copy(intIQArr, 0, intIQData, curLen, intIQArr.Length);
                }
                curLen = curLen + intIQArr.Length;

            }
            if (curLen == intIQData.Length) {
                return intIQData;
            }
            if (curLen == 0) {
                return new short[0];
            } else {
                short[] retVal = new short[curLen];
                Array.Copy(intIQData, 0, retVal, 0, curLen);
                return retVal;
            }
        }

        /// <summary>
        /// The pilot is read only for 8VSB under MPEG lock; otherwise 0 is sent, so the display
        /// drops when lock is lost.
        /// </summary>
        private void updatePilot() {
            double pilotValue = 0;
            if (ChannelType == Settings.Types.ModulationType.EightVsb && m_Device.IsLocked == Settings.Types.LockMode.MpegLock) {
                pilotValue = m_Device.RfPilotLevel;
            }

            m_ParentForm.BeginInvoke(new MainForm.SetValue2(m_ParentForm.SetPilotLevel),
                    new object[] { pilotValue, Settings.Types.HistogramType.PilotLevel });
        }

        /// <summary>
        /// One GetLevels call supplies both values; the pilot level is shown only under MPEG lock,
        /// and 0.0 is sent otherwise.
        /// </summary>
        private void UpdateLevels() {
            double channel = 0, pilot = 0;
            m_Device.GetLevels(ref channel, ref pilot);
            SetRfLevel(channel);
            if (m_Device.IsLocked == Settings.Types.LockMode.MpegLock) {
                SetPilotLevel(pilot);
            } else {
                SetPilotLevel(0.0);
            }
        }

        private void SetRfLevel(double rfLevel) {
            m_ParentForm.BeginInvoke(new MainForm.SetValue2(m_ParentForm.SetChannelLevel),
                    new object[] { rfLevel, Settings.Types.HistogramType.RFLevel });
        }

        private void SetPilotLevel(double pilotLevel) {
            m_ParentForm.BeginInvoke(new MainForm.SetValue2(m_ParentForm.SetPilotLevel),
                    new object[] { pilotLevel, Settings.Types.HistogramType.PilotLevel });
        }

        private void updateChannelLevel() {
            m_ParentForm.BeginInvoke(new MainForm.SetValue2(m_ParentForm.SetChannelLevel),
                    new object[] { m_Device.RfChannelLevel, Settings.Types.HistogramType.RFLevel });
        }
        private void updateEVM() {
            m_ParentForm.BeginInvoke(new MainForm.SetValue1(m_ParentForm.SetEvm),
                    new object[] { m_Device.Evm });
        }
        private void updateMargin() {
            m_ParentForm.BeginInvoke(new MainForm.SetValue1(m_ParentForm.SetMargin),
                    new object[] { m_Device.Margin });
        }
        private void updateMer() {
            m_ParentForm.BeginInvoke(new MainForm.SetValue1(m_ParentForm.SetMer),
                    new object[] { m_Device.Mer });
        }

        /// <summary>
        /// Errors are read even when Enabled is false, but they are only sent when it is true. NaN
        /// counts become 0. DTU_238 sends them as doubles and other models cut them to short. The
        /// symbol rate is cast to int before it is widened to long.
        /// </summary>
        private void updateBitErrors() {

            // Get BitErrors
            double errors1, errors2;
            long framesProcessed;
            m_Device.GetErrors(out errors1, out errors2, out framesProcessed);
            long symbolRate = (int)m_Device.SymbolRate;
            if (double.IsNaN(errors1)) {
                errors1 = 0;
            }
            if (double.IsNaN(errors2)) {
                errors2 = 0;
            }
            if (Enabled) {
                if (m_Device.DeviceModel == Settings.Types.DemodType.DTU_238) {
                    m_ParentForm.BeginInvoke(new MainForm.SetValue4(m_ParentForm.SetBitErrors),
                        new object[] { (double)errors1, (double)errors2, framesProcessed, symbolRate });
                } else {
                    m_ParentForm.BeginInvoke(new MainForm.SetValue4(m_ParentForm.SetBitErrors),
                        new object[] { (short)errors1, (short)errors2, framesProcessed, symbolRate });
                }
            }
        }

        /// <summary>
        /// RF lock is shown for both RfLock and MpegLock, and FEC lock only for MpegLock.
        /// </summary>
        private bool updateDrawLocks(bool fecLock) {
            if (ChannelType != Settings.Types.ModulationType.Ntsc) {
                bool rfLock = false;
                fecLock = false;

                Settings.Types.LockMode lockMode = m_Device.IsLocked;

                if ((lockMode == Settings.Types.LockMode.MpegLock) ||
                    (lockMode == Settings.Types.LockMode.RfLock)) {
                    rfLock = true;
                }
                m_ParentForm.BeginInvoke(new MainForm.SetValue1(m_ParentForm.SetRecvLock),
                    new object[] { rfLock });

                // Get FecLock
                if (lockMode == Settings.Types.LockMode.MpegLock) {
                    fecLock = true;
                }
                m_ParentForm.BeginInvoke(new MainForm.SetValue1(m_ParentForm.SetFecLock),
                    new object[] { fecLock });
            }
            return fecLock;
        }

        /// <summary>
        /// Polls IsLocked up to 11 times, 1 second apart, while the device reports NotLocked.
        /// Anything short of MPEG lock retunes the current channel, unless a spectrum scan is
        /// running or either settings dialog is open. Viterbi is enabled only when the device has
        /// RF lock.
        /// </summary>
        private void UpdateTune() {
            // Verify if need to re-tune
            Channel currentChannel = m_ParentForm.GetCurrentChannel();
            Settings.Types.LockMode lockMode;
            bool fEnableViterbi = true;

            var counter = 0;
            var iSleepMs = SLEEP_AFTER_TUNE;

            do {
                lockMode = m_Device.IsLocked;
                if (lockMode != Settings.Types.LockMode.NotLocked) {
                    break;
                }
                Thread.Sleep(iSleepMs);
                counter++;
            } while (counter <= 10);

            if (lockMode != Settings.Types.LockMode.MpegLock) {
                if (lockMode != Settings.Types.LockMode.RfLock) {
                    fEnableViterbi = false;
                }
                if (currentChannel != null &&
                    !m_Device.SpectrumScanRunning) {
                    if (m_ParentForm.m_VsbQamDialog == null || !m_ParentForm.m_VsbQamDialog.IsOpen) {
                        if (m_ParentForm.m_CofdmDialog == null || !m_ParentForm.m_CofdmDialog.IsOpen) {
                            m_Device.TuneChannel(currentChannel, fEnableViterbi);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert.FromBase64String throws on invalid text. Each byte pair is read big-endian and a
        /// trailing odd byte is dropped; for example, 0x01 0x02 gives 258, and 0xFF 0xFE gives -2.
        /// </summary>
        private static short[] DecodeString(string EncodedString) {
            System.Byte[] bytes = Convert.FromBase64String(EncodedString);

            short[] shorts = new short[bytes.Length / 2];

            for (int i = 0; i < bytes.Length / 2; i++) {
                System.Byte b1 = bytes[i * 2];
                System.Byte b2 = bytes[i * 2 + 1];
                shorts[i]= (short)((b1 << 8) + b2);
            }

            return shorts;
        }
        /// <summary>
        /// Caches one noise-floor reading with a time stamp. The constructor and SetFrequency set
        /// the time stamp SecondsValid seconds in the past, so IsValid is false until SetLevel
        /// records a reading.
        /// </summary>
        private struct NoiseFloorMeasurement {
            public int Frequency;
            public int SecondsValid;
            public DateTime MeasurementTime;
            public double Level;

            public NoiseFloorMeasurement(int frequency, int secondsValid) {
                Frequency = frequency;
                SecondsValid = secondsValid;
                MeasurementTime = System.DateTime.Now.AddSeconds(SecondsValid*-1);
                Level = -60;
            }

            /// <summary>
            /// Valid only while strictly less than SecondsValid seconds have passed since the last
            /// SetLevel.
            /// </summary>
            public bool IsValid() {
                return ((DateTime.Now - MeasurementTime).TotalSeconds < SecondsValid);
            }

            public void SetLevel(double level) {
                Level = level;
                MeasurementTime = System.DateTime.Now;
            }

            public void SetFrequency(int frequency) {
                Frequency = frequency;
                MeasurementTime = System.DateTime.Now.AddSeconds(SecondsValid * -1);
            }
       }

    }
}
