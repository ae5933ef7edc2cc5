/*
 * Drives DVB-T2 reception, and mixed DVB-T/DVB-T2 reception, through an integration object that
 * holds a demodulator and an optional RF tuner. It covers fixed-parameter tuning, blind tuning,
 * frequency sweeps and signal-level readouts. Tune and BlindTune share one sequence: PLP config,
 * profile, demod tune, RF tuner tune unless bypassed, TuneEnd, then polling waits for demod lock
 * and L1-post validity, with Tune also waiting for TS lock. BlindTuneAny tries the DVB-T and
 * DVB-T2 blind tunes in a chosen order on one frequency. Scan and ScanAny step through a frequency
 * range, blind-tune each step, list the data PLPs and hand each one to a callback. The waits poll
 * a stopwatch in 10 ms steps and call CheckCancellation on the shared integration object, whose
 * cancel counter Tune and the scans reset to zero.
 */
using System;

namespace VelnoTra.Devices.Dtu238.dvb_terr
{
    /// <summary>
    /// Static class with no state of its own: all mutable state lives in the passed integration
    /// object (demod state and scanMode, the cancel counter, the tuner's BypassConfiguringTuner
    /// flag). The constants are millisecond limits read by the wait loops. Tune waits up to 3500 ms
    /// for demod lock with the base profile and 5000 ms with lite, then 1500 or 2300 ms for TS
    /// lock, and 300 ms for L1-post. Every poll loop sleeps 10 ms between checks.
    /// </summary>
    public static class sony_integ_dvbt2
    {
        /// <summary>
        /// Wait time (ms) of demod lock in Tune() process for base profile.
        /// </summary>
        public const int SONY_DVBT2_BASE_WAIT_DEMOD_LOCK = 3500;

        /// <summary>
        /// Wait time (ms) of TS lock in Tune() process for base profile.
        /// </summary>
        public const int SONY_DVBT2_BASE_WAIT_TS_LOCK = 1500;

        /// <summary>
        /// Wait time (ms) of demod lock in Tune() process for lite profile.
        /// </summary>
        public const int SONY_DVBT2_LITE_WAIT_DEMOD_LOCK = 5000;

        /// <summary>
        /// Wait time (ms) of TS lock in Tune() process for lite profile.
        /// </summary>
        public const int SONY_DVBT2_LITE_WAIT_TS_LOCK = 2300;

        /// <summary>
        /// Wait time (ms) of each demod/TS monitoring interval in Tune() process.
        /// </summary>
        public const int SONY_DVBT2_WAIT_LOCK_INTERVAL = 10; /** Re-check time interval after wait */

        /// <summary>
        /// Maximum wait time (ms) to get locked L1 post information
        /// </summary>
        public const int SONY_DVBT2_L1POST_TIMEOUT = 300;
        
        #region Channel Scan Structures, Types & Enums

        /// <summary>
        /// Callback that Scan invokes once for each unlocked or timed-out frequency and once for
        /// each data PLP found on a locked one. Scan reuses one result value for the whole sweep
        /// and refreshes only centerFreqKHz and tuneResult before an unlock report. On such reports
        /// dvbt2TuneParam therefore still holds whatever the last successful lock wrote.
        /// </summary>
        public delegate void sony_integ_dvbt2_scan_callback_t
            (sony_integ_t pInteg,
             sony_integ_dvbt2_scan_result_t pResult,
             sony_integ_dvbt2_scan_param_t pScanParam);

        /// <summary>
        /// Callback that ScanAny invokes in the same pattern. result.system says which tune-param
        /// member was filled for this report: DVBT for dvbtTuneParam, DVBT2 for dvbt2TuneParam, and
        /// UNKNOWN on unlock or timeout reports, where neither member was refreshed.
        /// </summary>
        public delegate void sony_integ_dvbt_t2_scan_callback_t
            (sony_integ_t pInteg,
            sony_integ_dvbt_t2_scan_result_t pResult,
            sony_integ_dvbt_t2_scan_param_t pScanParam);

        #endregion Channel Scan Structures, Types & Enums


        #region Function Definitions

        /// <summary>
        /// @brief Locks to the T2 signal using the specified tuning parameters.
        /// 
        /// This API can also be used to tune a slave device.
        /// 
        /// After tuning is successful, the demodulator will transition to the Active_Tuned (via
        /// Active_UnLock) state (note: sony_demod_dvbt2_monitor_T2Info() can be used to read
        /// the DVB-T2 information, and sony_demod_dvbt2_monitor_T2Packet() can be used to read
        /// the actual DVB-T2 L1 data).
        /// 
        /// If tuning fails, the demodulator will transition to either Sleep_T (if in DVBT mode)
        /// or Active_UnLock (if in DVBT2 mode).
        /// 
        /// @note The demodulator must first be in Sleep_T state before trying to tune to a T2 signal.
        /// 
        /// @param pInteg The integration layer instance.
        /// @param pTuneParam Tuning parameters.
        /// 
        /// @return SONY_RESULT_OK if a lock was achieved, SONY_RANGE_OSERROR_ERROR_UNLOCK if lock failed,
        ///  SONY_RANGE_OSERROR_ERROR_TIMEOUT if !SONY_DTV_SCANMODE_ENABLESTRAYDETECTION and Timeout, or other
        ///  values less than 0 for error situation (in such cases, the demodulator will transit to
        ///  Sleep_T (if in DVBT mode), or Active_UnLock (if in DVBT2 mode) state).
        ///
        /// @pre
        /// - Be in Sleep_T state before trying to tune to a T2 signal, if in DVBT mode
        /// - ( Sleep_T state or Active_UnLock state ) before trying to tune to a T2 signal, if in DVBT2 mode
        /// 
        /// @post
        /// - Active_Tuned or Active_UnLock if tuning is success.
        /// - Sleep_T state or Active_UnLock if tuning is failed.
        /// 
        /// @see sony_demod_dvbt2_monitor_T2Info()
        /// @see sony_demod_dvbt2_monitor_T2Packet()
        /// @see sony_demod_dvbt2_monitor_L1Post()
        /// </summary>
        public static sony_result_t Tune(sony_integ_t pInteg, ref sony_dvbt2_tune_param_t pTuneParam)
        {
            // Each exit below passes its code through the trace-return helper with the method
            // name, so the result is traced as well as returned. New exits should keep that
            // pattern so enter and return traces stay paired.
            sony_common.SONY_TRACE_ENTER("Tune", "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 215);
            // Nothing has been written to hardware yet when this returns ERROR_ARG. pTuneParam is
            // a ref to a value type, so it needs no null check of its own.
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 219);
            }

