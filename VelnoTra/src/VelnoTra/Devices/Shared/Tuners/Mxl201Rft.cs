/*
 * Drives an MxL201-family RF tuner over I2C by sending blocks of register/value pairs. SetMode,
 * SetXtalFrequency and SetDevAddr check their argument against a fixed list of enum members before
 * storing it. Init soft-resets the chip, then sends one block built from a mode-specific template,
 * adjusted for the inherited IF frequency, spectrum, crystal, clock-out and crystal-cap settings.
 * Tune stores the frequency, builds a tune block from the mode, bandwidth and frequency, and
 * writes it while bit 0x20 of register 0x3E is held clear; an AGC reset follows. Register lists
 * are IRVType pairs ending in a (0x00, 0x00) pair, and every walker stops at that pair. Mode,
 * bandwidth, IF and crystal settings must hold listed values before Init or Tune, because
 * BuildInit and BuildRfTune return false otherwise.
 */
using System;
using System.Collections.Generic;

namespace VelnoTra.Devices.Shared.Tuners
{
	public class Mxl201Rft : Tuner
	{

		/// <summary>
		/// Crystal load capacitance passed by TunerInit to BuildInit as xtalCap, which writes it to
		/// register 0x05; 12 falls in the accepted 1..25 range.
		/// </summary>
		byte m_CrystalCap;
		/// <summary>
		/// Read only by the two-argument constructor, which passes it to SetXtalFrequency.
		/// </summary>
		Int32 m_CrystalFreq;


		/// <summary>
		/// Unlike the two-argument constructor, this one does not call SetXtalFrequency, so
		/// m_XtalFrequency keeps whatever value the base class leaves.
		/// </summary>
		public Mxl201Rft ()
		{
			m_CrystalCap = 12;
			m_CrystalFreq = 24 * 1000000;
		}

		public Mxl201Rft (I2cCommDecTec i2c, byte addr) : base(i2c, addr) {
			m_CrystalCap = 12;
			m_CrystalFreq = 24 * 1000000;
			// The return value is ignored. If 24,000,000 matches none of the listed
			// Mxl201RfXtalFreq members, m_XtalFrequency stays unchanged.
			SetXtalFrequency ((uint)m_CrystalFreq);
		}


		// MxL Tuner hardware functions

		/// <summary>
		/// MxL tuner HW layer IIC wrapper function(write)
		/// </summary>
		/// <returns><c>true</c>, if iic was written, <c>false</c> otherwise.</returns>
		/// <param name="addr">IIC device address</param>
		/// <param name="buf">Write data</param>
		/// <param name="length">Total data len including register addr and actual data.</param>
		public bool WriteIic(byte addr, List<byte> buf, Int32 length) {

			if (m_I2c == null) 
				return false;
	
			// Moves the 7-bit address into bits 7..1. Convert.ToByte throws OverflowException for
			// any addr of 128 or more, because the shifted value no longer fits in a byte.
			byte devAddr = Convert.ToByte(addr << 1);

			return m_I2c.Write (devAddr, buf, length);
		}

		/// <summary>
		/// MxL tuner HW layer IIC wrapper function(read)
		/// </summary>
		/// <returns><c>true</c>, if iic was read, <c>false</c> otherwise.</returns>
		/// <param name="addr">IIC device address</param>
		/// <param name="reg">IIC device register</param>
		/// <param name="buf">Register value</param>
		public bool ReadIic (byte addr, byte reg, ref byte buf) {

			if (m_I2c == null) 
				return false;

			bool success = false;
			byte devAddress = Convert.ToByte(addr << 1);

			// The register is selected by a two-byte write of the constant 0xFB and the register
			// number. A one-byte read from the same device address follows.
			List<byte> address = new List<byte>() { 0xFB, reg };

			success = m_I2c.Write(devAddress, address, address.Count);

			if (success) {
				// The caller's current value seeds the one-element list. If the selecting write
				// fails, buf is returned unchanged.
				List<byte> data = new List<byte>( ) { buf };
				success = m_I2c.Read(devAddress, ref data, 1);
				buf = data[0];
			}

			return success;
		}


		/// <summary>
		/// Wrapped access over I2C to the Mxl device tuner
		/// </summary>
		/// <returns><c>true</c>, if register was set, <c>false</c> otherwise.</returns>
		/// <param name="reg">Register.</param>
		/// <param name="data">Data.</param>
		public bool SetRegister(byte reg, byte data) {

			// A single two-byte write of register and value to the address held in m_Address.
			List<byte> buffer = new List<byte> () { reg, data};

			return WriteIic (m_Address, buffer, buffer.Count );
		}


		/// <summary>
		/// Gets a register value from the tuner device using I2C calls
		/// </summary>
		/// <returns><c>true</c>, if register was gotten, <c>false</c> otherwise.</returns>
		/// <param name="reg">Register.</param>
		/// <param name="data">Data.</param>
		public bool GetRegister(byte reg, ref byte data) {

			return ReadIic ( m_Address, reg, ref data);
		}


		public bool SoftReset() {

			// A lone byte with no value after it, unlike the register/value pairs sent elsewhere.
			List<byte> resetBuf = new List<byte> () { 0xFF };

			return WriteIic (m_Address, resetBuf, 1);
		}

