/*
 * Turns DTAPI tuning-change callbacks into this program's Channel model and raises them again as a
 * TuningChange event. The demodulator calls TuningParsHaveChanged with a frequency, a numeric
 * modulation type and an extra-parameter array of any length. That method pads the array to three
 * values with -1 and hands them to UpdateTuning. UpdateTuning builds a Channel from the numeric
 * codes, wraps it in TuningChangeArgs and raises OnTuningChange. The only state kept is the demod
 * type given at construction, and it changes how cable QAM codes are mapped.
 */
namespace VelnoTra.Devices.Shared
{
	using DTAPINET;

	using VelnoTra.Settings;
	using VelnoTra.Settings.Types;

	public class DemodEvents : IDtDemodEvent
	{
		public event TuningChangeHandler OnTuningChange;
		/// <summary>
		/// Fixed at construction; when it is DTU_238, every QAM code is reported as DVB-C at 8 MHz
		/// whatever the annex.
		/// </summary>
		private VelnoTra.Settings.Types.DemodType DemodType;

		public DemodEvents(VelnoTra.Settings.Types.DemodType demodType)
		{
			this.DemodType = demodType;
		}

		public override void TuningParsHaveChanged(long OldFreqHz, int OldModType, int[] OldParXtra, long NewFreqHz, int NewModType, int[] NewParXtra)
		{
			// Any extra parameter the array does not supply is passed as -1, so a short or empty
			// array is never indexed past its end; only the first three are used.
			if (NewParXtra.Length >= 3)
			{
				UpdateTuning((int)NewFreqHz, NewModType, NewParXtra[0], NewParXtra[1], NewParXtra[2]);
			}
			else if (NewParXtra.Length == 2)
			{
				UpdateTuning((int)NewFreqHz, NewModType, NewParXtra[0], NewParXtra[1], -1);
			}
			else if (NewParXtra.Length == 1)
			{
				UpdateTuning((int)NewFreqHz, NewModType, NewParXtra[0], -1, -1);
			}
			else
			{
				UpdateTuning((int)NewFreqHz, NewModType, -1, -1, -1);
			}
		}

