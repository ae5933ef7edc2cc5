/*
 * Holds a 16-bit address, a 16-bit length and a byte array that are passed in together.
 */
namespace VelnoTra.Devices.Shared.Demod
{
    using System;
    public struct BcmHexData
    {
        public UInt16 addr;
        public UInt16 len;
        public byte[] data;
        public BcmHexData(UInt16 addr, UInt16 len, byte[] dat)
        {
            this.addr = addr;
            this.len = len;
            this.data = dat;
        }
    }
}
