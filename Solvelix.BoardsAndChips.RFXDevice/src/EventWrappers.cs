using System;

using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    /// <summary>
    /// A client-side MarshalByRefObject that the server calls. It passes server events on to local
    /// handlers, with itself as sender.
    /// </summary>
    public class ComErrorEventWrapper : MarshalByRefObject
    {
        public event Solvelix.BoardsAndChips.RFXDevice.ComErrorEventHandler MyEvent;

        public ComErrorEventWrapper() { }

        public ComErrorEventWrapper(ComErrorEventHandler handler)
        {
            if (handler != null)
            {
                MyEvent += handler;
            }
        }


        // The real event handler called by the server side.
        public void ServerEventHandler(object sender, Common.ComErrorEventArgs e)
        {
            // Forward the event
            if (MyEvent != null)
            {
                // The handler list is not copied before the call, so a handler removed by another
                // thread at this moment can make MyEvent null.
                MyEvent(this, e);
            }
        }

        // The following method is overridden to provide lifetime services.
        public override object InitializeLifetimeService()
        {
            // An unlimited lease keeps the server's callback target alive.
            return null;
        }
    }

    /// <summary>
    /// Passes record progress events from the server on to local handlers.
    /// </summary>
    public class RecordProgressEventWrapper : MarshalByRefObject
    {
        public event RecordProgressEventHandler MyEvent;


        public RecordProgressEventWrapper() { }

        public RecordProgressEventWrapper(RecordProgressEventHandler handler)
        {
            if (handler != null)
            {
                MyEvent += handler;
            }
        }


        // The real event handler called by the server side.
        public void ServerEventHandler(object sender, Common.RecordProgressEventArgs e)
        {
            // Forward the event
            if (MyEvent != null)
            {
                MyEvent(this, e);
            }
        }

        // The following method is overridden to provide lifetime services.
        public override object InitializeLifetimeService()
        {
            // An unlimited remoting lease.
            return null;
        }
    }

    /// <summary>
    /// Passes record status events from the server on to local handlers.
    /// </summary>
    public class RecordStatEventWrapper : MarshalByRefObject
    {
        public event RecordStatEventHandler MyEvent;

        public RecordStatEventWrapper() { }

        public RecordStatEventWrapper(RecordStatEventHandler handler)
        {
            if (handler != null)
            {
                MyEvent += handler;
            }
        }


        // The real event handler called by the server side.
        public void ServerEventHandler(object sender, Common.RecordStatEventArgs e)
        {
            // Forward the event
            if (MyEvent != null)
            {
                MyEvent(this, e);
            }
        }

        // The following method is overridden to provide lifetime services.
        public override object InitializeLifetimeService()
        {
            // An unlimited remoting lease.
            return null;
        }
    }


    /// <summary>
    /// Passes frequency events from the server on to local handlers.
    /// </summary>
    public class FrequencyEventWrapper : MarshalByRefObject
    {
        public event FrequencyEventHandler MyEvent;

        public FrequencyEventWrapper() { }

        public FrequencyEventWrapper(FrequencyEventHandler handler)
        {
            if (handler != null)
            {
                MyEvent += handler;
            }
        }


        // The real event handler called by the server side.
        public void ServerEventHandler(object sender, Common.FrequencyEventArgs e)
        {
            // Forward the event
            if (MyEvent != null)
            {
                MyEvent(this, e);
            }
        }

        // The following method is overridden to provide lifetime services.
        public override object InitializeLifetimeService()
        {
            // An unlimited remoting lease.
            return null;
        }
    }

    /// <summary>
    /// A container for event data and status codes shared by server and clients. The nested types
    /// are serializable so that they can cross remoting.
    /// </summary>
    public class Common
    {
        [Serializable()]
        public class ComErrorEventArgs : EventArgs
        {
            // use of member variables to store event specific info
            // and properties to read it
            private string m_ErrorMessage;

            public ComErrorEventArgs()
            {
                // An empty message, so readers never see null from this constructor.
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


        [Serializable()]
        public class RecordProgressEventArgs : EventArgs
        {
            // use of member variables to store event specific info
            // and properties to read it
            private int m_RecordProgress;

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
        };

        [Serializable()]
        public class RecordStatEventArgs : EventArgs
        {
            // use of member variables to store event specific info
            // and properties to read it
            private int m_RecordStat;

            public RecordStatEventArgs()
            {
                m_RecordStat = 0;
            }

            /// <summary>
            /// RecordStat is meant to hold a DemodRecordStatus value as an int.
            /// </summary>
            public RecordStatEventArgs(int recordError)
            {
                m_RecordStat = recordError;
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
        };

        /// <summary>
        /// Event Args for Frequency Events
        /// </summary>
        [Serializable()]
        public class FrequencyEventArgs : EventArgs
        {
            // use of member variables to store event specific info
            // and properties to read it
            private int m_Frequency;
            private int m_Modulation;
            private int m_Param0;
            private int m_Param1;
            private int m_Param2;


            public FrequencyEventArgs()
            {
                this.m_Frequency = 0;
                this.m_Modulation = 0;
                this.m_Param0 = 0;
                this.m_Param1 = 0;
                this.m_Param2 = 0;
            }

            public FrequencyEventArgs(int frequency, int modulationType, int param0, int param1, int param2)
            {
                this.m_Frequency = frequency;
                this.m_Modulation = modulationType;
                this.m_Param0 = param0;
                this.m_Param1 = param1;
                this.m_Param2 = param2;
            }

            public int Frequency
            {
                get { return m_Frequency; }
                set { m_Frequency = value; }
            }

            public int Modulation
            {
                get { return m_Modulation; }
                set { m_Modulation = value; }
            }

            public int Param0
            {
                get { return m_Param0; }
                set { m_Param0 = value; }
            }

            public int Param1
            {
                get { return m_Param1; }
                set { m_Param1 = value; }
            }

            public int Param2
            {
                get { return m_Param2; }
                set { m_Param2 = value; }
            }

        };


        /// <summary>
        /// Negative values are failures, 0 is success, and positive values are specific failures.
        /// </summary>
        public enum DemodRecordStatus
        {
            [System.ComponentModel.DescriptionAttribute("Unknown Recording Failure")]
            UnknownFailure = -1,
            [System.ComponentModel.DescriptionAttribute("Recording Complete")]
            Done = 0,
            [System.ComponentModel.DescriptionAttribute("No Psyncs Detected")]
            NoPsync = 1,
            [System.ComponentModel.DescriptionAttribute("Psyncs Lost")]
            LostPsync = 2,
            [System.ComponentModel.DescriptionAttribute("Could Not Create File")]
            CouldNotCreateFile = 3,
            [System.ComponentModel.DescriptionAttribute("Device in use")]
            DeviceInUse = 4
        };


    }
}
