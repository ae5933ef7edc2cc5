/*
 * Writes a fixed number of 188-byte packets to a file. Open creates or empties the file and sets
 * the byte target. Each Write appends up to the bytes still missing, and progress and completion
 * are measured against that target.
 */
using System;
using System.IO;
using System.Linq;

namespace VelnoTra.Devices.Shared.Record
{
    public class OutputDeviceFile : IOutputDevice
    {
        private const int PACKET_SIZE = 188;
        private FileStream m_FileStream;
        ulong m_TotalBytesRead;
        ulong m_RecordSize;
        int m_MaxXferSize;
        private string m_FileName = "";
        private int m_Position;

        public OutputDeviceFile()
        {
            m_MaxXferSize = 1048576; //1MB Buffer
        }

        public bool Open(string deviceName, int packets)
        {
            string deviceDir = deviceName;
            m_FileName = deviceName;

            // The path must contain a backslash. Its directory part is created only when longer
            // than two characters, which skips a bare drive such as "C:".
            deviceDir = deviceDir.Substring(0, deviceDir.LastIndexOf("\\"));

            if (deviceDir.Length > 2)
            {
                Directory.CreateDirectory(deviceDir);
            }

            m_TotalBytesRead = 0;
            // Example: 1000 packets give 188000 bytes. The same value, capped at m_MaxXferSize, is
            // used as the FileStream buffer size, so 0 packets throws there.
            m_RecordSize = (ulong)packets * PACKET_SIZE;
            m_FileStream = new System.IO.FileStream(deviceName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, (int)Math.Min(m_RecordSize, (ulong)m_MaxXferSize), true);
            // The stream is closed right away, and Write reopens the file in append mode on each
            // call. Open returns false in every case.
            m_FileStream.Close();

            return false;
        }

        public void Write(byte[] recBuffArray, int length)
        {
            // Clamps to both the bytes left to reach the record size and the array length, so the
            // file never grows past packets * 188 bytes.
            length = (int)Math.Min(m_RecordSize - m_TotalBytesRead, (ulong)length);
            length = Math.Min(recBuffArray.Length, length);
            using (m_FileStream = new FileStream(m_FileName, FileMode.Append, FileAccess.Write))
            {
                m_FileStream.Write(recBuffArray, 0, length);
            }
            m_TotalBytesRead += (ulong)length;

            UpdateProgress();
        }

        public void UpdateProgress()
        {
            // The percentage of the target written; for example, 94000 of 188000 bytes gives 50.
            m_Position = (int)((m_TotalBytesRead * 100) / m_RecordSize);
        }

        public bool IsComplete()
        {
            if (m_TotalBytesRead >= m_RecordSize)
            {
                return true;
            }
            return false;
        }

        public bool Close()
        {
            m_FileStream.Close();
            return true;
        }
        
        public int GetXferSize()
        {
            return m_MaxXferSize;
        }

        public int GetProgress()
        {
            return m_Position;
        }
    }
}
