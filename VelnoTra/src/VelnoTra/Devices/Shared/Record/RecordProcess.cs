/*
 * Runs one recording on a background thread. ExecuteRecord starts RecordThreadRun, which sizes an
 * OutputDeviceFile by the record parameter as a packet count and hands it to StreamData with the
 * DtuChannel. StreamData opens the channel and copies FIFO data into the file until the target is
 * reached, ExecuteStop clears m_Recording, or no data or sync is found, then closes the channel.
 * Status codes go to the status callback: 0 done, 1 invalid modulation or no sync, 4 device in
 * use, -1 other errors.
 */
using System;
using System.Linq;
using System.Threading;
using VelnoTra.Settings.Types;

namespace VelnoTra.Devices.Shared.Record
{
    public class RecordProcess
    {
        private const int BUF_SIZE = 1048576;
        private const int PACKET_SIZE = 188;

        private DtuChannel m_DeviceDtu;
        private byte[] m_RecBuff;
        /// <summary>
        /// The number of packets to record; OutputDeviceFile.Open multiplies it by 188 to get the
        /// file size.
        /// </summary>
        private int m_RecordParam;
        private string m_Filename;

        /// <summary>
        /// Set by the recording thread at its start and end, and cleared by ExecuteStop. StreamData
        /// checks it once per loop pass, so a stop takes effect after the current read and write.
        /// </summary>
        private bool m_Recording;
        private Thread m_ThreadRecordProcess;

        DeviceTypes.RecordProgressDelegate m_RecordProgressCallback;
        DeviceTypes.RecordStatusDelegate m_RecordStatusCallback;

        public RecordProcess(ref DtuChannel deviceDtu)
        {
            m_RecBuff = new byte[BUF_SIZE];
            m_DeviceDtu = deviceDtu;
            m_Recording = false;
            m_RecordProgressCallback = null;
            m_RecordStatusCallback = null;
        }
        
        public void RegisterRecordProgressHandle(DeviceTypes.RecordProgressDelegate registerHandle)
        {
            m_RecordProgressCallback = registerHandle;
        }
        
        public void RegisterRecordStatusHandle(DeviceTypes.RecordStatusDelegate registerHandle)
        {
            m_RecordStatusCallback = registerHandle;
        }

        private void FireRecordProgress(int percent)
        {
            if (m_RecordProgressCallback != null)
            {
                m_RecordProgressCallback(percent);
            }
        }

        public void FireRecordStatus(int message, String errorMessage)
        {
            if (m_RecordStatusCallback != null)
            {
                m_RecordStatusCallback(message, errorMessage);
            }
        }

		/// <summary>
		/// Delegates to DtuChannel.GetBitRate, which leaves the channel closed afterwards.
		/// </summary>
		public int GetBitRate()
		{
			return m_DeviceDtu.GetBitRate();
		}

		public void SetRecMode(ModulationType mode)
		{
			m_DeviceDtu.SetRecMode(mode);
		}

		public bool IsRecording()
		{
			return m_Recording;
		}

		public bool ExecuteRecord(string fileName, int recordParam)
		{
			m_RecordParam = recordParam;
            m_Filename = fileName;

			m_ThreadRecordProcess = new Thread(RecordThreadRun);
			m_ThreadRecordProcess.Name = "Record Process Thread";
			m_ThreadRecordProcess.IsBackground = true;
			m_ThreadRecordProcess.Priority = ThreadPriority.Highest;

			m_ThreadRecordProcess.Start();

            //Ensure that RecordThreadRun updates recording state correctly before first call to IsRecording() method
            Thread.Sleep(100);

			return true;
		}

		public void ExecuteStop()
		{
			m_Recording = false;
		}

        private void RecordThreadRun()
		{
			m_Recording = true;
            
            IOutputDevice outDevice = new OutputDeviceFile();

            if (outDevice != null)
            {

                Console.WriteLine("Open Input Device");
                Console.WriteLine("Start Streaming Data");

                outDevice.Open(m_Filename, m_RecordParam);
                StreamData(m_DeviceDtu, outDevice);
                Console.WriteLine("Close Input Device");

                outDevice.Close();

            }
            //Ensure that IsRecording returns false even if an error occurs in the previous usage of m_Recording. 
            m_Recording = false;
		}

