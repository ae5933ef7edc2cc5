/*
 * Holds a bootloader image as an ordered list of records and sends it to a device over I2C. Raw
 * records come from ParseFile or ParseText, which turn hex text lines into byte arrays, and are
 * then passed to the constructor, which keeps only the record kinds it recognises. WriteFlash goes
 * through the records in order, writes each record's packets, reads back a status after each
 * record, and reports through events: progress after every packet, then either an error carrying
 * the record index and Filename, or completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

#region Using Directives

using VelnoTra.Devices.Interface;
using VelnoTra.Devices.Shared;
using VelnoTra.Devices.Shared.BootLoader;
using static VelnoTra.Devices.Shared.DeviceArgs;

using VelnoTra.Settings.Types;

#endregion

namespace VelnoTra.Devices.Shared.BootLoader
{
    internal class Flash : IEnumerable<IFlashRecord>
    {
        #region Fields

        private List<IFlashRecord> m_records;
        private string m_filename = "";

        #endregion
        #region Constructor

        public Flash()
        {
            m_records = new List<IFlashRecord>();
        }

        /// <summary>
        /// Each raw record goes through FlashRecordFactory; unrecognised commands come back null
        /// and are dropped, so Count can be lower than rawRecords.Length and later indexes shift
        /// down.
        /// </summary>
        public Flash(byte[][] rawRecords)
        {
            m_records = new List<IFlashRecord>();

            IFlashRecord rec;
            foreach (byte[] rawRec in rawRecords)
            {
                rec = FlashRecordFactory.GetRecord(rawRec);

                if (rec != null)
                {
                    m_records.Add(rec);
                }
            }
        }
        #endregion
        #region Events

        public event DeviceTypes.FlashWriteProgressEventHandler FlashWriteProgress;
        public event DeviceTypes.FlashWriteCompleteEventHandler FlashWriteComplete;
        public event DeviceTypes.FlashWriteErrorEventHandler FlashWriteError;
        #endregion
        #region Properties
        /// <summary>
        /// Taken from the first kept record; null when no record was kept.
        /// </summary>
        public byte[] BootloaderKey
        {
            get
            {
                if (m_records.Count > 0)
                {
                    return m_records[0].Key;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Bytes 62 and 63 of the fourth kept record's payload; that payload must be at least 64
        /// bytes long, otherwise indexing throws.
        /// </summary>
        public byte[] BootloaderChecksum
        {
            get
            {
                if (m_records.Count > 3)
                {
                    return new byte[] { m_records[3].Payload[62], m_records[3].Payload[63] };
                }
                else
                {
                    return null;
                }
            }
        }

        public IFlashRecord this[int index]
        {
            get { return m_records[index]; }
        }

        public int Count
        {
            get { return m_records.Count; }
        }
        public string Filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }
        #endregion

        #region IEnumerable<IFlashRecord> Members

        public IEnumerator<IFlashRecord> GetEnumerator()
        {
            return m_records.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_records.GetEnumerator();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blocks the caller, waiting 25 ms per packet. With no records, it raises
        /// FlashWriteComplete at once.
        /// </summary>
        public void WriteFlash(int devAddr, DeviceTypes.I2CCommunication i2cWrite, DeviceTypes.I2CCommunication i2cRead)
        {

            int pckSum = 0;
            int pckNum = 0;
            int pageNum = 0;
            byte[] tmpSt = new byte[3];
            DeviceTypes.BootLoaderStatus status = DeviceTypes.BootLoaderStatus.Success;

            // The first pass only counts packets so progress has a denominator; both passes call
            // GetPackets with the same arguments, so the counts match.
            foreach (IFlashRecord rec in m_records)
            {
                foreach (byte[] data in rec.GetPackets(16, 43, 2))
                {
                    pckSum++;
                }
            }

            foreach (IFlashRecord rec in m_records)
            {
                foreach (byte[] data in rec.GetPackets(16, 43, 2))
                {
                    i2cWrite(devAddr, data, data.Length);
                    System.Threading.Thread.Sleep(25);
                    pckNum++;

                    // The percentage is truncated to an int: after 10 of 40 packets it is 10 / 40
                    // * 100 = 25. The status passed here is the one read after the previous
                    // record, or Success for the first record.
                    OnFlashWriteProgress(new FlashWriteProgressEventArgs((int)((double)pckNum / (double)pckSum * 100), status));
                }
                // Only the first of the three bytes read is used, as the status.
                i2cRead(devAddr, tmpSt, tmpSt.Length);
                status = (DeviceTypes.BootLoaderStatus)tmpSt[0];

                // A status of Success or raw 0 lets the write go on, and an Exit record's status
                // is never checked. pageNum is the number of records that passed, so it is the
                // index of the record that failed.
                if (status != DeviceTypes.BootLoaderStatus.Success && status != 0
                        && rec.Command != DeviceTypes.BootLoaderCommands.Exit)
                {
                    OnFlashWriteError(new FlashWriteErrorEventArgs(pageNum, status, this.Filename));
                    // Returns without raising FlashWriteComplete.
                    return;
                }
                else
                {
                    pageNum++;
                }
            }

            OnFlashWriteComplete(new FlashWriteCompleteEventArgs());
        }

        protected virtual void OnFlashWriteProgress(FlashWriteProgressEventArgs e)
        {
            if (FlashWriteProgress != null)
            {
                FlashWriteProgress(this, e);
            }
        }

        protected virtual void OnFlashWriteComplete(FlashWriteCompleteEventArgs e)
        {
            if (FlashWriteComplete != null)
            {
                FlashWriteComplete(this, e);
            }
        }

        protected virtual void OnFlashWriteError(FlashWriteErrorEventArgs e)
        {
            if (FlashWriteError != null)
            {
                FlashWriteError(this, e);
            }
        }

        /// <summary>
        /// Each line is read as hex pairs, so "0A1F" gives { 0x0A, 0x1F }. A line of odd length
        /// makes Substring throw, a non-hex pair makes Convert.ToByte throw, and an empty line
        /// gives an empty array.
        /// </summary>
        public static byte[][] ParseText(string[] lines)
        {
            List<byte[]> records = new List<byte[]>();

            foreach (string line in lines)
            {
                records.Add(Enumerable.Range(0, line.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(line.Substring(x, 2), 16)).ToArray());
            }

            return records.ToArray();
        }


        public static byte[][] ParseFile(string filename)
        {
            return (ParseText(File.ReadAllLines(filename)));
        }
        #endregion
    }
}
