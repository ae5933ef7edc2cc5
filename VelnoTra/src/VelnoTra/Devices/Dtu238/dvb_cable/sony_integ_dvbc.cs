using System;
using System.Linq;
using VelnoTra.Devices.Dtu238.Tuner;

namespace VelnoTra.Devices.Dtu238.dvb_cable
{
    /// <summary>
    /// @brief DVB-C integration block. (EU/General Terrestrial Digital version)
    /// </summary>
    public static class sony_integ_dvbc
    {
        /// <summary>
        /// @brief The waiting time of the internal DVB-C demodulator lock sequence in the Tune() function.
        ///         (unit : msec)
        /// </summary>
        public const int SONY_DVBC_WAIT_DEMOD_LOCK = 1000;

        /// <summary>
        /// @brief The waiting time in between demodulator acquisition status polling during TS lock sequence.
        ///         (unit : msec)
        /// </summary>
        public const int SONY_DVBC_WAIT_LOCK_INTERVAL = 10;

        /// <summary>
        /// @brief Tune the demodulator of DVB-C system.
        /// </summary>
        /// <param name="pInteg">The pointer to demodulator object.</param>
        /// <param name="pTuneParam">Tuning parameters of DVB-C.</param>
        /// <returns>SONY_RESULT_OK if successful</returns>
        /// <remarks>
        ///         The demodulator will be tuned with a center frequency of 714000kHz, and a bandwidth of 8MHz.
        /// <code>
        ///     (EXAMPLE CODE)
        ///     sony_result_t ret = SONY_RESULT_OK;
        ///     sony_integ_t integ;
        ///     sony_integ_dvbc_tune_param_t tuneParam;
        /// 
        ///     ret = sony_integ_dvbc_Create (&integ, ....);
        /// 
        ///     tuneParam.centerFreqKHz = 714000;
        ///     tuneParam.bandwidth = SONY_DTV_BW_8_MHZ;
        /// 
        ///     ret = sony_integ_dvbc_Tune (&integ, &tuneParam);        // Tune to 714MHz.
        /// </code>
        /// </remarks>
        public static sony_result_t Tune(sony_integ_t pInteg, sony_dvbc_tune_param_t pTuneParam)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("Tune");

            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) && (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // In scan mode the cancel counter is left alone, so a cancel request made during Scan
            // survives each per-frequency Tune; only a standalone Tune starts from a cleared
            // counter.
            if (Convert.ToBoolean(pInteg.pDemod.scanMode) == false)
                pInteg.cancel.counter = 0;

            if ((pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ) &&
                (pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ) &&
                (pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // Only zero is rejected; the upper frequency range is left to the demodulator and the
            // tuner to check.
            if (pTuneParam.centerFreqKHz == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // The order matters: the demodulator is set up first, then the RF tuner, then TuneEnd,
            // and only after that is lock polled.
            result = sony_demod_dvbc.Tune(pInteg.pDemod, pTuneParam);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // With no tuner object, or when the tuner is to be left unconfigured, only the
            // demodulator is tuned.
            if ((pInteg.pTunerTerrCable != null) && !pInteg.pTunerTerrCable.BypassConfiguringTuner)
            {
                result = pInteg.pTunerTerrCable.Tune(pTuneParam.centerFreqKHz, sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC, pTuneParam.bandwidth);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            result = pInteg.pDemod.TuneEnd();
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            // A TIMEOUT or UNLOCK from here is passed to the caller unchanged; Scan relies on
            // these two codes to tell an empty channel from a real failure.
            result = WaitTSLock(pInteg);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// @brief Auto Scan Function.
        /// </summary>
        /// <param name="pInteg">The pointer to demodulator object.</param>
        /// <param name="pScanParam">Scanning parameters of DVB-C.</param>
        /// <param name="callBack">Callback functions. A user has to return a value within 200ms.</param>
        /// <returns>SONY_RESULT_OK if successful</returns>
        /// <remarks>
        ///         This function starts a DVB-C system auto scan.
        ///         The demodulator will be tuned from 54MHz to 887MHz in 8MHz pitch.
        ///         The callback function is called as follows:
        ///         1) When the demodulator locks onto a signal.
        ///         2) When the demodulator fails to lock.
        ///
        ///         <code>
        ///         sony_result_t ret = SONY_RESULT_OK;
        ///         sony_integ_dvbc_scan_param_t scanParam;
        ///
        ///         ret = sony_integ_dvbc_Create (&integ, ....);
        ///
        ///         scanParam.bandwidth = SONY_DTV_BW_8_MHZ;
        ///         scanParam.startFrequencyKHz = 54000;
        ///         scanParam.endFrequencyKHz = 887000
        ///         scanParam.stepFrequencyKHz = 8000;
        ///
        ///         ret = sony_integ_dvbc_Scan (&demod, &scanParam, TunePresetChCallBack,
        ///                 TunePresetChCallBack_Unlock);    // Scan from 54MHz to 887MHz.
        ///         </code>
        /// </remarks>
        public static sony_result_t Scan(sony_integ_t pInteg, sony_integ_dvbc_scan_param_t pScanParam, sony_integ_dvbc.sony_integ_dvbc_scan_callback_t callBack)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_integ_dvbc_scan_result_t scanResult;
            scanResult = default(sony_integ_dvbc_scan_result_t);

            sony_common.SONY_TRACE_ENTER("Scan");

            if ((pInteg == null) || (callBack == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) && (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // Scan clears the cancel counter once here; the Tune calls inside the loop leave it as
            // it is because scan mode is on.
            pInteg.cancel.counter = 0;

            if ((pScanParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ) &&
                (pScanParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ) &&
                (pScanParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // An equal start and end is allowed and scans a single frequency.
            if (pScanParam.endFrequencyKHz < pScanParam.startFrequencyKHz)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // A step of zero would never move past the end frequency, so the loop would never
            // finish.
            if (pScanParam.stepFrequencyKHz == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // Scan mode has to be enabled before the first Tune; from here on every exit path
            // turns it off again, so the demodulator is not left in scan mode.
            result = pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC, 1);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            scanResult.centerFreqKHz = pScanParam.startFrequencyKHz;
            scanResult.tuneParam.bandwidth = pScanParam.bandwidth;

            // The end frequency is inclusive. For example, 54000 to 887000 in 8000 kHz steps tunes
            // 105 frequencies, 54000 through 886000. The last one, 886000, is within 1000 kHz of
            // the end, so no further step fits.
            while (scanResult.centerFreqKHz <= pScanParam.endFrequencyKHz)
            {
                sony_dvbc_tune_param_t tuneParam;
                tuneParam.centerFreqKHz = scanResult.centerFreqKHz;
                tuneParam.bandwidth = scanResult.tuneParam.bandwidth;

                scanResult.tuneResult = Tune(pInteg, tuneParam);
                switch (scanResult.tuneResult)
                {
                    // Only a locked result copies the tune parameters into scanResult; timeout or
                    // unlock results carry the frequency and the last tuneParam as they were.
                    case sony_result_t.SONY_RESULT_OK:
                        scanResult.tuneParam = tuneParam;
                        scanResult.centerFreqKHz = tuneParam.centerFreqKHz;
                        callBack(pInteg, scanResult, pScanParam);
                        break;

                    // Timeout and unlock are normal outcomes for an empty channel: they are
                    // reported through the callback and the scan carries on to the next frequency.
                    case sony_result_t.SONY_RESULT_ERROR_TIMEOUT:
                    case sony_result_t.SONY_RESULT_ERROR_UNLOCK:
                        callBack(pInteg, scanResult, pScanParam);
                        break;

                    // Any other error stops the whole scan. The result of turning scan mode off is
                    // ignored here, so the original error is the one returned.
                    default:
                        pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC, 0);
                        return sony_common.SONY_TRACE_RETURN(scanResult.tuneResult);
                }

                // centerFreqKHz is advanced before the cancel check, so on a cancelled scan
                // scanResult points one step past the last frequency that was reported.
                scanResult.centerFreqKHz += pScanParam.stepFrequencyKHz;

                result = pInteg.CheckCancellation();
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC, 0);
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }

            result = pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC, 0);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        /// <summary>
        /// Callback function for Scan().
        /// </summary>
        /// <param name="pInteg">The pointer to demodulator object.</param>
        /// <param name="pResult">Results of each frequency tuning.</param>
        /// <param name="pScanParam">Scanning parameters of DVB-C.</param>
        public delegate void sony_integ_dvbc_scan_callback_t(sony_integ_t pInteg, sony_integ_dvbc_scan_result_t pResult, sony_integ_dvbc_scan_param_t pScanParam);

        /// <summary>
        /// @brief Waiting TS lock.
        /// </summary>
        /// <param name="pInteg">The pointer to demodulator object.</param>
        /// <returns>SONY_RESULT_OK if demodulator locked signal within predefined time. / SONY_RESULT_ERROR_TIMEOUT if the lock process is timed out./ SONY_RESULT_ERROR_UNLOCK if not locked. / Another result code if unexpected error occurs while accessing the internal demodulator</returns>
        /// <remarks>This function is available after set a channel.</remarks>
        public static sony_result_t WaitTSLock(sony_integ_t pInteg)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("WaitTSLock");

            if (pInteg == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            // pDemod is not checked for null here, unlike the other entry points; WaitDemodLock
            // repeats its own checks afterwards.
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            result = WaitDemodLock(pInteg);
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            return sony_common.SONY_TRACE_RETURN(result);
        }

        public static sony_result_t monitor_RFLevel(sony_integ_t pInteg, ref int pRFLeveldB)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("monitor_RFLevel");

            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // The demodulator may be active in another terrestrial or cable system; the RF level
            // is read only while it is set to DVB-C.
            if (pInteg.pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            if (pInteg.pTunerTerrCable == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            // A direct tuner reading is preferred; the IF AGC estimate is used only when the tuner
            // cannot report the RF level itself.
            if (pInteg.pTunerTerrCable.ReadRFLevelImplemented())
            {
                result = pInteg.pTunerTerrCable.ReadRFLevel(ref pRFLeveldB);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }
            }
            else if (pInteg.pTunerTerrCable.CalcRFLevelFromAGCImplemented())
            {
                // pRFLeveldB is written only on success; on any error it keeps the caller's value.
                uint IFAGCOut = 0;
                result = sony_demod_dvbc_monitor.IFAGCOut(pInteg.pDemod, ref IFAGCOut);   // Read IFAGC
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                try
                {
                    // Calculate RFLevel from IFAGC
                    result = pInteg.pTunerTerrCable.CalcRFLevelFromAGC(IFAGCOut, ref pRFLeveldB);
                    if (result != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(result);
                    }
                }
                catch (NotImplementedException)
                {
                    // IF AGC cannot be calculated from IFAGC bit
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
                }
            }
            else
            {
                // RSSI cannot be read
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT);
            }

            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);
        }

        /// <summary>
        /// @brief Waiting demodulator lock.
        /// </summary>
        /// <param name="pInteg">The pointer to demodulator object.</param>
        /// <returns>SONY_RESULT_OK if demodulator locked signal within predefined time./SONY_RESULT_ERROR_TIMEOUT if the lock process is timed out./SONY_RESULT_ERROR_UNLOCK if demodulator could not lock. / Another result code if unexpected error occurs while accessing the internal demodulator</returns>
        /// <remarks>This function is available after set a channel.
        /// This waitng function will be complete when the demodulator locked signal within SONY_DVBC_WAIT_DEMOD_LOCK msec or timeout.
        ///
        /// Example SONY_DVBC_WAIT_DEMOD_LOCK = 1000 / SONY_DVBC_WAIT_LOCK_INTERVAL = 10
        ///
        /// 1000 -> [ WaitDemodLock(); ]  (WaitDemodLock will be waitting for 1000 msec untill finishing process)
        ///         |=---------------=| [ sony_demod_dvbc_CheckDemodLock(); ] (Waitting time 10msec calling demod lock check)
        ///         |                 | [ sony_demod_dvbc_CheckDemodLock(); ]
        ///         |                 | [ sony_demod_dvbc_CheckDemodLock(); ]
        /// 666 ->  |=---------------=| ...
        ///         |=---------------=| ...
        ///         |                 | ...
        /// 333 ->  |=---------------=| ...
        ///         |                 | ...
        ///         |=---------------=| ...
        /// 0   ->  |=---------------=| ...
        /// </remarks>
        private static sony_result_t WaitDemodLock(sony_integ_t pInteg)
        {
            sony_result_t result = sony_result_t.SONY_RESULT_OK;
            sony_demod_lock_result_t LockData = sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_NOTDETECT;

            sony_stopwatch_t timer;
            bool keepWaiting = true;
            uint elapsedtime = 0;

            sony_common.SONY_TRACE_ENTER("WaitDemodLock");

            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG);
            }

            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE);
            }

            // создает класс
            timer = new sony_stopwatch_t();
            // запукает счетчик
            result = timer.start();
            if (result != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(result);
            }

            while (true)
            {
                // считает сколько времени прошлов, максимум 1 секунда сравниваем
                result = timer.elapsed(out elapsedtime);
                // если ошибка
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                // больше ли наше время 1 секунды?
                if (elapsedtime >= SONY_DVBC_WAIT_DEMOD_LOCK)
                {
                    keepWaiting = false;
                }

                // SONY_DEMOD_LOCK_RESULT_LOCKED - захачен
                // SONY_DEMOD_LOCK_RESULT_UNLOCKED - не захачен
                // SONY_DEMOD_LOCK_RESULT_NOTDETECT - по умолчанию
                // проверяем захват может в регистре стоит шо хочем
                result = sony_demod_dvbc.CheckDemodLock(pInteg.pDemod, ref LockData);
                if (result != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(result);
                }

                switch (LockData)
                {
                    case sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_LOCKED:
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK);

                    // A definite UNLOCKED ends the wait at once, so an empty channel costs less
                    // than the full timeout.
                    case sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_UNLOCKED:
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_UNLOCK);

                    // NOTDETECT, or any other value, means acquisition is still in progress: keep
                    // polling until the lock result changes, the time limit passes or a cancel is
                    // requested.
                    default:
                        result = pInteg.CheckCancellation();
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        // keepWaiting is set only on this pass of the loop, so the call returns
                        // TIMEOUT after the first poll at or past 1000 msec. The total wait can
                        // exceed the limit by one sleep interval plus one register read.
                        if (!keepWaiting)
                        {
                            result = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                            return sony_common.SONY_TRACE_RETURN(result);
                        }

                        // Waiting time sleep 10msek
                        result = timer.sleep(SONY_DVBC_WAIT_LOCK_INTERVAL);
                        if (result != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(result);
                        }
                        break;
                }
            }
        }
    }
}