		/// <summary>
		/// Returns false only when the channel fails to open. Later failures still return true and
		/// are reported through the status callback.
		/// </summary>
		private bool StreamData(DtuChannel deviceIn, IOutputDevice deviceOut)
		{
			int readSize = 0;
			int buffSize = 0;
			int dataAvail = 0;
            int readTimeout = 0;
            bool calcOffset = true;
            int offset = 0;
            bool failed = false;

	        DTAPINET.DTAPI_RESULT res = deviceIn.Open();
	        if (res != DTAPINET.DTAPI_RESULT.DTAPI_OK)
	        {
		        switch (res)
		        {
			        case DTAPINET.DTAPI_RESULT.DTAPI_E_ATTACHED:
			        case DTAPINET.DTAPI_RESULT.DTAPI_E_IN_USE:
				        FireRecordStatus(4, "Error: Device in use");
			            break;
                    case DTAPINET.DTAPI_RESULT.DTAPI_E_INVALID_DEMODTYPE:
                        FireRecordStatus(1, "Error: Invalid modulation type");
                        break;
			        default:
				        FireRecordStatus(-1, "Unknown error (" + res.ToString() + ")");
			            break;
		        }
		        return false;
	        }

	        while (m_Recording == true)
	        {   
                //Set maximum bytes to read
                buffSize = Math.Min(BUF_SIZE, deviceOut.GetXferSize());
    	        
                //Read packets from input channel
                dataAvail = deviceIn.Read(m_RecBuff, buffSize);

				// Empty reads are retried every 50 ms, and the counter resets on any data. The
				// 102nd consecutive empty read, after about 5 seconds of sleeps, ends the
				// recording with a no-sync error.
				if (dataAvail == 0)
				{
					if (readTimeout++ > 100)
					{
						FireRecordStatus(1, "Error: No Psync");
						failed = true;
						break;
					}
					Thread.Sleep(50);
					continue;
				}
				readTimeout = 0;

                // Only the first read with data is aligned. Bytes before the first sync byte are
                // dropped so the file starts on a packet boundary, and later reads continue the
                // same byte stream, so they need no shift.
                if (calcOffset)
                {
                    offset = GetSyncAlignment();
                    if (offset == PACKET_SIZE)
                    {
                        FireRecordStatus(1, "Error: No Psync");
                        failed = true;
                        break;
                    }
                    dataAvail -= offset;                   
                    calcOffset = false;
                }
                else
                {
                    offset = 0;
                }

                if (offset == 0)
                {
                    //Write to output device
                    Write(deviceOut, m_RecBuff, dataAvail);
                }
                else
                {
                    // A shifted copy is needed because Write and OutputDeviceFile.Write always
                    // take data from index 0 of the array.
                    byte[] buffTemp = new byte[dataAvail];
                    
                    System.Array.Copy(m_RecBuff, offset, buffTemp, 0, dataAvail);

                    //Write to output device
                    Write(deviceOut, buffTemp, dataAvail);
                }

                FireRecordProgress(deviceOut.GetProgress());

                if (deviceOut.IsComplete())
                {
                    break;
                }
            }

            // Reached after a stop, completion or error inside the loop, so the channel is stopped
            // and detached in each of these cases. It is not reached when Open fails.
            deviceIn.Close();

            if (!failed)
            {
                FireRecordStatus(0, "Done");
            }

	        return true;
        }

        /// <summary>
        /// Returns the first index in 0 to 187 where the transport stream sync byte 0x47 appears
        /// there and at the same offset in the next four 188-byte packets, or 188 when none does.
        /// For example, sync bytes at 20, 208, 396, 584 and 772 give 20.
        /// </summary>
        private int GetSyncAlignment()
        {
            int idx = 0;

            //Get start of packet
            for (idx=0; idx<PACKET_SIZE; idx++)
            {
                //Check sync byte exists at possible index and in the next 4 packets
                if (m_RecBuff[idx] == 0x47 &&
                    m_RecBuff[idx + PACKET_SIZE * 1] == 0x47 &&
                    m_RecBuff[idx + PACKET_SIZE * 2] == 0x47 &&
                    m_RecBuff[idx + PACKET_SIZE * 3] == 0x47 &&
                    m_RecBuff[idx + PACKET_SIZE * 4] == 0x47)
                {
                    break;
                }
            }

            return idx;
        }

        /// <summary>
        /// Splits the data into GetXferSize chunks; since StreamData caps each read at that size, a
        /// call writes one chunk. The device is closed at the end of each call, and
        /// OutputDeviceFile reopens its file on every Write.
        /// </summary>
        private void Write(IOutputDevice device, byte[] writeBuffer, int bytesRead)
        {
            int index = 0;
            int bytesWritten = 0;

            while (index < bytesRead)
            {
                if (device == null)
                {
                    break;
                }

                bytesWritten = Math.Min(device.GetXferSize(), bytesRead - index);

                device.Write(writeBuffer, bytesWritten);

                index += bytesWritten;

                Thread.Sleep(1);
            }
            device.Close();
        }
    }
}
