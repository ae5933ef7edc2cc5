using VelnoTra.Devices.Shared;

namespace VelnoTra.Devices.Interface
{
    interface IFlashRecord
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
        /// </summary>
        byte[][] GetPackets(int maxPacketSize = 16, byte prefix = 0x2b, int prefixCount = 0x02);
    }
}
