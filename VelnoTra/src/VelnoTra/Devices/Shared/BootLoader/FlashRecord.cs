/*
 * Turns a raw record into a typed record. The first two bytes are read as a 16-bit command in the
 * machine's byte order, and the command picks the record class. Unknown commands give null, which
 * Flash's constructor drops.
 */
using System;

using VelnoTra.Devices.Interface;

namespace VelnoTra.Devices.Shared.BootLoader
{
    static class FlashRecordFactory
    {
        public static IFlashRecord GetRecord(byte[] rawData)
        {
            // Arrays shorter than two bytes make BitConverter throw.
            DeviceTypes.BootLoaderCommands command = (DeviceTypes.BootLoaderCommands) BitConverter.ToInt16(rawData, 0);

             switch (command)
            {
                case DeviceTypes.BootLoaderCommands.Enter:
                     return new EnterFlashRecord(rawData);
                case DeviceTypes.BootLoaderCommands.WriteBlock:
                     return new WriteFlashBlockRecord(rawData);
                case DeviceTypes.BootLoaderCommands.Exit:
                     return new ExitFlashRecord(rawData);
                 default:
                     return null;

             }
            
        }
    }
    class WriteFlashBlockRecord : AbstractFlashRecord
     {
         public WriteFlashBlockRecord(byte[] rawData)
             : base(rawData)
         {
             // Guards against direct construction from another command's data. The factory only
             // calls this for WriteBlock.
             if (this.Command != DeviceTypes.BootLoaderCommands.WriteBlock)
             {
                 throw new InvalidOperationException();
             }
         }
     }
}