		public bool Standby() {

			// Read as pairs, this clears register 0x01 and register 0x10 in one write.
			List<byte> standbyBuf = new List<byte>() { 0x01, 0x00, 0x10, 0x00 };

			return WriteIic (m_Address, standbyBuf, standbyBuf.Count);
		}

		public bool Wakeup() {
			
			// Sets register 0x01 to 0x01, the same pair that ends both BuildInit templates and the
			// Test1 sequence.
			List<byte> standbyBuf = new List<byte>() { 0x01, 0x01 };

			return WriteIic (m_Address, standbyBuf, standbyBuf.Count );
		}

		public bool SetDevAddr( byte addr )
		{
				// An unlisted value is rejected and m_Address keeps its previous value.
				MxL201RfI2cAddr_e x = (MxL201RfI2cAddr_e)addr;

				switch (x)
				{
				case MxL201RfI2cAddr_e.Addr96:
				case MxL201RfI2cAddr_e.Addr97:
				case MxL201RfI2cAddr_e.Addr98:
				case MxL201RfI2cAddr_e.Addr99:
					m_Address = addr;
					return true;
				default:
					return false;
				}
		}


		public override bool SetMode( UInt32 mode )
		{
			//* Check the proposed mode type is valid.

				MxL201RfMode_e x = (MxL201RfMode_e)mode;

				switch (x)
				{
				case MxL201RfMode_e.DVBT:
				case MxL201RfMode_e.ATSC:
				case MxL201RfMode_e.CAB_OPT1:
				case MxL201RfMode_e.CAB_STD:
					// Only these four modes are stored. BuildInit and BuildRfTune branch on
					// m_Mode, so the mode must be set before Init or Tune.
					m_Mode = x;
					return true;
				default:
					return false;
				}
		}

		public override uint GetXtalFrequency ()
		{
			// Returns the stored enum's numeric value only when it is one of the thirteen listed
			// members. Any other stored value gives 0.
			switch (m_XtalFrequency) {

				case Mxl201RfXtalFreq.MxL_XTAL_16_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_20_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_20_25_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_20_48_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_24_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_25_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_25_14_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_28_8_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_32_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_40_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_44_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_48_MHZ:
				case Mxl201RfXtalFreq.MxL_XTAL_49_3811_MHZ:
				return (uint)(m_XtalFrequency);
				default:
				return 0;
			}
		}

		public override bool SetXtalFrequency (uint xtalFrequency)
		{
			Mxl201RfXtalFreq x = (Mxl201RfXtalFreq)xtalFrequency;

			// Accepts the same thirteen members that GetXtalFrequency and BuildInit recognise. A
			// rejected value leaves m_XtalFrequency as it was.
			switch (x) {

			case Mxl201RfXtalFreq.MxL_XTAL_16_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_20_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_20_25_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_20_48_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_24_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_25_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_25_14_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_28_8_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_32_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_40_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_44_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_48_MHZ:
			case Mxl201RfXtalFreq.MxL_XTAL_49_3811_MHZ:
				m_XtalFrequency = x;
				return true;
			default:
				return false;
			}
		}


		public bool LoadIniFile ()
		{

			bool bSuccess = false;

			return bSuccess;
		}


		public bool TunerInit ()
		{
			bool success = false;
			// The buffer is pre-filled with 100 zero bytes, which are cleared before BuildInit
			// appends its pairs with Add. dataSize is the total list count.
			List<byte> addressBuffer = new List<byte> ();

			for (int i = 0; i < 100; i++) {

				addressBuffer.Insert(i, 0x00);
			}

			UInt32 dataSize = 0;

			// WriteIic returns false when m_I2c is null, so a missing bus ends the method here,
			// before m_I2c.Lock is reached.
			success = SoftReset ();
			if (!success)
				return success;

			addressBuffer.Clear ();
			success = BuildInit (ref addressBuffer, ref dataSize, m_CrystalCap);
			if (!success)
				return success;

			// Only the single init write runs inside the bus lock. SoftReset above runs outside
			// it.
			m_I2c.Lock ();

			// Leaves out the two terminator bytes that BuildInit appends. For DVBT the list holds
			// 19 pairs plus the terminator, 40 bytes, so 38 are written; the cable template gives
			// 52 and 50.
			success = WriteIic (m_Address, addressBuffer, (int)dataSize - 2 );
			m_I2c.Unlock ();

			return success;
		}


		public MxL201RfChipVersion GetChipVersion()
		{

			byte regData = 0;

			if ( !ReadIic( m_Address, 0x15, ref regData ) )
			{
				return MxL201RfChipVersion.UnknownId;
			}

			// Only the low nibble of register 0x15 is examined, and only the value 6 is
			// recognised. A read failure also yields UnknownId.
			int minorVer = regData & 0x0F;

			if ( minorVer == 6 )
			{
				return MxL201RfChipVersion.Es4;
			}

			return MxL201RfChipVersion.UnknownId;
		}

		public override byte GetChipId ()
		{
			// Converts the enum's underlying value. Convert.ToByte throws if that value falls
			// outside 0..255.
			return( Convert.ToByte( GetChipVersion () ) );
		}


