using System;
using System.Diagnostics;

namespace Win
{
    /// <summary>
    /// Writes messages to the Application event log under one source. Used by the server service
    /// and by the service controller. Under Mono the entries go where MONO_EVENTLOG_TYPE says; by
    /// default they are dropped.
    /// </summary>
    public class CWinEventLog
    {
        private string m_Source;

        public CWinEventLog(string source)
        {
            m_Source = source;
        }

        public void Write(string message)
        {
            Write(message, EventLogEntryType.Information);
        }

        public void Write(string message, EventLogEntryType type)
        {
            // Need to be running as an admin for the first time
            if (!EventLog.SourceExists(m_Source))
            {
                EventLog.CreateEventSource(m_Source, "Application");
            }
            EventLog.WriteEntry(m_Source, message, type);
        }
    }
}
