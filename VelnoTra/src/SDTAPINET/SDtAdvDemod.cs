/*
 * Runs background measurements of constellation points and channel impulse responses on a
 * demodulator reached through an attached SDtInpChannel, and hands each result to a registered
 * callback. OpenStream and CloseStream keep a shared list of stream selections, and SetRxControl
 * turns the workers on or off. Each measurement type gets its own worker thread, periodic timer,
 * event and lock, all indexed by the MeasurementType value. The timer's Tick sets a Send signal,
 * and the worker then delivers what it has gathered. DeactivateMeasurements sets Quit, and the
 * worker then ends. Workers take the demodulator's I2C lock around hardware reads and record this
 * in m_I2CLock so that a forced stop can release it.
 */
using DTAPINET;
using VelnoTra.Devices.Dtu238;
using VelnoTra.Devices.Dtu238.dvb_cable;
using VelnoTra.Devices.Dtu238.dvb_terr;
using VelnoTra.Devices.Dtu238.isdb_terr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SDTAPINET
{
    public class SDtAdvDemod
    {
        /// <summary>
        /// Current command for each worker, indexed by MeasurementType (0 constellation, 1 impulse
        /// response). It is read and written only while holding the matching m_ThreadLock entry.
        /// </summary>
        private SDtAdvDemod.processSignal_t[] m_Signal = new SDtAdvDemod.processSignal_t[2];
        /// <summary>
        /// One lock per measurement type. It guards m_Signal and is held by the constellation
        /// worker during each batch of hardware reads, so Tick and DeactivateMeasurements wait for
        /// a batch to finish.
        /// </summary>
        private readonly object[] m_ThreadLock = new object[2]
        {
          new object(),
          new object()
        };
        /// <summary>
        /// Per-type guard that lets Tick skip a timer callback while a previous callback for the
        /// same type is still running.
        /// </summary>
        private readonly object[] m_TimerLock = new object[2]
        {
          new object(),
          new object()
        };
        /// <summary>
        /// Auto-reset events that wake a worker once per Set. A Set that arrives while the worker
        /// is busy stays pending until the worker's next WaitOne, which then returns at once.
        /// </summary>
        private EventWaitHandle[] m_Go = new EventWaitHandle[2]
        {
          (EventWaitHandle) new AutoResetEvent(false),
          (EventWaitHandle) new AutoResetEvent(false)
        };
        /// <summary>
        /// Worker thread per measurement type. It is replaced on each activation and is null before
        /// the first one.
        /// </summary>
        private Thread[] m_Thread = new Thread[2];
        /// <summary>
        /// Periodic timer per type that drives Tick. It is null while measurements of that type are
        /// inactive.
        /// </summary>
        private Timer[] m_Timer = new Timer[2];
        /// <summary>
        /// Source of the demodulator handle. It stays null until SetInput succeeds, and IsAttached
        /// reports false until then.
        /// </summary>
        private SDtInpChannel m_base;
        private DtAdvDemod.DtWriteMeasFunc m_measurementCallback;
        /// <summary>
        /// Receive control state: 0 means workers are stopped, 1 means workers run for every type
        /// that has an open stream.
        /// </summary>
        private int m_RxControl;
        /// <summary>
        /// True while a worker holds the demodulator I2C lock. DeactivateMeasurements reads it
        /// after aborting a thread so that the bus is not left locked.
        /// </summary>
        private bool m_I2CLock;
        /// <summary>
        /// Per-stream carrier cursor keyed by stream Id. OpenStream adds an entry for each
        /// constellation stream, and CloseStream removes it.
        /// </summary>
        private Dictionary<int, ushort> StreamCarrierDict = new Dictionary<int, ushort>();
        private Random random = new Random();
        /// <summary>
        /// Open stream selections, shared between the API methods and the worker threads. The
        /// workers read it through ToList snapshots.
        /// </summary>
        private List<DtStreamSelPars> m_streamSelPars = new List<DtStreamSelPars>();
        /// <summary>
        /// Carrier cursor GetNextCarrier uses for Ids that have no entry in StreamCarrierDict.
        /// </summary>
        private ushort NextCarrier;

        public SDtAdvDemod()
        {
            this.m_base = (SDtInpChannel)null;
        }

        /// <summary>
        /// A null channel is rejected and leaves any earlier input in place.
        /// </summary>
        public DTAPI_RESULT SetInput(SDtInpChannel rDtDvc)
        {
            DTAPI_RESULT dtapiResult = DTAPI_RESULT.DTAPI_E_INVALID_ARG;
            if (rDtDvc != null)
            {
                this.m_base = rDtDvc;
                dtapiResult = DTAPI_RESULT.DTAPI_OK;
            }
            return dtapiResult;
        }

        /// <summary>
        /// Searches from the end so that RemoveAt does not shift entries still to be visited. Ids
        /// are unique because OpenStream rejects duplicates, so at most one entry matches. An
        /// unknown Id gives DTAPI_E_CLOSED.
        /// </summary>
        public DTAPI_RESULT CloseStream(int Id)
        {
            int period = 0;
            for (int index = this.m_streamSelPars.Count - 1; index >= 0; --index)
            {
                DtStreamSelPars streamSelPar = this.m_streamSelPars[index];
                if (streamSelPar.m_Id == Id)
                {
                    // The entry must be removed before the period is recomputed. A period of 0
                    // afterwards means the last stream of that type is gone, so its worker and
                    // timer are stopped; otherwise they keep running for the streams that remain.
                    this.m_streamSelPars.RemoveAt(index);
                    switch (streamSelPar.m_StreamType)
                    {
                        case DtStreamType.DTAPI_TS_CONSTEL:
                            period = this.GetConstellationPeriod();
                            if (period == 0)
                                this.DeactivateMeasurements(MeasurementType.Constellation);
                            this.StreamCarrierDict.Remove(Id);
                            break;
                        case DtStreamType.DTAPI_TS_IMPRESP:
                            period = this.GetImpulseResponsePeriod();
                            if (period == 0)
                                this.DeactivateMeasurements(MeasurementType.ImpulseResponse);
                            break;
                    }
                    return DTAPI_RESULT.DTAPI_OK;
                }
            }
            return DTAPI_RESULT.DTAPI_E_CLOSED;
        }

        /// <summary>
        /// Same as SetRxControl(0): both workers stop, but the open streams are kept, so
        /// SetRxControl(1) later restarts measuring them.
        /// </summary>
        public DTAPI_RESULT Detach()
        {
            return this.SetRxControl(0);
        }

        public int GetRxControl()
        {
            return this.m_RxControl;
        }

        public bool IsAttached()
        {
            if (this.m_base != null)
                return this.m_base.IsAttached();
            return false;
        }

        /// <summary>
        /// Fails with DTAPI_E_NO_INIT when not attached and with DTAPI_E_IN_USE when the Id is
        /// already open with any stream type. All streams of one type must share the same period
        /// because a single timer serves them. For example, with a constellation stream open at
        /// period 100, a second one asking for 200 is rejected, while one asking for 100 is
        /// accepted.
        /// </summary>
        public DTAPI_RESULT OpenStream(DtStreamSelPars StreamSel)
        {
            if (!this.IsAttached())
                return DTAPI_RESULT.DTAPI_E_NO_INIT;
            foreach (DtStreamSelPars streamSelPars in this.m_streamSelPars)
            {
                if (streamSelPars.m_Id == StreamSel.m_Id)
                    return DTAPI_RESULT.DTAPI_E_IN_USE;
            }
            int period = 0;
            switch (StreamSel.m_StreamType)
            {
                case DtStreamType.DTAPI_TS_CONSTEL:
                    // Minimum periods are 10 for constellation and 50 for impulse response; the
                    // timer uses the same value in milliseconds.
                    if (StreamSel.m_Constel.m_Period < 10)
                        return DTAPI_RESULT.DTAPI_E_INVALID_ARG;
                    period = this.GetConstellationPeriod();
                    if (period > 0 && period != (int)StreamSel.m_Constel.m_Period)
                        return DTAPI_RESULT.DTAPI_E_INVALID_ARG;
                    // Seeds the carrier cursor before the stream is added. Because duplicates were
                    // rejected above, Add does not see an existing key here.
                    this.StreamCarrierDict.Add(StreamSel.m_Id, (ushort)0);
                    // This is the first stream of its type and receiving is on. The stream is
                    // added before activation because ActivateMeasurements reads the period from
                    // m_streamSelPars and would find 0 and start nothing otherwise.
                    if (period == 0 && this.GetRxControl() == 1)
                    {
                        this.m_streamSelPars.Add(StreamSel);
                        this.ActivateMeasurements(MeasurementType.Constellation);
                        return DTAPI_RESULT.DTAPI_OK;
                    }
                    break;
                case DtStreamType.DTAPI_TS_IMPRESP:
                    if (StreamSel.m_ImpResp.m_Period < 50)
                        return DTAPI_RESULT.DTAPI_E_INVALID_ARG;
                    period = this.GetImpulseResponsePeriod();
                    if (period > 0 && period != (int)StreamSel.m_ImpResp.m_Period)
                        return DTAPI_RESULT.DTAPI_E_INVALID_ARG;
                    if (period == 0 && this.GetRxControl() == 1)
                    {
                        this.m_streamSelPars.Add(StreamSel);
                        this.ActivateMeasurements(MeasurementType.ImpulseResponse);
                        return DTAPI_RESULT.DTAPI_OK;
                    }
                    break;
                default:
                    return DTAPI_RESULT.DTAPI_E_INVALID_ARG;
            }
            // A later stream of an already running type, or any stream while RxControl is 0, is
            // only recorded. A running worker picks it up on its next pass, and SetRxControl(1)
            // starts the worker for it.
            this.m_streamSelPars.Add(StreamSel);
            return DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// Passing null clears the callback. The workers then still gather data but deliver
        /// nothing.
        /// </summary>
        public DTAPI_RESULT RegisterCallback(DtAdvDemod.DtWriteMeasFunc rCallback)
        {
            if (rCallback == null)
                this.m_measurementCallback = (DtAdvDemod.DtWriteMeasFunc)null;
            else
                this.m_measurementCallback = rCallback;
            return DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// Setting the current value again is a no-op. Values other than 0 and 1 give
        /// DTAPI_E_INVALID_ARG without changing state.
        /// </summary>
        public DTAPI_RESULT SetRxControl(int RxControl)
        {
            if (this.GetRxControl() == RxControl)
                return DTAPI_RESULT.DTAPI_OK;
            switch (RxControl)
            {
                case 0:
                    this.m_RxControl = RxControl;
                    this.DeactivateMeasurements(MeasurementType.Constellation);
                    this.DeactivateMeasurements(MeasurementType.ImpulseResponse);
                    return DTAPI_RESULT.DTAPI_OK;
                case 1:
                    // The state is stored before activation, and activation only happens for types
                    // with at least one open stream.
                    this.m_RxControl = RxControl;
                    if (this.GetConstellationPeriod() > 0)
                        this.ActivateMeasurements(MeasurementType.Constellation);
                    if (this.GetImpulseResponsePeriod() > 0)
                        this.ActivateMeasurements(MeasurementType.ImpulseResponse);
                    return DTAPI_RESULT.DTAPI_OK;
                default:
                    return DTAPI_RESULT.DTAPI_E_INVALID_ARG;
            }
        }

        /// <summary>
        /// Reads DVB-T MER straight from the demodulator and returns 0 when the read fails. It uses
        /// m_base without a null check, so SetInput must have been called first.
        /// </summary>
        public int GetDvbTMer()
        {
            sony_demod_t pDemod = this.m_base.m_integ.pDemod;
            int pMer = 0;
            return sony_demod_dvbt_adv_monitor.MER(pDemod, ref pMer) == sony_result_t.SONY_RESULT_OK ? pMer : 0;
        }

        /// <summary>
        /// Restarts the worker for one type: it stops any existing worker and timer, starts a new
        /// thread, sets Work and wakes it, then starts a timer whose due time and interval both
        /// equal the stream period. Returns false when detached, for other types, or when no stream
        /// of the type is open.
        /// </summary>
        private bool ActivateMeasurements(MeasurementType type)
        {
            if (!this.IsAttached())
                return false;
            if (type != MeasurementType.Constellation && type != MeasurementType.ImpulseResponse)
                return false;
            int index = (int)type;
            // Stopping first guarantees at most one worker and one timer per type.
            this.DeactivateMeasurements(type);
            int period = this.GetPeriod(type);
            if (period == 0)
                return false;
            if (type == MeasurementType.Constellation)
            {
                this.m_Thread[index] = new Thread(new ThreadStart(this.GetConstellationPoints));
                this.m_Thread[index].Name = "Constellation worker thread";
            }
            else
            {
                this.m_Thread[index] = new Thread(new ThreadStart(this.GetImpulseResponseData));
                this.m_Thread[index].Name = "Impulse response worker thread";
            }
            // The worker first blocks on m_Go, so m_Signal is set to Work before the event is
            // raised. After waking, the worker sees Work and starts collecting.
            this.m_Thread[index].Start();
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this.m_ThreadLock[index], ref lockTaken);
                this.m_Signal[index] = SDtAdvDemod.processSignal_t.Work;
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this.m_ThreadLock[index]);
            }
            this.m_Go[index].Set();
            // The MeasurementType is passed as the timer state so that Tick knows which worker to
            // signal.
            this.m_Timer[index] = new Timer(new TimerCallback(this.Tick), (object)type, period, period);
            return true;
        }

        /// <summary>
        /// Disposing the timer first stops new Send signals. A live worker is then told to Quit and
        /// given one second to exit. If its lock cannot be taken within 500 ms (the constellation
        /// worker holds it during hardware reads) or the join times out, the thread is aborted and
        /// any I2C lock it held is released.
        /// </summary>
        private void DeactivateMeasurements(MeasurementType type)
        {
            int index = (int)type;
            if (this.m_Timer[index] != null)
            {
                this.m_Timer[index].Dispose();
                this.m_Timer[index] = (Timer)null;
            }
            if (this.m_Thread[index] == null || !this.m_Thread[index].IsAlive)
                return;
            if (Monitor.TryEnter(this.m_ThreadLock[index], 500))
            {
                try
                {
                    this.m_Signal[index] = SDtAdvDemod.processSignal_t.Quit;
                    this.m_Go[index].Set();
                }
                finally
                {
                    Monitor.Exit(this.m_ThreadLock[index]);
                }
            }
            else
            {
                this.m_Thread[index].Abort();
                if (!this.m_I2CLock)
                    return;
                this.I2CUnlock();
                return;
            }
            if (this.m_Thread[index].Join(1000))
                return;
            this.m_Thread[index].Abort();
            if (!this.m_I2CLock)
                return;
            this.I2CUnlock();
        }

        /// <summary>
        /// Timer callback. It asks the worker to deliver its current results by setting Send and
        /// raising the event. Overlapping callbacks for the same type return at once through the
        /// TryEnter on m_TimerLock.
        /// </summary>
        private void Tick(object data)
        {
            MeasurementType measurementType = (MeasurementType)data;
            int index = (int)measurementType;
            if (!Monitor.TryEnter(this.m_TimerLock[index]))
                return;
            try
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this.m_ThreadLock[index], ref lockTaken);
                    this.m_Signal[index] = SDtAdvDemod.processSignal_t.Send;
                    this.m_Go[index].Set();
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(this.m_ThreadLock[index]);
                }
            }
            finally
            {
                Monitor.Exit(this.m_TimerLock[index]);
            }
        }

        /// <summary>
        /// Impulse-response worker, fixed to slot 1. On each pass it measures every open
        /// impulse-response stream in list order: it takes the I2C lock, enables CIR capture, reads
        /// the tap range, reads each tap, calculates the results, disables capture and unlocks. It
        /// then waits for the next event and, on Send, calls the callback once per stream. Any
        /// hardware failure ends the current pass early, and the thread ends on Quit.
        /// </summary>
        private void GetImpulseResponseData()
        {
            int index = 1;
            this.m_Go[index].WaitOne();
            if (!this.IsAttached())
                return;
            int imp_resp_nr1 = 0;
            int imp_resp_nr2 = 0;
            ushort pStartIndex = 0;
            ushort pEndIndex = 0;
            // The initial 1024-entry buffers are replaced by larger ones when a tap range needs
            // more entries.
            int[] cirValues = new int[1024];
            int[] cirResults = new int[1024];
            int measurementIndex = 0;
            // Measurement objects are kept across passes and matched to streams by position, so
            // their buffers are reused.
            List<DtMeasurement> dtMeasurementList = new List<DtMeasurement>();
            List<DtStreamSelPars> dtStreamSelParsList = new List<DtStreamSelPars>();
            while (true)
            {
                measurementIndex = 0;
                dtStreamSelParsList.Clear();
                foreach (DtStreamSelPars current in this.m_streamSelPars.ToList<DtStreamSelPars>())
                {
                    if (current.m_StreamType != DtStreamType.DTAPI_TS_IMPRESP)
                        continue;
                    dtStreamSelParsList.Add(current);
                    if (measurementIndex + 1 > dtMeasurementList.Count)
                    {
                        DtMeasurement dtMeasurement = new DtMeasurement();
                        dtMeasurement.m_MeasurementType = DtStreamType.DTAPI_TS_IMPRESP;
                        dtMeasurementList.Add(dtMeasurement);
                    }
                    sony_demod_t pDemod = this.m_base.m_integ.pDemod;
                    // Only DVB-T, DVB-T2, ISDB-T and DVB-C2 support impulse response. For any
                    // other system the pass stops and whatever was collected is delivered.
                    if (pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT && pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2 && pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT && pDemod.system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
                        break;
                    // Channel 0 selects the high CIR mode; every other channel value selects
                    // normal mode.
                    CIRMode_t cirMode = current.m_ImpResp.m_Channel == 0 ? CIRMode_t.High : CIRMode_t.Normal;
                    // Waits up to 500 ms for the I2C bus. m_I2CLock is set only after the bus is
                    // held, so the abort path in DeactivateMeasurements unlocks only what was
                    // taken.
                    sony_result_t sonyResultT = this.m_base.m_integ.pDemod.pI2c.I2CLock(500);
                    if (sonyResultT != sony_result_t.SONY_RESULT_OK)
                        break;
                    this.m_I2CLock = true;
                    sonyResultT = this.SetCIR(true, cirMode);
                    if (sonyResultT != sony_result_t.SONY_RESULT_OK)
                    {
                        this.I2CUnlock();
                        break;
                    }
                    if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
                        sonyResultT = sony_demod_dvbt_adv_monitor.CIRRange(pDemod, ref pStartIndex, ref pEndIndex, ref imp_resp_nr1, ref imp_resp_nr2);
                    else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
                        sonyResultT = sony_demod_dvbt2_adv_monitor.CIRRange(pDemod, ref pStartIndex, ref pEndIndex, ref imp_resp_nr1, ref imp_resp_nr2);
                    else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                        sonyResultT = sony_demod_isdbt_adv_monitor.CIRRange(pDemod, ref pStartIndex, ref pEndIndex, ref imp_resp_nr1, ref imp_resp_nr2);
                    else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
                        sonyResultT = sony_demod_dvbc2_adv_monitor.CIRRange(pDemod, ref pStartIndex, ref pEndIndex, ref imp_resp_nr1, ref imp_resp_nr2);
                    if (sonyResultT != sony_result_t.SONY_RESULT_OK)
                    {
                        this.SetCIR(false, cirMode);
                        this.I2CUnlock();
                        break;
                    }
                    // Inclusive range, for example start 10 and end 19 give 10 values.
                    ushort numValues = (ushort)(pEndIndex - pStartIndex + 1);
                    if (cirValues.Length < numValues)
                    {
                        cirValues = new int[numValues];
                        cirResults = new int[numValues];
                    }
                    ushort step = 1;
                    bool aborted = false;
                    for (ushort position = pStartIndex; position <= pEndIndex; position += step)
                    {
                        bool lockTaken = false;
                        try
                        {
                            Monitor.Enter(this.m_ThreadLock[index], ref lockTaken);
                            // A Send arriving mid-read is handled inside the loop. With a single
                            // measurement slot, the worker consumes the event and keeps reading.
                            // With more slots, it releases the hardware and ends the pass, and the
                            // Send is acted on at the wait after the loop.
                            if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Send)
                            {
                                if (dtMeasurementList.Count == 1)
                                {
                                    this.m_Go[index].WaitOne();
                                    this.m_Signal[index] = SDtAdvDemod.processSignal_t.Work;
                                }
                                else
                                {
                                    this.SetCIR(false, cirMode);
                                    this.I2CUnlock();
                                    aborted = true;
                                }
                            }
                            else if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Quit)
                            {
                                this.SetCIR(false, cirMode);
                                this.I2CUnlock();
                                return;
                            }
                        }
                        finally
                        {
                            if (lockTaken)
                                Monitor.Exit(this.m_ThreadLock[index]);
                        }
                        if (aborted)
                            break;
                        if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
                            sonyResultT = sony_demod_dvbt_adv_monitor.CIR(pDemod, position, ref cirValues[position]);
                        else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
                            sonyResultT = sony_demod_dvbt2_adv_monitor.CIR(pDemod, position, ref cirValues[position]);
                        else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                            sonyResultT = sony_demod_isdbt_adv_monitor.CIR(pDemod, position, ref cirValues[position]);
                        else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
                            sonyResultT = sony_demod_dvbc2_adv_monitor.CIR(pDemod, position, ref cirValues[position]);
                        if (sonyResultT != sony_result_t.SONY_RESULT_OK)
                        {
                            this.SetCIR(false, cirMode);
                            this.I2CUnlock();
                            aborted = true;
                            break;
                        }
                    }
                    if (aborted)
                        break;
                    int disthis = 0;
                    int maxValue = 0;
                    // CIRCalculate turns the raw taps into results in cirResults and also reports
                    // values through disthis and maxValue.
                    if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
                    {
                        sonyResultT = sony_demod_dvbt_adv_monitor.CIRCalculate(pDemod, pStartIndex, step, ref cirValues, ref cirResults, numValues, ref disthis, ref maxValue);
                        int pMer = 0;
                        sony_demod_dvbt_adv_monitor.MER(pDemod, ref pMer);
                        int merOffset = (pMer - 2950) / 100;
                        Console.WriteLine(merOffset);
                    }
                    else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
                        sonyResultT = sony_demod_dvbt2_adv_monitor.CIRCalculate(pDemod, pStartIndex, step, ref cirValues, ref cirResults, numValues, ref disthis, ref maxValue);
                    else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                        sonyResultT = sony_demod_isdbt_adv_monitor.CIRCalculate(pDemod, pStartIndex, step, ref cirValues, ref cirResults, numValues, ref disthis, ref maxValue);
                    else if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
                        sonyResultT = sony_demod_dvbc2_adv_monitor.CIRCalculate(pDemod, pStartIndex, step, ref cirValues, ref cirResults, numValues, ref disthis, ref maxValue);
                    if (sonyResultT != sony_result_t.SONY_RESULT_OK)
                    {
                        this.SetCIR(false, cirMode);
                        this.I2CUnlock();
                        break;
                    }
                    // Capture is disabled before the bus is released, and a failure here still
                    // releases the bus.
                    sonyResultT = this.SetCIR(false, cirMode);
                    if (sonyResultT != sony_result_t.SONY_RESULT_OK)
                    {
                        this.I2CUnlock();
                        break;
                    }
                    this.I2CUnlock();
                    // A buffer is reallocated only when it is too small, so a larger one from an
                    // earlier pass is reused; m_NumValues marks how many entries are valid.
                    if (dtMeasurementList[measurementIndex].m_pMeasurement == null || dtMeasurementList[measurementIndex].m_pMeasurement.Count<DtComplexFloat>() < numValues)
                        dtMeasurementList[measurementIndex].m_pMeasurement = new DtComplexFloat[numValues];
                    for (ushort position = pStartIndex; position < numValues + pStartIndex; position += step)
                    {
                        // Scales by 1/1000: the raw tap goes to m_Im and the calculated result to
                        // m_Re. For example, a raw value of 2500 becomes 2.5.
                        dtMeasurementList[measurementIndex].m_pMeasurement[position].m_Im = (float)(cirValues[position] / 1000d);
                        dtMeasurementList[measurementIndex].m_pMeasurement[position].m_Re = (float)(cirResults[position] / 1000d);
                    }
                    dtMeasurementList[measurementIndex].m_NumValues = numValues;
                    ++measurementIndex;
                }
                // Blocks until the next Tick or DeactivateMeasurements. If a Send arrived during
                // the pass, the event is still set and this returns at once.
                this.m_Go[index].WaitOne();
                bool lockTaken1 = false;
                try
                {
                    Monitor.Enter(this.m_ThreadLock[index], ref lockTaken1);
                    // Each stream is handed the measurement at the same position, and m_NumValues
                    // is reset afterwards so that the next pass starts empty. Setting Work then
                    // resumes measuring.
                    if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Send)
                    {
                        for (int streamIndex = 0; streamIndex < dtStreamSelParsList.Count; ++streamIndex)
                        {
                            if (this.m_measurementCallback != null)
                            {
                                DtStreamSelPars pSsp = dtStreamSelParsList[streamIndex];
                                this.m_measurementCallback(ref pSsp, dtMeasurementList[streamIndex]);
                            }
                            dtMeasurementList[streamIndex].m_NumValues = 0;
                        }
                        this.m_Signal[index] = SDtAdvDemod.processSignal_t.Work;
                    }
                    else if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Quit)
                        break;
                }
                finally
                {
                    if (lockTaken1)
                        Monitor.Exit(this.m_ThreadLock[index]);
                }
            }
        }

        /// <summary>
        /// Releases the bus and clears the flag together, keeping m_I2CLock in step with the real
        /// lock state.
        /// </summary>
        private void I2CUnlock()
        {
            this.m_base.m_integ.pDemod.pI2c.I2CUnlock();
            this.m_I2CLock = false;
        }

        /// <summary>
        /// Enables or disables CIR capture for the current system, mapping CIRMode_t to that
        /// system's mode value. Systems other than DVB-T, DVB-T2, ISDB-T and DVB-C2 return
        /// SONY_RESULT_ERROR_NOSUPPORT.
        /// </summary>
        private sony_result_t SetCIR(bool enableFlag, CIRMode_t cirMode)
        {
            sony_demod_t pDemod = this.m_base.m_integ.pDemod;
            if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT)
                return sony_demod_dvbt_adv_monitor.SetCIR(pDemod, (byte)(enableFlag ? 1 : 0), cirMode == CIRMode_t.High ? sony_demod_dvbt_adv_cir_mode_t.SONY_DEMOD_DVBT_ADV_CIR_MODE_HIGH : sony_demod_dvbt_adv_cir_mode_t.SONY_DEMOD_DVBT_ADV_CIR_MODE_NORMAL);
            if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2)
                return sony_demod_dvbt2_adv_monitor.SetCIR(pDemod, (byte)(enableFlag ? 1 : 0), cirMode == CIRMode_t.High ? sony_demod_dvbt2_adv_cir_mode_t.SONY_DEMOD_DVBT2_ADV_CIR_MODE_HIGH : sony_demod_dvbt2_adv_cir_mode_t.SONY_DEMOD_DVBT2_ADV_CIR_MODE_NORMAL);
            if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT)
                return sony_demod_isdbt_adv_monitor.SetCIR(pDemod, (byte)(enableFlag ? 1 : 0), cirMode == CIRMode_t.High ? sony_demod_isdbt_adv_cir_mode_t.SONY_DEMOD_ISDBT_ADV_CIR_MODE_HIGH : sony_demod_isdbt_adv_cir_mode_t.SONY_DEMOD_ISDBT_ADV_CIR_MODE_NORMAL);
            if (pDemod.system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2)
                return sony_demod_dvbc2_adv_monitor.SetCIR(pDemod, (byte)(enableFlag ? 1 : 0), cirMode == CIRMode_t.High ? sony_demod_dvbc2_adv_cir_mode_t.SONY_DEMOD_DVBC2_ADV_CIR_MODE_HIGH : sony_demod_dvbc2_adv_cir_mode_t.SONY_DEMOD_DVBC2_ADV_CIR_MODE_NORMAL);
            return sony_result_t.SONY_RESULT_ERROR_NOSUPPORT;
        }

        /// <summary>
        /// Constellation worker, fixed to slot 0. For each open constellation stream it fills up to
        /// m_MaxNumPoints points, in batches taken under both m_ThreadLock and the I2C lock. A
        /// Send, a failed lock, a demodulator that is not locked, or a read error sets stop, which
        /// ends the whole pass. The gathered points are then delivered on the next Send, and the
        /// thread ends on Quit.
        /// </summary>
        private void GetConstellationPoints()
        {
            int index = 0;
            this.m_Go[index].WaitOne();
            if (!this.IsAttached())
                return;
            ushort minPoint = 0;
            ushort maxPoint = 0;
            int measurementIndex = 0;
            List<DtMeasurement> dtMeasurementList = new List<DtMeasurement>();
            List<DtStreamSelPars> dtStreamSelParsList = new List<DtStreamSelPars>();
            // Remembers which system the IQ tap and carrier range were last set up for. It is
            // reset per stream, so setup runs again for each stream on each pass.
            sony_dtv_system_t sonyDtvSystemT = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
            while (true)
            {
                measurementIndex = 0;
                dtStreamSelParsList.Clear();
                bool stop = false;
                foreach (DtStreamSelPars current in this.m_streamSelPars.ToList<DtStreamSelPars>())
                {
                    if (current.m_StreamType != DtStreamType.DTAPI_TS_CONSTEL)
                        continue;
                    dtStreamSelParsList.Add(current);
                    if (measurementIndex + 1 > dtMeasurementList.Count)
                    {
                        DtMeasurement dtMeasurement = new DtMeasurement();
                        dtMeasurement.m_MeasurementType = DtStreamType.DTAPI_TS_CONSTEL;
                        dtMeasurementList.Add(dtMeasurement);
                    }
                    // The buffer is sized to the stream's m_MaxNumPoints and reused when it is
                    // already big enough. Count restarts at 0 for each pass.
                    if (dtMeasurementList[measurementIndex].m_pMeasurement == null || dtMeasurementList[measurementIndex].m_pMeasurement.Count<DtComplexFloat>() < current.m_Constel.m_MaxNumPoints)
                        dtMeasurementList[measurementIndex].m_pMeasurement = new DtComplexFloat[current.m_Constel.m_MaxNumPoints];
                    dtMeasurementList[measurementIndex].m_NumValues = 0;
                    sonyDtvSystemT = sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN;
                    int pointIndex = 0;
                    while (!stop && pointIndex < current.m_Constel.m_MaxNumPoints)
                    {
                        bool lockTaken = false;
                        try
                        {
                            Monitor.Enter(this.m_ThreadLock[index], ref lockTaken);
                            if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Send)
                            {
                                stop = true;
                            }
                            else if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Quit)
                            {
                                return;
                            }
                            else
                            {
                                sony_dtv_system_t system = this.m_base.m_integ.pDemod.system;
                                // Gives up the pass when the system is unknown or the bus cannot
                                // be taken within 200 ms.
                                if (system == sony_dtv_system_t.SONY_DTV_SYSTEM_UNKNOWN || this.m_base.m_integ.pDemod.pI2c.I2CLock(200) != sony_result_t.SONY_RESULT_OK)
                                {
                                    stop = true;
                                }
                                else
                                {
                                    this.m_I2CLock = true;
                                    bool pLocked = false;
                                    // The boolean returned by GetStatistics must be true before
                                    // any points are read. Otherwise the pass stops.
                                    DTAPI_RESULT dtapiResult1 = this.m_base.GetStatistics(515, ref pLocked);
                                    if (dtapiResult1 != DTAPI_RESULT.DTAPI_OK || !pLocked)
                                    {
                                        stop = true;
                                    }
                                    else
                                    {
                                        // Limits how long the bus and m_ThreadLock are held at a
                                        // time: 10 points per lock for DVB-T2, 25 for the others.
                                        // For example, 25 points on DVB-T2 take three batches of
                                        // 10, 10 and 5.
                                        int pointsPerLock = system == sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2 ? 10 : 25;
                                        for (int count = 0; count < pointsPerLock && pointIndex < current.m_Constel.m_MaxNumPoints; ++count)
                                        {
                                            // Sets the IQ tap and fetches the carrier range once,
                                            // or again if the system changes, before any point is
                                            // read.
                                            if (system != sonyDtvSystemT)
                                            {
                                                DTAPI_RESULT dtapiResult2 = this.SetUpConstellationPoints(ref minPoint, ref maxPoint);
                                                if (dtapiResult2 != DTAPI_RESULT.DTAPI_OK)
                                                {
                                                    stop = true;
                                                    break;
                                                }
                                                sonyDtvSystemT = system;
                                            }
                                            DTAPI_RESULT singleConstellationPoint = this.GetSingleConstellationPoint(current.m_Id, current.m_Constel, minPoint, maxPoint, ref dtMeasurementList[measurementIndex].m_pMeasurement[pointIndex]);
                                            if (singleConstellationPoint != DTAPI_RESULT.DTAPI_OK)
                                            {
                                                stop = true;
                                                break;
                                            }
                                            ++pointIndex;
                                            ++dtMeasurementList[measurementIndex].m_NumValues;
                                        }
                                    }
                                    // The bus is released after every batch, including failed
                                    // ones, before the thread lock is dropped.
                                    this.I2CUnlock();
                                }
                            }
                        }
                        finally
                        {
                            if (lockTaken)
                                Monitor.Exit(this.m_ThreadLock[index]);
                        }
                    }
                    if (stop)
                        break;
                    ++measurementIndex;
                }
                // Waits for delivery. A Send seen during collection left the event set, so this
                // returns immediately in that case.
                this.m_Go[index].WaitOne();
                bool lockTaken1 = false;
                try
                {
                    Monitor.Enter(this.m_ThreadLock[index], ref lockTaken1);
                    if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Send)
                    {
                        for (int streamIndex = 0; streamIndex < dtStreamSelParsList.Count; ++streamIndex)
                        {
                            if (this.m_measurementCallback != null)
                            {
                                DtStreamSelPars pSsp = dtStreamSelParsList[streamIndex];
                                this.m_measurementCallback(ref pSsp, dtMeasurementList[streamIndex]);
                            }
                            dtMeasurementList[streamIndex].m_NumValues = 0;
                        }
                        this.m_Signal[index] = SDtAdvDemod.processSignal_t.Work;
                    }
                    else if (this.m_Signal[index] == SDtAdvDemod.processSignal_t.Quit)
                        break;
                }
                finally
                {
                    if (lockTaken1)
                        Monitor.Exit(this.m_ThreadLock[index]);
                }
            }
        }

        /// <summary>
        /// Reads one IQ sample for the current system into pt, which is zeroed first so a failure
        /// leaves (0,0). DVB-C reads without a carrier index. The other systems read a random
        /// carrier in the set-up range when m_ConstellationType is 0, and carrier m_Index
        /// otherwise. Unsupported systems give DTAPI_E_UNSUPPORTED, and read errors give
        /// DTAPI_E_NOT_FOUND.
        /// </summary>
        private DTAPI_RESULT GetSingleConstellationPoint(int Id, DtConstelPars constelPars, ushort minPoint, ushort maxPoint, ref DtComplexFloat pt)
        {
            pt.m_Re = 0.0f;
            pt.m_Im = 0.0f;
            if (!this.IsAttached())
                return DTAPI_RESULT.DTAPI_E_NO_INIT;
            ushort carrier = 0;
            sony_dtv_system_t system = this.m_base.m_integ.pDemod.system;
            switch (system)
            {
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                    sbyte pI0 = 0;
                    sbyte pQ0 = 0;
                    sony_result_t sonyResultT0 = sony_demod_dvbc_adv_monitor.IQ(this.m_base.m_integ.pDemod, ref pI0, ref pQ0);
                    if (sonyResultT0 != sony_result_t.SONY_RESULT_OK)
                    {
                        Console.Write("Unable to get constellation point(s) for DVBC. (result: {0})\n", (object)sonyResultT0);
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    }
                    pt.m_Re = (float)pI0;
                    pt.m_Im = (float)pQ0;
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                    short pI1 = 0;
                    short pQ1 = 0;
                    if (constelPars.m_ConstellationType == 0)
                        carrier = this.GetRandomCarrier(minPoint, maxPoint);
                    else
                        carrier = (ushort)constelPars.m_Index;
                    sony_result_t sonyResultT1 = system != sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT ? sony_demod_dvbt2_adv_monitor.IQ(this.m_base.m_integ.pDemod, carrier, ref pI1, ref pQ1) : sony_demod_dvbt_adv_monitor.IQ(this.m_base.m_integ.pDemod, carrier, ref pI1, ref pQ1);
                    if (sonyResultT1 != sony_result_t.SONY_RESULT_OK)
                    {
                        Console.Write("Unable to get constellation point(s). (result: {0})\n", (object)sonyResultT1);
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    }
                    pt.m_Re = (float)pI1;
                    pt.m_Im = (float)pQ1;
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                    short pI2 = 0;
                    short pQ2 = 0;
                    if (constelPars.m_ConstellationType == 0)
                        carrier = this.GetRandomCarrier(minPoint, maxPoint);
                    else
                        carrier = (ushort)constelPars.m_Index;
                    sony_result_t sonyResultT2 = sony_demod_isdbt_adv_monitor.IQ(this.m_base.m_integ.pDemod, carrier, ref pI2, ref pQ2);
                    if (sonyResultT2 != sony_result_t.SONY_RESULT_OK)
                    {
                        Console.Write("Unable to get constellation point(s) for ISDBT. (result: {0})\n", (object)sonyResultT2);
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    }
                    pt.m_Re = (float)pI2;
                    pt.m_Im = (float)pQ2;
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                    short pI3 = 0;
                    short pQ3 = 0;
                    if (constelPars.m_ConstellationType == 0)
                        carrier = this.GetRandomCarrier(minPoint, maxPoint);
                    else
                        carrier = (ushort)constelPars.m_Index;
                    sony_result_t sonyResultT3 = sony_demod_dvbc2_adv_monitor.IQ(this.m_base.m_integ.pDemod, carrier, ref pI3, ref pQ3);
                    if (sonyResultT3 != sony_result_t.SONY_RESULT_OK)
                    {
                        Console.Write("Unable to get constellation point(s) for ISDBT. (result: {0})\n", (object)sonyResultT3);
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    }
                    pt.m_Re = (float)pI3;
                    pt.m_Im = (float)pQ3;
                    break;
                default:
                    return DTAPI_RESULT.DTAPI_E_UNSUPPORTED;
            }
            return DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// Random.Next excludes the upper bound, so with 100 and 200 the result is 100 to 199. When
        /// both bounds are equal, Random.Next returns the lower bound.
        /// </summary>
        private ushort GetRandomCarrier(ushort minCarrier, ushort maxCarrier)
        {
            return (ushort)this.random.Next((int)minCarrier, (int)maxCarrier);
        }

        /// <summary>
        /// Points the demodulator's IQ tap at the right stage and reads the valid carrier range for
        /// the current system. Both outputs are zeroed first, and DVB-C needs no setup, so its
        /// range stays 0..0. The second range from ISDB-T is read but discarded.
        /// </summary>
        private DTAPI_RESULT SetUpConstellationPoints(ref ushort minPoint, ref ushort maxPoint)
        {
            ushort minPoint1 = 0;
            ushort maxPoint1 = 0;
            if (!this.IsAttached())
                return DTAPI_RESULT.DTAPI_E_NO_INIT;
            minPoint = (ushort)0;
            maxPoint = (ushort)0;
            switch (this.m_base.m_integ.pDemod.system)
            {
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT:
                    if (sony_demod_dvbt_adv_monitor.SetIQTap(this.m_base.m_integ.pDemod, sony_demod_dvbt_adv_iq_tsel_t.SONY_DEMOD_DVBT_ADV_IQ_TSEL_DMD_EQOUT) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    if (sony_demod_dvbt_adv_monitor.IQRange(this.m_base.m_integ.pDemod, ref minPoint, ref maxPoint) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBT2:
                    if (sony_demod_dvbt2_adv_monitor.SetIQTap(this.m_base.m_integ.pDemod, sony_demod_dvbt2_adv_iq_tsel_t.SONY_DEMOD_DVBT2_ADV_IQ_TSEL_BICM_DATA_PLP) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    if (sony_demod_dvbt2_adv_monitor.IQRange(this.m_base.m_integ.pDemod, ref minPoint, ref maxPoint) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC:
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_ISDBT:
                    if (sony_demod_isdbt_adv_monitor.SetIQTap(this.m_base.m_integ.pDemod, sony_demod_isdbt_adv_iq_tsel_t.SONY_DEMOD_ISDBT_ADV_IQ_TSEL_DMD_EQOUT) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    if (sony_demod_isdbt_adv_monitor.IQRange(this.m_base.m_integ.pDemod, sony_cn_dtv_demod_adv_isdbt_iq_range_t.SONY_CN_DTV_DEMOD_ADV_ISDBT_IQ_RANGE_ALL, ref minPoint, ref maxPoint, ref minPoint1, ref maxPoint1) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    break;
                case sony_dtv_system_t.SONY_DTV_SYSTEM_DVBC2:
                    if (sony_demod_dvbc2_adv_monitor.SetIQTap(this.m_base.m_integ.pDemod, sony_demod_dvbc2_adv_iq_tsel_t.SONY_DEMOD_DVBC2_ADV_IQ_TSEL_BICM_DATA_PLP) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    if (sony_demod_dvbc2_adv_monitor.IQRange(this.m_base.m_integ.pDemod, ref minPoint, ref maxPoint) != sony_result_t.SONY_RESULT_OK)
                        return DTAPI_RESULT.DTAPI_E_NOT_FOUND;
                    break;
                default:
                    return DTAPI_RESULT.DTAPI_E_NOT_SUPPORTED;
            }
            return DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// Steps through carriers per stream Id, wrapping to minCarrier when the cursor is out of
        /// range. For example, with a range of 5..8 and a stored value of 0, it returns 5 and
        /// stores 6. Ids without an entry share NextCarrier.
        /// </summary>
        private ushort GetNextCarrier(int Id, ushort minCarrier, ushort maxCarrier)
        {
            ushort carrier;
            if (this.StreamCarrierDict.ContainsKey(Id))
            {
                carrier = this.StreamCarrierDict[Id];
                if (carrier < minCarrier || carrier > maxCarrier)
                    carrier = minCarrier;
                this.StreamCarrierDict[Id] = (ushort)(carrier + 1);
            }
            else
            {
                carrier = this.NextCarrier;
                if (carrier < minCarrier || carrier > maxCarrier)
                    carrier = minCarrier;
                this.NextCarrier = (ushort)(carrier + 1);
            }
            return carrier;
        }

        /// <summary>
        /// Returns -1 for any other type. ActivateMeasurements filters those out before calling
        /// this.
        /// </summary>
        private int GetPeriod(MeasurementType type)
        {
            if (type == MeasurementType.Constellation)
                return this.GetConstellationPeriod();
            if (type == MeasurementType.ImpulseResponse)
                return this.GetImpulseResponsePeriod();
            return -1;
        }

        /// <summary>
        /// Returns the period of the first constellation stream, or 0 when none is open. OpenStream
        /// makes all constellation streams share one period, so the first is representative. The
        /// list is read without a lock.
        /// </summary>
        private int GetConstellationPeriod()
        {
            foreach (DtStreamSelPars current in this.m_streamSelPars)
            {
                if (current.m_StreamType == DtStreamType.DTAPI_TS_CONSTEL)
                    return (int)current.m_Constel.m_Period;
            }
            return 0;
        }

        /// <summary>
        /// Same rule as GetConstellationPeriod, applied to impulse-response streams.
        /// </summary>
        private int GetImpulseResponsePeriod()
        {
            foreach (DtStreamSelPars current in this.m_streamSelPars)
            {
                if (current.m_StreamType == DtStreamType.DTAPI_TS_IMPRESP)
                    return (int)current.m_ImpResp.m_Period;
            }
            return 0;
        }

        private enum CIRMode_t
        {
            High,
            Normal,
        }

        /// <summary>
        /// Values double as indexes into the per-type arrays. They must stay 0 and 1 to match the
        /// slots hard-coded in the two worker methods.
        /// </summary>
        private enum MeasurementType
        {
            Constellation,
            ImpulseResponse,
        }

        /// <summary>
        /// Quit stops the worker, Send asks it to deliver results, and Work lets it keep measuring.
        /// </summary>
        private enum processSignal_t
        {
            Quit,
            Send,
            Work,
        }
    }
}