		public override bool RfSynthLockStatus( ref bool isLock )
		{
			byte regData = 0;
			isLock = false;

			if ( !ReadIic( m_Address, 0x14, ref regData ) )
			{
				return false;
			}

			// The RF synthesizer counts as locked only when bits 3 and 2 of register 0x14 are both
			// set. The return value reports only whether the read succeeded.
			isLock = ((regData & 0x0C) == 0x0C);
			return true;
		}


		public override bool RefSynthLockStatus( ref bool isLock )
		{
			byte regData = 0;
			isLock = false;

			if ( !ReadIic( m_Address, 0x14, ref regData ) )
			{
				return false;
			}

			// Reads the same register 0x14 as RfSynthLockStatus but tests bits 1 and 0.
			isLock = ((regData & 0x03) == 0x03);
			return true;
		}


		// BuildRfTune
		//
		// Description: 
		//        Writes RF channel tune specific control words into byteList
		//        and returns the number of bytes in size.
		public bool BuildRfTune(ref List<byte> byteList, ref int size)
		{

			// Template of register/value pairs for the tune write. The entries for 0x0D, 0x0E,
			// 0x0F, 0xAB and 0x91 are then adjusted by the SetIrvBit calls below, and (0x00, 0x00)
			// ends the list.
			List<IRVType> rfTuneArray = new List<IRVType> () {
				
				new IRVType(0x10, 0x00 ), 
				new IRVType(0x0D, 0x15 ), 
				new IRVType(0x0E, 0x40 ), 
				new IRVType(0x0F, 0x0E ), 
				new IRVType(0xAB, 0x10 ), 
				new IRVType(0x91, 0x00 ), 
				new IRVType(0x00, 0x00 )
			};

			UInt32 rfFrac = 0;
			UInt32 rfFracRem = 0;
			UInt32 step = 0;
			UInt32 angle = 1000000;

			// The value passed for register 0x0D depends on mode and bandwidth. ATSC uses one
			// value with no bandwidth check; any other mode, or a bandwidth other than 6, 7 or 8
			// MHz, returns false before byteList is touched.
			switch( m_Mode )
			{
				case MxL201RfMode_e.DVBT:
				case MxL201RfMode_e.CAB_OPT1:
					switch(m_Bandwidth)
					{
						case MxL201RfBwMHz_e.MxL_BW_6MHz:
							SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0x95);
							break;
						case MxL201RfBwMHz_e.MxL_BW_7MHz:
							SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0xAA);
							break;
						case MxL201RfBwMHz_e.MxL_BW_8MHz:
							SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0xBF);
							break;
						default:
							return false;
					}
					break;

