using System;
using System.Collections.Generic;
using System.Linq;
using DTAPINET;

///<summary>
/// A class to handle the I2C Communications Interface for the Decode Tec Series of devices
///</summary>

namespace VelnoTra.Devices.Shared
{
    /// <summary>
    /// Wraps the I2C calls of one DTAPI input channel and adds an in-process monitor so threads
    /// here take turns on the bus.
    /// </summary>
    public class I2cCommDecTec
    {
        private DTAPINET.DtInpChannel m_TsIn = null;
        private object m_Lock = null;

        /// <summary>
        /// Constructor class class needs the Transport stream (DTAPI) as input
        /// </summary>
        /// <param name="tsIn"></param>
        public I2cCommDecTec(DtInpChannel tsIn)
        {
            m_TsIn = tsIn;
            m_Lock = new object();
        }

        /// <summary>
        /// I2C Write for List of Bytes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool Write(int address, List<byte> data, int length)
        {
            byte[] byteData = new byte[length];
            // The list's own array replaces the one just allocated, so the number of bytes sent is
            // governed by the data list.
            byteData = data.ToArray();
            bool status = m_TsIn.I2CWrite(address, byteData, length) == DTAPI_RESULT.DTAPI_OK;
            return status;
        }//Write

        public bool Write(int address, ref byte data, int length)
        {
            DTAPI_RESULT dr;
            byte[] byteData = new byte[1] { data };
            dr = m_TsIn.I2CWrite(address, byteData, length);
            data = byteData[0];
            return dr == DTAPI_RESULT.DTAPI_OK;
        }//Write

        /// <summary>
        /// I2C Read from List of Bytes
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool Read(int address, ref List<byte> data, int length)
        {
            // The list's current contents set the size of the read buffer, so callers must
            // pre-fill it with at least length bytes.
            byte[] byteData = data.ToArray();
            bool status = m_TsIn.I2CRead(address, byteData, length) == DTAPI_RESULT.DTAPI_OK;
            data.Clear();
            data.AddRange(byteData);
            return status;
        }//Read

        public bool Read(int address, ref byte data, int length)
        {
            DTAPI_RESULT dr;
            // A one-byte buffer is used, so a length above 1 is larger than the buffer.
            byte[] byteData = new byte[1] { data };
            dr = m_TsIn.I2CRead(address, byteData, length);
            data = byteData[0];
            return dr == DTAPI_RESULT.DTAPI_OK;
        }//Read

        /// <summary>
        /// I2C Lock
        /// </summary>
        /// <returns></returns>
        public bool Lock()
        {
            // The argument -1 is passed to DTAPI as the lock timeout. The local monitor is entered
            // after the device lock whatever the result, so every Lock must be followed by Unlock
            // on the same thread.
            DTAPI_RESULT dr = m_TsIn.I2CLock(-1);
            LocalLock();
            return dr == DTAPI_RESULT.DTAPI_OK;
        }//Lock

        /// <summary>
        /// I2C Unlock
        /// </summary>
        /// <returns></returns>
        public bool Unlock()
        {
            DTAPI_RESULT dr = m_TsIn.I2CUnlock();
            // Monitor.Exit throws SynchronizationLockException when the calling thread does not
            // hold the monitor.
            LocalUnlock();
            return dr == DTAPI_RESULT.DTAPI_OK;
        }

        /// <summary>
        /// Lock the Device within a Multi-Threaded Environment
        /// </summary>
        private void LocalLock()
        {
            System.Threading.Monitor.Enter(m_Lock);
        }//LocalLock

        /// <summary>
        /// UnLock the Device within a Multi-Threaded Environment
        /// </summary>
        private void LocalUnlock()
        {
            System.Threading.Monitor.Exit(m_Lock);
        }//LocalUnlock
    }//I2cCommDecTec
}
