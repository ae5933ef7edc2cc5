/*
 * Drives a register-mapped device over I2C and adapts DTAPINET input channels to the sony_i2c_t
 * bus interface. A PSoC object holds the bus and device address and builds an IO expander, two
 * DACs, a dual-channel ADC and a single ADC. Each of these keeps a parent reference and reaches
 * the bus only through the parent's private ReadReg and WriteReg, which nested classes may call.
 * Nothing is cached: every get reads the device, and the bit-field setters read a register block,
 * change some bits and write the whole block back. Failed reads give zero bytes or false and write
 * results are discarded, so callers cannot tell a failure from a real zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VelnoTra.Devices;
using System.Net;

namespace VelnoTra.Devices.Dtu238.i2c
{
	public class PSoC
	{
		#region declarations

		private sony_i2c_t m_i2c = null;
		/// <summary>
		/// Default device address; the constructor overwrites it.
		/// </summary>
		private byte m_address = 0x18;

		/// <summary>
		/// Two-bit level kept in the low two bits of each converter's control byte.
		/// </summary>
		public enum Power : byte
		{
			Off		= 0x00,
			Low		= 0x01,
			Medium	= 0x02,
			High	= 0x03,
		}

		/// <summary>
		/// Raw byte stored unchanged in an ADC gain byte; getters cast the byte read back, so a
		/// byte matching no member gives an unnamed value.
		/// </summary>
		public enum Gain : byte
		{
			GAIN_0_06 = 0x00,
			GAIN_0_12 = 0x01 << 4,
			GAIN_0_18 = 0x02 << 4,
			GAIN_0_25 = 0x03 << 4,
			GAIN_0_31 = 0x04 << 4,
			GAIN_0_37 = 0x05 << 4,
			GAIN_0_43 = 0x06 << 4,
			GAIN_0_50 = 0x07 << 4,
			GAIN_0_56 = 0x08 << 4,
			GAIN_0_62 = 0x09 << 4,
			GAIN_0_68 = 0x0A << 4,
			GAIN_0_75 = 0x0B << 4,
			GAIN_0_81 = 0x0C << 4,
			GAIN_0_87 = 0x0D << 4,
			GAIN_0_93 = 0x0E << 4,
			GAIN_1_00 = (0x0F << 4) | 0x08,
			GAIN_1_06 = (0x0E << 4) | 0x08,
			GAIN_1_14 = (0x0D << 4) | 0x08,
			GAIN_1_23 = (0x0C << 4) | 0x08,
			GAIN_1_33 = (0x0B << 4) | 0x08,
			GAIN_1_46 = (0x0A << 4) | 0x08,
			GAIN_1_60 = (0x09 << 4) | 0x08,
			GAIN_1_78 = (0x08 << 4) | 0x08,
			GAIN_2_00 = (0x07 << 4) | 0x08,
			GAIN_2_27 = (0x06 << 4) | 0x08,
			GAIN_2_67 = (0x05 << 4) | 0x08,
			GAIN_3_20 = (0x04 << 4) | 0x08,
			GAIN_4_00 = (0x03 << 4) | 0x08,
			GAIN_5_33 = (0x02 << 4) | 0x08,
			GAIN_8_00 = (0x01 << 4) | 0x08,
			GAIN_16_0 = (0x00 << 4) | 0x08,
			GAIN_24_0 = 0x07 << 2,
			GAIN_48_0 = 0x03 << 2,
		}

		#endregion

		#region ctors

		/// <summary>
		/// Sub-objects are built after the bus and address are set; the two DACs differ only in
		/// their control register, 0x01 or 0x03.
		/// </summary>
		public PSoC(sony_i2c_t i2c, byte address = 0x18)
		{
			m_i2c = i2c;
			m_address = address;

			m_io = new IoExpander(this);
			m_dac1 = new Dac(this, 0x01);
			m_dac2 = new Dac(this, 0x03);
			m_adc1 = new DualAdc(this);
			m_adc2 = new Adc(this);
		}

		#endregion

		#region public properties
		IoExpander m_io = null; public IoExpander IO { get { return m_io; } }
		Dac m_dac1 = null; public Dac Dac1 { get { return m_dac1; } }
		Dac m_dac2 = null; public Dac Dac2 { get { return m_dac2; } }
		DualAdc m_adc1 = null; public DualAdc Adc1 { get { return m_adc1; } }
		Adc m_adc2 = null; public Adc Adc2 { get { return m_adc2; } }
		#endregion

		#region public members
		/// <summary>
		/// Writes all of buffer starting at reg; params lets callers pass loose bytes. True only
		/// for SONY_RESULT_OK.
		/// </summary>
		private bool WriteReg(byte reg, params byte[] buffer)
		{
            bool retval = m_i2c.WriteRegister(m_address, reg, buffer as byte[], (uint)buffer.Length) == sony_result_t.SONY_RESULT_OK;
			return retval;
		}

		/// <summary>
		/// The buffer length sets how many bytes are read from reg onward.
		/// </summary>
		private bool ReadReg(byte reg, byte[] buffer)
		{
			return m_i2c.ReadRegister(m_address, reg, buffer, (uint)buffer.Length) == sony_result_t.SONY_RESULT_OK;
		}

		/// <summary>
		/// Returns 0 on a failed read, indistinguishable from a register holding 0.
		/// </summary>
		private byte ReadReg(byte subAddress)
		{
			byte[] buf = new byte[1];
			if (ReadReg(subAddress, buf))
				return buf[0];
			return 0;
		}

		//
		// 0x0F
		//
		public byte Version
		{
			get
			{
				return ReadReg(0x0F);
			}
		}

		//
		// 0x0E
		//
		public double MeasurementAttenuator
		{
			get
			{
				// The low seven bits count quarter steps: raw 42 reads as 10.5.
				double tmp = ReadReg(0x0E) & 0x7F;
				return tmp / 4.0;
			}
			set
			{
				// Multiplying by 4 and casting truncates to a quarter step (10.6 gives 42, read
				// back as 10.5); bit 7 is always written as 0, so 40 gives 160, masked to 32, read
				// back as 8.0.
				byte tmp = (byte)(value * 4);
				WriteReg(0x0E, (byte)(tmp & 0x7F));
			}
		}

		//
		// 0x0D
		//
		public double DemodAttenuator
		{
			get
			{
				double tmp = ReadReg(0x0D) & 0x7F;
				return tmp / 4.0;
			}
			set
			{
				// Same quarter-step coding as MeasurementAttenuator, on register 0x0D.
				byte tmp = (byte)(value * 4);
				WriteReg(0x0D, (byte)(tmp & 0x7F));
			}
		}

		//
		// 0x00
		//
		public bool Dac1On { get { return GetBit(0); } }
		public bool Dac2On { get { return GetBit(1); } }
		public bool Adc2DataReady { get { return GetBit(2); } }
		public bool Adc1DataReady { get { return GetBit(3); } }

		/// <summary>
		/// A BitArray over bytes numbers bits from the least significant bit of the first byte; a
		/// failed read reports false.
		/// </summary>
		private bool GetBit(int bit)
		{
			byte[] gbit = new byte[1];
			if (ReadReg(0x00, gbit))
			{
				BitArray Dac1ctrl = new BitArray(gbit);
				return Dac1ctrl[bit];
			}
			return false;
		}
		#endregion
		#region subclass DualAdc
		//
		// 0x07, 0x08
		//
		public class DualAdc
		{
			/// <summary>
			/// The control block is three bytes read and written together at CREG; the data block
			/// is four bytes at DREG.
			/// </summary>
			private const byte CREG = 0x07;
			private const byte DREG = 0x08;

			private PSoC m_parent = null;
			internal DualAdc(PSoC parent)
			{
				m_parent = parent;
			}

			/// <summary>
			/// A failed read yields zeros, so a setter that follows writes zeros back into every
			/// other control field.
			/// </summary>
			private byte[] GetControl()
			{
				byte[] data = new byte[3];
				if (m_parent.ReadReg(CREG, data))
					return data;
				return new byte[3];
			}

			private void SetControl(byte[] ctrl)
			{
				m_parent.WriteReg(CREG, ctrl);
			}

			/// <summary>
			/// Read-modify-write of one bit: positions 0-7 are control byte 0, 8-15 byte 1, 16-23
			/// byte 2.
			/// </summary>
			private void SetCtrlBit(int position, bool value)
			{
				byte[] raw = GetControl();
				BitArray ctrl = new BitArray(raw);
				ctrl[position] = value;
				ctrl.CopyTo(raw, 0);
				SetControl(raw);
			}

			private bool GetCtrlBit(int position)
			{
				byte[] raw = GetControl();
				BitArray ctrl = new BitArray(raw);
				return ctrl[position];
			}

			//
			public byte[] Data()
			{
				// Channel 1 is in the first two bytes and channel 2 in the last two, high byte
				// first as GetDataChannel1 and GetDataChannel2 decode them.
				byte[] data = new byte[4];
				if (m_parent.ReadReg(DREG, data))
					return data;
				return new byte[4];
			}

			//
			// power
			public Power PowerSetting
			{
				get
				{
					byte[] ctrl = GetControl();
					return (Power)(ctrl[0] & 0x03);
				}

				set
				{
					byte[] ctrl = GetControl();
					// Clears bits 0-1 and ORs in the level, keeping bits 2-7 as read.
					ctrl[0] &= 0xFC;
					ctrl[0] |= (byte)value;
					SetControl(ctrl);
				}
			}

			//
			// resolution
			public int Resolution
			{
				get
				{
					byte[] ctrl = GetControl();
					// Bits 3-5 hold resolution minus 7: a field of 5 reads as 12, and a field of 7
					// would read as 14, outside the setter's range.
					return ((ctrl[0] >> 3) & 0x07) + 7;
				}

				set
				{
					if (value < 7 || 13 < value)
						throw new ArgumentOutOfRangeException();

					byte[] ctrl = GetControl();
					ctrl[0] &= 0xC7;
					// E.g. 12 stores (12 - 7) << 3 = 0x28 after 0xC7 has cleared bits 3-5.
					ctrl[0] |= (byte)((value - 7) << 3);
					SetControl(ctrl);
				}
			}

			public bool DataReady
			{
				// Bits 2, 6 and 7 share control byte 0 with power and resolution, which is why
				// each change is a read-modify-write.
				get { return GetCtrlBit(2); }
				set { SetCtrlBit(2, value); }
			}

			public bool FreeRunning
			{
				get { return GetCtrlBit(6); }
				set { SetCtrlBit(6, value); }
			}

			public bool Start
			{
				get { return GetCtrlBit(7); }
				set { SetCtrlBit(7, value); }
			}

			public Gain GainChannel1
			{
				get
				{
					byte[] ctrl = GetControl();
					return (Gain)ctrl[1];
				}

				set
				{
					// The gains fill whole control bytes 1 and 2; the other bytes are written back
					// as read.
					byte[] ctrl = GetControl();
					ctrl[1] = (byte)value;
					SetControl(ctrl);
				}
			}

			public Gain GainChannel2
			{
				get
				{
					byte[] ctrl = GetControl();
					return (Gain)ctrl[2];
				}

				set
				{
					byte[] ctrl = GetControl();
					ctrl[2] = (byte)value;
					SetControl(ctrl);
				}
			}

			/// <summary>
			/// Signed value in raw[0..1], high byte first: a raw[0] of 0x10 or more has its top
			/// nibble filled with ones, so bit 12 is the sign. E.g. {0x1F, 0xFF} gives -1 and
			/// {0x0F, 0xFF} gives 4095.
			/// </summary>
			public short GetDataChannel1()
			{
				byte[] raw = Data();
				// sign extend
				if (raw[0] >= 0x10)
					raw[0] |= 0xF0;

				// BitConverter reads host order, and HostToNetworkOrder swaps on a little-endian
				// host, so raw[0] becomes the high byte.
				return IPAddress.HostToNetworkOrder(BitConverter.ToInt16(raw, 0));
			}

			/// <summary>
			/// Same decoding as channel 1, on raw[2..3].
			/// </summary>
			public short GetDataChannel2()
			{
				byte[] raw = Data();
				// sign extend
				if (raw[2] >= 0x10)
					raw[2] |= 0xF0;

				return IPAddress.HostToNetworkOrder(BitConverter.ToInt16(raw, 2));
			}
		}
		#endregion
		#region subclass Adc
		//
		// 0x05, 0x06
		//
		public class Adc
		{
			/// <summary>
			/// Two control bytes at CREG and two data bytes at DREG, each read and written as a
			/// block.
			/// </summary>
			private const byte CREG = 0x05;
			private const byte DREG = 0x06;

			private PSoC m_parent = null;
			internal Adc(PSoC parent)
			{
				m_parent = parent;
			}

			private byte[] GetControl()
			{
				byte[] data = new byte[2];
				if (m_parent.ReadReg(CREG, data))
					return data;
				return new byte[2];
			}

			private void SetControl(byte[] ctrl)
			{
				m_parent.WriteReg(CREG, ctrl);
			}

			private void SetCtrlBit(int position, bool value)
			{
				byte[] raw = GetControl();
				BitArray ctrl = new BitArray(raw);
				ctrl[position] = value;
				ctrl.CopyTo(raw, 0);
				SetControl(raw);
			}

			private bool GetCtrlBit(int position)
			{
				byte[] raw = GetControl();
				BitArray ctrl = new BitArray(raw);
				return ctrl[position];
			}

			//
			private byte[] Data()
			{
				byte[] data = new byte[2];
				if (m_parent.ReadReg(DREG, data))
					return data;
				return new byte[2];
			}

			//
			// power
			public Power PowerSetting
			{
				get
				{
					byte[] ctrl = GetControl();
					return (Power)(ctrl[0] & 0x03);
				}

				set
				{
					byte[] ctrl = GetControl();
					ctrl[0] &= 0xFC;
					ctrl[0] |= (byte)value;
					SetControl(ctrl);
				}
			}

			public bool DataReady
			{
				get { return GetCtrlBit(2); }
				set { SetCtrlBit(2, value); }
			}

			public bool IntegratorRunning
			{
				get { return GetCtrlBit(3); }
				set { SetCtrlBit(3, value); }
			}

			public bool FreeRunning
			{
				// Bit 7 is active low here: clear means free-running. In DualAdc, FreeRunning is
				// bit 6 and is read directly.
				get { return !GetCtrlBit(7); }
				set { SetCtrlBit(7, !value); }
			}

			public Gain GainSetting
			{
				get
				{
					byte[] ctrl = GetControl();
					return (Gain)ctrl[1];
				}

				set
				{
					byte[] ctrl = GetControl();
					ctrl[1] = (byte)value;
					SetControl(ctrl);
				}
			}

			/// <summary>
			/// Eleven-bit signed value with raw[0] as the low byte: a raw[1] of 0x04 or more gets
			/// its top five bits set, so bit 10 is the sign. E.g. {0xFF, 0x07} gives -1 and {0xFF,
			/// 0x03} gives 1023.
			/// </summary>
			public short GetData()
			{
				byte[] raw = Data();
				// sign extend
				if (raw[1] >= 0x04)
					raw[1] |= 0xF8;

				// No byte swap here, so on a little-endian host raw[0] stays the low byte.
				return BitConverter.ToInt16(raw, 0);
			}
		}
		#endregion
		#region subclass Dac
		//
		// 0x01, 0x04
		//
		public class Dac
		{
			private PSoC m_parent = null;
			/// <summary>
			/// Control register; the value register is the next one up.
			/// </summary>
			private byte m_register;
			internal Dac(PSoC parent, byte register)
			{
				m_parent = parent;
				m_register = register;
			}

			private byte GetControl()
			{
				byte[] data = new byte[1];
				if (m_parent.ReadReg(m_register, data))
					return data[0];
				return 0x00;
			}

			private void SetControl(byte control)
			{
				m_parent.WriteReg(m_register, control);
			}

			//
			// Power
			//
			public Power PowerSetting
			{
				get
				{
					return (Power)(GetControl() & 0x03);
				}

				set
				{
					// The level is written as the whole control byte, so bits 2-7 become 0; the
					// getter looks only at bits 0-1.
					SetControl((byte)value);
				}
			}

			//
			// Value
			//
			public byte Value
			{
				get
				{
					byte[] value = new byte[1];
					// The value is at m_register + 1: 0x02 for Dac1 and 0x04 for Dac2.
					if (m_parent.ReadReg((byte)(m_register + 1), value))
						return value[0];
					return 0x00;
				}

				set
				{
					m_parent.WriteReg((byte)(m_register + 1), value);
				}
			}
		}
		#endregion
		#region subclass
		//
		// 0x0B
		//
		public class IoExpander
		{
			/// <summary>
			/// Sixteen I/O bits in two bytes from REG: bits 0-7 in the first byte, 8-15 in the
			/// second.
			/// </summary>
			private const byte REG = 0x0B;

			private PSoC m_parent = null;
			internal IoExpander(PSoC parent)
			{
				m_parent = parent;
			}

			public bool GetBit(int bit)
			{
				// A failed read reports false; after a good read, a bit outside 0-15 makes the
				// BitArray indexer throw.
				byte[] raw = new byte[2] { 0x00, 0x00 };
				if (m_parent.ReadReg(REG, raw))
				{
					BitArray ctrl = new BitArray(raw);
					return ctrl[bit];
				}
				return false;
			}

			public void SetBit(int bit, bool value)
			{
				byte[] raw = new byte[2] { 0x00, 0x00 };
				// Nothing is written if the read fails, unlike the ADC setters, which write back
				// zeros.
				if (m_parent.ReadReg(REG, raw))
				{
					BitArray ctrl = new BitArray(raw);
					ctrl[bit] = value;
					ctrl.CopyTo(raw, 0);
					m_parent.WriteReg(REG, raw);
				}
			}

			public bool this[int bit]
			{
				get { return GetBit(bit); }
				set { SetBit(bit, value); }
			}

			public override string ToString()
			{
				byte[] raw = new byte[2] { 0x00, 0x00 };
				if (m_parent.ReadReg(REG, raw))
					return String.Format("0x{0:x2}{1:x2}", raw[1], raw[0]);
				return "ERROR";
			}

			//
			// ioresdem
			//
			public bool DemodReset
			{
				// The reset and enable bits are active low, so true means the bit is clear; bit 9
				// is bit 1 of the second byte.
				get { return !GetBit(0x09); }
				set { SetBit(0x09, !value); }
			}

			//
			// ioresmeas
			//
			public bool MeasurementTunerReset
			{
				get { return !GetBit(0x05); }
				set { SetBit(0x05, !value); }
			}

			//
			// ioresdtun
			//
			public bool DemodTunerReset
			{
				get { return !GetBit(0x03); }
				set { SetBit(0x03, !value); }
			}

			//
			// ensw
			//
			public bool EePromWriteEnable
			{
				get { return !GetBit(0x01); }
				set { SetBit(0x01, !value); }
			}
		}
		#endregion
	}


	//
	//
	//
	public class sony_i2c_GarleRio : sony_i2c_t
	{


        /// <summary>
        /// Only the channel at index 0 carries transfers; any later ones wait until the channels
        /// before them are removed.
        /// </summary>
        private System.Collections.Generic.List<DTAPINET.DtInpChannel> m_InpChannels = new System.Collections.Generic.List<DTAPINET.DtInpChannel>();


        public sony_i2c_GarleRio(DTAPINET.DtInpChannel inpChannel)
        {
            // Throws so that every new adapter starts with one channel.
            if (inpChannel == null)
                throw new sony_result_exception_t(sony_result_t.SONY_RESULT_ERROR_ARG);

            m_InpChannels.Add(inpChannel);
        }


        public void Add(DTAPINET.DtInpChannel inputChannel)
        {
            // Null and duplicate channels are ignored.
            if (inputChannel != null && !m_InpChannels.Contains(inputChannel))
                m_InpChannels.Add(inputChannel);
        }
        public bool Remove(DTAPINET.DtInpChannel inputChannel)
        {
            // Removing the first channel hands the bus to the next one; with none left, every
            // operation returns SONY_RESULT_ERROR_I2C.
            return inputChannel != null && m_InpChannels.Remove(inputChannel);
        }
        public bool Contains(DTAPINET.DtInpChannel inputChannel)
        {
            return inputChannel != null && m_InpChannels.Contains(inputChannel);
        }

        public int InpChannelCount { get { return m_InpChannels.Count; } }

		/*--------------------------------------------------------------------------------
	Functions
-------------------------------------------------------------------------------*/
		//
		// interface for i2c
		//
		public override sony_result_t I2CLock(int TimeOut)
		{
			if (m_InpChannels.Count == 0)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

            // Any DTAPINET result other than DTAPI_OK becomes SONY_RESULT_ERROR_I2C, and the
            // specific code is not kept.
            DTAPINET.DTAPI_RESULT dRes = m_InpChannels[0].I2CLock(TimeOut);
			if (dRes != DTAPINET.DTAPI_RESULT.DTAPI_OK)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

			return sony_result_t.SONY_RESULT_OK;
		}

		public override sony_result_t I2CUnlock()
		{			
			if (m_InpChannels.Count == 0)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

            DTAPINET.DTAPI_RESULT dRes = m_InpChannels[0].I2CUnlock();

			if (dRes != DTAPINET.DTAPI_RESULT.DTAPI_OK)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

			return sony_result_t.SONY_RESULT_OK;
		}

		public override sony_result_t Read(byte deviceAddress, byte[] pData, uint size, sony_i2c_mode mode)
		{
			if (m_InpChannels.Count == 0)
				return sony_result_t.SONY_RESULT_ERROR_I2C;
            
            // size is passed as an int byte count, and the device address goes through unchanged.
            DTAPINET.DTAPI_RESULT dRes = m_InpChannels[0].I2CRead(deviceAddress, pData, (int)size);
			if (dRes != DTAPINET.DTAPI_RESULT.DTAPI_OK)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

			return sony_result_t.SONY_RESULT_OK;

		}
		public override sony_result_t Write(byte deviceAddress, byte[] pData, uint size, sony_i2c_mode mode)
		{
			if (m_InpChannels.Count == 0)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

            DTAPINET.DTAPI_RESULT dRes = m_InpChannels[0].I2CWrite(deviceAddress, pData, (int)size);
			if (dRes != DTAPINET.DTAPI_RESULT.DTAPI_OK)
				return sony_result_t.SONY_RESULT_ERROR_I2C;

			return sony_result_t.SONY_RESULT_OK;
		}

		public override sony_result_t ReadRegister(byte deviceAddress, byte subAddress, byte[] pData, uint size)
		{
			// Register access goes to the base class helpers with the same arguments.
			return base.CommonReadRegister(deviceAddress, subAddress, pData, size);
		}
		public override sony_result_t WriteRegister(byte deviceAddress, byte subAddress, byte[] pData, uint size)
		{
			return CommonWriteRegister(deviceAddress, subAddress, pData, size);
		}
		public override sony_result_t WriteOneRegister(byte deviceAddress, byte subAddress, byte data)
		{
			return base.CommonWriteOneRegister(deviceAddress, subAddress, data);
		}
	};

}
