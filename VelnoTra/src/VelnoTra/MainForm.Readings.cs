/*
 * Feeds live receiver readings into the main form's displays. Error-rate callbacks update their
 * bar elements and plot into both histograms, bit-error counts go to berManager, and symbol, eye,
 * impulse and echo-tap data go to their diagrams according to the current channel's modulation and
 * the device model. For OFDM modulations, building a constellation also reads the device's current
 * settings and passes them through SetOfdmDeviceSettings, which fills ofdmStatusComponent and the
 * status-bar stream list, or clears them after repeated unlocked calls. The reading callbacks do
 * nothing until berManager exists, and the constellation, eye and impulse paths need
 * currentChannel set. Private helpers load and save window and test-point settings, toggle the
 * top-level controls, remove the event log, and run a loop that disconnects once the dongle is
 * gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;

using VelnoTra.Components;
using VelnoTra.Settings;
using VelnoTra.Settings.Types;
using VelnoTra.Devices;

using Constellation = VelnoTra.Settings.Types.Constellation;

namespace VelnoTra
{
    /// <summary>
    /// Main user interface form for VelnoTra.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Public Methods
        #region Rf Param Interface
        /// <summary>
        /// Passes PreFec errors to the Main window for processing.
        /// </summary>
        /// <param name="preFec">PreFec errors.</param>
        /// <param name="theTime">Time of PreFec measurement.</param>
        public void SetPreFec(object preFec, object theTime)
        {
            // Returns before touching any control while berManager is null, because both the
            // window time and the raw value used below come from it.
            if (berManager == null) return;
            // The argument must be a boxed double; unboxing any other boxed type, even float,
            // throws InvalidCastException.
            beBer1.Value = (double)preFec;
            beBer1.SetTimeTimeSpan((TimeSpan)theTime);
            beBer1.SetWindowTimeSpan(berManager.WindowTimePreFec);
            // The bar element shows the value that was passed in, but from here on the argument is
            // replaced by berManager's raw pre-FEC value, and that raw value is what the histogram
            // receives.
            preFec = berManager.RawPreFec;

            // Zero or negative raw values are replaced by 1e-9 so the histogram always receives a
            // positive number; for example, a raw value of 0 is plotted as 0.000000001.
            if ((double)preFec <= 0)
            {
                preFec = .000000001;
            }

            // The boxed value is unboxed as double first and then narrowed to float, because
            // SetHistogramValue takes a float.
            this.SetHistogramValue(HistogramType.Ber1, (float)(double)preFec);
        }

        /// <summary>
        /// Passes PostFec errors to the Main window for processing.
        /// </summary>
        /// <param name="postFec">PostFec errors.</param>
        /// <param name="theTime">Time of PostFec measurement.</param>
        public void SetPostFec(object postFec, object theTime)
        {
            if (berManager == null) return;

            // Follows the same steps as SetPreFec but uses berManager's post-FEC window time and
            // raw value, and plots to the Ber2 histogram.
            this.beBer2.Value = (double)postFec;
            this.beBer2.SetTimeTimeSpan((TimeSpan)theTime);
            this.beBer2.SetWindowTimeSpan(berManager.WindowTimePostFec);
            // The histogram gets berManager's raw post-FEC value rather than the value shown on
            // the bar element.
            postFec = berManager.RawPostFec;

            // Non-positive raw values become 1e-9, as in the pre-FEC path, so the histogram never
            // receives zero or a negative number.
            if ((double)postFec <= 0)
            {
                postFec = .000000001;
            }

            this.SetHistogramValue(HistogramType.Ber2, (float)(double)postFec);
        }

        /// <summary>
        /// Passes Per errors to the Main window for processing.
        /// </summary>
        /// <param name="per">PER errors.</param>
        /// <param name="theTime">Time of PER measurement</param>
        public void SetPer(object per, object theTime)
        {
            if (berManager == null) return;

            // Unlike the pre- and post-FEC paths, the histogram receives the passed value itself
            // rather than a raw value from berManager, and zero is not replaced by a floor value.
            bePER.Value = (double)per;
            bePER.SetTimeTimeSpan((TimeSpan)theTime);
            bePER.SetWindowTimeSpan(berManager.WindowTimePer);

            this.SetHistogramValue(HistogramType.Per, (float)(double)per);
        }

        /// <summary>
        /// Passes PN23 errors to the Main window for processing.
        /// </summary>
        /// <param name="pn23">PN23 errors.</param>
        /// <param name="theTime">Time of PN23 measurement</param>
        public void SetPN23(object pn23, object theTime)
        {
            if (berManager == null) return;

            // The argument must be a boxed double, as in the other BER callbacks.
            bePN23.Value = (double)pn23;
            bePN23.SetTimeTimeSpan((TimeSpan)theTime);
            bePN23.SetWindowTimeSpan(berManager.WindowTimePN23);
            // Like pre-FEC, the histogram uses berManager's raw PN23 value instead of the windowed
            // value shown on the bar element.
            pn23 = berManager.RawPN23;

            // Non-positive raw PN23 values become 1e-9 so that only positive values reach the
            // histogram.
            if ((double)pn23 <= 0)
            {
                pn23 = .000000001;
            }

            this.SetHistogramValue(HistogramType.PN23, (float)(double)pn23);
        }

        /// <summary>
        /// Passes Error Seconds errors to the Main window for processing.
        /// </summary>
        /// <param name="errorSec">Error seconds.</param>
        /// <param name="theTime">Time of error sec measurement.</param>
        public void SetErrorSec(object errorSec, object theTime)
        {
            if (berManager == null) return;

            // Error seconds can arrive boxed as either float or int. Any other boxed type goes to
            // the int branch, where the unbox throws InvalidCastException.
            if (errorSec is float)
            {
                this.beErrorSec.Value = (float)errorSec;
                this.SetHistogramValue(HistogramType.ErrorSec, (float)errorSec);
            }
            else
            {
                this.beErrorSec.Value = (int)errorSec;
                this.SetHistogramValue(HistogramType.ErrorSec, (int)errorSec);
            }
            
            // The time and window are set after the value for both branches, using berManager's
            // error-second window.
            this.beErrorSec.SetTimeTimeSpan((TimeSpan)theTime);
            this.beErrorSec.SetWindowTimeSpan(berManager.WindowTimeErrSec);
        }

        /// <summary>
        /// Passes Burst ES errors to the Main window for processing.
        /// </summary>
        /// <param name="burstES">Burst ES errors.</param>
        /// <param name="theTime">Time of Burst ES measurement.</param>
        public void SetBurstES(object burstES, object theTime)
        {
            if (berManager == null) return;

            // The argument must be a boxed float, not a double, or the unbox throws.
            this.beBurstES.Value = (float)burstES;
            this.beBurstES.SetTimeTimeSpan((TimeSpan)theTime);
            this.beBurstES.SetWindowTimeSpan(berManager.WindowTimeBurstES);

            this.SetHistogramValue(HistogramType.BurstES, (float)burstES);
        }

        /// <summary>
        /// Adds bit errors to the error calculation queue.
        /// </summary>
        /// <param name="cErrors">Corrected errors for this frame.</param>
        /// <param name="uErrors">Uncorrected errors for this frame.</param>
        /// <param name="bErrors">Bytes read/interval.  This is really only useful for communicating
        /// the read rate periodically.</param>
        public void SetBitErrors(object cErrors, object uErrors, object bErrors, object symbolRate)
        {
            if (berManager == null) return;

            // COFDM devices report corrected and uncorrected counts as doubles and other families
            // as shorts. Each must arrive boxed in exactly that type, and bErrors and symbolRate
            // must arrive as boxed long, or the unbox throws before berManager is called.
            if (deviceFamily == DeviceFamily.Cofdm)
            {
                // The array order is corrected count, uncorrected count, then bytes read; the
                // symbol rate is passed separately.
                this.berManager.AddErrors(new object[] { (double)cErrors, (double)uErrors, (long)bErrors }, (long)symbolRate);
            }
            else
            {
                this.berManager.AddErrors(new object[] { (short)cErrors, (short)uErrors, (long)bErrors }, (long)symbolRate);
            }
        }
        #endregion

        #region QAM Parm Interface
        /// <summary>
        /// Sends demodulated symbol data to the constellation diagram object for
        /// display.
        /// </summary>
        /// <param name="symbolData">Symbol data from demodulator.</param>
        public void SetConstellationData(short[] symbolData)
        {
            // Without a current channel there is no modulation to interpret, so no constellation
            // is built or drawn.
            if (this.currentChannel != null)
            {
                // Rotation and mode start as Unknown and stay that way for any modulation the
                // switch does not handle, and for OFDM cases whose settings cannot be read as
                // CofdmDeviceSettings.
                ConstellationParms constellationInfo = new ConstellationParms();
                constellationInfo.modulation = this.currentChannel.ModulationType;
                constellationInfo.rotatedConstellation = RotationMode.Unknown;
                constellationInfo.constellationMode = ConstellationMode.Unknown;
                constellationInfo.deviceFamily = this.deviceFamily;

                // Qam Modes
                switch (this.currentChannel.ModulationType)
                {
                    // Fixed single-carrier modulations map straight to a mode, and the A, B and C
                    // variants share one mode; for example, both 8-VSB and 16-VSB use the EightVsb
                    // mode.
                    case ModulationType.EightVsb:
                    case ModulationType.SixteenVsb:
                        constellationInfo.constellationMode = ConstellationMode.EightVsb;
                        break;

                    case ModulationType.Qam16A:
                    case ModulationType.Qam16C:
                        constellationInfo.constellationMode = ConstellationMode.Qam16;
                        break;

                    case ModulationType.Qam32A:
                    case ModulationType.Qam32C:
                        constellationInfo.constellationMode = ConstellationMode.Qam32;
                        break;

                    case ModulationType.Qam64A:
                    case ModulationType.Qam64B:
                    case ModulationType.Qam64C:
                        constellationInfo.constellationMode = ConstellationMode.Qam64;
                        break;

                    case ModulationType.Qam128A:
                    case ModulationType.Qam128C:
                        constellationInfo.constellationMode = ConstellationMode.Qam128;
                        break;

                    case ModulationType.Qam256A:
                    case ModulationType.Qam256B:
                    case ModulationType.Qam256C:
                        constellationInfo.constellationMode = ConstellationMode.Qam256;
                        break;

                    // The OFDM cases read the device's current settings, store them in
                    // additionalDeviceSettings and push them to the status display through
                    // SetOfdmDeviceSettings before choosing a mode. If the as-cast gives null, the
                    // case ends with the mode still Unknown.
                    case ModulationType.DvbT:
                        this.additionalDeviceSettings = this.rfmDevice.DeviceSettings;
                        CofdmDeviceSettings dvbtBoardSettings = (this.additionalDeviceSettings) as CofdmDeviceSettings;
                        SetOfdmDeviceSettings(dvbtBoardSettings);
                        
                        if (dvbtBoardSettings == null) break;
                        // The DVB-T mode comes straight from the constellation in the device
                        // settings; any value other than QAM16, QAM64 or QPSK gives Unknown.
                        switch (dvbtBoardSettings.Constellation)
                        {
                            case Constellation.QAM16:
                                constellationInfo.constellationMode = ConstellationMode.Qam16;
                                break;
                            case Constellation.QAM64:
                                constellationInfo.constellationMode = ConstellationMode.Qam64;
                                break;
                            case Constellation.QPSK:
                                constellationInfo.constellationMode = ConstellationMode.Qpsk;
                                break;
                            default:
                                constellationInfo.constellationMode = ConstellationMode.Unknown;
                                break;
                        }
                        break;

                    case ModulationType.DvbT2:
                        this.additionalDeviceSettings = this.rfmDevice.DeviceSettings;
                        CofdmDeviceSettings dvbt2BoardSettings = (this.additionalDeviceSettings) as CofdmDeviceSettings;
                        SetOfdmDeviceSettings(dvbt2BoardSettings);

                        if (dvbt2BoardSettings == null) break;
                        // Only the first Type1 or Type2 PLP in the list sets the rotation and the
                        // mode. Common PLPs are passed over, and if there is no data PLP both
                        // values stay Unknown.
                        foreach (StreamSelectionPlp plp in dvbt2BoardSettings.StreamSelections)
                        {
                            if (plp.Type == PlpType.Type1 || plp.Type == PlpType.Type2)
                            {
                                // The PLP's rotation flag chooses between a rotated and a
                                // non-rotated constellation for drawing.
                                if (plp.Rotation == Rotation.Enabled)
                                {
                                    constellationInfo.rotatedConstellation = RotationMode.Yes;
                                }
                                else
                                {
                                    constellationInfo.rotatedConstellation = RotationMode.No;
                                }

                                switch (plp.Modulation)
                                {
                                    case L1Modulation.Qam16:
                                        constellationInfo.constellationMode = ConstellationMode.Qam16;
                                        break;
                                    case L1Modulation.Qam64:
                                        constellationInfo.constellationMode = ConstellationMode.Qam64;
                                        break;
                                    case L1Modulation.Qam256:
                                        constellationInfo.constellationMode = ConstellationMode.Qam256;
                                        break;
                                    case L1Modulation.Qpsk:
                                        constellationInfo.constellationMode = ConstellationMode.Qpsk;
                                        break;
                                    case L1Modulation.Unknown:
                                    default:
                                        constellationInfo.constellationMode = ConstellationMode.Unknown;
                                        break;
                                }
                                // This break sits outside the inner switch, so it leaves the
                                // foreach; later data PLPs are not examined.
                                break;
                            }
                        }

                        break;

                    case ModulationType.DvbC:
                        this.additionalDeviceSettings = this.rfmDevice.DeviceSettings;
                        CofdmDeviceSettings dvbcBoardSettings = (this.additionalDeviceSettings) as CofdmDeviceSettings;
                        SetOfdmDeviceSettings(dvbcBoardSettings);

                        if (dvbcBoardSettings == null) break;
                        // This switch has no default branch, so a constellation it does not list
                        // leaves the mode at Unknown, as set at the start.
                        switch (dvbcBoardSettings.Constellation)
                        {
                            case Constellation.QAM16:
                                constellationInfo.constellationMode = ConstellationMode.Qam16;
                                break;
                            case Constellation.QAM32:
                                constellationInfo.constellationMode = ConstellationMode.Qam32;
                                break;
                            case Constellation.QAM64:
                                constellationInfo.constellationMode = ConstellationMode.Qam64;
                                break;
                            case Constellation.QAM128:
                                constellationInfo.constellationMode = ConstellationMode.Qam128;
                                break;
                            case Constellation.QAM256:
                                constellationInfo.constellationMode = ConstellationMode.Qam256;
                                break;
                        }
                        break;

                    case ModulationType.IsdbT:
                        this.additionalDeviceSettings = this.rfmDevice.DeviceSettings;
                        CofdmDeviceSettings isdbBoardSettings = (this.additionalDeviceSettings) as CofdmDeviceSettings;
                        SetOfdmDeviceSettings(isdbBoardSettings);

                        if (isdbBoardSettings == null) break;
                        // ISDB-T settings hold one scheme per layer; the helper picks the scheme
                        // with the most points among the layers that have segments, e.g. QAM64
                        // when the other active layer uses QPSK.
                        Constellation isdbConstellation = GetIsdbTKeyModScheme(isdbBoardSettings);
                        switch (isdbConstellation)
                        {
                            case Constellation.DQPSK:
                                constellationInfo.constellationMode = ConstellationMode.Dqpsk;
                                break;
                            case Constellation.QPSK:
                                constellationInfo.constellationMode = ConstellationMode.Qpsk;
                                break;
                            case Constellation.QAM16:
                                constellationInfo.constellationMode = ConstellationMode.Qam16;
                                break;
                            case Constellation.QAM64:
                                constellationInfo.constellationMode = ConstellationMode.Qam64;
                                break;
                            // Auto is shown as Unknown, and so is Invalid, which the helper
                            // returns when no layer has any segments.
                            case Constellation.Auto:
                            default:
                                constellationInfo.constellationMode = ConstellationMode.Unknown;
                                break;
                        }
                        break;

                    case ModulationType.DvbC2:
                        this.additionalDeviceSettings = this.rfmDevice.DeviceSettings;
                        CofdmDeviceSettings dvbc2BoardSettings = (this.additionalDeviceSettings) as CofdmDeviceSettings;
                        SetOfdmDeviceSettings(dvbc2BoardSettings);

                        if (dvbc2BoardSettings != null)
                        {
                            // For DVB-C2 the mode comes from the PLP modulation field, which also
                            // covers the higher orders from 1024 up to 65536 points.
                            switch (dvbc2BoardSettings.DvbC2PlpModulaiton)
                            {
                                case DvbC2L1Modulation.Qam16:
                                    constellationInfo.constellationMode = ConstellationMode.Qam16;
                                    break;
                                case DvbC2L1Modulation.Qam64:
                                    constellationInfo.constellationMode = ConstellationMode.Qam64;
                                    break;
                                case DvbC2L1Modulation.Qam256:
                                    constellationInfo.constellationMode = ConstellationMode.Qam256;
                                    break;
                                case DvbC2L1Modulation.Qam1024:
                                    constellationInfo.constellationMode = ConstellationMode.Qam1024;
                                    break;
                                case DvbC2L1Modulation.Qam4096:
                                    constellationInfo.constellationMode = ConstellationMode.Qam4096;
                                    break;
                                case DvbC2L1Modulation.Qam16384:
                                    constellationInfo.constellationMode = ConstellationMode.Qam16384;
                                    break;
                                case DvbC2L1Modulation.Qam65536:
                                    constellationInfo.constellationMode = ConstellationMode.Qam65536;
                                    break;
                                case DvbC2L1Modulation.Unknown:
                                default:
                                    constellationInfo.constellationMode = ConstellationMode.Unknown;
                                    break;
                            }
                        }
                        break;
                }

                // The constellation info is built for NTSC as well, but nothing is drawn for it.
                if (this.currentChannel.ModulationType != ModulationType.Ntsc)
                {
                    // DTU_238 devices use DrawProgressive; every other model uses Draw with the
                    // same arguments.
                    if (rfmDevice.DeviceModel == DemodType.DTU_238)
                    {
                        this.ConstellationDiagram.DrawProgressive(constellationInfo, symbolData);
                    }
                    else
                    {
                        this.ConstellationDiagram.Draw(constellationInfo, symbolData);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the scheme with the most points among layers whose segment count is above zero,
        /// starting from Invalid, which counts as zero points. The comparison is strict, so on a
        /// tie the earlier layer is kept: DQPSK in layer 0 and QPSK in layer 1 both count 4, and
        /// DQPSK wins. For layers QPSK with 1 segment, QAM64 with 12 and QAM256 with 0, the result
        /// is QAM64. IsdbtLayerSegCount is indexed by the same layer number, so it must be at least
        /// as long as IsdbtLayerModSchemes.
        /// </summary>
        private Constellation GetIsdbTKeyModScheme(CofdmDeviceSettings boardSettings)
        {
            Constellation isdbConstellation = Constellation.Invalid;
            for (int layer = 0; layer < boardSettings.IsdbtLayerModSchemes.Count; layer++)
            {
                // find widest constellation being used
                if (boardSettings.IsdbtLayerSegCount[layer] > 0)
                {
                    if (GetConstellationPoints(boardSettings.IsdbtLayerModSchemes[layer]) >
                        GetConstellationPoints(isdbConstellation))
                    {
                        isdbConstellation = boardSettings.IsdbtLayerModSchemes[layer];
                    }
                }
            }

            return isdbConstellation;
        }

        /// <summary>
        /// Gives the point count that is used only to rank schemes. DQPSK and QPSK both count 4,
        /// and Auto, Invalid and any value not listed count 0, so they never beat a real scheme.
        /// </summary>
        private int GetConstellationPoints(Constellation constellation)
        {
            switch (constellation)
            {
                case Constellation.QAM16:
                    return 16;
                case Constellation.QAM32:
                    return 32;
                case Constellation.QAM64:
                    return 64;
                case Constellation.QAM128:
                    return 128;
                case Constellation.QAM256:
                    return 256;
                case Constellation.QAM512:
                    return 512;
                case Constellation.QAM1024:
                    return 1024;
                case Constellation.DQPSK:
                case Constellation.QPSK:
                    return 4;
                case Constellation.PSK8:
                    return 8;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Sends demodulated symbol data to the eye diagram object for
        /// display.
        /// </summary>
        /// <param name="symbolData">Symbol data from demodulator.</param>
        public void SetEyeDiagramData(short[] symbolData)
        {
            // Uses the same gating as the constellation path: it needs a current channel, skips
            // NTSC, and uses progressive drawing on DTU_238.
            if (this.currentChannel != null)
            {
                if (this.currentChannel.ModulationType != ModulationType.Ntsc)
                {
                    if (rfmDevice.DeviceModel == DemodType.DTU_238)
                    {
                        this.EyeDiagram.DrawProgressive(symbolData);
                    }
                    else
                    {
                        this.EyeDiagram.Draw(symbolData);
                    }
                }
            }
        }
        #endregion

        #region OFDM Parm Interface

        /// <summary>
        /// Sets the impulse response data to be displayed
        /// </summary>
        /// <param name="times">time point of tap</param>
        /// <param name="levels">weight of tap</param>
        public void SetImpulseResponseData(double[] times, double[] levels)
        {
            if (this.currentChannel != null)
            {
                // The impulse response is drawn only for DTU_238; for other models the data is
                // dropped without any drawing or clearing.
                if (rfmDevice.DeviceModel == DemodType.DTU_238)
                {
                    this.ImpulseResponse.Draw(times, levels);
                }
            }
        }

        #endregion

        #region Eq Data Interface
        /// <summary>
        /// Sends raw 16 bit  Data to the Multipath object for display.
        /// </summary>
        /// <param name="echoTapsData">16 bit Multipath data (complex). Must be at least echoTapsCount * 2 in length, but
        /// will not use all of it's data if it is larger than needed.</param>
        public void SetRawTaps(short[] echoTapsData, int symbolRate)
        {
            // Raw taps are passed on only while the device reports MPEG lock; otherwise the
            // profile keeps whatever it last held.
            if (rfmDevice != null && rfmDevice.IsLocked == LockMode.MpegLock)
            {
                // IsQam is updated before the taps, so the profile holds the current flag when it
                // receives them.
                MultiPathEchoProfile.IsQam = this.isQam;
                MultiPathEchoProfile.UpdateRawTaps(echoTapsData);
            }
        }

        /// <summary>
        /// Sends Multipath Data to the Multipath object for display.
        /// </summary>
        /// <param name="echoTapsData">Multipath data (complex). Must be at least echoTapsCount * 2 in length, but
        /// will not use all of it's data if it is larger than needed.</param>
        /// <param name="symbolRate">The associated symbol rate for this data. Used to convert tap count
        /// to microseconds.</param>
        public void SetMultipathEchoProfileData(short[] echoTapsData, int symbolRate)
        {
            // Draws only while the device is MPEG-locked and tbbLockEQTaps is not pushed. In every
            // other case, including a null rfmDevice or a pushed button, the profile is cleared.
            if (rfmDevice != null && rfmDevice.IsLocked == LockMode.MpegLock && !tbbLockEQTaps.Pushed)
            {
                MultiPathEchoProfile.IsQam = this.isQam;
                // The profile gets the device reference and QAM flag before Draw, which also
                // receives the symbol rate used to convert taps to microseconds.
                MultiPathEchoProfile.rfmDevice = rfmDevice;
                MultiPathEchoProfile.Draw(echoTapsData, symbolRate);
            }
            else
            {
                MultiPathEchoProfile.Clear();
            }
        }

        /// <summary>
        /// Gets the equalizer load.
        /// </summary>
        /// <param name="echoTapsData">Multipath data (complex). Must be at least echoTapsCount * 2 in length, but
        /// will not use all of it's data if it is larger than needed.</param>
        public void SetEqualizerLoad(short[] echoTapsData)
        {
            // The device computes the equalizer load from the taps and the QAM flag. Without MPEG
            // lock, or with no device, the bar is reset to 0.
            if (rfmDevice != null && rfmDevice.IsLocked == LockMode.MpegLock)
            {
                vwbEqualizerLoad.Value = rfmDevice.GetEqData(echoTapsData, this.isQam);
            }
            else
            {
                vwbEqualizerLoad.Value = 0.0;
            }
        }
        #endregion
        #region OFDM Device Settings
        /// <summary>
        /// Sends OFDM settings to the interface
        /// </summary>
        /// <param name="deviceSettings">OFDM deviceSettings</param>
        public void SetOfdmDeviceSettings(object deviceSettings)
        {
            // A null argument changes nothing: not the stored settings, the status component or
            // the lock-miss counter.
            if (deviceSettings != null)
            {
                // The direct cast needs a DeviceSpecificSettings instance and throws
                // InvalidCastException otherwise. The stored value is replaced even when the
                // status update below is skipped.
                additionalDeviceSettings = (DeviceSpecificSettings)deviceSettings;

                CofdmDeviceSettings boardSettings = deviceSettings as CofdmDeviceSettings;

                // Status fields are copied only while a channel is set and the device is
                // MPEG-locked, and each such call resets the consecutive lock-miss count to zero.
                if (deviceSettings != null && this.currentChannel != null && rfmDevice.IsLocked == LockMode.MpegLock)
                {
                    this.consecutiveLockMisses = 0;
                    // Spectrum inversion is copied for every modulation; each branch below copies
                    // only the fields that belong to the current modulation.
                    ofdmStatusComponent.SpectrumInversion = boardSettings.SpectrumInversion;
                    if (this.currentChannel.ModulationType == ModulationType.DvbC)
                    {
                        ofdmStatusComponent.DvbCConstellation = boardSettings.Constellation;
                    }
                    else if (this.currentChannel.ModulationType == ModulationType.DvbT)
                    {
                        ofdmStatusComponent.Fft = boardSettings.Fft;
                        ofdmStatusComponent.GuardInterval = boardSettings.GuardInterval;
                        ofdmStatusComponent.Constellation = boardSettings.Constellation;
                        ofdmStatusComponent.Hierarchy = boardSettings.Hierarchy;
                        ofdmStatusComponent.CodeRate = boardSettings.CodeRate;
                    }
                    else if (this.currentChannel.ModulationType == ModulationType.DvbT2)
                    {
                        ofdmStatusComponent.BwExtended = boardSettings.BwExtended;
                        ofdmStatusComponent.L1GuardInterval = boardSettings.L1GuardInterval;
                        ofdmStatusComponent.Papr = boardSettings.Papr;
                        ofdmStatusComponent.L1Modulation = boardSettings.L1Modulation;
                        ofdmStatusComponent.L1CodeRate = boardSettings.L1CodeRate;
                        ofdmStatusComponent.L1FecType = boardSettings.L1FecType;
                        ofdmStatusComponent.PilotPattern = boardSettings.PilotPattern;
                        ofdmStatusComponent.NetworkId = boardSettings.NetworkId;
                        ofdmStatusComponent.SystemId = boardSettings.SystemId;
                        ofdmStatusComponent.CellId = boardSettings.CellId;
                        ofdmStatusComponent.T2Frames = boardSettings.T2Frames;
                        ofdmStatusComponent.DataSymbols = boardSettings.DataSymbols;
                        ofdmStatusComponent.T2Version = boardSettings.T2Version;
                        ofdmStatusComponent.T2Profile = boardSettings.T2Profile;
                        ofdmStatusComponent.SisoMiso = boardSettings.SisoMiso;
                        ofdmStatusComponent.FftSize = boardSettings.FftSize;

                        // These flags record whether a common PLP and a selected data PLP were
                        // found in the list; when one was not, its previous entry is cleared after
                        // the loop so stale PLP details do not stay on screen.
                        bool needToClearDataPlp = false;
                        bool needToClearCommonPlp = false;
                        // Stays 0, the first list position, when no data PLP matches the device's
                        // selection.
                        int streamSelection = 0;

                        List<StreamSelection> selections = new List<StreamSelection>();

                        // The device's selection is a PLP Id, while the status bar needs the
                        // position in the data-PLP list. For example, data PLPs with Ids 3, 5 and
                        // 7 and a selection of 5 give index 1.
                        int listSelection = rfmDevice.StreamSelection;

                        for (int i = 0; i < boardSettings.StreamSelections.Count; i++)
                        {
                            // Entries that are not StreamSelectionPlp are skipped by the as-cast
                            // and do not appear in the list.
                            StreamSelectionPlp plp = boardSettings.StreamSelections[i] as StreamSelectionPlp;
                            if (plp != null)
                            {
                                // A common PLP goes to the status component and never into the
                                // selectable list; if there are several, the last one in the list
                                // is kept.
                                if (plp.Type == PlpType.Common)
                                {
                                    ofdmStatusComponent.CommonPlp = plp;
                                    needToClearCommonPlp = true;
                                }
                                else
                                {
                                    selections.Add(plp);
                                    // There is no first-match check here, so if several data PLPs
                                    // share the selected Id, the last of them sets Plp and the
                                    // index.
                                    if (plp.Id == listSelection)
                                    {
                                        ofdmStatusComponent.Plp = plp;
                                        streamSelection = selections.Count - 1;
                                        needToClearDataPlp = true;
                                    }
                                }
                            }
                        }
                        // The status bar gets the full data-PLP list and the matched position
                        // together, so its list and selection stay consistent.
                        sbStatusBar.SetStreamSelectionListAndIndex(selections, streamSelection);
                        if (!needToClearCommonPlp)
                        {
                            ofdmStatusComponent.ClearCommonPLP();
                        }
                        if (!needToClearDataPlp)
                        {
                            ofdmStatusComponent.ClearDataPLP();
                        }
                    }
                    else if (this.currentChannel.ModulationType == ModulationType.IsdbT)
                    {
                        // ISDB-T values are per layer; the segment counts and schemes passed here
                        // are the same collections GetIsdbTKeyModScheme ranks.
                        ofdmStatusComponent.IsdbtGuardInterval = boardSettings.IsdbtGuardInterval;
                        ofdmStatusComponent.IsdbtSystemMode = boardSettings.IsdbtSystemMode;
                        ofdmStatusComponent.IsdbtId = boardSettings.IsdbtId;
                        ofdmStatusComponent.IsdbtLayerSegCount = boardSettings.IsdbtLayerSegCount;
                        ofdmStatusComponent.IsdbtLayerModSchemes = boardSettings.IsdbtLayerModSchemes;
                        ofdmStatusComponent.IsdbtLayerCodeRates = boardSettings.IsdbtLayerCodeRates;
                        ofdmStatusComponent.IsdbtLayerInterLeaveLengths = boardSettings.IsdbtLayerInterLeaveLengths;
                        ofdmStatusComponent.IsdbtLayerPer = boardSettings.IsdbtLayerPer;
                        ofdmStatusComponent.IsdbtLayerPreRsBer = boardSettings.IsdbtLayerPreRSBer;
                    }
                    else if (this.currentChannel.ModulationType == ModulationType.DvbC2)
                    {
                        // DVB-C2 settings are copied at three levels: frame-wide values, then the
                        // selected data slice, then the selected PLP.
                        ofdmStatusComponent.DvbC2Bandwidth = boardSettings.DvbC2Bandwidth;
                        ofdmStatusComponent.DvbC2GuardIntverval = boardSettings.DvbC2GuardIntverval;
                        ofdmStatusComponent.DvbC2FrameLength = boardSettings.DvbC2FrameLength;
                        ofdmStatusComponent.DvbC2DslicCount = boardSettings.DvbC2DslicCount;

                        ofdmStatusComponent.DvbC2NotchBandCount = boardSettings.DvbC2NotchBandCount;

                        ofdmStatusComponent.DvbC2DsliceId = boardSettings.DvbC2DsliceId;
                        ofdmStatusComponent.DvbC2DsliceTunePosition = boardSettings.DvbC2DsliceTunePosition;
                        ofdmStatusComponent.DvbC2DsliceOffsetLeft = boardSettings.DvbC2DsliceOffsetLeft;
                        ofdmStatusComponent.DvbC2DsliceOffsetRight = boardSettings.DvbC2DsliceOffsetRight;
                        ofdmStatusComponent.DvbC2DsliceTimeInterLeaverDepth = boardSettings.DvbC2DsliceTimeInterLeaverDepth;
                        ofdmStatusComponent.DvbC2DsliceType = boardSettings.DvbC2DsliceType;
                        ofdmStatusComponent.DvbC2DsliceFecHeaderType = boardSettings.DvbC2DsliceFecHeaderType;
                        ofdmStatusComponent.DvbC2DsliceConfiguration = boardSettings.DvbC2DsliceConfiguration;
                        ofdmStatusComponent.DvbC2DsliceLeftNotch = boardSettings.DvbC2DsliceLeftNotch;
                        ofdmStatusComponent.DvbC2DslicePlpCount = boardSettings.DvbC2DslicePlpCount;

                        ofdmStatusComponent.DvbC2PlpId = boardSettings.DvbC2PlpId;
                        ofdmStatusComponent.DvbC2PlpBundled = boardSettings.DvbC2PlpBundled;
                        ofdmStatusComponent.DvbC2PlpType = boardSettings.DvbC2PlpType;
                        ofdmStatusComponent.DvbC2PlpPayloadType = boardSettings.DvbC2PlpPayloadType;
                        ofdmStatusComponent.DvbC2PlpGroupId = boardSettings.DvbC2PlpGroupId;
                        ofdmStatusComponent.DvbC2PlpFecType = boardSettings.DvbC2PlpFecType;
                        ofdmStatusComponent.DvbC2PlpModulaiton = boardSettings.DvbC2PlpModulaiton;
                        ofdmStatusComponent.DvbC2PlpCodeRate = boardSettings.DvbC2PlpCodeRate;

                        bool needToClearDataPlp = false;
                        bool needToClearCommonPlp = false;

                        int streamSelection = this.rfmDevice.StreamSelection;

                        List<StreamSelection> selections = new List<StreamSelection>();
                        // The PLP walk matches the DVB-T2 one: common PLPs go to CommonPlp, and
                        // data PLPs form the selectable list.
                        for (int i = 0; i < boardSettings.StreamSelections.Count; i++)
                        {
                            StreamSelectionPlp plp = boardSettings.StreamSelections[i] as StreamSelectionPlp;
                            if (plp != null)
                            {
                                if (plp.Type == PlpType.Common)
                                {
                                    ofdmStatusComponent.CommonPlp = plp;
                                    needToClearCommonPlp = true;
                                }
                                else
                                {
                                    selections.Add(plp);
                                    // Unlike the DVB-T2 branch, only the first data PLP with the
                                    // selected Id is taken, because the flag blocks later matches.
                                    if (plp.Id == rfmDevice.StreamSelection && !needToClearDataPlp)
                                    {
                                        ofdmStatusComponent.Plp = plp;
                                        streamSelection = selections.Count - 1;
                                        needToClearDataPlp = true;
                                    }
                                }
                            }
                        }
                        // Hands the data-PLP list and selection to the status bar, then clears any
                        // PLP section that was not found.
                        sbStatusBar.SetStreamSelectionListAndIndex(selections, streamSelection);
                        if (!needToClearCommonPlp)
                        {
                            ofdmStatusComponent.ClearCommonPLP();
                        }
                        if (!needToClearDataPlp)
                        {
                            ofdmStatusComponent.ClearDataPLP();
                        }
                    }
                }
                else if (this.currentChannel != null)
                {
                    // Misses are counted only while a channel is set. After 8 consecutive unlocked
                    // calls the stream list and OFDM status are cleared, and every later miss
                    // clears them again until a locked call resets the count; for example, 7
                    // misses in a row still leave the last values on screen.
                    this.consecutiveLockMisses++;
                    if(this.consecutiveLockMisses >= 8)
                    {
                        // clear status bar
                        this.sbStatusBar.ClearStreamSelection();

                        // clear OFDM data
                        this.ofdmStatusComponent.ClearAll();

                    }
                }
            }
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Plots one value into both histograms. RF values are special-cased by
        /// spectrumManager.Sleep: while the manager is awake, an RF value is replaced by the last
        /// stored one; while it sleeps, the RF value is plotted and then stored. Without a
        /// spectrumManager, RF values are plotted as given and never stored.
        /// </summary>
        private void SetHistogramValue(HistogramType type, float value)
        {
            if (this.spectrumManager != null && !this.spectrumManager.Sleep)
            {
                // Do NOT record any value for the RF Histogram if we are collecting Constellation or Echo Data.
                if (type == HistogramType.Rf)
                {
                    // This is the value stored during the most recent sleeping period, so the RF
                    // trace repeats it while the manager is awake.
                    value = lastHistogramValueRf;
                }
            }
            
            // NaN values are dropped before plotting and, for RF, before they can be stored.
            if (Single.IsNaN(value)) return;

            // Both histograms always receive the same type and value.
            this.Histogram1.PlotPoint(type, value);
            this.Histogram2.PlotPoint(type, value);

            // Storing happens after plotting, so the stored RF value is the one that was just
            // drawn.
            if (this.spectrumManager != null && this.spectrumManager.Sleep)
            {
                if (type == HistogramType.Rf)
                {
                    this.lastHistogramValueRf = value;
                }
            }                       
        }        

        /// <summary>
        /// Meant to be run in a separate thread. Checks every fifteen minutes
        /// whether the dongle is still present and disconnects from the device when it is not.
        /// </summary>
        private void CheckLicenseDateStartFunc()
        {
            bool done = false;

            // The dongle state is read once before the loop, so an absent dongle leads to a
            // disconnect at once instead of after the first wait.
            this.settings.IsSystemDongled = rfmDevice.IsDongled;

            try
            {
                while (!done)
                {
                    // Once the dongle is gone the loop is marked done and the device is
                    // disconnected; the loop exits only after the following sleep.
                    if (!this.settings.IsSystemDongled)
                    {
                        done = true;
                        this.DisconnectFromDevice();
                    }

                    // 900000 ms is 15 minutes; the thread blocks for that long between checks.
                    Thread.Sleep(900000);
                    // The state is re-read after each wait, and the next pass of the loop acts on
                    // it.
                    this.settings.IsSystemDongled = rfmDevice.IsDongled;
                }
            }
            // This catches circumstances where the user shuts off the application before the
            // thread has ended, thus making the dongle a null object.
            catch (NullReferenceException)
            {
                // no need to do anything with the exception
            }
        }

        /// <summary>
        /// Used to lockout or enable use of the controls on the main form for calibration.
        /// </summary>
        /// <param name="desiredState">When false all controls will be disabled.  When true
        /// they will  be enabled.</param>
        private void EnableDisableAllControls(bool desiredState)
        {
            // Only the form's direct children are visited; in WinForms a disabled parent also
            // makes its child controls report as disabled.
            foreach (Control ctrl in this.Controls)
            {
                // Tab controls of type EnablingTabControl are set through that type, so any
                // Enabled member that type declares is the one that is used.
                EnablingTabControl enablingCtrl = ctrl as EnablingTabControl;
                if (enablingCtrl != null)
                {
                    enablingCtrl.Enabled = desiredState;
                }
                else
                {
                    ctrl.Enabled = desiredState;
                }
            }
        }
    
        private void DeleteEventLogs(string message)
        {
            // Nothing happens unless the source name is registered. The log with the same name is
            // deleted first, and then the source is unregistered.
            if (EventLog.SourceExists("VelnoTra"))
            {
                if (EventLog.Exists("VelnoTra"))
                {
                    EventLog.Delete("VelnoTra");
                }
                EventLog.DeleteEventSource("VelnoTra");
            }
        }
        /// <summary>
        /// Retrieve user settings from disk.
        /// </summary>
        private void LoadClientSettings()
        {
            // A null result selects the defaults branch below; otherwise the stored values are
            // applied to the form.
            this.clientSettings = ClientSettings.Deserialize();
            
            // If there are client settings saved we need to apply
            // them
            if (this.clientSettings != null)
            {
                // Saved window state, size and location are applied to the form, and the
                // test-point mode and offset to TestPointModeManager.
                this.WindowState = this.clientSettings.WindowState;
                this.Size = this.clientSettings.WindowSize;
                this.Location = this.clientSettings.WindowLocation;

                TestPointModeManager.Enabled = this.clientSettings.TestPointModeEnabled;
                TestPointModeManager.Offset = this.clientSettings.TestPointOffset;
            }
            // new user or client settings lost
            else
            {
                // Without saved settings, new ones are filled from the form's current window
                // values and TestPointModeManager, so a later save has complete values.
                this.clientSettings = new ClientSettings();
                
                this.clientSettings.WindowLocation = this.Location;
                this.clientSettings.WindowSize = this.Size;
                this.clientSettings.WindowState = this.WindowState;
                this.clientSettings.TestPointModeEnabled = TestPointModeManager.Enabled;
                this.clientSettings.TestPointOffset = TestPointModeManager.Offset;
            }

            // Load some defaults if there are none specified elsewhere
            if (String.IsNullOrEmpty(GetClientLogPath()))
            {
                // With a device present, GetClientLogPath appends the serial and is never empty,
                // so the Documents default is applied only when rfmDevice is null and LogPath is
                // empty. The check itself can also create the per-device folder.
                this.clientSettings.LogPath = Paths.Documents;
            }
        }

        /// <summary>
        /// With a device present, returns LogPath followed by a backslash and the device serial,
        /// creating that folder if it is missing; for example, LogPath Logs and serial A1 give
        /// Logs\A1. Without a device it returns LogPath unchanged, which may be null or empty.
        /// </summary>
        private string GetClientLogPath()
        {
            if(this.rfmDevice != null)
            {
                string logPath = this.clientSettings.LogPath + "\\" + this.rfmDevice.DeviceSerial;
                if(!System.IO.Directory.Exists(logPath))
                {
                    System.IO.Directory.CreateDirectory(logPath);
                }
                return logPath;
            }
            else
            {
                return this.clientSettings.LogPath;
            }
        }

        /// <summary>
        /// Write user settings to disk.
        /// </summary>
        private void SaveClientSettings()
        {
            // New user, create settings
            if (this.clientSettings == null)
            {
                // The first save creates the settings object, so the values below always have
                // somewhere to go.
                this.clientSettings = new ClientSettings();
            }
           
            // The form's current window values and test-point settings always overwrite whatever
            // was stored before the save.
            this.clientSettings.WindowLocation = this.Location;
            this.clientSettings.WindowSize = this.Size;
            this.clientSettings.WindowState = this.WindowState;
            this.clientSettings.TestPointModeEnabled = TestPointModeManager.Enabled;
            this.clientSettings.TestPointOffset = TestPointModeManager.Offset;

            // The active tab index is recorded only in calibration mode; otherwise the
            // MfgActiveTab value already held is written back unchanged.
            if (this.isCalMode)
            {
                this.clientSettings.MfgActiveTab = tcTabControl.SelectedIndex;
            }

            // The whole settings object is written in one call, after every field has been
            // updated.
            ClientSettings.Serialize(this.clientSettings);
        }
        

        #endregion
    }
}
