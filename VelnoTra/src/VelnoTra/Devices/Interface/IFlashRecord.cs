using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelnoTra.Devices.Interface;
using VelnoTra.Devices.Shared;

namespace VelnoTra.Devices.Interface
{
    public interface IFlashRecord
    {
        DeviceTypes.BootLoaderCommands Command { get; }
        byte[] Key { get; }
        byte[] Block { get; }
        byte[] Payload { get; }
        byte[] Checksum { get; }
        byte[] GetTransmitData();
        /// <summary>
        /// By default the data is split into packets of at most 16 bytes, each preceded by
        /// prefixCount copies of the prefix byte, which is 0x2b twice by default.
        /// Each packet carries prefixCount copies of prefix followed by at most maxPacketSize bytes
        /// of transmit data, so the defaults give packets of up to 18 bytes.
        /// </summary>
        byte[][] GetPackets(int maxPacketSize = 16, byte prefix = 0x2B, int prefixCount = 2);
    }
}

namespace VelnoTra.Devices.Shared.BootLoader
{
    internal abstract class AbstractFlashRecord : IFlashRecord
    {
        #region Constructors

        /// <summary>
        /// The raw layout is a 2-byte little-endian command at offset 0, an 8-byte key at offset 2
        /// and, for WriteBlock only, a 2-byte block at 10, 64 payload bytes at 12 and a 2-byte
        /// checksum at 76, so rawData must hold at least 78 bytes for WriteBlock and 10 otherwise.
        /// </summary>
        public AbstractFlashRecord(byte[] rawData)
        {
            m_command = (DeviceTypes.BootLoaderCommands)BitConverter.ToInt16(rawData, 0);
            m_key = new byte[8];
            Array.Copy(rawData, 2, m_key, 0, m_key.Length);

            // A command other than Enter, Exit or WriteBlock leaves block, payload and checksum
            // null, and GetTransmitData then sizes its buffer as 78 bytes, leaving the last 68
            // zero.
            switch (m_command)
            {
                case DeviceTypes.BootLoaderCommands.Enter:
                case DeviceTypes.BootLoaderCommands.Exit:
                    m_block = new byte[0];
                    m_payload = new byte[0];
                    m_checksum = new byte[0];
                    break;
                case DeviceTypes.BootLoaderCommands.WriteBlock:
                    m_block = new byte[2];
                    m_payload = new byte[64];
                    m_checksum = new byte[2];
                    Array.Copy(rawData, 10, m_block, 0, m_block.Length);
                    Array.Copy(rawData, 12, m_payload, 0, m_payload.Length);
                    Array.Copy(rawData, 12 + m_payload.Length, m_checksum, 0, m_checksum.Length);
                    break;
            }
        }

        #endregion

        #region Member Variables

        DeviceTypes.BootLoaderCommands m_command;
        byte[] m_key;
        byte[] m_block;
        byte[] m_payload;
        byte[] m_checksum;

        #endregion

        #region IFlashRecord

        /// <summary>
        /// A two-byte number that represents the command and data to be sent to the RFX-Pert.
        /// </summary>
        public DeviceTypes.BootLoaderCommands Command
        {
            get
            {
                return m_command;
            }
        }

        /// <summary>
        /// An eight-byte key which is used to unlock the RFX-Pert's bootloader.
        /// </summary>
        public byte[] Key
        {
            get
            {
                return m_key;
            }
        }

        /// <summary>
        /// A two-byte number that represents the block to write
        /// </summary>
        public byte[] Block
        {
            get
            {
                return m_block;
            }
        }

        /// <summary>
        /// A 64-byte firmware block
        /// </summary>
        public byte[] Payload
        {
            get
            {
                return m_payload;
            }
        }

        /// <summary>
        /// A two-byte number that represents the checksum of the Payload field
        /// </summary>
        public byte[] Checksum
        {
            get
            {
                return m_checksum;
            }
        }

