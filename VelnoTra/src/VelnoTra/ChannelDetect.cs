using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using VelnoTra.Settings;
using VelnoTra.Settings.Types;

namespace VelnoTra
{
    /// <summary>
    /// Probes a given channel at various parameters until a lock is achieved.
    /// </summary>
    public sealed class ChannelDetect : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Delays in milliseconds. Each lock check waits SLEEP_BETWEEN_LOCK_CHECKS, so a check
        /// count of 14 costs about 14 s per candidate.
        /// </summary>
        const int SLEEP_AFTER_TUNING = 500;
        const int SLEEP_AFTER_CHANGING_MOD_TYPE = 500;
        const int SLEEP_BETWEEN_LOCK_CHECKS = 1000;
        const int MAX_LOCK_CHECKS = 14;

        private System.Threading.Thread workerThread;
        private ChannelDetectProgressDialog progressForm;
        private bool inspectionComplete;

        #endregion

        #region Public Properties
        public double MinLevel { get; set; }
        public Settings.ChannelPlan Plan { get; set; }
        public Devices.IDevice Device { get; set; }

        private Hashtable m_modulationTypes;
        public Hashtable ModulationTypes { get { return m_modulationTypes; } }
        #endregion

        #region Public Methods
        public void SetModulationTypes(Hashtable modulationTypes)
        {
            m_modulationTypes = modulationTypes;
        }
    
        /// <summary>
        /// MinLevel is in dBmV. It is compared at line 310 against the level after the test-point
        /// offset is added.
        /// </summary>
        public ChannelDetect() { MinLevel = -20; }

        public void BeginDetection()
        {
            progressForm = new ChannelDetectProgressDialog();
            workerThread = new Thread(DetectionThreadStart);
            workerThread.Name = "ChannelDetect - DetectionThreadStart";
            progressForm.CancelDetection += new EventHandler(progressForm_CancelDetection);

            workerThread.Start();
            // ShowDialog blocks the caller until the worker thread closes the form at line 105.
            // Starting the thread first means detection begins while the dialog opens.
            progressForm.ShowDialog();
        }

        #endregion

        #region private Methods

        private void DetectionThreadStart()
        {
            // Starts at -1 so that an empty plan adds nothing at line 100.
            int iteration_num = -1;
            inspectionComplete = false;
            bool shouldRemove;

            List<int> unlockedChannels = new List<int>();
            
            Console.WriteLine("The application started at {0:HH:mm:ss.fff}", DateTime.Now);

            while (!inspectionComplete)
            {
                try
                {
                    for (int i = 0; i < Plan.Count; i++)
                    {
                        iteration_num = i;
                        Channel currentChannel = Plan[i];

                        // InspectChannel returns false only when it caught an exception, such as
                        // losing the device. The same channel is then retried every 5 s until it
                        // succeeds or the user cancels.
                        while (!InspectChannel(ref currentChannel, out shouldRemove) && !inspectionComplete) { Thread.Sleep(5000); }//we retry inspecting the channel when we were unable to communicate with the device

                        // Indices are added in ascending order, and line 103 relies on that order.
                        if (shouldRemove) { unlockedChannels.Add(i); }

                        // Cancel only sets the flag, so the channel in progress still finishes
                        // before the loop exits here.
                        if (inspectionComplete) { break; }
                    }

                    // Also ends the outer loop when every channel was inspected without cancel.
                    inspectionComplete = true;
                }
                catch (System.Runtime.Remoting.RemotingException)//which is caused by not being able to communicate with the device
                {
                    // A RemotingException restarts the whole pass from channel 0 after 5 s.
                    Thread.Sleep(5000);
                }
            }
            
            Console.WriteLine("The Elapsed event was raised at {0:HH:mm:ss.fff}", DateTime.Now);

            //deal with the case when we bail out before completing the list (i.e. when the user decides to cancel the scan process)
            if (Plan.Count > iteration_num) { for (int i = iteration_num + 1; i < Plan.Count; i++) { unlockedChannels.Add(i); } }

            for (int i = 0; i < unlockedChannels.Count; i++) //remove the unlocked channels
            { Plan.RemoveAt(unlockedChannels[i] - i); }

            // Closing the form ends the ShowDialog call in BeginDetection.
            progressForm.Close();
        }

