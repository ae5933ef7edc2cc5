/*
 * Defines the delegates and the interface through which a device runs calibration against an
 * IGenerator and reports completion, abort, pause, log text and progress as events, alongside
 * queries for calibration frequencies, levels and QA readings.
 */
using System.Collections.Generic;
using VelnoTra.Assembler;
using VelnoTra.Configuration;
using VelnoTra.Devices.Shared;
using VelnoTra.Devices.Shared.DataProvider;
using VelnoTra.Measurements;
using VelnoTra.Settings;
using VelnoTra.Instruments.Generator;
using VelnoTra.Devices.Shared.Record;
using Microsoft.Win32;
using VelnoTra.Constants;
using VelnoTra.Exceptions;
using VelnoTra.Utilities;
using VelnoTra.Measurements.Ber;
using VelnoTra.Definitions.Measurements;
using VelnoTra.Devices.Shared.DeviceArgs;

namespace VelnoTra.Devices.Interface
{
    public delegate void CalibrationCompleteEventHandler(object sender, CalibrationCompleteEventArgs e);
    public delegate void CalibrationAbortedEventHandler(object sender, CalibrationAbortedEventArgs e);
    public delegate void CalibrationPausedEventHandler(object sender, CalibrationPausedEventArgs e);
    public delegate void CalibrationLogEventHandler(object sender, CalibrationLogEventArgs e);
    public delegate void CalibrationProgressUpdatedEventHandler(object sender, CalibrationProgressEventArgs e);

    /// <summary>
    /// With no access modifier the interface is internal, visible only within this assembly, while
    /// its delegates are public.
    /// </summary>
    interface ICalibrate
    {
        event CalibrationCompleteEventHandler CalibrationCompleteHandler;

        event CalibrationAbortedEventHandler CalibrationAbortedHandler;

        event CalibrationPausedEventHandler CalibrationPausedHandler;

        event CalibrationLogEventHandler CalibrationLogHandler;

        event CalibrationProgressUpdatedEventHandler CalibrationProgressUpdatedHandler;

        void StartCalibration(IGenerator generator, List<double> optionalFrequencies = null);
        void AbortCalibration();
        void ResumeCalibration();
        
        List<double> GetFrequencyList();
        List<double> GetLevelList();
        /// <summary>
        /// Returns the allowed range for one frequency and level pair, as a Specification of
        /// double.
        /// </summary>
        Specification<double> GetLevelSpecification(double frequency, double level);
        Channel GetBasicChannelForLevelsTest(int frequency);
        double GetChannelMeasurementOffset();
        /// <summary>
        /// Hands back two readings through the ref parameters and uses the bool to report whether
        /// they were obtained; as ref parameters, the caller's variables must be assigned before
        /// the call.
        /// </summary>
        bool GetQaLevels(ref double rfLevel, ref double pilotLevel);
        bool LoadQaCalibration();
        bool InitializeQa();
        bool UninitializeQa();
        bool QaInitializeAfterTune();
    }
}