        /// <summary>
        /// Returns a raw, structured array of bytes that can be written to the RFX-Pert
        /// </summary>
        public byte[] GetTransmitData()
        {
            byte[] retVal;
            switch (m_command)
            {
                case DeviceTypes.BootLoaderCommands.Enter:
                case DeviceTypes.BootLoaderCommands.Exit:
                    // 2 command bytes plus 8 key bytes give 10.
                    retVal = new byte[10];
                    break;
                case DeviceTypes.BootLoaderCommands.WriteBlock:
                default:
                    // 2 + 8 + 2 + 64 + 2 gives 78, the WriteBlock layout read by the constructor.
                    retVal = new byte[78];
                    break;
            }

            int index = 0;
            // The command goes out in the machine's byte order through BitConverter, matching the
            // ToInt16 read in the constructor.
            Array.Copy(BitConverter.GetBytes((UInt16)m_command), 0, retVal, index, 2); index += 2;
            Array.Copy(m_key, 0, retVal, index, m_key.Length); index += m_key.Length;

            // The null checks cover commands outside the switch; the length checks skip the empty
            // arrays that Enter and Exit use.
            if (m_block != null && m_block.Length > 0)
            {
                Array.Copy(m_block, 0, retVal, index, m_block.Length); index += m_block.Length;
            }

            if (m_payload != null && m_payload.Length > 0)
            {
                Array.Copy(m_payload, 0, retVal, index, m_payload.Length); index += m_payload.Length;
            }

            if (m_checksum != null && m_checksum.Length > 0)
            {
                Array.Copy(m_checksum, 0, retVal, index, m_checksum.Length); index += m_checksum.Length;
            }

            return retVal;
        }

        /// <summary>
        /// Returns a list of byte[] representations that are ready to be transmitted
        /// to the RFX-Pert for re-programming.
        /// </summary>
        public byte[][] GetPackets(int maxPacketSize = 16, byte prefix = 0x2B, int prefixCount = 2)
        {
            // A 78-byte WriteBlock record with the defaults gives four full packets of 16 data
            // bytes and one last packet of 14, each preceded by two 0x2B bytes; a 10-byte Enter or
            // Exit record gives a single 12-byte packet.
            var retVal = new List<byte[]>();
            var data = new List<byte>(GetTransmitData());

            // To handle packets that exceed the maximum size
            while (data.Count >= maxPacketSize)
            {
                var nextPacket = new byte[maxPacketSize + prefixCount];

                for (int j = 0; j < prefixCount; j++)
                {
                    nextPacket[j] = prefix;
                }

                // ToArray copies the whole remaining list on every pass, which is cheap only
                // because records are at most 78 bytes.
                Array.Copy(data.ToArray(), 0, nextPacket, prefixCount, maxPacketSize);
                data.RemoveRange(0, maxPacketSize);
                retVal.Add(nextPacket);
            }

            // To catch smaller packets:
            if (data.Count > 0)
            {
                var nextPacket = new byte[data.Count + prefixCount];

                for (int j = 0; j < prefixCount; j++)
                {
                    nextPacket[j] = prefix;
                }

                Array.Copy(data.ToArray(), 0, nextPacket, prefixCount, data.Count);
                retVal.Add(nextPacket);
            }

            return retVal.ToArray();
        }

        #endregion
    }

    internal class EnterFlashRecord : AbstractFlashRecord
    {
        /// <summary>
        /// The command is checked after the base constructor has already parsed rawData, so a
        /// mismatched record throws only once parsing has succeeded.
        /// </summary>
        public EnterFlashRecord(byte[] rawData)
            : base(rawData)
        {
            if (this.Command != DeviceTypes.BootLoaderCommands.Enter)
                throw new InvalidOperationException();
        }
    }

    internal class ExitFlashRecord : AbstractFlashRecord
    {
        public ExitFlashRecord(byte[] rawData)
            : base(rawData)
        {
            if (this.Command != DeviceTypes.BootLoaderCommands.Exit)
                throw new InvalidOperationException();
        }
    }
}