		private void UpdateTuning(int frequency, int ModType, int ParXtra0, int ParXtra1, int ParXtra2)
		{
			// With no subscribers, no channel is built and no event is raised.
			if (OnTuningChange == null)
				return;

			// Starts from an unknown custom channel; each case below overwrites only the fields it
			// can derive.
			Channel chx = new Channel(
				ModulationType.Unknown,
				"Custom",
				frequency,
				"",
				DifferentialDecoder.None,
				Bandwidth.Unknown,
				0);

			switch (ModType)
			{

				case 9: // DVB-T -------------------
					chx.ModulationType = ModulationType.DvbT;
					// Only the low four bits select the bandwidth; a missing parameter of -1 gives
					// -1 & 0x0F = 15, which falls to Unknown.
					switch (ParXtra1 & 0x0F)    // 0x31 = extrapar[1]
					{
						case 1: chx.ChannelBandwidth = Bandwidth.Mhz5; break;
						case 2: chx.ChannelBandwidth = Bandwidth.Mhz6; break;
						case 3: chx.ChannelBandwidth = Bandwidth.Mhz7; break;
						case 4: chx.ChannelBandwidth = Bandwidth.Mhz8; break;
						default: chx.ChannelBandwidth = Bandwidth.Unknown; break;
					}
					break;

				case 11: // DVB-T2 ------------------
					chx.ModulationType = ModulationType.DvbT2;
					chx.ChannelBandwidth = Bandwidth.Unknown;
					// Bandwidth is not derived for DVB-T2; a fresh settings object is attached
					// instead.
					chx.ChannelSettings = new Dvbt2ChannelSettings();

					break;


				case 12: // ISDB-T ------------------
					chx.ModulationType = ModulationType.IsdbT;
					switch (ParXtra1 & 0x0F)    // 0x31 = extrapar[1]
					{
						case 1: chx.ChannelBandwidth = Bandwidth.Mhz5; break;
						case 2: chx.ChannelBandwidth = Bandwidth.Mhz6; break;
						case 3: chx.ChannelBandwidth = Bandwidth.Mhz7; break;
						case 4: chx.ChannelBandwidth = Bandwidth.Mhz8; break;
						default: chx.ChannelBandwidth = Bandwidth.Unknown; break;
					}
					break;


				case 52: // DVB-C2 ------------------
					chx.ModulationType = ModulationType.DvbC2;
					switch (ParXtra1 & 0x0F)    // 0x31 = extrapar[1]
					{
						case 1: chx.ChannelBandwidth = Bandwidth.Mhz5; break;
						case 2: chx.ChannelBandwidth = Bandwidth.Mhz6; break;
						case 3: chx.ChannelBandwidth = Bandwidth.Mhz7; break;
						case 4: chx.ChannelBandwidth = Bandwidth.Mhz8; break;
						default: chx.ChannelBandwidth = Bandwidth.Unknown; break;
					}
					break;


				case 10: // 8-VSB -------------------
					// Any nonzero first extra parameter is not treated as 8-VSB, and the bandwidth
					// stays as constructed.
					if (ParXtra0 == 0)
					{
						chx.ModulationType = ModulationType.EightVsb;
						chx.ChannelBandwidth = Bandwidth.Mhz6;
					}
					else
					{
						chx.ModulationType = ModulationType.Unknown;
					}
					break;


				// QAML legacy
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 54:
					// parXtra[2]: Symbol Rate in sym/sec
					double maxsymrate = 0.0;
					// Set before the annex check, so every QAM branch carries it, including the
					// DTU_238 branch.
					chx.SymbolRate = ParXtra2;
					if (this.DemodType == VelnoTra.Settings.Types.DemodType.DTU_238) {
						chx.ModulationType = ModulationType.DvbC;
						chx.ChannelBandwidth = Bandwidth.Mhz8;
						// This break leaves the outer switch and skips all annex handling.
						break;
					}

					if (ParXtra0 == 2)	// ITU_J83A (ANNEX_A)
					{
						chx.DifferentialDecoder = DifferentialDecoder.Normal;
						chx.ChannelBandwidth = Bandwidth.Mhz8;
						if (chx.SymbolRate > 0)
						{
							// Bandwidth is chosen from the symbol rate plus 15 percent; for
							// example, 6900000 gives 7935000, which is above 7000000, so the
							// result is 8 MHz; with a zero or negative rate the 8 MHz default
							// stays.
							maxsymrate = (int)(chx.SymbolRate * 1.15);
							if (maxsymrate <= 6000000)
								chx.ChannelBandwidth = Bandwidth.Mhz6;
							else if (maxsymrate <= 7000000)
								chx.ChannelBandwidth = Bandwidth.Mhz7;
							else
								chx.ChannelBandwidth = Bandwidth.Mhz8;
						}
						switch (ModType)
						{
							case 4: chx.ModulationType = ModulationType.Qam16A; break;
							case 5: chx.ModulationType = ModulationType.Qam32A; break;
							case 6: chx.ModulationType = ModulationType.Qam64A; break;
							case 7: chx.ModulationType = ModulationType.Qam128A; break;
							case 8: chx.ModulationType = ModulationType.Qam256A; break;
							default: chx.ModulationType = ModulationType.Unknown; break;
						}
					}
					else if (ParXtra0 == 3)	// ITU_J83B (ANNEX_B)
					{
						// Annex B keeps a fixed 6 MHz bandwidth, and only the QAM64 and QAM256
						// codes map; all other codes become Unknown.
						chx.DifferentialDecoder = DifferentialDecoder.None;
						chx.ChannelBandwidth = Bandwidth.Mhz6;
						switch (ModType)
						{
							case 6: chx.ModulationType = ModulationType.Qam64B; break;
							case 8: chx.ModulationType = ModulationType.Qam256B; break;
							default: chx.ModulationType = ModulationType.Unknown; break;
						}
					}
					else if (ParXtra0 == 1)	// ITU_J83C (ANNEX_C)
					{
						chx.DifferentialDecoder = DifferentialDecoder.Normal;
						chx.ChannelBandwidth = Bandwidth.Mhz6;
						if (chx.SymbolRate > 0)
						{
							// Same scheme as Annex A but with a 13 percent margin and a 6036460
							// limit; for example, 5274000 gives 5959620, so the result is 6 MHz.
							maxsymrate = (int)(chx.SymbolRate * 1.13);
							if (maxsymrate <= 6036460)
								chx.ChannelBandwidth = Bandwidth.Mhz6;
							else if (maxsymrate <= 7000000)
								chx.ChannelBandwidth = Bandwidth.Mhz7;
							else
								chx.ChannelBandwidth = Bandwidth.Mhz8;
						}
						switch (ModType)
						{
							case 4: chx.ModulationType = ModulationType.Qam16C; break;
							case 5: chx.ModulationType = ModulationType.Qam32C; break;
							case 6: chx.ModulationType = ModulationType.Qam64C; break;
							case 7: chx.ModulationType = ModulationType.Qam128C; break;
							case 8: chx.ModulationType = ModulationType.Qam256C; break;
							default: chx.ModulationType = ModulationType.Unknown; break;
						}
					}
					else
					{
						chx.ModulationType = ModulationType.Unknown;
					}
					break;

				// Sets both fields to Unknown again; the cases below do the same for every code
				// not listed above.
				case -1:
					chx.ModulationType = ModulationType.Unknown;
					chx.ChannelBandwidth = Bandwidth.Unknown;
					break;

				default:
				case 0:
				case 2:
				case 3:
				case 53:
					chx.ModulationType = ModulationType.Unknown;
					chx.ChannelBandwidth = Bandwidth.Unknown;
					break;
			}

			// Invoke tuning change event.
			DeviceArgs.TuningChangeArgs e = new DeviceArgs.TuningChangeArgs(chx);
			// Raised synchronously on the calling thread with the filled-in channel.
			OnTuningChange(this, e);
		}

		public delegate void TuningChangeHandler(object sender, DeviceArgs.TuningChangeArgs e);
	}
}