            // Tuning starts only from the sleep or active terrestrial/cable state. Any other demod
            // state gives SW_STATE before any register or tuner call is made.
            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 225);
            }
            // The cancellation counter starts at zero for this tune. Unlike BlindTune and
            // BlindTuneAny, Tune resets it even when the demod is in scan mode. The wait loops
            // below call CheckCancellation on this same integration object.
            pInteg.cancel.counter = 0;
            // Whitelist of the five bandwidths this path accepts. Anything else returns NOSUPPORT.
            // 1.7 MHz is allowed here because this path is DVB-T2 only, whereas BlindTuneAny and
            // ScanAny reject 1.7 MHz unless the system is exactly DVBT2.
            if ((pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ) &&
                (pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ) &&
                (pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ) &&
                (pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ) &&
                (pTuneParam.bandwidth != sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 236);
            }
            // Only a concrete profile is accepted. The wait helpers below pick their timeouts from
            // it, and WaitTSLock returns ERROR_ARG for any profile other than base or lite.
            // Searching for either profile goes through BlindTune with PROFILE_ANY instead.
            if ((pTuneParam.profile != sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE) &&
                (pTuneParam.profile != sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 242);
            }

            // Passing 0 with the caller's PLP id selects that data PLP explicitly; BlindTune
            // passes 1 and 0, which its own comment marks as automatic selection. If the signal
            // does not carry this id, lock can still succeed, and DataPLPError below reports the
            // mismatch.
            sony_result_t ret = sony_demod_dvbt2.SetPLPConfig(pInteg.pDemod, 0, pTuneParam.dataPlpId);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 249);
            }

            // The profile is set before the demod tune so that the tune and the later lock waits
            // work against the same profile the caller chose.
            ret = sony_demod_dvbt2.SetProfile(pInteg.pDemod, pTuneParam.profile);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 256);
            }

            // Configures the demod for this frequency and bandwidth. The RF tuner is programmed
            // only after this succeeds, and any failure returns at once, so later steps never run
            // on a half-configured demod.
            ret = sony_demod_dvbt2.Tune(pInteg.pDemod, pTuneParam);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 263);
            }

            // The RF tuner is skipped when there is none or when BypassConfiguringTuner is set.
            // BlindTuneAny sets that flag on its second attempt so the RF stays where the first
            // attempt put it.
            if ((pInteg.pTunerTerrCable != null) && (!pInteg.pTunerTerrCable.BypassConfiguringTuner))
            {
                // The system is always passed as DVBT2 here, with the caller's frequency in kHz
                // and the validated bandwidth.
                ret = pInteg.pTunerTerrCable.Tune(pTuneParam.centerFreqKHz, sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, pTuneParam.bandwidth);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 281);
                }
            }

            // Closes the tune sequence on the demod. The lock waits that follow require the demod
            // to be in the active state and return SW_STATE otherwise.
            ret = pInteg.pDemod.TuneEnd();

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 298);
            }

            // Base profile waits up to 3500 ms, lite up to 5000 ms. An UNLOCKED answer from the
            // demod ends the wait early with ERROR_UNLOCK, and running out of time gives
            // ERROR_TIMEOUT.
            ret = WaitDemodLock(pInteg, pTuneParam.profile);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 305);
            }

            // TS lock is awaited only after demod lock, with 1500 ms for base and 2300 ms for
            // lite. BlindTune skips this step.
            ret = WaitTSLock(pInteg, pTuneParam.profile);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 312);
            }

            // L1-post must report valid within 300 ms. DataPLPError is read only after this
            // succeeds.
            ret = WaitL1PostLock(pInteg);
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 323);
            }

            byte dataPLPError = 0;
            // A zero dataPLPError means the demod is decoding the requested PLP. Any other value
            // means the id was not valid for this signal.
            ret = sony_demod_dvbt2_monitor.DataPLPError(pInteg.pDemod, ref dataPLPError);

            // A HW_STATE answer from the monitor is reported as ERROR_UNLOCK, the same code a
            // failed lock wait gives, so callers only have to handle one lock-failure code.
            if (ret == sony_result_t.SONY_RESULT_ERROR_HW_STATE)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_UNLOCK, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 334);
            }
            else if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 339);
            }

            // A PLP error does not fail the tune. The method returns OK_CONFIRM instead of OK and
            // sets tuneInfo to INVALID_PLP_ID, which reaches the caller through the ref parameter.
            // A caller that tests only for OK will treat this case as a failure.
            if (Convert.ToBoolean(dataPLPError))
            {
                ret = sony_result_t.SONY_RESULT_OK_CONFIRM;
                pTuneParam.tuneInfo = sony_demod_dvbt2_tune_info_t.SONY_DEMOD_DVBT2_TUNE_INFO_INVALID_PLP_ID;
            }
            else
            {
                // tuneInfo is written on both paths, so a value the caller left in the struct
                // never survives a successful lock.
                pTuneParam.tuneInfo = sony_demod_dvbt2_tune_info_t.SONY_DEMOD_DVBT2_TUNE_INFO_OK;
            }

            return sony_common.SONY_TRACE_RETURN(ret, "Tune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 353);
        }

        /// <summary>
        /// @brief Locks to the T2 signal in "blind tune" fashion (using the DVB-T2 L1-pre data
        /// to automatically determine certain tuning parameters such as code rate, etc).
        /// 
        /// This API can also be used to tune a slave device.
        /// 
        /// Much of the tuning parameter information will not be filled in when this function
        /// returns (such as the tuningParam for DVB-T2), if successful, one will need to query
        /// the appropriate monitor APIs for information such as the L1-pre (etc).
        /// 
        /// @note The demodulator must first be in Sleep_T state before trying to tune to a T2 signal.
        /// 
        /// @param pInteg The integration layer instance.
        /// @param centerFreqKHz Center frequency in kHz.
        /// @param bandwidth DTV system bandwidth.
        /// @param profile [in] The profile to be searched for, or [out] the profile detected by blindtune.
        /// 
        /// @return SONY_RESULT_OK if a lock was achieved, value less than 0 otherwise.
        /// 
        /// @pre Sleep_T state or Active_UnLock state.
        /// 
        /// @post
        /// - Active_Tuned or Active_UnLock if tuning is success.
        /// - Sleep_T state or Active_UnLock if tuning is failed.
        /// 
        /// @see sony_demod_dvbt2_monitor_T2Info()
        /// @see sony_demod_dvbt2_monitor_T2Packet()
        /// </summary>
        public static sony_result_t BlindTune(sony_integ_t pInteg, uint centerFreqKHz, sony_dtv_bandwidth_t bandwidth, sony_dvbt2_profile_t profile, ref sony_dvbt2_profile_t pProfileTuned)
        {
            // Blind tune: the data PLP is picked automatically, and the profile is either fixed by
            // the caller or detected when PROFILE_ANY is given. It stops after demod lock and
            // L1-post, so unlike Tune it does not wait for TS lock. A failed lock is returned as
            // ERROR_UNLOCK or ERROR_TIMEOUT rather than as a hard error, which Scan relies on.
            sony_common.SONY_TRACE_ENTER("BlindTune", "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 393);

            // Argument check comes first; the cancellation reset below depends on reading
            // pDemod.scanMode.
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 397);
            }

            // Initialise the cancellation knob only if the function is NOT called from the scan function (if called from scan function, the cancellation is
            // controlled by scan itself and one doesn't wish to be initialised).
            if (!Convert.ToBoolean(pInteg.pDemod.scanMode))
            {
                // Outside scan mode the counter is zeroed here. Inside a scan it is left alone, so
                // a cancel requested during a sweep is still seen by this tune's wait loops.
                pInteg.cancel.counter = 0;
            }

            // Same state rule as Tune: sleep or active terrestrial/cable only.
            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 409);
            }

            // Same five-bandwidth whitelist as Tune; every other value returns NOSUPPORT.
            switch (bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    break;
                default:
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 417);
                    }
            }

            // This local parameter block goes only to the demod tune and the RF tuner, and the
            // caller never sees it. Only frequency, bandwidth and a placeholder PLP id of 0 are
            // set; the search profile reaches the demod through SetProfile instead.
            sony_dvbt2_tune_param_t tuningParam;

            tuningParam = default(sony_dvbt2_tune_param_t);
            tuningParam.bandwidth = bandwidth;
            tuningParam.centerFreqKHz = centerFreqKHz;
            tuningParam.dataPlpId = 0;

            // The data PLP id is auto selected
            sony_result_t ret = sony_demod_dvbt2.SetPLPConfig(pInteg.pDemod, 1, 0);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 429);
            }

            // The profile to search for is specified.
            ret = sony_demod_dvbt2.SetProfile(pInteg.pDemod, profile);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 436);
            }

            // The demod tune receives the local block built above, not any caller structure.
            ret = sony_demod_dvbt2.Tune(pInteg.pDemod, tuningParam);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 443);
            }

            // RF tuner handling is identical to Tune. When BlindTuneAny has set the bypass flag,
            // the tuner is not reprogrammed.
            if ((pInteg.pTunerTerrCable != null) && (!pInteg.pTunerTerrCable.BypassConfiguringTuner))
            {
                ret = pInteg.pTunerTerrCable.Tune(tuningParam.centerFreqKHz, sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, tuningParam.bandwidth);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 461);
                }
            }

            // After TuneEnd the demod must be active, because WaitDemodLock checks the state
            // before polling.
            ret = pInteg.pDemod.TuneEnd();

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 478);
            }

            // With PROFILE_ANY, WaitDemodLock uses the longer lite timeout of 5000 ms, so a search
            // for either profile gets the larger wait.
            ret = WaitDemodLock(pInteg, profile);
            switch (ret)
            {
                case sony_result_t.SONY_RESULT_OK:
                    {
                        // After demod lock, L1-post must become valid within 300 ms. Any failure
                        // here, including a timeout, returns immediately, and pProfileTuned stays
                        // unchanged.
                        ret = WaitL1PostLock(pInteg);
                        if (ret != sony_result_t.SONY_RESULT_OK)
                        {
                            return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 494);
                        }

                        // With PROFILE_ANY the detected profile is read back from the demod. With
                        // a concrete profile, the requested profile is simply echoed back.
                        if (profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_ANY)
                        {
                            ret = sony_demod_dvbt2_monitor.Profile(pInteg.pDemod, ref pProfileTuned);
                            // HW_STATE from the profile monitor is reported as ERROR_UNLOCK,
                            // matching Tune's handling of the PLP-error monitor.
                            if (ret == sony_result_t.SONY_RESULT_ERROR_HW_STATE)
                            {
                                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_UNLOCK, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 504);
                            }
                            else if (ret != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 509);
                            }
                        }
                        else
                        {
                            pProfileTuned = profile;
                        }
                        break;
                    }
                // A timeout or unlock is not treated as an error here. Control falls through to
                // the final return, which passes that code to the caller with pProfileTuned
                // untouched. Scan and ScanAny turn these two codes into a 'nothing found' callback
                // and move on to the next frequency.
                case sony_result_t.SONY_RESULT_ERROR_TIMEOUT:
                case sony_result_t.SONY_RESULT_ERROR_UNLOCK:
                    break;
                default:
                    // Any other failure code from WaitDemodLock, such as a cancellation or a
                    // stopwatch error, is returned as is.
                    return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 526);
            }

            // Reached with OK after a full lock, or with the ERROR_TIMEOUT or ERROR_UNLOCK code
            // from the demod wait.
            return sony_common.SONY_TRACE_RETURN(ret, "BlindTune", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 529);
        }

        /// <summary>
        /// @brief Locks to both the T or T2 signal using the specified center frequency.
        /// This API is used to search for DVB-T signal if pDemod->system is SONY_DTV_SYSTEM_DVBT or SONY_DTV_SYSTEM_ANY,
        /// or DVB-T2 if pDemod->system is SONY_DTV_SYSTEM_DVBT2 or SONY_DTV_SYSTEM_ANY.
        /// 
        /// This API can also be used to tune a slave device.
        /// 
        /// For DVBT, after tuning is successful, the demodulator will transition to the Active_Tuned
        /// (note: sony_demod_dvbt_monitor_TPS() can be used to read the T information, and 
        /// sony_demod_dvbt_monitor_Packet() can be used to read the actual DVB-T L1 data).
        /// 
        /// For DVBT2, after tuning is successful, the demodulator will transition to the Active_Tuned
        /// (note: sony_demod_dvbt2_monitor_T2Info() can be used to read the DVB-T2 information, and
        ///  sony_demod_dvbt2_monitor_T2Packet() can be used to read the actual DVB-T2 L1 data).
        /// 
        /// If tuning fails, the demodulator will transition to either Active_UnLock.
        /// 
        /// @param pInteg The integration layer instance.
        /// @param centerFreqKHz Center frequency in kHz.
        /// @param bandwidth DTV system bandwidth.
        /// @param system DTV system.
        /// @param profile [in] The profile to be searched for, or [out] the profile detected by blindtune. Only applied if system = DVB-T2 or ANY.
        /// 
        /// @return SONY_RESULT_OK if a lock was achieved, value less than 0 otherwise.
        /// 
        /// @pre Sleep_T state or Active_UnLock state.
        /// 
        /// @post
        /// - Active_Tuned or Active_UnLock if tuning is success.
        /// - Sleep_T state or Active_UnLock if tuning is failed.
        /// 
        /// @see sony_demod_dvbt2_monitor_T2Info()
        /// @see sony_demod_dvbt2_monitor_T2Packet()
        /// </summary>
        public static sony_result_t BlindTuneAny(sony_integ_t pInteg, uint centerFreqKHz, sony_dtv_bandwidth_t bandwidth, sony_dtv_system_t system, sony_dvbt2_profile_t profile, ref sony_dtv_system_t pSystemTuned, ref sony_dvbt2_profile_t pProfileTuned)
        {
            // ret holds the result of the last blind tune actually attempted and is what the
            // method returns.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            // tuned stops further attempts once one system has locked.
            bool tuned = false;
            // The two slots give the order in which systems are tried. When a single system is
            // requested, only slot 0 is filled and slot 1 keeps the enum's default value.
            sony_dtv_system_t[] dtvSystem = new sony_dtv_system_t[2];

            sony_common.SONY_TRACE_ENTER("BlindTuneAny", "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 577);

            // BlindTuneAny repeats the argument, cancellation and state checks itself before
            // calling either blind tune.
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 581);
            }

            // Initialise the cancellation knob only if the function is NOT called from the scan function (if called from scan function, the cancellation is
            // controlled by scan itself and one doesn't wish to be initialised).
            if (!Convert.ToBoolean(pInteg.pDemod.scanMode))
            {
                // As in BlindTune, the counter is left alone during a scan so that a cancel issued
                // by the sweep's caller still takes effect.
                pInteg.cancel.counter = 0;
            }

            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 593);
            }

            // Generic bandwidth whitelist. The system-specific 1.7 MHz rule follows below.
            switch (bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    break;
                default:
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 601);
                    }
            }

            // Only DVBT, DVBT2 or ANY can be requested. Other systems return NOSUPPORT.
            if ((system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT) &&
                (system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2) &&
                (system != sony_dtv_system_t.SONY_DTV_SYSTEM_ANY))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 607);
            }

            // 1.7 MHz is accepted only when the system is exactly DVBT2. A request for DVBT or ANY
            // with 1.7 MHz is refused outright; the method does not fall back to trying DVB-T2
            // alone.
            if ((system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2) &&
                (bandwidth == sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 613);
            }

            if (system == sony_dtv_system_t.SONY_DTV_SYSTEM_ANY)
            {
                // For ANY, the demod's blindTuneDvbt2First flag picks the order. With the flag
                // true, DVB-T2 goes in slot 0 and DVB-T in slot 1; with it false, the order is
                // reversed.
                dtvSystem[0] = pInteg.pDemod.blindTuneDvbt2First ? sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2 : sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT;
                dtvSystem[1] = pInteg.pDemod.blindTuneDvbt2First ? sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT : sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2;
            }
            else
            {
                // A single requested system is tried only on the first pass.
                dtvSystem[0] = system;
            }

            // Two passes over the slots. Example with ANY and DVB-T2 first: pass 0 runs BlindTune
            // for T2. If it returns UNLOCK, pass 1 sets the bypass flag, runs the DVB-T blind tune
            // on the same RF setting, then clears the flag. If T2 had locked, pass 1 would call
            // nothing and ret would stay OK.
            for (byte counter = 0; counter <= 1; counter++)
            {
                // Only force tuner to stay on same frequency when switching from T to T2 or T2 to T 
                if (counter == 1)
                {
                    // The bypass flag is set on the tuner object itself, so the second attempt's
                    // tune call does not reprogram the RF tuner for a frequency it is already on.
                    pInteg.pTunerTerrCable.BypassConfiguringTuner = true;
                }

                if ((dtvSystem[counter] == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT) &&
                    (!tuned))
                {
                    // Delegates to the DVB-T integration's blind tune. Only an OK result marks
                    // success; any other code is kept in ret and may become the method's return
                    // value.
                    ret = sony_integ_dvbt.BlindTune(pInteg, centerFreqKHz, bandwidth);
                    if (ret == sony_result_t.SONY_RESULT_OK)
                    {
                        pSystemTuned = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT;
                        tuned = true;
                    }
                }

                if ((dtvSystem[counter] == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2) &&
                    (!tuned))
                {
                    // The DVB-T2 blind tune writes pProfileTuned only when it locks. A failed
                    // attempt leaves the caller's value as it was.
                    ret = BlindTune(pInteg, centerFreqKHz, bandwidth, profile, ref pProfileTuned);
                    if (ret == sony_result_t.SONY_RESULT_OK)
                    {
                        pSystemTuned = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2;
                        tuned = true;
                    }
                }

                // System Any. Switching from T2 to T.
                if ((counter == 1) && pInteg.pTunerTerrCable.BypassConfiguringTuner)
                {
                    // The flag is cleared after the second pass whatever its outcome, so later
                    // Tune or BlindTune calls program the RF tuner normally again.
                    pInteg.pTunerTerrCable.BypassConfiguringTuner = false;
                }
            }

            // The return value comes from the last attempt made. If both systems fail, the caller
            // sees the second system's code, and pSystemTuned is written only on success.
            return sony_common.SONY_TRACE_RETURN(ret, "BlindTuneAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 675);
        }

        /// <summary>
        /// @brief Scans for a DVB-T2 signal from given frequency range.
        /// Every time sub function is executed, callBack->Invoke() is executed
        /// Therefore you will have to change Parameter for each Invoke()
        /// like this;
        /// integ_dvbt2_scan_callback_body_t()
        /// {
        ///     /// Write your program
        /// }
        /// 
        /// @param pInteg The integration layer instance.
        /// @param pScanParam Scanning parameters.
        /// @param callBack Callback to notify tuning result.
        /// 
        /// @return SONY_RESULT_OK if completing sweep without cancellation, value less than 0 otherwise.
        /// 
        /// @pre Sleep_T state or Active_UnLock state.
        /// 
        /// @post
        /// - end frequency in given range if not cancellled.
        /// - frequency when cancelled.
        /// - start frequency if tuning param's error is fatal error.
        /// - Sleep_T state or Active_UnLock if not cancelled.
        /// - Active_UnLock if cancelled.
        /// </summary>
        public static sony_result_t Scan(sony_integ_t pInteg, sony_integ_dvbt2_scan_param_t pScanParam, sony_integ_dvbt2.sony_integ_dvbt2_scan_callback_t callBack)
        {
            // Sweeps a frequency range with DVB-T2 blind tunes, reporting every frequency and
            // every data PLP through the callback. Fatal errors and cancellation end the sweep
            // early. Each exit after scan mode is switched on turns it off again before returning.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            sony_integ_dvbt2_scan_result_t result;

            result = default(sony_integ_dvbt2_scan_result_t);
            sony_common.SONY_TRACE_ENTER("Scan", "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 702);

            // The callback is checked for null as well, since every report depends on it.
            if ((pInteg == null) || (callBack == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 706);
            }

            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 712);
            }
            // The counter is zeroed once for the whole sweep. The blind tunes called below see
            // scan mode and leave it alone, so a cancel at any point during the sweep stops it.
            pInteg.cancel.counter = 0;

            // An empty range is rejected. A range where start equals end is valid and scans
            // exactly one frequency.
            if (pScanParam.endFrequencyKHz < pScanParam.startFrequencyKHz)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 721);
            }

            // A zero step would never move centerFreqKHz past the end frequency, so the sweep
            // could never finish.
            if (pScanParam.stepFrequencyKHz == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 726);
            }

            // Same bandwidth whitelist as the tune functions; there is no 1.7 MHz restriction
            // because this sweep is DVB-T2 only.
            switch (pScanParam.bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    break;
                default:
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 734);
                    }
            }

            // result.centerFreqKHz doubles as the loop cursor and as the frequency reported to the
            // callback.
            result.centerFreqKHz = pScanParam.startFrequencyKHz;

            // Scan mode is switched on for DVB-T2 before the first blind tune. If this fails, scan
            // mode was not turned on and nothing needs undoing.
            ret = pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 1);
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 744);
            }

            // Example: start 474000 kHz, end 490000 kHz, step 8000 kHz scans 474000, 482000 and
            // 490000. The cursor then reaches 498000 and the loop ends.
            while (result.centerFreqKHz <= pScanParam.endFrequencyKHz)
            {
                // The detected profile is reset for each frequency, before the blind-tune passes
                // made there.
                sony_dvbt2_profile_t profileTuned = sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_ANY; /*!< profile detected in tuning. used in scanning */

                // The inner loop runs one blind tune per pass and ends when lastPLP is set. That
                // happens after an unlock report or once the last profile for this frequency has
                // been handled.
                bool lastPLP = false;
                // The search profile restarts from the caller's setting at every frequency. Only a
                // mixed-profile signal changes it within the inner loop.
                sony_dvbt2_profile_t blindTuneProfile = pScanParam.t2Profile;
                while (!lastPLP)
                {
                    // Both the frequency and the search profile may differ between passes. A
                    // second pass at the same frequency uses the profile that was not found on the
                    // first.
                    result.tuneResult = BlindTune(pInteg, result.centerFreqKHz, pScanParam.bandwidth, blindTuneProfile, ref profileTuned);
                    switch (result.tuneResult)
                    {
                        case sony_result_t.SONY_RESULT_OK:
                            {
                                // A byte count can reach at most 255, so a 255-entry buffer holds
                                // every id the count can describe.
                                byte numPLPs = 0;
                                byte[] pPLPIds = new byte[255];
                                byte mixed = 0;

                                // These tune-parameter fields are written once per lock and stay
                                // unchanged for all PLP reports at this frequency. Only dataPlpId
                                // changes between reports.
                                result.dvbt2TuneParam.centerFreqKHz = result.centerFreqKHz;
                                result.dvbt2TuneParam.bandwidth = pScanParam.bandwidth;
                                result.dvbt2TuneParam.tuneInfo = sony_demod_dvbt2_tune_info_t.SONY_DEMOD_DVBT2_TUNE_INFO_OK;
                                result.dvbt2TuneParam.profile = profileTuned;

                                // Reads the list of data PLP ids and whether the frame mixes base
                                // and lite profiles.
                                ret = Scan_PrepareDataPLPLoop(pInteg, ref pPLPIds, ref numPLPs, ref mixed);
                                // HW_STATE here is reported as an unlock at this frequency rather
                                // than ending the sweep. The break only leaves the switch; it is
                                // lastPLP that ends the inner loop.
                                if (ret == sony_result_t.SONY_RESULT_ERROR_HW_STATE)
                                {
                                    result.tuneResult = sony_result_t.SONY_RESULT_ERROR_UNLOCK;
                                    callBack.Invoke(pInteg, result, pScanParam);
                                    lastPLP = true;
                                    break;
                                }
                                else if (ret != sony_result_t.SONY_RESULT_OK)
                                {
                                    pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 0);
                                    return sony_common.SONY_TRACE_RETURN(ret, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 785);
                                }

                                // The first listed PLP is reported without switching, reusing the
                                // lock BlindTune obtained.
                                result.dvbt2TuneParam.dataPlpId = pPLPIds[0];
                                callBack.Invoke(pInteg, result, pScanParam);

                                // Each further PLP is selected explicitly and given a fixed
                                // settling wait, then reported. No new lock check is made, so
                                // tuneResult in these reports is still BlindTune's OK.
                                for (byte plpIdx = 1; plpIdx < numPLPs; plpIdx++)
                                {
                                    ret = Scan_SwitchDataPLP(pInteg, mixed, pPLPIds[plpIdx], profileTuned);
                                    if (ret != sony_result_t.SONY_RESULT_OK)
                                    {
                                        pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 0);
                                        return sony_common.SONY_TRACE_RETURN(ret, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 800);
                                    }

                                    result.dvbt2TuneParam.dataPlpId = pPLPIds[plpIdx];

                                    callBack.Invoke(pInteg, result, pScanParam);
                                }

                                // if the profile to be searched is 'ANY', check if there is any other profile to be searched for.
                                if (blindTuneProfile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_ANY)
                                {
                                    if (Convert.ToBoolean(mixed))
                                    {
                                        // if Mixed profile, scan again with different profile.
                                        if (profileTuned == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE)
                                        {
                                            blindTuneProfile = sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE;
                                        }
                                        else if (profileTuned == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE)
                                        {
                                            blindTuneProfile = sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE;
                                        }
                                        else
                                        {
                                            // A mixed frame whose detected profile is neither base
                                            // nor lite ends the whole sweep here, with scan mode
                                            // switched off first.
                                            pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 0);
                                            return sony_common.SONY_TRACE_RETURN(ret, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 827);
                                        }
                                    }
                                    else
                                    {
                                        // Not Mixed profile, then stop searching with the current center frequency.
                                        lastPLP = true;
                                    }
                                }
                                else
                                {
                                    // one of the supposed profile found, then stop searching with current center frequency.
                                    lastPLP = true;
                                }

                                break;
                            }
                        // Nothing locked at this frequency. The callback receives the failure code
                        // in tuneResult, and the sweep continues with the next step.
                        case sony_result_t.SONY_RESULT_ERROR_UNLOCK:
                        case sony_result_t.SONY_RESULT_ERROR_TIMEOUT:
                            {
                                callBack.Invoke(pInteg, result, pScanParam);
                                lastPLP = true;
                                break;
                            }
                        // Any other blind-tune failure stops the sweep and returns that failure
                        // code, after switching scan mode off.
                        default:
                            {
                                pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 0);
                                return sony_common.SONY_TRACE_RETURN(result.tuneResult, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 859);
                            }
                    }

                }

                // The step is added only after every pass at the current frequency has finished.
                result.centerFreqKHz += pScanParam.stepFrequencyKHz;

                // Cancellation is also checked once per frequency here, in addition to the checks
                // inside the wait loops, so a cancel between frequencies stops the sweep before
                // the next tune.
                ret = pInteg.CheckCancellation();
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 0);
                    return sony_common.SONY_TRACE_RETURN(ret, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 871);
                }
            }

            // Normal completion. The result of switching scan mode off becomes the sweep's return
            // value.
            ret = pInteg.pDemod.terr_cable_SetScanMode(sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2, 0);
            return sony_common.SONY_TRACE_RETURN(ret, "Scan", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 878);
        }

        /// <summary>
        /// @brief Scans for a DVB-T or DVB-T2 signal from given frequency range.
        /// Every time sub function is executed, callBack->Invoke() is executed
        /// Therefore you will have to change Parameter for each Invoke()
        /// like this;
        /// integ_dvbt2_scan_callback_body_t()
        /// {
        ///     /// Write your program
        /// }
        /// 
        /// @param pInteg The integration layer instance.
        /// @param pScanParam Scanning parameters.
        /// @param callBack Callback to notify tuning result.
        /// 
        /// @return SONY_RESULT_OK if completing sweep without cancellation, value less than 0 otherwise.
        /// 
        /// @pre Sleep_T state or Active_UnLock state.
        /// 
        /// @post
        /// - end frequency in given range if not cancellled.
        /// - frequency when cancelled.
        /// - start frequency if tuning param's error is fatal error.
        /// - Sleep_T state or Active_UnLock if not cancelled.
        /// - Active_UnLock if cancelled.
        /// </summary>
        public static sony_result_t ScanAny(sony_integ_t pInteg, sony_integ_dvbt_t2_scan_param_t pScanParam, sony_integ_dvbt2.sony_integ_dvbt_t2_scan_callback_t callBack)
        {
            // Same sweep as Scan, but each frequency is blind-tuned for DVB-T, DVB-T2 or both
            // through BlindTuneAny. result.system is set for each report. As in Scan, every exit
            // after scan mode is switched on turns it off again first.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            sony_integ_dvbt_t2_scan_result_t result;

            result = default(sony_integ_dvbt_t2_scan_result_t);
            sony_common.SONY_TRACE_ENTER("ScanAny", "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 906);

            // A null integration object, callback or demod returns ERROR_ARG before anything else
            // is checked.
            if ((pInteg == null) || (callBack == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 910);
            }

            if ((pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_SLEEP_T_C) &&
                (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 916);
            }
            // Zeroed once per sweep. BlindTuneAny and BlindTune leave the counter alone while scan
            // mode is set.
            pInteg.cancel.counter = 0;

            // The range and step rules are the same as Scan's: start equal to end scans one
            // frequency, and a zero step is refused.
            if (pScanParam.endFrequencyKHz < pScanParam.startFrequencyKHz)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 925);
            }

            if (pScanParam.stepFrequencyKHz == 0)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 930);
            }

            switch (pScanParam.bandwidth)
            {
                case sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_5_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_6_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_7_MHZ:
                case sony_dtv_bandwidth_t.SONY_DTV_BW_8_MHZ:
                    break;
                default:
                    {
                        return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 938);
                    }
            }

            // Same 1.7 MHz rule as BlindTuneAny: it is refused here up front for DVBT or ANY,
            // rather than failing at every frequency.
            if ((pScanParam.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2) &&
                (pScanParam.bandwidth == sony_dtv_bandwidth_t.SONY_DTV_BW_1_7_MHZ))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 944);
            }

            result.centerFreqKHz = pScanParam.startFrequencyKHz;

            // Scan mode is switched on for the requested system, which may be ANY. Each exit
            // switches it off with the same system value.
            ret = pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 1);
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 954);
            }

            while (result.centerFreqKHz <= pScanParam.endFrequencyKHz)
            {
                // Both detected values are reset per frequency. systemTuned stays UNKNOWN until a
                // blind tune succeeds.
                sony_dtv_system_t systemTuned = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN; /*!< system detected in tuning. used in scanning */
                sony_dvbt2_profile_t profileTuned = sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_ANY; /*!< profile detected in tuning. used in scanning */

                bool lastPLP = false;
                // The search system restarts from the caller's value at every frequency. A mixed
                // DVB-T2 frame narrows it to DVBT2 for the extra pass.
                sony_dtv_system_t blindTuneSystem = pScanParam.system;
                sony_dvbt2_profile_t blindTuneProfile = pScanParam.t2Profile;
                while (!lastPLP)
                {
                    // On a first pass with ANY, this may lock DVB-T or DVB-T2, in the order set by
                    // the demod's blindTuneDvbt2First flag.
                    result.tuneResult = BlindTuneAny(pInteg, result.centerFreqKHz, pScanParam.bandwidth, blindTuneSystem, blindTuneProfile, ref systemTuned, ref profileTuned);
                    switch (result.tuneResult)
                    {
                        case sony_result_t.SONY_RESULT_OK:
                            {
                                result.system = systemTuned;

                                // A DVB-T lock is reported once with profile HP, and that
                                // frequency is finished.
                                if (systemTuned == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
                                {
                                    result.dvbtTuneParam.centerFreqKHz = result.centerFreqKHz;
                                    result.dvbtTuneParam.bandwidth = pScanParam.bandwidth;
                                    result.dvbtTuneParam.profile = sony_dvbt_profile_t.SONY_DVBT_PROFILE_HP;
                                    callBack.Invoke(pInteg, result, pScanParam);
                                    lastPLP = true; // no other PLPs for DVB-T
                                }
                                else if (systemTuned == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
                                {
                                    // The DVB-T2 branch follows the same PLP listing, reporting
                                    // and profile-switching steps as Scan.
                                    byte numPLPs = 0;
                                    byte[] pPLPIds = new byte[255];
                                    byte mixed = 0;

                                    result.dvbt2TuneParam.centerFreqKHz = result.centerFreqKHz;
                                    result.dvbt2TuneParam.bandwidth = pScanParam.bandwidth;
                                    result.dvbt2TuneParam.tuneInfo = sony_demod_dvbt2_tune_info_t.SONY_DEMOD_DVBT2_TUNE_INFO_OK;
                                    result.dvbt2TuneParam.profile = profileTuned;

                                    ret = Scan_PrepareDataPLPLoop(pInteg, ref pPLPIds, ref numPLPs, ref mixed);
                                    // result.system is reset to UNKNOWN together with the unlock
                                    // code, so the callback does not read a DVB-T2 report from a
                                    // frequency whose PLP list could not be read.
                                    if (ret == sony_result_t.SONY_RESULT_ERROR_HW_STATE)
                                    {
                                        result.system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
                                        result.tuneResult = sony_result_t.SONY_RESULT_ERROR_UNLOCK;
                                        callBack.Invoke(pInteg, result, pScanParam);
                                        lastPLP = true;
                                        break;
                                    }
                                    else if (ret != sony_result_t.SONY_RESULT_OK)
                                    {
                                        pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 0);
                                        return sony_common.SONY_TRACE_RETURN(ret, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1012);
                                    }

                                    result.dvbt2TuneParam.dataPlpId = pPLPIds[0];
                                    callBack.Invoke(pInteg, result, pScanParam);

                                    // Additional PLPs are switched to and reported as in Scan.
                                    // result.system stays DVBT2 and tuneResult stays OK for all of
                                    // them.
                                    for (byte plpIdx = 1; plpIdx < numPLPs; plpIdx++)
                                    {
                                        ret = Scan_SwitchDataPLP(pInteg, mixed, pPLPIds[plpIdx], profileTuned);
                                        if (ret != sony_result_t.SONY_RESULT_OK)
                                        {
                                            pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 0);
                                            return sony_common.SONY_TRACE_RETURN(ret, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1027);
                                        }

                                        result.dvbt2TuneParam.dataPlpId = pPLPIds[plpIdx];

                                        callBack.Invoke(pInteg, result, pScanParam);
                                    }

                                    // if the profile to be searched is 'ANY', check if there is any other profile to be searched for.
                                    if (blindTuneProfile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_ANY)
                                    {
                                        // On a mixed frame, the extra pass is restricted to DVB-T2
                                        // so it does not try DVB-T again at this frequency, and it
                                        // looks for whichever profile was not found first.
                                        if (Convert.ToBoolean(mixed))
                                        {
                                            // if Mixed profile, scan again with different profile.
                                            blindTuneSystem = sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2;
                                            if (profileTuned == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE)
                                            {
                                                blindTuneProfile = sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE;
                                            }
                                            else if (profileTuned == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE)
                                            {
                                                blindTuneProfile = sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE;
                                            }
                                            else
                                            {
                                                // A mixed frame with a detected profile other than
                                                // base or lite ends the sweep, as in Scan.
                                                pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 0);
                                                return sony_common.SONY_TRACE_RETURN(ret, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1056);
                                            }
                                        }
                                        else
                                        {
                                            // Not Mixed profile, then stop searching with the current center frequency.
                                            lastPLP = true;
                                        }
                                    }
                                    else
                                    {
                                        // one of the supposed profile found, then stop searching with current center frequency.
                                        lastPLP = true;
                                    }
                                }
                                break;
                            }
                        case sony_result_t.SONY_RESULT_ERROR_UNLOCK:
                        case sony_result_t.SONY_RESULT_ERROR_TIMEOUT:
                            {
                                // No lock for either system. The report carries UNKNOWN and the
                                // failure code, and the sweep goes on to the next step.
                                result.system = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;

                                callBack.Invoke(pInteg, result, pScanParam);
                                lastPLP = true;
                                break;
                            }
                        default:
                            {
                                pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 0);
                                return sony_common.SONY_TRACE_RETURN(result.tuneResult, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1089);
                            }
                    }
                }

                // Steps to the next frequency and checks for cancellation, as Scan does.
                result.centerFreqKHz += pScanParam.stepFrequencyKHz;

                ret = pInteg.CheckCancellation();
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 0);
                    return sony_common.SONY_TRACE_RETURN(ret, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1101);
                }
            }

            // Switches off scan mode for the same system value it was switched on for; that result
            // is what the sweep returns.
            ret = pInteg.pDemod.terr_cable_SetScanMode(pScanParam.system, 0);
            return sony_common.SONY_TRACE_RETURN(ret, "ScanAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1108);
        }

        #region Private Functions

        /// <summary>
        /// @brief Prepare DVB-T2 data PLP loop at scanning
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <param name="pPLPIds">PLP IDs buffer to be prepared.</param>
        /// <param name="pNumPLPs">The number of PLPs has been prepared.</param>
        /// <param name="pMixed">Demodulator is locked to mix profile or not</param>
        /// <returns>SONY_RESULT_OK if success, value less than 0 otherwise</returns>
        public static sony_result_t Scan_PrepareDataPLPLoop(sony_integ_t pInteg, ref byte[] pPLPIds, ref byte pNumPLPs, ref byte pMixed)
        {
            // Runs while the demod is locked during a scan. It fills the caller's id buffer and
            // count, then reads the OFDM information only to copy its mixed flag. If the OFDM read
            // fails, pMixed keeps its old value and the failure code is returned.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;

            // The id buffer must be supplied by the caller. Scan and ScanAny pass a new 255-entry
            // array for each lock.
            if ((pInteg == null) || (pPLPIds == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Scan_PrepareDataPLPLoop", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1136);
            }

            // Active state is required because the PLP list and OFDM information are read from a
            // locked demod.
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "Scan_PrepareDataPLPLoop", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1142);
            }

            // DataPLPs writes both the ids and their count through the ref parameters.
            ret = sony_demod_dvbt2_monitor.DataPLPs(pInteg.pDemod, ref pPLPIds, ref pNumPLPs);

            if (ret == sony_result_t.SONY_RESULT_OK)
            {
                sony_dvbt2_ofdm_t ofdm;

                ofdm = default(sony_dvbt2_ofdm_t);
                ret = sony_demod_dvbt2_monitor.Ofdm(pInteg.pDemod, ref ofdm);

                if (ret == sony_result_t.SONY_RESULT_OK)
                {
                    pMixed = ofdm.mixed;
                }
            }

            return sony_common.SONY_TRACE_RETURN(ret, "Scan_PrepareDataPLPLoop", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1159);
        }

        /// <summary>
        /// @brief Switch the PLP ID while loop at scanning
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <param name="mixed">The demodulator whether locked to mix profile or not</param>
        /// <param name="plpId">The PLP ID to switch to</param>
        /// <param name="profile">The profile detected by last lock</param>
        /// <returns>SONY_RESULT_OK if success, value less than 0 otherwise</returns>
        public static sony_result_t Scan_SwitchDataPLP(sony_integ_t pInteg, byte mixed, byte plpId, sony_dvbt2_profile_t profile)
        {
            // Switches the demod to another data PLP of the current signal, then waits a fixed
            // time instead of polling for lock. The wait can be cut short only by cancellation or
            // a stopwatch failure.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            ushort waitTime = 0;

            if (pInteg == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1184);
            }

            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1190);
            }

            // Passing 0 with an explicit id selects that PLP, as in Tune.
            ret = sony_demod_dvbt2.SetPLPConfig(pInteg.pDemod, 0, plpId);

            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1197);
            }

            // wait more for mixed case
            if ((profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE) && (Convert.ToBoolean(mixed)))
            {
                // These waits are in milliseconds, measured against the stopwatch. Mixed frames
                // get longer waits: 510 ms when base was detected, 1260 ms for lite, and 260 ms
                // when the frame is not mixed.
                waitTime = 510;
            }
            else if ((profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE) && (Convert.ToBoolean(mixed)))
            {
                waitTime = 1260;
            }
            else
            {
                waitTime = 260;
            }

            sony_stopwatch_t timer = new sony_stopwatch_t();

            ret = timer.start();
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1218);
            }

            // Example: a 260 ms wait polls roughly every 10 ms, about 26 times, checking
            // cancellation on each pass, and returns OK once elapsed reaches 260.
            do
            {
                ret = pInteg.CheckCancellation();
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1229);
                }

                uint elapsed = 0;
                ret = timer.elapsed(out elapsed);

                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1235);
                }

                if (elapsed >= waitTime)
                {
                    // The normal exit: the settling time has passed. ret here is the OK from the
                    // stopwatch read.
                    return sony_common.SONY_TRACE_RETURN(ret, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1252);
                }

                ret = timer.sleep(SONY_DVBT2_WAIT_LOCK_INTERVAL);

            } while (ret == sony_result_t.SONY_RESULT_OK);

            // Reached only when a stopwatch sleep fails. That failure code is returned.
            return sony_common.SONY_TRACE_RETURN(ret, "Scan_SwitchDataPLP", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1247);
        }

        /// <summary>
        /// @brief Wait for TS lock.
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <param name="profile">Profiles to wait for</param>
        /// <returns>SONY_RESULT_OK if success, value less than 0 otherwise</returns>
        public static sony_result_t WaitTSLock(sony_integ_t pInteg, sony_dvbt2_profile_t profile)
        {
            // Polls TS lock until LOCKED, an explicit UNLOCKED, cancellation or the profile's
            // timeout. The limit is 1500 ms for base and 2300 ms for lite; PROFILE_ANY is rejected
            // with ERROR_ARG.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            sony_demod_lock_result_t @lock = sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_NOTDETECT;
            ushort waitTime = 0;

            sony_stopwatch_t timer;
            bool waitStatus = true;
            uint elapsed = 0;

            sony_common.SONY_TRACE_ENTER("WaitTSLock", "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1273);
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1277);
            }

            // TS lock is only meaningful on an active demod, so any other state returns SW_STATE.
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1283);
            }

            timer = new sony_stopwatch_t();

            // The clock starts before the profile check, so the time spent validating the profile
            // counts toward the wait.
            ret = timer.start();
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1291);
            }

            if (profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE)
            {
                waitTime = SONY_DVBT2_BASE_WAIT_TS_LOCK;
            }
            else if (profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE)
            {
                waitTime = SONY_DVBT2_LITE_WAIT_TS_LOCK;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1304);
            }

            // Elapsed time is read before each lock check. Once the deadline passes, one more
            // check is still made, so a lock reached right at the limit is reported as OK rather
            // than as a timeout.
            while (true)
            {
                ret = timer.elapsed(out elapsed);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1312);
                }
                
                if (elapsed >= waitTime)
                {
                    waitStatus = false;
                }

                ret = sony_demod_dvbt2.CheckTSLock(pInteg.pDemod, ref @lock);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1323);
                }

                switch (@lock)
                {
                    // LOCKED returns OK at once.
                    case sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_LOCKED:
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1329);
                        }
                    // UNLOCKED means the demod has given up on this signal, so the loop returns
                    // ERROR_UNLOCK without waiting for the timeout.
                    case sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_UNLOCKED:
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_UNLOCK, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1332);
                        }
                    // Every other lock result keeps the loop going. Cancellation is checked first,
                    // then the timeout, and only after both does the loop sleep 10 ms before
                    // trying again.
                    default:
                        {
                            ret = pInteg.CheckCancellation();
                            if (ret != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(ret, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1343);
                            }

                            // The timeout is acted on only here, after a not-yet-locked answer,
                            // matching the final-check order described above.
                            if (!waitStatus)
                            {
                                ret = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                                return sony_common.SONY_TRACE_RETURN(ret, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1361);
                            }

                            ret = timer.sleep(SONY_DVBT2_WAIT_LOCK_INTERVAL);

                            if (ret != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(ret, "WaitTSLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1351);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// @brief Monitors the RF input level.
        /// 
        /// This API uses the sony_tuner_terr_cable_t::ReadRFLevel function
        /// if it is implemented by the tuner driver.  Otherwise, if the tuner
        /// driver implements the sony_tuner_terr_cable_t::CalcRFLevelFromAGC function,
        /// the API calculates the RF level from the demodulator IF AGC output.
        /// 
        /// Either the sony_tuner_terr_cable_t::ReadRFLevel or
        /// sony_tuner_terr_cable_t::CalcRFLevelFromAGC function must be implemented by the
        /// tuner driver.
        /// 
        /// @param pInteg The integration layer instance.
        /// @param pRFLeveldB This is set to the RF level in units of 0.001dB.
        /// 
        /// @return SONY_RESULT_OK if successful, value less than 0 otherwise.
        /// 
        /// @see sony_tuner_terr_cable_t::ReadRFLevel
        /// @see sony_tuner_terr_cable_t::CalcRFLevelFromAGC
        /// @see sony_demod_dvbt2_monitor_IFAGCOut
        /// </summary>
        public static sony_result_t monitor_RFLevel(sony_integ_t pInteg, ref int pRFLeveldB)
        {
            // Gets the RF level in 0.001 dB units. It prefers the tuner's direct reading;
            // otherwise it converts the demod's IF AGC output through the tuner's formula. With
            // neither available it returns NOSUPPORT.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("monitor_RFLevel", "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1379);
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1383);
            }
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1389);
            }
            // The demod must be active and in DVB-T2. DVB-T callers go through monitor_RFLevelAny,
            // which routes them to the DVB-T integration instead.
            if (pInteg.pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1395);
            }
            // Without a tuner driver there is no source for the level, so NOSUPPORT is returned
            // rather than an argument error.
            if (pInteg.pTunerTerrCable == null)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1400);
            }

            // A direct tuner reading takes priority even when AGC conversion is also available.
            if (pInteg.pTunerTerrCable.ReadRFLevelImplemented())
            {
                ret = pInteg.pTunerTerrCable.ReadRFLevel(ref pRFLeveldB);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1417);
                }
            }
            else if (pInteg.pTunerTerrCable.CalcRFLevelFromAGCImplemented())
            {
                uint ifAGCOut = 0;
                // The AGC value is read from the DVB-T2 demod monitor and then passed to the
                // tuner's conversion.
                ret = sony_demod_dvbt2_monitor.IFAGCOut(pInteg.pDemod, ref ifAGCOut);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1436);
                }

                // A tuner that reports the conversion as implemented but throws
                // NotImplementedException still yields NOSUPPORT instead of an unhandled
                // exception.
                try
                {
                    ret = pInteg.pTunerTerrCable.CalcRFLevelFromAGC(ifAGCOut, ref pRFLeveldB);
                    if (ret != sony_result_t.SONY_RESULT_OK)
                    {
                        return sony_common.SONY_TRACE_RETURN(ret, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1443);
                    }
                }
                catch (NotImplementedException)
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1448);
                }
            }
            else
            {
                // Neither reading method is implemented by this tuner driver.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_NOSUPPORT, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1453);
            }


            return sony_common.SONY_TRACE_RETURN(ret, "monitor_RFLevel", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1456);
        }

        /// <summary>
        /// @brief Monitors the RF input level for either DVBT2 or DVBT according to the system type
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <param name="pRFLeveldB">This is set to the RF level in units of 0.001dB.</param>
        /// <returns>SONY_RESULT_OK if successful, value less than 0 otherwise.</returns>
        public static sony_result_t monitor_RFLevelAny(sony_integ_t pInteg, ref int pRFLeveldB)
        {
            // Dispatches on the demod's current system, so callers do not need to know which
            // system locked.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;

            sony_common.SONY_TRACE_ENTER("monitor_RFLevelAny", "monitor_RFLevelAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1473);
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "monitor_RFLevelAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1477);
            }
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitor_RFLevelAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1483);
            }

            // DVB-T goes to the DVB-T integration's RF monitor and DVB-T2 to the method above. Any
            // other system returns SW_STATE.
            if (pInteg.pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
            {
                ret = sony_integ_dvbt.monitor_RFLevel(pInteg, ref pRFLeveldB);
            }
            else if (pInteg.pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
            {
                ret = monitor_RFLevel(pInteg, ref pRFLeveldB);
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitor_RFLevelAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1497);
            }
            return sony_common.SONY_TRACE_RETURN(ret, "monitor_RFLevelAny", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1500);
        }

        /// <summary>
        /// @brief Monitors the signal strength indicator for DVBT2
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <param name="pSSI">Indicated SSI in %.</param>
        /// <returns>SONY_RESULT_OK if successful, value less than 0 otherwise.</returns>
        public static sony_result_t monitor_SSI(sony_integ_t pInteg, ref byte pSSI)
        {
            // Signal strength as a percentage. It subtracts a minimum input level chosen by the
            // locked data PLP's constellation and code rate from the measured RF level, then maps
            // the margin piecewise onto 0 to 100.
            int rfLevel = 0;
            sony_dvbt2_plp_constell_t constell = sony_dvbt2_plp_constell_t.SONY_DVBT2_CONSTELL_UNKNOWN;
            sony_dvbt2_plp_code_rate_t coderate = sony_dvbt2_plp_code_rate_t.SONY_DVBT2_PLP_CR_UNKNOWN;
            int rfLeveldBm = 0;
            int ssi = 0;
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            // Minimum input levels in 0.001 dB units, the same units monitor_RFLevel returns. The
            // row is chosen by the constellation and the column by the code rate.
            int[,] MinimumInputLevel = new int[4, 8] {
                {-96000,  -95000,  -94000,   -93000,   -92000,   -92000,     -98000,    -97000},
                {-91000,  -89000,  -88000,   -87000,   -86000,   -86000,     -93000,    -92000},
                {-86000,  -85000,  -83000,   -82000,   -81000,   -80000,     -89000,    -88000},
                {-82000,  -80000,  -78000,   -76000,   -75000,   -74000,     -86000,    -84000},
                            };

            sony_common.SONY_TRACE_ENTER("monitor_SSI", "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1531);
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1535);
            }
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1541);
            }
            // SSI is only defined for a DVB-T2 lock, so any other system returns SW_STATE.
            if (pInteg.pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1547);
            }

            // Monitor RF level in Db;
            ret = monitor_RFLevel(pInteg, ref rfLevel);
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1554);
            }

            // Monitor constellation and code rate of acquired PLP
            ret = sony_demod_dvbt2_monitor.QAM(pInteg.pDemod, sony_dvbt2_plp_btype_t.SONY_DVBT2_PLP_DATA, ref constell);
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1561);
            }

            ret = sony_demod_dvbt2_monitor.CodeRate(pInteg.pDemod, sony_dvbt2_plp_btype_t.SONY_DVBT2_PLP_DATA, ref coderate);
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1568);
            }

            // Check whether the coderate and constellation is valid
            if ((coderate > sony_dvbt2_plp_code_rate_t.SONY_DVBT2_PLP_CR_2_5) ||
               (constell > sony_dvbt2_plp_constell_t.SONY_DVBT2_MOD_256QAM))
            {
                // The range check keeps the enum casts below from indexing past the last listed
                // constellation or code rate. Out-of-range values return ERROR_OTHER instead.
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_OTHER, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1574);
            }

            // Margin above the minimum, in 0.001 dB. Example: an RF level of -70000 with a minimum
            // of -85000 gives a margin of 15000.
            rfLeveldBm = rfLevel - MinimumInputLevel[(int)constell, (int)coderate];    /* Calculate RF level [dBm]-[dBm min] */
            /* Convert Input dB to % ([validInput]dB 100%[0%]) */
            if (rfLeveldBm < -15000)
            {
                // A margin 15 dB or more below the minimum reads as 0 %.
                ssi = 0;
            }
            else if (rfLeveldBm < 0)
            {
                // Between -15 dB and 0, the scale rises from 0 to 10 %; the +1500 before dividing
                // by 3000 rounds to the nearest value. Example: -6000 gives (9000 * 2 + 1500) /
                // 3000 = 6.
                ssi = ((rfLeveldBm + 15000) * 2 + 1500) / 3000;
            }
            else if (rfLeveldBm < 20000)
            {
                // From 0 to 20 dB the scale runs from 10 to 90 %, at 4 % per dB. Example: 15000
                // gives (60000 + 500) / 1000 + 10 = 70.
                ssi = ((rfLeveldBm) * 4 + 500) / 1000 + 10;
            }
            else if (rfLeveldBm < 35000)
            {
                // From 20 to 35 dB the scale runs from 90 to 100 %. Example: 25000 gives (10000 +
                // 1500) / 3000 + 90 = 93, and 34999 gives 100.
                ssi = ((rfLeveldBm - 20000) * 2 + 1500) / 3000 + 90;
            }
            else
            {
                // A margin of 35 dB or more reads as 100 %.
                ssi = 100;
            }
            // The branches above already stay within 0 to 100. The cap keeps the byte cast in
            // range if the breakpoints are ever changed.
            pSSI = ssi > 100 ? (byte)100 : (byte)ssi;  // Cap the output to 100 (SSI shouldn't exceeds over 100%)
                        
            return sony_common.SONY_TRACE_RETURN(ret, "monitor_SSI", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1615);
        }

        /// <summary>
        /// @brief Wait for demod lock
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <param name="profile">Profiles to wait for</param>
        private static sony_result_t WaitDemodLock(sony_integ_t pInteg, sony_dvbt2_profile_t profile)
        {
            // Polls demod lock until LOCKED, an explicit UNLOCKED, cancellation or the time limit.
            // Base allows 3500 ms, while lite and ANY both allow 5000 ms, so blind searches for
            // either profile get the longer limit.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            sony_demod_lock_result_t @lock = sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_NOTDETECT;
            ushort waitTime = 0;

            sony_stopwatch_t timer;
            bool waitStatus = true;
            uint elapsed = 0;

            sony_common.SONY_TRACE_ENTER("WaitDemodLock", "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1633);
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1637);
            }
            // Both Tune and BlindTune call this right after TuneEnd, which must leave the demod in
            // the active state or this returns SW_STATE.
            if (pInteg.pDemod.state != sony_demod_state_t.SONY_DEMOD_STATE_ACTIVE_T_C)
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1643);
            }

            timer = new sony_stopwatch_t();

            ret = timer.start();
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1651);
            }

            // Determine the wait times by the profile
            if (profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_BASE)
            {
                // Any profile value other than base, lite or ANY is refused with SW_STATE before
                // polling begins.
                waitTime = SONY_DVBT2_BASE_WAIT_DEMOD_LOCK;
            }
            else if ((profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_LITE) || (profile == sony_dvbt2_profile_t.SONY_DVBT2_PROFILE_ANY))
            {
                waitTime = SONY_DVBT2_LITE_WAIT_DEMOD_LOCK;
            }
            else
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_SW_STATE, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1664);
            }

            // Same order as WaitTSLock: time is read first and the lock is checked after. Example:
            // a base-profile wait makes roughly 350 polls 10 ms apart and checks one last time
            // after 3500 ms before returning ERROR_TIMEOUT.
            while (true)
            {
                ret = timer.elapsed(out elapsed);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1672);
                }
                if (elapsed >= waitTime)
                {
                    waitStatus = false;
                }

                ret = sony_demod_dvbt2.CheckDemodLock(pInteg.pDemod, ref @lock);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1683);
                }

                switch (@lock)
                {
                    case sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_LOCKED:
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1689);
                        }
                    // An explicit UNLOCKED ends the wait at once. BlindTune passes this on as
                    // ERROR_UNLOCK, and the scans then move to the next frequency.
                    case sony_demod_lock_result_t.SONY_DEMOD_LOCK_RESULT_UNLOCKED:
                        {
                            return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_UNLOCK, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1692);
                        }
                    default:
                        {
                            // Any other lock result counts as 'not yet'. Cancellation is checked
                            // before the timeout, so a cancel takes priority over a simultaneous
                            // timeout.
                            ret = pInteg.CheckCancellation();
                            if (ret != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(ret, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1703);
                            }
                            if (!waitStatus)
                            {
                                ret = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                                return sony_common.SONY_TRACE_RETURN(ret, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1721);
                            }

                            ret = timer.sleep(SONY_DVBT2_WAIT_LOCK_INTERVAL);

                            if (ret != sony_result_t.SONY_RESULT_OK)
                            {
                                return sony_common.SONY_TRACE_RETURN(ret, "WaitDemodLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1711);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// @brief Wait for L1Post Lock
        /// </summary>
        /// <param name="pInteg">The integration layer instance.</param>
        /// <returns>SONY_RESULT_OK if success, value less than 0 otherwise</returns>
        private static sony_result_t WaitL1PostLock(sony_integ_t pInteg)
        {
            // Waits up to 300 ms for the demod to report valid L1-post information. Unlike the
            // other waits it does not check the demod state, and it is called only after a
            // successful demod lock.
            sony_result_t ret = sony_result_t.SONY_RESULT_OK;
            sony_stopwatch_t timer;
            bool waitStatus = true;
            uint elapsed = 0;
            byte lockValid = 0;

            sony_common.SONY_TRACE_ENTER("WaitL1PostLock", "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1738);
            if ((pInteg == null) || (pInteg.pDemod == null))
            {
                return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_ERROR_ARG, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1742);
            }

            timer = new sony_stopwatch_t();

            ret = timer.start();
            if (ret != sony_result_t.SONY_RESULT_OK)
            {
                return sony_common.SONY_TRACE_RETURN(ret, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1749);
            }

            do
            {
                ret = timer.elapsed(out elapsed);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1757);
                }

                // Example: if L1-post becomes valid 120 ms after the start, the poll about 12
                // sleeps in returns OK. Past 300 ms, one last check runs before ERROR_TIMEOUT is
                // returned.
                if (elapsed >= SONY_DVBT2_L1POST_TIMEOUT)
                {
                    waitStatus = false;
                }

                ret = sony_demod_dvbt2.CheckL1PostValid(pInteg.pDemod, ref lockValid);
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1769);
                }

                // Any nonzero lockValid counts as valid.
                if (Convert.ToBoolean(lockValid))
                {
                    return sony_common.SONY_TRACE_RETURN(sony_result_t.SONY_RESULT_OK, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1775);
                }

                // Cancellation is checked on each pass after a not-yet-valid answer, so a scan
                // cancelled during this wait stops within one poll.
                ret = pInteg.CheckCancellation();
                if (ret != sony_result_t.SONY_RESULT_OK)
                {
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1782);
                }

                if (!waitStatus)
                {
                    ret = sony_result_t.SONY_RESULT_ERROR_TIMEOUT;
                    return sony_common.SONY_TRACE_RETURN(ret, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1800);
                }

                ret = timer.sleep(SONY_DVBT2_WAIT_LOCK_INTERVAL);

            } while (ret == sony_result_t.SONY_RESULT_OK);

            // Reached only when a stopwatch sleep fails. That code is returned.
            return sony_common.SONY_TRACE_RETURN(ret, "WaitL1PostLock", "c:\\BuildAgent\\work\\daa6b2763356fda2\\velnotra\\Devices\\Dtu238\\Tuner\\dvb_terr\\sony_integ_dvbt2.cs", 1790);
        }

        #endregion Private Functions
        #endregion Function Definitions
    }
}