				case MxL201RfMode_e.ATSC:
					SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0x99);
					break;

				case MxL201RfMode_e.CAB_STD:
					switch(m_Bandwidth)
					{
						case MxL201RfBwMHz_e.MxL_BW_6MHz:
							SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0x49);
							break;
						case MxL201RfBwMHz_e.MxL_BW_7MHz:
							SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0x5A);
							break;
						case MxL201RfBwMHz_e.MxL_BW_8MHz:
							SetIrvBit(rfTuneArray, 0x0D, 0xFF, 0x6F);
							break;
						default:
							return false;
					}
					break;
				default:
					return false;
			}

			/* Integer MHz part followed by 6 binary fraction bits of the remaining Hz */
			rfFrac    = m_RfFrequencyHz / 1000000;
			// Each loop step halves angle (500000, 250000 … 15625) and adds one fraction bit. For
			// 474,250,000 Hz the bits come out as 30351, and the rounding step below makes 30352,
			// which is 474.25 × 64.
			rfFracRem = m_RfFrequencyHz % 1000000;
			for ( step = 0; step < 6; step++ )
			{
				rfFrac <<= 1;
				angle /= 2;
				if ( rfFracRem > angle )
				{
					rfFracRem -= angle;
					rfFrac++;
				}
			}

			// 7812 is half of the last step size, 15625, so a leftover above half an LSB rounds
			// rfFrac up.
			if( rfFracRem > 7812 )
				rfFrac++;

			/* rfFrac to write into Register for Frac */
			SetIrvBit(rfTuneArray, 0x0E, 0xFF, (byte)rfFrac );
			// Only 16 bits are written. The maximum from GetMaxRf, 1002 MHz × 64 = 64128, still
			// fits.
			SetIrvBit(rfTuneArray, 0x0F, 0xFF, (byte)(rfFrac >> 8) );

			/* CNTLCap and Buffer adjustment depending on Projected frequency */
			if( ( m_Mode == MxL201RfMode_e.CAB_STD ) || ( m_Mode == MxL201RfMode_e.CAB_OPT1) )
			{
				// Cable modes change the 0xAB value at 333 MHz and 667 MHz. Other modes switch at
				// 444 MHz instead of 333 MHz.
				if(m_RfFrequencyHz < 333000000 )
				{
					SetIrvBit(rfTuneArray, 0xAB, 0xFF, 0x70 );
				}
				else if(m_RfFrequencyHz < 667000000 )
				{
					SetIrvBit(rfTuneArray, 0xAB, 0xFF, 0x20 );
				}
				else
				{
					SetIrvBit(rfTuneArray, 0xAB, 0xFF, 0x10 );
				}
			}
			else
			{
				if( m_RfFrequencyHz < 444000000 )
				{
					SetIrvBit(rfTuneArray, 0xAB, 0xFF, 0x70 );
				}
				else if( m_RfFrequencyHz < 667000000 )
				{
					SetIrvBit(rfTuneArray, 0xAB, 0xFF, 0x20 );
				}
				else
				{
					SetIrvBit(rfTuneArray, 0xAB, 0xFF, 0x10 );
				}
			}

			// Bit 0x40 of register 0x91 is set at or below 334 MHz and cleared above it, in every
			// mode.
			if( m_RfFrequencyHz <= 334000000 )
				SetIrvBit(rfTuneArray, 0x91, 0x40, 0x40 );
			else
				SetIrvBit(rfTuneArray, 0x91, 0x40, 0x0 );

			int val = 0, i = 0;

			// Assigns by index, so byteList must already hold at least 12 elements. TunerRfTune
			// pre-fills it; a shorter list throws ArgumentOutOfRangeException.
			while(rfTuneArray[i].Num != 0x00 || rfTuneArray[i].Value != 0x00)
			{
				byteList[val++] = rfTuneArray[i].Num;
				byteList[val++] = rfTuneArray[i].Value;

				i++;
			}
			// Counts only real pairs: 6 pairs give 12. Unlike BuildInit, the terminator is not
			// included.
			size = val;
			return true;
		}


		/// <summary>
		/// Any test number other than 1, 2 or 3 returns false without touching the device.
		/// </summary>
		public bool Test ( int test ) {

			bool success = false;

			if (test == 1) {

				success = Test1 ();
			} else if (test == 2) {

				success = Test2 ();
			} else if (test == 3) {

				success = Test3 ();
			}

			return success;
		}


		bool Test1() {

				List<IRVType> silentStartSeq = new List<IRVType>() 
				{
					new IRVType( 0x02, 0x06 ),
					new IRVType( 0x03, 0x1A ),
					new IRVType( 0x04, 0x14 ),
					new IRVType( 0x05, 0x0C ),
					new IRVType( 0x0C, 0x00 ),

					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> defaultCtrlSeq = new List<IRVType>()
				{
					new IRVType( 0x2F, 0x00 ),
					new IRVType( 0x60, 0x60 ),
					new IRVType( 0x70, 0x00 ),
					new IRVType( 0xB9, 0x10 ),
					new IRVType( 0x58, 0x08 ),
					new IRVType( 0x5C, 0x48 ),
					new IRVType( 0x8E, 0x57 ),

					new IRVType( 0x00, 0x00 )
				};


				List<IRVType> dvbt6MhzChSeq = new List<IRVType>() {

					new IRVType( 0x07, 0x14 ),
					new IRVType( 0x95, 0x61 ),
					new IRVType( 0xA2, 0x00 ),

					new IRVType( 0x00, 0x00 )

				};

				List<IRVType> retrainCtrlSeq = new List<IRVType>() {
					
					new IRVType( 0x01, 0x01 ),
					new IRVType( 0x00, 0x00 )
				};


				// The reset result is ignored. Each later block is written even if an earlier one
				// failed, and only the last block's result is returned.
				SoftReset();

				bool success = false;

				success = WriteInitBlock(silentStartSeq);
				success = WriteInitBlock(defaultCtrlSeq);
				success = WriteInitBlock(dvbt6MhzChSeq);
				success = WriteInitBlock(retrainCtrlSeq);

				return success;
		}

		bool Test2()
		{
				List<IRVType>  silentStartSeq = new List<IRVType>() 
				{
					new IRVType( 0x02, 0x06 ),
					new IRVType( 0x03, 0x1A ),
					new IRVType( 0x04, 0x14 ),
					new IRVType( 0x05, 0x0C ),

					new IRVType( 0x00, 0x00 )
				};


				List<IRVType> rfTuneStart = new List<IRVType>() 
				{
					new IRVType( 0x0A, 0x00 ),
					new IRVType( 0x0B, 0x00 ),
					new IRVType( 0x0C, 0x00 ),
					new IRVType( 0x07, 0x14 ),

					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> rfTuneEnd = new List<IRVType>() {

					new IRVType( 0x29, 0x03 ),
					new IRVType( 0x45, 0x01 ),
					new IRVType( 0x7A, 0x6F ),
					new IRVType( 0x7C, 0x1C ),

					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> rfTuneEnd2 = new List<IRVType>() {

					new IRVType( 0x7E, 0x7C ),
					new IRVType( 0x99, 0x40 ),
					new IRVType( 0x93, 0xE7 ),

					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> defaultCtrlSeq = new List<IRVType>()
				{
					new IRVType( 0x2F, 0x00 ),
					new IRVType( 0x60, 0x60 ),
					new IRVType( 0x70, 0x00 ),
					new IRVType( 0xB9, 0x10 ),
					new IRVType( 0x58, 0x08 ),
					new IRVType( 0x5C, 0x48 ),
					new IRVType( 0x8E, 0x57 ),

					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> formatSeq = new List<IRVType>() {

					new IRVType( 0x48, 0x37 ),
					new IRVType( 0x55, 0x06 ),

					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> startSeq = new List<IRVType>() {

					new IRVType( 0x09, 0x80 ),
					new IRVType( 0x01, 0x01 ),

					new IRVType( 0x00, 0x00 )
				};

				// Written before the fixed tune block and undone after it. 0x46 has bit 0x20 clear
				// and 0x66 has it set, the same bit TunerRfTune clears and restores around its
				// tune write.
				List<IRVType> TestModeSet = new List<IRVType>() {

					new IRVType( 0x3E, 0x46 ),
					new IRVType( 0x00, 0x00 )
				};

				// The same layout BuildRfTune produces: 0x0D = 0x49 is the CAB_STD 6 MHz value,
				// and 0x0F/0x0E = 0x3240 = 12864 gives 12864 / 64 = 201 MHz.
				List<IRVType> RfTuneSeq = new List<IRVType>() {
					
					new IRVType( 0x10, 0x00 ),
					new IRVType( 0x0D, 0x49 ),
					new IRVType( 0x0E, 0x40 ),
					new IRVType( 0x0F, 0x32 ),
					new IRVType( 0x00, 0x00 )
				};

				// Matches what BuildRfTune chooses below 333 MHz in cable modes: 0xAB = 0x70, and
				// bit 0x40 of 0x91 set.
				List<IRVType> capSeq = new List<IRVType>() {

					new IRVType( 0xAB, 0x70 ),
					new IRVType( 0x91, 0x40 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> TestModeClear = new List<IRVType>() {

					new IRVType( 0x3E, 0x66 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> agcResetSeq = new List<IRVType>() {

					new IRVType( 0x10, 0x01 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> retrainCtrlSeq = new List<IRVType>() {
					
					new IRVType( 0x5F, 0x00 ),

					new IRVType( 0x00, 0x00 )
				};

				// Test2 resets and initialises the chip from separate blocks, then runs the same
				// tune steps that Test3 runs alone.
				SoftReset();
				bool success = false;

				success = WriteInitBlock(silentStartSeq);
				success = WriteInitBlock(rfTuneStart);
				success = WriteInitBlock(rfTuneEnd);
				success = WriteInitBlock(rfTuneEnd2);
				success = WriteInitBlock(defaultCtrlSeq);
				success = WriteInitBlock(formatSeq);
				success = WriteInitBlock(startSeq);
				success = WriteInitBlock(TestModeSet);
				success = WriteInitBlock(RfTuneSeq);
				success = WriteInitBlock(capSeq);
				success = WriteInitBlock(TestModeClear);
				success = WriteInitBlock(agcResetSeq);
				success = WriteInitBlock(retrainCtrlSeq);
				return success;
			}

		/// <summary>
		/// Runs only the tune part of Test2, with no reset or initialisation, so it relies on the
		/// chip already being set up.
		/// </summary>
		bool Test3()
		{
				List<IRVType> TestModeSet = new List<IRVType>() { 

					new IRVType( 0x3E, 0x46 ),
					new IRVType( 0x00, 0x00 )
				};


				List<IRVType> RfTuneSeq = new List<IRVType>() { 

					new IRVType( 0x10, 0x00 ),
					new IRVType( 0x0D, 0x49 ),
					new IRVType( 0x0E, 0x40 ),
					new IRVType( 0x0F, 0x32 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> capSeq = new List<IRVType>() { 

					new IRVType( 0xAB, 0x70 ),
					new IRVType( 0x91, 0x40 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> TestModeClear = new List<IRVType>() { 

					new IRVType( 0x3E, 0x66 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> agcResetSeq = new List<IRVType>() {
					
					new IRVType( 0x10, 0x01 ),
					new IRVType( 0x00, 0x00 )
				};

				List<IRVType> retrainCtrlSeq = new List<IRVType>() {
					
					new IRVType( 0x5F, 0x00 ),
					new IRVType( 0x00, 0x00 )
				};
			
				bool success = false;

				success = WriteInitBlock(TestModeSet);
				success = WriteInitBlock(RfTuneSeq);
				success = WriteInitBlock(capSeq);
				success = WriteInitBlock(TestModeClear);
				success = WriteInitBlock(agcResetSeq);
				success = WriteInitBlock(retrainCtrlSeq);

				return success;
		}
	
		/// <summary>
		/// The bus lock is held while the buffer is built and written. A null m_I2c makes Lock
		/// throw NullReferenceException instead of returning false.
		/// </summary>
		public bool WriteInitBlock( List<IRVType> set )
		{

			m_I2c.Lock ();

			List<byte> buffer = new List<byte>();

			// Holds at most 50 pairs, because the copy assigns by index. A longer list throws
			// ArgumentOutOfRangeException.
			for (int x = 0; x < 100; x++) {
				buffer.Insert (x, 0x00);
			}

			int i = 0;
			int j = 0;

			// The list must end with (0x00, 0x00), and no real pair can be 0x00/0x00 because it
			// would end the copy early.
			while(set[j].Num != 0x00 || set[j].Value != 0x00)
			{
				buffer[i++] = set[j].Num;
				buffer[i++] = set[j].Value;
				j++;
			}

			bool success = WriteIic(m_Address, buffer, i );
				
			m_I2c.Unlock ();
			return success;
		}




		public bool BuildInit(ref List<byte> byteList, ref UInt32 listSize, byte xtalCap )
		{
	
			// Both templates are rebuilt on every call, so the SetIrvBit changes below never carry
			// over between calls.
			List<IRVType> dvbtChipInitArray = new List<IRVType>() {
			
				new IRVType( 0x02, 0x06 ), 
				new IRVType( 0x03, 0x1A ), 
				new IRVType( 0x04, 0x14 ), 
				new IRVType( 0x05, 0x0E ), 
				new IRVType( 0x0A, 0x00 ), 
				new IRVType( 0x0B, 0x00 ), 
				new IRVType( 0x0C, 0x00 ), 
				new IRVType( 0x07, 0x01 ), 
				new IRVType( 0x93, 0xD7 ),
				new IRVType( 0x95, 0x61 ), 
				new IRVType( 0xA2, 0x00 ),
				new IRVType( 0x2F, 0x00 ), 
				new IRVType( 0x60, 0x60 ), 
				new IRVType( 0x70, 0x00 ), 
				new IRVType( 0xB9, 0x10 ), 
				new IRVType( 0x58, 0x08 ), 
				new IRVType( 0x5C, 0x48 ), 
				new IRVType( 0x8E, 0x57 ),
				new IRVType( 0x01, 0x01 ),

				new IRVType( 0x00, 0x00 )
			};


			List<IRVType>  cabChipInitArray = new List<IRVType>() {
			
				new IRVType( 0x02, 0x06 ),
				new IRVType( 0x03, 0x1A ),
				new IRVType( 0x04, 0x14 ),
				new IRVType( 0x05, 0x0E ),
				new IRVType( 0x0A, 0x00 ),
				new IRVType( 0x0B, 0x00 ),
				new IRVType( 0x0C, 0x00 ),
				new IRVType( 0x07, 0x14 ),
				new IRVType( 0x29, 0x03 ), 
				new IRVType( 0x45, 0x01 ), 
				new IRVType( 0x7A, 0xCF ), 
				new IRVType( 0x7C, 0x7C ), 
				new IRVType( 0x7E, 0x27 ), 
				new IRVType( 0x93, 0xD7 ), 
				new IRVType( 0x99, 0x40 ),
				new IRVType( 0x48, 0x37 ), 
				new IRVType( 0x55, 0x06 ),
				new IRVType( 0x2F, 0x00 ), 
				new IRVType( 0x60, 0x60 ), 
				new IRVType( 0x70, 0x00 ), 
				new IRVType( 0xB9, 0x10 ), 
				new IRVType( 0x58, 0x08 ), 
				new IRVType( 0x5C, 0x00 ), 
				new IRVType( 0x8E, 0x57 ),
				new IRVType( 0x01, 0x01 ),		
				   
				new IRVType( 0x00, 0x00 )
			};


			// This copy is replaced in every branch of the switch below. The default branch
			// returns false.
			List<IRVType> loadInitArray = new List<IRVType>(dvbtChipInitArray);

			switch (m_Mode) {

				case MxL201RfMode_e.DVBT:
					loadInitArray = dvbtChipInitArray;
					// DVBT keeps its own template and adjusts 0x07 and 0xA2. ATSC and both cable
					// modes share the cable template and differ only in the overrides that follow.
					SetIrvBit (loadInitArray, 0x07, 0x1F, 0x01);
					SetIrvBit (loadInitArray, 0xA2, 0xFF, 0x02);
					break;


				case MxL201RfMode_e.ATSC:
					loadInitArray = cabChipInitArray;
					SetIrvBit (loadInitArray, 0x07, 0x1F, 0x02);
					break;


				case MxL201RfMode_e.CAB_OPT1:
					loadInitArray = cabChipInitArray;
					SetIrvBit (loadInitArray, 0x29, 0xFF, 0x09);
					SetIrvBit (loadInitArray, 0x45, 0xFF, 0x01);
					SetIrvBit (loadInitArray, 0x7A, 0xFF, 0x6F);
					SetIrvBit (loadInitArray, 0x7C, 0xFF, 0x1C);
					SetIrvBit (loadInitArray, 0x7E, 0xFF, 0x5A);
					SetIrvBit (loadInitArray, 0x93, 0xFF, 0xF7);
					break;


				case MxL201RfMode_e.CAB_STD:
					loadInitArray = cabChipInitArray;
					SetIrvBit (loadInitArray, 0x45, 0xFF, 0x01);
					SetIrvBit (loadInitArray, 0x7A, 0xFF, 0x6F);
					SetIrvBit (loadInitArray, 0x7C, 0xFF, 0x1C);
					SetIrvBit (loadInitArray, 0x7E, 0xFF, 0x7C);
					SetIrvBit (loadInitArray, 0x93, 0xFF, 0xF7);
					break;

				default:
					return false;
			}


 
			// The IF frequency becomes a code from 0x01 to 0x0C, passed to SetIrvBit with mask
			// 0x0F for register 0x02. Any other setting returns false.
			switch ( m_IfFrequency )
			{
				case MxL201RfIfFreq_e.MxL_IF_4_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x01 ); 
					break;

				case MxL201RfIfFreq_e.MxL_IF_4_5_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x02 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_4_57_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x03 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_5_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x04);
					break;

				case MxL201RfIfFreq_e.MxL_IF_5_38_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x05 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_6_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x06 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_6_28_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x07 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_7_2_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x08 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_35_25_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x09 );
					break;

				case MxL201RfIfFreq_e.MxL_IF_36_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x0A );
					break;

				case MxL201RfIfFreq_e.MxL_IF_36_15_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x0B );
					break;

				case MxL201RfIfFreq_e.MxL_IF_44_MHZ:
					SetIrvBit( loadInitArray, 0x02, 0x0F, 0x0C );
					break;
				
				default:
					return false;
			}

			if ( m_IfSpectrum != MxL201RfIfSpectrumInvsn.MxL_IF_SPECTRUM_NON_INVERTED )
			{
				// Any spectrum setting other than non-inverted gets value 0x10 under mask 0x10 on
				// register 0x02. The IF code and this flag both go to register 0x02 but use
				// separate masks.
				SetIrvBit(loadInitArray, 0x02, 0x10, 0x10 );
			}
			else
			{
				SetIrvBit(loadInitArray, 0x02, 0x10, 0x00 );
			}

			/* set xtalFreq based register settings at 0x04, 0x58 and 0x5C */
			switch ( m_XtalFrequency )
			{
				// Each crystal gets a code for 0x04 under mask 0x0F, a value for 0x58 under mask
				// 0x03, and a full-byte value for 0x5C. An unlisted crystal returns false.
				case Mxl201RfXtalFreq.MxL_XTAL_16_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x00 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x03 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x36 );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_20_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x01 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x03 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x2B );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_20_25_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x02 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x03 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x2A );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_20_48_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x03 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x03 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x2A );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_24_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x04 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x00 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x48 );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_25_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x05 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x00 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x45 );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_25_14_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x06 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x00 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x44 );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_28_8_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x08 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x00 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x3C );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_32_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x09 );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x00 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x36 );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_40_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x0A );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x00 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x2B );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_44_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x0B );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x02 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x4E );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_48_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x0C );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x02 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x48 );
					break;

				case Mxl201RfXtalFreq.MxL_XTAL_49_3811_MHZ:
					SetIrvBit(loadInitArray, 0x04, 0x0F, 0x0D );
					SetIrvBit(loadInitArray, 0x58, 0x03, 0x02 );
					SetIrvBit(loadInitArray, 0x5C, 0xFF, 0x45 );
					break;

				default:
					return false;
			}

			if ( m_ClkOutSetting != MxL201RfClkoutSetting_e.MxL_CLKOUT_ENABLE )
			{
				// Nothing is written under mask 0x10 when clock-out is enabled, so the template's
				// 0x1A, which has bit 0x10 set, is left as it is. The amplitude always goes under
				// mask 0x0F.
				SetIrvBit( loadInitArray, 0x03, 0x10, 0x00);
			}
			SetIrvBit( loadInitArray, 0x03, 0x0F, (byte)(m_ClkOutAmp) );


			// Values 1..25 are written to register 0x05 as given, 0 is replaced by 0x3F, and
			// anything above 25 returns false. Every false return comes before the append loop, so
			// a failed call leaves byteList unchanged.
			if(xtalCap > 0 && xtalCap <= 25)
			{
				SetIrvBit(loadInitArray, 0x05, 0xFF, xtalCap );
			}
			else if(xtalCap == 0)
			{
				SetIrvBit(loadInitArray, 0x05, 0xFF, 0x3f );
			}
			else 
			{
				return false;
			}

			// The terminator pair is also appended here, and TunerInit leaves those two zero
			// bytes out of the write.
			foreach (IRVType item in loadInitArray) {
					
				byteList.Add(item.Num);
				byteList.Add(item.Value);
			}
			// This is the list's whole count, so it includes any bytes the caller left in it.
			// TunerInit clears the list first.
			listSize = (UInt32)byteList.Count;

			return true;
		}

		public override bool Init ()
		{
			return( TunerInit() );
		}

		public override bool Tune (uint frequency)
		{
			return( TunerRfTune(frequency ) );
		}

		public override uint GetMinRf ()
		{
			// Reported bounds only. TunerRfTune does not check the requested frequency against
			// them.
			return 44000000;
		}


		public override uint GetMaxRf ()
		{
			return 1002000000;
		}


		bool TunerRfTune( UInt32 rfFrequencyHz )
		{

			List<byte> buff = new List<byte>();
			// BuildRfTune writes by index, so this pre-fill must hold at least its 12 bytes.
			for (int x = 0; x < Constants.MAX_ARRAY_SIZE; x++) {
					buff.Insert (x, 0x00);
			}

			int nBytes = 0;
			byte regAdd = 0x3E;    // LO_Forbidden
			byte regMask = 0x20;
			byte regData = 0;
			UInt32 i = 0;

			// Stored first, because BuildRfTune reads the frequency from m_RfFrequencyHz, not from
			// a parameter.
			m_RfFrequencyHz = rfFrequencyHz;

			GetRegister( regAdd, ref regData );
			// If the read fails, regData stays 0, so 0 is written back and later restored as just
			// 0x20.
			regData = Convert.ToByte( regData & ~regMask );
			SetRegister( regAdd, regData );

			// The return value is ignored. On an unsupported mode or bandwidth nBytes stays 0, and
			// a zero-length write follows.
			BuildRfTune( ref buff, ref nBytes );

			if( !WriteIic( m_Address, buff, nBytes ) )
			{
				// Returning here leaves bit 0x20 of 0x3E cleared.
				return false;
			}
			System.Threading.Thread.Sleep(  1 );

			// Restores the bit on the value read earlier, so the other bits of 0x3E keep their
			// pre-tune state.
			regData |= regMask;
			SetRegister( regAdd, regData );
			System.Threading.Thread.Sleep (  2 );

			if( m_XtalFrequency == Mxl201RfXtalFreq.MxL_XTAL_24_MHZ )
			{
				i = 0;
				if(m_Bandwidth == MxL201RfBwMHz_e.MxL_BW_8MHz )
				{
					// Only a 24 MHz crystal with 8 or 6 MHz bandwidth uses a table. The scan needs
					// an exact Hz match and stops at the entry whose ChFreqHz is 0; with no match,
					// nothing is written.
					while( Constants.SHIFT_LUT8[i].ChFreqHz != 0 )
					{
						if( Constants.SHIFT_LUT8[i].ChFreqHz == m_RfFrequencyHz )
						{
							SetRegister( 0x5E, Constants.SHIFT_LUT8[i].Reg1Val );
							SetRegister( 0x5F, Constants.SHIFT_LUT8[i].Reg2Val );
							break;
						}
						i++;
					}
				}
				else if(m_Bandwidth == MxL201RfBwMHz_e.MxL_BW_6MHz )
				{
					i = 0;
					while( Constants.SHIFT_LUT6[i].ChFreqHz != 0 )
					{
						if( Constants.SHIFT_LUT6[i].ChFreqHz == m_RfFrequencyHz )
						{
							SetRegister( 0x5E, Constants.SHIFT_LUT6[i].Reg1Val );
							SetRegister( 0x5F, Constants.SHIFT_LUT6[i].Reg2Val );
							break;
						}
						i++;
					}
				}
			}
			/* AGC Reset */
			SetRegister( 0x10, 0x01 );
			// Runs after the table lookup, so in every path register 0x5F receives 0x00 last. The
			// Test2 and Test3 sequences end with the same two writes.
			SetRegister( 0x5F, 0x00 );
			System.Threading.Thread.Sleep( 30 );

			return true;
		}


		public override bool CheckRfInputPower( ref float rfInputLevel )
		{
			float rssi_f = 0.0f;
			byte rssi_1 = 0;
	        byte rssi_2 = 0;
	        byte rssi1 = 0;
	        byte rssi2 = 0;

	        if ( !ReadIic( m_Address, 0x16, ref rssi_1 ) )
				return false;
			if ( !ReadIic( m_Address, 0x17, ref rssi_2 ) )
	        	return false;

	        // After the byte cast, only the low three bits of register 0x17 survive, landing in
	        // bits 7..5. Example: 0x16 = 0x4C and 0x17 = 0x02 give 9 | 64 = 73, plus 4 × 0.125, so
	        // 73.5.
	        rssi1 = (byte)((rssi_1 >> 3) | (rssi_2 << 5));   // Integer Part      [Address:0x16      Bit:7-3] [Address:0x17   Bit: 1-0]
	        rssi2 = (byte) (rssi_1 & 0x07);         // 1/8 int val [Address:0x16      Bit:2-0]
	        rssi_f = rssi1 + (float)(rssi2 * 0.125);

	        // The reading covers 0 to 255.875 in eighths. With the fixed offset the level covers
	        // −120 to 135.875; the example above gives −46.5.
	        rfInputLevel = rssi_f - 120;
	        return true;
		}


		public MxlErrMsg InputPowerLutRegWrite(byte lutIndex, byte lutValue)
		{
			bool status = false;

			// Only indexes 0..15 are accepted. The index goes to register 0x6A, and the value to
			// register 0x6B only if that first write succeeded.
			if( lutIndex > 15 )
				return MxlErrMsg.ErrOthers;

			status = SetRegister(0x6A, lutIndex);
			if( status == true)
			{

				SetRegister(0x6B, lutValue);
			}
			// Ok is returned for every in-range index, whatever the two writes returned.
			return MxlErrMsg.Ok;
		}
	}

	/// <summary>
	/// One register number and its value. The (0x00, 0x00) pair is the end marker for every list
	/// walker in Mxl201Rft.
	/// </summary>
	public struct IRVType
	{
		public byte Num;
		public byte Value;

		public IRVType(byte num, byte value)
		{
			Num = num;
			Value = value;
		}
	}
}
