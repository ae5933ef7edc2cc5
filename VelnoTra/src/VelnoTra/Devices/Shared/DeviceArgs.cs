/*
 * Defines the payloads that device code passes with its events, nested inside DeviceArgs. They
 * cover communication errors, recording progress and status, tuning changes, spectrum sweep
 * points, calibration state changes and flash writes. Each event-args class derives from EventArgs
 * and is marked Serializable, and the two enums attach Description text to their values.
 * Parameterless constructors fill in zero, empty strings or a fixed starting state, so those
 * instances never carry a null string. Some payloads are fixed once built, while others have
 * public setters that any handler can change.
 */
using System;

namespace VelnoTra.Devices.Shared
{
    /// <summary>
    /// Serves only as a container for the nested types; an instance of DeviceArgs itself holds no
    /// state.
    /// </summary>
    public class DeviceArgs
    {

        public DeviceArgs()
        {
        }
        #region Device Event Args

        /// <summary>
        /// Carries one error message that can only be read after construction. The parameterless
        /// form gives an empty string, while the other constructor stores whatever it is passed,
        /// null included.
        /// </summary>
        [Serializable]
        public class ComErrorEventArgs : EventArgs
        {
            private string m_ErrorMessage = "";
            public ComErrorEventArgs()
            {
                m_ErrorMessage = "";
            }
            public ComErrorEventArgs(string errorMessage)
            {
                m_ErrorMessage = errorMessage;
            }
            public string ErrorMessage
            {
                get
                {
                    return m_ErrorMessage;
                }
            }
        }

        #endregion

        #region Record Event Args

        /// <summary>
        /// Holds a single progress number that can only be read after construction. This class
        /// checks no range, so the raiser decides what scale the number uses.
        /// </summary>
        [Serializable]
        public class RecordProgressEventArgs : EventArgs
        {
            private int m_RecordProgress = 0;
            public RecordProgressEventArgs()
            {
                m_RecordProgress = 0;
            }
            public RecordProgressEventArgs(int recordProgress)
            {
                m_RecordProgress = recordProgress;
            }
            public int RecordProgress
            {
                get
                {
                    return m_RecordProgress;
                }
            }
        }

        /// <summary>
        /// Demod Record Status
        /// </summary>
        public enum DemodRecordStatus
        {
            /// <summary>
            /// Used for general/unknown failure
            /// </summary>
            [System.ComponentModel.Description("Unknown Recording Failure")]
            UnknownFailure = -1,
            /// <summary>
            /// Done is 0, and the following members count up from it: NoPsync 1, LostPsync 2,
            /// CouldNotCreateFile 3 and DeviceInUse 4. The Description strings give text for
            /// display.
            /// </summary>
            [System.ComponentModel.Description("Recording Complete")] Done = 0,
            [System.ComponentModel.Description("No Psyncs Detected")] NoPsync,
            [System.ComponentModel.Description("Psyncs Lost")] LostPsync,
            [System.ComponentModel.Description("Could Not Create File")] CouldNotCreateFile,
            [System.ComponentModel.Description("Device in use")] DeviceInUse
        }

        /// <summary>
        /// Unlike the other record payloads, both fields can be set after construction. The default
        /// RecordStat of 0 equals the value of DemodRecordStatus.Done. RecordStat is typed int, so
        /// a DemodRecordStatus value needs a cast to be stored here.
        /// </summary>
        [Serializable]
        public class RecordStatEventArgs : EventArgs
        {
            private int m_RecordStat;
            private string m_ErrorMessage;
            public RecordStatEventArgs()
            {
                m_RecordStat = 0;
                m_ErrorMessage = "";
            }
            /// <summary>
            /// The recordError argument becomes RecordStat, and errorMessage becomes
            /// RecordErrorMessage.
            /// </summary>
            public RecordStatEventArgs(int recordError, string errorMessage)
            {
                m_RecordStat = recordError;
                m_ErrorMessage = errorMessage;
            }
            public int RecordStat
            {
                get
                {
                    return m_RecordStat;
                }
                set
                {
                    m_RecordStat = value;
                }
            }
            public string RecordErrorMessage
            {
                get
                {
                    return m_ErrorMessage;
                }
                set
                {
                    m_ErrorMessage = value;
                }
            }
        }

        #endregion

        #region Tuning Change Event

        /// <summary>
        /// Can only be built with a channel, and the private setter keeps that channel fixed
        /// afterwards. The constructor does not check for null.
        /// </summary>
        [Serializable]
        public class TuningChangeArgs : EventArgs
        {
            public TuningChangeArgs(Settings.Channel channel)
            {
                Channel = channel;
            }
            public Settings.Channel Channel { get; private set; }
        }

        #endregion

        #region Spectrum Event

        /// <summary>
        /// Describes one sweep point together with a progress text. The default constructor gives
        /// zero values and an empty string rather than null.
        /// </summary>
        [Serializable]
        public class SpectrumProgressArgs : EventArgs
        {
            public SpectrumProgressArgs()
            {
                this.Frequency = 0;
                this.Level = 0;
                this.Progress = System.String.Empty;
            }

            /// <summary>
            /// Level is a double, but this constructor takes an int. Points built here therefore
            /// hold whole numbers, and only the setter can store a fractional level.
            /// </summary>
            public SpectrumProgressArgs(int frequency, int level, string progress)
            {
                this.Frequency = frequency;
                this.Level = level;
                this.Progress = progress;
            }
            public int Frequency { get; set; }
            public double Level { get; set; }
            public string Progress { get; set; }
        }

        #endregion

        #region Calibration Events