        /// <summary>
        /// Produce the list of modulation types selected for checking
        /// </summary>
        /// <returns></returns>
        private ModulationType[] TypesToCheckFor()
        {
            ModulationType[] modTypes = null;
            int i = 0;

            if (ShouldCheckModulationType(ModulationType.EightVsb)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam64B)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam256B)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Ntsc)) { i++; }
            if (ShouldCheckModulationType(ModulationType.DvbT)) { i++; }
            if (ShouldCheckModulationType(ModulationType.DvbT2)) { i++; }
            if (ShouldCheckModulationType(ModulationType.IsdbT)) { i++; }
            if (ShouldCheckModulationType(ModulationType.DvbC2)) { i++; }
            if (ShouldCheckModulationType(ModulationType.DvbC)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam16A)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam32A)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam64A)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam128A)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam256A)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam64C)) { i++; }
            if (ShouldCheckModulationType(ModulationType.Qam256C)) { i++; }
            
            // Returns null when nothing is selected. The caller then falls back to EightVsb at
            // line 326.
            if (i > 0)
            {
                modTypes = new ModulationType[i];
                i = 0;
                if (ShouldCheckModulationType(ModulationType.EightVsb)) { modTypes[i++] = ModulationType.EightVsb; }
                if (ShouldCheckModulationType(ModulationType.Qam64B)) { modTypes[i++] = ModulationType.Qam64B; }
                if (ShouldCheckModulationType(ModulationType.Qam256B)) { modTypes[i++] = ModulationType.Qam256B; }
                if (ShouldCheckModulationType(ModulationType.Ntsc)) { modTypes[i++] = ModulationType.Ntsc; }
                if (ShouldCheckModulationType(ModulationType.DvbT)) { modTypes[i++] = ModulationType.DvbT; }
                if (ShouldCheckModulationType(ModulationType.DvbC)) { modTypes[i++] = ModulationType.DvbC; }
                if (ShouldCheckModulationType(ModulationType.DvbT2)) { modTypes[i++] = ModulationType.DvbT2; }
                if (ShouldCheckModulationType(ModulationType.IsdbT)) { modTypes[i++] = ModulationType.IsdbT; }
                if (ShouldCheckModulationType(ModulationType.DvbC2)) { modTypes[i++] = ModulationType.DvbC2; }
                if (ShouldCheckModulationType(ModulationType.Qam16A)) { modTypes[i++] = ModulationType.Qam16A; }
                if (ShouldCheckModulationType(ModulationType.Qam32A)) { modTypes[i++] = ModulationType.Qam32A; }
                if (ShouldCheckModulationType(ModulationType.Qam64A)) { modTypes[i++] = ModulationType.Qam64A; }
                if (ShouldCheckModulationType(ModulationType.Qam128A)) { modTypes[i++] = ModulationType.Qam128A; }
                if (ShouldCheckModulationType(ModulationType.Qam256A)) { modTypes[i++] = ModulationType.Qam256A; }
                if (ShouldCheckModulationType(ModulationType.Qam64C)) { modTypes[i++] = ModulationType.Qam64C; }
                // Last slot, so no increment is needed.
                if (ShouldCheckModulationType(ModulationType.Qam256C)) { modTypes[i] = ModulationType.Qam256C; }
            }
            return modTypes;
        }

        private bool ShouldCheckModulationType(ModulationType type)
        {
            // Keys are the enum names as strings. A missing key counts as not selected.
            object obj = m_modulationTypes[type.ToString()];
            bool result = false;

            if (obj != null)
            {
                result = (bool)obj;
            }
            else 
            { 
                result = false; 
            }

            return result;
        }

        /// <summary>
        /// Tries one modulation type across its bandwidths. On a lock, it writes the working type,
        /// bandwidth and settings back into the caller's channel and returns true.
        /// </summary>
        private bool InspectChannel(ModulationType modType, ref Channel currentChannel, out bool shouldAdd)
        {
            shouldAdd = false;
            Bandwidth[] bw;
            // Works on a clone so that the caller's channel changes only when a lock is found.
            Channel potentialChannel = (Channel)currentChannel.Clone();
            potentialChannel.ModulationType = modType;
            switch (potentialChannel.ModulationType)
            {
                case ModulationType.Ntsc:
                case ModulationType.Qam256B:
                case ModulationType.Qam64B: bw = new Bandwidth[1] { Bandwidth.Mhz6 };
                    break;
                // Bandwidths are tried in this order, and the first one that locks wins.
                case ModulationType.DvbT: bw = new Bandwidth[4] { Bandwidth.Mhz8, Bandwidth.Mhz7, Bandwidth.Mhz6, Bandwidth.Mhz5 };
                    break;
                case ModulationType.DvbT2: bw = new Bandwidth[5] { Bandwidth.Mhz8, Bandwidth.Mhz7, Bandwidth.Mhz6, Bandwidth.Mhz5, Bandwidth.Mhz1_7 };
                    // DVB-T2 candidates get fresh settings, so the settings reference differs from
                    // the channel's, and the check at line 220 never skips them.
                    potentialChannel.ChannelSettings = new Dvbt2ChannelSettings();
                    break;
                case ModulationType.IsdbT: bw = new Bandwidth[3] { Bandwidth.Mhz8, Bandwidth.Mhz7, Bandwidth.Mhz6 }; 
                    break;
                case ModulationType.DvbC2: bw = new Bandwidth[3] { Bandwidth.Mhz8, Bandwidth.Mhz7, Bandwidth.Mhz6 }; 
                    break;
                case ModulationType.Qam16A:
                case ModulationType.Qam32A:
                case ModulationType.Qam64A:
                case ModulationType.Qam128A:
                case ModulationType.Qam256A:
                case ModulationType.DvbC: bw = new Bandwidth[1] { Bandwidth.Mhz8 };
                    break;
                default: bw = new Bandwidth[1] { Bandwidth.Mhz6 };
                    break;
            }
            //maybe we got lucky with one of the configs we've already tried
            if (modType == currentChannel.ModulationType)
            {
                // A short check of 4 polls comes first. If it fails, the level-based count is
                // used.
                if (CheckLock(currentChannel, 4)) //we've been here before, so we'll try it again, but loosen the lock check parameters since our luck is starting to fail
                { shouldAdd = true; return shouldAdd; }
                else if (CheckLock(potentialChannel))
                { shouldAdd = true; return shouldAdd; }
            }

            //if the passed-in type didn't match, or didn't result in a lock, try all the other candidate options
            foreach (Bandwidth tmpbw in bw)
            {
                potentialChannel.ChannelBandwidth = tmpbw;

                // Skips the exact combination already tried above.
                if (potentialChannel.ModulationType != currentChannel.ModulationType ||//this is the case where we've already tried the exact parameters contained in this object we're trying.  no need to do it again
                    potentialChannel.ChannelBandwidth != currentChannel.ChannelBandwidth ||
                    potentialChannel.ChannelSettings != currentChannel.ChannelSettings)
                {
                    // Each bandwidth also gets a short check before the full level-based check, so
                    // a locking candidate returns quickly.
                    if (CheckLock(potentialChannel, 4))
                    {
                        shouldAdd = true;
                        currentChannel.ModulationType = potentialChannel.ModulationType;
                        currentChannel.ChannelBandwidth = potentialChannel.ChannelBandwidth;
                        currentChannel.ChannelSettings = potentialChannel.ChannelSettings;

                        break;
                    }
                    else if (CheckLock(potentialChannel))
                    {
                        shouldAdd = true;
                        currentChannel.ModulationType = potentialChannel.ModulationType;
                        currentChannel.ChannelBandwidth = potentialChannel.ChannelBandwidth;
                        currentChannel.ChannelSettings = potentialChannel.ChannelSettings;

                        break;                        
                    }
                }
                // Lets a cancel stop between bandwidths.
                if (inspectionComplete) { break; }
            }
            return shouldAdd;
        }

        /// <summary>
        /// If there's a preferred modulation type to check for first, move that to the front of the array of types to check for
        /// </summary>
        /// <param name="priorityType">The modulation type to check for first, if it's not NTSC and if it's in the array</param>
        /// <param name="typesToCheckFor">The array of modulation types to check for</param>
        private ModulationType[] PrioritizeTypeToCheckFor(ModulationType priorityType, ModulationType[] typesToCheckFor)
        {
            ModulationType[] result;
            bool priorityTypeExists = false;

            // move the priority type to the front of the list
            if (typesToCheckFor != null) { foreach (var type in typesToCheckFor) { if (type == priorityType) { priorityTypeExists = true; break; } } }

            // NTSC is never moved first. CheckLock accepts NTSC without testing, so putting it
            // first would add every channel as NTSC.
            if (priorityType != ModulationType.Ntsc && priorityTypeExists)
            {
                result = new ModulationType[typesToCheckFor.Length];
                // Slot 0 holds the priority type, and the rest keep their order. The length is
                // unchanged because the priority type is known to be in the array.
                int throughputArrayCounter = 1;
                result[0] = priorityType;
                foreach (var type in typesToCheckFor)
                {
                    if (type != priorityType)
                    { result[throughputArrayCounter] = type; throughputArrayCounter++; }
                }
            }
            else { result = typesToCheckFor; }

            return result;
        }

        /// <summary>
        /// Returns false only on an exception, which makes the caller retry. Otherwise shouldRemove
        /// tells whether the channel is dropped.
        /// </summary>
        private bool InspectChannel(ref Channel currentChannel, out bool shouldRemove)
        {
            shouldRemove = false;
            bool shouldAdd = false;

            // The channel's existing modulation is tried first, so a plan that is already right
            // locks on the first candidate.
            ModulationType[] modTypesToCheckFor = PrioritizeTypeToCheckFor(currentChannel.ModulationType, TypesToCheckFor());

            try
            {
                Thread.Sleep(SLEEP_AFTER_TUNING);
                Device.TuneChannel(currentChannel);

                progressForm.Channel = currentChannel.ChannelNumber;
                progressForm.TestResult = "Attempting Lock";
                progressForm.LockType = "";

                int j = 0;
                //give the device some time to actually get a reading
                do
                {
                    j++;
                    Thread.Sleep(SLEEP_AFTER_TUNING);
                }
                while (Device.RfChannelLevel == -9999 && j < 10);

                // Reset, because the loop below assigns it through every out call.
                shouldAdd = false;

                //only proceed if the actual level is above our selected minimum level
                Level level = new Level(Device.RfChannelLevel);
                double channelLevel = level.Get(LevelMeasurementUnits.dBmV);

                if (TestPointModeManager.Enabled) { channelLevel += TestPointModeManager.Offset; }//adjust the level in TP mode as well

                // Channels below the threshold are dropped without any lock attempt.
                if (channelLevel >= MinLevel)
                {
                    if (modTypesToCheckFor != null && modTypesToCheckFor.Length > 0)
                    {
                        foreach (var modType in modTypesToCheckFor)
                        {
                            // Stops at the first type that locks, or when the user cancels.
                            if (InspectChannel(modType, ref currentChannel, out shouldAdd))
                            { break; }
                            else if (inspectionComplete) 
                            { break; }
                        }
                        if (!shouldAdd)//didn't find anything
                        { shouldRemove = true; }
                    }
                    else
                    {
                        if (!InspectChannel(ModulationType.EightVsb, ref currentChannel, out shouldAdd)) { shouldRemove = true; }
                    }

                    if (shouldAdd)
                    {                        
                        // Runs only after a lock is found, once the channel's parameters are
                        // settled.
                        Device.ResetDemod();
                        progressForm.TestResult = "Added as "+ Tools.GetEnumDescription(currentChannel.ModulationType);
                        // Cleared again here because shouldRemove may have been set before a later
                        // success.
                        shouldRemove = false;
                    }
                    else { progressForm.TestResult = "No Lock"; }
                }
                else
                {
                    progressForm.TestResult = "Below Threshold";
                    shouldRemove = true;
                }
            }
            catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// A lockCheckMax of 0 means the count is taken from the signal level. Each check waits
        /// SLEEP_BETWEEN_LOCK_CHECKS.
        /// </summary>
        private bool CheckLock(Channel channel, int lockCheckMax = 0)
        {
            bool locked = false;
            
            progressForm.LockType = Tools.GetEnumDescription(channel.ModulationType);

            // NTSC counts as locked without tuning or polling. Only MPEG lock is tested for
            // digital types.
            if (channel.ModulationType == ModulationType.Ntsc)
            {
                return true;
            }

            // Tuning to the candidate's parameters is required before the lock state means
            // anything for it.
            Device.TuneChannel(channel); //otherwise we wouldn't have a valid lock level

            //give the device some time to actually get a reading
            int i = 0;
            do
            {
                i++;
                Thread.Sleep(SLEEP_AFTER_TUNING);
            }
            while (Device.RfChannelLevel == -9999 && i < 10);

            //try for lock checks multiple times, within an amount of time configured based on the signal level
            int lockCheckCount = 0;
            if (lockCheckMax == 0)
            {
                lockCheckMax = GetLockCheckMaxFromLevel(Device.RfChannelLevel);
            }

            while (!locked && (lockCheckMax > lockCheckCount))
            {
                Thread.Sleep(SLEEP_BETWEEN_LOCK_CHECKS);

                // Only an MPEG lock counts. Any other lock mode keeps the loop polling.
                if (Device.IsLocked == LockMode.MpegLock)
                { locked = true; }

                lockCheckCount++;
            }

            ModulationType trueMod = ModulationType.Unknown;
            // The device's reported modulation is only logged and does not affect the result.
            Device.GetModulation(out trueMod);
            Console.WriteLine("channel: {0}, Modulation: {1}, TrueMod: {2}, Frequency: {3}, LockcheckMax: {4}, LockCheckCount: {5}",
                channel.ChannelNumber,
                Tools.GetEnumDescription(channel.ModulationType),
                Tools.GetEnumDescription(trueMod),
                Device.RfChannelLevel,
                lockCheckMax,
                lockCheckCount);

            return locked;
        }

        /// <summary>
        /// This algorithm is intended to reduce the amount of time lost with a high level signal/ number of channels configuration by
        /// only checking for a lock on high level channels for a small amount of time, ideally allowing a single lock check to return 
        /// true before exiting the detection routine.
        /// </summary>
        /// <param name="level">The signal level for the channel in question</param>
        /// <returns>The max lcokchecks</returns>
        private int GetLockCheckMaxFromLevel(double level)
        {
            // Levels of -80 or below keep the default of 14. The count is highest at the extremes,
            // 18 above -20 and in (-80, -70], and lowest, 6, in (-50, -40]. Example: -45 gives 6
            // checks, about 6 s.
            int lockCheckMax = MAX_LOCK_CHECKS;

            if (level > -20) { lockCheckMax = 18; }
            else if (level > -30) { lockCheckMax = MAX_LOCK_CHECKS; }
            else if (level > -40) { lockCheckMax = 10; }
            else if (level > -50) { lockCheckMax = 6; }
            else if (level > -60) { lockCheckMax = 10; }
            else if (level > -70) { lockCheckMax = MAX_LOCK_CHECKS; }
            else if (level > -80) { lockCheckMax = 18; }

            return lockCheckMax;
        }

        #endregion

        #region Event Handlers
        private void progressForm_CancelDetection(object sender, EventArgs e)
        {
            // Only sets the flag. The worker checks it between channels, retries, modulation types
            // and bandwidths, so the current check still completes.
            if (!inspectionComplete)
            {
                inspectionComplete = true;
                progressForm.Message = "Detection Aborted.\nPlease stand by while current channel is finished being checked";
            }
        }
        #endregion

        #region Clean Up
        public void Dispose()
        {
            if (progressForm != null) { progressForm.Dispose(); }
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
