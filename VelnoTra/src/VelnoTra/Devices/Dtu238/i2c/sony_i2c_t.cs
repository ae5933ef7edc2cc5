/*
 * Abstract I2C access for a device driver, where subclasses supply the raw Read and Write calls
 * and the bus lock, and the common helpers build register access on top of them. A register read
 * first writes the one-byte sub-address, then reads the data. A register write sends the
 * sub-address followed by at most 128 data bytes in one transfer. Each common helper takes the
 * lock with a 250 timeout and releases it afterwards, returning the lock's own error if it fails.
 */
using System;

namespace VelnoTra.Devices.Dtu238.i2c
{
	public abstract class sony_i2c_t
	{
		/// <summary>
		/// Limit on data bytes per register write, not counting the sub-address byte.
		/// </summary>
		public const UInt32 BURST_WRITE_MAX = 128;
		public byte gwAddress { get; set; }
		public byte gwSub { get; set; }
		public UInt32 flags { get; set; }
		public object user { get; set; }

		public abstract sony_result_t Read(byte deviceAddress, byte[] pData, UInt32 size, sony_i2c_mode mode);
		public abstract sony_result_t Write(byte deviceAddress, byte[] pData, UInt32 size, sony_i2c_mode mode);
		public abstract sony_result_t I2CLock(int TimeOut);
		public abstract sony_result_t I2CUnlock();

		public virtual sony_result_t CommonReadRegister(byte deviceAddress, byte subAddress, byte[] pData, uint size)
		{
			sony_result_t result = sony_result_t.SONY_RESULT_OK;

			result = I2CLock(250);
			if (result == sony_result_t.SONY_RESULT_OK)
			{
				// Only a start is sent here, without a stop, so the read below starts again from
				// the selected sub-address.
				result = Write(deviceAddress, new byte[] { subAddress }, 1, sony_i2c_mode.START_EN);
				if (result == sony_result_t.SONY_RESULT_OK)
				{
					result = Read(deviceAddress, pData, size, (sony_i2c_mode.START_EN | sony_i2c_mode.STOP_EN));
				}

				// Reached whenever the lock was taken, even if a transfer failed.
				I2CUnlock();
			}

			return result;
		}

		public virtual sony_result_t CommonWriteRegister(byte deviceAddress, byte subAddress, byte[] pData, uint size)
		{
			const int INTERNAL_BURSTWRITE_MAX = 128;

			sony_result_t result = sony_result_t.SONY_RESULT_OK;
			// Room for the sub-address plus the maximum payload; the size check below keeps
			// Array.Copy inside it.
			byte[] data = new byte[INTERNAL_BURSTWRITE_MAX + 1];

			if (size > BURST_WRITE_MAX)
			{
				return sony_result_t.SONY_RESULT_ERROR_ARG;
			}

			data[0] = subAddress;
			Array.Copy(pData, 0, data, 1, size);

			result = I2CLock(250);
			if (result == sony_result_t.SONY_RESULT_OK)
			{
				result = Write(deviceAddress, data, size + 1, (sony_i2c_mode.START_EN | sony_i2c_mode.STOP_EN));
				I2CUnlock();
			}

			return result;
		}
		public abstract sony_result_t ReadRegister(byte deviceAddress, byte subAddress, byte[] pData, uint size);
		public abstract sony_result_t WriteRegister(byte deviceAddress, byte subAddress, byte[] pData, uint size);

		public abstract sony_result_t WriteOneRegister(byte deviceAddress, byte subAddress, byte data);

		public virtual sony_result_t CommonWriteOneRegister(byte deviceAddress, byte subAddress, byte data)
		{
			sony_result_t result = sony_result_t.SONY_RESULT_OK;

			result = I2CLock(250);
			if (result == sony_result_t.SONY_RESULT_OK)
			{
				result = WriteRegister(deviceAddress, subAddress, new byte[] { data }, 1);
				I2CUnlock();
			}

			return result;
		}

		public virtual sony_result_t sony_i2c_SetRegisterBits(byte deviceAddress, byte subAddress, byte data, byte mask)
		{
			sony_result_t result = sony_result_t.SONY_RESULT_OK;

			if (mask == 0x00)
			{
				/* Nothing to be done. */
				return sony_result_t.SONY_RESULT_OK;
			}

			// A full mask skips the read because every bit comes from data. Otherwise bits outside
			// the mask keep the register's value: data 0x0F, mask 0x3C and current 0xC3 give 0x0C
			// | 0xC3 = 0xCF.
			if (mask != 0xFF)
			{
				byte[] currentValue = new byte[1];

				/* Something to be done, failed when read failed. */
				result = ReadRegister(deviceAddress, subAddress, currentValue, 1);
				if (result != sony_result_t.SONY_RESULT_OK)
				{
					return result;
				}

				/* Clear mask bit. */
				data = (byte)((data & mask) | ((uint)currentValue[0] & ((uint)mask ^ 0xFF)));
			}

			result = WriteOneRegister(deviceAddress, subAddress, data);
			return result;
		}
	}
}
