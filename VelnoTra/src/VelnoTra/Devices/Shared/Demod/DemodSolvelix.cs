/*
 * Brings up a demodulator over I2C and tunes it to a chosen modulation. ProgramChip writes a fixed
 * register sequence, loads a patch table into chip memory through SetProgram, then checks one
 * status bit to confirm the chip can take HAB commands. SetAcquire then stores the modulation type
 * and runs a three-step chain for it: a setup command (VsbSetup or QamSetup), an acquire command
 * for VSB or the QAM annex, and SetPad2, stopping at the first failed step. Each command is a byte
 * list passed to SendHabCommand with a zero-filled response list of equal or larger size. The QAM
 * acquire builders read the shared fields m_ModulationType, m_SymbolRate, m_InterleaverDepth and
 * m_DifferentialDecoder, so the mode must be assigned before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelnoTra.Settings;
using VelnoTra.Settings.Types;

namespace VelnoTra.Devices.Shared.Demod
{
    /// <summary>
    /// ProgramChip and SetAcquire each hold the m_I2c lock for their whole command sequence; the
    /// individual command builders below take no lock of their own.
    /// </summary>
    public class DemodSolvelix : Demod
    {
        private int m_GarleRioModType;
        private int m_GarleRioParam0;

        public DemodSolvelix(I2cCommDecTec i2c)
            : base(i2c)
        {
        }

        /// <summary>
        /// Program the chip
        /// </summary>
        public bool ProgramChip()
        {
            // The lock is held from here through the status read and is released on each of the
            // three return paths below, so any new early return must unlock too.
            m_I2c.Lock();
            // Fixed register writes before the patch load; 0x9A is set to 1 here and cleared to 0
            // only after SetProgram succeeds.
            WriteReg(0x9A, 1);
            WriteReg(0x95, 2);
            WriteReg(0x9A, 1);
            WriteReg(0xE4, 11);
            WriteReg(0x9F, 0x00);
            WriteReg(0xA0, 0x00);
            WriteReg(0xA1, 0x00);
            WriteReg(0xA2, 0x00);
            WriteReg(0x9B, 0xFF);
            WriteReg(0x9C, 0xFF);
            WriteReg(0x9D, 0xFF);
            WriteReg(0x9E, 0xFF);
            WriteReg(0x93, 0x00);
            WriteReg(0x94, 0x00);

            if (!SetProgram())
            {
                // On a failed patch load the method returns with register 0x9A still written as 1.
                FireCommunicationError("DemodSolvelix::ProgramChip",
                    "Unable to Set Program");
                m_I2c.Unlock();
                return false;
            }
            
            WriteReg(0x9A, 0);

            // Gives the chip 10 ms after the write to 0x9A before the status register is sampled.
            Thread.Sleep(10);

            byte status = 0;
            if (!ReadReg(0x9C, ref status))
            {
                FireCommunicationError("Demod::Solvelix",
                    "Unable to read register: SH_AP_SFR_H_FSTAT2");
                m_I2c.Unlock();
                return false;
            }
            // Only bit 7 (mask 0x80) of register 0x9C decides the result: a status of 0x80 or 0xC1
            // returns true, while 0x7F returns false without raising an error event.
            if ((status & (1 << 7)) > 0)
            {
                Console.WriteLine("BCM3517 initialization successful!");
                Console.WriteLine("It is OK to send HAB commands");
                m_I2c.Unlock();
                return true;
            }
            m_I2c.Unlock();
            return false;
        }

        private bool Initialize()
        {
            // Acquisition is attempted only when programming succeeded, and it uses whatever mode
            // m_ModulationType already holds.
            bool returnVal = ProgramChip(); 
            if (returnVal == true)
            {
                returnVal = SetAcquire(m_ModulationType);
            }
            return returnVal;
        }

        /// <summary>
        /// Set the program for the Solvelix card
        /// </summary>
        /// <returns>true on success, false on failure</returns>
        private bool SetProgram()
        {
            Bcm3520PatchB0_20090807 hexData = new Bcm3520PatchB0_20090807();

            // Walks the patch records in order until it reaches one whose len is not positive, so
            // the table must end with such an entry; each record's bytes are written to that
            // record's own address.
            for (int lp = 0; hexData.hexDataSolvelixCustom[lp].len > 0; lp++)
            {
                // The first failed memory write ends the load with false, and records written
                // before it stay in chip memory.
                if (MemoryWrite(hexData.hexDataSolvelixCustom[lp].addr,
                            hexData.hexDataSolvelixCustom[lp].data.ToList(), 
                            hexData.hexDataSolvelixCustom[lp].len) == false)
                {
                    return false;
                }
            }

            // A HAB memory error is reported through an event, but the method still returns true,
            // so ProgramChip goes on to its status check.
            if (CheckHabMemErr())
                FireCommunicationError("DemodSolvelix::SetProgram",
                    "HAB memory error");

            return true;
        }

        /// <summary>
        /// Change the current mode
        /// </summary>
        /// <param name="mode">the mode</param>
        /// <returns>always true</returns>
        private bool SetAcquire(ModulationType mode)
        {
            bool success = false;
            // The lock covers the whole setup, acquire and pad sequence so no other bus traffic
            // can interleave between the commands.
            m_I2c.Lock();

            // Assigned before the switch because GetCodeRate and SetQamBAcquire read
            // m_ModulationType instead of taking the mode as a parameter.
            m_ModulationType = mode;
            switch (m_ModulationType)
            {
                // Each branch runs setup, then acquire, then SetPad2, and skips the remaining
                // steps after the first one that returns false.
                case ModulationType.EightVsb:
                case ModulationType.SixteenVsb:
                    success = VsbSetup();
                    if (success == false)
                        break;
                    success = VsbAcquire();
                    if (success == false)
                        break;
                    success = SetPad2();
                    break;
                case ModulationType.Qam16A:
                case ModulationType.Qam32A:
                case ModulationType.Qam64A:
                case ModulationType.Qam128A:
                case ModulationType.Qam256A:
                    success = QamSetup();
                    if (success == true)
                    {
                        success = SetQamAAcquire();
                        if (success == true)
                        {
                            success = SetPad2();
                        }
                    }
                    break;
                case ModulationType.Qam64B:
                case ModulationType.Qam256B:
                    success = QamSetup();
                    if (success == false)
                        break;
                    success = SetQamBAcquire();
                    if (success == false)
                        break;
                    success = SetPad2();
                    break;
                case ModulationType.Qam16C:
                case ModulationType.Qam32C:
                case ModulationType.Qam64C:
                case ModulationType.Qam128C:
                case ModulationType.Qam256C:
                    success = QamSetup();
                    if (success == false)
                        break;
                    success = SetQamCAcquire();
                    if (success == false)
                        break;
                    success = SetPad2();
                    break;
                // Any other mode sends no command at all.
                default:
                    break;
            }

            m_I2c.Unlock();

            return true;
        }

        private bool VsbSetup()
        {
            // Setup VSB (Inband setup)
            List<byte> data = new List<byte>();
            // Starts as 28 zero bytes, so any position not assigned below goes out as zero.
            for (int lp = 0; lp < 28; lp++)
            {
                data.Add((byte)0);
            }

            // IF top value, split by the 15_8 and 7_0 helpers into data[20] and data[21].
            UInt16 inbandSetupIfTop = 0x7800;

            // Four-byte header; bytes 4 to 15 stay zero and only the block from 16 to 27 carries
            // the VSB setup fields.
            data[0] = 0x13;
            data[1] = 0x00; //AP
            data[2] = 0xD0; //inband setup
            data[3] = 0x18;
            data[4] = 0;
            data[5] = 0;
            data[6] = 0;
            data[7] = 0;
            data[8] = 0;
            data[9] = 0;
            data[10] = 0;
            data[11] = 0;
            data[12] = 0;
            data[13] = 0;
            data[14] = 0;
            data[15] = 0;
            data[16] = (byte)(Bcm3517Regs.InbandVsbSetupTerSetup1Tif(0x0)
                | Bcm3517Regs.InbandVsbSetupTerSetup1Trf(0x0));
            data[17] = (byte)(Bcm3517Regs.InbandVsbSetupTerIfBwInit(6)
                | Bcm3517Regs.InbandVsbSetupTerRfBwInit(6));
            data[18] = (byte)(Bcm3517Regs.InbandVsbSetupTerDelay(0xE));
            data[19] = (byte)(Bcm3517Regs.InbandVsbSetupTerIfBwTrk(6)
                | Bcm3517Regs.InbandVsbSetupTerRfBwtrk(6));
            data[20] = (byte)(Bcm3517Regs.InbandSetupIfTop15_8Set(inbandSetupIfTop));
            data[21] = (byte)(Bcm3517Regs.InbandSetupIfTop7_0Set(inbandSetupIfTop));
            data[22] = (byte)(Bcm3517Regs.InbandVsbSetupTerIfFixed15_8(0x0));
            data[23] = (byte)(Bcm3517Regs.InbandVsbSetupTerIfFixed7_0(0x0));
            data[24] = (byte)(Bcm3517Regs.InbandVsbSetupTerRfFixed15_8(0x0));
            data[25] = (byte)(Bcm3517Regs.InbandVsbSetupTerRfFixed7_0(0x0));
            data[26] = (byte)0;
            data[27] = (byte)0;


            List<byte> resp = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                resp.Add((byte)0);
            }

            // Both lists are passed by reference with their lengths cast to byte, so command and
            // response sizes must stay at or below 255; here both are 28.
            return SendHabCommand(ref data,
                (byte)data.Count(),
                ref resp,
                (byte)resp.Count());
        }

        private bool SetQamAAcquire()
        {
            List<byte> data = new List<byte>();
            for (int lp = 0; lp < 10; lp++)
            {
                data.Add((byte)0);
            }

            // GetCodeRate maps the mode to its constellation size and LookupBps turns that size
            // into the field code; for example Qam64A gives 64 and then 3, and a result of 0 means
            // the mode has no code.
            byte bps = LookupBps(GetCodeRate());

            // m_DifferentialDecoder selects the equalizer bits: 0 clears both, 1 sets only DFE, 2
            // sets both, and any other value also sets only DFE.
            byte adaptiveEqEnable = Convert.ToByte((m_DifferentialDecoder == 2) ? 1 : 0);
            byte dfeEnable = Convert.ToByte((m_DifferentialDecoder == 0) ? 0 : 1);

            // Configure symbol rate
            ConfigureSymbolRate();

            // The symbol-rate command above has already been sent before this check, so a mode
            // with no code still changes the symbol rate before the method returns false.
            if (bps == 0)
                return false;

            // Acquire command: opcode 0x0B, three packed flag bytes, then six zero bytes.
            data[0] = 0x0B;
            data[1] = (byte)(
                Bcm3517Regs.InbandQamAcquireNyqSet(0x1)
                | Bcm3517Regs.InbandQamAcquireAutoSet(0x1)
                | Bcm3517Regs.InbandQamAcquireAiSet(0x1)
                | Bcm3517Regs.InbandQamAcquireEqSet(0x1)
                | Bcm3517Regs.InbandQamAcquireChSet(0x1)
                | Bcm3517Regs.InbandQamAcquireFaSet(0x1)
                );
            data[2] = (byte)(
                Bcm3517Regs.InbandQamAcquireCtSet(0)
                | Bcm3517Regs.InbandQamAcquireBpsSet(bps)
                | Bcm3517Regs.InbandQamAcquireAbSet(0)
                | Bcm3517Regs.InbandQamAcquirePlbwSet(0x1)
                | Bcm3517Regs.InbandQamAcquireSteiSet(0x1)
                );
            // The interleaver depth is cast to byte before the field helper packs it together with
            // the equalizer and offset bits.
            data[3] = (byte)(Bcm3517Regs.InbandQamAcquireIdepthSet((byte)m_InterleaverDepth)
                | Bcm3517Regs.InbandQamAcquireUmpSet(0)
                | Bcm3517Regs.InbandQamAcquireAdfSet(adaptiveEqEnable)
                | Bcm3517Regs.InbandQamAcquireDfeSet(dfeEnable)
                | Bcm3517Regs.InbandQamAcquireOfsSet(0)
                );
            data[4] = (byte)0;
            data[5] = (byte)0;
            data[6] = (byte)0;
            data[7] = (byte)0;
            data[8] = (byte)0;
            data[9] = (byte)0;

            // The response list matches the 10-byte request length.
            List<byte> response = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                response.Add((byte)0);
            }

            return SendHabCommand(ref data,
                                    (byte)data.Count(),
                                    ref response,
                                    (byte)response.Count());
        }

        private bool SetQamBAcquire()
        {
            List<byte> data = new List<byte>();
            for (int lp = 0; lp < 10; lp++)
            {
                data.Add((byte)0);
            }

            byte bps = LookupBps(GetCodeRate());

            // The Nyquist field is 2 for Qam64B and 0 for any other mode, which in SetAcquire's
            // flow can only be Qam256B.
            byte nyq = Convert.ToByte((m_ModulationType == ModulationType.Qam64B) ? 2 : 0);

            // Unlike the Annex A path, no symbol-rate command is sent here, and the equalizer bits
            // in data[3] are fixed at 0 whatever m_DifferentialDecoder holds.
            if (bps == 0)
                return false;

            data[0] = 0x0B;
            data[1] = (byte)(
                Bcm3517Regs.InbandQamAcquireNyqSet((byte) nyq)
                | Bcm3517Regs.InbandQamAcquireAutoSet(0x1)
                | Bcm3517Regs.InbandQamAcquireAiSet(0x1)
                | Bcm3517Regs.InbandQamAcquireEqSet(0x1)
                | Bcm3517Regs.InbandQamAcquireChSet(0x1)
                | Bcm3517Regs.InbandQamAcquireFaSet(0x1)
                );
            data[2] = (byte)(
                Bcm3517Regs.InbandQamAcquireCtSet(0)
                | Bcm3517Regs.InbandQamAcquireBpsSet(bps)
                | Bcm3517Regs.InbandQamAcquireAbSet(0)
                | Bcm3517Regs.InbandQamAcquirePlbwSet(0x1)
                | Bcm3517Regs.InbandQamAcquireSteiSet(0x1)
                );
            data[3] = (byte)(Bcm3517Regs.InbandQamAcquireIdepthSet((byte)m_InterleaverDepth)
                | Bcm3517Regs.InbandQamAcquireUmpSet(0)
                | Bcm3517Regs.InbandQamAcquireAdfSet((byte)0)
                | Bcm3517Regs.InbandQamAcquireDfeSet((byte)0)
                | Bcm3517Regs.InbandQamAcquireOfsSet(0)
                );
            data[4] = (byte)0;
            data[5] = (byte)0;
            data[6] = (byte)0;
            data[7] = (byte)0;
            data[8] = (byte)0;
            data[9] = (byte)0;

            List<byte> response = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                response.Add(0);
            }

            return SendHabCommand(ref data,
                                    (byte)data.Count(),
                                    ref response,
                                    (byte)response.Count());
        }

        private bool SetQamCAcquire()
        {
            List<byte> data = new List<byte>();
            for (int lp = 0; lp < 10; lp++)
            {
                data.Add((byte)0);
            }

            byte bps = LookupBps(GetCodeRate());
            byte adaptiveEqEnable = Convert.ToByte((m_DifferentialDecoder == 2) ? 1 : 0);
            byte dfeEnable = Convert.ToByte((m_DifferentialDecoder == 0) ? 0 : 1); 
            // Here the code check comes before ConfigureSymbolRate, so a mode with no code returns
            // false without sending anything.
            if (bps == 0)
                return false;

            // Configure symbol rate
            ConfigureSymbolRate();

            data[0] = 0x0B;
            // Differs from Annex A in the Nyquist field (0), the Ch field (0) and the loop
            // bandwidth of 0x2 in data[2].
            data[1] = (byte)(
                Bcm3517Regs.InbandQamAcquireNyqSet(0x0)
                | Bcm3517Regs.InbandQamAcquireAutoSet(0x1)
                | Bcm3517Regs.InbandQamAcquireAiSet(0x1)
                | Bcm3517Regs.InbandQamAcquireEqSet(0x1)
                | Bcm3517Regs.InbandQamAcquireChSet(0x0)
                | Bcm3517Regs.InbandQamAcquireFaSet(0x1)
                );
            data[2] = (byte)(
                Bcm3517Regs.InbandQamAcquireCtSet(0)
                | Bcm3517Regs.InbandQamAcquireBpsSet(bps)
                | Bcm3517Regs.InbandQamAcquireAbSet(0)
                | Bcm3517Regs.InbandQamAcquirePlbwSet(0x2)
                | Bcm3517Regs.InbandQamAcquireSteiSet(0x1)
                );
            data[3] = (byte)(Bcm3517Regs.InbandQamAcquireIdepthSet((byte)m_InterleaverDepth)
                | Bcm3517Regs.InbandQamAcquireUmpSet(0)
                | Bcm3517Regs.InbandQamAcquireAdfSet(adaptiveEqEnable)
                | Bcm3517Regs.InbandQamAcquireDfeSet(dfeEnable)
                | Bcm3517Regs.InbandQamAcquireOfsSet(0)
                );
            data[4] = (byte)0;
            data[5] = (byte)0;
            data[6] = (byte)0;
            data[7] = (byte)0;
            data[8] = (byte)0;
            data[9] = (byte)0;

            List<byte> response = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                response.Add((byte)0);
            }

            return SendHabCommand(ref data,
                                    (byte)data.Count(),
                                    ref response,
                                    (byte)response.Count());

        }

        private bool QamSetup()
        {
            // Setup QAM (Inband setup)
            List<byte> data = new List<byte>();
            for (int lp = 0; lp < 28; lp++)
            {
                data.Add((byte)0);
            }

            // Used as the IF top value in both setup blocks below.
            UInt16 inbandSetupGenPurpose = 0x7000;

            // Two 12-byte blocks follow the header, at bytes 4 to 15 and 16 to 27. Their fields
            // are the same except for the RF and IF bandwidth init and track values, which are 0x6
            // in the first block and 0xF in the second.
            data[0] = 0x13;
            data[1] = 0x00; //AP
            data[2] = 0xE8; //inband setup
            data[3] = 0x18;
            data[4] = (byte)(Bcm3517Regs.InbandSetupCrfSet(0x0)
                | Bcm3517Regs.InbandSetupCifSet(0x0)
                );
            data[5] = (byte)(Bcm3517Regs.InbandSetupRfBwInitSet(0x6)
                | Bcm3517Regs.InbandSetupIfBwInitSet(0x6)
                );
            data[6] = (byte)(Bcm3517Regs.InbandSetupDelaySet((byte)0x1E));
            data[7] = (byte)(Bcm3517Regs.InbandSetupRfBwTrkSet(0x6)
                | Bcm3517Regs.InbandSetupIfBwTrkSet(0x6)
                );
            data[8] = (byte)(Bcm3517Regs.InbandSetupIfTop15_8Set(inbandSetupGenPurpose));
            data[9] = (byte)(Bcm3517Regs.InbandSetupIfTop7_0Set(inbandSetupGenPurpose));
            data[10] = (byte)(Bcm3517Regs.InbandSetupIfFixed15_8Set(0xe000));
            data[11] = (byte)(Bcm3517Regs.InbandSetupIfFixed7_0Set(0xe000));
            data[12] = (byte)(Bcm3517Regs.InbandSetupRfFixed15_8Set(0x0));
            data[13] = (byte)(Bcm3517Regs.InbandSetupRfFixed7_0Set(0x0));
            data[14] = (byte)(Bcm3517Regs.InbandSetupGenPurpose15_8Set(0x0));
            data[15] = (byte)(Bcm3517Regs.InbandSetupGenPurpose7_0Set(0x0));
            data[16] = (byte)(Bcm3517Regs.InbandSetupCrfSet(0x0)
                | Bcm3517Regs.InbandSetupCifSet(0x0)
                );
            data[17] = (byte)(Bcm3517Regs.InbandSetupRfBwInitSet(0xf)
                | Bcm3517Regs.InbandSetupIfBwInitSet(0xf)
                );
            data[18] = (byte)(Bcm3517Regs.InbandSetupDelaySet((byte)0x1E));
            data[19] = (byte)(Bcm3517Regs.InbandSetupRfBwTrkSet(0xf)
                | Bcm3517Regs.InbandSetupIfBwTrkSet(0xf)
                );
            data[20] = (byte)(Bcm3517Regs.InbandSetupIfTop15_8Set(inbandSetupGenPurpose));
            data[21] = (byte)(Bcm3517Regs.InbandSetupIfTop7_0Set(inbandSetupGenPurpose));
            data[22] = (byte)(Bcm3517Regs.InbandSetupIfFixed15_8Set(0xe000));
            data[23] = (byte)(Bcm3517Regs.InbandSetupIfFixed7_0Set(0xe000));
            data[24] = (byte)(Bcm3517Regs.InbandSetupRfFixed15_8Set(0x0));
            data[25] = (byte)(Bcm3517Regs.InbandSetupRfFixed7_0Set(0x0));
            data[26] = (byte)(Bcm3517Regs.InbandSetupGenPurpose15_8Set(0x0));
            data[27] = (byte)(Bcm3517Regs.InbandSetupGenPurpose7_0Set(0x0));

            List<byte> response = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                response.Add((byte)0);
            }

            return SendHabCommand(ref data,
                (byte)data.Count(),
                ref response,
                (byte)response.Count());
        }

        private bool ConfigureSymbolRate()
        {
            // Four header bytes followed by m_SymbolRate spread over four bytes by the
            // AnnexASymbolRate1Set to 4Set helpers; the response list built below is the same
            // eight bytes long.
            List<byte> data = new List<byte>() {
                0x13,
                0x00,
                0x24,
                0x04,
                Bcm3517Regs.AnnexASymbolRate1Set(m_SymbolRate),
                Bcm3517Regs.AnnexASymbolRate2Set(m_SymbolRate),
                Bcm3517Regs.AnnexASymbolRate3Set(m_SymbolRate),
                Bcm3517Regs.AnnexASymbolRate4Set(m_SymbolRate)
            };

            List<byte> response = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                response.Add((byte)0);
            }

            return SendHabCommand(ref data,
                                     (byte)data.Count(),
                                     ref response,
                                     (byte)response.Count());
        }

        private UInt16 GetCodeRate()
        {
            // Returns the constellation size for a QAM mode whatever its annex; VSB and unlisted
            // modes give 0, which LookupBps also maps to 0.
            switch(m_ModulationType)
            {
                case ModulationType.Qam16A:
                case ModulationType.Qam16C:
                    return 16;
                case ModulationType.Qam32A:
                case ModulationType.Qam32C:
                    return 32;
                case ModulationType.Qam64B:
                case ModulationType.Qam64A:
                case ModulationType.Qam64C:
                    return 64;
                case ModulationType.Qam128A:
                case ModulationType.Qam128C:
                    return 128;
                case ModulationType.Qam256C:
                case ModulationType.Qam256B:
                case ModulationType.Qam256A:
                    return 256;
                default: break;
            }
            return 0;
        }

        private byte LookupBps(UInt16 codeRate)
        {
            // Sizes 16 to 256 map to codes 1 through 5 in steps of one and 1024 maps to 7; any
            // other value, including 0, gives the 0 that callers treat as failure.
            switch (codeRate)
            {
                case 16:
                    return (0x1);
                case 32:
                    return (0x2);
                case 64:
                    return (0x3);
                case 128:
                    return (0x4);
                case 256:
                    return (0x5);
                case 1024:
                    return (0x7);
                default:
                    break;
            }

            return (0);
        }

        public bool VsbAcquire()
        {
            List<byte> data = new List<byte>();
            for (int lp = 0; lp < 10; lp++)
            {
                data.Add((byte)0);
            }

            // The VSB acquire command uses opcode 0x0a, where the QAM acquire commands use 0x0B;
            // its flags sit in bytes 1 to 3 and zeros follow.
            data[0] = 0x0a;
            data[1] = Convert.ToByte(Bcm3517Regs.InbandVsbAcquire1Fa(0x1)
                                   | Bcm3517Regs.InbandVsbAcquire1Rfi(0x1)
                                   | Bcm3517Regs.InbandVsbAcquire1Ntsc(0x1)
                                   | Bcm3517Regs.InbandVsbAcquire1Auto(0x1)
                                   | Bcm3517Regs.InbandVsbAcquire1Acq(0x0));
            data[2] = Convert.ToByte(Bcm3517Regs.InbandVsbAcquire2Ct(0x1)
                                   | Bcm3517Regs.InbandVsbAcquire2Bps(0x0)
                                   | Bcm3517Regs.InbandVsbAcquire2Plbw(0x1)
                                   | Bcm3517Regs.InbandVsbAcquire2Stei(0x1));
            data[3] = Bcm3517Regs.InbandVsbAcquire3Ofs(0x1);
            data[4] = 0;
            data[5] = 0;
            data[6] = 0;
            data[7] = 0;
            data[8] = 0;
            data[9] = 0;

            // The response list matches the 10-byte request length.
            List<byte> response = new List<byte>();
            for (int lp = 0; lp < data.Count(); lp++)
            {
                response.Add((byte)0);
            }

            return SendHabCommand(ref data,
                (byte)data.Count(),
                ref response,
                (byte)response.Count());
        }

        private bool SetPad2()
        {
            // The first command reads; its response list is four bytes longer than the request, so
            // response[4] to response[7] exist for the copy below.
            List<byte> data = new List<byte>() {
            0x12,
            0x00,
            0x18,
            0x04};

            List<byte> response = new List<byte>();
            for (int lp = 0; lp < (data.Count() + 4); lp++)
            {
                response.Add((byte)0);
            }

            // If the read fails, nothing is written back and the method returns false.
            if (SendHabCommand(ref data,
                                        (byte)data.Count(),
                                        ref response,
                                        (byte)response.Count()))
            {
                // The second command is opcode 0x22 followed by the four bytes that were read, so
                // only the byte changed below differs from the current values.
                List<byte> data2 = new List<byte>() {
                                0x22,
                                response[4],
                                response[5],
                                response[6],
                                response[7]}; // PAD CONTROL 2 #4



                // data2[4] holds the fourth returned byte, response[7]. The mask built with both
                // fields set to 0x3 clears those fields, the OR then writes value 0 into each of
                // them, and all other bits keep the values that were read.
                byte param = data2[4];
                param &= (byte)~(Bcm3517Regs.PadControl2_4AgctselSet(0x3)
                    | Bcm3517Regs.PadControl2_4AgciselSet(0x3));
                param |= (byte)(Bcm3517Regs.PadControl2_4AgctselSet(0x0)
                    | Bcm3517Regs.PadControl2_4AgciselSet(0x0));
                data2[4] = param;

                List<byte> response2 = new List<byte>();
                for (int lp = 0; lp < data2.Count(); lp++)
                {
                    response2.Add((byte)0x00);
                }

                // The result of the write decides the return value; a failed write returns false
                // even though the read succeeded.
                if (SendHabCommand(ref data2,
                            (byte)data2.Count(),
                            ref response2,
                            (byte)response2.Count()) == false)
                {
                    return false;
                }
                return true;
            }
            return false;
        }


    }
}