        /// <summary>
        /// Built without an argument, the State is Unknown (-1), so a handler must check it rather
        /// than assume success.
        /// </summary>
        [Serializable]
        public class CalibrationCompleteEventArgs : EventArgs
        {
            public CalibrationCompleteEventArgs()
            {
                this.State = CalibrationState.Unknown;
            }

            public CalibrationCompleteEventArgs(CalibrationState state)
            {
                this.State = state;
            }

            public CalibrationState State { get; set; }
        }

        /// <summary>
        /// State starts as Aborted, but its public setter lets a handler overwrite it.
        /// </summary>
        [Serializable]
        public class CalibrationAbortedEventArgs : EventArgs
        {
            public CalibrationState State { get; set; }

            public CalibrationAbortedEventArgs()
            {
                this.State = CalibrationState.Aborted;
            }
        }

        /// <summary>
        /// Tells a handler whether the paused calibration needs a prompt shown to the user, and
        /// gives the title and message for it.
        /// </summary>
        [Serializable]
        public class CalibrationPausedEventArgs : EventArgs
        {
            public CalibrationState State { get; set; }

            public bool UserPromptRequired { get; set; }

            public string UserPromptTitle { get; set; }

            public string UserPromptMessage { get; set; }

            public CalibrationPausedEventArgs()
            {
                this.State = CalibrationState.Paused;
                this.UserPromptRequired = false;
                this.UserPromptMessage = System.String.Empty;
                this.UserPromptTitle = System.String.Empty;
            }

            /// <summary>
            /// Chains to the parameterless constructor first, so State is Paused before the prompt
            /// fields are set. This is the only constructor that sets UserPromptRequired to true.
            /// </summary>
            public CalibrationPausedEventArgs(string userPromptTitle, string userPromptMessage)
                : this()
            {
                this.UserPromptRequired = true;
                this.UserPromptTitle = userPromptTitle;
                this.UserPromptMessage = userPromptMessage;
            }
        }

        /// <summary>
        /// The timestamp is local time, read from DateTime.Now when the object is constructed. It
        /// is not taken when the event is raised or handled.
        /// </summary>
        [Serializable]
        public class CalibrationLogEventArgs : EventArgs
        {
            public System.DateTime Timestamp { get; set; }

            public string Message { get; set; }

            public CalibrationLogEventArgs()
            {
                this.Timestamp = System.DateTime.Now;
                this.Message = System.String.Empty;
            }

            public CalibrationLogEventArgs(string message)
            {
                this.Timestamp = System.DateTime.Now;
                this.Message = message;
            }
        }

        /// <summary>
        /// Progress has no enforced range. The default instance has 0, Unknown and an empty
        /// description.
        /// </summary>
        [Serializable]
        public class CalibrationProgressEventArgs : EventArgs
        {
            public int Progress { get; set; }

            public CalibrationState State { get; set; }

            public string Description { get; set; }

            public CalibrationProgressEventArgs()
            {
                this.Progress = 0;
                this.State = CalibrationState.Unknown;
                this.Description = System.String.Empty;
            }

            public CalibrationProgressEventArgs(int progress, CalibrationState state, string description)
            {
                this.Progress = progress;
                this.State = state;
                this.Description = description;
            }
        }

        /// <summary>
        /// Unknown is -1 and InProgress is 0. The others follow in order: Paused 1, Aborted 2,
        /// CompleteError 3 and CompleteSuccess 4.
        /// </summary>
        public enum CalibrationState : int
        {
            [System.ComponentModel.Description("Calibration State Unknown")]
            Unknown = -1,

            [System.ComponentModel.Description("Calibration In Progress")]
            InProgress = 0,

            [System.ComponentModel.Description("Calibration Paused")]
            Paused,

            [System.ComponentModel.Description("Calibration Aborted")]
            Aborted,

            [System.ComponentModel.Description("Calibration Completed With Errors")]
            CompleteError,

            [System.ComponentModel.Description("Calibration Completed Successfully")]
            CompleteSuccess
        }

        #endregion

        #region Flash Write Events

        /// <summary>
        /// Pairs a progress number with the boot loader status of the step being reported.
        /// </summary>
        [Serializable]
        public class FlashWriteProgressEventArgs : EventArgs
        {
            public FlashWriteProgressEventArgs(int progress, Shared.DeviceTypes.BootLoaderStatus status)
            {
                this.Progress = progress;
                this.Status = status;
            }

            public int Progress { get; set; }

            public Shared.DeviceTypes.BootLoaderStatus Status { get; set; }
        }

        [Serializable]
        public class FlashWriteCompleteEventArgs : EventArgs
        {
            /// <summary>
            /// Has no setter or field, so every instance reports Success.
            /// </summary>
            public Shared.DeviceTypes.BootLoaderStatus Status { get { return Shared.DeviceTypes.BootLoaderStatus.Success; } }
        }

        [Serializable]
        public class FlashWriteErrorEventArgs : EventArgs
        {
            /// <summary>
            /// Record and Filename identify where the failed write occurred, and Status gives the
            /// boot loader's result code.
            /// </summary>
            public FlashWriteErrorEventArgs(int record, Shared.DeviceTypes.BootLoaderStatus status, string filename)
            {
                this.Record = record;
                this.Status = status;
                this.Filename = filename;
            }

            public int Record { get; set; }

            public Shared.DeviceTypes.BootLoaderStatus Status { get; set; }

            /// <summary>
            /// Unlike the other members, Filename is a field rather than a property.
            /// </summary>
            public string Filename;
        }


        #endregion

    }
}
